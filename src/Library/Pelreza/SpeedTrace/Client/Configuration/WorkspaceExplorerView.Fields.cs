using System;
using System.Drawing;
using System.Windows.Forms;
using App;
using Pelreza.SpeedTrace.Client.Configuration.Views;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;

namespace Pelreza.SpeedTrace.Client.Configuration
{
    /// <summary>
    /// The view's constructor, state, icons and the members its other parts call, and the
    /// controls that InitializeComponent (WorkspaceExplorerView.Designer.cs) creates: neither copy
    /// of the view holds them.
    /// </summary>
    public partial class WorkspaceExplorerView
    {
        /// <summary>Exported projects lie beside the exported workspace file.</summary>
        private const string PolishProjectRelativePath = "";

        // The tree's icons: their images are not in the first commit (the names that ImageResources
        // reads them by are hidden texts), so the cells show none.
        private readonly Icon Folder = null;
        private readonly Icon FolderTemp = null;
        private readonly Icon FolderPerm = null;
        private readonly Icon Excludefolder = null;
        private readonly Icon Solution = null;
        private readonly Icon Output = null;
        private readonly Icon OutputWarning = null;
        private readonly Icon OutputDisabled = null;
        private readonly Icon Project = null;
        private readonly Icon ProjectActive = null;
        private readonly Icon ProjectWarning = null;
        private readonly Icon ProjectExclude = null;
        private readonly Icon SamplingProjectIcon = null;
        private readonly Icon InstrumentationProjectIcon = null;

        /// <summary>
        /// Builds the view; it takes the trace sessions view's events (new traces, session
        /// states), so the main window makes that view first.
        /// </summary>
        public WorkspaceExplorerView()
        {
            InitializeComponent();
            myTree.DoubleClick += myTree_DoubleClick;
            MainForm.TraceSessionView.TraceSessionEvent += TraceSessionView_TraceSessionEvent;
            MainForm.TraceSessionView.TraceOutputReceivedEvent += TraceSessionView_TraceOutputReceivedEvent;
        }

        /// <summary>The main window's menu of recent workspaces, which the view fills.</summary>
        public ToolStripItemCollection RecentDropDownItems { get; set; }

        /// <summary>A document reported a change of its settings: the project is marked and its row redrawn.</summary>
        internal void OnProjectModified(ProjectNode projectNode, Project project, bool wasModified)
        {
            if (projectNode == null)
                return;
            projectNode.ProjectModified = wasModified;
            if (PathHelper.IsControlCreated(myTree))
                myTree.BeginInvoke(new MethodInvoker(myTree.UpdateRowData));
            else
                myTree.UpdateRowData();
        }

        /// <summary>The document of the project with this GUID, opened when needed; null for no such project.</summary>
        private IProjectDocument GetPPVForProject(Guid projectGuid)
        {
            ProjectNode project = TreeRoot == null ? null : TreeRoot.FindNode(null, projectGuid) as ProjectNode;
            return project == null ? null : ShowPpvHelper(project);
        }

        /// <summary>A double click opens a project's document, or a trace in the analyzer.</summary>
        private void myTree_DoubleClick(object sender, EventArgs e)
        {
            if (myTree.SelectedItem is ProjectNode)
                ShowSelectedProject((ProjectNode)myTree.SelectedItem);
            else if (myTree.SelectedItem is ArchiveNode)
                showTraceProfileToolStripMenuItem_Click(sender, e);
        }

        private string _workspacePath;
        private WorkspaceFolderMgr _workspaceFolderMgr;
        private string _myProjectDir;
        private string _myArchiveDir;
        private bool _isRenaming;
        private int _editDismissCount;
        private readonly System.Collections.Generic.List<App.WorkspaceItem> _cutFolders = new System.Collections.Generic.List<App.WorkspaceItem>();
        private System.Windows.Forms.Timer _myFilterUpdateTimer;
        private Pelreza.SpeedTrace.Communication.Remoting.TraceEventHandler traceEventDelegate;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStripMenuItem aSPNETProjectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem activateProjectsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addNewProjectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addNewProjectToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem addNewSilverlightProjectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addNewSpecificProjectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addNewSpecificProjectToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem addNewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addNewWindowsServiceProjectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem advancedToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem archiveWorkspaceMenuItem;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button3;
        private Infralution.Controls.VirtualTree.CellEditor cellEditorUniversalEditBox;
        private System.Windows.Forms.ToolStripMenuItem cloneWorkspaceMenuItem;
        private System.Windows.Forms.ToolStripMenuItem compareToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem compareWithBaseLineToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem compare_setAsBaseLineToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem contactSupportToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuOutput;
        private System.Windows.Forms.ContextMenuStrip contextMenuProject;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripArchivePeristentFolder;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripCommon;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripExcludedFolder;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripExcludedOutput;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripExcludedProject;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripIncludedFolder;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripReload;
        private System.Windows.Forms.ToolStripMenuItem deactivateProjectsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteWorkspaceMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteWorkspaceMenuItemOutput;
        private System.Windows.Forms.ToolStripMenuItem excludeFromWorkspaceFolderToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem excludeFromWorkspaceOutputMenuItem;
        private System.Windows.Forms.ToolStripMenuItem excludeFromWorkspaceProjectMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportOutputMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportWorkspaceIncludingProjectsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem genericProjectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem includeInWorkspaceFolderToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem includeInWorkspaceOutputToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem includeInWorkspaceProjcetToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem includeInWorkspaceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mergeOutputsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newASPNETCasiniWebServerProjectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newASPNETCasiniWebServerProjectToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem newASPNETProjectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newApplicationProjectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newFoldertoolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem propertiesWorkspaceMenuItem;
        private System.Windows.Forms.ToolStripMenuItem propertiesWorkspaceMenuItemOutput;
        private System.Windows.Forms.ToolStripMenuItem removeFromWorkspaceToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator removeOutputFromWorkspace;
        private System.Windows.Forms.ToolStripMenuItem removeOutputToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeProjectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem renameWorkspaceMenuItem;
        private System.Windows.Forms.ToolStripMenuItem renameWorkspaceMenuItemOutput;
        private System.Windows.Forms.ToolStripMenuItem reportABugToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem requestWebinarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showFileInWindowsExplorerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showFileInWindowsExplorerToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem showFilteredProfileOnlyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showFilteredTraceAndProfileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showProfileOnlyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showProjectOfTraceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showProjectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showSimplifiedProfileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showTraceProfileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showWithFocusToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem silverlightProjectToolStripMenuItem;
        private System.Windows.Forms.ToolStrip toolStripAddNewProject;
        private System.Windows.Forms.ToolStripButton toolStripButtonActivateProject;
        private System.Windows.Forms.ToolStripButton toolStripButtonAddNewFolder;
        private System.Windows.Forms.ToolStripSplitButton toolStripButtonAddProject;
        private System.Windows.Forms.ToolStripButton toolStripButtonCloneProject;
        private System.Windows.Forms.ToolStripButton toolStripButtonInstantSearch;
        private System.Windows.Forms.ToolStripButton toolStripButtonRecordingStart;
        private System.Windows.Forms.ToolStripButton toolStripButtonRecordingStop;
        private System.Windows.Forms.ToolStripButton toolStripButtonRemoveObject;
        private System.Windows.Forms.ToolStripButton toolStripButtonSaveAll;
        private System.Windows.Forms.ToolStripButton toolStripButtonSaveProject;
        private System.Windows.Forms.ToolStripButton toolStripButtonShowExcludedFiles;
        private System.Windows.Forms.ToolStripButton toolStripButtonShowProfileOnly;
        private System.Windows.Forms.ToolStripButton toolStripButtonShowTraceProfile;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem10;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem11;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem12;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem13;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem14;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem15;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem16;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem21;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem22;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem25;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem27;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem28;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem7;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem8;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem9;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAddExistingArchive;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAddExistingArchives;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAddExistingProject;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCollapse;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCollapseFolder;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCut;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCutFolder;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemExcludeFromWorkspace;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemExpand;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemExpandFolder;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemFolderAddExistingArchive;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemIncludeInWorkspace;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemPaste;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemProjectActivate;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemProjectDeactivate;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemReloadItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemReloadProject;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRemoveFolder;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRenameFolder;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItemSeparatorExcludeFromWorkspaceFolder;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator13;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator14;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator15;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator16;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator17;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator18;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator19;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator20;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator21;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator27;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripMenuItem toolStripShowSimplifiedTrace;
        private System.Windows.Forms.ToolStripMenuItem toolStripShowTraceWithFocus;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBoxInstantFilter;
        private System.Windows.Forms.ToolStrip toolStripTraceControl;
        private System.Windows.Forms.ToolStripMenuItem userGuideToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem windowsServiceProjectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem workspaceFolderToolStripMenuItem;
    }
}
