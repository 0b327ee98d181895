/*
 * Handles in-place renaming of workspace tree nodes, loading and closing workspace files, the
 * recent-workspaces list and menu, the Save All button state and the export command. A rename is
 * validated first, then checked against files on disk, then against sibling nodes, and only then
 * is the node name changed and echoed to an open project tab. Loading closes the current
 * workspace, deserialises `_workspaceFolderMgr` from the file, binds its root to `myTree`, records
 * the path in the recent list before rebuilding that menu, clears dirty flags and may queue
 * project creation on the thread pool. `_workspacePath`, `_workspaceFolderMgr` and the tree's data
 * source are the shared state that these methods read and replace.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Threading;

using WeifenLuo.WinFormsUI.Docking;

using Infralution.Controls.VirtualTree;

using App.Options;
using Pelreza.SpeedTrace.Client.Configuration.Views;
using Pelreza.SpeedTrace.Client.Common;
using Pelreza.SpeedTrace.Communication.Remoting;

using SpeedTraceConfiguration = Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration;
using Pelreza.SpeedTrace.Migration;

#endregion

namespace Pelreza.SpeedTrace.Client.Configuration
{
    public partial class WorkspaceExplorerView : WeifenLuo.WinFormsUI.Docking.DockContent, ISTPRoom
    {
        /// <summary>
        /// Commits an edited cell as a new node name. On every path, including early returns and
        /// the invalid-character catch, the finally block calls CompleteEdit, so the editor always
        /// leaves edit mode.
        /// </summary>
        private void myTree_SetCellValue(object sender, SetCellValueEventArgs e)
        {
            try
            {
                WorkspaceNode item = e.Row.Item as WorkspaceNode;

                FolderNode folderItem      = item as FolderNode;
                OutputNode outputItem      = item as OutputNode;
                ProjectNode projectItem    = item as ProjectNode;

                // A trailing marker and surrounding quotes are removed before validation. For
                // example, `"Run 1*"` becomes `Run 1` after the quotes are trimmed, and `Run 1*`
                // becomes `Run 1`.
                string name = e.NewValue.ToString().TrimEnd('*').Trim('"');

                // Rejects names with file-name-invalid characters, empty names, and names that are
                // only an extension. This path shows the message and returns without setting
                // e.Cancel.
                if (name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 ||
                    string.IsNullOrEmpty(name) || name == ".trace" || name == ".archive")
                {
                    string message = "The name contains one of the \nfollowing invalid characters:\n{ \\ | ? * / \" : < > }";

                    DialogResult dialogResult = MessageBox.Show(this, message, ViewStrings.Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (folderItem != null)
                {
                    // A level-1 folder row is tied to the workspace file itself, so renaming it
                    // renames `_workspacePath` on disk within the same directory.
                    if (e.Row.Level == 1)
                    {                        
                        // Replace removes every ".trace" anywhere in the name before one is
                        // appended. For example, `Alpha.trace.x` becomes `Alpha.x.trace`.
                        name = name.Replace(".trace", "");
                        name += ".trace";

                        string directoryPath = System.IO.Path.GetDirectoryName(_workspacePath);
                        string fileName = name;
                        string existingFile = System.IO.Path.Combine(directoryPath, fileName);

                        // Refuses to overwrite an existing file. OnRenamingError cancels the edit
                        // and reopens the editor so the user can retype the name.
                        if (System.IO.File.Exists(existingFile))
                        {
                            OnRenamingError(e, fileName);
                            e.Cancel = true;
                            return;
                        }

                        try
                        {
                            // `_workspacePath` is only updated after the move succeeds, so later
                            // saves target the renamed file. If the move throws, the error dialog
                            // is shown and the edit is cancelled.
                            System.IO.File.Move(_workspacePath, existingFile);
                            _workspacePath = existingFile;
                        }
                        catch
                        {
                            OnRenamingError(e, fileName);
                        }
                    }
                }

                // Project and archive nodes are forced to carry their extension. The resulting
                // name is then checked against files in the directory of the node's current
                // FullPath.
                if (projectItem != null || outputItem != null)
                {
                    if (projectItem != null)
                    {
                        name = GetCleanProjectName(name);
                    }

                    if (outputItem != null)
                    {
                        name = GetCleanArchiveName(name);
                    }

                    string projectDirPath = Path.GetDirectoryName(item.FullPath);
                    string fileName = name;

                    // GetDirectoryName yields null for a root path, and in that case the disk
                    // check is skipped.
                    if (projectDirPath != null)
                    {
                        if (File.Exists(Path.Combine(projectDirPath, fileName)))
                        {
                            OnRenamingError(e, fileName);
                            return;
                        }
                    }
                }

                string newValue = name;

                if (item != null)
                {
                    // Sibling names must be unique under the same parent. On a clash the edit is
                    // cancelled, closed and reopened on the focused row so the user can enter
                    // another name.
                    if (item.Parent.HasChildWithName(newValue))
                    {
                        string message = ViewStrings.SameName + newValue + ViewStrings.InSameFolder;

                        DialogResult dialogResult = MessageBox.Show(this, message, ViewStrings.Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        e.Cancel = true;
                        bool result = myTree.CompleteEdit();
                        myTree.EditFirstCellInFocusRow();
                    }
                    else
                    {

                        // The node takes the cleaned name, including any extension appended above.
                        // For a project node, the name is also copied to its TraceProject.
                        item.Name = newValue;

                        #region GUI
                        if (projectItem != null)
                        {
                            if (projectItem.TraceProject != null)
                            {
                                projectItem.TraceProject.Name = item.Name;
                            }

                            // The dock tab is only retitled when a view for this project already
                            // exists.
                            if (ViewManager.HasView(projectItem))
                            {
                                IProjectDockContent tracer = ViewManager.GetOrLoadView(projectItem);

                                (tracer as DockContent).Text = (tracer as DockContent).TabText = name;
                            }
                        }
                        #endregion
                    }
                }
            }
            catch (ArgumentException)
            {
                // Path methods such as GetDirectoryName and Combine throw ArgumentException for
                // paths with invalid characters, so such names end here with the same message.
                string message = "The name contains one of the \nfollowing invalid characters:\n{ \\ | ? * / \" : < > }";

                DialogResult dialogResult = MessageBox.Show(this, message, ViewStrings.Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                bool result = myTree.CompleteEdit();
            }
        }

        /// <summary>
        /// Removes every occurrence of the archive extension and then appends one at the end. A
        /// name that already ends with the extension therefore keeps exactly one copy.
        /// </summary>
        private static string GetCleanArchiveName(string cleanValue)
        {
            cleanValue = cleanValue.Replace(ClientConstants.ARCHIVE_EXTENSION, "");
            cleanValue += ClientConstants.ARCHIVE_EXTENSION;
            return cleanValue;
        }

        /// <summary>
        /// Same normalisation as GetCleanArchiveName, using the project file extension.
        /// </summary>
        private static string GetCleanProjectName(string cleanValue)
        {
            cleanValue = cleanValue.Replace(ClientConstants.PROJECT_FILE_EXTENSION, "");
            cleanValue += ClientConstants.PROJECT_FILE_EXTENSION;
            return cleanValue;
        }

        /// <summary>
        /// Shared failure path for renames that hit an existing file. It shows the error, cancels
        /// the cell change, leaves edit mode and starts editing the focused row again.
        /// </summary>
        private void OnRenamingError(SetCellValueEventArgs e, string fileName)
        {
            string message = ViewStrings.ErrorRename + fileName + ViewStrings.ErrorRenameAlreadyExist;

            DialogResult dialogResult = MessageBox.Show(this, message, ViewStrings.Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            e.Cancel = true;
            bool result = myTree.CompleteEdit();
            bool res = myTree.EditFirstCellInFocusRow();
        }

        /// <summary>
        /// Returns the path actually loaded, which may differ from fullPath after name generation
        /// or directory fallback. Returns the unchanged `_workspacePath` when the user cancels
        /// closing the current workspace, and null when an exception escapes.
        /// </summary>
        public string LoadWorkspace(string fullPath, bool createWorkspace, bool updateUi, bool createProjectIfNeeded)
        {          
            try
            {
                if (fullPath == null)
                {
                    // With no path given, a timestamped name is generated in ProjectDir. The hh
                    // format is a 12-hour clock, so times twelve hours apart render the same
                    // digits.
                    string projectName = ViewStrings.ProjectFile + DateTime.Now.ToString("yyyy-MM-dd_hh-mm-ss") + ClientConstants.PROJECT_FILE_EXTENSION;
                    fullPath = Path.Combine(SpeedTraceConfiguration.ProjectDir, projectName);
                }

                string projectDirPath = Path.GetDirectoryName(fullPath);
                // If the target directory cannot be created, the same file name is placed in
                // ProjectDir instead.
                if (!Directory.Exists(projectDirPath))
                {
                    try
                    {
                        Directory.CreateDirectory(projectDirPath);
                    }
                    catch
                    {
                        projectDirPath = SpeedTraceConfiguration.ProjectDir;
                        fullPath = Path.Combine(projectDirPath, Path.GetFileName(fullPath));
                    }                    
                }

                if (!File.Exists(fullPath))
                {
                    // When creating, the old workspace is closed without a cancel option. An empty
                    // root with a fresh GUID is then bound and saved, so the file exists for the
                    // load below.
                    if (createWorkspace)
                    {
                        try
                        {
                            CloseWorkspace(false);
                        }
                        catch (Exception exp)
                        {
                            MainForm.TraceException(exp);
                        }

                        try
                        {
                            FolderNode defaultRoot = new FolderNode();
                            defaultRoot.FolderGuid = Guid.NewGuid();
                            myTree.DataSource = defaultRoot;
                            _workspaceFolderMgr.Save(TreeRoot, fullPath);
                        }
                        catch (Exception exp)
                        {
                            MainForm.TraceException(exp);
                        }
                    }

                    // This test comes after the creation block, so for a missing default.workspace
                    // it only suppresses the not-found message and triggers the close below. It
                    // does not write a file.
                    if (Path.GetFileName(fullPath).ToLower() == "default.workspace")
                    {
                        createWorkspace = true;
                    }

                    // Without creation, the missing file is only logged and execution continues
                    // into the load attempt.
                    if (!createWorkspace)
                    {
                        string message = "The project file \"" + fullPath + "\" was not found.";

                        ErrorMessaging(message);                        
                    }
                    else
                    {                        
                        try
                        {
                            CloseWorkspace(false);
                        }
                        catch (Exception exp)
                        {
                            MainForm.TraceException(exp);
                        }                        
                    }
                }
                else
                {                    
                    try
                    {
                        // Cancel is offered only when not creating a workspace. A cancelled close
                        // leaves everything as it was and returns the current path.
                        if (!CloseWorkspace(!createWorkspace))
                        {
                            return _workspacePath;
                        }
                    }
                    catch (Exception exp)
                    {
                        MainForm.TraceException(exp);
                    }
                }
              
                // The static RootPath is set to the workspace's directory before deserialising, so
                // it is in place when LoadFromFile runs.
                WorkspaceFolderMgr.RootPath = Path.GetDirectoryName(fullPath);

                try
                {
                    // On success the loaded manager replaces `_workspaceFolderMgr`. On failure the
                    // previous instance is kept, and the user may choose recovery.
                    ObjectFileStore<WorkspaceFolderMgr> readXmlConfig = new ObjectFileStore<WorkspaceFolderMgr>(_workspaceFolderMgr, fullPath, null);
                    _workspaceFolderMgr = readXmlConfig.LoadFromFile();
                }
                catch
                {
                    string errMsg = "An error occurred during loading the workspace \"" + fullPath + "\"";

                    ErrorMessaging(errMsg);

                    DialogResult res;

                    errMsg = "The project file \"" + fullPath + "\" seems to be corrupt,\nso a recovery may be attempted. This will possibly\nresult in loss of the current project.\nTry recovery?";

                    // Recovery runs only when the user answers Yes. The backup gets a
                    // "-yyyy-MM-dd-hh-mm" suffix, for example "x.workspace-2020-01-31-03-15"; hh
                    // is a 12-hour clock, and a copy within the same minute is overwritten.
                    res = MessageBoxHelper.Show(errMsg, "Pelreza SpeedTrace");

                    // This unbraced if governs the whole try below, so backup, delete and rewrite
                    // happen only on Yes.
                    if (res == DialogResult.Yes)
                    try
                    {
                        //// creating a backup
                        File.Copy(fullPath, fullPath + DateTime.Now.ToString("-yyyy-MM-dd-hh-mm"), true);

                        //// deleting the corrupt file
                        File.Delete(fullPath);

                        // The corrupt file is replaced by saving the current TreeRoot under the
                        // original name.
                        _workspaceFolderMgr.Save(TreeRoot, fullPath);
                    }
                    catch (Exception exp)
                    {
                        MainForm.TraceException(exp);
                    }
                }

                MainForm.Instance.Text = Path.GetFileName(fullPath) + " - " + VersionInfo.ProductNameAndVersion;

                // `_workspacePath` is updated here even if loading failed and recovery was
                // declined.
                _workspacePath = fullPath;

                WorkspaceNode root = _workspaceFolderMgr.GetRoot();

                #region Make sure a default project exists, to which projects can be added. 
                // An empty folder list gets a fresh root with one child folder, attached by
                // setting its Parent. AddLostProjects then fills it with project files found on
                // disk.
                if (_workspaceFolderMgr.FolderList.Count == 0)
                {
                    root = new FolderNode();
                    root.FolderGuid = Guid.NewGuid();

                    FolderNode defaultProjectItem = new FolderNode();
                    defaultProjectItem.FolderGuid = Guid.NewGuid();
                    defaultProjectItem.Parent = root;

                    myTree.DataSource = root;

                    AddLostProjects();
                }
                #endregion

                // Binds whichever root was chosen above, either the loaded one or the freshly
                // built one.
                SetDataSource(root);

                if (updateUi)
                {
                    myTree.UpdateRows();

                    // The first row under the tree's RootRow is the visible top node. It is
                    // selected only if nothing is already selected.
                    if (myTree.RootRow.NumChildren > 0 && myTree.SelectedRow == null)
                    {
                        RealTreeRootRow().Selected = true;
                    }

                    myTree.Focus();
                }

                // The recent list is updated before the menu is rebuilt, because
                // CreateRecentProjectMenuItems reads the stored list.
                updateWorkspaceRecentList(fullPath);
                CreateRecentProjectMenuItems(RecentDropDownItems);

                // Dirty flags are cleared after loading, so Save All starts disabled.
                ResetModifiedState(_workspaceFolderMgr.GetRoot());

                try
                {
                    if (createProjectIfNeeded)
                    {
                        CreateProjectIfNeeded();
                    }
                }
                catch (Exception exp)
                {
                    MainForm.TraceException(exp);
                }

                this.Activate();

                return fullPath;
            }
            catch (Exception exp)
            {
                MainForm.TraceException(exp);
                return null;
            }
        }

        /// <summary>
        /// Adds a folder named as a new project under the selected node, or under the top node when
        /// nothing is selected. It selects the folder, starts renaming it, and then adds every
        /// project file from the scanned directory.
        /// </summary>
        private void AddLostProjects()
        {
            WorkspaceNode item = myTree.SelectedItem as WorkspaceNode;

            if (item == null)
            {
                item = RealTreeRootItem();
            }

            WorkspaceNode folderItem = item;

            FolderNode newFolder = new FolderNode();
            newFolder.FolderGuid = Guid.NewGuid();
            newFolder.Name = ViewStrings.NewProject + ClientConstants.PROJECT_FILE_EXTENSION;
            newFolder.Parent = folderItem;

            myTree.UpdateRows();

            Row rowFolder = myTree.FindRow(newFolder.Ancestors);
            if (rowFolder != null)
            {
                myTree.SelectedRow = rowFolder;
            }

            //// rename the folder
            toolStripMenuItemRenameFolder_Click(null, null);

            string pelrezaDir = SpeedTraceConfiguration.ProjectDir;
            // `_workspacePath` is used as the scan directory only when it names an existing
            // directory. Otherwise ProjectDir is scanned.
            if (Directory.Exists(_workspacePath))
            {
                pelrezaDir = _workspacePath;
            }

            string[] pjtFiles = Directory.GetFiles(pelrezaDir, "*" + ClientConstants.PROJECT_FILE_EXTENSION);

            ProjectNode firstItem = null;
            foreach (string pjtFile in pjtFiles)
            {
                try
                {
                    // firstItem is overwritten on each success, so afterwards it holds the last
                    // file added without an exception. A failing file is logged and the loop
                    // continues.
                    firstItem = AddProject(pjtFile, null);
                }
                catch (Exception exp)
                {
                    MainForm.MessageView.AddEvent(ViewStrings.Pattern_Editor, EventType.E_UnknownError, null, null, exp.Message);
                }
            }

            if (firstItem != null)
            {
                Row rowProject = myTree.FindRow(firstItem.Ancestors);
                if (rowProject != null)
                {
                    rowProject.ExpandAncestors();
                    myTree.SelectedRow = rowProject;
                    rowProject.EnsureVisible();
                }
            }

            myTree.UpdateRows();

        }

        /// <summary>
        /// Returns the first child of the tree's RootRow, which is the top node the user sees.
        /// </summary>
        private Row RealTreeRootRow()
        {
            Row tmpRow = myTree.RootRow.ChildRowByIndex(0);

            return tmpRow;
        }

        private WorkspaceNode RealTreeRootItem()
        {
            Row rootRow = RealTreeRootRow();
            if (rootRow != null)
                return rootRow.Item as WorkspaceNode;

            return null;
        }

        /// <summary>
        /// Selects the top row if nothing is selected, then queues InvokeProjectCreation on a
        /// thread-pool thread. QueueUserWorkItem's result is ignored.
        /// </summary>
        public void CreateProjectIfNeeded()
        {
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

            bool res = ThreadPool.QueueUserWorkItem(new WaitCallback(InvokeProjectCreation));
        }

        /// <summary>
        /// Adapts createProjectIfNeeded to the EventHandler signature. Both arguments are ignored.
        /// </summary>
        private void CreateProjectIfNeededBridge(object sender, EventArgs e)
        {
            createProjectIfNeeded();
        }

        /// <summary>
        /// Does nothing once SpeedTraceInitialized is set. Otherwise it acts only when the tree
        /// holds no project at all, either adding a new project or loading MainForm.ProjectToLoad
        /// and selecting it.
        /// </summary>
        private void createProjectIfNeeded()
        {
            if (MainForm.Instance.SpeedTraceInitialized)
            {
                return;
            }

            List<ProjectNode> projects = new List<ProjectNode>();
            RecGetAllProjects(TreeRoot, ref projects);

            if (projects.Count == 0)
            {
                if (MainForm.ProjectToLoad == null)
                {
                    AddNewProject();
                }
                else
                {
                    try
                    {
                        ProjectNode item = AddProject(MainForm.ProjectToLoad, null);
                        Row rowProject = myTree.FindRow(item.Ancestors);
                        if (rowProject != null)
                        {
                            rowProject.ExpandAncestors();
                            myTree.SelectedRow = rowProject;
                            rowProject.EnsureVisible();
                        }
                    }
                    catch (Exception exp)
                    {
                        MainForm.MessageView.AddEvent(ViewStrings.Pattern_Editor, EventType.E_UnknownError, null, null, exp.Message);
                    }       
                }   
            }
        }

        private void CreateRecentProjectMenuItems(ToolStripItemCollection items)
        {
            string[] projects = SpeedTraceConfiguration.WorkspaceFiles.Split(new char[] { ';' });

            items.Clear();

            // Index 0 is skipped because updateWorkspaceRecentList stores the current workspace
            // first. For example, `a;b;c` yields menu items for b and c.
            for (int i = 1; i < projects.Length; i++)
            {
                string currentWorkspace = projects[i];                

                ToolStripMenuItem item = new ToolStripMenuItem();
                int index = items.Add(item);

                item.Name = "openProjectstoolStripMenuItem" + i;
                item.Size = new System.Drawing.Size(287, 22);
                item.Text = currentWorkspace;
                item.Click += new System.EventHandler(recentProjectstoolStripMenuItem_Click);
            }
         }

        private void recentProjectstoolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;

            if (item != null)
            {
                string fullPath = item.Text;

                // A recent entry is loaded with createWorkspace false, so a missing file is
                // reported rather than created, except for default.workspace.
                LoadWorkspace(fullPath, false, true, true);
            }
        }

        /// <summary>
        /// Update the recent project list
        /// </summary>
        internal static void updateWorkspaceRecentList(string selectedWorkspace)
        {
            // Moves selectedWorkspace to the front and drops case-insensitive duplicates of it.
            // The loop stops after examining five stored entries. For example, stored
            // `a;b;c;d;e;f` with selection x gives `x;a;b;c;d;e`, and with selection c gives
            // `c;a;b;d;e`. An empty stored list returns without adding anything, and any exception
            // is swallowed.
            try 
            { 
                string workspaces = SpeedTraceConfiguration.WorkspaceFiles;
                if (String.IsNullOrEmpty(workspaces))
                {
                    return;
                }

                string[] projects = workspaces.Split(new char[] { ';' });
                
                int i = 0;
                workspaces = selectedWorkspace;
                i++;

                foreach (string currentWorkspace in projects)
                {
                    if (currentWorkspace.ToLower() != selectedWorkspace.ToLower())
                    {
                        workspaces += ";" + currentWorkspace;
                    }

                    i++;

                    if (i > 5) 
                    {
                        break; 
                    }
                }

                SpeedTraceConfiguration.WorkspaceFiles = workspaces;
            }
            catch 
            { 
            }
        }

        /// <summary>
        /// Returns false only when the user cancels. An empty tree returns true with nothing
        /// cleared.
        /// </summary>
        public bool CloseWorkspace(bool enableCancel)
        {
            if (TreeRoot == null || TreeRoot.Children.Count == 0)
            {
                return true;
            }

            CloseWorkspaceDialog verifyView = new CloseWorkspaceDialog();
            verifyView.EnableCancel = enableCancel;
            verifyView.Calculate(TreeRoot.Children[0], _workspacePath);

            // A null result list means there is nothing to ask the user about, so the workspace is
            // cleared without showing the dialog.
            if (verifyView.AmbiosyCheckResultList == null)
            {
                if (_workspaceFolderMgr != null)
                {
                    _workspaceFolderMgr.Clear();
                }

                if (TreeRoot.Children.Count > 0)
                {
                    TreeRoot.Children[0].Children.Clear();
                }

                return true;
            }

            DialogResult result = verifyView.ShowDialog();

            if (result == DialogResult.Yes)
            {
                // Each node listed by the dialog is looked up again in TreeRoot by path and folder
                // GUID, and skipped when not found. Projects and archives chosen for deletion are
                // marked clean, and projects chosen to keep are detached.
                foreach (WorkspaceNode itemToDelete in verifyView.ProjectsToDeleteAmbiosyCheckResultList)
                {
                    WorkspaceNode item = TreeRoot.FindNode(itemToDelete.FullPath, itemToDelete.FolderGuid);

                    if (item != null)
                    {
                        item.MarkClean();
                    }
                }

                foreach (WorkspaceNode itemToDelete in verifyView.ArchivesToDeleteAmbiosyCheckResultList)
                {
                    WorkspaceNode item = TreeRoot.FindNode(itemToDelete.FullPath, itemToDelete.FolderGuid);

                    if (item != null)
                    {
                        item.MarkClean();
                    }
                }

                foreach (WorkspaceNode item in verifyView.ProjectsToKeepAmbiosyCheckResultList)
                {
                    WorkspaceNode itemToRename = TreeRoot.FindNode(item.FullPath, item.FolderGuid);

                    if (itemToRename != null)
                    {
                        itemToRename.Detach();
                    }
                }

                if (verifyView.KeepWorkspace)
                {
                    SaveWorkspace();
                }
            }
            else if (result == DialogResult.No)
            {
                // Answering No detaches every output that has been created.
                List<OutputNode> outputsImunizedList = new List<OutputNode>();
                RecGetAllCreatedOutputs(TreeRoot, ref outputsImunizedList);
                foreach (OutputNode outputItem in outputsImunizedList)
                {
                    outputItem.Detach();
                }
            }
            else if(result == DialogResult.Cancel)
            {
                return false;
            }

            // Dialog results other than Cancel end here. The manager is cleared and the top node's
            // children are removed, but the top node itself stays.
            if (_workspaceFolderMgr != null)
            {
                _workspaceFolderMgr.Clear();
            }

            if (TreeRoot.Children.Count > 0)
            {
                TreeRoot.Children[0].Children.Clear();
            }

            return true;
        }    

        /// <summary>
        /// Depth-first collection of outputs whose IsNotCreated is false. An output already in the
        /// list returns at once, so its children are not visited again.
        /// </summary>
        private void RecGetAllCreatedOutputs(WorkspaceNode parent, ref List<OutputNode> result)
        {
            OutputNode outputItem = parent as OutputNode;
            if (outputItem != null)
            {
                OutputNode loadedItem = outputItem;
                if (result.Contains(loadedItem))
                {
                    return;
                }

                if (!loadedItem.IsNotCreated)
                {
                    result.Add(loadedItem);
                }
            }

            foreach (WorkspaceNode aboveItem in parent.Children)
            {
                RecGetAllCreatedOutputs(aboveItem, ref result);
            }
        }

        private void ErrorMessaging(string msg)
        {
            MainForm.MessageView.AddEvent(ViewStrings.Pattern_Editor, EventType.E_UnknownError, null, null, msg);
        }

        /// <summary>
        /// Called after loading so that a freshly loaded tree shows no unsaved changes.
        /// </summary>
        private void ResetModifiedState(WorkspaceNode root)
        {
            root.ClearDirtyFlags();

            // update the UI
            toolStripButtonSaveAll.Enabled = false;
        }

        /// <summary>
        /// May be raised off the UI thread. In that case it re-invokes itself synchronously through
        /// Invoke, so the button is only changed on the UI thread.
        /// </summary>
        void root_WasModified(object sender, EventArgs e)
        {
            if (!ControlHelper.ControlsInvokeRequired(this))
            {
                toolStripButtonSaveAll.Enabled = true;
            }
            else
            {
                object result = this.Invoke(new EventHandler(root_WasModified), new object[] { sender, e });
            }
        }

        private void saveWorkspaceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveWorkspace();
        }

        private void exportWorkspaceIncludingProjectsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The export dialog defaults to an ExportedProject folder under ProjectDir, which is
            // created if missing, and to the current workspace file name. Export runs only on OK.
            string tempDir = Path.Combine(SpeedTraceConfiguration.ProjectDir, "ExportedProject");
            if (!Directory.Exists(tempDir))
            {
                DirectoryInfo dirInfo = Directory.CreateDirectory(tempDir);
            }

            ArgumentsDialog fileNameTempDirForm = new ArgumentsDialog(tempDir, Path.GetFileName(_workspacePath));

            fileNameTempDirForm.Text = ViewStrings.Export_A_Workspace_Including_Projects;
            fileNameTempDirForm.UsageRole = ViewStrings.Export_A_Workspace_Including_Projects;

            if (fileNameTempDirForm.ShowDialog() == DialogResult.OK)
            {
                exportWorkspaceAndProjects(fileNameTempDirForm.DirectoryName, fileNameTempDirForm.FileName);
            }
        }
    }
}
