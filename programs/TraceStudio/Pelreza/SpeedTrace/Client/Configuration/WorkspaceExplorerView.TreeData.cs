/*
 * The partial class supplies the workspace tree's callbacks: a context menu per clicked node kind
 * with its items enabled from the current selection, each row's children after exclusion, wildcard
 * filtering and sorting, and each cell's value, icon, style and tooltip per column. GetChildren
 * gathers a node's children, passes them through the recursive GetVisibleNodes when a filter is
 * typed, and sorts them with NodeSortComparer. GetCellData checks files on disk and sets
 * IsDisabled on output and project nodes whose file is missing, a flag the context-menu handler
 * later reads. The output tooltip loads the project once and caches the process name and command
 * on the node.
 */
using Infralution.Controls.VirtualTree;
using Pelreza.Controls.TreeListEditor;
using Pelreza.SpeedTrace.Communication.Remoting;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using WeifenLuo.WinFormsUI.Docking;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using App;


namespace Pelreza.SpeedTrace.Client.Configuration
{
	public partial class WorkspaceExplorerView : DockContent, ISTPRoom2
	{
		#region Helper Methods


		/// <summary>
		/// Checks run in a fixed order: placeholder, hidden item, project, then output. An item of
		/// any other kind leaves e.ContextMenuStrip unset. When GetTypes reports more than one
		/// entry for the selected rows, the common menu is used whatever row was clicked.
		/// </summary>
		private void myTree_GetContextMenuStrip(object sender, GetContextMenuStripEventArgs e)
		{
			Row row = e.Row as Row;
			if (row == null)
				return;

			WorkspaceItem docNodeContainer = row.Item as WorkspaceItem;

			ProjectNode rootNode = docNodeContainer as ProjectNode;
			HiddenWorkspaceItem isNodeContainer = docNodeContainer as HiddenWorkspaceItem;
			PlaceholderNode fNode = docNodeContainer as PlaceholderNode;
			ArchiveNode outputNode = docNodeContainer as ArchiveNode;

			var ars = GetTypes(myTree.SelectedRows.GetRows());
			if (ars.Count > 1)
			{
				e.ContextMenuStrip = this.contextMenuStripCommon;
				return;
			}

			if (fNode != null)
			{
				// Placeholders other than persistent folders get no menu.
				if (!(docNodeContainer is PersistentFolderNode))
					return;
				
				e.ContextMenuStrip = contextMenuStripArchivePeristentFolder;
			}
			else if (isNodeContainer != null)
			{
				if (!docNodeContainer.IsExcluded)
				{
					e.ContextMenuStrip = this.contextMenuStripIncludedFolder;
					bool isMultiFolder = myTree.SelectedRows.Count > 1;
					addNewToolStripMenuItem.Enabled = !isMultiFolder;
					toolStripMenuItemAddExistingProject.Enabled = !isMultiFolder;
					toolStripMenuItemFolderAddExistingArchive.Enabled = !isMultiFolder;
					toolStripMenuItemPaste.Enabled = !isMultiFolder;
					toolStripMenuItemRenameFolder.Enabled = !isMultiFolder;
					// This call also relabels and enables the activate and deactivate items. A
					// folder can be removed only when none of the selected projects is active.
					int activeCount = UpdateActivateDeactivateButtons(activateProjectsToolStripMenuItem, deactivateProjectsToolStripMenuItem);
					toolStripMenuItemRemoveFolder.Enabled = activeCount == 0;
					// GetCellData also treats rows at level 1 or lower as the workspace root. Such
					// folders can be neither excluded nor removed.
					if (row.Level <= 1)
					{
						excludeFromWorkspaceFolderToolStripMenuItem.Enabled = false;
						toolStripMenuItemRemoveFolder.Enabled = false;
					}
				}
				else
					e.ContextMenuStrip = this.contextMenuStripExcludedFolder;
			}
			else if (rootNode != null)
			{
				if (!docNodeContainer.IsExcluded)
				{
					// IsDisabled is set by GetCellData when the project file is missing, so only a
					// reload is offered.
					if (rootNode.IsDisabled)
					{
						e.ContextMenuStrip = this.contextMenuStripReload;
						return;
					}
					e.ContextMenuStrip = this.contextMenuProject;
					bool isMultiProject = myTree.SelectedRows.Count > 1;
					saveAsToolStripMenuItem.Enabled = !isMultiProject;
					toolStripMenuItemAddExistingArchive.Enabled = !isMultiProject;
					renameWorkspaceMenuItem.Enabled = !isMultiProject;
					showProjectToolStripMenuItem.Enabled = !isMultiProject;
					propertiesWorkspaceMenuItem.Enabled = !isMultiProject;
					

					// Counts over the whole selection drive the menu. For example, 3 selected
					// projects with 1 active disables delete, enables activate (2 inactive) and
					// enables deactivate.
					List<ProjectNode> aiList = GetAllSelectedProjects();
					int activeCountCount = 0;
					int disabledCount = 0;
					int modifiedCount = 0;
					foreach (ProjectNode ai in aiList)
					{
						if (ai.isActiveProject)
							activeCountCount++;
						if (ai.IsDisabled)
							disabledCount++;
						if (ai.ProjectModified)
							modifiedCount++;


					}
					deleteWorkspaceMenuItem.Enabled = (activeCountCount == 0);
					toolStripMenuItemReloadProject.Enabled = disabledCount > 0;
					activateProjectsToolStripMenuItem.Enabled = (aiList.Count - activeCountCount) > 0;
					deactivateProjectsToolStripMenuItem.Enabled = activeCountCount > 0;
					toolStripMenuItemProjectDeactivate.Enabled = deactivateProjectsToolStripMenuItem.Enabled;
					toolStripMenuItemProjectActivate.Enabled = activateProjectsToolStripMenuItem.Enabled;

					saveMenuItem.Enabled = modifiedCount > 0;
					saveAsToolStripMenuItem.Enabled = !isMultiProject;
				}
				else
					e.ContextMenuStrip = this.contextMenuStripExcludedProject;
			}
			else if (outputNode != null)
			{

				bool NormalMenu = false;
				bool NormalSubMenu = false;
				bool NormalMergeMenu = false;
				bool ToolStripButtonProfile = false;
				if (!docNodeContainer.IsExcluded)
				{
					// For ".data" outputs the advanced and merge items are hidden and the profile
					// button is disabled. Other outputs show advanced and merge to developers
					// only. NormalSubMenu is false in both branches, so the trace-profile item is
					// hidden either way.
					string AssemblyType = TraceLauncher.ResolveExtension(outputNode);
					if (AssemblyType == ".data")
					{
						NormalMenu = false;
						NormalSubMenu = false;
						NormalMergeMenu = false;
						ToolStripButtonProfile = false;
					}
					else
					{
						NormalMenu = true;
						NormalSubMenu = false;
						NormalMergeMenu = true;
						ToolStripButtonProfile = true;
					}

					e.ContextMenuStrip = this.contextMenuOutput;
					bool isMultiOutput = false;
					if (myTree.SelectedRows.Count > 1)
					{
						isMultiOutput = true;
					}

					// Using &= means this line can only switch the item off; it keeps whatever
					// disabled state the item already had.
					advancedToolStripMenuItem.Enabled &= !isMultiOutput;
					compareToolStripMenuItem.Enabled = !isMultiOutput;
					if (TraceLauncher.CurrentTrace != null)
					{
						compareWithBaseLineToolStripMenuItem.Text = "Baseline : " + TraceLauncher.CurrentTrace.Name + ")";
						compareWithBaseLineToolStripMenuItem.Enabled = true;
					}
					else
					{
						compareWithBaseLineToolStripMenuItem.Text = "Baseline : (Not Set)";
						compareWithBaseLineToolStripMenuItem.Enabled = false;
					}
					exportOutputMenuItem.Enabled = !isMultiOutput;
					renameWorkspaceMenuItemOutput.Enabled = !isMultiOutput;
					showProjectOfTraceToolStripMenuItem.Enabled = !isMultiOutput;
					propertiesWorkspaceMenuItemOutput.Enabled = !isMultiOutput;
					if (!isMultiOutput)
					{
						// Archiving is offered only for a single output that is not archived yet.
						archiveWorkspaceMenuItem.Enabled = !outputNode.optIsArchive;
					}


					// Merging is enabled only when at least two outputs are selected.
					List<ArchiveNode> oItemList = GetAllSelectedOutputs();
					if (oItemList.Count > 1)
					{
						mergeOutputsToolStripMenuItem.Enabled = true;
					}
					else
					{
						mergeOutputsToolStripMenuItem.Enabled = false;
					}
					bool isDeveloper = MainForm.Instance.IsDeveloper();
					advancedToolStripMenuItem.Visible = NormalMenu && isDeveloper;
					mergeOutputsToolStripMenuItem.Visible = NormalMergeMenu && isDeveloper;
					showTraceProfileToolStripMenuItem.Visible = NormalSubMenu && isDeveloper;
					toolStripButtonShowTraceProfile.Enabled = ToolStripButtonProfile;
				}
				else
					e.ContextMenuStrip = this.contextMenuStripExcludedOutput;
			}

		}

		/// <summary>
		/// Keeps the ArchiveNode entries of SelectedItems in selection order. The list is empty
		/// when none are selected.
		/// </summary>
		private List<ArchiveNode> GetAllSelectedOutputs()
		{
			List<ArchiveNode> oaoNodeList = new List<ArchiveNode>();
			foreach (object cobj in myTree.SelectedItems)
			{
				if (cobj is ArchiveNode)
				{
					oaoNodeList.Add(cobj as ArchiveNode);
				}
			}
			return oaoNodeList;
		}

		/// <summary>
		/// Counts the active projects in the selection and puts both counts into the menu labels.
		/// For example, 2 inactive and 1 active give an activate label formatted with 2 and a
		/// deactivate label formatted with 1. Returns the active count so callers can gate removal
		/// on it.
		/// </summary>
		public int UpdateActivateDeactivateButtons(ToolStripMenuItem activateItem, ToolStripMenuItem deactivateItem)
		{
			List<ProjectNode> aiList = GetAllSelectedProjects();
			int activeCount = 0;
			foreach (ProjectNode ai in aiList)
			{
				if (ai.isActiveProject)
					activeCount++;

			}
			int inactiveProjCount = aiList.Count - activeCount;
			activateItem.Text = string.Format(Translation.MenuCommand_ActivateProject, inactiveProjCount);
			deactivateItem.Text = string.Format(Translation.MenuCommand_DeactivateProject, activeCount);
			deactivateItem.Enabled = activeCount > 0;
			activateItem.Enabled = (inactiveProjCount > 0);
			return activeCount;
		}

		#endregion

		#region Tree data

		private void myTree_GetChildren(object sender, GetChildrenEventArgs e)
		{
			
			WorkspaceItem docNodeContainer = e.Row.Item as WorkspaceItem;

			NodeSortComparer rowSorter = new NodeSortComparer();
			// NodeSortComparer receives 1 for ascending or -1 for descending, plus the sort
			// column's name.
			rowSorter.SortDirection = myTree.SortColumn.SortDirection == ListSortDirection.Ascending ? 1 : -1;
			var _sortedColumn = myTree.SortColumn;
			rowSorter.SortColumn = _sortedColumn.ToString();

			bool hasFiltering = false;
			// The filter is lowercased and wrapped for a wildcard match, so "CPU" becomes "*cpu*".
			// An empty box gives "**", which trims to empty and turns filtering off.
			string text = "*" + toolStripTextBoxInstantFilter.Text.ToLower() + "*";
			if (!string.IsNullOrEmpty(text.Trim('*')))
				hasFiltering = true;
			List<WorkspaceItem> newChildren = new List<WorkspaceItem>();
			List<WorkspaceItem> children = new List<WorkspaceItem>();

			// When excluded items are hidden or a filter is active, excluded children are dropped
			// into a fresh list, so the node's stored list is not reordered. A filter therefore
			// hides excluded items even while the show-excluded button is checked.
			if (!this.toolStripButtonShowExcludedFiles.Checked || hasFiltering)
			{
				if (docNodeContainer != null)
				{
					foreach (WorkspaceItem node in docNodeContainer.Children)
					{
						if (node.IsExcluded == false)
						{
							children.Add(node);
						}
					}
				}
				if (hasFiltering)
					GetVisibleNodes(children, text, ref newChildren);
				else
					newChildren = children;
				newChildren.Sort(rowSorter);
				e.Children = newChildren;
			}
			else
			{
				if (docNodeContainer != null)
				{
					// Here the node's own Children list is sorted in place and handed to the tree,
					// so its stored order changes.
					docNodeContainer.Children.Sort(rowSorter);
					if (docNodeContainer.Children != null)
						e.Children = docNodeContainer.Children;
				}

			}

		}


		/// <summary>
		/// A node is kept when its lowercase name matches the wildcard, or when the instant-search
		/// button is checked, which keeps every node. Otherwise it is kept when any descendant
		/// matches, searching every descendant including excluded ones. For example, "*cpu*" keeps
		/// a folder "Runs" that holds "cpu-test". Descendants are filtered again when the tree asks
		/// for that node's children.
		/// </summary>
		private void GetVisibleNodes(List<WorkspaceItem> tmpChildren, string wildCard, ref List<WorkspaceItem> children)
		{
			foreach (WorkspaceItem oNode in tmpChildren)
			{
				string word = GetFilterText(oNode);
				if (PathHelper.IsMatch(wildCard, word) || toolStripButtonInstantSearch.Checked)
				{
					children.Add(oNode);
					continue;
				}
				else if (oNode.Children != null)
				{
					List<WorkspaceItem> vNode = new List<WorkspaceItem>();
					GetVisibleNodes(oNode.Children, wildCard, ref vNode);
					if (vNode.Count > 0)
						children.Add(oNode);
				}
			}

		}

		private string GetFilterText(WorkspaceItem node)
		{
			return node.Name.ToLower();
		}

		/// <summary>
		/// Columns are chosen by name, and a name with no case fills nothing. Top-level rows are
		/// forced open after every cell request.
		/// </summary>
		private void myTree_GetCellData(object sender, GetCellDataEventArgs e)
		{
			WorkspaceItem docNode = e.Row.Item as WorkspaceItem;
			ArchiveNode outputNode = docNode as ArchiveNode;
			ProjectNode rootNode = docNode as ProjectNode;
			string filePath = null;
			switch (e.Column.Name)
			{
				case "ColumnDateModified":
					// Top rows show the workspace file name and a project count, found by scanning
					// the whole tree on every request. While renaming, only the bare name is shown
					// so the editor starts from it.
					if (e.Row.Level <= 1)
					{
						List<ProjectNode> aiList = new List<ProjectNode>();
						RecGetAllProjects(myTree.DataSource as WorkspaceItem, ref aiList);
						int projectCount = aiList.Count;
						string workingProjectName = Path.GetFileNameWithoutExtension(_workspacePath);
						if (!_isRenaming)
							e.CellData.Value = string.Format(Translation.Studio_WorkspaceRoot, workingProjectName, projectCount);
						else
							e.CellData.Value = workingProjectName;
						if (docNode.IsModified)
							e.CellData.Value = e.CellData.Value + "*";

					}
					else
						e.CellData.Value = docNode.Name;

					// Cells are editable only while renaming, and placeholders never are.
					if (e.Row.Item is PlaceholderNode)
						e.CellData.Editor = null;
					else if (_isRenaming == true)
						e.CellData.Editor = cellEditorUniversalEditBox;
					else
						e.CellData.Editor = null;
					if (outputNode != null)
					{
						if (!outputNode.optIsArchive)
						{
							// The styles are copied before being recoloured, so outputs that are
							// not archived turn blue without changing the style other rows use.
							e.CellData.EvenStyle = new Infralution.Controls.Style(e.CellData.EvenStyle);
							e.CellData.EvenStyle.ForeColor = System.Drawing.Color.Blue;
							e.CellData.OddStyle = new Infralution.Controls.Style(e.CellData.OddStyle);
							e.CellData.OddStyle.ForeColor = System.Drawing.Color.Blue;
						}
						e.CellData.ToolTip = GetOutputToolTip(docNode as ArchiveNode);
					}
					if (docNode.IsModified)
					{
						e.CellData.EvenStyle = new Infralution.Controls.Style(e.CellData.EvenStyle);
						e.CellData.OddStyle = new Infralution.Controls.Style(e.CellData.OddStyle);
					}
					if (rootNode != null && rootNode.ProjectModified)
						e.CellData.Value = e.CellData.Value + "*";
					break;
				// The icon column picks an image by node kind and state. ShowText is turned off
				// below so only the image is drawn.
				case "ColumnArchiveResource":
					if (docNode is TempFolderNode)
					{
						if (!docNode.IsExcluded)
							e.CellData.Value = FolderTemp;
						else
							e.CellData.Value = Excludefolder;
					}
					else if (docNode is PersistentFolderNode)
					{
						if (!docNode.IsExcluded)
							e.CellData.Value = FolderPerm;
						else
							e.CellData.Value = Excludefolder;
						e.Row.Expanded = true;
					}
					else if (docNode is ArchiveNode)
					{
						if (!docNode.IsExcluded)
						{
							if (!docNode.IsDragging)
								e.CellData.Value = Output;
						}
						// A missing file replaces the icon with a warning and marks the node
						// disabled, which the context menu and tooltip later read. An excluded
						// output then overrides the warning icon.
						if (!(File.Exists(docNode.FullPath)))
						{
							e.CellData.Value = OutputWarning;
							e.CellData.ToolTip = "Target File  " + docNode.FullPath + "  cannot be found.";
							docNode.IsDisabled = true;
						}
						else
							docNode.IsDisabled = false;

						if (docNode.IsExcluded)
						{
							e.CellData.Value = OutputDisabled;
						}
					}
					else if (docNode is ProjectNode)
					{
						ProjectNode project = docNode as ProjectNode;
						// Active projects skip the file check, so their IsDisabled flag is not
						// refreshed here.
						if (project.isActiveProject)
							e.CellData.Value = ProjectActive;
						else
						{
							if (!docNode.IsExcluded && !docNode.IsDragging)
								e.CellData.Value = GetProjectIcon(project);
							else
								e.CellData.Value = ProjectExclude;
							if (!(File.Exists(project.FullPath)))
							{
								e.CellData.Value = ProjectWarning;
								e.CellData.ToolTip = "Target File  " + docNode.FullPath + "  cannot be found.";
								project.IsDisabled = true;
							}
							else
								project.IsDisabled = false;
							if (docNode.IsExcluded)
							{
								e.CellData.Value = ProjectExclude;
							}
						}
					}
					else
						if (e.Row.Level <= 1)
					{
						e.CellData.Value = Solution;
					}
						else
						{
							if (!docNode.IsExcluded && !docNode.IsDragging)
								e.CellData.Value = Folder;
							else
								e.CellData.Value = Excludefolder;
						}
					e.CellData.ShowText = false;
					e.CellData.ShowPreview = true;
					e.CellData.DrawPreviewBorder = false;
					break;
				case "ColumnFileSize":
					// An output's size is read from its path with "Archive" appended. A missing
					// file leaves the cell empty. "N0" adds group separators, so 1234567 shows as
					// "1,234,567" in an English culture.
					if (e.Row.Level <= 1)
						filePath = _workspacePath;
					else if (outputNode != null)
						filePath = outputNode.FullPath + "Archive";
					else if (rootNode != null)
						filePath = rootNode.FullPath;

					if (filePath == null || !File.Exists(filePath))
						break;

					FileInfo fi = new FileInfo(filePath);
					e.CellData.Value = fi.Length;
					e.CellData.Format = "N0";
					break;
				case "ColumnDate":

					if (e.Row.Level <= 1)
						filePath = _workspacePath;
					else if (outputNode != null)
						filePath = outputNode.FullPath;
					else if (rootNode != null)
						filePath = rootNode.FullPath;

					// Unlike the size column, only a null path is skipped here; the file's
					// existence is not checked.
					if (filePath == null) break;
					FileInfo fileInfo = new FileInfo(filePath);
					e.CellData.Value = fileInfo.LastWriteTime;
					break;
				case "ColumnPath":
					if (e.Row.Level <= 1)
						filePath = _workspacePath;
					else if (outputNode != null)
						filePath = outputNode.FullPath;
					else if (rootNode != null)
						filePath = rootNode.FullPath;
					e.CellData.Value = filePath;

					break;
				case "ColumnResponds":
					// This column shows the node's TotalSize, and ColumnCommand below shows
					// LatestWriteTime.
					e.CellData.Value = docNode.TotalSize;
					e.CellData.Format = "N0";
					break;
				case "ColumnCommand":
					e.CellData.Value = docNode.LatestWriteTime;
					break;

				default:
					break;
			}
			if (e.Row.Level <= 1)
				e.Row.Expanded = true;
		}

		/// <summary>
		/// Returns output nodes's tooltip.
		/// </summary>
		private string GetOutputToolTip(ArchiveNode archiveNode)
		{
			// The process name and command are cached on the node after the first successful load,
			// so the project is read once per node, and disabled nodes are never loaded. Any
			// exception, such as an empty target list or an unreadable file, gives an empty
			// tooltip.
			try
			{
				if (archiveNode.tooltTipOutputMonitoredProcessName == null)
				{
					if (!archiveNode.IsDisabled)
					{
						Project project = GetProject(archiveNode);
						string startCommand = project.TargetComputer[0].TargetProcess[0].StartCommand.Arguments;
						archiveNode.tooltTipOutputMonitoredProcessName = project.TargetComputer[0].TargetProcess[0].Name;
						archiveNode.tooltTipOutputMonitoredProcessCommand = startCommand;
					}
				}
				string cmd = archiveNode.tooltTipOutputMonitoredProcessCommand;
				// Pipes and angle brackets become spaces, so "a|b>c" shows as "a b c". A null
				// command stays null.
				cmd = cmd?.Replace("|", " ")?.Replace(">", " ");
				return "Name: " + archiveNode.Name + "\nMonitored process is: " + archiveNode.tooltTipOutputMonitoredProcessName + "\nWith the command: " + cmd;
			}
			catch
			{
				return "";
			}
		}

		private Project GetProject(ArchiveNode archiveNode)
		{
			// The extension is compared in lowercase, so ".DATA" also goes to
			// ProjectArchiveReader. Every other extension is loaded through OutputConverter, and
			// the project is taken from the loaded output.
			if (Path.GetExtension(archiveNode.FullPath).ToLower() == ".data")
			{
				ProjectArchiveReader property = new ProjectArchiveReader(archiveNode.FullPath);
				return property.BuildTraceProject();
			}

			TraceOutput traceOutput = OutputConverter.LoadOutput(archiveNode.FullPath);
			return traceOutput.Project;
		}

		#endregion
	}
}
