using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.TraceAgent.Configuration;

namespace App
{
    /// <summary>
    /// The trace document's core, which the first commit lacks: its constructor, the document
    /// contract (IProjectDocument) and the helpers its other parts call.
    /// </summary>
    internal sealed partial class TraceConfigurationForm
    {
        private const string SPACE_NOT_AVAILABLE = "Not enough space in ";
        private const string REQUIRED_STRING = ": required ";
        private const string AVAILABLE_STRING = " MB, available ";
        private const string SPACE_NEEDED_FIRST = "The trace needs ";
        private const string SPACE_NEEDED_SECOND = " MB of disk space.";
        private const string FORMAT_BOXES = " MB.";

        private delegate Project GetProjectDelegate();
        private delegate bool StartProcessDelegate(string path);

        private string getMemoryReqFolder;
        private bool quoteArguments = true;
        private bool buttonboxStart;
        private bool isRecording;
        private object startTrace;

        public TraceConfigurationForm(Project targetProject)
        {
            controlEnabledStates = new System.Collections.Generic.Dictionary<Control, bool>();
            validationErrorProvider = new ErrorProvider();
            defaultPagePath = SpeedTraceConfiguration.ProjectDir;
            InitializeComponent();
            primaryColorSpinner = new ResourcePanel { Dock = DockStyle.Fill };
            secondaryColorSpinner = new ResourcePanel { Dock = DockStyle.Fill };
            accentColorSpinner = new ResourcePanel { Dock = DockStyle.Fill };
            severityTable = new OverviewPanel { Dock = DockStyle.Fill };
            fontSetting = new FontSetting { Dock = DockStyle.Fill };
            columnsViewModel = new TreeViewModel { Dock = DockStyle.Fill };
            displaySettings = new DisplaySettings { Dock = DockStyle.Fill };
            project = targetProject;
            filePath = targetProject.Name ?? "";
            TabText = Text = Path.GetFileName(targetProject.Name ?? "");
            HideOnClose = true;
            DockAreas = DockAreas.Document;
            LoadConfiguration(new ConfigurationXPT(targetProject));
        }

        #region IProjectDocument

        public ProjectNode ProjectNode
        {
            get { return treeModel; }
            set
            {
                treeModel = value;
                if (value != null && !string.IsNullOrEmpty(value.FullPath))
                    filePath = value.FullPath;
            }
        }

        /// <summary>The settings as the document was given them (or last saved them).</summary>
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
                LoadConfiguration(new ConfigurationXPT(value));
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
                if (isDirty == value)
                    return;
                isDirty = value;
                TabText = Text = Path.GetFileName(project.Name ?? "") + (value ? "*" : "");
                ModifiedEventHandler handler = callbackSinkHandle;
                if (handler != null)
                    handler(this, value);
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

        public bool IsRecording
        {
            get { return isRecording; }
        }

        public bool IsShutDownAllowed
        {
            get { return !isRecording; }
        }

        public event ProjectEventHandler ProjectOpened
        {
            add { primaryValueBinding += value; }
            remove { primaryValueBinding -= value; }
        }

        public event ProjectEventHandler ProjectClosed
        {
            add { secondaryValueBinding += value; }
            remove { secondaryValueBinding -= value; }
        }

        public event ProjectEventHandler ProjectSaved
        {
            add { tertiaryValueBinding += value; }
            remove { tertiaryValueBinding -= value; }
        }

        public event ProjectEventHandler ProjectRenamed
        {
            add { quaternaryValueBinding += value; }
            remove { quaternaryValueBinding -= value; }
        }

        public event LogEventHandler LogMessage
        {
            add { contextSource += value; }
            remove { contextSource -= value; }
        }

        public event ModifiedEventHandler ModifiedChanged
        {
            add { callbackSinkHandle += value; }
            remove { callbackSinkHandle -= value; }
        }

        public bool LoadProject(string path, bool reload, bool notify)
        {
            Project loaded = ProjectConverter.LoadProject(path);
            filePath = path;
            project = loaded;
            LoadConfiguration(new ConfigurationXPT(loaded));
            IsDirty = false;
            if (notify && ProjectNode != null)
                ProjectNode.TraceProject = loaded;
            return true;
        }

        /// <summary>With save set, the shown settings are written to the project file; without, nothing is written.</summary>
        public bool SaveProject(bool save)
        {
            if (!save)
                return true;
            string path = ProjectNode != null && !string.IsNullOrEmpty(ProjectNode.FullPath) ? ProjectNode.FullPath : filePath;
            return ConfirmAction(path, true, false);
        }

        /// <summary>Writes the shown settings to the path; false when the path is missing or the write fails.</summary>
        public bool ConfirmAction(string path, bool save, bool askUser)
        {
            if (string.IsNullOrEmpty(path))
                return false;
            if (askUser && MessageBox.Show(this, "Save " + path + "?", Text, MessageBoxButtons.OKCancel) != DialogResult.OK)
                return false;
            try
            {
                Project current = GetProjectConfiguration();
                if (save)
                {
                    new XmlFileStore<Project>(current, path, null).SaveXmlOverwrite();
                    lastSavedAt = DateTime.Now;
                }
                project = current;
                if (ProjectNode != null)
                {
                    ProjectNode.TraceProject = current;
                    ProjectNode.ProjectModified = false;
                }
                IsDirty = false;
                return true;
            }
            catch (Exception ex)
            {
                LogError(ex.Message);
                return false;
            }
        }

        /// <summary>True while the document holds changes to save.</summary>
        public bool CanClose()
        {
            return isDirty;
        }

        /// <summary>Checks the settings before the project is activated; a failure is reported when askUser is set.</summary>
        public bool TryOpen(bool askUser)
        {
            try
            {
                return ValidateAndStart(!askUser);
            }
            catch (ArgumentException ex)
            {
                if (askUser && !string.IsNullOrEmpty(ex.Message))
                    LogError(ex.Message);
                return false;
            }
        }

        public void ShowInPanel(DockPanel dockPanel, DockState dockState)
        {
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
            validationErrorProvider.Clear();
            SetRunningState(false);
        }

        public void Start()
        {
            SetRunningState(true);
        }

        public void Deactivate(bool save)
        {
            if (save)
                SaveProject(true);
            SetRunningState(false);
        }

        public void SetState(int stopped, int started, int stopping)
        {
            UpdateStatistics(stopped, started, stopping);
        }

        public void UpdateStatistics(int stopped, int started, int stopping)
        {
            SetRunningState(started > 0 || stopping > 0);
        }

        public void UpdateStatistics(int[] statistics)
        {
            UpdateStatistics(statistics[0], statistics[1], statistics[2]);
        }

        void ISupportInitialize.BeginInit()
        {
            isUpdating = true;
        }

        void ISupportInitialize.EndInit()
        {
            isUpdating = false;
        }

        #endregion

        /// <summary>The data providers of the timeline (the user marks).</summary>
        private DisplaySettings ProviderSource
        {
            get { return displaySettings; }
        }

        private void SetRunningState(bool running)
        {
            isRecording = running;
            newToolButton.Enabled = !running;
        }

        private void OnNameTextChanged(object sender, EventArgs e)
        {
            IsDirty = true;
        }

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            RefreshOutputEstimate();
        }

        private void LogError(string message)
        {
            LogError(message, new object[0]);
        }

        private void LogError(string message, object[] args)
        {
            Report("Error", message, args);
        }

        private void LogWarning(string message)
        {
            LogWarning(message, new object[0]);
        }

        private void LogWarning(string message, object[] args)
        {
            Report("Warning", message, args);
        }

        private void Report(string category, string message, object[] args)
        {
            string text = args != null && args.Length > 0 ? string.Format(message, args) : message;
            LogEventHandler handler = contextSource;
            if (handler != null)
                handler(this, ProjectNode, category, text);
            else
                System.Diagnostics.Trace.WriteLine(category + ": " + text);
        }

        /// <summary>Runs the checks of the settings on a pool thread; the result is shown on the form's thread.</summary>
        private void QueueBackgroundValidation()
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                bool valid;
                try
                {
                    valid = ValidateAllInputs(false);
                }
                catch (Exception)
                {
                    valid = false;
                }
                if (IsHandleCreated)
                    BeginInvoke(new Action<object>(ApplyValidation), valid);
            });
        }

        private void ApplyValidation(object state)
        {
            bool valid = state is bool && (bool)state;
            newToolButton.Enabled = valid && !isRecording;
        }

        private void UpdatePerformanceOptions(bool enabled)
        {
            timeoutNumeric.Enabled = enabled;
            sampleRateNumeric.Enabled = enabled;
        }

        /// <summary>True when the folder exists or can be made.</summary>
        private bool MapDirectoryPath(string directory)
        {
            if (string.IsNullOrEmpty(directory))
                return false;
            try
            {
                Directory.CreateDirectory(directory);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void ValidateStartSettings(bool showErrors)
        {
            ValidateTargetPathBox(this, new CancelEventArgs());
            ValidateTargetNameBox(this, new CancelEventArgs());
        }

        private void ValidateTargetPathBox(object sender, CancelEventArgs e)
        {
            RequireText(pathTextBox, e);
        }

        private void ValidateTargetNameBox(object sender, CancelEventArgs e)
        {
            RequireText(nameTextBox, e);
        }

        private void ValidateSecondaryPathBox(object sender, CancelEventArgs e)
        {
            RequireText(iisPhysicalPathTextBox, e);
        }

        private void ValidateSecondaryNameBox(object sender, CancelEventArgs e)
        {
            RequireText(serviceNameTextBox, e);
        }

        /// <summary>An enabled box must not be empty; the mark is cleared once it is filled (or disabled).</summary>
        private void RequireText(TextBox box, CancelEventArgs e)
        {
            bool missing = box.Enabled && box.Text.Trim().Length == 0;
            validationErrorProvider.SetError(box, missing ? "A value is required." : "");
        }

        private void UpdateTargetOptions(object sender, EventArgs e)
        {
            browseProcessButton.Enabled = !attachRadioButton.Checked;
            pathTextBox.Enabled = !attachRadioButton.Checked;
        }

        private void UpdateRecordingOptions(object sender, EventArgs e)
        {
            sampleRateNumeric.Enabled = enableSamplingCheckBox.Checked;
        }

        private void UpdateTriggerOptions(object sender, EventArgs e)
        {
            serviceProtocolComboBox.Enabled = serviceTypeComboBox.Enabled;
        }

        /// <summary>The target process has a name.</summary>
        private bool IsProcessPropOK()
        {
            Project current = project;
            if (current == null || current.TargetComputer == null || current.TargetComputer.Length == 0
                || current.TargetComputer[0].TargetProcess == null || current.TargetComputer[0].TargetProcess.Length == 0)
                throw new ArgumentException("The project has no target process.");
            return true;
        }

        /// <summary>The output folder passed the background check.</summary>
        private bool ValidateOutputDirectory(bool outputPathOk)
        {
            validationErrorProvider.SetError(exportPathTextBox, outputPathOk ? "" : "The output folder can't be written.");
            return outputPathOk || !exportPathTextBox.Enabled;
        }

        /// <summary>The target computer is named and answers (this computer always does).</summary>
        private bool IsTargetCommPropOK(bool outputPathOk, bool simpleMode)
        {
            string computer = project.TargetComputer[0].Name;
            return simpleMode || string.IsNullOrEmpty(computer) || PathHelper.IsComputerOn(computer);
        }

        /// <summary>No recording of the project runs yet.</summary>
        private bool IsReadyOK()
        {
            return !isRecording;
        }

        private void PerformUpload(bool upload)
        {
            hasPendingChanges = upload;
        }

        private static ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit ParseDelayUnit(string text)
        {
            string unit = (text ?? "").Trim().Split(' ')[0];
            ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit result;
            if (Enum.TryParse(unit, true, out result))
                return result;
            return ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit.s;
        }
    }
}
