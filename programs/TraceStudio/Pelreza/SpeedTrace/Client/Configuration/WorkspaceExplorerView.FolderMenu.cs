/*
 * Handles the folder context menu of the workspace explorer tree: expanding and collapsing rows,
 * excluding and including items, deleting, renaming, cut and paste, activating or deactivating
 * projects, adding existing project and archive files, and exporting the workspace. Cut and paste
 * share the _cutFolders list: cut marks items with IsDragging, and paste moves them under the
 * selected item. Adding archives goes through AddArchive, which sends one extension to
 * AddSnapshot. Both look up an existing node by path and guid; otherwise they create an
 * ArchiveNode and find or create its owning ProjectNode, writing a project file into the
 * configured project directory. Export briefly points every project's FullPath at its exported
 * copy, saves, and then restores the paths.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.IO;
using WeifenLuo.WinFormsUI.Docking;
using System.Windows.Forms;


using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.Communication.Remoting;
using Pelreza.SpeedTrace.Client.Configuration.Views;
using Pelreza.SpeedTrace.Migration;
using App;
using TraceOutputV1_3 = Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
	

namespace  Pelreza.SpeedTrace.Client.Configuration
{	
	public partial class WorkspaceExplorerView : DockContent , ISTPRoom2
	{
		#region Internals

		/// <summary>
		/// Writes the workspace tree to exportFilePath. With exportProjects set, each project is
		/// first copied next to the export file, and the saved tree refers to those copies.
		/// </summary>
		private void exportWorkspaceAndProjects(string exportFilePath, bool exportProjects)
		{
			var exportDir = Path.GetDirectoryName(exportFilePath);
			// Without projects, the live tree is saved as it stands and no project paths are
			// touched.
			if (!exportProjects) 
			{
				_workspaceFolderMgr.Save(TreeRoot, exportFilePath);
				return;
			}
			var projectList = new List<ProjectNode>();
			// Collects every ProjectNode below TreeRoot, however deeply it is nested in folders.
			RecGetAllProjects(TreeRoot, ref projectList);
			var origins = new Dictionary<ProjectNode, String>();
			foreach (var project in projectList)
			{
				try
				{
					var newName = Path.Combine(exportDir, project.Name);
					project.createCopyOfTraceProject(newName);
					// The original path is recorded only after the copy succeeds. A project whose
					// copy throws is reported through ErrorMessaging, keeps its FullPath, and the
					// export carries on with the others.
					origins[project] = project.FullPath;
					project.FullPath = newName;
				}
				catch (Exception ex)
				{
					ErrorMessaging(ex.Message);					
				}

			}

				
			try
			{
			// The save goes through the manager returned by CloneAndChangePath, given
			// PolishProjectRelativePath, rather than through _workspaceFolderMgr directly.
			WorkspaceFolderMgr newFolderMgr = _workspaceFolderMgr.CloneAndChangePath(PolishProjectRelativePath);
				newFolderMgr.Save(TreeRoot, exportFilePath);
			}
			finally
			{
				// Restores the paths even when the save throws. A project whose copy failed has no
				// entry in origins, so the indexer throws KeyNotFoundException; the empty catch
				// swallows it and the path stays as it was.
				foreach (var project in projectList)
				{
					try
					{
						project.FullPath = origins[project];
					}
					catch (Exception)
					{
					}
				}
			}		
		}

		#endregion


		#region Events

		private void toolStripMenuItemExpandFolder_Click(object sender, System.EventArgs e)
		{
			// Expands the row itself and then every descendant row (ExpandChildren with true).
			foreach (Row aRow in myTree.SelectedRows)
			{
				aRow.Expand();
				aRow.ExpandChildren(true);
			}
		}


		private void toolStripMenuItemCollapseFolder_Click(object sender, System.EventArgs e)
		{
			foreach (Row aRow in myTree.SelectedRows)
			{
				// Collapses the descendants first and the row last, so that subfolders also show
				// as collapsed when the row is next expanded.
				aRow.CollapseChildren(true);
				aRow.Expanded = false;
			}
		}

		private void excludeFromWorkspaceFolderToolStripMenuItem_Click(object sender, EventArgs e)
		{
			foreach (var item in myTree.SelectedItems)
			{
				var folderItem = item as WorkspaceItem;
				if (folderItem != null)
				{
					// Items directly under TreeRoot are never excluded; only nested items can be.
					if (folderItem.Parent != TreeRoot)
						folderItem.IsExcluded = true;
				}
			}
			myTree.UpdateRows();
		}

		private void includeInWorkspaceToolStripMenuItem_Click(object sender, EventArgs e)
		{
			foreach (var item in myTree.SelectedItems)
			{
				var folderItem = item as WorkspaceItem;
				if (folderItem != null)
				{
					// Clears the exclusion on every selected WorkspaceItem, top-level ones
					// included. Items of other types are ignored.
					folderItem.IsExcluded = false;
				}
			}
			myTree.UpdateRows();
		}

		private void includeInWorkspaceFolderToolStripMenuItem_Click(object sender, EventArgs e)
		{
			foreach (var item in myTree.SelectedItems)
			{
				var folderItem = item as WorkspaceItem;
				if (folderItem != null)
				{
					// Has the same effect as the include-in-workspace handler above.
					folderItem.IsExcluded = false;
				}
			}
			myTree.UpdateRows();
		}

		private void toolStripMenuItemDelete_Click(object sender, System.EventArgs e)
		{
			if (myTree.SelectedItems.Count == 0)
			{
				return;
			}
			// Only the single SelectedItem is checked against the visible root here. In a
			// multi-selection the root is skipped in the delete loop below.
			if (myTree.SelectedItem == RealTreeRootItem())
			{
				return;
			}

			// For several items the message is formatted with the selection count. For exactly one
			// item it is replaced by the item's name between quote strings.
			string deleteMessage = string.Format(L.cs.Workspace_Explorer_DeleteFolder_Message, myTree.SelectedItems.Count);
            if (myTree.SelectedItems.Count == 1)
            {
                var item = myTree.SelectedItem as WorkspaceItem;
                deleteMessage = L.cs.Workspace_Explorer_DeleteFolder_NameQuote + item.Name + L.cs.Workspace_Explorer_DeleteFolder_NameQuote;
            }
            string question = deleteMessage + L.cs.Workspace_Explorer_DeleteFolder_ConfirmationQuestionSuffix;
			DialogResult result = MessageBox.Show(this, question, L.cs.Workspace_Explorer_DeleteFolder_ConfirmationTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
			if (result != DialogResult.OK)
			{
				return;
			}

			foreach (var item in myTree.SelectedItems)
			{
				// The visible root is skipped here as well, so a multi-selection that contains it
				// deletes only the other items.
				if (item == RealTreeRootItem())
					continue;
				var folderItem = item as WorkspaceItem;
				if (folderItem != null && folderItem != TreeRoot)
				{
					// If the deleted item is the launcher's current trace, that reference is
					// cleared so it does not point at a node removed from the tree.
					if (folderItem == TraceLauncher.CurrentTrace)
						TraceLauncher.CurrentTrace = null;
					folderItem.Remove();
				}
			}
			myTree.UpdateRows();
		}


		private void toolStripMenuItemRenameFolder_Click(object sender, System.EventArgs e)
		{
			// _isRenaming is true only while these two calls run, so code they trigger can tell a
			// rename apart from other edits.
			_isRenaming = true;
			myTree.UpdateRowData();
			myTree.EditFirstCellInFocusRow();
			_isRenaming = false;
		}

		private void toolStripMenuItemCutFolder_Click(object sender, EventArgs e)
		{
			// Starts a new cut set. Items from an earlier cut are dropped from the list, but their
			// IsDragging flag is not reset here.
			_cutFolders.Clear();
			foreach (var selectedItem in myTree.SelectedItems)
			{
				var item = selectedItem as WorkspaceItem;
				if (item != null)
				{
					item.IsDragging = true;
					_cutFolders.Add(item);
				}

			}
			myTree.UpdateRowData();
		}

		private void toolStripMenuItemPaste_Click(object sender, EventArgs e)
		{
			// The paste target is the single selected item. Nothing happens if it is not a
			// WorkspaceItem.
			var destinationItem = myTree.SelectedItem as WorkspaceItem;
			if (destinationItem == null)
			{
				return;
			}

			var itemsToRemove = new List<WorkspaceItem>();
			foreach (var folderItem in _cutFolders)
			{
				// An item already under the target only loses its cut mark and stays in
				// _cutFolders. For example, if A (under F) and B (under G) are cut and pasted on
				// F, A stays listed and B moves to F and leaves the list.
				if (folderItem.Parent == destinationItem)
				{
					folderItem.IsDragging = false;
				}
				else
				{
					var removed = folderItem.Parent.Children.Remove(folderItem);
					folderItem.Parent = destinationItem;
					folderItem.IsDragging = false;
					itemsToRemove.Add(folderItem);
				}
			}
			// Removal happens in a second loop because removing from _cutFolders while enumerating
			// it would throw InvalidOperationException.
			foreach (WorkspaceItem folderItem in itemsToRemove)
			{
				var removed = _cutFolders.Remove(folderItem);
			}
			myTree.UpdateRows();
		}

		private void activateProjectsToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			var selectedProjects = GetAllSelectedProjects();
			foreach (var selectedProject in selectedProjects)
			{
				// Only projects that are not yet active get a trace session, so already active
				// projects are not added twice.
				if (!selectedProject.IsActivated)
				{
					MainForm.TraceSessionView.AddTraceSession(selectedProject);
				}
			}
		}

		private void deactivateProjectsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			var selectedProjects = GetAllSelectedProjects();
			foreach (var selectedProject in selectedProjects)
			{
				if (selectedProject.IsActivated)
				{
                    try
					{
						// If RemoveTraceSession throws ArgumentException, the project is still
						// marked inactive and its trace document's state is reset with SetState(0,
						// 0, 0).
						MainForm.TraceSessionView.RemoveTraceSession(selectedProject);
					}
					catch (ArgumentException)
					{
						selectedProject.IsActivated = false;
						TraceDocuments.GetDocument(selectedProject).SetState(0, 0, 0);
					}
				}
			}
		}

		private void toolStripMenuItemAddExistingProject_Click(object sender, System.EventArgs e)
		{
			// With nothing selected, the visible root is selected, so AddProject uses it as the
			// parent of new items.
			if (myTree.SelectedRow == null)
			{
				myTree.SelectedRow = RealTreeRootRow();
			}

            OpenFileDialog dlg = new OpenFileDialog();
			dlg.InitialDirectory = _myProjectDir;
			dlg.RestoreDirectory = true;
			dlg.Multiselect = true; 
            dlg.Filter = L.cs.Workspace_AddProject_FileFilter;
			dlg.FileName = "";
			dlg.CheckFileExists = true;
			dlg.CheckPathExists = true;

			if (dlg.ShowDialog() != DialogResult.OK)
				return;
			ProjectNode newProjectItem = null;
			// Each chosen file is added on its own. A failure is logged to the message view and
			// the loop continues. newProjectItem keeps the last successful result, so only that
			// node is revealed afterwards.
			foreach (var file in dlg.FileNames)
			{
				try
				{
					newProjectItem = AddProject(file, null);
				}
				catch (Exception ex)
				{
					MainForm.MessageView.AddEvent(L.cs.General_AddingProjectFolder, EventType.E_UnknownError, null, null, ex.Message);
				}
			}
			
			if (newProjectItem != null)
			{
				// Finds the row by the node's ancestor chain, then expands its parents, selects it
				// and scrolls it into view.
				var row = myTree.FindRow(newProjectItem.Ancestors);
				if (row != null)
				{
					row.ExpandAncestors();
					myTree.SelectedRow = row;
					row.EnsureVisible();
				}
			}
			myTree.UpdateRows();
		}

		private ProjectNode AddProject(string fullPath, WorkspaceItem parent)
		{
			// Remembers the folder as the starting directory for the next add-project dialog.
			_myProjectDir = PathHelper.GetDirectoryFromFile(fullPath);

			// if the project is already added to the project tree => return
			var projectGuid = GuidResolver.GetGuid(fullPath);
			// A project found by path and guid is not added again. It is re-included if excluded
			// and returned where it already sits.
			WorkspaceItem item = TreeRoot.FindNode(fullPath, projectGuid);
			var projectItem = item as ProjectNode;
			if (projectItem != null)
			{
				if (item.IsExcluded)
					item.IsExcluded = false;
				return projectItem;
			}

			projectItem = new  ProjectNode();
			projectItem.Guid = projectGuid;
			projectItem.FullPath = fullPath;
			projectItem.Name = Path.GetFileName(fullPath);

			// With no parent given, the selected WorkspaceItem is used, or TreeRoot when the
			// selection is not one.
			if (parent == null)
			{
				var myFolder = myTree.SelectedItem as WorkspaceItem;
				parent = myFolder ?? TreeRoot;
			}

			projectItem.Parent = parent;

			return projectItem;
		}

		private void toolStripMenuItemFolderAddExistingArchive_Click(object sender, EventArgs e)
		{
			if (myTree.SelectedRow == null)
			{
				myTree.SelectedRow = RealTreeRootRow();
			}

            // The RTA filter is offered only when SpeedTraceConfiguration.RTAPath is set.
            String extensions = L.cs.Workspace_AddArchive_SnapshotFileFilter;
			if (!String.IsNullOrEmpty(SpeedTraceConfiguration.RTAPath))
			{
                extensions += L.cs.Workspace_AddArchive_RtaFileFilter;
			}
            OpenFileDialog dlg = new OpenFileDialog();
			dlg.InitialDirectory = _myArchiveDir;
			dlg.RestoreDirectory = true;
			dlg.Multiselect = true; 
			dlg.Filter = extensions;
			dlg.FileName = "";
			dlg.CheckFileExists = true;
			dlg.CheckPathExists = true;

			if (dlg.ShowDialog() != DialogResult.OK)
				return;
			ArchiveNode newArchiveItem = null;
			// Same per-file pattern as the project dialog: failures are logged, and the last
			// successful archive is revealed.
			foreach (var file in dlg.FileNames)
			{
				try
				{
					newArchiveItem = AddArchive(file, null);
				}
				catch (Exception ex)
				{
					MainForm.MessageView.AddEvent(L.cs.General_AddingProjectFolder, EventType.E_UnknownError, null, null, ex.Message);
				}
			}

			if (newArchiveItem != null)
			{
				var row = myTree.FindRow(newArchiveItem.Ancestors);
				if (row != null)
				{
					row.ExpandAncestors();
					myTree.SelectedRow = row;
					row.EnsureVisible();
				}
			}
			myTree.UpdateRows();
		}

		private ArchiveNode AddSnapshot(string fullPath, WorkspaceItem parent)
		{
			// Remembers the folder as the starting directory for the next add-archive dialog.
			_myArchiveDir = PathHelper.GetDirectoryFromFile(fullPath);

			var snapshot = new ProjectArchiveReader(fullPath);
			// The archive's own guid comes from the reader. Together with the path, it is used to
			// detect an archive that is already in the tree.
			var projectGuid = snapshot.LoadOrCreateProjectGuid();
			// if the project is already added to the project tree => return
			WorkspaceItem item = TreeRoot.FindNode(fullPath, projectGuid);
			var archiveItem = item as ArchiveNode;
			if (archiveItem != null)
			{
				if (item.IsExcluded)
					item.IsExcluded = false;
				return archiveItem;
			}

			archiveItem = new ArchiveNode();
			archiveItem.Guid = projectGuid;
			archiveItem.FullPath = fullPath;
			archiveItem.Name = Path.GetFileName(fullPath);
			archiveItem.Snapshot = true;

			// A second guid, from LoadOrCreateWorkspaceGuid, identifies the owning project. It is
			// looked up by guid alone, since the path is null.
			projectGuid = snapshot.LoadOrCreateWorkspaceGuid();
			item = TreeRoot.FindNode(null, projectGuid);
			var projectItem = item as ProjectNode;
			if (projectItem == null)
			{
				projectItem = AddNewProjectByExistingSnapshot(archiveItem, projectGuid);
				if (parent == null)
				{
					// Only a HiddenWorkspaceItem that is not a PlaceholderNode can be the parent;
					// otherwise the visible root is used.
					var myFolder = myTree.SelectedItem as HiddenWorkspaceItem;
					if (myFolder is PlaceholderNode)
					{
						myFolder = null;
					}
					parent = myFolder ?? RealTreeRootItem();
				}
				// Overrides the parent TreeRoot.Children[0] that AddNewProjectByExistingSnapshot
				// assigned.
				projectItem.Parent = parent;
			}

			// The archive is attached both to a project that already existed and to one that was
			// just created.
			projectItem.AddArchive(archiveItem);
			return archiveItem;
		}

		private ArchiveNode AddArchive(string fullPath, WorkspaceItem parent)
		{
			// The extension is compared case-insensitively. Matching files go to AddSnapshot with
			// a null parent, so the parent passed in here is not forwarded.
			if (Path.GetExtension(fullPath).Equals(L.cs.appl_Commands_GenericNames_Extension_RTA, System.StringComparison.InvariantCultureIgnoreCase))
			{
				return AddSnapshot(fullPath, null);
			}

			_myArchiveDir = PathHelper.GetDirectoryFromFile(fullPath);
			var projectGuid = GetProjectGuid(fullPath);

			// if the project is already added to the project tree => return
			WorkspaceItem item = TreeRoot.FindNode(fullPath, projectGuid);
			var archiveItem = item as ArchiveNode;
			if (archiveItem != null)
			{
				if (item.IsExcluded)
					item.IsExcluded = false;
				return archiveItem;
			}

			archiveItem = new ArchiveNode();
			archiveItem.Guid = projectGuid;
			archiveItem.FullPath = fullPath;
			archiveItem.Name = Path.GetFileName(fullPath);
			archiveItem.Snapshot = true;

			// Unlike the archive guid above, the owning project's guid comes from
			// GuidResolver.GetProjectGuid on the archive path.
			projectGuid = GuidResolver.GetProjectGuid(fullPath);
			item = TreeRoot.FindNode(null, projectGuid);
			var projectItem = item as ProjectNode;
			if (projectItem == null)
			{
				projectItem = AddNewProjectByExistingArchive(archiveItem, projectGuid);
				if (parent == null)
				{
					var myFolder = myTree.SelectedItem as HiddenWorkspaceItem;
					if (myFolder is PlaceholderNode)
					{
						myFolder = null;
					}
					parent = myFolder ?? RealTreeRootItem();
				}
				projectItem.Parent = parent;
			}

			projectItem.AddArchive(archiveItem);
			return archiveItem;
		}

		private Guid GetProjectGuid(String fullPathOfArchive)
		{
			string extension = Path.GetExtension(fullPathOfArchive);
			// This comparison is ordinal and case-sensitive. A matching file gets its guid from
			// the runtime archive handling instead of GuidResolver.
			if (extension == L.cs.appl_Commands_GenericNames_Extension_RTA)
			{
				return GetRtaRuntimeArchiveGuid(fullPathOfArchive);
			}
	
			return GuidResolver.GetGuid(fullPathOfArchive);
		}
		
		private Guid GetRtaRuntimeArchiveGuid(String fullPathOfArchive)
		{
			// Checks for a companion file named as the archive path plus a runtime extension. If
			// it exists, that file's guid is resolved through GetProjectGuid.
			string testfullpath = fullPathOfArchive + L.cs.Workspace_ArchiveTree_RtaRuntimeFileExtension;
			if (File.Exists(testfullpath))
			{
				return GetProjectGuid(testfullpath);
			}
			// Create a project with the default name.
			var defaultProject = new ProjectTemplate(){Name = L.cs.Workspace_Explorer_NewProjectName};
			// With no companion file, a default project is built from the user's binaries, working
			// path, symbol path and ignored-function settings. It is added and selected, and its
			// guid is returned.
			var template = defaultProject.AddChild(L.UserSettings.Directories_BinariesDir, L.UserSettings.Directories_WorkingPathsConfig,
				L.UserSettings.Directories_SymbolPathsConfig, L.UserSettings.Directories_IgnoreCallGraphFunctionsConfig);
			var projectItem = ProjectFactory.CreateProject(testfullpath, template);
			AddAndSelectProject(projectItem);
			projectItem.Icon = GetProjectIcon(projectItem);
			return projectItem.Guid;
		}

		private Icon GetProjectIcon(ProjectNode projectNode)
		{
			// The default icon is Project. The comparisons are ordinal, so for example "trace.DIT"
			// keeps the default icon while "trace.dit" gets InstrumentationProjectIcon.
			Icon projectIcon = Project;
			string extension = Path.GetExtension(projectNode.Name);
			if (extension == L.cs.appl_Commands_GenericNames_Extension_Sampling || extension == ".dsv")
			{
				projectIcon = SamplingProjectIcon;
			}
			else if (extension == ".dit")
			{
				projectIcon = InstrumentationProjectIcon;
			}

			return projectIcon;

		}

		/// <summary>
		/// Adds a project to the tree. Since we use archives, we create a new project on the disc with the given
		/// guid and create the appropriate project item.
		/// </summary>
		private ProjectNode AddNewProjectByExistingArchive(ArchiveNode archiveNode, Guid projectGuid)
		{
			string fullPath = archiveNode.FullPath;
			var projectNode = new ProjectNode();
			TraceOutputV1_3.TraceOutput output =  OutputConverter.LoadOutput(fullPath);
			TraceOutputV1_3.Project prj = output.Project;
			
			// Only the file name part of the project's Name is kept, so the project file always
			// lands directly in SpeedTraceConfiguration.ProjectDir.
			string filename = Path.GetFileName(prj.Name);
			var projFile = Path.Combine(SpeedTraceConfiguration.ProjectDir, filename);

            if (File.Exists(projFile))
			{
				// An existing file of that name is renamed rather than overwritten. For example,
				// X.dit becomes X.dit plus a dot and a yyyyMMddHHmmss stamp.
				string newProjName = projFile + "." + DateTime.Now.ToString("yyyyMMddHHmmss");
				File.Move(projFile, newProjName);                      
			}

			var myOutput = new XmlFileStore<TraceOutputV1_3.Project>(prj, projFile, null);
            myOutput.SaveXmlOverwrite();

            projectNode.Guid = projectGuid;
            projectNode.Name = filename;
            projectNode.FullPath = projFile;
            projectNode.TraceProject = prj;
            // New projects start under the first child of TreeRoot. The archive and snapshot add
            // methods then reassign the parent.
            projectNode.Parent = TreeRoot.Children[0];
			return projectNode;
		}

	

		private ProjectNode AddNewProjectByExistingSnapshot(ArchiveNode archiveNode, Guid projectGuid)
		{
			string fullPath = archiveNode.FullPath;
			var projectNode = new ProjectNode();
			var snapshot = new ProjectArchiveReader(fullPath);
			// Unlike the archive variant, the project is built by the archive reader instead of
			// being loaded through OutputConverter. The later steps are the same.
			TraceOutputV1_3.Project project = snapshot.BuildTraceProject();

			string filename = Path.GetFileName(project.Name);
			var projFile = Path.Combine(SpeedTraceConfiguration.ProjectDir, filename);

			if (File.Exists(projFile))
			{
				string newProjName = projFile + "." + DateTime.Now.ToString("yyyyMMddHHmmss");
				File.Move(projFile, newProjName);
			}

			var myOutput = new XmlFileStore<TraceOutputV1_3.Project>(project, projFile, null);
			myOutput.SaveXmlOverwrite();

			projectNode.Guid = projectGuid;
			projectNode.Name = filename;
			projectNode.FullPath = projFile;
			projectNode.TraceProject = project;
			projectNode.Parent = TreeRoot.Children[0];
			return projectNode;
		}
		#endregion
	}
}
