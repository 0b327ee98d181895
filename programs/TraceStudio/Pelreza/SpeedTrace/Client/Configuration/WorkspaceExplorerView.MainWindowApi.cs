using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using WeifenLuo.WinFormsUI.Docking;
using Pelreza.SpeedTrace.Client.Configuration.Views;
using System.IO;
using System.ServiceProcess;
using Pelreza.SpeedTrace.Communication.Remoting;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using System.Threading;
using App;
namespace Pelreza.SpeedTrace.Client.Configuration
{
	/// <summary>
	/// Summary description for WorkspaceExplorerView.
	/// </summary>
	public partial class WorkspaceExplorerView : DockContent, ISTPRoom
	{
		/// <summary>
		/// Custom accessors replace the compiler-generated ones; both read-modify-write
		/// traceEventDelegate without a lock, so concurrent subscribe and unsubscribe calls from
		/// other threads cannot lose a handler.
		/// </summary>
		public event TraceEventHandler TraceEventHandler
		{
			add
			{
				TraceEventHandler old;

				do
				{
					old = traceEventDelegate;

				}
				while(Interlocked.CompareExchange(ref traceEventDelegate, old + value, old) != old);
			}
			remove
			{
				TraceEventHandler old;

				do
				{
					old = traceEventDelegate;

				}
				while(Interlocked.CompareExchange(ref traceEventDelegate, old - value, old) != old);
			}
		}

        private void toolStripButtonSaveAll_Click(object sender, EventArgs e)
		{
            WorkspaceItem treeRoot =TreeRoot;
            if (treeRoot == null) return;
			List<ProjectNode> allProjects = new List<ProjectNode>();
            RecGetAllProjects(treeRoot, ref allProjects);
            // Each project is saved in its own try block so one failing project is reported and
            // the remaining projects and outputs are still saved.
            foreach (ProjectNode project in allProjects)
			{
                try
                {
                    if (!project.IsDisabled)
                    {
                        project.MarkClean();
                    }
                }
                catch (Exception ee)
                {
                    MainForm.MessageView.AddEvent(StringResources.DecodeString(4173),EventType.E_UnknownError, project, null, ee.Message);
                }
			}

			List<ArchiveNode> allOutputs = new List<ArchiveNode>();
			RecGetAllCreatedOutputs(this.TreeRoot, ref allOutputs);
			foreach (ArchiveNode output in allOutputs)
			{
				ProjectNode prj = null;
				try
				{
					// An output sits two levels below its project; the project is taken before
					// MarkClean so that a failure can still be reported against it. If the
					// grandparent is not a ProjectNode the event is logged with a null project.
					prj = output.Parent.Parent as ProjectNode;
					if (!output.IsDisabled)
					{
						output.MarkClean();
					}
				}
				catch (Exception se)
				{
					MainForm.MessageView.AddEvent(StringResources.DecodeString(4173), EventType.E_UnknownError, prj, null, se.Message);
				}
			}
            // The workspace file is written after the projects and outputs, and the tree rows are
            // refreshed last so they show the cleared modified state.
            SaveWorkspace();
			myTree.UpdateRowData();
		}
        private void SaveWorkspace()
        {
            try
            {
                WorkspaceItem spdRoot = this.TreeRoot;
                _workspaceFolderMgr.Save(spdRoot, _workspacePath);
                // The modified state is reset only after Save returns; if saving throws, the tree
                // keeps showing unsaved changes.
                ResetModifiedState(spdRoot);
                string message = StringResources.DecodeString(52112) + _workspacePath;
                MainForm.MessageView.AddEvent(StringResources.DecodeString(4199), EventType.E_Update, null, null, message);
            }
            catch (Exception e)
            {
                MainForm.MessageView.AddEvent(StringResources.DecodeString(4173), EventType.E_UnknownError, null, null, e.Message);
            }
        }
		private void contactSupportToolStripMenuItem_Click(object sender, EventArgs e)
		{
			MainForm.Instance.RequestLicense();
		}
		private void reportABugToolStripMenuItem_Click(object sender, EventArgs e)
		{
			MainForm.Instance.RequestQuote();
		}
		private void requestWebinarToolStripMenuItem_Click(object sender, EventArgs e)
		{
			MainForm.Instance.ScheduleMeeting();
		}
		private void userGuideToolStripMenuItem_Click(object sender, EventArgs e)
		{
			MainForm.Instance.ShowHelpTopic(sender, e);
		}
        internal void OpenWorkspace()
        {
            OpenFileDialog fileDialog = new OpenFileDialog
            {
                Title = StringResources.DecodeString(52151),
                InitialDirectory = Migration.SpeedTraceConfiguration.ProjectDir,
                RestoreDirectory = true,
                Filter = StringResources.DecodeString(52180),
                FileName = "",
                CheckFileExists = true,
                CheckPathExists = true
            };
            if (fileDialog.ShowDialog() != DialogResult.OK)
                return;
            // The current workspace is closed before the selected file is loaded. The result of
            // CloseWorkspace is not checked, so loading goes ahead whatever it returns.
            bool cancel = this.CloseWorkspace(false);
            string ws = this.LoadWorkspace(fileDialog.FileName, false, true, true);
        }
        internal void OpenProjectAndCreateWorkspace()
        {
            OpenFileDialog fileDialog = new OpenFileDialog
            {
                Title = StringResources.DecodeString(52305),
                InitialDirectory = _myProjectDir,
                RestoreDirectory = true,
                Multiselect = true,
                Filter = StringResources.DecodeString(52330),
                FileName = "",
                CheckFileExists = true,
                CheckPathExists = true
            };
            // Multiselect is enabled, but FileName returns only the first selected file, so only
            // that project is opened.
            if (fileDialog.ShowDialog() != DialogResult.OK)
                return;
            this.CloseWorkspace(false);
            openProjectAndCreateWorkspace(fileDialog.FileName);
        }
        private void openProjectAndCreateWorkspace(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                // Loading runs on a thread-pool thread so the dialog handler returns at once. A
                // null or empty path queues nothing.
                bool success = ThreadPool.QueueUserWorkItem(LoadDefaultWorkspace, path);
            }
        }
        /// <summary>
        /// Runs on a thread-pool thread. It stops before loading anything when the license check
        /// fails or the main form is being disposed.
        /// </summary>
        void LoadDefaultWorkspace(object o)
        {
            if (!MainForm.Instance.LicenseGuard.CheckLicense()) return;
            if (MainForm.Instance.Disposing) return;
            string projPath = o as string;
            if (projPath != null)
            {
                // The workspace path is derived from the project path by replacing one
                // string-table fragment with another. The second argument to LoadWorkspace is true
                // when that workspace file does not exist yet.
                string wsPath = projPath.Replace(StringResources.DecodeString(39064), StringResources.DecodeString(41200));
                string m = this.LoadWorkspace(wsPath, !File.Exists(wsPath), true, true);
            }
            // This runs even when o is not a string, in which case AddProject receives a null
            // path.
            ProjectNode proj = AddProject(projPath, null);
            IProjectDocument t = ShowPpvHelper(proj);
            MainForm.TraceSessionView.AddTraceSession(proj);
        }

        /// <summary>
        /// The following wrappers let the main form's menus run the same handlers as this view's
        /// toolbar. The null sender and event arguments must be acceptable to each handler.
        /// </summary>
        internal void AddNewProject()
        {
        	addNewProjectToolStripMenuItem_Click(null, null);
        }
        internal void AddNewGenericProject()
        {
            newApplicationProjectToolStripMenuItem_Click(null, null);
        }
        internal void AddNewServiceProject()
        {
            addNewWindowsServiceProjectToolStripMenuItem_Click(null, null);
        }
        internal void AddNewAspNetIisProject()
        {
            newASPNETProjectToolStripMenuItem_Click_1(null, null);
        }
        internal void AddNewAspNetWebDevProject()
        {
            newASPNETCasiniWebServerProjectToolStripMenuItem_Click(null, null);
        }
        internal void AddNewSilverlightProject()
        {
            addNewSilverlightProjectToolStripMenuItem_Click(null, null);
        }
        internal void AddNewFolder()
        {
            toolStripButtonAddNewFolder_Click(null, null);
        }
        internal void AddExistingProject()
        {
            toolStripMenuItemAddExistingProject_Click(null, null);
        }
        internal void AddExistingArchive()
        {
        	toolStripMenuItemAddExistingArchive_Click(null, null);
        }
        internal void ExportWorkspaceAndProjects()
        {
            exportWorkspaceIncludingProjectsToolStripMenuItem_Click(null,null);
        }
        internal void Save()
        {
            toolStripButtonSaveProject_Click(null, null);
        }
        internal void SaveAs()
        {
        	saveAsToolStripMenuItem_Click(null, null);
        }
        internal void SaveAll()
        {
        	toolStripButtonSaveAll_Click(null, null);
        }
        internal void CutObject()
        {
        	toolStripMenuItemCutFolder_Click(null, null);
        }
        internal void PasteObject()
        {
        	toolStripMenuItemPaste_Click(null, null);
        }
        internal void ActivateProjects()
        {
            activateProjectsToolStripMenuItem_Click(null, null);
        }
        internal void DeactivateProjects()
        {
            deactivateProjectsToolStripMenuItem_Click(null, null);
        }
        internal void StartRecording()
        {
        	toolStripButtonRecordingStart_Click(null, null);
        }
        internal void StopRecording()
        {
            toolStripButtonRecordingStop_Click(null, null);
        }
        public void AttachClient(ISTPClient client)
        {	
        }
        public void DetachClient(ISTPClient handler)
        {	
        }
        #region Trace the first target to a new project

        /// <summary>
        /// Called from outside the UI thread. Invoke blocks until TraceAspSynchronized has finished
        /// on the control's thread. The debugging flag is set before the marshal.
        /// </summary>
        public void TraceASPNET(string startPage, int portNumber, string physicalPath, string virtualPath, string profilerType)
        {
            MainForm.Instance.isDebugging = true;
            object o = this.Invoke(new TraceAspDelegate(TraceAspSynchronized), new object[] { startPage, portNumber, physicalPath, virtualPath, profilerType });
        }
        public void TraceExe(string startProgram, string startUrl, string startPage, string workingDirectory, string commandLineArguments, string fullProjectPath, string outputFileName, string outputPath, string profilerType)
        {
            TraceExe2(startProgram, startUrl, startPage, workingDirectory, commandLineArguments, fullProjectPath, outputFileName, outputPath, profilerType, null);
        }
        public void TraceExe2(string startProgram, string startUrl, string startPage, string workingDirectory, string commandLineArguments, string fullProjectPath, string outputFileName, string outputPath, string profilerType, string activeDebugProfile)
        {
            MainForm.Instance.isDebugging = true;
            object o = this.Invoke(new TraceExeDelegate(TraceExeSynchronized), new object[] { startProgram, startUrl, startPage, workingDirectory, commandLineArguments, fullProjectPath, outputFileName, outputPath, profilerType, activeDebugProfile });
        }
        private void TraceExeSynchronized(string startProgram, string startUrl, string startPage, string workingDirectory, string commandLineArguments, string fullProjectPath, string outputFileName, string outputPath, string profilerType, string activeDebugProfile)
        {
            this.ShowInFront();
            string processName = startProgram;
            // An empty start program is treated like a missing one, so the output file name is
            // used as the process name instead.
            if (null != processName)
            {
                if (processName.Length == 0)
                {
                    processName = null;
                }
            }
            // If both startProgram and outputFileName are null or empty, processName ends up null
            // or empty here, and the project path built from it falls back to the project
            // directory itself.
            processName = Path.GetFileName(processName ?? outputFileName);
            string projectName = Path.Combine(Migration.SpeedTraceConfiguration.ProjectDir, processName);
            IProjectDocument p = UpdateOrCreateGenericProject(projectName, profilerType);
            Project project = p.ProjectNode.TraceProject;
            // This assumes the project already has at least one target computer with one target
            // process; index 0 is overwritten with the traced program's settings.
            project.TargetComputer[0].TargetProcess[0].Name = processName;
            project.TargetComputer[0].TargetProcess[0].Enabled = true;
            project.TargetComputer[0].TargetProcess[0].StartCommand.Arguments = commandLineArguments;
            project.TargetComputer[0].TargetProcess[0].StartCommand.WorkingDirectory = workingDirectory;
            // The IDE's active debug profile, when it names one of the project's launch settings,
            // gives the arguments and the working directory that it sets.
            LaunchProfile profile = null;
            LaunchSettingsFile launchSettings = activeDebugProfile == null ? null : GetLaunchSettings(fullProjectPath);
            if (launchSettings?.Profiles != null && launchSettings.Profiles.TryGetValue(activeDebugProfile, out profile))
            {
                if (profile.CommandLineArgs != null)
                    project.TargetComputer[0].TargetProcess[0].StartCommand.Arguments = profile.CommandLineArgs;
                if (profile.WorkingDirectory != null)
                    project.TargetComputer[0].TargetProcess[0].StartCommand.WorkingDirectory = profile.WorkingDirectory;
            }
            string gtm = Path.Combine(fullProjectPath, outputPath);
            project.TargetComputer[0].TargetProcess[0].StartCommand.Location = startProgram;
            p.CurrentProject = project;
            // The project is saved before its session is added, as for a web site.
            p.SaveProject(true);
            p.ProjectNode.ResetModified();
            if (!p.ProjectNode.IsDisposed)
                MainForm.TraceSessionView.AddTraceSession(p.ProjectNode);
        }
#if COPY_IN_029
        /// <summary>	
        /// To the front	
        /// </summary>
        private void ShowInFront()
        {
            try
            {
                // Both the hosting form and the view are brought forward. Any failure is swallowed
                // so that the tracing run still goes on.
                bool formInFront = OperatingSystem.SwitchToThisWindow(this.FindForm().Handle);
                bool viewInFront = OperatingSystem.SwitchToThisWindow(this.Handle);
            }
            catch { }
        }
#endif
        #endregion
#if COPY_IN_029

        private IProjectDocument UpdateOrCreateGenericProject(string exeName)
        {
            {
                string fileName = Path.GetFileName(exeName) + StringResources.DecodeString(52389);
                string exeProject_path = Path.Combine(Migration.SpeedTraceConfiguration.ProjectDir, fileName);
                // Projects are matched by their file path in the project directory. Passing a new
                // Guid means the lookup can only match on the path.
                ProjectNode prj = TreeRoot.FindNode(exeProject_path, Guid.NewGuid()) as ProjectNode;
                if (null == prj)
                {
                    prj = ProjectFactory.CreateProject(exeProject_path);
                    this.AddAndSelectProject(prj);
                }
                return ShowPpvHelper(prj);
            }
        }

        #region Trace the first target to a new project
        private void TraceAspSynchronized(string startPage, int portNumber, string physicalPath, string virtualPath)
        {
            this.ShowInFront();
            // exeName is computed but not used; the project name is derived again inside
            // UpdateOrCreateAspProject.
            string exeName = ControlHelper.UrlDecode(Path.GetFileName(physicalPath));
            IProjectDocument p = UpdateOrCreateAspProject(physicalPath, startPage, portNumber, physicalPath, virtualPath);
            Project project = p.SelectedNode.TraceProject;
            project.TargetComputer[0].TargetProcess[0].StartCommand.Arguments = physicalPath;
            p.TargetProject = project;
            p.Close2(true);
            p.SelectedNode.MarkClean();
            if (!p.SelectedNode.CanViewAnalysis)
                MainForm.TraceSessionView.AddTraceSession(p.SelectedNode);
        }
        private IProjectDocument UpdateOrCreateAspProject(string exeName, string startPage, int portNumber, string physicalPath, string virtualPath)
        {
            string fileName = Path.GetFileName(exeName) + StringResources.DecodeString(52389);
            // Unlike the generic project, the name is URL-decoded, so an encoded physical path and
            // its decoded form map to the same project file.
            fileName = ControlHelper.DecodeUrlForProjectName(fileName);
            string exeProject_path = Path.Combine(Migration.SpeedTraceConfiguration.ProjectDir, fileName);
            ProjectNode prj = TreeRoot.FindNode(exeProject_path, Guid.NewGuid()) as ProjectNode;
            if (null == prj)
            {
                // A new project is created from the bare file name, while the lookup above uses
                // the full path in the project directory.
                prj = ProjectFactory.CreateServiceProject(fileName);
                this.AddAndSelectProject(prj);
            }
            return ShowPpvHelper(prj);
        }
        #endregion

        public bool Test()
        {
            return true;
        }

        #region Optimize Project View Filter
        public bool OptimizeTraceProjectsRecordingFilter(Guid projectGuid, string traceProjectFilterFilePath)
        {
            ProjectOpener opener = new ProjectOpener();
            opener.Explorer = this;
            opener.projectGuid = projectGuid;
            opener.traceProjectFilterFilePath = traceProjectFilterFilePath;
            Action<string> optimizeProjectViewFilter = opener.OpenProjectWithFilter;
            // OpenProjectWithFilter must run on the UI thread; the single null argument is passed
            // either directly or through Invoke. The method returns true whether or not the
            // project was found.
            if (!InvokeRequired)
                optimizeProjectViewFilter(null);
            else
                Invoke(optimizeProjectViewFilter, new object[1]);
            return true;
        }


        private void SetFilterData(Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessFilter filter, Pelreza.SpeedTrace.Migration.ProfileFilterV1_3.ProfileFilter filterData)
        {
            filter.List = new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessFilterList();
            // The list has one entry per profile filter entry, in the same order. A null
            // ProfileFilterEntry array throws here.
            filter.List.ListEntry = new ListEntry[filterData.ProfileFilterEntry.Length];
            filter.List.Enabled = true;
            int i = 0;
            foreach (Migration.ProfileFilterV1_3.ProfileFilterProfileFilterEntry filterEntry in filterData.ProfileFilterEntry)
            {
                // An entry is active only when it is either included or excluded. An entry that is
                // neither stays in the list but is inactive.
                ListEntry l = new ListEntry
                                  {Group = (int)filterEntry.Group, GroupSpecified = filterEntry.GroupSpecified, Active = filterEntry.Included || filterEntry.Excluded, Included = filterEntry.Included, Excluded = filterEntry.Excluded, Value = filterEntry.FunctionPattern};
                filter.List.ListEntry[i] = l;
                i++;
            }
        }
        #endregion

        /// <summary>	
        /// Clean up any resources being used.	
        /// </summary>
		protected override void Dispose( bool disposing )	
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
#endif
    }
}
