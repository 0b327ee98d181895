/*
 * Handles the context-menu commands for project and archive nodes in the workspace tree of the
 * docked explorer form. Most handlers read myTree.SelectedItem or SelectedItems and filter them by
 * type with as-casts. They then change flags such as IsExcluded, IsDisabled or SaveLock and call
 * myTree.UpdateRows so the tree redraws. Many menu items only forward to folder-menu handlers with
 * the same sender and arguments. Archive commands hand the node to TraceLauncher and pass any
 * returned Process to ShowWaitStatus, which keeps a wait cursor up until that process exits on a
 * pool thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using App;
using Infralution.Controls.VirtualTree;
using Newtonsoft.Json;
using Pelreza.Controls.TreeListEditor;
using Pelreza.SpeedTrace;
using Pelreza.SpeedTrace.Client;
using Pelreza.SpeedTrace.Client.Configuration;
using Pelreza.SpeedTrace.Client.Configuration.Views;
using Pelreza.SpeedTrace.Communication;
using Pelreza.SpeedTrace.Communication.Remoting;
using Pelreza.SpeedTrace.Recording;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTrace.Client.Configuration
{
    public partial class WorkspaceExplorerView : DockContent, Pelreza.SpeedTrace.Communication.Remoting.ISTPRoom2, Pelreza.SpeedTrace.Communication.Remoting.ISTPRoom
    {
        private void saveMenuItem_Click(object sender, EventArgs e)
        {
            // Calls ResetModified on each selected WorkspaceItem and skips selections of any other
            // type. Rows are refreshed afterwards so the modified state shown in the tree matches
            // the flags.
            foreach (object item in myTree.SelectedItems)
            {
                WorkspaceItem treeNode = item as WorkspaceItem;
                if (treeNode != null)
                {
                    treeNode.ResetModified();
                }
            }
            myTree.UpdateRows();
        }

        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ProjectNode treeNode = myTree.SelectedItem as ProjectNode;
            // A non-project selection never opens the dialog. An ArchiveNode is routed to the
            // export handler, and any other selection does nothing.
            if (treeNode == null)
            {
                //save as outputlarda olacak
                if (myTree.SelectedItem is ArchiveNode)
                {
                    exportOutputMenuItem_Click(sender, e);
                }

                return;
            }
            // The dialog starts in the project's current folder and proposes its current full
            // path, so accepting it unchanged targets the same file.
            var saveFileDialog = new SaveFileDialog()
            {
                InitialDirectory = Path.GetDirectoryName(treeNode.FullPath),
                RestoreDirectory = false,
                Filter = Resources.mpformPelreza_SpeedTrace_Client__ProjectFiles,
                Title = Resources.mpformPelreza_SpeedTrace_Client__FormSaveAsChoose,
                FileName = treeNode.FullPath,
                CheckPathExists = true,
            };
            if (saveFileDialog.ShowDialog() != DialogResult.OK) return;

            // The node's path and display name are updated only after SaveRevision has been
            // called. For example, choosing C:\work\Copy.ext sets FullPath to that path and Name
            // to "Copy.ext", and the row data is then refreshed.
            treeNode.SaveRevision(saveFileDialog.FileName);

            treeNode.FullPath = saveFileDialog.FileName;
            treeNode.Name = Path.GetFileName(treeNode.FullPath);
            myTree.UpdateRowData();
        }

        private void toolStripMenuItemAddExistingArchive_Click(object sender, EventArgs e)
        {
            toolStripMenuItemFolderAddExistingArchive_Click(sender, e);
        }

        private void cloneWorkspaceMenuItem_Click(object sender, EventArgs e)
        {
            // Collects projects from the whole selection, including projects found under selected
            // folders by RecGetAllProjects, and clones each of them.
            List<ProjectNode> projectNodes = GetAllSelectedProjects();

            CloneProjectsAndUpdateView(projectNodes);
        }

        private void CloneProjectsAndUpdateView(List<ProjectNode> projects)
        {
            ProjectNode lastNode = null;
            // Disabled projects are skipped. Only the last successful clone is selected, so with
            // no enabled projects the selection is left alone but the rows are still refreshed.
            foreach (ProjectNode item in projects)
            {
                if (!item.IsDisabled)
                {
                    lastNode = CloneProjectCore(item, true);
                }
            }
            if (lastNode != null)
                SelectProjectNode(lastNode);
            myTree.UpdateRows();
        }

        private Row SelectProjectNode(ProjectNode lastNode)
        {
            // Locates the row through the node's Ancestors chain. When no row is found, nothing is
            // expanded or selected and null is returned to the caller.
            Row row = myTree.FindRow(lastNode.Ancestors);

            if (row != null)
            {
                row.ExpandAncestors();
                myTree.SelectedRow = row;
                row.EnsureVisible();
            }
            return row;
        }

        private ProjectNode CloneProjectCore(ProjectNode project, bool showPpv)
        {
            // Opens or reuses the source project's document, which supplies the project content
            // that is written out under the clone's path.
            IProjectDocument ppvDocument = TraceDocuments.ShowDocument(project, MainForm.Instance.DockingArea);
            string fileName = Path.GetFileName(project.FullPath);
            ProjectNode cloneProject = new ProjectNode()
            {
                Name = GetCloneName(fileName)
            };

            // The clone sits beside the source file. For example, C:\w\Run.ext becomes C:\w\ plus
            // the name built by GetCloneName.
            cloneProject.FullPath = Path.Combine(Path.GetDirectoryName(project.FullPath) , cloneProject.Name);

            cloneProject.Guid=Guid.NewGuid();
            var sourceGuid = ppvDocument.CurrentProject.GUID;

            // The document's project GUID is swapped to the clone's new GUID only for the
            // ConfirmAction call targeting the clone path. It is then put back, so the still-open
            // source document keeps its own GUID.
            ppvDocument.CurrentProject.GUID = cloneProject.Guid.ToString();

            bool isSaved = ppvDocument.ConfirmAction(cloneProject.FullPath,  true, false);
            ppvDocument.CurrentProject.GUID = sourceGuid;
            cloneProject.IsReadOnly = false;
            cloneProject.IsExcluded = project.IsExcluded;
            // Setting Parent places the clone under the same parent as the source, with the
            // source's excluded state and the read-only flag cleared.
            cloneProject.Parent = project.Parent;

            if (showPpv)
            {
                // When requested, the clone is opened in its own document, confirmed against its
                // own path and given the clone GUID.
                IProjectDocument clonePpvDoc = ShowPpvHelper(cloneProject);

                bool saved = clonePpvDoc.ConfirmAction(cloneProject.FullPath, true, true);
                clonePpvDoc.CurrentProject.GUID = cloneProject.Guid.ToString();
            }
            // The clone is marked unmodified before it is returned, because its content has just
            // been confirmed through the document.
            cloneProject.ResetModified();
            return cloneProject;
        }

        private string GetCloneName(string p)
        {
            // The name is the original base name, then the ClonedAt resource text, then the
            // current time formatted through the YearFormat resource, and finally the original
            // extension. For example, "Run.xml" keeps ".xml" at the end with the marker and time
            // inserted before it.
            string extension = Path.GetExtension(p);
            string name = Path.GetFileNameWithoutExtension(p);
            return name + Resources.mpformPelreza_SpeedTrace_Client__ClonedAt + DateTime.Now.ToString(DateTime.Now.ToString(Resources.mpformPelreza_SpeedTrace_Client__YearFormat)) + extension;
        }

        private void showProjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ProjectNode treeNode = myTree.SelectedItem as ProjectNode;
            if (treeNode != null)
            {
                ShowSelectedProject(treeNode);
            }
        }

        private void propertiesWorkspaceMenuItem_Click(object sender, EventArgs e)
        {
            // Switches on the five file-detail columns. No other handler in this part switches
            // them off.
            columnFileDate.Active = true;
            columnFilePath.Active = true;
            columnFileLength.Active = true;
            columnSumFileLength.Active = true;
            columnLastWriteTime.Active = true;
        }

        private void workspaceFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WorkspaceItem selectedFolderNode = myTree.SelectedItem as WorkspaceItem;
            // With no WorkspaceItem selected, the new folder is created under the real tree root.
            if (selectedFolderNode == null) selectedFolderNode = RealTreeRootItem();
            HiddenWorkspaceItem folderItem = new HiddenWorkspaceItem()
            {
                Guid = Guid.NewGuid(),
                Name = Resources.mpformPelreza_SpeedTrace_Client__NewFolder,
                Parent =   selectedFolderNode,
            };

            // Rows are refreshed before FindRow so that the tree can contain a row for the new
            // folder. If no row is found, the previous selection stays unchanged when the rename
            // handler is called.
            myTree.UpdateRows();
            Row lastRow = myTree.FindRow(folderItem.Ancestors);
            if (lastRow != null)
            {
                myTree.SelectedRow = lastRow;
            }
            toolStripMenuItemRenameFolder_Click(sender, e);
        }

        private List<ProjectNode> GetAllSelectedProjects()
        {
            List<ProjectNode> clonedProjects = new List<ProjectNode>();
            // The foreach casts every selected item to WorkspaceItem, so each selection must be of
            // that type. The same list is passed by ref for each selected item, so projects
            // accumulate across all selections.
            foreach (WorkspaceItem treeNode in myTree.SelectedItems)
            {
                RecGetAllProjects(treeNode, ref clonedProjects);
            }
            return clonedProjects;
        }

        private void excludeFromWorkspaceProjectMenuItem_Click(object sender, EventArgs e)
        {
            // Marks each selected WorkspaceItem as excluded. The items stay in the tree, unlike
            // with the remove command.
            foreach (object treeNode in myTree.SelectedItems)
            {
                WorkspaceItem item = treeNode as WorkspaceItem;
                if (item != null)
                {
                    item.IsExcluded = true;
                }
            }
            myTree.UpdateRows();
        }

        private void includeInWorkspaceProjcetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Clears the excluded flag on each selected WorkspaceItem, reversing the exclude
            // command.
            foreach (object treeNode in myTree.SelectedItems)
            {
                WorkspaceItem item = treeNode as WorkspaceItem;
                if (item != null)
                {
                    item.IsExcluded = false;
                }
            }
            myTree.UpdateRows();
        }

        private void removeProjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // With nothing selected, no prompt is shown.
            if (myTree.SelectedItems.Count == 0) return;


            // The default question uses the selection count. A single WorkspaceItem replaces it
            // with a question built around that item's name.
            string question = string.Format(Resources.mpformPelreza_SpeedTrace_Client__remove___0___items, myTree.SelectedItems.Count);
            if (myTree.SelectedItems.Count == 1)
            {
                WorkspaceItem treeNode = myTree.SelectedItem as WorkspaceItem;
                if (treeNode != null)
                {
                    question = StringResources.DecodeString(15874) + treeNode.Name + StringResources.DecodeString(15874);
                }
            }

            string message = question + Resources.mpformPelreza_SpeedTrace_Client__NoteChangesSaveOnClose;
            DialogResult result = MessageBox.Show(this, message, Resources.mpformPelreza_SpeedTrace_Client__Remove,
                                    MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
            if (result != DialogResult.OK) return;
            foreach (object selectedTreeNode in myTree.SelectedItems)
            {
                WorkspaceItem treeNode = selectedTreeNode as WorkspaceItem;
                if (treeNode != null)
                {
                    // If the item being removed is the trace held in TraceLauncher.CurrentTrace,
                    // which the set-as-baseline command fills, that reference is cleared so it
                    // does not point at a detached node.
                    if (treeNode == TraceLauncher.CurrentTrace)
                        TraceLauncher.CurrentTrace = null;
                    // The item is detached from its parent's Children, and the parent is flagged
                    // as modified to reflect the changed child list.
                    bool isRemoved = treeNode.Parent.Children.Remove(treeNode);

                    treeNode.Parent.IsModified = true;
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

        private void toolStripMenuItemReloadItem_Click(object sender, EventArgs e)
        {
            // Items with no FullPath are skipped. Items whose file exists are re-enabled. Items
            // whose file is missing are disabled and reported to the message view as an error
            // event naming the path.
            foreach (var treeNode in myTree.SelectedItems)
            {
                var treeNodeFile = treeNode as WorkspaceItem;
                if (treeNodeFile != null && !string.IsNullOrEmpty(treeNodeFile.FullPath))
                {
                    if (System.IO.File.Exists(treeNodeFile.FullPath))
                    {
                        treeNodeFile.IsDisabled = false;
                    }
                    else
                    {
                        treeNodeFile.IsDisabled = true;
                        string errorMsg = Resources.mpformPelreza_SpeedTrace_Client__File + treeNodeFile.FullPath + StringResources.DecodeString(15874);
                        MainForm.MessageView.AddEvent(Resources.mpformPelreza_SpeedTrace_Client__StructureExplorer, EventType.E_UnknownError, null, null, errorMsg);
                    }
                }
            }
            myTree.UpdateRows();
        }

        private void showFileInWindowsExplorerToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            showFileInWindowsExplorerToolStripMenuItem_Click(sender, e);
        }

        private void excludeFromWorkspaceOutputMenuItem_Click(object sender, EventArgs e)
        {
            // Same flag change as the project exclude command, offered on the output menu.
            foreach (object treeNode in myTree.SelectedItems)
            {
                WorkspaceItem traceTreeNode = treeNode as WorkspaceItem;
                if (traceTreeNode != null)
                {
                    traceTreeNode.IsExcluded = true;
                }
            }
            myTree.UpdateRows();
        }

        private void removeOutputToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Output removal reuses the project removal flow, including its confirmation prompt
            // and clearing of the current trace.
            removeProjectToolStripMenuItem_Click(sender, e);
        }

        private void includeInWorkspaceOutputToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (object treeNode in myTree.SelectedItems)
            {
                WorkspaceItem traceTreeNode = treeNode as WorkspaceItem;
                if (traceTreeNode != null)
                {
                    traceTreeNode.IsExcluded = false;
                }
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

        private void archiveWorkspaceMenuItem_Click(object sender, EventArgs e)
        {
            // Sets SaveLock only on selected ArchiveNode items and ignores every other selected
            // type.
            foreach (object treeNode in myTree.SelectedItems)
            {
                ArchiveNode traceNode = treeNode as ArchiveNode;
                if (traceNode != null)
                {
                    traceNode.SaveLock = true;
                }
            }
            myTree.UpdateRows();
        }

        private void exportOutputMenuItem_Click(object sender, EventArgs e)
        {
            // If the selection is not an archive, the as-cast passes null to ExportTrace.
            ArchiveNode workspace = myTree.SelectedItem as ArchiveNode;
            TraceLauncher.ExportTrace(workspace);
        }

        private void showTraceProfileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ArchiveNode treeNode = myTree.SelectedItem as ArchiveNode;
            // Every launcher call below returns a Process that goes to ShowWaitStatus. A null
            // result means nothing is waited on.
            Process process = TraceLauncher.LaunchAnalyzer(treeNode);
            ShowWaitStatus(process);
        }

        private void showProfileOnlyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ArchiveNode treeNode = myTree.SelectedItem as ArchiveNode;
            if (treeNode != null)
            {
                Process process;
                // The status text returned by ResolveExtension is compared with the trace-deleted
                // resource string. A match opens an RTA session with no extra argument, and
                // anything else shows the launch dialog.
                string status = TraceLauncher.ResolveExtension(treeNode);
                if (status == Resources.mpformPelreza_SpeedTrace_Client__UCWorkspaceExplorer_trace_deleted)
                {
                    process = TraceLauncher.OpenRtaSession(treeNode, null);
                }
                else
                {
                    process = TraceLauncher.ShowLaunchDialog(treeNode);

                }
                ShowWaitStatus(process);
            }
        }

        private void showFilteredTraceAndProfileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ArchiveNode treeNode = myTree.SelectedItem as ArchiveNode;
            Process process = TraceLauncher.LaunchAnalyzerLogged(treeNode);
            ShowWaitStatus(process);
        }

        private void showFilteredProfileOnlyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ArchiveNode treeNode = myTree.SelectedItem as ArchiveNode;
            Process process = TraceLauncher.LaunchAnalyzerQuietLogged(treeNode);
            ShowWaitStatus(process);
        }

        private void showWithFocusToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A cancelled dialog launches nothing. Otherwise the entered focus text goes to
            // LaunchAnalyzerWithProfile with false, unlike the trace variant below, which passes
            // true.
            using (TextInputDialog dialog = new TextInputDialog())
            {
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return;
                string classFocus = dialog.Focus;
                ArchiveNode treeNode = myTree.SelectedItem as ArchiveNode;
                Process process = TraceLauncher.LaunchAnalyzerWithProfile(treeNode, classFocus,false);
                ShowWaitStatus(process);
            }
        }

        private void showSimplifiedProfileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog is built first and then owned by the using block, so it is disposed after
            // the launch whether or not the user cancels.
            OpenFileDialog fileDialog = new OpenFileDialog()
            {
                RestoreDirectory = true,
                Filter = Resources.mpformPelreza_SpeedTrace_Client__XMLFilter,
                FileName = "",
                CheckFileExists = true,
                CheckPathExists = true,
            };



            using (OpenFileDialog openFileDialog = fileDialog)
            {
                if (openFileDialog.ShowDialog() != DialogResult.OK)
                    return;
                ArchiveNode treeNode = myTree.SelectedItem as ArchiveNode;
                // Same launch as the simplified-trace command except that false is passed as the
                // last argument, while that command passes true.
                Process process = TraceLauncher.LaunchAnalyzerWithTitle(treeNode, openFileDialog.FileName,false);
                ShowWaitStatus(process);
            }
        }

        private void ToolStripShowTraceWithFocus_Click(object sender, EventArgs e)
        {
            using (TextInputDialog dialog = new TextInputDialog())
            {
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return;
                string classFocus = dialog.Focus;
                ArchiveNode treeNode = myTree.SelectedItem as ArchiveNode;
                // Matches the profile-with-focus command except for the true flag passed to the
                // launcher.
                Process process = TraceLauncher.LaunchAnalyzerWithProfile(treeNode, classFocus, true);
                ShowWaitStatus(process);
            }
        }

        private void ToolStripShowSimplifiedTrace_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog fileDialog = new OpenFileDialog()
            {
                RestoreDirectory = true,
                Filter = Resources.mpformPelreza_SpeedTrace_Client__XMLFilter,
                FileName = "",
                CheckFileExists = true,
                CheckPathExists = true,
            })
            {
                if (fileDialog.ShowDialog() != DialogResult.OK)
                    return;
                ArchiveNode treeNode = myTree.SelectedItem as ArchiveNode;
                // Matches the simplified-profile command except for the true flag passed to the
                // launcher.
                Process process = TraceLauncher.LaunchAnalyzerWithTitle(treeNode, fileDialog.FileName, true);
                ShowWaitStatus(process);
            }
        }
        private void ShowWaitStatus(Process process)
        {
            // A null process leaves the cursor unchanged and queues no work.
            if (process == null)
                return;
            PathHelper.SetLongOperationCursor(this);
            // WaitForExit blocks, so it runs on a thread-pool thread to keep the UI responsive.
            // The completion steps are marshalled back through MainForm.Instance.Invoke because
            // WinForms controls and the cursor must be touched on the UI thread. They report
            // completion, release the process handle and remove the wait cursor.
            Action operation = () =>
            {
                process.WaitForExit();
                Action endAction = () =>
                {
                    MainForm.Instance.OnOperationCompleted();
                    process.Close();
                    PathHelper.RemoveLongOperationCursor(this);
                };

                MainForm.Instance.Invoke(endAction);
            };
            bool isQueued = ThreadPool.QueueUserWorkItem(
                        new WaitCallback((a) => operation()));
        }

        private void compare_setAsBaseLineToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ArchiveNode treeNode = myTree.SelectedItem as ArchiveNode;
            if (treeNode != null)
            {
                // Records the selected archive as TraceLauncher's current trace, the same
                // reference that removal clears.
                TraceLauncher.SetCurrentTrace(treeNode);
            }
        }

        private void compareWithBaseLineToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ArchiveNode treeNode = myTree.SelectedItem as ArchiveNode;
            if (treeNode != null)
            {
                // Passes the selected archive to ReconcileTraceFiles. A non-archive selection does
                // nothing.
                TraceLauncher.ReconcileTraceFiles(treeNode);
            }
        }

        private void showFileInWindowsExplorerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WorkspaceItem selectedTreeNode = myTree.SelectedItem as WorkspaceItem;
            if (selectedTreeNode != null)
            {
                // Builds explorer arguments that select the item in a new window. For example,
                // C:\a b\x.trc gives /select, "C:\a b\x.trc" /n. The quotes keep a path containing
                // spaces as a single argument.
                string arguments = @"/select, " + "\"" + selectedTreeNode.FullPath + "\"" + " /n";
                ProcessStartInfo startinfo = new ProcessStartInfo(@"explorer.exe", arguments);//Explorer.exe

                PathHelper.PrepareStartInfoToRun(startinfo);

                // The started Explorer process is not waited on and no wait cursor is shown.
                Process process = Process.Start(startinfo);
            }
        }

        private void propertiesWorkspaceMenuItemOutput_Click(object sender, EventArgs e)
        {
            propertiesWorkspaceMenuItem_Click(sender, e);
        }

        private void mergeOutputsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The selected outputs are handed to the batch analyzer together. Unlike the
            // single-trace commands, no returned process is tracked here.
            List<ArchiveNode> trcTreeNodeList = GetAllSelectedOutputs();
            TraceLauncher.LaunchBatchAnalyzer(trcTreeNodeList);
        }

        private void showProjectOfTraceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Passes the selected item as an ArchiveNode, or as null when the selection is of
            // another type, to ShowProjectOfTrace.
            ShowProjectOfTrace(myTree.SelectedItem as ArchiveNode);
        }
    }
}
