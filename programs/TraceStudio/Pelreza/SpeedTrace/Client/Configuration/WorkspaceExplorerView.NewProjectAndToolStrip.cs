using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using App;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.Client.Configuration.Views;
using Pelreza.SpeedTrace.Communication.Remoting;
using WeifenLuo.WinFormsUI.Docking;
using Pelreza.SpeedTrace.Recording;

namespace Pelreza.SpeedTrace.Client.Configuration
{
    public partial class WorkspaceExplorerView : DockContent, ISTPRoom
    {
        /// <summary>
        /// Null when the tree's data source is not a WorkspaceItem, so callers must check before
        /// using it.
        /// </summary>
        WorkspaceItem TreeRoot
        {
            get { return myTree.DataSource as WorkspaceItem; }
        }

        #region Helper void Methods
        /// <summary>
        /// Attaches a newly created project under the container of the current selection, selects
        /// its row and opens it in a project view. A null node, such as a cancelled create or open,
        /// is ignored.
        /// </summary>
        private void AddAndSelectProject(ProjectNode node)
        {
            if (node == null)
                return;
            // With nothing selected, the real root row is selected first, so the project lands at
            // the top level.
            if (myTree.SelectedRow == null)
                myTree.SelectedRow = RealTreeRootRow();

            WorkspaceItem selectedItem = myTree.SelectedItem as WorkspaceItem;
            if (selectedItem == null)
                return;
            // Walks up from the selection to a node that can hold projects. A project goes to its
            // parent, a child of a project to the project's parent, and an output to three levels
            // up. The second test runs before the ArchiveNode test, so an output sitting directly
            // under a project takes the two-level branch.
            if (selectedItem is ProjectNode)
                selectedItem = selectedItem.Parent;
            else if (selectedItem.Parent is ProjectNode)
                selectedItem = selectedItem.Parent.Parent;
            else if (selectedItem is ArchiveNode)
                selectedItem = selectedItem.Parent.Parent.Parent;

            // Setting Parent is what attaches the node to the tree, so there is no separate add to
            // the parent's children.
            node.Parent = selectedItem;
            // Rows must be rebuilt before FindRow, or the new node has no row yet and nothing gets
            // selected.
            myTree.UpdateRows();
            Row r = myTree.FindRow(node.Ancestors);
            if (r != null)
            {
                myTree.SelectedRow = r;
            }
            // The project is loaded even when its row could not be found and selected.
            bool showed = ShowPpvHelper(node).LoadProject(node.FullPath, true, true);

        }

        /// <summary>
        /// Collects projects depth-first from parent downward into result. It still descends into
        /// the children of a project that was itself skipped.
        /// </summary>
        private void RecGetAllProjects(WorkspaceItem parent, ref List<ProjectNode> result)
        {
            if ((parent is ProjectNode))
            {
                ProjectNode p = parent as ProjectNode;
                // Stops when a project was already collected, for example when both a folder and a
                // project inside it are selected, so each project appears once.
                if (result.Contains(p))
                    return;
                // Excluded projects are included only while the show-excluded toolbar button is
                // checked, which matches what the tree currently shows.
                if (!p.IsExcluded)
                    result.Add(p);
                else if (toolStripButtonShowExcludedFiles.Checked)
                    result.Add(p);
            }
            foreach (WorkspaceItem item in parent.Children)
            {
                RecGetAllProjects(item, ref result);
            }
        }

        /// <summary>
        /// Failures while opening the view are logged to the message view instead of being thrown
        /// out of the menu handler.
        /// </summary>
        void ShowSelectedProject(ProjectNode projectNode)
        {
            if (projectNode != null)
            {
                try
                {
                    IProjectDocument showProjectView = ShowPpvHelper(projectNode);
                }
                catch (Exception ex)
                {
                    MainForm.MessageView.AddEvent("Client", EventType.E_UnknownError, projectNode, null, ex.Message);
                }
            }
        }
#if COPY_IN_029

        /// <summary>
        /// A null process means nothing was launched, so the wait cursor is never shown.
        /// </summary>
        void ShowWaitStatus(Process process)
        {
            if (process == null)
            {
                return;
            }
            ControlHelper.ShowWaitStatus(this);
            // Waits on a pool thread so the UI stays responsive while the external viewer runs.
            // The ready status is restored only when that process exits.
            ThreadPool.QueueUserWorkItem(delegate { process.WaitForExit(); ControlHelper.ShowReadyStatus(this); });
        }
#endif
        #endregion
#if COPY_IN_029

        #region Menu events

        #region Menu -> Project

        private void showProjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ProjectNode selectedItem = myTree.SelectedItem as ProjectNode;
            if (selectedItem != null)
            {
                ShowSelectedProject(selectedItem);
            }
        }

        /// <summary>
        /// Properties is shown by switching on the file detail columns. It never turns them off
        /// again.
        /// </summary>
        private void propertiesWorkspaceMenuItem_Click(object sender, EventArgs e)
        {
            columnFileDate.Active = true;
            columnFilePath.Active = true;
            columnFileLength.Active = true;
            columnSumFileLength.Active = true;
            columnLastWriteTime.Active = true;
        }

        /// <summary>
        /// Creates a folder under whatever node is selected, or under the real root when nothing
        /// is, then starts renaming it so the user can type a name straight away.
        /// </summary>
        private void workspaceFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WorkspaceItem selectedItem = myTree.SelectedItem as WorkspaceItem;
            if (selectedItem == null)
            {
                selectedItem = RealTreeRootItem();
            }
            WorkspaceItem parent = selectedItem;
            FolderNode newItem = new FolderNode
            {
                FolderGuid = Guid.NewGuid(),
                Name = StringHelper.GetString(StringHelper.PpvProjectFolderTitle),
                Parent = parent
            };
            // Rows are rebuilt first so FindRow can locate the new folder and select it. The
            // rename then applies to that selection.
            myTree.UpdateRows();
            Row r = myTree.FindRow(newItem.Ancestors);
            if (r != null)
            {
                myTree.SelectedRow = r;
            }
            toolStripMenuItemRenameFolder_Click(sender, e);
        }
        #endregion

        /// <summary>
        /// A project reached through several selected nodes is returned only once, because of the
        /// Contains check in RecGetAllProjects.
        /// </summary>
        private List<ProjectNode> GetAllSelectedProjects()
        {
            List<ProjectNode> result = new List<ProjectNode>();
            foreach (WorkspaceItem row in myTree.SelectedItems)
            {
                RecGetAllProjects(row, ref result);
            }
            return result;
        }

        private void excludeFromWorkspaceProjectMenuItem_Click(object sender, EventArgs e)
        {
            foreach (object ps in myTree.SelectedItems)
            {
                WorkspaceItem p = ps as WorkspaceItem;
                if (p != null)
                    p.IsExcluded = true;
            }
            myTree.UpdateRows();
        }

        private void includeInWorkspaceProjcetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (object ps in myTree.SelectedItems)
            {
                WorkspaceItem p = ps as WorkspaceItem;
                if (p != null)
                    p.IsExcluded = false;
            }
            myTree.UpdateRows();
        }

        private void removeProjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (myTree.SelectedItems.Count == 0)
                return;
            // With several items selected, the prompt shows their count. With exactly one, it is
            // replaced by the quoted name of that item.
            string toRemove = string.Format(StringHelper.TeraTraceRemoveProjectWarningMessageBox, myTree.SelectedItems.Count);

            if (myTree.SelectedItems.Count==1)
            {
                WorkspaceItem project = myTree.SelectedItem as WorkspaceItem;
                if (project!=null)
                    toRemove = "'" + project.Name + "'";
            }
            string message = toRemove +" " + StringHelper.PopMessageAfterRemoveProject;
            if (MessageBox.Show(this, message, StringHelper.SpeedTraceCaption, MessageBoxButtons.OKCancel,
                                MessageBoxIcon.Warning) != DialogResult.OK)
                return;

            foreach (object ps in myTree.SelectedItems)
            {
                WorkspaceItem project = ps as WorkspaceItem;
                if (project!=null)
                {
                    // Clears the baseline trace before its node leaves the tree, so later
                    // comparisons do not point at a removed node.
                    if (project==TraceLauncher.CurrentTrace)
                        TraceLauncher.CurrentTrace = null;

                    // Only the parent's child list is changed. The node keeps its Parent
                    // reference, which the next line relies on to mark the parent dirty.
                    project.Parent.Children.Remove(project);

                    project.Parent.IsDirty = true;
                }
            }
            myTree.UpdateRows();
        }

        private void toolStripMenuItemProjectCut_Click(object sender, EventArgs e)
        {
            toolStripMenuItemCutFolder_Click(sender, e);
        }

        private void deleteWorkspaceMenuItem_Click(object sender, EventArgs e)
        {
            toolStripMenuItemDelete_Click(sender, e);
        }

        private void renameWorkspaceMenuItem_Click(object sender, EventArgs e)
        {
            toolStripMenuItemRenameFolder_Click(sender, e);
        }

        private void toolStripMenuItemExpand_Click(object sender, EventArgs e)
        {
            toolStripMenuItemExpandFolder_Click(sender, e);
        }

        private void toolStripMenuItemCollapse_Click(object sender, EventArgs e)
        {
            toolStripMenuItemCollapseFolder_Click(sender, e);
        }

        private void toolStripMenuItemProjectActivate_Click(object sender, EventArgs e)
        {
            activateProjectsToolStripMenuItem_Click(sender, e);
        }

        private void toolStripMenuItemProjectDeactivate_Click(object sender, EventArgs e)
        {
            deactivateProjectsToolStripMenuItem_Click(sender, e);
        }

        /// <summary>
        /// Re-checks each selected item's file on disk. A missing file disables the item and logs
        /// an event, and an existing one re-enables it. Items with no path are left unchanged.
        /// </summary>
        private void toolStripMenuItemReloadItem_Click(object sender, EventArgs e)
        {
            foreach (object selectedItem in myTree.SelectedItems)
            {
                var p = selectedItem as WorkspaceItem;
                var tmp = p == null ? null : p.FullPath;
                if (!string.IsNullOrEmpty(tmp))
                {
                    if (File.Exists(p.FullPath))
                    {
                        p.IsDisabled = false;
                    }
                    else
                    {
                        p.IsDisabled = true;
                        string s = "Workspace is missing. File path=" + p.FullPath + "\n";
                        MainForm.MessageView.AddEvent("Client", EventType.E_UnknownError, null, null, s);
                    }
                }
            }
            myTree.UpdateRows();       
        }

        private void showFileInWindowsExplorerToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            showFileInWindowsExplorerToolStripMenuItem_Click(sender, e); 
        }
        #endregion

        #region Menu -> Output

        private void excludeFromWorkspaceOutputMenuItem_Click(object sender, EventArgs e)
        {
            foreach (object ps in myTree.SelectedItems)
            {
                WorkspaceItem p = ps as WorkspaceItem;
                if (p != null)
                    p.IsExcluded = true;
            }
            myTree.UpdateRows();
        }

        private void removeOutputToolStripMenuItem_Click(object sender, EventArgs e)
        {
            removeProjectToolStripMenuItem_Click(sender, e);
        }

        private void includeInWorkspaceOutputToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (object ps in myTree.SelectedItems)
            {
                WorkspaceItem p = ps as WorkspaceItem;
                if (p != null)
                    p.IsExcluded = false;
            }
            myTree.UpdateRows();
        }

        private void renameWorkspaceMenuItemOutput_Click(object sender, EventArgs e)
        {
            toolStripMenuItemRenameFolder_Click(sender, e);
        }

        private void deleteWorkspaceMenuItemOutput_Click(object sender, EventArgs e)
        {
            toolStripMenuItemDelete_Click(sender, e);
        }

        /// <summary>
        /// Only output nodes in the selection are archived. Other selected items are passed over.
        /// </summary>
        private void archiveWorkspaceMenuItem_Click(object sender, EventArgs e)
        {
            foreach (object ps in myTree.SelectedItems)
            {
                ArchiveNode u = ps as ArchiveNode;
                if (u != null)
                    u.IsArchived = true;
            }
            myTree.UpdateRows();
        }

        private void exportOutputMenuItem_Click(object sender, EventArgs e)
        {
            TraceLauncher.EditTraceArguments(myTree.SelectedItem as ArchiveNode);
        }

        private void showTraceProfileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process p = TraceLauncher.OpenInAnalyzer(myTree.SelectedItem as ArchiveNode);
            ShowWaitStatus(p);
        }

        private void showProfileOnlyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process p = TraceLauncher.OpenInViewer(myTree.SelectedItem as ArchiveNode);
            ShowWaitStatus(p);
        }

        private void showFilteredTraceAndProfileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process p = TraceLauncher.OpenInAnalyzerWithWait(myTree.SelectedItem as ArchiveNode);
            ShowWaitStatus(p);
        }

        private void showFilteredProfileOnlyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process p = TraceLauncher.OpenInViewerWithWait(myTree.SelectedItem as ArchiveNode);
            ShowWaitStatus(p);
        }

        /// <summary>
        /// The user picks a definition file first. Cancelling the dialog launches nothing.
        /// </summary>
        private void showSimplifiedProfileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog
            {
                RestoreDirectory = true,
                Filter = StringHelper.GetString(StringHelper.PpvSwitchChooseAnalysisDefinition),
                FileName = "",
                CheckFileExists = true,
                CheckPathExists = true
            };
            if (ofd.ShowDialog() != DialogResult.OK)
                return;
            Process p = TraceLauncher.OpenInViewerWithArgs(myTree.SelectedItem as ArchiveNode, ofd.FileName);
        }

        /// <summary>
        /// Stores the selected output as the baseline that CompareWithCurrentTrace later compares
        /// against. Nothing happens unless an output is selected.
        /// </summary>
        private void compare_setAsBaseLineToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ArchiveNode outputDir = myTree.SelectedItem as ArchiveNode;
            if (outputDir != null)
                TraceLauncher.SetCurrentTrace(outputDir);
        }

        private void compareWithBaseLineToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ArchiveNode outputDir = myTree.SelectedItem as ArchiveNode;
            if (outputDir != null)
                TraceLauncher.CompareWithCurrentTrace(outputDir);
        }

        private void showFileInWindowsExplorerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WorkspaceItem wsNode = myTree.SelectedItem as WorkspaceItem;
            if (wsNode != null)
            {
                // The path is quoted so paths containing spaces reach explorer as one argument.
                // /select opens the containing folder with the item highlighted.
                string arguments = "/e,/select,\"" + wsNode.FullPath + "\"";
                ProcessStartInfo procInfo = new ProcessStartInfo("explorer.exe", arguments);
                ControlHelper.PrepareProcess(procInfo);
                Process p = Process.Start(procInfo);
            }
        }

        private void propertiesWorkspaceMenuItemOutput_Click(object sender, EventArgs e)
        {
            propertiesWorkspaceMenuItem_Click(sender, e);
        }

        private void mergeOutputsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TraceLauncher.OpenTracesInViewer(GetAllSelectedOutputs());
        }
        #endregion

#endif
        #region Menu -> Trace

#if COPY_IN_029
        private void showProjectOfTraceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowProjectOfTrace(myTree.SelectedItem as ArchiveNode);
        }
#endif

        /// <summary>
        /// Opens or focuses the project view for a trace and titles it with the project label plus
        /// the trace name. Disabled traces and a null argument are ignored.
        /// </summary>
        void ShowProjectOfTrace(ArchiveNode archiveNode)        
        {
            if (archiveNode == null || archiveNode.IsDisabled)
                return;
            IProjectDocument projectView = null;
            try
            {
                // An exception here is logged and leaves projectView null, which makes the method
                // return below.
                projectView = TraceDocuments.ShowDocument(archiveNode, DockPanel);
                projectView.IsDirty = true;
            }
            catch (Exception ex)
            {
                MainForm.MessageView.AddEvent("Client", EventType.E_UnknownError, null, null, ex.Message);
            }
            if (projectView == null)
                return;
            string generatedTraceName = archiveNode.Name;

            DockContent dc = (DockContent) projectView;
            // A view docked in another panel is moved into this one and shown. A view already here
            // is retitled and brought forward.
            if (dc.DockPanel != DockPanel)
            {
                dc.DockPanel = DockPanel;
                dc.Show(DockPanel);
                dc.TabText = dc.Text = Translation.TreeFilterLabelProject + generatedTraceName;
            }
            else
            {
                dc.TabText = dc.Text = Translation.TreeFilterLabelProject + generatedTraceName;
                dc.Activate();
                // Focus is handed back to this explorer pane after the project view is brought
                // forward.
                Activate();
            }
        }
        #endregion

        #region Menu/New
        /// <summary>
        /// Creates a project from the template chosen in the wizard. Nothing happens if the wizard
        /// is cancelled.
        /// </summary>
        private void addNewProjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NewProjectForm wizard = new NewProjectForm();
            if (wizard.ShowDialog() == DialogResult.OK)
            {
                string projectPath = wizard.Fullpath;
                ProjectTemplate projectType = wizard.SelectedProjectType;
                ProjectNode p = ProjectFactory.CreateFromTemplate(projectPath, projectType);
                AddAndSelectProject(p);
                // The icon is set after the project has been attached and opened.
                if (p != null)
                    p.Icon = wizard.SelectedIcon;
            }
        }

        private void genericProjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ProjectNode p = ProjectFactory.CreateDefault();
            AddAndSelectProject(p);
        }

        private void windowsServiceProjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ProjectNode p = ProjectFactory.CreateIisProject();
            AddAndSelectProject(p);
        }

        private void newASPNETProjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ProjectNode p = ProjectFactory.CreateForCurrentVersion();
            AddAndSelectProject(p);
        }

        private void newASPNETCasiniWebServerProjectToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            ProjectNode p = ProjectFactory.CreateFromPath(null);
            AddAndSelectProject(p);
        }

        private void silverlightProjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ProjectNode p = ProjectFactory.CreateServiceProject();
            AddAndSelectProject(p);
        }


        private void newApplicationProjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            genericProjectToolStripMenuItem_Click(sender, e);
        }


        private void addNewWindowsServiceProjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            windowsServiceProjectToolStripMenuItem_Click(sender, e);
        }

        private void newASPNETProjectToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            newASPNETProjectToolStripMenuItem_Click(sender, e);
        }

        private void newASPNETCasiniWebServerProjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            newASPNETCasiniWebServerProjectToolStripMenuItem1_Click(sender, e);
        }

        private void addNewSilverlightProjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            silverlightProjectToolStripMenuItem_Click(sender, e);
        }

        private void newFoldertoolStripMenuItem_Click(object sender, EventArgs e)
        {
            workspaceFolderToolStripMenuItem_Click(sender, e);
        }
        #endregion
        #region ToolStrip events

        private void toolStripButtonActivateProject_Click(object sender, EventArgs e)
        {
            activateProjectsToolStripMenuItem_Click(sender, e);
        }

        /// <summary>
        /// The action is logged before recording starts, so the log order matches the user's
        /// request.
        /// </summary>
        private void toolStripButtonRecordingStart_Click(object sender, EventArgs e)
        {
            MainForm.MessageView.AddAction(ActionType.A_Start_Recording_Trace, null, null, null);
            MainForm.TraceSessionView.StartRecording();
        }

        private void toolStripButtonRecordingStop_Click(object sender, EventArgs e)
        {
            MainForm.MessageView.AddAction(ActionType.A_Stop_Recording_Trace, null, null, null);
            MainForm.TraceSessionView.StopRecording();
        }

        private void toolStripButtonShowTraceProfile_Click(object sender, EventArgs e)
        {
            Process p = TraceLauncher.ShowLaunchDialog(myTree.SelectedItem as ArchiveNode);
        }

        private void toolStripButtonSaveProject_Click(object sender, EventArgs e)
        {
            saveMenuItem_Click(sender, e);
        }

        private void toolStripButtonDeleteItem_Click(object sender, EventArgs e)
        {
            toolStripMenuItemDelete_Click(sender, e);
        }

        private void toolStripButtonCloneProject_Click(object sender, EventArgs e)
        {
            cloneWorkspaceMenuItem_Click(sender, e);
        }

        private void toolStripButtonAddNewFolder_Click(object sender, EventArgs e)
        {
            workspaceFolderToolStripMenuItem_Click(sender, e);
        }

        /// <summary>
        /// Toggles the filter for excluded items. Rows are rebuilt so the tree, and the project
        /// collection that reads this flag, reflect the new state.
        /// </summary>
        private void toolStripButtonShowExcludedFiles_Click(object sender, EventArgs e)
        {
            toolStripButtonShowExcludedFiles.Checked= !toolStripButtonShowExcludedFiles.Checked ;
            myTree.UpdateRows();
        }
        #endregion
    }

}
