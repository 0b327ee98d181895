/*
 * Drives a virtual tree view of a workspace whose rows hold folder, project, output and archive
 * nodes. The tree asks for each row's children, which are dropped if excluded, narrowed by the
 * instant-filter text and sorted by the active sort column. It then asks for each cell's value,
 * and on right-click for a context menu picked by node kind and selection. Reading the Preview
 * cell also sets `IsDisabled` on output and project nodes from whether their file exists. The
 * context-menu handler and the tooltip loader later read that flag. The shared state is the tree
 * selection, `_workspacePath`, `_isRenaming` and the toolbar filter controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using App.Options;
using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.Communication.Remoting;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTrace.Client.Configuration
{
	public partial class WorkspaceExplorerView : DockContent, ISTPRoom
	{
        private void myTree_GetContextMenuStrip(object sender, GetContextMenuStripEventArgs e)
        {
            Row r = e.Row as Row;
            if (r == null) return;
            WorkspaceNode node = r.Item as WorkspaceNode;
            FolderNode folder = node as FolderNode;
            ProjectNode project = node as ProjectNode;
            OutputNode output = node as OutputNode;
            ArchiveNode ta = node as ArchiveNode;

            // This check runs before any per-kind branch, so when `GetTypes` reports more than one
            // entry for the selection, the common menu wins no matter which row was clicked.
            if (GetTypes(this.myTree.SelectedRows.GetRows()).Count > 1)
            {
                e.ContextMenuStrip = this.contextMenuStripCommon; //mixed selection
                return;
            }
            // Archive nodes are handled first and always return here, so they never reach the
            // folder, project or output branches. Only one that is also a `PersistentFolderNode`
            // gets a menu; any other archive row gets no strip.
            if (ta != null)
            {
                if (node is PersistentFolderNode)
                {
                    e.ContextMenuStrip = this.contextMenuStripArchivePeristentFolder;
                }
                return;
            }
            if (folder != null)
            {
                if (!node.IsExcluded)
                {
                    e.ContextMenuStrip = this.contextMenuStripIncludedFolder;
                    // Items that act on one target (add, paste, rename) are disabled as soon as
                    // more than one row is selected.
                    bool b = (this.myTree.SelectedRows.Count > 1);
                    this.addNewToolStripMenuItem.Enabled = !b;
                    this.toolStripMenuItemAddExistingProject.Enabled = !b;
                    this.toolStripMenuItemFolderAddExistingArchive.Enabled = !b;
                    this.toolStripMenuItemPaste.Enabled = !b;
                    this.toolStripMenuItemRenameFolder.Enabled = !b;

                    // The return value is the number of selected projects whose `IsPersistent` is
                    // true. Example: with three selected projects of which one is persistent, it
                    // returns 1, so Remove Folder is disabled.
                    int countActive = UpdateActivateDeactivateButtons(this.activateProjectsToolStripMenuItem, this.deactivateProjectsToolStripMenuItem);
                    this.toolStripMenuItemRemoveFolder.Enabled = (countActive == 0);
                    // Rows at level 1 or above are treated as the workspace root, which can be
                    // neither excluded nor removed, whatever the count above allowed.
                    if (r.Level <= 1)
                    {
                        this.excludeFromWorkspaceFolderToolStripMenuItem.Enabled = false;
                        this.toolStripMenuItemRemoveFolder.Enabled = false;

                    }
                }
                else
                {
                    e.ContextMenuStrip = this.contextMenuStripExcludedFolder;
                }
                return;
            }
            else if (project != null)
            {
                if (!node.IsExcluded)
                {
                    // A disabled project gets only the reload menu. `IsDisabled` is set while the
                    // Preview cell is drawn, when the project file is found missing.
                    if (project.IsDisabled)
                    {
                        e.ContextMenuStrip = this.contextMenuStripReload;
                        return;
                    }
                    e.ContextMenuStrip = this.contextMenuProject;
                    bool b = (this.myTree.SelectedRows.Count > 1);
                    this.saveAsToolStripMenuItem.Enabled = !b;
                    this.toolStripMenuItemAddExistingArchive.Enabled = !b;
                    this.renameWorkspaceMenuItem.Enabled = !b;
                    this.showProjectToolStripMenuItem.Enabled = !b;
                    this.propertiesWorkspaceMenuItem.Enabled = !b;

                    // The counts below cover every selected project, not just the clicked row, so
                    // the menu reflects the whole selection.
                    List<ProjectNode> nodes = GetAllSelectedProjects();

                    int countActiveLocal = 0;
                    int countDisabled = 0;
                    int countChanged = 0;
                    foreach (ProjectNode n in nodes)
                    {
                        if (n.IsPersistent) countActiveLocal++;
                        if (n.IsDisabled) countDisabled++;
                        if (n.ProjectModified) countChanged++;
                    }

                    // Delete is allowed only when no selected project is persistent. Activate
                    // needs at least one non-persistent project, and deactivate needs at least one
                    // persistent one. Example: 4 selected with 1 persistent disables Delete and
                    // enables both Activate and Deactivate.
                    this.deleteWorkspaceMenuItem.Enabled = (countActiveLocal == 0);
                    this.toolStripMenuItemReloadProject.Enabled = countDisabled > 0;
                    this.activateProjectsToolStripMenuItem.Enabled = nodes.Count - countActiveLocal > 0;
                    this.deactivateProjectsToolStripMenuItem.Enabled = countActiveLocal > 0;

                    // The second pair of activate/deactivate items mirrors the state just computed
                    // for the first pair.
                    this.toolStripMenuItemProjectDeactivate.Enabled = deactivateProjectsToolStripMenuItem.Enabled;
                    this.toolStripMenuItemProjectActivate.Enabled = activateProjectsToolStripMenuItem.Enabled;

                    this.saveMenuItem.Enabled = countChanged > 0;
                    this.saveAsToolStripMenuItem.Enabled = !b;
                }
                else
                {
                    e.ContextMenuStrip = this.contextMenuStripExcludedProject;
                }
                return;
            }
            else if (output != null)
            {
                if (!node.IsExcluded)
                {
                    e.ContextMenuStrip = this.contextMenuOutput;
                    bool b = false;
                    if (this.myTree.SelectedRows.Count > 1)
                    {
                        b = true;
                    }
                    this.advancedToolStripMenuItem.Enabled = !b;
                    this.compareToolStripMenuItem.Enabled = !b;
                    // With a current trace, the baseline item names it in its text. Without one,
                    // the item is disabled and gets a generic label.
                    if (TraceLauncher.CurrentTrace != null)
                    {
                        this.compareWithBaseLineToolStripMenuItem.Text = "Compare selected output(s) with baseline (" + TraceLauncher.CurrentTrace.Name + ")...";
                        this.compareWithBaseLineToolStripMenuItem.Enabled = true;
                    }
                    else
                    {
                        this.compareWithBaseLineToolStripMenuItem.Text = "Compare with baseline...";
                        this.compareWithBaseLineToolStripMenuItem.Enabled = false;
                    }
                    this.exportOutputMenuItem.Enabled = !b;
                    this.renameWorkspaceMenuItemOutput.Enabled = !b;
                    this.showProjectOfTraceToolStripMenuItem.Enabled = !b;
                    this.propertiesWorkspaceMenuItemOutput.Enabled = !b;
                    // Archiving is set only for a single selection, and only when the output's
                    // data is not loaded.
                    if (!b)
                    {
                        this.archiveWorkspaceMenuItem.Enabled = !output.IsOutputLoaded;
                    }
                    // Merging needs at least two selected output nodes. Other row kinds in the
                    // selection do not count.
                    if (GetAllSelectedOutputs().Count > 1)
                    {
                        this.mergeOutputsToolStripMenuItem.Enabled = true;
                    }
                    else
                    {
                        this.mergeOutputsToolStripMenuItem.Enabled = false;
                    }
                    // These three items are shown only when trace profiling is enabled on the main
                    // form.
                    this.advancedToolStripMenuItem.Visible = MainForm.Instance.IsTraceProfilingEnabled();
                    this.mergeOutputsToolStripMenuItem.Visible = MainForm.Instance.IsTraceProfilingEnabled();
                    this.showTraceProfileToolStripMenuItem.Visible = MainForm.Instance.IsTraceProfilingEnabled();
                }
                else
                {
                    e.ContextMenuStrip = this.contextMenuStripExcludedOutput;
                }
            }
        }

        /// <summary>
        /// Collects the selected items that are `OutputNode`s, in selection order, and skips every
        /// other kind. The result is empty when no output is selected.
        /// </summary>
        private List<OutputNode> GetAllSelectedOutputs()
        {
            List<OutputNode> l = new List<OutputNode>();
            foreach (object o in this.myTree.SelectedItems)
            {
                if (o is OutputNode)
                {
                    l.Add(o as OutputNode);
                }
            }
            return l;
        }

        /// <summary>
        /// Counts persistent projects among the current selection and writes both counts into the
        /// two menu items' texts through format strings from `StringTable`. Each item is enabled
        /// only when its own count is above zero. Despite the local names, the returned value is
        /// the persistent count. Example: 5 selected with 2 persistent gives the activate text 3
        /// and the deactivate text 2, and the method returns 2.
        /// </summary>
        public int UpdateActivateDeactivateButtons(ToolStripMenuItem activateItem, ToolStripMenuItem deactivateItem)
        {
            List<ProjectNode> tmpRows = GetAllSelectedProjects();
            int countInActive = 0;
            foreach (ProjectNode n in tmpRows)
            {
                if (n.IsPersistent) countInActive++;
            }
            int countActive = tmpRows.Count - countInActive;
            activateItem.Text = string.Format(StringTable.GetString(49452), countActive);
            deactivateItem.Text = string.Format(StringTable.GetString(49499), countInActive);
            deactivateItem.Enabled = countInActive > 0;
            activateItem.Enabled = countActive > 0;
            return countInActive;
        }

        /// <summary>
        /// Supplies a row's children on demand. The comparer takes its direction from the sort
        /// column (-1 descending, 1 otherwise) and its column name from that column's `ToString()`.
        /// </summary>
        private void myTree_GetChildren(object sender, GetChildrenEventArgs e)
        {
            WorkspaceNode node = e.Row.Item as WorkspaceNode;
            NodeSortComparer comparer = new NodeSortComparer { Direction = this.myTree.SortColumn.SortDirection == ListSortDirection.Descending ? -1 : 1, ColumnName = this.myTree.SortColumn.ToString() };
            bool isFilter = false;
            // The filter text is lower-cased and wrapped in asterisks. Example: "Abc" gives
            // "*abc*", which is not empty once the '*' characters are trimmed, so filtering is on.
            // Empty text gives "**", which trims to "", so filtering stays off.
            string wildCard = @"*" + this.toolStripTextBoxInstantFilter.Text.ToLower() + @"*";
            if (!String.IsNullOrEmpty(wildCard.Trim(new char[] {'*'})))
            {
                isFilter = true;
            }

            List<WorkspaceNode> tmp = new List<WorkspaceNode>();
            List<WorkspaceNode> children = new List<WorkspaceNode>();
            // This path builds a new list. It is taken when excluded nodes are hidden, and also
            // whenever a filter is active, so filtering always drops excluded nodes even if Show
            // Excluded is checked.
            if (!this.toolStripButtonShowExcludedFiles.Checked || isFilter)
            {
                if (node != null)
                {
                    //exclude excluded
                    foreach (WorkspaceNode n in node.Children)
                    {
                        WorkspaceNode o = n;
                        if (!o.IsExcluded)
                        {
                            tmp.Add(o);
                        }
                    }
                }
                if (isFilter)
                {
                    GetVisibleNodes(tmp, wildCard, ref children);
                }
                else
                {
                    children = tmp;
                }
                // Only the new list is sorted here, so the node's own `Children` keeps its order
                // on this path.
                children.Sort(comparer);
                e.Children = children;
                return;
            }
            else
            {
                if (node != null)
                {
                    // When excluded nodes are shown and no filter is active, the node's own child
                    // list is sorted in place and handed to the tree directly.
                    node.Children.Sort(comparer);
                    if (node.Children != null)
                    {
                        e.Children = node.Children;
                    }
                }
            }

           
        }

        /// <summary>
        /// Adds each node that matches the wildcard, or every node when the instant-search button
        /// is checked. A node that does not match is still added if any of its descendants matches,
        /// found by recursing into a scratch list. Example: with "*abc*", a folder "Tests" holding
        /// project "abcProj" is added because the recursion finds the project. A matching node is
        /// added without searching its subtree.
        /// </summary>
        private void GetVisibleNodes(List<WorkspaceNode> tmpChildren, string wildCard, ref List<WorkspaceNode> children)
        {
            foreach (WorkspaceNode n in tmpChildren)
            {
                string filterText = GetFilterText(n);
                if (ControlHelper.LikeTest(wildCard, filterText) || toolStripButtonInstantSearch.Checked)
                {
                    children.Add(n);
                    continue;
                }
                if (n.Children != null)
                {
                    List<WorkspaceNode> tmp = new List<WorkspaceNode>();
                    GetVisibleNodes(n.Children, wildCard, ref tmp);
                    if (tmp.Count > 0) children.Add(n);
                }
            }
        }

        /// <summary>
        /// Matching is case-insensitive because both the node name here and the wildcard are
        /// lower-cased.
        /// </summary>
        private string GetFilterText(WorkspaceNode node)
        {
            return node.Name.ToLower();
        }

        private void myTree_GetCellData(object sender, GetCellDataEventArgs e)
        {
            WorkspaceNode node = e.Row.Item as WorkspaceNode;
            OutputNode outputnode = node as OutputNode;
            ProjectNode projectNode = node as ProjectNode;
            string fileName = null;
            switch (e.Column.Name)
            {
                case "TreeLabel":
                    // Rows at level 1 or above are the workspace root. Their label comes from the
                    // workspace file name without extension plus a project count gathered across
                    // all folders, starting from the tree's data source.
                    if (e.Row.Level <= 1)
                    {
                        List<ProjectNode> projects = new List<ProjectNode>();
                        //Anzahl aller projekte in allen ordnern herausfinden
                        RecGetAllProjects((this.myTree.DataSource as WorkspaceNode), ref projects);
                        int iCountProject = projects.Count;
                        string workspaceName = Path.GetFileNameWithoutExtension(this._workspacePath);
                        // While renaming, the label is just the bare name, so the edit box starts
                        // with text the user can change, not the formatted caption.
                        if (!this._isRenaming)
                        {
                            e.CellData.Value = string.Format(StringTable.GetString(49719), workspaceName, iCountProject);
                        }
                        else
                        {
                            e.CellData.Value = workspaceName;
                        }
                        if (node.IsDirty)
                        {
                            e.CellData.Value = e.CellData.Value + "*";
                        }
                    }
                    else
                    {
                        e.CellData.Value = node.Name;
                    }
                    // Archive rows never get an editor. Other rows get the edit box only while a
                    // rename is in progress.
                    if (e.Row.Item is ArchiveNode)
                    {
                        e.CellData.Editor = null;
                    }
                    else if (this._isRenaming)
                    {
                        e.CellData.Editor = this.cellEditorUniversalEditBox;
                    }
                    else
                    {
                        e.CellData.Editor = null;
                    }
                    if (outputnode != null)
                    {
                        // An output whose data is not loaded is drawn in blue. New `Style` objects
                        // built from the current ones are assigned before the color is set, so the
                        // change goes to the new objects.
                        if (!outputnode.IsOutputLoaded)
                        {
                            e.CellData.EvenStyle = new Style(e.CellData.EvenStyle);
                            e.CellData.EvenStyle.ForeColor = Color.Blue;
                            e.CellData.OddStyle = new Style(e.CellData.OddStyle);
                            e.CellData.OddStyle.ForeColor = Color.Blue;
                        }
                        // Building this tooltip may load the output file once. See
                        // `GetOutputToolTip`.
                        e.CellData.ToolTip = GetOutputToolTip(node as OutputNode);

                    }
                    if (node.IsDirty)
                    {
                        e.CellData.EvenStyle = new Style(e.CellData.EvenStyle);
                        e.CellData.OddStyle = new Style(e.CellData.OddStyle);
                    }
                    // A modified project gets a trailing "*", added after any marker already set
                    // above.
                    if (projectNode != null)
                    {
                        if (projectNode.ProjectModified)
                        {
                            e.CellData.Value = e.CellData.Value + "*";
                        }
                    }
                    break;
                case "Preview":
                    // Each node kind gets its own preview image, with an excluded variant.
                    // Persistent folders are also expanded each time this cell is read.
                    if (node as TemporaryFolderNode != null)
                    {
                        if (!node.IsExcluded)
                        {
                            e.CellData.Value = FolderTemp;
                        }
                        else
                        {
                            e.CellData.Value = Excludefolder;
                        }
                    }
                    else if (node as PersistentFolderNode != null)
                    {
                        if (!node.IsExcluded)
                        {
                            e.CellData.Value = FolderPerm;
                        }
                        else
                        {
                            e.CellData.Value = Excludefolder;
                        }
                        e.Row.Expanded = true;
                    }
                    else if (node as OutputNode != null)
                    {
                        if (!node.IsExcluded && !node.IsDragging)
                        {
                            e.CellData.Value = Output;
                        }
                        // A missing output file overrides the normal icon and sets `IsDisabled` on
                        // the node. Later, an excluded output gets the disabled icon whatever the
                        // file state. Example: an excluded output whose file is missing ends with
                        // `OutputDisabled` but keeps the missing-file tooltip.
                        if (!File.Exists(node.FullPath))
                        {
                            e.CellData.Value = OutputWarning;
                            e.CellData.ToolTip = StringTable.GetString(49780) + node.FullPath + StringTable.GetString(12745);
                            node.IsDisabled = true;
                        }
                        else
                        {
                            node.IsDisabled = false;
                        }
                        if (node.IsExcluded)
                        {
                            e.CellData.Value = OutputDisabled;
                        }
                    }
                    else if (node as ProjectNode != null)
                    {
                        ProjectNode pNode = node as ProjectNode;
                        // Persistent projects always show the active icon and skip the
                        // file-existence check, so their `IsDisabled` is not changed here.
                        if (pNode.IsPersistent)
                        {
                            e.CellData.Value = ProjectActive;
                        }
                        else
                        {
                            if (!node.IsExcluded && !node.IsDragging)
                            {
                                e.CellData.Value = Project;
                            }
                            else
                            {
                                e.CellData.Value = ProjectExclude;
                            }
                            // The existence check writes `IsDisabled`, which the context-menu
                            // handler reads to offer the reload menu.
                            if (!File.Exists(pNode.FullPath))
                            {
                                e.CellData.Value = ProjectWarning;
                                e.CellData.ToolTip = StringTable.GetString(49780) + node.FullPath + StringTable.GetString(12745);
                                pNode.IsDisabled = true;
                            }
                            else
                            {
                                pNode.IsDisabled = false;
                            }
                            if (node.IsExcluded)
                            {
                                e.CellData.Value = ProjectExclude;
                            }
                        }
                    }
                    else if (e.Row.Level <= 1)
                    {
                        e.CellData.Value = Solution;
                    }
                    else if (!node.IsExcluded && !node.IsDragging)
                    {
                        e.CellData.Value = Folder;
                    }
                    else
                    {
                        e.CellData.Value = Excludefolder;
                    }
                    // The cell shows only the preview image, with no text and no border.
                    e.CellData.ShowText = false;
                    e.CellData.ShowPreview = true;
                    e.CellData.DrawPreviewBorder = false;
                    break;
                case "Size (Byte)":
                    // The root row reports the workspace file's size. An output reports the size
                    // of the file at its path plus "_output/output.cdcl", and a project reports
                    // its own file. The value stays unset if the file does not exist.
                    if (e.Row.Level <= 1)
                    {
                        fileName = _workspacePath;
                    }
                    else
                    {
                        if (outputnode != null)
                        {
                            fileName = outputnode.FullPath + "_output/output.cdcl";
                        }
                        else if (projectNode != null)
                        {
                            fileName = projectNode.FullPath;
                        }
                    }
                    if (fileName != null && File.Exists(fileName))
                    {
                        FileInfo info = new FileInfo(fileName);
                        e.CellData.Value = info.Length;
                        // "N0" formats the byte count with group separators and no decimals.
                        e.CellData.Format = "N0";
                    }
                    break;
                case "Date":
                    if (e.Row.Level <= 1)
                    {
                        fileName = _workspacePath;
                    }
                    else
                    {
                        if (outputnode != null)
                        {
                            fileName = outputnode.FullPath;
                        }
                        else if (projectNode != null)
                        {
                            fileName = projectNode.FullPath;
                        }

                    }
                    // The Date column reads the last write time from `FileInfo` for the chosen
                    // path, using the same root/output/project choice as the size column.
                    if (fileName != null)
                    {
                        FileInfo info = new FileInfo(fileName);
                        e.CellData.Value = info.LastWriteTime;
                    }
                    break;
                case "FullPath":
                    if (e.Row.Level <= 1)
                    {
                        fileName = _workspacePath;
                    }
                    else
                    {
                        if (outputnode != null)
                        {
                            fileName = outputnode.FullPath;
                        }
                        else if (projectNode != null)
                        {
                            fileName = projectNode.FullPath;

                        }
                    }
                    // Folder rows below the root leave `fileName` null, so their FullPath cell is
                    // null.
                    e.CellData.Value = fileName;
                    break;
                // The "FileDirName" and "Hex" columns show the node's `TotalFileSize` and
                // `LatestWriteTime`.
                case "FileDirName":
                    e.CellData.Value = node.TotalFileSize;
                    e.CellData.Format = "N0";
                    break;
                case "Hex":
                    e.CellData.Value = node.LatestWriteTime;
                    break;
            }
            // Root rows are expanded on every cell request, so the top level always stays open.
            if (e.Row.Level <= 1)
            {
                e.Row.Expanded = true;
            }
        }

        /// <summary>
        /// Builds the output row's tooltip from `StringTable` pieces plus the name, process name
        /// and arguments.
        /// </summary>
        private string GetOutputToolTip(OutputNode output)
        {
            try
            {
                // The process name and arguments are read from the output file only once, while
                // `ProcessName` is null, and then kept on the node for later tooltips. Disabled
                // outputs, whose file was found missing, are not loaded.
                if (output.ProcessName == null)
                {
                    if (!output.IsDisabled)
                    {
                        TraceOutput archive = OutputConverter.LoadOutput(output.FullPath);
                        // Only the first target computer and its first target process are used.
                        string arg = archive.Project.TargetComputer[0].TargetProcess[0].StartCommand.Arguments;
                        output.ProcessName = archive.Project.TargetComputer[0].TargetProcess[0].Name;
                        output.AgentProcessArgument = arg;
                    }
                }
                string argumentString = output.AgentProcessArgument;
                if (argumentString != null)
                {
                    // Spaces are inserted for readability. Example: "a;b/c" becomes "a; b /c".
                    argumentString = argumentString.Replace(";", "; ");
                    argumentString = argumentString.Replace("/", " /");
                }
                return StringTable.GetString(49861) + output.Name + StringTable.GetString(49908) + output.ProcessName + StringTable.GetString(49913) + argumentString;
            }
            catch
            {
                return String.Empty;
            }

        }           
	}
}
