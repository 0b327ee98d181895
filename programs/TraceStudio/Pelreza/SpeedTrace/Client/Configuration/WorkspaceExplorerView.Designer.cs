using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;

namespace Pelreza.SpeedTrace.Client.Configuration
{
  public partial class WorkspaceExplorerView
  {
    private Infralution.Controls.VirtualTree.Column columnMain;
    private Infralution.Controls.VirtualTree.Column columnPrefix;
    private App.FilterableTree myTree;
    private Infralution.Controls.VirtualTree.Column columnFilePath;
    private Infralution.Controls.VirtualTree.Column columnFileLength;
    private Infralution.Controls.VirtualTree.Column columnFileDate;
    private Infralution.Controls.VirtualTree.Column columnSumFileLength;
    private Infralution.Controls.VirtualTree.Column columnLastWriteTime;

    #region Windows Form Designer generated code

    /// <summary>
    ///   Required method for Designer support - do not modify
    ///   the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorkspaceExplorerView));

      this.contextMenuOutput = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.showProfileOnlyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.showTraceProfileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.advancedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.showWithFocusToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.showSimplifiedProfileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.showFilteredProfileOnlyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem15 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripShowTraceWithFocus = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripShowSimplifiedTrace = new System.Windows.Forms.ToolStripMenuItem();
      this.showFilteredTraceAndProfileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
      this.compareToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.compare_setAsBaseLineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.compareWithBaseLineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.mergeOutputsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
      this.archiveWorkspaceMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.exportOutputMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
      this.excludeFromWorkspaceOutputMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.includeInWorkspaceOutputToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.removeOutputToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.deleteWorkspaceMenuItemOutput = new System.Windows.Forms.ToolStripMenuItem();
      this.removeOutputFromWorkspace = new System.Windows.Forms.ToolStripSeparator();
      this.renameWorkspaceMenuItemOutput = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
      this.showProjectOfTraceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
      this.showFileInWindowsExplorerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.propertiesWorkspaceMenuItemOutput = new System.Windows.Forms.ToolStripMenuItem();
      this.contextMenuProject = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.toolStripMenuItemProjectActivate = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemProjectDeactivate = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
      this.saveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripMenuItemAddExistingArchive = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
      this.excludeFromWorkspaceProjectMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.includeInWorkspaceProjcetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.removeProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator17 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripMenuItemCut = new System.Windows.Forms.ToolStripMenuItem();
      this.cloneWorkspaceMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.deleteWorkspaceMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.renameWorkspaceMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripMenuItemExpand = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemCollapse = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
      this.showProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
      this.showFileInWindowsExplorerToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
      this.propertiesWorkspaceMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.button2 = new System.Windows.Forms.Button();
      this.button3 = new System.Windows.Forms.Button();
      this.contextMenuStripIncludedFolder = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.activateProjectsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.deactivateProjectsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator27 = new System.Windows.Forms.ToolStripSeparator();
      this.addNewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.addNewProjectToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
      this.addNewSpecificProjectToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
      this.genericProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
      this.aSPNETProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.newASPNETCasiniWebServerProjectToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
      this.silverlightProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripSeparator();
      this.windowsServiceProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
      this.workspaceFolderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemAddExistingProject = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemFolderAddExistingArchive = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripSeparator();
      this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.exportWorkspaceIncludingProjectsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
      this.excludeFromWorkspaceFolderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.includeInWorkspaceFolderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemSeparatorExcludeFromWorkspaceFolder = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripMenuItemCutFolder = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemPaste = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemRemoveFolder = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemRenameFolder = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator19 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripMenuItemExpandFolder = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemCollapseFolder = new System.Windows.Forms.ToolStripMenuItem();
      this.contextMenuStripExcludedFolder = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.includeInWorkspaceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.contextMenuStripExcludedProject = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
      this.contextMenuStripExcludedOutput = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
      this.myTree = new App.FilterableTree();
      this.columnMain = new Infralution.Controls.VirtualTree.Column();
      this.cellEditorUniversalEditBox = new Infralution.Controls.VirtualTree.CellEditor();
      this.columnPrefix = new Infralution.Controls.VirtualTree.Column();
      this.columnFilePath = new Infralution.Controls.VirtualTree.Column();
      this.columnFileLength = new Infralution.Controls.VirtualTree.Column();
      this.columnFileDate = new Infralution.Controls.VirtualTree.Column();
      this.columnSumFileLength = new Infralution.Controls.VirtualTree.Column();
      this.columnLastWriteTime = new Infralution.Controls.VirtualTree.Column();
      this.toolStripAddNewProject = new System.Windows.Forms.ToolStrip();
      this.toolStripButtonAddProject = new System.Windows.Forms.ToolStripSplitButton();
      this.addNewProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.addNewSpecificProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.newApplicationProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
      this.newASPNETProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.newASPNETCasiniWebServerProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripSeparator();
      this.addNewSilverlightProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem14 = new System.Windows.Forms.ToolStripSeparator();
      this.addNewWindowsServiceProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
      this.newFoldertoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripButtonSaveProject = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonSaveAll = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButtonRemoveObject = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButtonCloneProject = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonAddNewFolder = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButtonShowExcludedFiles = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator20 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
      this.contactSupportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.reportABugToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.requestWebinarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem16 = new System.Windows.Forms.ToolStripSeparator();
      this.userGuideToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripTraceControl = new System.Windows.Forms.ToolStrip();
      this.toolStripButtonActivateProject = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButtonRecordingStart = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonRecordingStop = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButtonShowTraceProfile = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonShowProfileOnly = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator21 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
      this.toolStripTextBoxInstantFilter = new System.Windows.Forms.ToolStripTextBox();
      this.toolStripButtonInstantSearch = new System.Windows.Forms.ToolStripButton();
      this.contextMenuStripCommon = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.toolStripMenuItem21 = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem22 = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator18 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripMenuItem25 = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripMenuItem27 = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem28 = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemReloadProject = new System.Windows.Forms.ToolStripMenuItem();
      this.contextMenuStripReload = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.toolStripMenuItemExcludeFromWorkspace = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemIncludeInWorkspace = new System.Windows.Forms.ToolStripMenuItem();
      this.removeFromWorkspaceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripMenuItemReloadItem = new System.Windows.Forms.ToolStripMenuItem();
      this.contextMenuStripArchivePeristentFolder = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.toolStripMenuItemAddExistingArchives = new System.Windows.Forms.ToolStripMenuItem();
      this.contextMenuOutput.SuspendLayout();
      this.contextMenuProject.SuspendLayout();
      this.contextMenuStripIncludedFolder.SuspendLayout();
      this.contextMenuStripExcludedFolder.SuspendLayout();
      this.contextMenuStripExcludedProject.SuspendLayout();
      this.contextMenuStripExcludedOutput.SuspendLayout();
      this.toolStripContainer1.ContentPanel.SuspendLayout();
      this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
      this.toolStripContainer1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.myTree)).BeginInit();
      this.toolStripAddNewProject.SuspendLayout();
      this.toolStripTraceControl.SuspendLayout();
      this.contextMenuStripCommon.SuspendLayout();
      this.contextMenuStripReload.SuspendLayout();
      this.contextMenuStripArchivePeristentFolder.SuspendLayout();
      this.SuspendLayout();
      // 
      // contextMenuOutput
      // 
      this.contextMenuOutput.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showProfileOnlyToolStripMenuItem,
            this.showTraceProfileToolStripMenuItem,
            this.advancedToolStripMenuItem,
            this.toolStripSeparator11,
            this.compareToolStripMenuItem,
            this.mergeOutputsToolStripMenuItem,
            this.toolStripSeparator15,
            this.archiveWorkspaceMenuItem,
            this.exportOutputMenuItem,
            this.toolStripSeparator12,
            this.excludeFromWorkspaceOutputMenuItem,
            this.includeInWorkspaceOutputToolStripMenuItem,
            this.removeOutputToolStripMenuItem,
            this.deleteWorkspaceMenuItemOutput,
            this.removeOutputFromWorkspace,
            this.renameWorkspaceMenuItemOutput,
            this.toolStripSeparator14,
            this.showProjectOfTraceToolStripMenuItem,
            this.toolStripMenuItem5,
            this.showFileInWindowsExplorerToolStripMenuItem,
            this.propertiesWorkspaceMenuItemOutput});
      this.contextMenuOutput.Name = "contextMenuOutput";
      this.contextMenuOutput.Size = new System.Drawing.Size(275, 370);
      // 
      // showProfileOnlyToolStripMenuItem
      // 
      this.showProfileOnlyToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("showProfileOnlyToolStripMenuItem.Image")));
      this.showProfileOnlyToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Teal;
      this.showProfileOnlyToolStripMenuItem.Name = "showProfileOnlyToolStripMenuItem";
      this.showProfileOnlyToolStripMenuItem.Size = new System.Drawing.Size(274, 22);
      this.showProfileOnlyToolStripMenuItem.Text = "Show Profile Only";
      this.showProfileOnlyToolStripMenuItem.Click += new System.EventHandler(this.showProfileOnlyToolStripMenuItem_Click);
      // 
      // showTraceProfileToolStripMenuItem
      // 
      this.showTraceProfileToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("showTraceProfileToolStripMenuItem.Image")));
      this.showTraceProfileToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Teal;
      this.showTraceProfileToolStripMenuItem.Name = "showTraceProfileToolStripMenuItem";
      this.showTraceProfileToolStripMenuItem.Size = new System.Drawing.Size(274, 22);
      this.showTraceProfileToolStripMenuItem.Text = "Show Trace && Profile";
      this.showTraceProfileToolStripMenuItem.Click += new System.EventHandler(this.showTraceProfileToolStripMenuItem_Click);
      // 
      // advancedToolStripMenuItem
      // 
      this.advancedToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showWithFocusToolStripMenuItem,
            this.showSimplifiedProfileToolStripMenuItem,
            this.showFilteredProfileOnlyToolStripMenuItem,
            this.toolStripMenuItem15,
            this.toolStripShowTraceWithFocus,
            this.toolStripShowSimplifiedTrace,
            this.showFilteredTraceAndProfileToolStripMenuItem});
      this.advancedToolStripMenuItem.Name = "advancedToolStripMenuItem";
      this.advancedToolStripMenuItem.Size = new System.Drawing.Size(274, 22);
      this.advancedToolStripMenuItem.Text = "Advanced";
      // 
      // showWithFocusToolStripMenuItem
      // 
      this.showWithFocusToolStripMenuItem.Name = "showWithFocusToolStripMenuItem";
      this.showWithFocusToolStripMenuItem.Size = new System.Drawing.Size(211, 22);
      this.showWithFocusToolStripMenuItem.Text = "Show Profile";
      this.showWithFocusToolStripMenuItem.Click += new System.EventHandler(this.showWithFocusToolStripMenuItem_Click);
      // 
      // showSimplifiedProfileToolStripMenuItem
      // 
      this.showSimplifiedProfileToolStripMenuItem.Name = "showSimplifiedProfileToolStripMenuItem";
      this.showSimplifiedProfileToolStripMenuItem.Size = new System.Drawing.Size(211, 22);
      this.showSimplifiedProfileToolStripMenuItem.Text = "Show Simplified Profile";
      this.showSimplifiedProfileToolStripMenuItem.Click += new System.EventHandler(this.showSimplifiedProfileToolStripMenuItem_Click);
      // 
      // showFilteredProfileOnlyToolStripMenuItem
      // 
      this.showFilteredProfileOnlyToolStripMenuItem.Name = "showFilteredProfileOnlyToolStripMenuItem";
      this.showFilteredProfileOnlyToolStripMenuItem.Size = new System.Drawing.Size(211, 22);
      this.showFilteredProfileOnlyToolStripMenuItem.Text = "Show Filtered Profile Only";
      this.showFilteredProfileOnlyToolStripMenuItem.Click += new System.EventHandler(this.showFilteredProfileOnlyToolStripMenuItem_Click);
      // 
      // toolStripMenuItem15
      // 
      this.toolStripMenuItem15.Name = "toolStripMenuItem15";
      this.toolStripMenuItem15.Size = new System.Drawing.Size(208, 6);
      // 
      // toolStripShowTraceWithFocus
      // 
      this.toolStripShowTraceWithFocus.Name = "toolStripShowTraceWithFocus";
      this.toolStripShowTraceWithFocus.Size = new System.Drawing.Size(211, 22);
      this.toolStripShowTraceWithFocus.Text = "Show Trace && Profile";
      this.toolStripShowTraceWithFocus.Click += new System.EventHandler(this.ToolStripShowTraceWithFocus_Click);
      // 
      // toolStripShowSimplifiedTrace
      // 
      this.toolStripShowSimplifiedTrace.Name = "toolStripShowSimplifiedTrace";
      this.toolStripShowSimplifiedTrace.Size = new System.Drawing.Size(211, 22);
      this.toolStripShowSimplifiedTrace.Text = "Show Simplified Profile";
      this.toolStripShowSimplifiedTrace.Click += new System.EventHandler(this.ToolStripShowSimplifiedTrace_Click);
      // 
      // showFilteredTraceAndProfileToolStripMenuItem
      // 
      this.showFilteredTraceAndProfileToolStripMenuItem.Name = "showFilteredTraceAndProfileToolStripMenuItem";
      this.showFilteredTraceAndProfileToolStripMenuItem.Size = new System.Drawing.Size(211, 22);
      this.showFilteredTraceAndProfileToolStripMenuItem.Text = "Show Filtered Profile && Trace";
      this.showFilteredTraceAndProfileToolStripMenuItem.Click += new System.EventHandler(this.showFilteredTraceAndProfileToolStripMenuItem_Click);
      // 
      // toolStripSeparator11
      // 
      this.toolStripSeparator11.Name = "toolStripSeparator11";
      this.toolStripSeparator11.Size = new System.Drawing.Size(271, 6);
      // 
      // compareToolStripMenuItem
      // 
      this.compareToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.compare_setAsBaseLineToolStripMenuItem,
            this.compareWithBaseLineToolStripMenuItem});
      this.compareToolStripMenuItem.Name = "compareToolStripMenuItem";
      this.compareToolStripMenuItem.Size = new System.Drawing.Size(274, 22);
      this.compareToolStripMenuItem.Text = "Compare";
      // 
      // compare_setAsBaseLineToolStripMenuItem
      // 
      this.compare_setAsBaseLineToolStripMenuItem.Name = "compare_setAsBaseLineToolStripMenuItem";
      this.compare_setAsBaseLineToolStripMenuItem.Size = new System.Drawing.Size(213, 22);
      this.compare_setAsBaseLineToolStripMenuItem.Text = "Set as baseline";
      this.compare_setAsBaseLineToolStripMenuItem.Click += new System.EventHandler(this.compare_setAsBaseLineToolStripMenuItem_Click);
      // 
      // compareWithBaseLineToolStripMenuItem
      // 
      this.compareWithBaseLineToolStripMenuItem.Name = "compareWithBaseLineToolStripMenuItem";
      this.compareWithBaseLineToolStripMenuItem.Size = new System.Drawing.Size(213, 22);
      this.compareWithBaseLineToolStripMenuItem.Text = "Compare with baseline";
      this.compareWithBaseLineToolStripMenuItem.Click += new System.EventHandler(this.compareWithBaseLineToolStripMenuItem_Click);
      // 
      // mergeOutputsToolStripMenuItem
      // 
      this.mergeOutputsToolStripMenuItem.Name = "mergeOutputsToolStripMenuItem";
      this.mergeOutputsToolStripMenuItem.Size = new System.Drawing.Size(274, 22);
      this.mergeOutputsToolStripMenuItem.Text = "Merge Outputs into new Workspace";
      this.mergeOutputsToolStripMenuItem.Click += new System.EventHandler(this.mergeOutputsToolStripMenuItem_Click);
      // 
      // toolStripSeparator15
      // 
      this.toolStripSeparator15.Name = "toolStripSeparator15";
      this.toolStripSeparator15.Size = new System.Drawing.Size(271, 6);
      // 
      // archiveWorkspaceMenuItem
      // 
      this.archiveWorkspaceMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("archiveWorkspaceMenuItem.Image")));
      this.archiveWorkspaceMenuItem.ImageTransparentColor = System.Drawing.Color.White;
      this.archiveWorkspaceMenuItem.Name = "archiveWorkspaceMenuItem";
      this.archiveWorkspaceMenuItem.Size = new System.Drawing.Size(274, 22);
      this.archiveWorkspaceMenuItem.Text = "Archive to repository";
      this.archiveWorkspaceMenuItem.Click += new System.EventHandler(this.archiveWorkspaceMenuItem_Click);
      // 
      // exportOutputMenuItem
      // 
      this.exportOutputMenuItem.ImageTransparentColor = System.Drawing.Color.White;
      this.exportOutputMenuItem.Name = "exportOutputMenuItem";
      this.exportOutputMenuItem.Size = new System.Drawing.Size(274, 22);
      this.exportOutputMenuItem.Text = "Export to file...";
      this.exportOutputMenuItem.Click += new System.EventHandler(this.exportOutputMenuItem_Click);
      // 
      // toolStripSeparator12
      // 
      this.toolStripSeparator12.Name = "toolStripSeparator12";
      this.toolStripSeparator12.Size = new System.Drawing.Size(271, 6);
      // 
      // excludeFromWorkspaceOutputMenuItem
      // 
      this.excludeFromWorkspaceOutputMenuItem.Name = "excludeFromWorkspaceOutputMenuItem";
      this.excludeFromWorkspaceOutputMenuItem.Size = new System.Drawing.Size(274, 22);
      this.excludeFromWorkspaceOutputMenuItem.Text = "Exclude from Workspace";
      this.excludeFromWorkspaceOutputMenuItem.Click += new System.EventHandler(this.excludeFromWorkspaceOutputMenuItem_Click);
      // 
      // includeInWorkspaceOutputToolStripMenuItem
      // 
      this.includeInWorkspaceOutputToolStripMenuItem.Enabled = false;
      this.includeInWorkspaceOutputToolStripMenuItem.Name = "includeInWorkspaceOutputToolStripMenuItem";
      this.includeInWorkspaceOutputToolStripMenuItem.Size = new System.Drawing.Size(274, 22);
      this.includeInWorkspaceOutputToolStripMenuItem.Text = "Include in Workspace";
      this.includeInWorkspaceOutputToolStripMenuItem.Visible = false;
      this.includeInWorkspaceOutputToolStripMenuItem.Click += new System.EventHandler(this.includeInWorkspaceOutputToolStripMenuItem_Click);
      // 
      // removeOutputToolStripMenuItem
      // 
      this.removeOutputToolStripMenuItem.Name = "removeOutputToolStripMenuItem";
      this.removeOutputToolStripMenuItem.Size = new System.Drawing.Size(274, 22);
      this.removeOutputToolStripMenuItem.Text = "Remove from Workspace";
      this.removeOutputToolStripMenuItem.Click += new System.EventHandler(this.removeOutputToolStripMenuItem_Click);
      // 
      // deleteWorkspaceMenuItemOutput
      // 
      this.deleteWorkspaceMenuItemOutput.Image = ((System.Drawing.Image)(resources.GetObject("deleteWorkspaceMenuItemOutput.Image")));
      this.deleteWorkspaceMenuItemOutput.Name = "deleteWorkspaceMenuItemOutput";
      this.deleteWorkspaceMenuItemOutput.ShortcutKeyDisplayString = "Del";
      this.deleteWorkspaceMenuItemOutput.ShortcutKeys = System.Windows.Forms.Keys.Delete;
      this.deleteWorkspaceMenuItemOutput.Size = new System.Drawing.Size(274, 22);
      this.deleteWorkspaceMenuItemOutput.Text = "Delete";
      this.deleteWorkspaceMenuItemOutput.Click += new System.EventHandler(this.deleteWorkspaceMenuItemOutput_Click);
      // 
      // removeOutputFromWorkspace
      // 
      this.removeOutputFromWorkspace.Name = "removeOutputFromWorkspace";
      this.removeOutputFromWorkspace.Size = new System.Drawing.Size(271, 6);
      // 
      // renameWorkspaceMenuItemOutput
      // 
      this.renameWorkspaceMenuItemOutput.Name = "renameWorkspaceMenuItemOutput";
      this.renameWorkspaceMenuItemOutput.ShortcutKeys = System.Windows.Forms.Keys.F2;
      this.renameWorkspaceMenuItemOutput.Size = new System.Drawing.Size(274, 22);
      this.renameWorkspaceMenuItemOutput.Text = "Rename";
      this.renameWorkspaceMenuItemOutput.Click += new System.EventHandler(this.renameWorkspaceMenuItemOutput_Click);
      // 
      // toolStripSeparator14
      // 
      this.toolStripSeparator14.Name = "toolStripSeparator14";
      this.toolStripSeparator14.Size = new System.Drawing.Size(271, 6);
      // 
      // showProjectOfTraceToolStripMenuItem
      // 
      this.showProjectOfTraceToolStripMenuItem.Name = "showProjectOfTraceToolStripMenuItem";
      this.showProjectOfTraceToolStripMenuItem.Size = new System.Drawing.Size(274, 22);
      this.showProjectOfTraceToolStripMenuItem.Text = "Show Profiled Project";
      this.showProjectOfTraceToolStripMenuItem.Click += new System.EventHandler(this.showProjectOfTraceToolStripMenuItem_Click);
      // 
      // toolStripMenuItem5
      // 
      this.toolStripMenuItem5.Name = "toolStripMenuItem5";
      this.toolStripMenuItem5.Size = new System.Drawing.Size(271, 6);
      // 
      // showFileInWindowsExplorerToolStripMenuItem
      // 
      this.showFileInWindowsExplorerToolStripMenuItem.Name = "showFileInWindowsExplorerToolStripMenuItem";
      this.showFileInWindowsExplorerToolStripMenuItem.Size = new System.Drawing.Size(274, 22);
      this.showFileInWindowsExplorerToolStripMenuItem.Text = "Open Containing Folder";
      this.showFileInWindowsExplorerToolStripMenuItem.Click += new System.EventHandler(this.showFileInWindowsExplorerToolStripMenuItem_Click);
      // 
      // propertiesWorkspaceMenuItemOutput
      // 
      this.propertiesWorkspaceMenuItemOutput.Image = ((System.Drawing.Image)(resources.GetObject("propertiesWorkspaceMenuItemOutput.Image")));
      this.propertiesWorkspaceMenuItemOutput.ImageTransparentColor = System.Drawing.Color.Teal;
      this.propertiesWorkspaceMenuItemOutput.Name = "propertiesWorkspaceMenuItemOutput";
      this.propertiesWorkspaceMenuItemOutput.Size = new System.Drawing.Size(274, 22);
      this.propertiesWorkspaceMenuItemOutput.Text = "Properties";
      this.propertiesWorkspaceMenuItemOutput.Click += new System.EventHandler(this.propertiesWorkspaceMenuItemOutput_Click);
      // 
      // contextMenuProject
      // 
      this.contextMenuProject.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemProjectActivate,
            this.toolStripMenuItemProjectDeactivate,
            this.toolStripMenuItem8,
            this.saveMenuItem,
            this.saveAsToolStripMenuItem,
            this.toolStripSeparator1,
            this.toolStripMenuItemAddExistingArchive,
            this.toolStripMenuItem3,
            this.excludeFromWorkspaceProjectMenuItem,
            this.includeInWorkspaceProjcetToolStripMenuItem,
            this.removeProjectToolStripMenuItem,
            this.toolStripSeparator17,
            this.toolStripMenuItemCut,
            this.cloneWorkspaceMenuItem,
            this.deleteWorkspaceMenuItem,
            this.renameWorkspaceMenuItem,
            this.toolStripSeparator13,
            this.toolStripMenuItemExpand,
            this.toolStripMenuItemCollapse,
            this.toolStripMenuItem4,
            this.showProjectToolStripMenuItem,
            this.toolStripSeparator16,
            this.showFileInWindowsExplorerToolStripMenuItem1,
            this.propertiesWorkspaceMenuItem});
      this.contextMenuProject.Name = "contextMenuProject";
      this.contextMenuProject.Size = new System.Drawing.Size(235, 420);
      // 
      // toolStripMenuItemProjectActivate
      // 
      this.toolStripMenuItemProjectActivate.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemProjectActivate.Image")));
      this.toolStripMenuItemProjectActivate.ImageTransparentColor = System.Drawing.Color.Teal;
      this.toolStripMenuItemProjectActivate.Name = "toolStripMenuItemProjectActivate";
      this.toolStripMenuItemProjectActivate.Size = new System.Drawing.Size(234, 22);
      this.toolStripMenuItemProjectActivate.Text = "Activate";
      this.toolStripMenuItemProjectActivate.Click += new System.EventHandler(this.toolStripMenuItemProjectActivate_Click);
      // 
      // toolStripMenuItemProjectDeactivate
      // 
      this.toolStripMenuItemProjectDeactivate.ImageTransparentColor = System.Drawing.Color.Teal;
      this.toolStripMenuItemProjectDeactivate.Name = "toolStripMenuItemProjectDeactivate";
      this.toolStripMenuItemProjectDeactivate.Size = new System.Drawing.Size(234, 22);
      this.toolStripMenuItemProjectDeactivate.Text = "Deactivate";
      this.toolStripMenuItemProjectDeactivate.Click += new System.EventHandler(this.toolStripMenuItemProjectDeactivate_Click);
      // 
      // toolStripMenuItem8
      // 
      this.toolStripMenuItem8.Name = "toolStripMenuItem8";
      this.toolStripMenuItem8.Size = new System.Drawing.Size(231, 6);
      // 
      // saveMenuItem
      // 
      this.saveMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("saveMenuItem.Image")));
      this.saveMenuItem.ImageTransparentColor = System.Drawing.Color.White;
      this.saveMenuItem.Name = "saveMenuItem";
      this.saveMenuItem.ShortcutKeyDisplayString = "Ctrl+S";
      this.saveMenuItem.ShortcutKeys = System.Windows.Forms.Keys.S | System.Windows.Forms.Keys.Control;
      this.saveMenuItem.Size = new System.Drawing.Size(234, 22);
      this.saveMenuItem.Text = "Save";
      this.saveMenuItem.Click += new System.EventHandler(this.saveMenuItem_Click);
      // 
      // saveAsToolStripMenuItem
      // 
      this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
      this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(234, 22);
      this.saveAsToolStripMenuItem.Text = "Save As...";
      this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size(231, 6);
      // 
      // toolStripMenuItemAddExistingArchive
      // 
      this.toolStripMenuItemAddExistingArchive.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemAddExistingArchive.Image")));
      this.toolStripMenuItemAddExistingArchive.Name = "toolStripMenuItemAddExistingArchive";
      this.toolStripMenuItemAddExistingArchive.Size = new System.Drawing.Size(234, 22);
      this.toolStripMenuItemAddExistingArchive.Text = "Add Existing Archive...";
      this.toolStripMenuItemAddExistingArchive.Click += new System.EventHandler(this.toolStripMenuItemAddExistingArchive_Click);
      // 
      // toolStripMenuItem3
      // 
      this.toolStripMenuItem3.Name = "toolStripMenuItem3";
      this.toolStripMenuItem3.Size = new System.Drawing.Size(231, 6);
      // 
      // excludeFromWorkspaceProjectMenuItem
      // 
      this.excludeFromWorkspaceProjectMenuItem.Name = "excludeFromWorkspaceProjectMenuItem";
      this.excludeFromWorkspaceProjectMenuItem.Size = new System.Drawing.Size(234, 22);
      this.excludeFromWorkspaceProjectMenuItem.Text = "Exclude from Workspace";
      this.excludeFromWorkspaceProjectMenuItem.Click += new System.EventHandler(this.excludeFromWorkspaceProjectMenuItem_Click);
      // 
      // includeInWorkspaceProjcetToolStripMenuItem
      // 
      this.includeInWorkspaceProjcetToolStripMenuItem.Enabled = false;
      this.includeInWorkspaceProjcetToolStripMenuItem.Name = "includeInWorkspaceProjcetToolStripMenuItem";
      this.includeInWorkspaceProjcetToolStripMenuItem.Size = new System.Drawing.Size(234, 22);
      this.includeInWorkspaceProjcetToolStripMenuItem.Text = "Include in Workspace";
      this.includeInWorkspaceProjcetToolStripMenuItem.Visible = false;
      this.includeInWorkspaceProjcetToolStripMenuItem.Click += new System.EventHandler(this.includeInWorkspaceProjcetToolStripMenuItem_Click);
      // 
      // removeProjectToolStripMenuItem
      // 
      this.removeProjectToolStripMenuItem.Name = "removeProjectToolStripMenuItem";
      this.removeProjectToolStripMenuItem.Size = new System.Drawing.Size(234, 22);
      this.removeProjectToolStripMenuItem.Text = "Remove from Workspace";
      this.removeProjectToolStripMenuItem.Click += new System.EventHandler(this.removeProjectToolStripMenuItem_Click);
      // 
      // toolStripSeparator17
      // 
      this.toolStripSeparator17.Name = "toolStripSeparator17";
      this.toolStripSeparator17.Size = new System.Drawing.Size(231, 6);
      // 
      // toolStripMenuItemCut
      // 
      this.toolStripMenuItemCut.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemCut.Image")));
      this.toolStripMenuItemCut.ImageTransparentColor = System.Drawing.Color.White;
      this.toolStripMenuItemCut.Name = "toolStripMenuItemCut";
      this.toolStripMenuItemCut.ShortcutKeys = System.Windows.Forms.Keys.X | System.Windows.Forms.Keys.Control;
      this.toolStripMenuItemCut.Size = new System.Drawing.Size(234, 22);
      this.toolStripMenuItemCut.Text = "Cut";
      this.toolStripMenuItemCut.Click += new System.EventHandler(this.toolStripMenuItemProjectCut_Click);
      // 
      // cloneWorkspaceMenuItem
      // 
      this.cloneWorkspaceMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("cloneWorkspaceMenuItem.Image")));
      this.cloneWorkspaceMenuItem.Name = "cloneWorkspaceMenuItem";
      this.cloneWorkspaceMenuItem.Size = new System.Drawing.Size(234, 22);
      this.cloneWorkspaceMenuItem.Text = "Clone";
      this.cloneWorkspaceMenuItem.Click += new System.EventHandler(this.cloneWorkspaceMenuItem_Click);
      // 
      // deleteWorkspaceMenuItem
      // 
      this.deleteWorkspaceMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("deleteWorkspaceMenuItem.Image")));
      this.deleteWorkspaceMenuItem.Name = "deleteWorkspaceMenuItem";
      this.deleteWorkspaceMenuItem.ShortcutKeyDisplayString = "Del";
      this.deleteWorkspaceMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Delete;
      this.deleteWorkspaceMenuItem.Size = new System.Drawing.Size(234, 22);
      this.deleteWorkspaceMenuItem.Text = "Delete";
      this.deleteWorkspaceMenuItem.Click += new System.EventHandler(this.deleteWorkspaceMenuItem_Click);
      // 
      // renameWorkspaceMenuItem
      // 
      this.renameWorkspaceMenuItem.Name = "renameWorkspaceMenuItem";
      this.renameWorkspaceMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F2;
      this.renameWorkspaceMenuItem.Size = new System.Drawing.Size(234, 22);
      this.renameWorkspaceMenuItem.Text = "Rename";
      this.renameWorkspaceMenuItem.Click += new System.EventHandler(this.renameWorkspaceMenuItem_Click);
      // 
      // toolStripSeparator13
      // 
      this.toolStripSeparator13.Name = "toolStripSeparator13";
      this.toolStripSeparator13.Size = new System.Drawing.Size(231, 6);
      // 
      // toolStripMenuItemExpand
      // 
      this.toolStripMenuItemExpand.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemExpand.Image")));
      this.toolStripMenuItemExpand.Name = "toolStripMenuItemExpand";
      this.toolStripMenuItemExpand.Size = new System.Drawing.Size(234, 22);
      this.toolStripMenuItemExpand.Text = "Expand all";
      this.toolStripMenuItemExpand.Click += new System.EventHandler(this.toolStripMenuItemExpand_Click);
      // 
      // toolStripMenuItemCollapse
      // 
      this.toolStripMenuItemCollapse.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemCollapse.Image")));
      this.toolStripMenuItemCollapse.Name = "toolStripMenuItemCollapse";
      this.toolStripMenuItemCollapse.Size = new System.Drawing.Size(234, 22);
      this.toolStripMenuItemCollapse.Text = "Collapse all";
      this.toolStripMenuItemCollapse.Click += new System.EventHandler(this.toolStripMenuItemCollapse_Click);
      // 
      // toolStripMenuItem4
      // 
      this.toolStripMenuItem4.Name = "toolStripMenuItem4";
      this.toolStripMenuItem4.Size = new System.Drawing.Size(231, 6);
      // 
      // showProjectToolStripMenuItem
      // 
      this.showProjectToolStripMenuItem.Name = "showProjectToolStripMenuItem";
      this.showProjectToolStripMenuItem.Size = new System.Drawing.Size(234, 22);
      this.showProjectToolStripMenuItem.Text = "Show Profiling Manager";
      this.showProjectToolStripMenuItem.Click += new System.EventHandler(this.showProjectToolStripMenuItem_Click);
      // 
      // toolStripSeparator16
      // 
      this.toolStripSeparator16.Name = "toolStripSeparator16";
      this.toolStripSeparator16.Size = new System.Drawing.Size(231, 6);
      // 
      // showFileInWindowsExplorerToolStripMenuItem1
      // 
      this.showFileInWindowsExplorerToolStripMenuItem1.Name = "showFileInWindowsExplorerToolStripMenuItem1";
      this.showFileInWindowsExplorerToolStripMenuItem1.Size = new System.Drawing.Size(234, 22);
      this.showFileInWindowsExplorerToolStripMenuItem1.Text = "Open Containing Folder";
      this.showFileInWindowsExplorerToolStripMenuItem1.Click += new System.EventHandler(this.showFileInWindowsExplorerToolStripMenuItem1_Click);
      // 
      // propertiesWorkspaceMenuItem
      // 
      this.propertiesWorkspaceMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("propertiesWorkspaceMenuItem.Image")));
      this.propertiesWorkspaceMenuItem.ImageTransparentColor = System.Drawing.Color.Teal;
      this.propertiesWorkspaceMenuItem.Name = "propertiesWorkspaceMenuItem";
      this.propertiesWorkspaceMenuItem.Size = new System.Drawing.Size(234, 22);
      this.propertiesWorkspaceMenuItem.Text = "Properties";
      this.propertiesWorkspaceMenuItem.Click += new System.EventHandler(this.propertiesWorkspaceMenuItem_Click);
      // 
      // button2
      // 
      this.button2.Location = new System.Drawing.Point(0, 0);
      this.button2.Name = "button2";
      this.button2.Size = new System.Drawing.Size(75, 23);
      this.button2.TabIndex = 0;
      // 
      // button3
      // 
      this.button3.Location = new System.Drawing.Point(0, 0);
      this.button3.Name = "button3";
      this.button3.Size = new System.Drawing.Size(75, 23);
      this.button3.TabIndex = 0;
      // 
      // contextMenuStripIncludedFolder
      // 
      this.contextMenuStripIncludedFolder.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.activateProjectsToolStripMenuItem,
            this.deactivateProjectsToolStripMenuItem,
            this.toolStripSeparator27,
            this.addNewToolStripMenuItem,
            this.toolStripMenuItemAddExistingProject,
            this.toolStripMenuItemFolderAddExistingArchive,
            this.toolStripMenuItem10,
            this.saveToolStripMenuItem,
            this.exportWorkspaceIncludingProjectsToolStripMenuItem,
            this.toolStripMenuItem6,
            this.excludeFromWorkspaceFolderToolStripMenuItem,
            this.includeInWorkspaceFolderToolStripMenuItem,
            this.toolStripMenuItemSeparatorExcludeFromWorkspaceFolder,
            this.toolStripMenuItemCutFolder,
            this.toolStripMenuItemPaste,
            this.toolStripMenuItemRemoveFolder,
            this.toolStripMenuItemRenameFolder,
            this.toolStripSeparator19,
            this.toolStripMenuItemExpandFolder,
            this.toolStripMenuItemCollapseFolder});
      this.contextMenuStripIncludedFolder.Name = "contextMenuStripFolder";
      this.contextMenuStripIncludedFolder.Size = new System.Drawing.Size(207, 364);
      // 
      // activateProjectsToolStripMenuItem
      // 
      this.activateProjectsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("activateProjectsToolStripMenuItem.Image")));
      this.activateProjectsToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Teal;
      this.activateProjectsToolStripMenuItem.Name = "activateProjectsToolStripMenuItem";
      this.activateProjectsToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
      this.activateProjectsToolStripMenuItem.Text = "Activate Projects";
      this.activateProjectsToolStripMenuItem.Click += new System.EventHandler(this.activateProjectsToolStripMenuItem_Click);
      // 
      // deactivateProjectsToolStripMenuItem
      // 
      this.deactivateProjectsToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Teal;
      this.deactivateProjectsToolStripMenuItem.Name = "deactivateProjectsToolStripMenuItem";
      this.deactivateProjectsToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
      this.deactivateProjectsToolStripMenuItem.Text = "Deactivate Projects";
      this.deactivateProjectsToolStripMenuItem.Click += new System.EventHandler(this.deactivateProjectsToolStripMenuItem_Click);
      // 
      // toolStripSeparator27
      // 
      this.toolStripSeparator27.Name = "toolStripSeparator27";
      this.toolStripSeparator27.Size = new System.Drawing.Size(203, 6);
      // 
      // addNewToolStripMenuItem
      // 
      this.addNewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addNewProjectToolStripMenuItem1,
            this.addNewSpecificProjectToolStripMenuItem1,
            this.toolStripSeparator6,
            this.workspaceFolderToolStripMenuItem});
      this.addNewToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Teal;
      this.addNewToolStripMenuItem.Name = "addNewToolStripMenuItem";
      this.addNewToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
      this.addNewToolStripMenuItem.Text = "Add New";
      // 
      // addNewProjectToolStripMenuItem1
      // 
      this.addNewProjectToolStripMenuItem1.Image = global::App.ImageResources.newproj_design2;
      this.addNewProjectToolStripMenuItem1.Name = "addNewProjectToolStripMenuItem1";
      this.addNewProjectToolStripMenuItem1.ShortcutKeys = System.Windows.Forms.Keys.N | System.Windows.Forms.Keys.Control;
      this.addNewProjectToolStripMenuItem1.Size = new System.Drawing.Size(240, 22);
      this.addNewProjectToolStripMenuItem1.Text = "Add New Project";
      this.addNewProjectToolStripMenuItem1.Click += new System.EventHandler(this.addNewProjectToolStripMenuItem_Click);
      // 
      // addNewSpecificProjectToolStripMenuItem1
      // 
      this.addNewSpecificProjectToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.genericProjectToolStripMenuItem,
            this.toolStripMenuItem7,
            this.aSPNETProjectToolStripMenuItem,
            this.newASPNETCasiniWebServerProjectToolStripMenuItem1,
            this.toolStripSeparator10,
            this.silverlightProjectToolStripMenuItem,
            this.toolStripMenuItem13,
            this.windowsServiceProjectToolStripMenuItem});
      this.addNewSpecificProjectToolStripMenuItem1.Name = "addNewSpecificProjectToolStripMenuItem1";
      this.addNewSpecificProjectToolStripMenuItem1.Size = new System.Drawing.Size(240, 22);
      this.addNewSpecificProjectToolStripMenuItem1.Text = "Add New Specific Project";
      this.addNewSpecificProjectToolStripMenuItem1.Visible = false;
      // 
      // genericProjectToolStripMenuItem
      // 
      this.genericProjectToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("genericProjectToolStripMenuItem.Image")));
      this.genericProjectToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Teal;
      this.genericProjectToolStripMenuItem.Name = "genericProjectToolStripMenuItem";
      this.genericProjectToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.G)));
      this.genericProjectToolStripMenuItem.Size = new System.Drawing.Size(289, 22);
      this.genericProjectToolStripMenuItem.Text = "Generic project";
      this.genericProjectToolStripMenuItem.Click += new System.EventHandler(this.genericProjectToolStripMenuItem_Click);
      // 
      // toolStripMenuItem7
      // 
      this.toolStripMenuItem7.Name = "toolStripMenuItem7";
      this.toolStripMenuItem7.Size = new System.Drawing.Size(286, 6);
      // 
      // aSPNETProjectToolStripMenuItem
      // 
      this.aSPNETProjectToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("aSPNETProjectToolStripMenuItem.Image")));
      this.aSPNETProjectToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Teal;
      this.aSPNETProjectToolStripMenuItem.Name = "aSPNETProjectToolStripMenuItem";
      this.aSPNETProjectToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.I)));
      this.aSPNETProjectToolStripMenuItem.Size = new System.Drawing.Size(289, 22);
      this.aSPNETProjectToolStripMenuItem.Text = "ASP.NET in IIS Project";
      this.aSPNETProjectToolStripMenuItem.Click += new System.EventHandler(this.newASPNETProjectToolStripMenuItem_Click);
      // 
      // newASPNETCasiniWebServerProjectToolStripMenuItem1
      // 
      this.newASPNETCasiniWebServerProjectToolStripMenuItem1.Image = ((System.Drawing.Image)(resources.GetObject("newASPNETCasiniWebServerProjectToolStripMenuItem1.Image")));
      this.newASPNETCasiniWebServerProjectToolStripMenuItem1.Name = "newASPNETCasiniWebServerProjectToolStripMenuItem1";
      this.newASPNETCasiniWebServerProjectToolStripMenuItem1.Size = new System.Drawing.Size(289, 22);
      this.newASPNETCasiniWebServerProjectToolStripMenuItem1.Text = "ASP.NET Internal Web Server Project";
      this.newASPNETCasiniWebServerProjectToolStripMenuItem1.Click += new System.EventHandler(this.newASPNETCasiniWebServerProjectToolStripMenuItem1_Click);
      // 
      // toolStripSeparator10
      // 
      this.toolStripSeparator10.Name = "toolStripSeparator10";
      this.toolStripSeparator10.Size = new System.Drawing.Size(286, 6);
      // 
      // silverlightProjectToolStripMenuItem
      // 
      this.silverlightProjectToolStripMenuItem.Name = "silverlightProjectToolStripMenuItem";
      this.silverlightProjectToolStripMenuItem.Size = new System.Drawing.Size(289, 22);
      this.silverlightProjectToolStripMenuItem.Text = "Silverlight Project";
      this.silverlightProjectToolStripMenuItem.Click += new System.EventHandler(this.silverlightProjectToolStripMenuItem_Click);
      // 
      // toolStripMenuItem13
      // 
      this.toolStripMenuItem13.Name = "toolStripMenuItem13";
      this.toolStripMenuItem13.Size = new System.Drawing.Size(286, 6);
      // 
      // windowsServiceProjectToolStripMenuItem
      // 
      this.windowsServiceProjectToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("windowsServiceProjectToolStripMenuItem.Image")));
      this.windowsServiceProjectToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Teal;
      this.windowsServiceProjectToolStripMenuItem.Name = "windowsServiceProjectToolStripMenuItem";
      this.windowsServiceProjectToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.W)));
      this.windowsServiceProjectToolStripMenuItem.Size = new System.Drawing.Size(289, 22);
      this.windowsServiceProjectToolStripMenuItem.Text = "Windows Service Project";
      this.windowsServiceProjectToolStripMenuItem.Click += new System.EventHandler(this.windowsServiceProjectToolStripMenuItem_Click);
      // 
      // toolStripSeparator6
      // 
      this.toolStripSeparator6.Name = "toolStripSeparator6";
      this.toolStripSeparator6.Size = new System.Drawing.Size(237, 6);
      // 
      // workspaceFolderToolStripMenuItem
      // 
      this.workspaceFolderToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("workspaceFolderToolStripMenuItem.Image")));
      this.workspaceFolderToolStripMenuItem.Name = "workspaceFolderToolStripMenuItem";
      this.workspaceFolderToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.F)));
      this.workspaceFolderToolStripMenuItem.Size = new System.Drawing.Size(240, 22);
      this.workspaceFolderToolStripMenuItem.Text = "Create Subfolder";
      this.workspaceFolderToolStripMenuItem.Click += new System.EventHandler(this.workspaceFolderToolStripMenuItem_Click);
      // 
      // toolStripMenuItemAddExistingProject
      // 
      this.toolStripMenuItemAddExistingProject.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemAddExistingProject.Image")));
      this.toolStripMenuItemAddExistingProject.ImageTransparentColor = System.Drawing.Color.Teal;
      this.toolStripMenuItemAddExistingProject.Name = "toolStripMenuItemAddExistingProject";
      this.toolStripMenuItemAddExistingProject.Size = new System.Drawing.Size(206, 22);
      this.toolStripMenuItemAddExistingProject.Text = "Add Existing Project...";
      this.toolStripMenuItemAddExistingProject.Click += new System.EventHandler(this.toolStripMenuItemAddExistingProject_Click);
      // 
      // toolStripMenuItemFolderAddExistingArchive
      // 
      this.toolStripMenuItemFolderAddExistingArchive.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemFolderAddExistingArchive.Image")));
      this.toolStripMenuItemFolderAddExistingArchive.Name = "toolStripMenuItemFolderAddExistingArchive";
      this.toolStripMenuItemFolderAddExistingArchive.Size = new System.Drawing.Size(206, 22);
      this.toolStripMenuItemFolderAddExistingArchive.Text = "Add Existing Archive...";
      this.toolStripMenuItemFolderAddExistingArchive.Click += new System.EventHandler(this.toolStripMenuItemFolderAddExistingArchive_Click);
      // 
      // toolStripMenuItem10
      // 
      this.toolStripMenuItem10.Name = "toolStripMenuItem10";
      this.toolStripMenuItem10.Size = new System.Drawing.Size(203, 6);
      // 
      // saveToolStripMenuItem
      // 
      this.saveToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("saveToolStripMenuItem.Image")));
      this.saveToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.White;
      this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
      this.saveToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
      this.saveToolStripMenuItem.Text = "Save";
      this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveWorkspaceToolStripMenuItem_Click);
      // 
      // exportWorkspaceIncludingProjectsToolStripMenuItem
      // 
      this.exportWorkspaceIncludingProjectsToolStripMenuItem.Name = "exportWorkspaceIncludingProjectsToolStripMenuItem";
      this.exportWorkspaceIncludingProjectsToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
      this.exportWorkspaceIncludingProjectsToolStripMenuItem.Text = "Export Including Projects...";
      this.exportWorkspaceIncludingProjectsToolStripMenuItem.Click += new System.EventHandler(this.exportWorkspaceIncludingProjectsToolStripMenuItem_Click);
      // 
      // toolStripMenuItem6
      // 
      this.toolStripMenuItem6.Name = "toolStripMenuItem6";
      this.toolStripMenuItem6.Size = new System.Drawing.Size(203, 6);
      // 
      // excludeFromWorkspaceFolderToolStripMenuItem
      // 
      this.excludeFromWorkspaceFolderToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("excludeFromWorkspaceFolderToolStripMenuItem.Image")));
      this.excludeFromWorkspaceFolderToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.White;
      this.excludeFromWorkspaceFolderToolStripMenuItem.Name = "excludeFromWorkspaceFolderToolStripMenuItem";
      this.excludeFromWorkspaceFolderToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
      this.excludeFromWorkspaceFolderToolStripMenuItem.Text = "Exclude from Workspace";
      this.excludeFromWorkspaceFolderToolStripMenuItem.Click += new System.EventHandler(this.excludeFromWorkspaceFolderToolStripMenuItem_Click);
      // 
      // includeInWorkspaceFolderToolStripMenuItem
      // 
      this.includeInWorkspaceFolderToolStripMenuItem.Enabled = false;
      this.includeInWorkspaceFolderToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("includeInWorkspaceFolderToolStripMenuItem.Image")));
      this.includeInWorkspaceFolderToolStripMenuItem.Name = "includeInWorkspaceFolderToolStripMenuItem";
      this.includeInWorkspaceFolderToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
      this.includeInWorkspaceFolderToolStripMenuItem.Text = "Include in Workspace";
      this.includeInWorkspaceFolderToolStripMenuItem.Visible = false;
      this.includeInWorkspaceFolderToolStripMenuItem.Click += new System.EventHandler(this.includeInWorkspaceFolderToolStripMenuItem_Click);
      // 
      // toolStripMenuItemSeparatorExcludeFromWorkspaceFolder
      // 
      this.toolStripMenuItemSeparatorExcludeFromWorkspaceFolder.Name = "toolStripMenuItemSeparatorExcludeFromWorkspaceFolder";
      this.toolStripMenuItemSeparatorExcludeFromWorkspaceFolder.Size = new System.Drawing.Size(203, 6);
      // 
      // toolStripMenuItemCutFolder
      // 
      this.toolStripMenuItemCutFolder.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemCutFolder.Image")));
      this.toolStripMenuItemCutFolder.ImageTransparentColor = System.Drawing.Color.White;
      this.toolStripMenuItemCutFolder.Name = "toolStripMenuItemCutFolder";
      this.toolStripMenuItemCutFolder.ShortcutKeys = System.Windows.Forms.Keys.X | System.Windows.Forms.Keys.Control;
      this.toolStripMenuItemCutFolder.Size = new System.Drawing.Size(206, 22);
      this.toolStripMenuItemCutFolder.Text = "Cut";
      this.toolStripMenuItemCutFolder.Click += new System.EventHandler(this.toolStripMenuItemCutFolder_Click);
      // 
      // toolStripMenuItemPaste
      // 
      this.toolStripMenuItemPaste.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemPaste.Image")));
      this.toolStripMenuItemPaste.ImageTransparentColor = System.Drawing.Color.White;
      this.toolStripMenuItemPaste.Name = "toolStripMenuItemPaste";
      this.toolStripMenuItemPaste.ShortcutKeys = System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Control;
      this.toolStripMenuItemPaste.Size = new System.Drawing.Size(206, 22);
      this.toolStripMenuItemPaste.Text = "Paste";
      this.toolStripMenuItemPaste.Click += new System.EventHandler(this.toolStripMenuItemPaste_Click);
      // 
      // toolStripMenuItemRemoveFolder
      // 
      this.toolStripMenuItemRemoveFolder.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemRemoveFolder.Image")));
      this.toolStripMenuItemRemoveFolder.Name = "toolStripMenuItemRemoveFolder";
      this.toolStripMenuItemRemoveFolder.ShortcutKeys = System.Windows.Forms.Keys.Delete;
      this.toolStripMenuItemRemoveFolder.Size = new System.Drawing.Size(206, 22);
      this.toolStripMenuItemRemoveFolder.Text = "Delete";
      this.toolStripMenuItemRemoveFolder.Click += new System.EventHandler(this.toolStripMenuItemDelete_Click);
      // 
      // toolStripMenuItemRenameFolder
      // 
      this.toolStripMenuItemRenameFolder.Name = "toolStripMenuItemRenameFolder";
      this.toolStripMenuItemRenameFolder.ShortcutKeys = System.Windows.Forms.Keys.F2;
      this.toolStripMenuItemRenameFolder.Size = new System.Drawing.Size(206, 22);
      this.toolStripMenuItemRenameFolder.Text = "Rename";
      this.toolStripMenuItemRenameFolder.Click += new System.EventHandler(this.toolStripMenuItemRenameFolder_Click);
      // 
      // toolStripSeparator19
      // 
      this.toolStripSeparator19.Name = "toolStripSeparator19";
      this.toolStripSeparator19.Size = new System.Drawing.Size(203, 6);
      // 
      // toolStripMenuItemExpandFolder
      // 
      this.toolStripMenuItemExpandFolder.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemExpandFolder.Image")));
      this.toolStripMenuItemExpandFolder.Name = "toolStripMenuItemExpandFolder";
      this.toolStripMenuItemExpandFolder.Size = new System.Drawing.Size(206, 22);
      this.toolStripMenuItemExpandFolder.Text = "Expand all";
      this.toolStripMenuItemExpandFolder.Click += new System.EventHandler(this.toolStripMenuItemExpandFolder_Click);
      // 
      // toolStripMenuItemCollapseFolder
      // 
      this.toolStripMenuItemCollapseFolder.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemCollapseFolder.Image")));
      this.toolStripMenuItemCollapseFolder.Name = "toolStripMenuItemCollapseFolder";
      this.toolStripMenuItemCollapseFolder.Size = new System.Drawing.Size(206, 22);
      this.toolStripMenuItemCollapseFolder.Text = "Collapse all";
      this.toolStripMenuItemCollapseFolder.Click += new System.EventHandler(this.toolStripMenuItemCollapseFolder_Click);
      // 
      // contextMenuStripExcludedFolder
      // 
      this.contextMenuStripExcludedFolder.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.includeInWorkspaceToolStripMenuItem});
      this.contextMenuStripExcludedFolder.Name = "contextMenuStripExcludedFolder";
      this.contextMenuStripExcludedFolder.Size = new System.Drawing.Size(188, 26);
      // 
      // includeInWorkspaceToolStripMenuItem
      // 
      this.includeInWorkspaceToolStripMenuItem.Name = "includeInWorkspaceToolStripMenuItem";
      this.includeInWorkspaceToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
      this.includeInWorkspaceToolStripMenuItem.Text = "Include in Workspace";
      this.includeInWorkspaceToolStripMenuItem.Click += new System.EventHandler(this.includeInWorkspaceToolStripMenuItem_Click);
      // 
      // contextMenuStripExcludedProject
      // 
      this.contextMenuStripExcludedProject.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1});
      this.contextMenuStripExcludedProject.Name = "contextMenuStripExcludedFolder";
      this.contextMenuStripExcludedProject.Size = new System.Drawing.Size(188, 26);
      // 
      // toolStripMenuItem1
      // 
      this.toolStripMenuItem1.Name = "toolStripMenuItem1";
      this.toolStripMenuItem1.Size = new System.Drawing.Size(187, 22);
      this.toolStripMenuItem1.Text = "Include in Workspace";
      this.toolStripMenuItem1.Click += new System.EventHandler(this.includeInWorkspaceToolStripMenuItem_Click);
      // 
      // contextMenuStripExcludedOutput
      // 
      this.contextMenuStripExcludedOutput.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem2});
      this.contextMenuStripExcludedOutput.Name = "contextMenuStripExcludedFolder";
      this.contextMenuStripExcludedOutput.Size = new System.Drawing.Size(188, 26);
      // 
      // toolStripMenuItem2
      // 
      this.toolStripMenuItem2.Name = "toolStripMenuItem2";
      this.toolStripMenuItem2.Size = new System.Drawing.Size(187, 22);
      this.toolStripMenuItem2.Text = "Include in Workspace";
      this.toolStripMenuItem2.Click += new System.EventHandler(this.includeInWorkspaceOutputToolStripMenuItem_Click);
      // 
      // toolStripContainer1
      // 
      // 
      // toolStripContainer1.ContentPanel
      // 
      this.toolStripContainer1.ContentPanel.Controls.Add(this.myTree);
      this.toolStripContainer1.ContentPanel.Padding = new System.Windows.Forms.Padding(6);
      this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(600, 294);
      this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
      this.toolStripContainer1.Name = "toolStripContainer1";
      this.toolStripContainer1.Size = new System.Drawing.Size(600, 344);
      this.toolStripContainer1.TabIndex = 6;
      this.toolStripContainer1.Text = "toolStripContainer1";
      // 
      // toolStripContainer1.TopToolStripPanel
      // 
      this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStripAddNewProject);
      this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStripTraceControl);
      // 
      // myTree
      // 
      this.myTree.AllowAutoScrollMainColumn = false;
      this.myTree.CellDataHandler = null;
      this.myTree.ColumnCustomizeFormTitle = "Settings";
      this.myTree.Columns.Add(this.columnMain);
      this.myTree.Columns.Add(this.columnPrefix);
      this.myTree.Columns.Add(this.columnFilePath);
      this.myTree.Columns.Add(this.columnFileLength);
      this.myTree.Columns.Add(this.columnFileDate);
      this.myTree.Columns.Add(this.columnSumFileLength);
      this.myTree.Columns.Add(this.columnLastWriteTime);
      this.myTree.ContextMenuResetToDefaultsEnabled = true;
      this.myTree.DefaultRowStyle = null;
      this.myTree.Dock = System.Windows.Forms.DockStyle.Fill;
      this.myTree.Editors.Add(this.cellEditorUniversalEditBox);
      this.myTree.EnableIndentIndication = false;
      this.myTree.ExpandOnDoubleClick = false;
      this.myTree.HighlightText = null;
      this.myTree.IsHighlightingActive = true;
      this.myTree.KeepSelection = true;
      this.myTree.Location = new System.Drawing.Point(6, 6);
      this.myTree.MainColumn = this.columnMain;
      this.myTree.MinimumLevel = 0;
      this.myTree.Name = "myTree";
      this.myTree.PrefixColumn = this.columnPrefix;
      this.myTree.RowEvenStyleBackup = null;
      this.myTree.RowOddStyleBackup = null;
      this.myTree.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
      this.myTree.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
      this.myTree.RowStyle.BackColor = System.Drawing.Color.White;
      this.myTree.ShowRowSeparators = false;
      this.myTree.Size = new System.Drawing.Size(588, 282);
      this.myTree.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.Office2007;
      this.myTree.TabIndex = 0;
      this.myTree.ToolTipsEnabled = false;
      this.myTree.UseHierachicSelection = false;
      // 
      // columnMain
      // 
      this.columnMain.Caption = null;
      this.columnMain.CellEditor = this.cellEditorUniversalEditBox;
      this.columnMain.Name = "columnMain";
      this.columnMain.Width = 400;
      // 
      // cellEditorUniversalEditBox
      // 
      this.cellEditorUniversalEditBox.Control = null;
      // 
      // columnPrefix
      // 
      this.columnPrefix.Caption = null;
      this.columnPrefix.MinWidth = 25;
      this.columnPrefix.Name = "columnPrefix";
      this.columnPrefix.Width = 25;
      // 
      // columnFilePath
      // 
      this.columnFilePath.Active = false;
      this.columnFilePath.Caption = "Full Path";
      this.columnFilePath.Name = "columnFilePath";
      this.columnFilePath.Width = 600;
      // 
      // columnFileLength
      // 
      this.columnFileLength.Active = false;
      this.columnFileLength.Caption = "Length";
      this.columnFileLength.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
      this.columnFileLength.Name = "columnFileLength";
      this.columnFileLength.SortDirection = System.ComponentModel.ListSortDirection.Descending;
      // 
      // columnFileDate
      // 
      this.columnFileDate.Active = false;
      this.columnFileDate.Caption = "Date Modified";
      this.columnFileDate.Name = "columnFileDate";
      this.columnFileDate.SortDirection = System.ComponentModel.ListSortDirection.Descending;
      this.columnFileDate.Width = 150;
      // 
      // columnSumFileLength
      // 
      this.columnSumFileLength.Active = false;
      this.columnSumFileLength.Caption = "Size";
      this.columnSumFileLength.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
      this.columnSumFileLength.Name = "columnSumFileLength";
      this.columnSumFileLength.SortDirection = System.ComponentModel.ListSortDirection.Descending;
      // 
      // columnLastWriteTime
      // 
      this.columnLastWriteTime.Active = false;
      this.columnLastWriteTime.Caption = "Date created";
      this.columnLastWriteTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
      this.columnLastWriteTime.Name = "columnLastWriteTime";
      this.columnLastWriteTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
      // 
      // toolStripAddNewProject
      // 
      this.toolStripAddNewProject.Dock = System.Windows.Forms.DockStyle.None;
      this.toolStripAddNewProject.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonAddProject,
            this.toolStripButtonSaveProject,
            this.toolStripButtonSaveAll,
            this.toolStripSeparator4,
            this.toolStripButtonRemoveObject,
            this.toolStripSeparator5,
            this.toolStripButtonCloneProject,
            this.toolStripButtonAddNewFolder,
            this.toolStripSeparator3,
            this.toolStripButtonShowExcludedFiles,
            this.toolStripSeparator20,
            this.toolStripDropDownButton1});
      this.toolStripAddNewProject.Location = new System.Drawing.Point(3, 0);
      this.toolStripAddNewProject.Name = "toolStripAddNewProject";
      this.toolStripAddNewProject.Size = new System.Drawing.Size(235, 25);
      this.toolStripAddNewProject.TabIndex = 2;
      this.toolStripAddNewProject.Text = "Workspace";
      // 
      // toolStripButtonAddProject
      // 
      this.toolStripButtonAddProject.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonAddProject.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addNewProjectToolStripMenuItem,
            this.addNewSpecificProjectToolStripMenuItem,
            this.toolStripSeparator9,
            this.newFoldertoolStripMenuItem});
      this.toolStripButtonAddProject.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonAddProject.Image")));
      this.toolStripButtonAddProject.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonAddProject.Name = "toolStripButtonAddProject";
      this.toolStripButtonAddProject.Size = new System.Drawing.Size(32, 22);
      this.toolStripButtonAddProject.Text = "Add New Project";
      // 
      // addNewProjectToolStripMenuItem
      // 
      this.addNewProjectToolStripMenuItem.Image = global::App.ImageResources.newproj_design2;
      this.addNewProjectToolStripMenuItem.Name = "addNewProjectToolStripMenuItem";
      this.addNewProjectToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
      this.addNewProjectToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
      this.addNewProjectToolStripMenuItem.Text = "Add New Project";
      this.addNewProjectToolStripMenuItem.Click += new System.EventHandler(this.addNewProjectToolStripMenuItem_Click);
      // 
      // addNewSpecificProjectToolStripMenuItem
      // 
      this.addNewSpecificProjectToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newApplicationProjectToolStripMenuItem,
            this.toolStripMenuItem9,
            this.newASPNETProjectToolStripMenuItem,
            this.newASPNETCasiniWebServerProjectToolStripMenuItem,
            this.toolStripMenuItem12,
            this.addNewSilverlightProjectToolStripMenuItem,
            this.toolStripMenuItem14,
            this.addNewWindowsServiceProjectToolStripMenuItem});
      this.addNewSpecificProjectToolStripMenuItem.Name = "addNewSpecificProjectToolStripMenuItem";
      this.addNewSpecificProjectToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
      this.addNewSpecificProjectToolStripMenuItem.Text = "Add New Specific Project";
      this.addNewSpecificProjectToolStripMenuItem.Visible = false;
      // 
      // newApplicationProjectToolStripMenuItem
      // 
      this.newApplicationProjectToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("newApplicationProjectToolStripMenuItem.Image")));
      this.newApplicationProjectToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Teal;
      this.newApplicationProjectToolStripMenuItem.Name = "newApplicationProjectToolStripMenuItem";
      this.newApplicationProjectToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.G)));
      this.newApplicationProjectToolStripMenuItem.Size = new System.Drawing.Size(341, 22);
      this.newApplicationProjectToolStripMenuItem.Text = "Generic project";
      this.newApplicationProjectToolStripMenuItem.Click += new System.EventHandler(this.newApplicationProjectToolStripMenuItem_Click);
      // 
      // toolStripMenuItem9
      // 
      this.toolStripMenuItem9.Name = "toolStripMenuItem9";
      this.toolStripMenuItem9.Size = new System.Drawing.Size(338, 6);
      // 
      // newASPNETProjectToolStripMenuItem
      // 
      this.newASPNETProjectToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("newASPNETProjectToolStripMenuItem.Image")));
      this.newASPNETProjectToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Teal;
      this.newASPNETProjectToolStripMenuItem.Name = "newASPNETProjectToolStripMenuItem";
      this.newASPNETProjectToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.I)));
      this.newASPNETProjectToolStripMenuItem.Size = new System.Drawing.Size(341, 22);
      this.newASPNETProjectToolStripMenuItem.Text = "ASP.NET in IIS Project";
      this.newASPNETProjectToolStripMenuItem.Click += new System.EventHandler(this.newASPNETProjectToolStripMenuItem_Click);
      // 
      // newASPNETCasiniWebServerProjectToolStripMenuItem
      // 
      this.newASPNETCasiniWebServerProjectToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("newASPNETCasiniWebServerProjectToolStripMenuItem.Image")));
      this.newASPNETCasiniWebServerProjectToolStripMenuItem.Name = "newASPNETCasiniWebServerProjectToolStripMenuItem";
      this.newASPNETCasiniWebServerProjectToolStripMenuItem.Size = new System.Drawing.Size(341, 22);
      this.newASPNETCasiniWebServerProjectToolStripMenuItem.Text = "ASP.NET Internal Web Server Project";
      this.newASPNETCasiniWebServerProjectToolStripMenuItem.Click += new System.EventHandler(this.newASPNETCasiniWebServerProjectToolStripMenuItem_Click);
      // 
      // toolStripMenuItem12
      // 
      this.toolStripMenuItem12.Name = "toolStripMenuItem12";
      this.toolStripMenuItem12.Size = new System.Drawing.Size(338, 6);
      // 
      // addNewSilverlightProjectToolStripMenuItem
      // 
      this.addNewSilverlightProjectToolStripMenuItem.Name = "addNewSilverlightProjectToolStripMenuItem";
      this.addNewSilverlightProjectToolStripMenuItem.Size = new System.Drawing.Size(341, 22);
      this.addNewSilverlightProjectToolStripMenuItem.Text = "Silverlight Project";
      this.addNewSilverlightProjectToolStripMenuItem.Click += new System.EventHandler(this.addNewSilverlightProjectToolStripMenuItem_Click);
      // 
      // toolStripMenuItem14
      // 
      this.toolStripMenuItem14.Name = "toolStripMenuItem14";
      this.toolStripMenuItem14.Size = new System.Drawing.Size(338, 6);
      // 
      // addNewWindowsServiceProjectToolStripMenuItem
      // 
      this.addNewWindowsServiceProjectToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("addNewWindowsServiceProjectToolStripMenuItem.Image")));
      this.addNewWindowsServiceProjectToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Teal;
      this.addNewWindowsServiceProjectToolStripMenuItem.Name = "addNewWindowsServiceProjectToolStripMenuItem";
      this.addNewWindowsServiceProjectToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.W)));
      this.addNewWindowsServiceProjectToolStripMenuItem.Size = new System.Drawing.Size(341, 22);
      this.addNewWindowsServiceProjectToolStripMenuItem.Text = "Windows Service Project";
      this.addNewWindowsServiceProjectToolStripMenuItem.Click += new System.EventHandler(this.addNewWindowsServiceProjectToolStripMenuItem_Click);
      // 
      // toolStripSeparator9
      // 
      this.toolStripSeparator9.Name = "toolStripSeparator9";
      this.toolStripSeparator9.Size = new System.Drawing.Size(228, 6);
      // 
      // newFoldertoolStripMenuItem
      // 
      this.newFoldertoolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("newFoldertoolStripMenuItem.Image")));
      this.newFoldertoolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Teal;
      this.newFoldertoolStripMenuItem.Name = "newFoldertoolStripMenuItem";
      this.newFoldertoolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.F)));
      this.newFoldertoolStripMenuItem.Size = new System.Drawing.Size(231, 22);
      this.newFoldertoolStripMenuItem.Text = "Create Subfolder";
      this.newFoldertoolStripMenuItem.Click += new System.EventHandler(this.newFoldertoolStripMenuItem_Click);
      // 
      // toolStripButtonSaveProject
      // 
      this.toolStripButtonSaveProject.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonSaveProject.Enabled = false;
      this.toolStripButtonSaveProject.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSaveProject.Image")));
      this.toolStripButtonSaveProject.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonSaveProject.Name = "toolStripButtonSaveProject";
      this.toolStripButtonSaveProject.Size = new System.Drawing.Size(23, 22);
      this.toolStripButtonSaveProject.Text = "Save";
      this.toolStripButtonSaveProject.ToolTipText = "Save";
      this.toolStripButtonSaveProject.Click += new System.EventHandler(this.toolStripButtonSaveProject_Click);
      // 
      // toolStripButtonSaveAll
      // 
      this.toolStripButtonSaveAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonSaveAll.Enabled = false;
      this.toolStripButtonSaveAll.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSaveAll.Image")));
      this.toolStripButtonSaveAll.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonSaveAll.Name = "toolStripButtonSaveAll";
      this.toolStripButtonSaveAll.Size = new System.Drawing.Size(23, 22);
      this.toolStripButtonSaveAll.Text = "Save All";
      this.toolStripButtonSaveAll.Click += new System.EventHandler(this.toolStripButtonSaveAll_Click);
      // 
      // toolStripSeparator4
      // 
      this.toolStripSeparator4.Name = "toolStripSeparator4";
      this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
      // 
      // toolStripButtonRemoveObject
      // 
      this.toolStripButtonRemoveObject.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonRemoveObject.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonRemoveObject.Image")));
      this.toolStripButtonRemoveObject.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonRemoveObject.Name = "toolStripButtonRemoveObject";
      this.toolStripButtonRemoveObject.Size = new System.Drawing.Size(23, 22);
      this.toolStripButtonRemoveObject.Text = "Delete";
      this.toolStripButtonRemoveObject.ToolTipText = "Delete";
      this.toolStripButtonRemoveObject.Click += new System.EventHandler(this.toolStripButtonDeleteItem_Click);
      // 
      // toolStripSeparator5
      // 
      this.toolStripSeparator5.Name = "toolStripSeparator5";
      this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
      // 
      // toolStripButtonCloneProject
      // 
      this.toolStripButtonCloneProject.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonCloneProject.Enabled = false;
      this.toolStripButtonCloneProject.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonCloneProject.Image")));
      this.toolStripButtonCloneProject.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonCloneProject.Name = "toolStripButtonCloneProject";
      this.toolStripButtonCloneProject.Size = new System.Drawing.Size(23, 22);
      this.toolStripButtonCloneProject.Text = "Clone Project";
      this.toolStripButtonCloneProject.Click += new System.EventHandler(this.toolStripButtonCloneProject_Click);
      // 
      // toolStripButtonAddNewFolder
      // 
      this.toolStripButtonAddNewFolder.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonAddNewFolder.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonAddNewFolder.Image")));
      this.toolStripButtonAddNewFolder.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonAddNewFolder.Name = "toolStripButtonAddNewFolder";
      this.toolStripButtonAddNewFolder.Size = new System.Drawing.Size(23, 22);
      this.toolStripButtonAddNewFolder.Text = "Create Subfolder";
      this.toolStripButtonAddNewFolder.Click += new System.EventHandler(this.toolStripButtonAddNewFolder_Click);
      // 
      // toolStripSeparator3
      // 
      this.toolStripSeparator3.Name = "toolStripSeparator3";
      this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
      // 
      // toolStripButtonShowExcludedFiles
      // 
      this.toolStripButtonShowExcludedFiles.Checked = true;
      this.toolStripButtonShowExcludedFiles.CheckState = System.Windows.Forms.CheckState.Checked;
      this.toolStripButtonShowExcludedFiles.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonShowExcludedFiles.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonShowExcludedFiles.Image")));
      this.toolStripButtonShowExcludedFiles.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
      this.toolStripButtonShowExcludedFiles.Name = "toolStripButtonShowExcludedFiles";
      this.toolStripButtonShowExcludedFiles.Size = new System.Drawing.Size(23, 22);
      this.toolStripButtonShowExcludedFiles.Text = "Show Excluded Profiling Files";
      this.toolStripButtonShowExcludedFiles.Click += new System.EventHandler(this.toolStripButtonShowExcludedFiles_Click);
      // 
      // toolStripSeparator20
      // 
      this.toolStripSeparator20.Name = "toolStripSeparator20";
      this.toolStripSeparator20.Size = new System.Drawing.Size(6, 25);
      // 
      // toolStripDropDownButton1
      // 
      this.toolStripDropDownButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripDropDownButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contactSupportToolStripMenuItem,
            this.reportABugToolStripMenuItem,
            this.requestWebinarToolStripMenuItem,
            this.toolStripMenuItem16,
            this.userGuideToolStripMenuItem});
      this.toolStripDropDownButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButton1.Image")));
      this.toolStripDropDownButton1.ImageTransparentColor = System.Drawing.Color.White;
      this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
      this.toolStripDropDownButton1.Size = new System.Drawing.Size(29, 22);
      this.toolStripDropDownButton1.Text = "Help";
      // 
      // contactSupportToolStripMenuItem
      // 
      this.contactSupportToolStripMenuItem.Image = global::App.ImageResources.contact;
      this.contactSupportToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.White;
      this.contactSupportToolStripMenuItem.Name = "contactSupportToolStripMenuItem";
      this.contactSupportToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
      this.contactSupportToolStripMenuItem.Text = "Contact Support";
      this.contactSupportToolStripMenuItem.Click += new System.EventHandler(this.contactSupportToolStripMenuItem_Click);
      // 
      // reportABugToolStripMenuItem
      // 
      this.reportABugToolStripMenuItem.Name = "reportABugToolStripMenuItem";
      this.reportABugToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
      this.reportABugToolStripMenuItem.Text = "Report a Bug";
      this.reportABugToolStripMenuItem.Click += new System.EventHandler(this.reportABugToolStripMenuItem_Click);
      // 
      // requestWebinarToolStripMenuItem
      // 
      this.requestWebinarToolStripMenuItem.Name = "requestWebinarToolStripMenuItem";
      this.requestWebinarToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
      this.requestWebinarToolStripMenuItem.Text = "Request Webinar";
      this.requestWebinarToolStripMenuItem.Click += new System.EventHandler(this.requestWebinarToolStripMenuItem_Click);
      // 
      // toolStripMenuItem16
      // 
      this.toolStripMenuItem16.Name = "toolStripMenuItem16";
      this.toolStripMenuItem16.Size = new System.Drawing.Size(169, 6);
      // 
      // userGuideToolStripMenuItem
      // 
      this.userGuideToolStripMenuItem.Image = global::App.ImageResources.Contents;
      this.userGuideToolStripMenuItem.Name = "userGuideToolStripMenuItem";
      this.userGuideToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
      this.userGuideToolStripMenuItem.Text = "User Guide";
      this.userGuideToolStripMenuItem.Click += new System.EventHandler(this.userGuideToolStripMenuItem_Click);
      // 
      // toolStripTraceControl
      // 
      this.toolStripTraceControl.Dock = System.Windows.Forms.DockStyle.None;
      this.toolStripTraceControl.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonActivateProject,
            this.toolStripSeparator2,
            this.toolStripButtonRecordingStart,
            this.toolStripButtonRecordingStop,
            this.toolStripSeparator7,
            this.toolStripButtonShowTraceProfile,
            this.toolStripButtonShowProfileOnly,
            this.toolStripSeparator21,
            this.toolStripLabel1,
            this.toolStripTextBoxInstantFilter,
            this.toolStripButtonInstantSearch});
      this.toolStripTraceControl.Location = new System.Drawing.Point(3, 25);
      this.toolStripTraceControl.Name = "toolStripTraceControl";
      this.toolStripTraceControl.Size = new System.Drawing.Size(333, 25);
      this.toolStripTraceControl.TabIndex = 3;
      this.toolStripTraceControl.Text = "toolStrip2";
      // 
      // toolStripButtonActivateProject
      // 
      this.toolStripButtonActivateProject.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonActivateProject.Enabled = false;
      this.toolStripButtonActivateProject.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonActivateProject.Image")));
      this.toolStripButtonActivateProject.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonActivateProject.Name = "toolStripButtonActivateProject";
      this.toolStripButtonActivateProject.Size = new System.Drawing.Size(23, 22);
      this.toolStripButtonActivateProject.Text = "Activate";
      this.toolStripButtonActivateProject.Click += new System.EventHandler(this.toolStripButtonActivateProject_Click);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
      // 
      // toolStripButtonRecordingStart
      // 
      this.toolStripButtonRecordingStart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonRecordingStart.Enabled = false;
      this.toolStripButtonRecordingStart.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonRecordingStart.Image")));
      this.toolStripButtonRecordingStart.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonRecordingStart.Name = "toolStripButtonRecordingStart";
      this.toolStripButtonRecordingStart.Size = new System.Drawing.Size(23, 22);
      this.toolStripButtonRecordingStart.Text = "Start Recording";
      this.toolStripButtonRecordingStart.ToolTipText = "Start Recording";
      this.toolStripButtonRecordingStart.Click += new System.EventHandler(this.toolStripButtonRecordingStart_Click);
      // 
      // toolStripButtonRecordingStop
      // 
      this.toolStripButtonRecordingStop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonRecordingStop.Enabled = false;
      this.toolStripButtonRecordingStop.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonRecordingStop.Image")));
      this.toolStripButtonRecordingStop.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonRecordingStop.Name = "toolStripButtonRecordingStop";
      this.toolStripButtonRecordingStop.Size = new System.Drawing.Size(23, 22);
      this.toolStripButtonRecordingStop.Text = "Stop Recording";
      this.toolStripButtonRecordingStop.ToolTipText = "Stop Recording";
      this.toolStripButtonRecordingStop.Click += new System.EventHandler(this.toolStripButtonRecordingStop_Click);
      // 
      // toolStripSeparator7
      // 
      this.toolStripSeparator7.Name = "toolStripSeparator7";
      this.toolStripSeparator7.Size = new System.Drawing.Size(6, 25);
      // 
      // toolStripButtonShowTraceProfile
      // 
      this.toolStripButtonShowTraceProfile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonShowTraceProfile.Enabled = false;
      this.toolStripButtonShowTraceProfile.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonShowTraceProfile.Image")));
      this.toolStripButtonShowTraceProfile.ImageTransparentColor = System.Drawing.Color.Teal;
      this.toolStripButtonShowTraceProfile.Name = "toolStripButtonShowTraceProfile";
      this.toolStripButtonShowTraceProfile.Size = new System.Drawing.Size(23, 22);
      this.toolStripButtonShowTraceProfile.Text = "Show Trace && Profile";
      this.toolStripButtonShowTraceProfile.ToolTipText = "Show All";
      this.toolStripButtonShowTraceProfile.Click += new System.EventHandler(this.toolStripButtonShowTraceProfile_Click);
      // 
      // toolStripButtonShowProfileOnly
      // 
      this.toolStripButtonShowProfileOnly.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonShowProfileOnly.Enabled = false;
      this.toolStripButtonShowProfileOnly.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonShowProfileOnly.Image")));
      this.toolStripButtonShowProfileOnly.ImageTransparentColor = System.Drawing.Color.Teal;
      this.toolStripButtonShowProfileOnly.Name = "toolStripButtonShowProfileOnly";
      this.toolStripButtonShowProfileOnly.Size = new System.Drawing.Size(23, 22);
      this.toolStripButtonShowProfileOnly.Text = "Show Profile Only";
      this.toolStripButtonShowProfileOnly.ToolTipText = "Show Profile Only";
      this.toolStripButtonShowProfileOnly.Visible = false;
      // 
      // toolStripSeparator21
      // 
      this.toolStripSeparator21.Name = "toolStripSeparator21";
      this.toolStripSeparator21.Size = new System.Drawing.Size(6, 25);
      // 
      // toolStripLabel1
      // 
      this.toolStripLabel1.Name = "toolStripLabel1";
      this.toolStripLabel1.Size = new System.Drawing.Size(36, 22);
      this.toolStripLabel1.Text = "Find: ";
      // 
      // toolStripTextBoxInstantFilter
      // 
      this.toolStripTextBoxInstantFilter.Name = "toolStripTextBoxInstantFilter";
      this.toolStripTextBoxInstantFilter.Size = new System.Drawing.Size(150, 25);
      this.toolStripTextBoxInstantFilter.TextChanged += new System.EventHandler(this.toolStripTextBoxFilter_TextChanged);
      // 
      // toolStripButtonInstantSearch
      // 
      this.toolStripButtonInstantSearch.CheckOnClick = true;
      this.toolStripButtonInstantSearch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonInstantSearch.Image = global::App.ImageResources.Search;
      this.toolStripButtonInstantSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonInstantSearch.Name = "toolStripButtonInstantSearch";
      this.toolStripButtonInstantSearch.Size = new System.Drawing.Size(23, 22);
      this.toolStripButtonInstantSearch.Text = "Instant Search";
      this.toolStripButtonInstantSearch.Click += new System.EventHandler(this.toolStripButtonInstantSearch_Click);
      // 
      // contextMenuStripCommon
      // 
      this.contextMenuStripCommon.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem21,
            this.toolStripMenuItem22,
            this.toolStripSeparator18,
            this.toolStripMenuItem25,
            this.toolStripSeparator8,
            this.toolStripMenuItem27,
            this.toolStripMenuItem28,
            this.toolStripMenuItemReloadProject});
      this.contextMenuStripCommon.Name = "contextMenuStripFolder";
      this.contextMenuStripCommon.Size = new System.Drawing.Size(207, 148);
      // 
      // toolStripMenuItem21
      // 
      this.toolStripMenuItem21.Name = "toolStripMenuItem21";
      this.toolStripMenuItem21.Size = new System.Drawing.Size(206, 22);
      this.toolStripMenuItem21.Text = "Exclude from Workspace";
      // 
      // toolStripMenuItem22
      // 
      this.toolStripMenuItem22.Enabled = false;
      this.toolStripMenuItem22.Name = "toolStripMenuItem22";
      this.toolStripMenuItem22.Size = new System.Drawing.Size(206, 22);
      this.toolStripMenuItem22.Text = "Include in Workspace";
      this.toolStripMenuItem22.Visible = false;
      // 
      // toolStripSeparator18
      // 
      this.toolStripSeparator18.Name = "toolStripSeparator18";
      this.toolStripSeparator18.Size = new System.Drawing.Size(203, 6);
      // 
      // toolStripMenuItem25
      // 
      this.toolStripMenuItem25.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem25.Image")));
      this.toolStripMenuItem25.Name = "toolStripMenuItem25";
      this.toolStripMenuItem25.ShortcutKeys = System.Windows.Forms.Keys.Delete;
      this.toolStripMenuItem25.Size = new System.Drawing.Size(206, 22);
      this.toolStripMenuItem25.Text = "Delete";
      // 
      // toolStripSeparator8
      // 
      this.toolStripSeparator8.Name = "toolStripSeparator8";
      this.toolStripSeparator8.Size = new System.Drawing.Size(203, 6);
      // 
      // toolStripMenuItem27
      // 
      this.toolStripMenuItem27.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem27.Image")));
      this.toolStripMenuItem27.Name = "toolStripMenuItem27";
      this.toolStripMenuItem27.Size = new System.Drawing.Size(206, 22);
      this.toolStripMenuItem27.Text = "Expand all";
      // 
      // toolStripMenuItem28
      // 
      this.toolStripMenuItem28.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem28.Image")));
      this.toolStripMenuItem28.Name = "toolStripMenuItem28";
      this.toolStripMenuItem28.Size = new System.Drawing.Size(206, 22);
      this.toolStripMenuItem28.Text = "Collapse all";
      // 
      // toolStripMenuItemReloadProject
      // 
      this.toolStripMenuItemReloadProject.Enabled = false;
      this.toolStripMenuItemReloadProject.Name = "toolStripMenuItemReloadProject";
      this.toolStripMenuItemReloadProject.Size = new System.Drawing.Size(206, 22);
      this.toolStripMenuItemReloadProject.Text = "Reload Project File";
      // 
      // contextMenuStripReload
      // 
      this.contextMenuStripReload.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemExcludeFromWorkspace,
            this.toolStripMenuItemIncludeInWorkspace,
            this.removeFromWorkspaceToolStripMenuItem,
            this.toolStripMenuItem11,
            this.toolStripMenuItemReloadItem});
      this.contextMenuStripReload.Name = "contextMenuStripFolder";
      this.contextMenuStripReload.Size = new System.Drawing.Size(208, 98);
      // 
      // toolStripMenuItemExcludeFromWorkspace
      // 
      this.toolStripMenuItemExcludeFromWorkspace.Name = "toolStripMenuItemExcludeFromWorkspace";
      this.toolStripMenuItemExcludeFromWorkspace.Size = new System.Drawing.Size(207, 22);
      this.toolStripMenuItemExcludeFromWorkspace.Text = "Exclude from Workspace";
      this.toolStripMenuItemExcludeFromWorkspace.Click += new System.EventHandler(this.excludeFromWorkspaceFolderToolStripMenuItem_Click);
      // 
      // toolStripMenuItemIncludeInWorkspace
      // 
      this.toolStripMenuItemIncludeInWorkspace.Enabled = false;
      this.toolStripMenuItemIncludeInWorkspace.Name = "toolStripMenuItemIncludeInWorkspace";
      this.toolStripMenuItemIncludeInWorkspace.Size = new System.Drawing.Size(207, 22);
      this.toolStripMenuItemIncludeInWorkspace.Text = "Include in Workspace";
      this.toolStripMenuItemIncludeInWorkspace.Visible = false;
      this.toolStripMenuItemIncludeInWorkspace.Click += new System.EventHandler(this.includeInWorkspaceProjcetToolStripMenuItem_Click);
      // 
      // removeFromWorkspaceToolStripMenuItem
      // 
      this.removeFromWorkspaceToolStripMenuItem.Name = "removeFromWorkspaceToolStripMenuItem";
      this.removeFromWorkspaceToolStripMenuItem.Size = new System.Drawing.Size(207, 22);
      this.removeFromWorkspaceToolStripMenuItem.Text = "Remove from Workspace";
      this.removeFromWorkspaceToolStripMenuItem.Click += new System.EventHandler(this.removeProjectToolStripMenuItem_Click);
      // 
      // toolStripMenuItem11
      // 
      this.toolStripMenuItem11.Name = "toolStripMenuItem11";
      this.toolStripMenuItem11.Size = new System.Drawing.Size(204, 6);
      // 
      // toolStripMenuItemReloadItem
      // 
      this.toolStripMenuItemReloadItem.Name = "toolStripMenuItemReloadItem";
      this.toolStripMenuItemReloadItem.Size = new System.Drawing.Size(207, 22);
      this.toolStripMenuItemReloadItem.Text = "Reload Project File";
      this.toolStripMenuItemReloadItem.Click += new System.EventHandler(this.toolStripMenuItemReloadItem_Click);
      // 
      // contextMenuStripArchivePeristentFolder
      // 
      this.contextMenuStripArchivePeristentFolder.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemAddExistingArchives});
      this.contextMenuStripArchivePeristentFolder.Name = "contextMenuProject";
      this.contextMenuStripArchivePeristentFolder.Size = new System.Drawing.Size(205, 26);
      // 
      // toolStripMenuItemAddExistingArchives
      // 
      this.toolStripMenuItemAddExistingArchives.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemAddExistingArchives.Image")));
      this.toolStripMenuItemAddExistingArchives.Name = "toolStripMenuItemAddExistingArchives";
      this.toolStripMenuItemAddExistingArchives.Size = new System.Drawing.Size(204, 22);
      this.toolStripMenuItemAddExistingArchives.Text = "Add Existing Archive...";
      this.toolStripMenuItemAddExistingArchives.Click += new System.EventHandler(this.toolStripMenuItemAddExistingArchive_Click);
      // 
      // WorkspaceExplorerView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(600, 344);
      this.Controls.Add(this.toolStripContainer1);
      this.Name = "WorkspaceExplorerView";
      this.TabText = "Workspace Explorer";
      this.Text = "Workspace Explorer";
      this.contextMenuOutput.ResumeLayout(false);
      this.contextMenuProject.ResumeLayout(false);
      this.contextMenuStripIncludedFolder.ResumeLayout(false);
      this.contextMenuStripExcludedFolder.ResumeLayout(false);
      this.contextMenuStripExcludedProject.ResumeLayout(false);
      this.contextMenuStripExcludedOutput.ResumeLayout(false);
      this.toolStripContainer1.ContentPanel.ResumeLayout(false);
      this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
      this.toolStripContainer1.TopToolStripPanel.PerformLayout();
      this.toolStripContainer1.ResumeLayout(false);
      this.toolStripContainer1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.myTree)).EndInit();
      this.toolStripAddNewProject.ResumeLayout(false);
      this.toolStripAddNewProject.PerformLayout();
      this.toolStripTraceControl.ResumeLayout(false);
      this.toolStripTraceControl.PerformLayout();
      this.contextMenuStripCommon.ResumeLayout(false);
      this.contextMenuStripReload.ResumeLayout(false);
      this.contextMenuStripArchivePeristentFolder.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion
  }
}
