/*
 * Provides a dockable settings document for a trace project: it loads project files through
 * ConfigurationXPT, mirrors the project's state into its controls and reports load and validation
 * messages. traceProject, selectedNode and isDirty are shared by nearly every member, and
 * ActiveProject switches between the stored project and one produced by LoadProjectConfiguration
 * once the window handle exists. The dirty state drives whether the three tab pages are usable:
 * setting IsDirty disables their direct children and records their previous Enabled values, and
 * clearing it restores them. Change notifications use lock-free event accessors, and handler
 * methods react to checkbox, radio, path and dialog changes.
 */
using System;
using System.Threading;
using Project = Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Project;
using ConfigurationXPT = Pelreza.SpeedTrace.TraceAgent.Configuration.ConfigurationXPT;

namespace App.Options
{
    internal sealed partial class TraceSettingsPanel2 : WeifenLuo.WinFormsUI.Docking.DockContent, IProjectDockContent, WeifenLuo.WinFormsUI.Docking.IDockContent, WeifenLuo.WinFormsUI.Docking.IContextMenuStripHost, System.ComponentModel.ISupportInitialize, IShutdownGuard
    {
        /// <summary>
        /// Each accessor reads the current delegate, builds the combined list and installs it with
        /// CompareExchange only if the field still holds what was read. Otherwise it retries with
        /// the value actually found, so two threads subscribing at once cannot lose either handler.
        /// </summary>
        public event ProjectEventHandler ProjectRecordingStopped
        {
            add
            {
                ProjectEventHandler oldHandler2;
                ProjectEventHandler handler2 = recordingStoppedHandler;
                do
                {
                    oldHandler2 = handler2;
                    ProjectEventHandler newHandler2 = (ProjectEventHandler)Delegate.Combine(oldHandler2, value);
                    handler2 = Interlocked.CompareExchange(ref recordingStoppedHandler, newHandler2, oldHandler2);
                }
                while (handler2 != oldHandler2);
            }
            // Delegate.Remove returns the list unchanged when value is absent, so the exchange
            // still succeeds and the loop ends after one pass.
            remove
            {
                ProjectEventHandler oldHandler2;
                ProjectEventHandler handler2 = recordingStoppedHandler;
                do
                {
                    oldHandler2 = handler2;
                    ProjectEventHandler newHandler2 = (ProjectEventHandler)Delegate.Remove(oldHandler2, value);
                    handler2 = Interlocked.CompareExchange(ref recordingStoppedHandler, newHandler2, oldHandler2);
                }
                while (handler2 != oldHandler2);
            }
        }

        /// <summary>
        /// Uses the same compare-and-swap retry loop as ProjectRecordingStopped, applied to
        /// logHandler.
        /// </summary>
        public event ProjectMessageHandler MessageLogged
        {
            add
            {
                ProjectMessageHandler oldHandler;
                ProjectMessageHandler handler = logHandler;
                do
                {
                    oldHandler = handler;
                    ProjectMessageHandler newHandler = (ProjectMessageHandler)Delegate.Combine(oldHandler, value);
                    handler = Interlocked.CompareExchange(ref logHandler, newHandler, oldHandler);
                }
                while (handler != oldHandler);
            }
            remove
            {
                ProjectMessageHandler oldHandler;
                ProjectMessageHandler handler = logHandler;
                do
                {
                    oldHandler = handler;
                    ProjectMessageHandler newHandler = (ProjectMessageHandler)Delegate.Remove(oldHandler, value);
                    handler = Interlocked.CompareExchange(ref logHandler, newHandler, oldHandler);
                }
                while (handler != oldHandler);
            }
        }

        public TraceSettingsPanel2 Document
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Reports the project's GUID rather than its Name, and needs traceProject to be set.
        /// </summary>
        public string ProjectName
        {
            get
            {
                return traceProject.GUID;
            }
        }

        /// <summary>
        /// BeginInit and EndInit just set and clear one flag with no nesting count, so a nested
        /// EndInit clears it for the outer caller too.
        /// </summary>
        public void BeginInit()
        {
            isInitializing = true;
        }

        public void EndInit()
        {
            isInitializing = false;
        }

        public Project TargetProject
        {
            get
            {
                return traceProject;
            }
            // Every assignment, including one from LoadProject, re-evaluates the dirty state
            // through UpdateDirtyState.
            set
            {
                traceProject = value;
                UpdateDirtyState();
            }
        }

        public Project ActiveProject
        {
            // Before the handle is created this returns the stored project; afterwards it returns
            // whatever LoadProjectConfiguration builds. The same caller can therefore get
            // different objects depending on Created.
            get
            {
                if (base.Created)
                {
                    return LoadProjectConfiguration();
                }
                return traceProject;
            }
        }

        /// <summary>
        /// Clears error-provider messages depth first, so children are cleared before their parent;
        /// a null argument starts from the panel itself. The enumerator is walked by hand and
        /// disposed in finally, the same way foreach would handle it.
        /// </summary>
        public void AttachControl(System.Windows.Forms.Control control = null)
        {
            if (control == null)
            {
                control = this;
            }
            System.Collections.IEnumerator enumerator = control.Controls.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    System.Windows.Forms.Control child = (System.Windows.Forms.Control)enumerator.Current;
                    AttachControl(child);
                }
            }
            finally
            {
                System.IDisposable disposable = enumerator as System.IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            errorProvider.SetError(control, "");
        }

        public void Stop()
        {
            try
            {
                // Copying to a local means a concurrent reset of the field between the null check
                // and the call cannot cause a null dereference.
                TraceViewerProxy viewer = traceViewer;
                if (viewer != null)
                {
                    viewer.Shutdown();
                }
                // If Shutdown throws, the empty catch swallows it and this assignment is skipped,
                // so the field keeps the old viewer.
                traceViewer = null;
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Returns false if validation fails (unless skipped), if Load reports failure, or if any
        /// step throws, in which case the message is logged. On success the project is renamed to
        /// the path, becomes TargetProject and the selected node's project, and listeners are told
        /// the document is clean.
        /// </summary>
        public bool LoadProject(string path, bool skipValidation, bool updateTitle = true)
        {
            if (!skipValidation)
            {
                if (!ValidateWithRetry())
                {
                    return false;
                }
            }
            try
            {
                // With a created handle this is a fresh object from LoadProjectConfiguration, so
                // the file is loaded into that object and not into the previously stored project.
                Project project = ActiveProject;
                project.ProductVersion = Pelreza.SpeedTrace.Migration.VersionInfo.GetProductVersion();
                bool loaded = new Pelreza.SpeedTrace.TraceAgent.Configuration.ConfigurationXPT(project).Load(path);
                if (!loaded)
                {
                    return false;
                }
                project.Name = path;
                LogDetailMessage(StringTable.GetString(746) + path + StringTable.GetString(793), new object[]
                {
                });
                // The panel and the selected node, if any, take the project that was just loaded.
                TargetProject = project;
                if (SelectedNode != null)
                    SelectedNode.TraceProject = project;
                // Passing false tells the dirty-state listener that the freshly loaded project has
                // no unsaved changes.
                if (dirtyStateHandler != null)
                {
                    dirtyStateHandler(this, false);
                }
                if (updateTitle)
                {
                    // TabText gets the file name directly, because an assignment expression yields
                    // the assigned value. The Text setter may still take its node-based path when
                    // a node is selected.
                    base.TabText = (Text = System.IO.Path.GetFileName(path));
                }
            }
            catch (System.Exception e)
            {
                string message = StringTable.GetString(796) + e.Message;
                LogMessage(message, new object[]
                {
                });
                return false;
            }
            return true;
        }

        /// <summary>
        /// Pushes TargetProject's configuration into the controls once; later calls return early
        /// unless force is true. Validation then runs with null sender and arguments.
        /// </summary>
        public void Close2(bool force = false)
        {
            if (!force)
            {
                if (configurationLoaded)
                {
                    return;
                }
            }
            ConfigurationXPT config = new ConfigurationXPT(TargetProject);
            LoadConfiguration(config);
            configurationLoaded = true;
            ValidateOnLoad(null, null);
        }

        public bool IsShutDownAllowed
        {
            // Works out true when there is no project or when CanClose finds the on-screen
            // settings serialize the same as the stored project.
            get
            {
                return !CanClose();
            }
        }

        public override string Text
        {
            // With a selected node, the node's DisplayName takes precedence over the stored
            // caption.
            get
            {
                if (SelectedNode == null)
                {
                    return base.Text;
                }
                return SelectedNode.DisplayName;
            }
            set
            {
                // With a node selected, the incoming value is ignored. If the active project is
                // not already named after the node's path, that path is loaded without validation
                // or title update, and the caption becomes its file name, e.g. C:\work\run.cfg
                // gives run.cfg.
                if (SelectedNode != null)
                {
                    if (ActiveProject.Name == SelectedNode.FullPath)
                    {
                        return;
                    }
                    bool loaded = LoadProject(SelectedNode.FullPath, true, false);
                    base.Text = System.IO.Path.GetFileName(SelectedNode.FullPath);
                }
                else
                {
                    base.Text = value;
                }
            }
        }

        public bool IsDirty
        {
            get
            {
                return isDirty;
            }
            set
            {
                // Ignored before the handle exists, because SetControlsEnabled relies on
                // Control.Invoke, which needs a handle.
                if (!base.Created)
                {
                    return;
                }
                // Skipping an unchanged value matters: a second disabling pass would record every
                // child as disabled, and the next enable would then leave them all off.
                if (value == isDirty)
                {
                    return;
                }
                // Controls are switched before the field is updated, so if Invoke throws, isDirty
                // keeps its old value.
                SetControlsEnabled(value);
                isDirty = value;
            }
        }

        public ProjectNode SelectedNode
        {
            get
            {
                return selectedNode;
            }
            set
            {
                selectedNode = value;
            }
        }

        private bool IsPathReadOnly
        {
            get
            {
                return LocationBox.ReadOnly;
            }
        }

        private string CurrentFilePath
        {
            get
            {
                // The raw text of LocationBox passed through ControlHelper.ExpandPath; callers
                // compare and lowercase this expanded form.
                return ControlHelper.ExpandPath(LocationBox.Text);
            }
        }

        /// <summary>
        /// Keeps the two buttons mutually exclusive: activating enables validate and disables
        /// start.
        /// </summary>
        public void SetActivation(bool active)
        {
            validateButton.Enabled = active;
            startButton.Enabled = !validateButton.Enabled;
        }

        /// <summary>
        /// Does nothing while the tool strip is hidden, which ActivateProject makes permanent. Any
        /// error or warning latches hadProblems, enables validate and flags the node. With
        /// errors=0, warnings=2, start ends disabled and IsDirty becomes true. With 0 and 0 after
        /// earlier problems and a process count of 1, start is re-enabled and IsDirty becomes
        /// false.
        /// </summary>
        public void SetSplitterPosition(int errors, int warnings)
        {
            if (!toolStrip.Visible)
            {
                return;
            }
            // Each label is a string-table prefix followed by GetStatusText of its count, and is
            // enabled only when that count is above zero.
            errorsLabel.Text = string.Format(StringTable.GetString(897) + GetStatusText(errors), new object[0]);
            warningsLabel.Text = string.Format(StringTable.GetString(928) + GetStatusText(warnings), new object[0]);
            errorsLabel.Enabled = errors > 0;
            warningsLabel.Enabled = warnings > 0;
            if (warnings + errors > 0)
            {
                hadProblems = true;
                validateButton.Enabled = true;
                startButton.Enabled = false;
                SelectedNode.HasProblems = true;
            }
            else if (hadProblems)
            {
                if (ProcessCountUpDown.Value == decimal.One)
                {
                    validateButton.Enabled = false;
                    startButton.Enabled = true;
                }
            }
            if (validateButton.Enabled)
            {
                startButton.Enabled = !validateButton.Enabled;
            }
            // Deriving dirtiness from the start button means that, through the IsDirty setter, a
            // disabled start button also locks the tab page controls.
            IsDirty = !startButton.Enabled;
        }

        public bool Validate()
        {
            // RunGuarded returns an object; a null result counts as failure, otherwise it is
            // unboxed as the bool that GetProjectSafe produced.
            object result = ControlHelper.RunGuarded(new ControlHelper.ConfirmationKey(GetProjectSafe), this);
            if (result == null)
            {
                return false;
            }
            return (bool)result;
        }

        /// <summary>
        /// Returns false with no project and true when it has no target computer. Otherwise it
        /// compares the ToXml(false) output of the stored project with that of ActiveProject:
        /// identical text gives false, and any difference gives true.
        /// </summary>
        public bool CanClose()
        {
            if (traceProject == null)
            {
                return false;
            }
            if (traceProject.TargetComputer == null)
            {
                return true;
            }
            ConfigurationXPT current = new ConfigurationXPT(ActiveProject);
            if (traceProject == null)
            {
                return true;
            }
            if (ConfigurationXPT.FromProject(traceProject).ToXml(false).Equals(current.ToXml(false)))
            {
                return false;
            }
            return true;
        }

        public void SetStatusText(string message)
        {
            // The message is lowercased before the substring tests, which run in order; only the
            // first match acts.
            message = message.ToLower();
            if (message.Contains(StringTable.GetString(957)))
            {
                // For the first match, the location box gets an error, the target tab is shown,
                // and a message is logged with the expanded path and the computer name as
                // arguments.
                string text = StringTable.GetString(1002);
                errorProvider.SetError(LocationBox, text);
                mainTabControl.SelectedTab = targetTabPage;
                LogMessage(StringTable.GetString(1033), new object[]
                {
                    CurrentFilePath,
                    ComputerNameBox.Text
                });
            }
            else
            {
                if (message.Contains(StringTable.GetString(1213)))
                {
                    mainTabControl.SelectedTab = generalTabPage;
                }
                else
                {
                    if (message.Contains(StringTable.GetString(1228)))
                    {
                        mainTabControl.SelectedTab = targetTabPage;
                    }
                }
            }
        }

        internal void ActivateProject()
        {
            // Once hidden, the tool strip makes SetSplitterPosition return immediately.
            toolStrip.Visible = false;
        }

        protected override void OnActivated(System.EventArgs e)
        {
            base.OnActivated(e);
        }

        private static void LogError(string text)
        {
            MainForm.Log2.Error(text);
        }

        private void SetControlsEnabled(bool dirty)
        {
            // Invoke runs synchronously on the UI thread. The EventHandler signature only carries
            // an object, so the inverted flag travels as the sender: dirty true means enabled
            // false.
            base.Invoke(new System.EventHandler(ApplyControlsEnabled), new object[]
            {
                !dirty,
                null
            });
        }

        private void ApplyControlsEnabled(object sender, System.EventArgs e)
        {
            // Everything is in one try block, so an exception on the target page skips the general
            // and advanced pages before being passed to MainForm.HandleException.
            bool enabled = System.Convert.ToBoolean(sender);
            try
            {
                SetEnabledRecursive(targetTabPage, enabled);
                SetEnabledRecursive(generalTabPage, enabled);
                SetEnabledRecursive(advancedTabPage, enabled);
            }
            catch (System.Exception ex)
            {
                MainForm.HandleException(ex);
            }
        }

        /// <summary>
        /// Despite the name, this visits only direct children; WinForms hides a disabled
        /// container's descendants' effective Enabled state anyway. When enabling, a child never
        /// recorded defaults to enabled, while one recorded as disabled, e.g. a box that was
        /// already off, stays off.
        /// </summary>
        private void SetEnabledRecursive(System.Windows.Forms.Control control, bool enabled)
        {
            foreach (System.Windows.Forms.Control child in control.Controls)
            {
                if (!enabled)
                {
                    savedEnabledStates[child] = child.Enabled;
                    child.Enabled = false;
                }
                else
                {
                    child.Enabled = !savedEnabledStates.ContainsKey(child) || savedEnabledStates[child];
                }
            }
        }

        /// <summary>
        /// The hint comes from the first target computer's first process, so both lists must be
        /// non-empty. Empty arguments with a hint set an error; otherwise the error is cleared and,
        /// when called with real arguments, the cancel flag is reset.
        /// </summary>
        private void ValidateArguments(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string toolTip = traceProject.TargetComputer[0].TargetProcess[0].StartCommand.ArgumentToolTip;
            if (toolTip != null && ArgumentsBox.Text.Trim().Length == 0)
            {
                errorProvider.SetError(ArgumentsBox, toolTip);
            }
            else
            {
                errorProvider.SetError(ArgumentsBox, "");
                if (e != null)
                {
                    e.Cancel = false;
                }
            }
            if (StartCommandBox.Text == null)
            {
                return;
            }
            if (StartCommandBox.Text.Length == 0)
            {
                return;
            }
            // The remaining steps run only when a start command is set and appears,
            // case-insensitively, inside the expanded path.
            if (!CurrentFilePath.ToLower().Contains(StartCommandBox.Text.ToLower()))
            {
                return;
            }
            // With the process option unchecked, the start fields are cleared and locked instead
            // of validated.
            if (!ProcessEnabledCheckBox.Checked)
            {
                StartArgumentsBox.Text = "";
                StartCommandBox.Enabled = false;
                StartArgumentsBox.Enabled = false;
                return;
            }
            OnArgumentsValidating(null, null);
        }

        private void OnCustomArgsToggled(object sender, System.EventArgs e)
        {
            // Start command and the process checkbox are always switched on; the other controls
            // follow the desktop radio. When it is checked, AttachRadio is cleared and the
            // location, arguments and browse controls are disabled.
            StartCommandBox.Enabled = true;
            ProcessEnabledCheckBox.Checked = true;
            AttachRadio.Checked = !StartFromDesktopRadio.Checked;
            LocationBox.Enabled = !StartFromDesktopRadio.Checked;
            ArgumentsBox.Enabled = !StartFromDesktopRadio.Checked;
            browseButton.Enabled = !StartFromDesktopRadio.Checked;
        }

        /// <summary>
        /// A non-empty name with the expected suffix that exists on disk is accepted unchanged.
        /// Otherwise a file dialog opens at lastDirectory. Cancelling returns false and leaves
        /// fileName as it was; confirming replaces it and remembers its folder for the next dialog.
        /// </summary>
        private bool EnsureProjectFile(ref string fileName)
        {
            if (fileName != "")
            {
                if (fileName.EndsWith(StringTable.GetString(1257)))
                {
                    if (System.IO.File.Exists(fileName))
                    {
                        return true;
                    }
                }
            }
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            dialog.RestoreDirectory = true;
            dialog.InitialDirectory = lastDirectory;
            dialog.Filter = StringTable.GetString(1266);
            dialog.FileName = "";
            dialog.CheckFileExists = true;
            dialog.Title = StringTable.GetString(1379);
            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return false;
            }
            fileName = dialog.FileName;
            lastDirectory = ControlHelper.GetDirectory(dialog.FileName);
            return true;
        }

        private bool ResolveProjectFile(ref string fileName)
        {
            return EnsureProjectFile(ref fileName);
        }

        private void OnPathChanged(object sender, System.EventArgs e)
        {
            try
            {
                // A null sender skips the start-command and checkbox update and only refreshes the
                // working directory and validation.
                if (sender != null)
                {
                    // The path is lowercased first, so the start command receives a lowercased
                    // file name, e.g. C:\Data\App.Ext gives app.ext.
                    string path = CurrentFilePath.ToLower();
                    string fileName = System.IO.Path.GetFileName(path);
                    if (path.EndsWith(StringTable.GetString(1257)))
                    {
                        StartCommandBox.Text = fileName;
                        ProcessEnabledCheckBox.Checked = true;
                    }
                    else
                    {
                        ProcessEnabledCheckBox.Checked = false;
                    }
                }
                try
                {
                    // GetDirectoryName can throw on malformed paths; the inner catch keeps that
                    // from skipping the error reset and background validation below.
                    WorkingDirectoryBox.Text = System.IO.Path.GetDirectoryName(CurrentFilePath);
                }
                catch
                {
                }
                errorProvider.SetError(LocationBox, "");
                ValidateInBackground();
            }
            catch
            {
            }
        }

        private void OnSyncCheckChanged(object sender, System.EventArgs e)
        {
            // Checking sync forces linked on; unchecking sync leaves linked as it is.
            if (syncCheckBox.Checked)
            {
                linkedCheckBox.Checked = true;
            }
        }

        private void OnOutputCheckChanged(object sender, System.EventArgs e)
        {
            OutputDirBox.Enabled = OutputDirEnabledCheckBox.Checked;
            bool refreshed = RefreshOutputDir();
        }

        private bool RefreshOutputDir()
        {
            // Nothing happens until a non-default target mode is selected.
            if (selectedMode == default(TargetMode))
            {
                return false;
            }
            string outputDir = Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.OutputDir;
            // Throttles repeated calls: the key joins the configured directory, a table separator
            // and the checkbox state. If a call at 0 ms stores the key, a call at 400 ms with the
            // same key returns false, while toggling the checkbox changes the key and proceeds.
            if ((System.DateTime.Now - lastOutputCheck).TotalMilliseconds < 1000.0)
            {
                if (outputDir + StringTable.GetString(1440) + OutputDirEnabledCheckBox.Checked.ToString() == lastOutputKey)
                {
                    return false;
                }
            }
            lastOutputKey = outputDir + StringTable.GetString(1440) + OutputDirEnabledCheckBox.Checked.ToString();
            lastOutputCheck = System.DateTime.Now;
            // A checked box means the user's directory is used; an unchecked one resets the text
            // box to the configured directory.
            if (OutputDirEnabledCheckBox.Checked)
            {
                outputDir = OutputDirBox.Text;
            }
            else
            {
                OutputDirBox.Text = Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.OutputDir;
            }
            decimal freeSpace = decimal.One;
            freeSpace = GetFreeSpaceGb(outputDir, freeSpace);
            return true;
        }

        /// <summary>
        /// Divides the checker's value by 1024 twice, e.g. 5,242,880 becomes 5. If the checker
        /// throws, the caller's fallback is returned unchanged.
        /// </summary>
        private decimal GetFreeSpaceGb(string outputDir, decimal freeSpace)
        {
            try
            {
                freeSpace = Pelreza.SpeedTrace.Migration.DiskspaceChecker.GetAvailableSpace(outputDir);
                freeSpace /= new decimal(1024);
                freeSpace /= new decimal(1024);
            }
            catch
            {
            }
            return freeSpace;
        }

        private void OnBrowseOutputClick(object sender, System.EventArgs e)
        {
            try
            {
                System.Windows.Forms.FolderBrowserDialog folderDialog = new System.Windows.Forms.FolderBrowserDialog();
                folderDialog.RootFolder = System.Environment.SpecialFolder.MyComputer;
                string outputDir;
                // The dialog starts at the typed directory, or at the configured default when the
                // box is empty.
                if (!string.IsNullOrEmpty(OutputDirBox.Text))
                {
                    outputDir = OutputDirBox.Text;
                }
                else
                {
                    outputDir = Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.OutputDir;
                }
                folderDialog.SelectedPath = outputDir;
                folderDialog.ShowNewFolderButton = true;
                System.Windows.Forms.FolderBrowserDialog dialog = folderDialog;
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }
                // A confirmed choice both fills the box and checks the override, then
                // OnFormClosing is called with null arguments. Any exception in this handler is
                // written through LogError.
                OutputDirBox.Text = dialog.SelectedPath;
                OutputDirEnabledCheckBox.Checked = true;
                OnFormClosing(null, null);
            }
            catch (System.Exception ex)
            {
                LogError(ex.ToString());
            }
        }

        private void OnUseDefaultChanged(object sender, System.EventArgs e)
        {
            // The default option forces sync and linked on and locks them; clearing it unlocks
            // both but keeps their current values.
            if (useDefaultCheckBox.Checked)
            {
                syncCheckBox.Enabled = false;
                syncCheckBox.Checked = true;
                linkedCheckBox.Enabled = false;
                linkedCheckBox.Checked = true;
            }
            else
            {
                syncCheckBox.Enabled = true;
                linkedCheckBox.Enabled = true;
            }
        }

        private void OnSelectServiceClick(object sender, System.EventArgs e)
        {
            // A new selector is created on every click and kept in serviceChooser. Cancelling
            // changes nothing; confirming copies the service name into the arguments box and
            // revalidates with null arguments, so the cancel-flag reset is skipped.
            serviceChooser = new Pelreza.SpeedTrace.UserInterface.ServiceSelector.ServiceSelector();
            if (serviceChooser.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            ArgumentsBox.Text = serviceChooser.SelectedService.ServiceName;
            ValidateArguments(null, null);
        }
    }
}
