/*
 * Handles events for the workspace tree in a docked explorer window. It keeps toolbar buttons and
 * menu items in step with the current selection, and reacts to trace session events by logging
 * messages. Tree and toolbar refreshes are queued with BeginInvoke, so SyncUpdateTree and
 * SyncUpdateToolStrip run on the controls' thread. Typing in the filter box restarts a short
 * timer, so the tree is re-evaluated only after typing pauses. Drag and drop works in two stages:
 * GetRowDropEffect works out the effect from the dragged rows or shell file names, and RowDrop
 * then reparents rows or adds projects and archives. Items added by path are located with FindRow
 * on their Ancestors, then expanded, selected and scrolled into view.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections.Generic;
using Infralution.Controls.VirtualTree;
using WeifenLuo.WinFormsUI.Docking;
using System.Drawing.Drawing2D;
using Pelreza.SpeedTrace.Recording;
using Pelreza.SpeedTrace.Client.Configuration.Views;
using Pelreza.SpeedTrace.Migration;
using App;
using SpeedTraceConfiguration = Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration;

namespace Pelreza.SpeedTrace.Client.Configuration
{
    public partial class WorkspaceExplorerView : WeifenLuo.WinFormsUI.Docking.DockContent, Pelreza.SpeedTrace.Communication.Remoting.ISTPRoom2, Pelreza.SpeedTrace.Communication.Remoting.ISTPRoom
    {
        #region tree event methods
        /// <summary>
        /// Recomputes every selection-dependent button from scratch. Activation counts only
        /// selected ProjectNodes, while remove, folder and clone depend on how many rows are
        /// selected and what kind they are.
        /// </summary>
        void myTree_SelectionChanged(object sender, EventArgs e)
        {
            List<ProjectNode> selected = GetAllSelectedProjects();

            toolStripButtonActivateProject.Enabled = selected.Count > 0;
            // With no project selected, the activate tooltip keeps its previous text; only the
            // Enabled flag is cleared.
            if (selected.Count > 1)
                toolStripButtonActivateProject.ToolTipText
                    = string.Format(StringResources.DecodeString(52873), selected.Count);
            else if (selected.Count == 1)
            {
                ProjectNode p = selected[0];
                toolStripButtonActivateProject.ToolTipText
                    = StringResources.DecodeString(52920) + p.Name + StringResources.DecodeString(15874);
            }

            if (myTree.SelectedItems.Count == 0)
            {
                toolStripButtonRemoveObject.Enabled = false;
                workspaceFolderToolStripMenuItem.Enabled = true;
                toolStripButtonCloneProject.Enabled = false;
            }
            else if (myTree.SelectedItems.Count == 1)
            {
                // Rows at level 0 or 1 and placeholder rows cannot be removed, so the top of the
                // tree stays intact.
                if (myTree.SelectedItem is PlaceholderNode || myTree.SelectedRow.Level <= 1)
                    toolStripButtonRemoveObject.Enabled = false;
                else
                    toolStripButtonRemoveObject.Enabled = true;


                // A folder can be created only with nothing selected or with exactly one
                // HiddenWorkspaceItem selected.
                if (myTree.SelectedItem is PlaceholderNode)
                    workspaceFolderToolStripMenuItem.Enabled = false;
                else if (myTree.SelectedItem is HiddenWorkspaceItem)
                    workspaceFolderToolStripMenuItem.Enabled = true;
                else
                    workspaceFolderToolStripMenuItem.Enabled = false;

                if (myTree.SelectedItem is ProjectNode)
                {
                    toolStripButtonCloneProject.Enabled = true;
                    ProjectNode p = myTree.SelectedItem as ProjectNode;
                    // If the chosen project already has a document that is recording, it is
                    // brought forward in the dock panel. Documents that are not recording are left
                    // where they are.
                    IProjectDocument traceSessionView = TraceDocuments.GetDocument(p);

                    if (traceSessionView != null)
                    {
                        if (traceSessionView.IsRecording)
                            TraceDocuments.ShowDocument(p, DockPanel);
                    }
                }
                else
                {
                    toolStripButtonCloneProject.Enabled = false;
                }

            }
            else
            {
                // With several rows selected, remove stays enabled even if some rows are
                // top-level, and the clone button keeps whatever state it last had.
                toolStripButtonRemoveObject.Enabled = true;
                workspaceFolderToolStripMenuItem.Enabled = false;
            }

            // This must follow the branches above, because the add-folder button copies the folder
            // menu item's final Enabled value.
            toolStripButtonShowTraceProfile.Enabled = myTree.SelectedItem is ArchiveNode;
            toolStripButtonAddNewFolder.Enabled = workspaceFolderToolStripMenuItem.Enabled;
        }

        /// <summary>
        /// The Changed handler is attached before the tree is bound, and ResetModifiedState runs
        /// last so binding does not leave the root marked modified. Each call adds another
        /// subscription on the given root.
        /// </summary>
        private void SetDataSource(WorkspaceItem root)
        {
            root.Changed += new EventHandler(root_WasModified);
            myTree.DataSource = root;
            ResetModifiedState(root);
        }
        #endregion

        #region trace session events
        /// <summary>
        /// Runs on the tree's thread through BeginInvoke. It rebuilds the rows, expands the
        /// project's row, scrolls a new archive into view and refreshes the project's statistics.
        /// </summary>
        private void SyncUpdateTree(ProjectNode node, TraceOutput traceOutput, ArchiveNode archiveNode)
        {
            if (myTree.SelectedRow != null)
            {
                // Refreshing while a label is being edited would end the edit, so the refresh is
                // skipped and counted in _editDismissCount instead.
                if (myTree.SelectedRow.Editing)
                {
                    _editDismissCount++;
                    return;
                }
            }

            myTree.UpdateRows();
            if (node != null)
            {
                // FindRow walks the node's Ancestors path. A null result means the row is not in
                // the tree, for example because a filter hides it, and expansion is then skipped.
                Row row = myTree.FindRow(node.Ancestors);
                if (row != null)
                    row.Expanded = true;
                if (archiveNode != null)
                {
                    row = myTree.FindRow(archiveNode.Ancestors);
                    if (row != null)
                        row.EnsureVisible();
                }
                // Statistics are refreshed even when neither row was found.
                TraceDocuments.RefreshStatistics(node);
            }
        }

        /// <summary>
        /// The sender must be the CounterSet passed through BeginInvoke; the 'as' cast gives null
        /// for any other type. Example: FirstValue 3 and SecondValue 0 enable start with a tooltip
        /// formatted with 3, and disable stop with its fixed tooltip.
        /// </summary>
        private void SyncUpdateToolStrip(object sender, EventArgs e)
        {
            CounterSet counter = sender as CounterSet;

            if (counter.FirstValue > 0)
            {
                toolStripButtonRecordingStart.Enabled = true;
                toolStripButtonRecordingStart.ToolTipText = string.Format(StringResources.DecodeString(44146), counter.FirstValue);
            }
            else
            {
                toolStripButtonRecordingStart.Enabled = false;
                toolStripButtonRecordingStart.ToolTipText = StringResources.DecodeString(900);
            }

            if (counter.SecondValue > 0)
            {
                toolStripButtonRecordingStop.Enabled = true;
                toolStripButtonRecordingStop.ToolTipText = string.Format(StringResources.DecodeString(44209), counter.SecondValue);
            }
            else
            {
                toolStripButtonRecordingStop.Enabled = false;
                toolStripButtonRecordingStop.ToolTipText = StringResources.DecodeString(931);
            }
        }
        #endregion

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
        }

        /// <summary>
        /// saveAll always reflects its toolbar button. save and saveAs are forced false while the
        /// view is not activated.
        /// </summary>
        internal void GetSaveStates(ref bool save, ref bool saveAll, ref bool saveAs)
        {
            saveAll = toolStripButtonSaveAll.Enabled;

            if (!IsActivated)
            {
                save = false;
                saveAs = false;
                return;
            }

            save = toolStripButtonSaveProject.Enabled;

            ArchiveNode selectedArchive = myTree.SelectedItem as ArchiveNode;
            ProjectNode selectedProject = myTree.SelectedItem as ProjectNode;

            // saveAs is written only when the selection is a project or an archive. For other
            // selections, the value the caller passed in is left unchanged.
            if (selectedProject != null)
                saveAs = !selectedProject.IsDisabled;
            if (selectedArchive != null)
                saveAs = !selectedArchive.IsDisabled;
        }

        /// <summary>
        /// The main form is told about the new workspace path before the project is added. A failed
        /// add is logged rather than thrown, so the tree refresh and activation below still run.
        /// </summary>
        internal void NewWorkspaceFromProject(string wspath, string fullProjectPath)
        {
            MainForm.Instance.OnNewProjectCreated(wspath);
            ProjectNode s = null;
            try
            {
                s = AddProject(fullProjectPath, null);
            }
            catch (Exception ex)
            {
                MainForm.MessageView.AddEvent(StringResources.DecodeString(4225), EventType.E_UnknownError, null, null, ex.Message);
            }

            if (s != null)
            {
                Row row = myTree.FindRow(s.Ancestors);
                if (row != null)
                {
                    row.ExpandAncestors();
                    myTree.SelectedRow = row;
                    row.EnsureVisible();
                }
            }
            myTree.UpdateRows();

            // Runs the activate-projects handler as though its menu item had been clicked, after
            // the new row has been selected and the rows updated.
            activateProjectsToolStripMenuItem_Click(null, null);
        }
        /// <summary>
        /// Records the workspace path this view currently holds in the recent list.
        /// </summary>
        internal void UpdateWorkspaceRecentList()
        {
            updateWorkspaceRecentList(this._workspacePath);
        }

        #region shell menu methods

        internal void ShowError(Guid guid, string errorMsg)
        {
            if (PathHelper.IsControlCreated(this))
            {
                Invoke(new ErrorDelegate(ShowError), new object[] { guid, errorMsg });
                return;
            }

            // Searches from TreeRoot for the item whose guid matches; a null result means no error
            // view is shown.
            WorkspaceItem tb = TreeRoot.FindNode(null, guid);
            if (tb != null)
            {
                // The found item is passed on as a ProjectNode, and the error text becomes the
                // status of the returned project document.
                IProjectDocument pv = ShowPpvHelper(tb as ProjectNode);
                pv.SetStatus(errorMsg);
            }
        }

        /// <summary>
        /// Packages the project in a PpvRequest and hands its CreateProjectView method to the popup
        /// helper as the view factory. The 'as' cast yields null if the popup returns something
        /// other than an IProjectDocument.
        /// </summary>
        IProjectDocument ShowPpvHelper(ProjectNode project)
        {
            PpvRequest request = new PpvRequest();
            request.project = project;
            PathHelper.DialogArgs args = new PathHelper.DialogArgs(request.CreateProjectView);
            return PathHelper.ShowPopUpView(args, this) as IProjectDocument;
        }

        #endregion
        /// <summary>
        /// Adds the project at the given path to the tree, selects only its row, then runs the
        /// double-click handler as though the user had opened it. That handler runs even when
        /// adding failed and nothing new was selected.
        /// </summary>
        internal void SelectProject(string fullPath)
        {
            ProjectNode s = null;
            try
            {
                s = AddProject(fullPath, null);
            }
            catch (Exception ex)
            {
                MainForm.MessageView.AddEvent(StringResources.DecodeString(4225), EventType.E_UnknownError, null, null, ex.Message);
            }

            if (s != null)
            {
                Row row = myTree.FindRow(s.Ancestors);
                if (row != null)
                {
                    // Deselects the previous row first, so that only the project's row ends up
                    // selected.
                    if (myTree.SelectedRow != null)
                    {
                        myTree.SelectedRow.Selected = false;
                    }
                    row.ExpandAncestors();
                    myTree.SelectedRow = row;
                    row.EnsureVisible();
                }
            }

            myTree_DoubleClick(null, null);
        }

        #region instant filter methods

        /// <summary>
        /// Highlighting follows each keystroke at once, but filtering waits on a 100 ms timer that
        /// is restarted on every change. Example: five keys typed 50 ms apart cause one filter
        /// pass, about 100 ms after the last key.
        /// </summary>
        private void toolStripTextBoxFilter_TextChanged(object sender, EventArgs e)
        {
            // The old timer is stopped and disposed before a new one is created, so ticks from
            // earlier keystrokes cannot fire.
            if (_myFilterUpdateTimer != null)
            {
                _myFilterUpdateTimer.Stop();
                _myFilterUpdateTimer.Dispose();
            }

            myTree.HighlightText = toolStripTextBoxInstantFilter.Text;
            _myFilterUpdateTimer = new System.Windows.Forms.Timer();
            _myFilterUpdateTimer.Interval = 100;
            _myFilterUpdateTimer.Tick += new EventHandler(myInstantFilterUpdateTimer_Tick);
            _myFilterUpdateTimer.Start();
        }

        void myInstantFilterUpdateTimer_Tick(object sender, EventArgs e)
        {
            // Stopping the timer first makes the tick a one-shot. The null sender tells the search
            // handler that the call came from the timer.
            _myFilterUpdateTimer.Stop();
            toolStripButtonInstantSearch_Click(null, null);
        }

        private void toolStripButtonInstantSearch_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // A timer-driven call with instant search switched on only refreshes row data.
                // Button clicks, or a switched-off instant search, rebuild the rows with
                // UpdateRows.
                if (sender == null && toolStripButtonInstantSearch.Checked)
                {
                    myTree.UpdateRowData();
                    return;
                }
                myTree.UpdateRows();
            }
            finally
            {
                // Runs even after the early return, so the wait cursor never stays on.
                this.Cursor = Cursors.Arrow;
            }
        }

        #endregion

        /// <summary>
        /// Logs a trace session event under a heading chosen by its type and message, then queues
        /// the tree and toolbar refreshes. Any exception is swallowed, so the trace session never
        /// sees a failure from this handler.
        /// </summary>
        private void TraceSessionView_TraceSessionEvent(ProjectNode node,
                                                        SingleTraceSession session,
                                                        TraceState e,
                                                        EventType eventType,
                                                        string message,
                                                        CounterSet sessionCounter)
        {
            try
            {
                string licExprString = StringResources.DecodeString(52957);
                bool isLicException = false;
                // A message that starts with the licExprString prefix is handled separately,
                // whatever its event type.
                if (!string.IsNullOrEmpty(message))
                {
                    if (message.StartsWith(licExprString))
                        isLicException = true;
                }

                if (eventType != EventType.E_Update && !isLicException)
                {
                    // A cancelled session is logged under the error heading, and its message also
                    // becomes the status of the project's document.
                    if (e == TraceState.Canceled)
                    {
                        MainForm.MessageView.AddEvent(StringResources.DecodeString(4225), eventType, node, session, message);
                        TraceDocuments.UpdateStatus(node, message);
                    }
                    else
                    {
                        MainForm.MessageView.AddEvent(StringResources.DecodeString(4251), eventType, node, session, message);
                    }
                }
                else
                {
                    // Update events with an empty message log nothing, but they still trigger the
                    // refreshes below.
                    if (!string.IsNullOrEmpty(message))
                    {
                        if (isLicException)
                        {
                            // The prefix is removed before logging, so only the remaining text
                            // appears, reported as a target machine error.
                            message = message.Substring(licExprString.Length);
                            MainForm.MessageView.AddEvent(StringResources.DecodeString(4236), EventType.E_TraceAgent_TargetMachine_Error, node, session, message);
                        }
                        else
                        {
                            switch (eventType)
                            {
                                case EventType.E_ProjectConfiguration_Info:
                                case EventType.E_Project_Deactivated:
                                case EventType.E_Trace_Recording:
                                case EventType.E_Module_Instrumentation:
                                    break;
                                default:
                                    MainForm.MessageView.AddEvent(StringResources.DecodeString(4251), eventType, node, session, message);
                                    break;
                            }
                        }
                    }
                }

                // The tree refresh gets no output or archive, so it only expands the project and
                // refreshes its statistics. The session counter travels as the sender of
                // SyncUpdateToolStrip.
                this.myTree.BeginInvoke(new TraceNodeArchiveHandler(SyncUpdateTree), new object[] { node, null, null });
                BeginInvoke(new EventHandler(SyncUpdateToolStrip), new object[] { sessionCounter, null });
            }
            catch { }
        }

        /// <summary>
        /// Logs the new output file, adds it to the project as an archive with the process name and
        /// arguments, then queues a tree refresh that scrolls to the new archive.
        /// </summary>
        private void TraceSessionView_TraceOutputReceivedEvent(ProjectNode node,
                                                                TraceOutput traceOutput,
                                                                ArchiveNode dummy)
        {

            MainForm.MessageView.AddEvent(StringResources.DecodeString(4251), EventType.E_Output_Generated, node, traceOutput.SingleTraceSession, traceOutput.FileName);

            ArchiveNode archiveNode = node.AddNewArchive(traceOutput.FileName, traceOutput.SingleTraceSession.ProcessName, traceOutput.SingleTraceSession.ProcessArguments);
            this.myTree.BeginInvoke(new TraceNodeArchiveHandler(SyncUpdateTree), new object[] { node, traceOutput, archiveNode });

            // If the registry value is missing, no launch happens. Convert.ToBoolean treats a
            // nonzero number as true and accepts only "True" or "False" strings, ignoring case.
            object open = SpeedTraceConfiguration.GetRegistryObject(StringResources.DecodeString(52974));
            if (open != null)
            {
                bool openFlag = Convert.ToBoolean(open);
                // Open trace file
                if (openFlag)
                {
                    Process trAnalyzer = TraceLauncher.ShowLaunchDialog(archiveNode);
                }
            }
        }

        /// <summary>
        /// Rows at level 0 or 1, archives and placeholders cannot be dragged. Projects and folders
        /// deeper in the tree can.
        /// </summary>
        private void myTree_GetAllowRowDrag(object sender, GetAllowRowDragEventArgs e)
        {
            if (e.Row.Level <= 1)
            {
                e.AllowDrag = false;
                return;
            }
            if (e.Row.Item is ArchiveNode) { e.AllowDrag = false; return; }
            if (e.Row.Item is PlaceholderNode) { e.AllowDrag = false; return; }
            e.AllowDrag = true;
        }

        private void myTree_GetAllowedRowDropLocations(object sender, GetAllowedRowDropLocationsEventArgs e)
        {
            WorkspaceItem item = e.Row.Item as WorkspaceItem;
            object testData = e.Data.GetData(StringResources.DecodeString(53013));
            Row[] droppedItems = testData as Row[];

            // Drops are allowed only onto a row, never between rows, so every drop names a target
            // item.
            e.AllowedDropLocations = RowDropLocation.OnRow;
        }

        /// <summary>
        /// Checks both the tree's row format and the shell file-name format. If both are present,
        /// the file-name result overwrites the row result. If neither is present, the effect is
        /// left as it was.
        /// </summary>
        private void myTree_GetRowDropEffect(object sender, GetRowDropEffectEventArgs e)
        {
            object dragData = e.Data.GetData(StringResources.DecodeString(53013));
            Row[] dragItems = dragData as Row[];
            if (dragItems != null)
            {
                ProcessInfralutionDragItems(e, dragItems);
            }

            dragData = e.Data.GetData(StringResources.DecodeString(53090));
            System.String[] dragItemFileNames = dragData as System.String[];
            if (dragItemFileNames != null)
            {
                ProcessShellDragItems(e, dragItemFileNames);
            }
        }

        /// <summary>
        /// Each recognised file overwrites DropEffect, so the last recognised file in the list
        /// decides the effect. The first two extensions may be linked onto any row; the next two
        /// only onto a HiddenWorkspaceItem row.
        /// </summary>
        private void ProcessShellDragItems(GetRowDropEffectEventArgs e, String[] dragItemFileNames)
        {
            Row row = e.Row;
            foreach (string fileName in dragItemFileNames)
            {
                string fileExt = Path.GetExtension(fileName);
                if (fileExt == null)
                    continue;
                string ext = fileExt.ToLower();
                if (ext == StringResources.DecodeString(52862) || ext == StringResources.DecodeString(53107))
                {
                    e.DropEffect = DragDropEffects.Link;
                }
                else if (ext == StringResources.DecodeString(44428))
                {
                    // The type comparison is exact, so a subclass of HiddenWorkspaceItem does not
                    // count as a folder target.
                    e.DropEffect = row.Item.GetType() == typeof(HiddenWorkspaceItem) ? DragDropEffects.Link : DragDropEffects.None;
                }
                else if (ext == StringResources.DecodeString(53116))
                {
                    e.DropEffect = row.Item.GetType() == typeof(HiddenWorkspaceItem) ? DragDropEffects.Link : DragDropEffects.None;
                }
            }
        }

        /// <summary>
        /// Mixed drags are refused. Example: one project plus one folder gives two distinct types,
        /// so the effect is None. Projects or folders alone may move only onto a
        /// HiddenWorkspaceItem, and archives never move.
        /// </summary>
        private static void ProcessInfralutionDragItems(GetRowDropEffectEventArgs e, Row[] dragItems)
        {
            Row row = e.Row;
            Dictionary<Type, bool> types = GetTypes(dragItems);
            if (types.Count > 1)
            {
                e.DropEffect = DragDropEffects.None;
                return;
            }

            if (types.ContainsKey(typeof(ProjectNode)))
            {
                e.DropEffect = row.Item.GetType() == typeof(HiddenWorkspaceItem) ? DragDropEffects.Move : DragDropEffects.None;
                return;
            }

            if (types.ContainsKey(typeof(HiddenWorkspaceItem)))
            {
                e.DropEffect = row.Item.GetType() == typeof(HiddenWorkspaceItem) ? DragDropEffects.Move : DragDropEffects.None;
                return;
            }

            if (types.ContainsKey(typeof(ArchiveNode)))
            {
                e.DropEffect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// The dictionary serves as a set of the distinct runtime types of the dragged items; its
        /// values are always true.
        /// </summary>
        private static Dictionary<Type, bool> GetTypes(Row[] rows)
        {
            Dictionary<Type, bool> types = new Dictionary<Type, bool>();
            foreach (Row r in rows)
            {
                object tmp = r.Item;
                types[tmp.GetType()] = true;
            }
            return types;
        }

        private void myTree_RowDrop(object sender, RowDropEventArgs e)
        {
            object dragData = e.Data.GetData(StringResources.DecodeString(53013));
            Row[] dragItems = dragData as Row[];
            if (dragItems != null)
            {
                ProcessRowDropInfralution(e, dragItems);
            }

            dragData = e.Data.GetData(StringResources.DecodeString(53090));
            System.String[] dragItemFileNames = dragData as System.String[];
            if (dragItemFileNames != null)
            {
                ProcessRowDropFileNames(e, dragItemFileNames);
            }

            // Rows are rebuilt once, after both kinds of drop have been handled, so reparenting
            // and additions show together.
            myTree.UpdateRows();
        }

        /// <summary>
        /// Adds each recognised file under the drop target: the first two extensions as archives,
        /// the next four as projects. A failure is logged and the loop moves on to the next file.
        /// Afterwards the last item added successfully is revealed and selected.
        /// </summary>
        private void ProcessRowDropFileNames(RowDropEventArgs e, String[] dragItemFileNames)
        {
            WorkspaceItem lastAdded = null;
            foreach (string fileName in dragItemFileNames)
            {
                string fileExt = Path.GetExtension(fileName);
                if (fileExt == null)
                    continue;
                string ext = fileExt.ToLower();
                if (ext == StringResources.DecodeString(52862) || ext == StringResources.DecodeString(53107))
                {
                    try
                    {
                        // With no target row, a null parent is passed to the add method.
                        WorkspaceItem wfn = e.Row?.Item as WorkspaceItem;
                        ArchiveNode r = AddArchive(fileName, wfn);
                        lastAdded = r;
                    }
                    catch (Exception ex)
                    {
                        MainForm.MessageView.AddEvent(StringResources.DecodeString(4225), EventType.E_UnknownError, null, null, ex.Message);
                    }
                }
                else if (ext == StringResources.DecodeString(44428)
                      || ext == StringResources.DecodeString(53116)
                      || ext == StringResources.DecodeString(53125)
                      || ext == StringResources.DecodeString(53136))
                {
                    try
                    {
                        WorkspaceItem wfn = e.Row?.Item as WorkspaceItem;
                        ProjectNode r = AddProject(fileName, wfn);
                        lastAdded = r;
                    }
                    catch (Exception ex)
                    {
                        MainForm.MessageView.AddEvent(StringResources.DecodeString(4225), EventType.E_UnknownError, null, null, ex.Message);
                    }
                }
            }

            if (lastAdded != null)
            {
                Row row = myTree.FindRow(lastAdded.Ancestors);
                if (row != null)
                {
                    row.ExpandAncestors();
                    row.EnsureVisible();
                    myTree.SelectedRow = row;
                }
            }
        }

        /// <summary>
        /// Each dragged item is moved by setting its Parent to the item of the drop row. Rows whose
        /// item is not a WorkspaceItem are skipped.
        /// </summary>
        private static void ProcessRowDropInfralution(RowDropEventArgs e, Row[] dragItems)
        {
            foreach (Row row in dragItems)
            {
                WorkspaceItem sourceRow = row.Item as WorkspaceItem;
                if (sourceRow != null)
                {
                    sourceRow.Parent = e.Row.Item as WorkspaceItem;
                }
            }
        }

        private void myTree_DragDrop(object sender, DragEventArgs e)
        {
        }
    }
}
