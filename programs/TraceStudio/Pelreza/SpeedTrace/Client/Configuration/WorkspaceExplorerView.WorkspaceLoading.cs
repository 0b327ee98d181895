using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.Client.Configuration.Views;
using Pelreza.SpeedTrace.Communication;
using Pelreza.SpeedTrace.Communication.Remoting;
using Pelreza.SpeedTrace.Migration;
using App;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Soap;
using System.Runtime.Remoting;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTrace.Client.Configuration
{
	public partial class WorkspaceExplorerView : WeifenLuo.WinFormsUI.Docking.DockContent, ISTPRoom2, ISTPRoom
	{
		#region Eventhandlers
		private void myTree_SetCellValue(object sender, Infralution.Controls.VirtualTree.SetCellValueEventArgs e)
		{
			try
			{
				WorkspaceItem parent = e.Row.Item as WorkspaceItem;
				HiddenWorkspaceItem folder = parent as HiddenWorkspaceItem;
				ArchiveNode createdArchive = parent as ArchiveNode;
				ProjectNode prj = parent as ProjectNode;

				// The value is stripped of any trailing '*' marks and surrounding quotes before
				// validation, so "Name*" and "\"Name\"" are checked as "Name".
				string value = e.NewValue.ToString().TrimEnd(new char[] { '*' }).Trim(new char[] { '"' });
				string oldValue = e.OldValue.ToString().TrimEnd(new char[] { '*' }).Trim(new char[] { '"' });
				// Empty names and "." or ".." are rejected along with invalid file-name
				// characters, because each would resolve to a directory rather than a file once
				// combined with the parent path.
				if (value.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || string.IsNullOrEmpty(value) || value == "." || value == "..")
				{
					// refuse this value
					string text = "\n This name is invalid. Remember that not the complete path name can be longer than Windows MAX_PATH. ";
					MessageBox.Show(this, text, "Invalid Folder Name",
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				// validate and transform the values
				if (folder != null)							// the parent is a folder
				{
					// Keep the .stw extension for the Workspace
					if (e.Row.Level == 1) // WorkspaceRoot is on level 0, the real tree root at level 1
					{
						// Any ".stw" the user typed is removed before one is appended, so "A.stw"
						// and "A" both become "A.stw"; an ".stw" in the middle of the name is
						// removed too, so "A.stw.x" becomes "A.x.stw".
						value = value.Replace(".stw", "");
						value = value + ".stw";

						string extractPath = Path.GetDirectoryName(_workspacePath);
						string fileName = value;
						string fullname = Path.Combine(extractPath, fileName);
						// An existing file with the target name refuses the rename before
						// File.Move is attempted, because File.Move fails rather than overwrite.
						if (File.Exists(fullname))
						{
							OnRenamingError(e, fileName);
							e.Cancel = true;
							return;
						}
						else
						{
							try
							{
								// The workspace file is moved on disk before the tree item is
								// renamed, and _workspacePath only changes once the move has
								// succeeded, so a failed move leaves the path pointing at the file
								// that still exists.
								File.Move(_workspacePath, fullname);
								_workspacePath = fullname;
								// if rename was successfull
							} catch
							{
								// file is still open
								OnRenamingError(e, fileName);
								return;
							}
						}
					}
				}
				if (prj != null || createdArchive != null)
				{
					if (prj != null)
					{
						// The old extension is forced back onto the new project name, so typing
						// "B" for "A.sta" gives "B.sta".
						value = GetCleanProjectName(value, oldValue);
					}
					if (createdArchive != null)
					{
						// Both package extensions are stripped and then the old item's extension
						// is appended, so the kind of archive cannot be changed by renaming it.
						value = GetCleanArchiveName(value, oldValue);
					}

					// check if file exists with new name
					string extractPath = Path.GetDirectoryName(parent.FullPath);
					string fileName = value;
					// GetDirectoryName returns null for a root path; the on-disk duplicate check
					// is then skipped and only the sibling check below applies.
					if (extractPath != null)
					{
						string fullname = Path.Combine(extractPath, fileName);
						if (File.Exists(fullname))
						{
							OnRenamingError(e, fileName);
							return;
						}
					}
				}
				string element = value;
				// update the value
				if (parent == null)
				{
					return;
				}
				// A sibling with the same name refuses the edit even when no file exists on disk,
				// keeping names unique within one parent.
				if (parent.Parent.HasChildNamed(element))
				{
					// refuse this value
					var s = $"\n An item with name: {element} already exists. " +
							"\n The name will not be changed";
					MessageBox.Show(this, s, "Invalid Folder Name",
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					e.Cancel = true;
					// The edit is completed and then reopened on the same row so the user can
					// correct the name without starting the edit again.
					myTree.CompleteEdit();
					myTree.EditFirstCellInFocusRow(); // leave in edit mode if name cell is not valid
					return;
				}
				parent.Name = element;																	// update the name here
				if (prj != null)
				{
					if (prj.TraceProject != null)
					{
						// The trace project keeps the same name as its tree node, so both stay in
						// step after a rename.
						prj.TraceProject.Name = parent.Name;												// Update project Name
					}

					// Update the view
					if (TraceDocuments.IsDocumentOpen(prj))
					{
						// An open document tab shows the project name, so its caption and tab text
						// are updated to the new value.
						DockContent view = (DockContent)TraceDocuments.GetDocument(prj);
						view.Text = view.TabText = value;
					}
				}
			}
			catch (ArgumentException)
			{
				// ArgumentException from the Path calls is reported as an invalid name, for
				// example a path that is too long.
				string text = "\n This name is invalid. Remember that not the complete path name can be longer than Windows MAX_PATH. ";
				MessageBox.Show(this, text, "Invalid Folder Name",
						 MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				// CompleteEdit always runs, including after the early returns, so the tree never
				// stays stuck in edit mode.
				myTree.CompleteEdit();
			}
		}
		#endregion Eventhandlers

		#region UI operations
		/// <summary>Helper method when renaming an archive with a value that ends with ".pj" or ".sci"</summary>
		/// <param name="cleanValue">The raw value updated by the user.</param>
		/// <param name="oldValue">The old value, prior to updating.</param>
		/// <returns>The value filtered for action when the extension is ".pj" or ".sci".</returns>
		private static string GetCleanArchiveName(string cleanValue, string oldValue)
		{
			string expectedExtension = Path.GetExtension(oldValue);
			cleanValue = cleanValue.Replace(ResultPackage.DefaultExtensionForArchivePackage, "").Replace(ResultPackage.DefaultExtensionForUnzipPackage, "");
			cleanValue += expectedExtension;
			return cleanValue;
		}

		/// <summary>Helper method when renaming a project with a value that ends with ".sta"</summary>
		/// <param name="cleanValue">The raw value updated by the user.</param>
		/// <param name="oldValue">The old value, prior to updating.</param>
		/// <returns>The value filtered for action when the extension is ".sta".</returns>
		private static string GetCleanProjectName(string cleanValue, string oldValue)
		{
			string expectedExtension = Path.GetExtension(oldValue);
			cleanValue = cleanValue.Replace(expectedExtension, "");
			cleanValue += expectedExtension;
			return cleanValue;
		}

		// this is the method that was called on a rename event
		private void OnRenamingError(Infralution.Controls.VirtualTree.SetCellValueEventArgs e, string fileName)
		{
			string text = "\n A file or directory with this '" + fileName + "' name already exists. " +
				"\n The name will not be changed";
			MessageBox.Show(this, text, "Invalid Folder Name",
				 MessageBoxButtons.OK, MessageBoxIcon.Error);
			e.Cancel = true;
			myTree.CompleteEdit();
			myTree.EditFirstCellInFocusRow();
		}

		/// <summary>
		/// Returns the path actually loaded, which may differ from the argument when the directory
		/// cannot be created, or null on any failure.
		/// </summary>
		public String LoadWorkspace(String fullPath, bool createWorkspace, bool updateUi, bool createProjectIfNeeded)
		{
			try
			{
				// A missing path gets a time-stamped name, for example "Trace240101_120000.stw" in
				// the project directory.
				if (fullPath == null)
				{
					string protname = "Trace" + DateTime.Now.ToString("yyMMdd_HHmmss");

					fullPath = Path.Combine(SpeedTraceConfiguration.ProjectDir, protname + ".stw");
				}

				String dir = Path.GetDirectoryName(fullPath);

				// If the directory cannot be created, the same file name is loaded from the
				// configured project directory instead.
				if (!Directory.Exists(dir))
				{
					try
					{
						DirectoryInfo directory = Directory.CreateDirectory(dir);
					}
					catch
					{
						/*
							you have to signalise somehow that the originally registered dir has
							either been deleted or something other
						*/

						// overwrite dir
						dir = SpeedTraceConfiguration.ProjectDir;

						// recreate fullpath
						fullPath = Path.Combine(dir, Path.GetFileName(fullPath));
					}
				}

				// convert workspace to save it to disk
				if (!File.Exists(fullPath))
				{
					// create new tree
					if (createWorkspace)
					{
						try
						{
							try
							{
								// close previous workspace if any
								CloseWorkspace(false);
							}
							catch (Exception ex)
							{
								MainForm.ReportError(ex);
							}

							// create new root
							HiddenWorkspaceItem root = new HiddenWorkspaceItem();

							// assign a new guid
							root.Guid = Guid.NewGuid();

							// set the new root to the tree
							myTree.DataSource = root;

							// create new workspace
							_workspaceFolderMgr.Save(TreeRoot, fullPath);
						}
						catch (Exception e)
						{
							MainForm.ReportError(e);
						}
					}
					string ss = Path.GetFileName(fullPath);

					// The default workspace is always created when it is missing, even if the
					// caller did not ask for creation.
					if (ss.ToLower() == SpeedTraceConfiguration.DefaultWorkspaceName)
					{
						createWorkspace = true;
					}

					if (!createWorkspace)
					{
						string s = "Error loading Workspace \n \n " + fullPath + "\n \n";

						ErrorMessaging(s);
					}
					else
					{
						// close previous workspace
						try
						{
							CloseWorkspace(false);
						}
						catch (Exception ex)
						{
							MainForm.ReportError(ex);
						}
					}
				}
				else
				{
					// close previous workspace if any
					try
					{
						// Cancelling the close is only offered when opening an existing workspace
						// without creating a new one.
						if (!CloseWorkspace(createWorkspace == false))
						{
							return _workspacePath;
						}
					}
					catch (Exception ex)
					{
						MainForm.ReportError(ex);
					}
				}

				// RootPath is set before loading, presumably because item paths in the file are
				// resolved against it.
				WorkspaceFolderMgr.RootPath = Path.GetDirectoryName(fullPath);

				try
				{
					XmlFileStore<WorkspaceFolderMgr> objSl = new XmlFileStore<WorkspaceFolderMgr>(_workspaceFolderMgr, fullPath, null);
					_workspaceFolderMgr = objSl.LoadOrCreate();
				}
				catch
				{
					string s = "Error loading Workspace \n \n " + fullPath + "\n \n";

					ErrorMessaging(s);

					s =
						"An error occured while loading " + fullPath + " the workspace will be reset. " +
						"This usually happens if data is corrupted or you upgrade from Trace Analyser to " +
						"v8.x. In this case the original workspace will be copied before reset.";

					DiagnosticLog.ShowError(s, "Please read");

					// make a copy of the original file
					// that allows to convert trace with Trace Analyzer
					try
					{
						// When loading fails, a copy with a time stamp suffix is kept before the
						// file is deleted and rewritten empty, so the old data can still be
						// converted.
						File.Copy(fullPath, fullPath + DateTime.Now.ToString("yyMMdd_HHmmss"), true);
						File.Delete(fullPath);
						_workspaceFolderMgr.Save(TreeRoot, fullPath);
					}
					catch (Exception ex)
					{
						MainForm.ReportError(ex);
					}
				}

				MainForm.Instance.Text = Path.GetFileName(fullPath) + "   -   " + VersionInfo.ProductNameAndVersion;
				_workspacePath = fullPath;
				WorkspaceItem workspaceRoot = _workspaceFolderMgr.GetRoot();
				// An empty folder list means a fresh or reset workspace; a hidden root and a real
				// root at level 1 are built, and loose projects are gathered under it.
				if (_workspaceFolderMgr.FolderList.Count == 0)
				{
					// create an empty workspace with an empty root
					workspaceRoot = new HiddenWorkspaceItem { Guid = Guid.NewGuid() };
					HiddenWorkspaceItem realRoot = new HiddenWorkspaceItem { Guid = Guid.NewGuid(), Parent = workspaceRoot };
					myTree.DataSource = workspaceRoot;
					AddLostProjects();
				}

				// set the new root to the tree
				SetDataSource(workspaceRoot);

				if (updateUi)
				{
					myTree.UpdateRows();
					if (myTree.RootRow.NumChildren > 0 && myTree.SelectedRow == null)
					{
						RealTreeRootRow().Selected = true;
					}

					myTree.Focus();
				}

				updateWorkspaceRecentList(fullPath);

				// Create RecentDropDownItems
				CreateRecentProjectMenuItems(RecentDropDownItems);

				// reset modified state
				ResetModifiedState(_workspaceFolderMgr.GetRoot());

				// add the default project
				try
				{
					if (createProjectIfNeeded == true)
					{
						CreateProjectIfNeeded();
					}
				}
				catch (Exception e)
				{
					MainForm.ReportError(e);
				}

				Activate();

				return fullPath;
			}
			catch (Exception exc)
			{
				MainForm.ReportError(exc);

				return null;
			}
		}

		/// <summary>
		/// Adds a "Lost Projects" folder under the selected item or the real root and imports every
		/// .sta file found in the workspace or project directory into it.
		/// </summary>
		private void AddLostProjects()
		{
			// current root
			WorkspaceItem root = myTree.SelectedItem as WorkspaceItem ?? RealTreeRootItem();

			// add folder
			HiddenWorkspaceItem f = new HiddenWorkspaceItem()
			{
				Guid = Guid.NewGuid(),
				Name = "Lost Projects",
				Parent = root
			};

			myTree.UpdateRows();

			// find the Row for the folder that has been added
			Row row = myTree.FindRow(f.Ancestors);

			if (row != null)
			{
				// select it
				myTree.SelectedRow = row;
			}

			// enable edit mode
			toolStripMenuItemRenameFolder_Click(null, null);

			// add all existing projects not part of workspace to Lost projects
			var extractPath = SpeedTraceConfiguration.ProjectDir;
			// Only when _workspacePath is itself a directory is it searched; for a normal .stw
			// file path the project directory is used.
			if (Directory.Exists(_workspacePath))
			{
				extractPath = _workspacePath;
			}

			string[] projfiles = Directory.GetFiles(extractPath, "*.sta");

			ProjectNode prj = null;

			// A project that fails to load is logged and skipped so the remaining files are still
			// added; only the last successful one is selected.
			foreach (var projFile in projfiles)
			{
				try
				{
					prj = AddProject(projFile, null);
				}
				catch (Exception exc)
				{
					MainForm.MessageView.AddEvent("", EventType.E_UnknownError, null, null, exc.Message);
				}
			}

			if (prj != null)
			{
				// find the Row for the project that has been added
				Row projectRow = myTree.FindRow(prj.Ancestors);

				if (projectRow != null)
				{
					// select it
					projectRow.ExpandAncestors();
					myTree.SelectedRow = projectRow;
					projectRow.EnsureVisible();
				}
			}

			// Reload tree (this is quicker then reloading from status file)
			myTree.UpdateRows();
		}

		private Row RealTreeRootRow()
		{
			// Level 0 is the hidden root, so its first child is the real tree root; this is
			// null-safe only through the callers that check NumChildren.
			Row rw = myTree.RootRow.ChildRowByIndex(0);

			return rw;
		}

		private WorkspaceItem RealTreeRootItem()
		{
			Row rw = RealTreeRootRow();
			return rw?.Item as WorkspaceItem;
		}

		public void CreateProjectIfNeeded()
		{
			// select the real root if available
			if (myTree.RootRow != null)
			{
				if (myTree.RootRow.NumChildren > 0)
				{
					if (myTree.SelectedRow == null)
					{
						RealTreeRootRow().Selected = true;
					}
				}
			}

			// Run it in thread as the creation of the project might fail with exception
			ThreadPool.QueueUserWorkItem(new WaitCallback((x) =>
			{

				if (MainForm.Instance.Agent.WaitForAnalysisToStart(true) == false)
				{
					return;
				}

				// Nothing is invoked while the main form is being disposed, since Invoke on a
				// closing form can throw.
				if (MainForm.Instance.Disposing)
				{
					return;
				}

				base.Invoke(new System.EventHandler(CreateProjectIfNeededBridge), new object[2]);
			}
			));
		}

		private void CreateProjectIfNeededBridge(System.Object sender, System.EventArgs e)
		{
			createProjectIfNeeded();
		}

		#region Private Methods

		private void createProjectIfNeeded()
		{
			// Nothing is added automatically when a command-line flag is set.
			if (MainForm.Instance.IsCommandLineFlagSet)
			{
				return;
			}

			List<ProjectNode> projs = new List<ProjectNode>();

			RecGetAllProjects(TreeRoot, ref projs);

			// add a default project
			if (projs.Count == 0)
			{
				if (MainForm.ProjectToLoad == null)
				{
					AddNewProject();
				}
				else
				{
					try
					{
						ProjectNode prj = AddProject(MainForm.ProjectToLoad, null);

						Row projectRow = myTree.FindRow(prj.Ancestors);

						if (projectRow != null)
						{
							projectRow.ExpandAncestors();
							myTree.SelectedRow = projectRow;
							projectRow.EnsureVisible();
						}
					}
					catch (Exception exc)
					{
						MainForm.MessageView.AddEvent("", EventType.E_UnknownError, null, null, exc.Message);
					}
				}
			}
		}

		/// <summary>
		/// This are the projects recently loaded ...
		/// </summary>
		private void CreateRecentProjectMenuItems(ToolStripItemCollection items)
		{
			string s = SpeedTraceConfiguration.WorkspaceFiles;
			string[] st = s.Split(new char[] { ';' });
			items.Clear();

			// The loop starts at 1, so the first entry, the current workspace, is left out of the
			// recent menu.
			for (int i = 1; i < st.Length; i++)
			{
				var proj = st[i];
				var toolStripMenuItem1 = new ToolStripMenuItem();
				int index = items.Add(toolStripMenuItem1);
				toolStripMenuItem1.Name = "workspace" + i.ToString();
				toolStripMenuItem1.Size = new System.Drawing.Size(287, 22);
				toolStripMenuItem1.Text = proj;
				toolStripMenuItem1.Click += new System.EventHandler(this.recentProjectstoolStripMenuItem_Click);
			}
		}

		private void recentProjectstoolStripMenuItem_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem item = sender as ToolStripMenuItem;

			if (item != null)
			{
				string prj = item.Text;
				String s = LoadWorkspace(prj, false, true, true);
			}
		}

		internal static void updateWorkspaceRecentList(String selectedWorkspace)
		{
			// update the recent worksapces first
			try
			{
				string s = SpeedTraceConfiguration.WorkspaceFiles;
				// An empty list is never seeded here, so the recent list only grows once it holds
				// at least one entry.
				if (String.IsNullOrEmpty(s))
				{
					return;
				}
				// The selected workspace moves to the front and duplicates are dropped,
				// case-insensitively; at most about five stored entries are kept after it.
				string[] st = s.Split(new char[] { ';' });

				int i = 0;
				s = selectedWorkspace;
				i++;

				foreach (var workspacePath in st)
				{
					if (workspacePath.ToLower() != selectedWorkspace.ToLower())
					{
						s = s + ";" + workspacePath;
					}
					i++;
					if (i > 5)
					{
						break;
					}
				}

				SpeedTraceConfiguration.WorkspaceFiles = s;
			}
			catch
			{
				// do nothing
			}
		}

		/// <summary>
		/// Returns false only when the user cancels; an empty tree or one with nothing to save
		/// closes without showing the dialog.
		/// </summary>
		public bool CloseWorkspace(bool enableCancel)
		{
			if (TreeRoot == null || TreeRoot.Children.Count == 0)
			{
				return true;
			}

			SelectionForm dlg = new SelectionForm();

			dlg.EnableCancel = enableCancel;
			dlg.LoadTree(TreeRoot.Children[0], _workspacePath);

			// If there is not a single project to save, leave without dialog.
			if (dlg.SelectedNode == null)
			{
				// close all projects
				_workspaceFolderMgr?.Clear();

				// don't forget to clear the children in the tree root that is used only to display the real projects at level 1
				if (TreeRoot.Children.Count > 0)
				{
					TreeRoot.Children[0].Children.Clear();
				}

				return true;
			}

			DialogResult res = dlg.ShowDialog();

			// With Yes, the chosen items are marked unmodified, outputs that were not chosen are
			// removed from the tree, and the workspace file is saved only if it was selected.
			if (DialogResult.Yes == res) // Save changes and close
			{
				foreach (var project in dlg.SelectedProjects)
				{
					WorkspaceItem proj = TreeRoot.FindNode(project.FullPath, project.Guid);
					if (proj != null)
					{
						proj.ResetModified();
					}
				}

				foreach (var output in dlg.SelectedOutputs)
				{
					WorkspaceItem proj = TreeRoot.FindNode(output.FullPath, output.Guid);
					if (proj != null)
					{
						proj.ResetModified();
					}
				}

				foreach (var output in dlg.UnselectedOutputs)
				{
					WorkspaceItem outputFolder = TreeRoot.FindNode(output.FullPath, output.Guid);
					if (outputFolder != null)
					{
						outputFolder.Remove();
					}
				}

				if (dlg.IsWorkspaceSelected)
				{
					SaveWorkspace();
				}
			}
			else if (DialogResult.No == res)    // Close without saving
			{
				// With No, every created output that was not already deleted is removed from the
				// tree before closing.
				List<ArchiveNode> createdArchives = new List<ArchiveNode>();
				RecGetAllCreatedOutputs(TreeRoot, ref createdArchives);
				foreach (var archive in createdArchives)
				{
					archive.Remove();
				}
			}
			else if (DialogResult.Cancel == res)    // Cancel closing
			{
				return false;
			}
			// close all projects
			_workspaceFolderMgr?.Clear();

			// don't forget to clear the children in the tree root that is used only to display the real projects at level 1
			if (TreeRoot.Children.Count > 0)
			{
				TreeRoot.Children[0].Children.Clear();
			}

			return true;
		}

		/// <summary>
		/// Get all the created outputs in the workspace,
		/// excluding the ones which have been deleted
		/// </summary>
		private void RecGetAllCreatedOutputs(WorkspaceItem parent, ref List<ArchiveNode> result)
		{
			if (parent is ArchiveNode archive)
			{
				ArchiveNode ca = archive;
				// The Contains check stops an archive that is reached twice from being listed or
				// walked again.
				if (result.Contains(ca) == true)
				{
					return;
				}

				if (ca.WasDeleted == false)
				{
					result.Add(ca);
				}
			}

			foreach (var item in parent.Children)
			{
				RecGetAllCreatedOutputs(item, ref result);
			}
		}

		private void ErrorMessaging(string msg)
		{
			MainForm.MessageView.AddEvent(String.Empty, EventType.E_UnknownError, null, null, msg);
		}

		private void ResetModifiedState(WorkspaceItem root)
		{
			root.ClearDragging();

			toolStripButtonSaveAll.Enabled = false;
		}

		private void root_WasModified(object sender, System.EventArgs e)
		{
			if (PathHelper.IsControlCreated(this) && this.InvokeRequired)
			{
				// Calls from other threads are marshalled back to the UI thread before the Save
				// All button is touched.
				this.Invoke(new System.EventHandler(root_WasModified), new System.Object[] { sender, e });
			}
			else
			{
				toolStripButtonSaveAll.Enabled = true;
			}
		}

		#endregion
		#endregion UI operations

		#region UiMenu Click handling
		private void saveWorkspaceToolStripMenuItem_Click(object sender, EventArgs e)
		{
			SaveWorkspace();
		}
		#endregion UiMenu Click handling

		private void exportWorkspaceIncludingProjectsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			String tempDirectory = Path.Combine(SpeedTraceConfiguration.ProjectDir, "TempExportWorkspace");

			if (!Directory.Exists(tempDirectory))
			{
				DirectoryInfo directory = Directory.CreateDirectory(tempDirectory);
			}

			ProjectLocationDialog dlg = new ProjectLocationDialog(tempDirectory, Path.GetFileName(_workspacePath));
			dlg.Text = "Export Workspace including Projects";
			dlg.OptionText = "Select the Projects to export in the list of folder below.";

			if (dlg.ShowDialog() == DialogResult.OK)
			{
				exportWorkspaceAndProjects(dlg.ProjectFilePath, dlg.IsOptionChecked);
			}
		}
	}
}
