using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.TraceAgent.Configuration;

namespace App
{
    /// <summary>
    /// The memory and performance document's core, which the first commit lacks: the document
    /// contract (IProjectDocument), the option handlers its constructor wires, and the helpers its
    /// other parts call.
    /// </summary>
    internal sealed partial class OptionsForm
    {
        private delegate Project BuildProjectDelegate();
        private delegate bool StartDelegate(string computerName);

        private bool enforceArgumentQuoting = true;
        private bool configurationShown;
        private object startTrace;

        /// <summary>The project file the document edits.</summary>
        private string ProjectFilePath
        {
            get { return ProjectNode != null && !string.IsNullOrEmpty(ProjectNode.FullPath) ? ProjectNode.FullPath : (project.Name ?? ""); }
        }

        #region IProjectDocument

        public ProjectNode ProjectNode
        {
            get { return validator; }
            set { validator = value; }
        }

        public Project ParentProject
        {
            get { return project; }
        }

        /// <summary>The project last loaded or saved (the settings built from the controls carry values over from it); setting it shows new settings.</summary>
        public Project CurrentProject
        {
            get { return project; }
            set
            {
                project = value;
                ShowConfiguration();
                IsDirty = true;
            }
        }

        public Project TraceProject
        {
            get { return CurrentProject; }
        }

        public object StartTrace
        {
            get { return startTrace; }
            set { startTrace = value; }
        }

        public bool IsDirty
        {
            get { return isDirty; }
            set
            {
                isDirty = value;
                UpdateTabDirtyMark();
            }
        }

        public bool IsEnabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        public bool IsReadOnly
        {
            get { return isReadOnly; }
        }

        public bool IsShutDownAllowed
        {
            get { return true; }
        }

        public event ProjectEventHandler ProjectOpened
        {
            add { animationSourceA += value; }
            remove { animationSourceA -= value; }
        }

        public event ProjectEventHandler ProjectClosed
        {
            add { animationSourceB += value; }
            remove { animationSourceB -= value; }
        }

        public event ProjectEventHandler ProjectSaved
        {
            add { animationSourceC += value; }
            remove { animationSourceC -= value; }
        }

        public event ProjectEventHandler ProjectRenamed
        {
            add { animationSourceD += value; }
            remove { animationSourceD -= value; }
        }

        public event LogEventHandler LogMessage
        {
            add { viewState += value; }
            remove { viewState -= value; }
        }

        public event ModifiedEventHandler ModifiedChanged
        {
            add { statusSource += value; }
            remove { statusSource -= value; }
        }

        /// <summary>True while the document holds changes to save.</summary>
        public bool CanClose()
        {
            return isDirty || hasChanges;
        }

        public bool LoadProject(string path, bool reload, bool notify)
        {
            project = ProjectConverter.LoadProject(path);
            ShowConfiguration();
            isDirty = hasChanges = false;
            UpdateTabDirtyMark();
            if (notify && ProjectNode != null)
                ProjectNode.TraceProject = project;
            return true;
        }

        public bool SaveProject(bool save)
        {
            if (!save)
                return true;
            return ConfirmAction(ProjectFilePath, true, false);
        }

        public bool ConfirmAction(string path, bool save, bool askUser)
        {
            if (string.IsNullOrEmpty(path))
                return false;
            if (askUser && MessageBox.Show(this, "Save " + path + "?", Text, MessageBoxButtons.OKCancel) != DialogResult.OK)
                return false;
            try
            {
                Project current = BuildProjectConfiguration();
                if (save)
                    new XmlFileStore<Project>(current, path, null).SaveXmlOverwrite();
                project = current;
                if (ProjectNode != null)
                {
                    ProjectNode.TraceProject = current;
                    ProjectNode.ProjectModified = false;
                }
                isDirty = hasChanges = false;
                UpdateTabDirtyMark();
                return true;
            }
            catch (Exception ex)
            {
                LogError(ex.Message);
                return false;
            }
        }

        public bool TryOpen(bool askUser)
        {
            try
            {
                return ValidateProjectStart(askUser);
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        public void ShowInPanel(DockPanel dockPanel, DockState dockState)
        {
            ShowConfiguration();
            Show(dockPanel, dockState);
        }

        public void ActivateThreadSafe()
        {
            PathHelper.InvokeOnControl(this, new MethodInvoker(Activate), null);
        }

        public void BindToControl(Control control)
        {
            if (control == null)
                DockPanel = null;
            else
                control.Controls.Add(this);
        }

        public void Reset()
        {
            errorProvider.Clear();
            autoSaveButton.Enabled = true;
        }

        public void Start()
        {
            autoSaveButton.Enabled = false;
        }

        public void Deactivate(bool save)
        {
            if (save)
                SaveProject(true);
            autoSaveButton.Enabled = true;
        }

        public void SetStatus(string status)
        {
            Text = TabText.TrimEnd('*') + (string.IsNullOrEmpty(status) ? "" : " - " + status);
        }

        public void SetState(int stopped, int started, int stopping)
        {
            UpdateStatistics(stopped, started, stopping);
        }

        public void UpdateStatistics(int stopped, int started, int stopping)
        {
            autoSaveButton.Enabled = started == 0 && stopping == 0;
        }

        public void UpdateStatistics(int[] statistics)
        {
            UpdateStatistics(statistics[0], statistics[1], statistics[2]);
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }

        #endregion

        /// <summary>Fills the controls from the project once (and anew after the project changed).</summary>
        private void ShowConfiguration()
        {
            configurationShown = true;
            LoadConfiguration(new ConfigurationXPT(project));
        }

        private void SetControlsToConfiguration(bool running)
        {
            autoSaveButton.Enabled = !running;
        }

        private void trackSetting_ValueChanged(object sender, EventArgs e)
        {
            hasChanges = true;
            UpdateTabDirtyMark();
        }

        private void wordWrapUI(string message)
        {
            LogError(message);
        }

        private void catchedException(string message)
        {
            LogError(message);
        }

        private void OnShowTimelineCheckedChanged(object sender, EventArgs e)
        {
            timelineView.Enabled = showTimelineCheckBox.Checked;
            trackSetting_ValueChanged(sender, e);
        }

        private void OnGeneralOptionChanged(object sender, EventArgs e)
        {
            customHostTextBox.Enabled = customHostCheck.Checked;
        }

        private void OnMemoryOptionChanged(object sender, EventArgs e)
        {
            UpdateMemoryControls();
        }

        private void OnFilterOptionChanged(object sender, EventArgs e)
        {
            filterTextBox.Enabled = filterEnabledCheckBox.Checked;
        }

        private void OnSyncOptionChanged(object sender, EventArgs e)
        {
            syncIntervalUpDown.Enabled = syncCountUpDown.Enabled = syncEnabledCheckBox.Checked;
        }

        private void OnAlertOptionChanged(object sender, EventArgs e)
        {
            alertThresholdUpDown.Enabled = alertEnabledCheckBox.Checked;
        }

        private void OnAttachOptionChanged(object sender, EventArgs e)
        {
            attachProcessTextBox.Enabled = attachOnStartCheckBox.Checked;
        }

        private void OnHelpOptionChanged(object sender, EventArgs e)
        {
            helpTextBox.Enabled = helpEnabledCheckBox.Checked;
        }

        private void OnProfilingOptionChanged(object sender, EventArgs e)
        {
            UpdatePerformanceControls();
        }

        private void OnInstrumentationOptionChanged(object sender, EventArgs e)
        {
            UpdatePerformanceControls();
        }

        /// <summary>The memory details follow the memory switch.</summary>
        private void UpdateMemoryControls()
        {
            bool on = memoryOnRadioButton.Checked;
            memoryOverviewCheckBox.Enabled = memoryHeapCheckBox.Enabled = trackHandlesCheckBox.Enabled = captureStacksCheckBox.Enabled = on;
        }

        /// <summary>The sampling details follow the sampled mode.</summary>
        private void UpdatePerformanceControls()
        {
            cpuCheckBox.Enabled = ioCheckBox.Enabled = sampledRadioButton.Checked || fullTraceRadioButton.Checked;
        }
    }
}
