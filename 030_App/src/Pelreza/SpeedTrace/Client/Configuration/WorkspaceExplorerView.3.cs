/*
 * Menu handlers and helpers for the workspace explorer tree: they export the workspace, expand,
 * collapse, exclude, delete, rename, cut and paste nodes, and add existing projects and archives.
 * They also activate or deactivate trace sessions, save and clone projects. Each handler works on
 * myTree's current selection, changes WorkspaceNode state (Parent, IsExcluded, IsDragging,
 * FullPath), then refreshes the tree with UpdateRows or UpdateRowData. New nodes are attached by
 * assigning Parent, and lookups against TreeRoot.FindNode by path and GUID keep the same project
 * or archive from being added twice. Cut and paste share the _cutFolders list across two clicks.
 */
using App.Options;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.BusinessObjects;
using Pelreza.SpeedTrace.Client.Configuration;
using Pelreza.SpeedTrace.Client.Configuration.MVP;
using Pelreza.SpeedTrace.Client.Configuration.Views;
using Pelreza.SpeedTrace.Common;
using Pelreza.SpeedTrace.Communication.Remoting;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.TraceAnalyzer.Data;
using Pelreza.SpeedTrace.Utility;
using Pelreza.SpeedTrace.Utility.Configuration;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTrace.Client.Configuration
{
    public partial class WorkspaceExplorerView : DockContent, ISTPRoom
    {
        /// <summary>
        /// Without projects this only saves the tree. With projects, each project's FullPath is
        /// pointed at the export folder while the workspace is saved, then put back. For example,
        /// exporting to exports\ws with a project named A.proj saves that project's entry as
        /// exports\A.proj.
        /// </summary>
        private void exportWorkspaceAndProjects(string exportFilePath, bool exportProjects)
        {
            // Every exported project is placed directly in the folder that holds the export file.
            string directoryName = Path.GetDirectoryName(exportFilePath);
            if (!exportProjects)
            {
                _workspaceFolderMgr.Save(TreeRoot, exportFilePath);
                return;
            }

            List<ProjectNode> projects = new List<ProjectNode>();
            // Collects projects at every depth under TreeRoot, not only the top-level ones.
            RecGetAllProjects(TreeRoot, ref projects);
            //
            // Backup full paths of projects
            //
            Dictionary<ProjectNode, string> oldFullPaths = new Dictionary<ProjectNode, string>();

            foreach (var project in projects)
            {
                try
                {
                    // Files are localized against the new path before FullPath changes, so
                    // LocalizeFiles still sees the old location on the project.
                    string newfullpath = Path.Combine(directoryName, project.Name);
                    project.LocalizeFiles(newfullpath);
                    // A backup is recorded only after LocalizeFiles succeeds. A project whose
                    // localization throws keeps its original path and gets no backup entry.
                    oldFullPaths[project] = project.FullPath; // backup paths
                    project.FullPath = newfullpath;
                }
                catch (Exception ex)
                {
                    // Failure of one project is reported and the loop goes on with the rest, so
                    // the export still happens.
                    ErrorMessaging(ex.Message);
                }
            }
            try
            {
                //
                // Save workxspace to specified export directory
                //
                _workspaceFolderMgr.CloneAndChangePath(FileFilters.SpeedTraceWorkspaceFileExports).Save(TreeRoot, exportFilePath);
            }
            finally
            {
                //
                // Put projects back at their original location
                //
                foreach (var project in projects)
                {
                    try
                    {
                        // For projects without a backup entry the dictionary lookup throws, and
                        // the empty catch skips them. Their paths were never changed.
                        project.FullPath = oldFullPaths[project];
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
        #region Project Menu handlers
        private void toolStripMenuItemExpandFolder_Click(object sender, EventArgs e)
        {
            // Each selected row is expanded together with its whole subtree.
            foreach (Row row in myTree.SelectedRows)
            {
                row.Expand();
                row.ExpandChildren(true);
            }
        }
        private void toolStripMenuItemCollapseFolder_Click(object sender, EventArgs e)
        {
            foreach (Row row in myTree.SelectedRows)
            {
                // Children are collapsed first so the subtree is also closed when the row is later
                // expanded again.
                row.CollapseChildren(true);
                row.Expanded = false;
            }
        }
        private void excludeFromWorkspaceFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (var item in myTree.SelectedItems)
            {
                var descr = item as WorkspaceNode;
                if (descr != null)
                {
                    // Nodes directly under TreeRoot are left as they are. Only deeper nodes can be
                    // excluded.
                    if (descr.Parent != TreeRoot)
                    {
                        descr.IsExcluded = true;
                    }
                }
            }
            // Exclusion only flips a flag, so the rows must be redrawn to show it.
            myTree.UpdateRows();
        }
        /// <summary>
        /// Clears the excluded flag on every selected workspace node at any depth; items that are
        /// not WorkspaceNode are ignored.
        /// </summary>
        private void includeInWorkspaceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (var item in myTree.SelectedItems)
            {
                var descr = item as WorkspaceNode;
                if (descr != null)
                {
                    descr.IsExcluded = false;
                }
            }
            myTree.UpdateRows();
        }
        /// <summary>
        /// Same effect as the workspace include handler: each selected workspace node is made
        /// included again.
        /// </summary>
        private void includeInWorkspaceFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (var item in myTree.SelectedItems)
            {
                var descr = item as WorkspaceNode;
                if (descr != null)
                {
                    descr.IsExcluded = false;
                }
            }
            myTree.UpdateRows();
        }

        private void toolStripMenuItemDelete_Click(object sender, EventArgs e)
        {
            // Nothing to confirm when the selection is empty, or when the visible root item is
            // selected.
            if (myTree.SelectedItems.Count == 0)
                return;

            if (myTree.SelectedItem == RealTreeRootItem())
                return;

            int count = myTree.SelectedItems.Count; 
            // The generic message uses the count. For one selected item it is replaced by a
            // message that names that node.
            string message = String.Format(Properties.Resources.OK4DeletingNItems_F, count);
            if (myTree.SelectedItems.Count == 1)
            {
                var workspaceFolder = myTree.SelectedItem as WorkspaceNode;
                message = Strings.OK4DeletingNode1_S + workspaceFolder.Name + Strings.OK4DeletingNode2_S;
            }
            string title = message + Properties.Resources.Deleting_Workspace_Element;
            if (MessageBox.Show(this, title, Strings.Warning_S, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning)
                == DialogResult.OK)
            {
                foreach (var item in myTree.SelectedItems)
                {
                    var descr = item as WorkspaceNode;
                    if (descr != null)
                    {
                        // The invisible TreeRoot and the visible root item are never detached,
                        // even when they are part of a multi-selection.
                        if (descr != TreeRoot && descr != RealTreeRootItem())
                        {
                            // The trace launcher's current trace is cleared before detaching, so
                            // it is not left pointing at a node that is no longer in the tree.
                            if (descr == TraceLauncher.CurrentTrace)
                                TraceLauncher.CurrentTrace = null;

                            descr.Detach();
                        }
                    }
                }
                myTree.UpdateRows();
            }
        }

        private void toolStripMenuItemRenameFolder_Click(object sender, EventArgs e)
        {
            // _isRenaming is true only while the row data is refreshed and the first cell of the
            // focused row is put into edit mode. It is reset right after, and the edit call's
            // result is not used.
            _isRenaming = true;
            myTree.UpdateRowData();
            var res = myTree.EditFirstCellInFocusRow();
            _isRenaming = false;
        }

        private void toolStripMenuItemCutFolder_Click(object sender, EventArgs e)
        {
            // A new cut replaces any previous one. Nodes from an earlier cut stay in whatever
            // IsDragging state they had.
            _cutFolders.Clear();
            foreach (var item in myTree.SelectedItems)
            {
                var folder = item as WorkspaceNode;
                if (folder != null)
                {
                    // IsDragging marks the node as cut until a paste clears it, and UpdateRowData
                    // redraws that state.
                    folder.IsDragging = true;
                    _cutFolders.Add(folder);
                }
            }
            myTree.UpdateRowData();
        }

        /// <summary>
        /// Moves the cut nodes under the selected workspace node. Nodes that are already children
        /// of that folder stay where they are but lose their cut marking. For example, cutting A
        /// and B, where B already lives in the target, moves only A; B stays in _cutFolders.
        /// </summary>
        private void toolStripMenuItemPaste_Click(object sender, EventArgs e)
        {
            var folder = myTree.SelectedItem as WorkspaceNode;
            if (folder == null)
                return;
            List<WorkspaceNode> orderedFolders = new List<WorkspaceNode>(); // keep the same order
            foreach (var item in _cutFolders)
            {
                if (item.Parent == folder)
                {
                    item.IsDragging = false;
                    continue; // don't move into same folder.
                }
                // Remove from old folder
                item.Parent.Children.Remove(item);
                // Add to new folder
                item.Parent = folder;
                item.IsDragging = false;
                orderedFolders.Add(item);
            }

            // Moved nodes are taken out of the cut list after the loop, because _cutFolders cannot
            // be changed while it is being enumerated.
            foreach (var item in orderedFolders)
            {
                _cutFolders.Remove(item);
            }
            myTree.UpdateRows();
        }

        private void activateProjectsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (var item in GetAllSelectedProjects())
            {
                // Only inactive projects get a trace session added, so running the command twice
                // does not add sessions twice.
                if (!item.IsAlreadyActive)
                {
                    // Don't toggle activity, just set it to Active
                    MainForm.TraceSessionView.AddTraceSession(item);
                }
            }
        }

        private void deactivateProjectsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (var item in GetAllSelectedProjects())
            {
                if (item.IsAlreadyActive)
                {
                    // Don't toggle activity, just set inactive
                    try
                    {
                        // RemoveTraceSession throws ArgumentException when the project has no
                        // session. In that case the project is marked inactive by hand and its
                        // view's splitter is reset.
                        MainForm.TraceSessionView.RemoveTraceSession(item);
                    }
                    catch (ArgumentException) // TraceSession not found!
                    {
                        item.IsAlreadyActive = false;
                        ViewManager.GetOrLoadView(item).SetSplitterPosition(0, 0);
                    }
                }
            }
        }


        #endregion

        #region Overrides


        private void toolStripMenuItemAddExistingProject_Click(object sender, EventArgs e)
        {
            // With no selection, the visible root row is selected, so AddProject attaches new
            // projects under it rather than under the hidden TreeRoot.
            if (myTree.SelectedRow == null)
                myTree.SelectedRow = RealTreeRootRow();

            var dialog = new System.Windows.Forms.OpenFileDialog
            {
                InitialDirectory = _myProjectDir,
                RestoreDirectory = true,
                Multiselect = true,
                Filter = Strings.ProjectFileTypes_S,
                FileName = "",
                CheckFileExists = true,
                CheckPathExists = true
            };
            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            ProjectNode lastProject = null;
            // Each chosen file is added separately. A failing file is logged to the message view
            // and the rest are still added.
            foreach (string fullpath in dialog.FileNames)
            {
                try
                {
                    // lastProject keeps the last project that was added or found. A failure does
                    // not reset it.
                    lastProject = AddProject(fullpath, null);
                }
                catch (Exception ex)
                {
                    MainForm.MessageView.AddEvent(Strings.Process_S, EventType.E_UnknownError, null, null, ex.Message);
                }
            }
            // select last node
            if (lastProject != null)
            {
                // The row is located through the project's ancestor chain, then its ancestors are
                // expanded so the row can be selected and scrolled into view.
                var n = myTree.FindRow(lastProject.Ancestors);
                if (n != null)
                {
                    n.ExpandAncestors();
                    myTree.SelectedRow = n;
                    n.EnsureVisible();
                }
            }
            myTree.UpdateRows();
        }

        private ProjectNode AddProject(string fullPath, WorkspaceNode parent)
        {
            // remember directory so next time we show dialog, we will show the directory we are currently in.
            _myProjectDir = ControlHelper.GetFolderPath(fullPath);
            var guid = ProjectGuidResolver.GetProjectGuid(fullPath);
            // A project is matched by path and GUID. An existing match is returned and re-included
            // instead of being added a second time.
            var exist = TreeRoot.FindNode(fullPath, guid);
            var proj = exist as ProjectNode;
            if (proj != null)
            {
                // just enable if found
                if (exist.IsExcluded)
                    exist.IsExcluded = false;
                return proj;
            }
            proj = new ProjectNode()
            {
                FolderGuid = guid,
                FullPath = fullPath,
                Name = System.IO.Path.GetFileName(fullPath)
            };

            if (parent == null) // try to find from selected item else default to root
            {
                // Without an explicit parent, the selected workspace node is used, falling back to
                // TreeRoot when the selection is not a workspace node.
                parent = myTree.SelectedItem as WorkspaceNode ?? TreeRoot;
            }
            // Assigning Parent is what attaches the new project to the tree.
            proj.Parent = parent;
            return proj;
        }

        private void toolStripMenuItemFolderAddExistingArchive_Click(object sender, EventArgs e)
        {
            if (myTree.SelectedRow == null)
                myTree.SelectedRow = RealTreeRootRow();

            var dialog = new System.Windows.Forms.OpenFileDialog
            {
                InitialDirectory = _myArchiveDir,
                RestoreDirectory = true,
                Multiselect = true,
                Filter = Strings.ArchiveFileTypes_S,
                FileName = "",
                CheckFileExists = true,
                CheckPathExists = true,
            };
            // The archive flow matches the project flow: files that fail are logged, and the last
            // archive that was added or found gets selected.
            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            OutputNode lastArchive = null;
            foreach (string fullpath in dialog.FileNames)
            {
                try
                {
                    lastArchive = AddArchive(fullpath, null);
                }
                catch (Exception ex)
                {
                    MainForm.MessageView.AddEvent(Strings.Process_S, EventType.E_UnknownError, null, null, ex.Message);
                }
            }
            // select last node
            if (lastArchive != null)
            {
                var n = myTree.FindRow(lastArchive.Ancestors);
                if (n != null)
                {
                    n.ExpandAncestors();
                    myTree.SelectedRow = n;
                    n.EnsureVisible();
                }
            }
            myTree.UpdateRows();
        }

        /// <summary>
        /// Finds or creates the archive node, then hangs it under the project whose GUID is stored
        /// in the archive's runtime data. If no such project is in the tree, one is built from the
        /// archive.
        /// </summary>
        private OutputNode AddArchive(string fullPath, WorkspaceNode parent)
        {
            _myArchiveDir = ControlHelper.GetFolderPath(fullPath);
            // Look for archives.
            Guid guid = GetProjectGuid(fullPath);
            var exist = TreeRoot.FindNode(fullPath, guid);
            var archive = exist as OutputNode;
            if (archive != null)
            {
                // just enable if found
                if (exist.IsExcluded)
                    exist.IsExcluded = false;
                return archive;
            }

            archive = new OutputNode() { FolderGuid = guid, FullPath = fullPath, Name = System.IO.Path.GetFileName(fullPath) };
            // IsUserArchive marks archives added through this command.
            archive.IsUserArchive = true;  //User applied archive to workspace.

            Guid projectGuid = ProjectGuidResolver.ExtractProjectGuidFromMultiProjectRuntimeData(fullPath);
            // A null path makes the lookup depend on the project GUID alone.
            exist = TreeRoot.FindNode(null, projectGuid);
            ProjectNode project = exist as ProjectNode;
            if (project == null)
            {   // create an automatic project node instead
                // AddNewProjectByExistingArchive sets a default parent, which is replaced here
                // with the selected folder or the visible root.
                project = AddNewProjectByExistingArchive(archive, projectGuid);
                // now set the parent
                if (parent == null)
                {
                    FolderNode ancestor = myTree.SelectedItem as FolderNode;
                    // An ArchiveNode selection is not used as the parent for the new project, so
                    // the project falls back to the visible root instead.
                    if (ancestor is ArchiveNode)
                    {
                        ancestor = null;
                    }
                    parent = ancestor ?? RealTreeRootItem();
                }
                project.Parent = parent;
            }
            project.AddArchiveNode(archive);
            return archive;
        }

        /// <summary>
        /// Archives with the rendering-temporary runtime data extension take a separate path. Every
        /// other file has its GUID read by ProjectGuidResolver.
        /// </summary>
        private Guid GetProjectGuid(string fullPathOfArchive)
        {
            var extension = System.IO.Path.GetExtension(fullPathOfArchive);
            if (extension == FileExtensions.SpeedTraceRenderingTemporaryRuntimeDataArchive)
            {
                return GetRtaRuntimeArchiveGuid(fullPathOfArchive);
            }
            return ProjectGuidResolver.GetProjectGuid(fullPathOfArchive);
        }
        private Guid GetRtaRuntimeArchiveGuid(string fullPathOfArchive)
        {
            // The project file is expected beside the archive, named as the full archive path plus
            // the last-project extension. If it exists, its GUID is read through GetProjectGuid,
            // which checks the extension again.
            string projFullPath = fullPathOfArchive + FileExtensions.SpeedTraceLastProject;
            if (File.Exists(projFullPath))
                return GetProjectGuid(projFullPath);

            //  no guid inside the rta file; create anew one:
            ArchiveDescriptor tag = new ArchiveDescriptor() { Name = "Profiling" }.SetDefaultWriteIcon(Icons.ProfilingProject, Icons.ProfilingSessionWrite, Icons.ProfilingSessionWriteDisabled, Icons.ProfilingSessionWriteDisabledLogoff);
            // Without that file, a profiling project is created from a template at that path and
            // added to the tree, and its new FolderGuid is returned as the archive's GUID.
            ProjectNode project = ProjectFactory.CreateProjectFromTemplate(projFullPath, tag);
            AddAndSelectProject(project);
            project.Icon = Resources2.newprojapp;
            return project.FolderGuid;
        }
        /// <summary>
        /// Rebuilds a project file from the project structure stored in the archive, saves it in
        /// the configured project directory, and returns a node for it that carries the archive's
        /// project GUID.
        /// </summary>
        private ProjectNode AddNewProjectByExistingArchive(OutputNode archiveNode, Guid projectGuid)
        {
            //  This method creates a project for an input archive with the zipfile guid.

            string archiveFullPath = archiveNode.FullPath;
            ProjectNode project = new ProjectNode();
            // Load project and take structure from output file.
             Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Project traceproject =
                 Pelreza.SpeedTrace.Migration.OutputConverter.LoadOutput(archiveFullPath).Project;
            // The file name comes from the name stored in the archive, so any directory part of
            // that name is dropped.
            string newProjectName = Path.GetFileName(traceproject.Name);
            string newProjectFullPath = Path.Combine(SpeedTraceConfiguration.ProjectDir, newProjectName);
            // If already exists, move the existing file aside with date and time appended.
            if (File.Exists(newProjectFullPath))
            {
                // An existing file with that name is kept by renaming it with a _yyyyMMdd-hhmmss
                // suffix before the new one is written.
                string backupPath = newProjectFullPath + "_" + System.DateTime.Now.ToString("yyyyMMdd-hhmmss");
                File.Move(newProjectFullPath, backupPath);
            }
            // Save it as a new project
            new ObjectFileStore<Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Project>(traceproject, newProjectFullPath, null).OverwriteXmlFile();
            // Set guid value.
            project.FolderGuid = projectGuid;
            project.Name = newProjectName;
            project.FullPath = newProjectFullPath;

            // The loaded structure is attached to the node, so no second load of the new file is
            // needed.
            project.TraceProject = traceproject;

            // Set parent node.
            project.Parent = TreeRoot.Children[0];

            // The default parent set above is the first child of TreeRoot. AddArchive may reassign
            // it.
            return project;
        }

        /// <summary>
        /// Calls MarkClean on each selected workspace node, skipping items that are not nodes, then
        /// redraws the rows.
        /// </summary>
        private void saveMenuItem_Click(object sender, EventArgs e)
        {
            foreach (var item in myTree.SelectedItems)
            {
                var node = item as WorkspaceNode;
                if (node == null)
                {
                    continue;
                }
                node.MarkClean();
            }
            myTree.UpdateRows();
        }

        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Output nodes are routed to the export handler. Any other kind of node does nothing.
            var project = myTree.SelectedItem as ProjectNode; // We only save project, no folders
            if (project == null)
            {
                if(myTree.SelectedItem is OutputNode)
                    exportOutputMenuItem_Click(sender, e);
                return;
            }
            SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog()
            {
                InitialDirectory = System.IO.Path.GetDirectoryName(project.FullPath),
                RestoreDirectory = false,
                Filter = FileFilters.SpeedTraceProjectFileExports,
                Title = Strings.Save_Project_As_S,
                FileName = project.FullPath,
                CheckPathExists = true
            };
            if (dlg.ShowDialog() != DialogResult.OK)
                return;

            // Has relative path changed ? If so, we have to localize the files.
            project.LocalizeFiles(dlg.FileName);
            project.FullPath = dlg.FileName;
            project.Name = System.IO.Path.GetFileName(project.FullPath);
            myTree.UpdateRowData(); // just reflect the change
        }

        private void toolStripMenuItemAddExistingArchive_Click(object sender, EventArgs e)
        {
            toolStripMenuItemFolderAddExistingArchive_Click(sender, e);
        }

        private void cloneWorkspaceMenuItem_Click(object sender, EventArgs e)
        {
            var projects = GetAllSelectedProjects();
            this.CloneProjectsAndUpdateView(projects);
        }

        /// <summary>
        /// Projects with IsDisabled set are skipped. When at least one clone was made, the last
        /// clone is selected and scrolled into view.
        /// </summary>
        private void CloneProjectsAndUpdateView(List<ProjectNode> projects)
        {
            ProjectNode lastClonedProject = null;
            foreach (var project in projects)
            {
                // Do not clone auto-workspace.
                if (project.IsDisabled)
                    continue;

                lastClonedProject = CloneProjectCore(project, true);
            }
            if (lastClonedProject != null)
            {
                var row = this.SelectProjectNode(lastClonedProject);
            }
            myTree.UpdateRows();
        }

        private Row SelectProjectNode(ProjectNode lastNode)
        {
            var n = myTree.FindRow(lastNode.Ancestors);
            if (n != null)
            {
                n.ExpandAncestors();
                myTree.SelectedRow = n;
                n.EnsureVisible();
            }
            return n;
        }

        /// <summary>
        /// Opens the source project's view and reloads it under the clone's path with a fresh GUID.
        /// The clone becomes an inactive sibling of the source with the same excluded state. When
        /// showPpv is true, a PPV view is also loaded for the clone.
        /// </summary>
        private ProjectNode CloneProjectCore(ProjectNode project, bool showPpv)
        {
            var view = ViewManager.ShowView(project, MainForm.Instance.MainDockPanel);
            //Clone project
            ProjectNode cloneProject = new ProjectNode() { Name = GetCloneName(project.Name) };
            cloneProject.FullPath = System.IO.Path.Combine(Path.GetDirectoryName(project.FullPath), cloneProject.Name); ;
            // A new GUID keeps the clone from matching the source in FindNode lookups by GUID.
            cloneProject.FolderGuid = Guid.NewGuid();  // No matching project!
            view.TargetProject.GUID = cloneProject.FolderGuid.ToString();
            bool res = view.LoadProject(cloneProject.FullPath, true, false);
            cloneProject.IsAlreadyActive = false;  // Ensure new configuration.
            cloneProject.IsExcluded = project.IsExcluded;  // Make sure we place the cloned project
            cloneProject.Parent = project.Parent;

            if (showPpv)
            {
                var pf = this.ShowPpvHelper(cloneProject);
                // Loading the project into the PPV view brings in the GUID stored in the file, so
                // the clone's GUID is written again after the load.
                var res2 = pf.LoadProject(cloneProject.FullPath, true, true);
                // Make sure cloned project use its own guid rather than the one read by PPV
                pf.TargetProject.GUID = cloneProject.FolderGuid.ToString();
            }
            // The clone is marked clean once setup is done.
            cloneProject.MarkClean();
            return cloneProject;
        }
        /// <summary>
        /// Builds a clone file name from the source name without its extension, a timestamp and a
        /// fixed -v.slo ending. For example, Demo.xml becomes Demo-&lt;timestamp&gt;-v.slo.
        /// </summary>
        private string GetCloneName(string p)
        {
            string name = System.IO.Path.GetFileNameWithoutExtension(p);
            return name + "-" + System.DateTime.Now.ToString(System.DateTime.Now.ToString("yyyyMMdd-hhmmss-fff")) + "-v.slo";
        }
        #endregion
    }
}
