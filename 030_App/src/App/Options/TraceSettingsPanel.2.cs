/*
 * Runs a docked document panel for one project's trace settings. The constructor creates the
 * filter editors and the counter collection, docks each one into its host, wires control events,
 * and loads the output directory from the first target process of the first target computer.
 * Events keep their handlers in private delegate fields that Subscribe and Unsubscribe update
 * without locks. LoadProject, Close2 and CanClose build ConfigurationXPT objects from the project
 * to write it, apply it or compare it. SetSplitterPosition turns error and warning counts into
 * pause and save button states, and those states drive the running flag behind IsDirty.
 */
namespace App.Options;

using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.Migration;

using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;
using Pelreza.SpeedTrace.TraceAgent.Configuration;
using Pelreza.SpeedTrace.TraceAgent.RemoteObject;
using System.Runtime.InteropServices;
using System.ComponentModel;
using WeifenLuo.WinFormsUI.Docking;

[Guid("4CB2C5AE-EA96-47a7-A738-8930C9EDE887")]
sealed partial class TraceSettingsPanel : DockContent, IProjectDockContent, ISupportInitialize, IShutdownGuard
{
    public TraceSettingsPanel(Project targetProject)
    {
        lastSaveTime = DateTime.MinValue;
        enabledStates = new Dictionary<Control, bool>();
        samplesDir = Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.SamplesDir;
        placeholder = FormatSizeUnit(1070);
        errorHints = new ErrorProvider();
        InitializeComponent();
        actionButton.Enabled = false;
        autoSaveCheck.CheckedChanged += new EventHandler(SyncEnabledState);
        nameBox.TextChanged += new EventHandler(OnNameChanged);
        project = targetProject;
        Load += new EventHandler(OnPlaceholderClick);
        // The five editors and the counter collection are created here, set to fill, and then each
        // is added to its own host panel.
        tracePanel = new FilterEditorControl();
        statsPanel = new FilterEditorControl();
        logPanel = new FilterEditorControl();
        settingsHolder = new BlackboxFilterEditorControl();
        summaryPanel = new ThreadFilterEditorControl();
        progressPanel = new PerformanceCounterCollection
             {
                        Dock = DockStyle.Fill
                      };

        settingsHolder.Dock = DockStyle.Fill;
        tracePanel.Dock = DockStyle.Fill;
        logPanel.Dock = DockStyle.Fill;
        statsPanel.Dock = DockStyle.Fill;
        summaryPanel.Dock = DockStyle.Fill;
        outputHost.Controls.Add(settingsHolder);
        traceHost.Controls.Add(tracePanel);
        statsHost.Controls.Add(statsPanel);
        logHost.Controls.Add(logPanel);
        summaryHost.Controls.Add(summaryPanel);
        progressHost.Controls.Add(progressPanel);
        progressPanel.LayoutChanged += new EventHandler(OnLayoutChanged);
        advancedCheck.Visible = false;
        ForEachControl(null);
        HookAllControls();
        AutoScroll = true;

        // This is a static event, so the checker keeps a reference to this panel for as long as
        // the handler stays attached.
        DiskspaceChecker.Error += new EventHandler<DiskspaceChecker.StringErrorArgs>(OnDiskspaceError);
        formatGroup.Controls.Add(firstRadio);
        formatGroup.Controls.Add(secondRadio);
        HelpButton = true;
        confirmCheck.Enabled = true;

        // This goes through the overridden Text setter; while SelectedNode is null it just stores
        // the value in base.Text.
        TabText = Text = Path.GetFileName(targetProject.Name);
        HideOnClose = true;
        DockAreas = DockAreas.Document;

        // Starts from the global output directory and uses the process's own directory only when
        // that is enabled. The text box still shows the process directory in both cases. The
        // indexing requires at least one target computer with at least one target process, or the
        // constructor throws.
        var output = SpeedTraceConfiguration.OutputDir;

        if (targetProject.TargetComputer[0].TargetProcess[0].TraceBuffer.OutputStorageDirectoryEnabled)
            output = targetProject.TargetComputer[0].TargetProcess[0].TraceBuffer.OutputStorageDirectory;

        outputDirBox.Enabled = targetProject.TargetComputer[0].TargetProcess[0].TraceBuffer.OutputStorageDirectoryEnabled;
        outputDirCheckBox.Checked = outputDirBox.Enabled;

        outputDirBox.Text = targetProject.TargetComputer[0].TargetProcess[0].TraceBuffer.OutputStorageDirectory;
        CheckDiskSpaceAsync(output);

        try
        {
            // Any exception from clamping or assigning the limit is swallowed, and the designer's
            // value stays.
            limitInput.Value = MemoryUsage.ClampMegabytes(50);
        }
        catch { }

        minInput.Enabled = true;
        cacheSizeNumeric.Enabled = true;

        // Subscribed last, so state changes made earlier in the constructor never reach
        // OnStateChanged.
        actionButton.StateChanged += new EventHandler(OnStateChanged);
    }

    private const decimal DefaultLimit = 50;

    /// <summary>
    /// Adds value to the delegate in field by combining it onto a snapshot and retrying if another
    /// thread replaced the field first. Example: thread A reads null and thread B stores h1. A's
    /// CompareExchange then returns h1 rather than null, so A loops and combines onto h1.
    /// </summary>
    private static void Subscribe<T>(ref T field, T value) where T : class
    {
        T current = field;
        T previous;
        do
        {
            previous = current;
            T combined = (T)(object)Delegate.Combine((Delegate)(object)previous, (Delegate)(object)value);
            current = Interlocked.CompareExchange<T>(ref field, combined, previous);
        }
        while (!object.ReferenceEquals(current, previous));
    }

    /// <summary>
    /// Works like Subscribe but uses Delegate.Remove. Removing the last handler leaves the field
    /// null, which the null checks before raising rely on.
    /// </summary>
    private static void Unsubscribe<T>(ref T field, T value) where T : class
    {
        T current = field;
        T previous;
        do
        {
            previous = current;
            T reduced = (T)(object)Delegate.Remove((Delegate)(object)previous, (Delegate)(object)value);
            current = Interlocked.CompareExchange<T>(ref field, reduced, previous);
        }
        while (!object.ReferenceEquals(current, previous));
    }

    public event AnimatorCallbackHandler AnimatorCallback
    {
        add
        {
            Subscribe(ref animatorCallback, value);
        }
        remove
        {
            Unsubscribe(ref animatorCallback, value);
        }
    }

    /// <summary>
    /// ModifiedChanged handlers live in projectRenamed, which LoadProject raises with false after a
    /// successful write.
    /// </summary>
    public event ModifiedEventHandler ModifiedChanged
    {
        add
        {
            Subscribe(ref projectRenamed, value);
        }
        remove
        {
            Unsubscribe(ref projectRenamed, value);
        }
    }

    public event ProjectEventHandler ProjectOpened
    {
        add
        {
            Subscribe(ref projectChangedHandler, value);
        }
        remove
        {
            Unsubscribe(ref projectChangedHandler, value);
        }
    }

    public event ProjectEventHandler ProjectClosed
    {
        add
        {
            Subscribe(ref traceStopped, value);
        }
        remove
        {
            Unsubscribe(ref traceStopped, value);
        }
    }

    public event ProjectEventHandler ProjectRecordingStarted
    {
        add
        {
            Subscribe(ref selectionChangedHandler, value);
        }
        remove
        {
            Unsubscribe(ref selectionChangedHandler, value);
        }
    }

    public event ProjectEventHandler ProjectRecordingStopped
    {
        add
        {
            Subscribe(ref applyRequestedHandler, value);
        }
        remove
        {
            Unsubscribe(ref applyRequestedHandler, value);
        }
    }

    public event ProjectMessageHandler MessageLogged
    {
        add
        {
            Subscribe(ref errorRaised, value);
        }
        remove
        {
            Unsubscribe(ref errorRaised, value);
        }
    }

    public IProjectDockContent Document
    {
        get
        {
            return this;
        }
    }

    /// <summary>
    /// Returns the project's GUID, not its Name, so the value stays the same when LoadProject sets
    /// Name to a new path.
    /// </summary>
    public string ProjectName
    {
        get
        {
            return project.GUID;
        }
    }

    public void BeginInit()
    {
        connectionVerified = true;
    }

    public void EndInit()
    {
        connectionVerified = false;
    }

    public Project TargetProject
    {
        get
        {
            return project;
        }
        set
        {
            // Assigning also refreshes the controls through UpdateFromProject.
            project = value;
            UpdateFromProject();
        }
    }

    public Project ActiveProject
    {
        get
        {
            // Once the window handle exists, the project comes from the parameterless LoadProject
            // overload instead of the stored field.
            if (base.Created)
            {
                return LoadProject();
            }

            return project;
        }
    }

    /// <summary>
    /// Walks the tree depth-first and marks children before their parent. When called with null it
    /// starts at this panel, and every control gets the same error text.
    /// </summary>
    public void AttachControl(Control control = null)
    {
        if (control == null)
            control = this;

        foreach (Control child in control.Controls)
        {
            AttachControl(child);
        }

        errorHints.SetError(control, FormatSizeUnit(1087));
    }

    /// <summary>
    /// Validates unless skipValidation is set, then writes the active project's configuration to
    /// path and adopts path as the project's name. It returns false on a failed validation or on
    /// any exception, which is reported rather than thrown.
    /// </summary>
    public bool LoadProject(string path, bool skipValidation, bool updateTitle = true)
    {
        if (!skipValidation)
        {
            if (ValidateWithRetry() == false)
                return false;
        }

        try
        {
            Project project = ActiveProject;
            // The version is stamped before writing, so it stays changed even if SaveToFile
            // throws.
            project.ProductVersion = Pelreza.SpeedTrace.Migration.VersionInfo.GetProductVersion();
            ConfigurationXPT configuration = new ConfigurationXPT(project);
            configuration.SaveToFile(path);
            project.Name = path;

            ReportInfo(StringTable.GetString(746) + path + StringTable.GetString(793), new object[] { });
            // Reassigning runs UpdateFromProject, and the node below then reads ActiveProject
            // again.
            TargetProject = project;

            if (SelectedNode != null)
                SelectedNode.TraceProject = ActiveProject;

            if (projectRenamed != null)
                projectRenamed(this, false);

            if (updateTitle)
                TabText = Text = Path.GetFileName(path);
        }
        catch (Exception e)
        {
            string errString = StringTable.GetString(796) + e.Message;
            ReportError(errString, new object[] { });
            return false;
        }

        return true;
    }

    public void Stop()
    {
        // If Shutdown throws, the exception is swallowed and session keeps its reference.
        try
        {
            if (session != null)
                session.Shutdown();
            session = null;
        }
        catch (Exception)
        {
        }
    }

    public void Close2(bool force = false)
    {
        // Without force the configuration is applied only once; isConfigSaved blocks repeat calls.
        if (force == false)
        {
            if (isConfigSaved)
                return;
        }

        ConfigurationXPT configuration = new ConfigurationXPT(TargetProject);

        LoadConfiguration(configuration);

        isConfigSaved = true;
        // The preflight check runs with a null sender and null arguments after the new
        // configuration is applied.
        OnPreflightCheck(null, null);
    }

    /// <summary>
    /// Returns if ShutDown is allowed.
    /// </summary>
    public bool IsShutDownAllowed
    {
        get
        {
            // True exactly when CanClose is false: when project is null, or when its configuration
            // XML equals the one built from ActiveProject.
            return CanClose() == false;
        }
    }

    public override string Text
    {
        get
        {
            if (SelectedNode == null)
                return base.Text;

            return SelectedNode.Caption;
        }
        set
        {
            // If the node's path already matches the project name, nothing happens. Otherwise the
            // project is written to that path. Passing updateTitle false keeps the nested
            // LoadProject from setting Text again and recursing.
            if (SelectedNode != null)
            {
                if (ActiveProject.Name == SelectedNode.FullPath)
                    return;

                LoadProject(SelectedNode.FullPath, true, false);
                base.Text = Path.GetFileName(SelectedNode.FullPath);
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
            return running;
        }
        set
        {
            // Ignored before the handle exists and when the value does not change.
            // UpdateRunningState sees the new value while running still holds the old one.
            if (!base.Created)
                return;

            if (value == running)
                return;
            UpdateRunningState(value);
            running = value;
        }
    }

    public ProjectNode SelectedNode
    {
        get
        {
            return tabState;
        }
        set
        {
            tabState = value;
        }
    }

    private bool IsReadOnly
    {
        get
        {
            return outputFileTextBox.ReadOnly;
        }
    }

    private string CurrentServiceName
    {
        get
        {
            return ControlHelper.ExtractServiceName(outputFileTextBox.Text);
        }
    }

    /// <param name="active">enables the pause button and disables the save button when true</param>
    public void SetActivation(bool active)
    {
        pauseButton.Enabled = active;
        saveButton.Enabled = !pauseButton.Enabled;
    }

    /// <summary>
    /// Shows the number of errors and warnings in the tool strip.
    /// </summary>
    /// <param name="errorCount">Error Count</param>
    /// <param name="warningCount">Warning Count</param>
    public void SetSplitterPosition(int errorCount, int warningCount)
    {
        if (toolStrip.Visible == false)
            return;

        previousButton.Text = String.Format(StringTable.GetString(897) + FormatSizeUnit(errorCount));
        nextButton.Text = String.Format(StringTable.GetString(928) + FormatSizeUnit(warningCount));

        previousButton.Enabled = errorCount > 0;
        nextButton.Enabled = warningCount > 0;

        if (warningCount + errorCount > 0)
        {
            hasOutputFiles = true;
            pauseButton.Enabled = true;
            saveButton.Enabled = false;
            if (SelectedNode != null)
                SelectedNode.HasIssues = true;
        }
        else if (SelectedNode == null || !SelectedNode.HasIssues || (hasOutputFiles && stepInput.Value == decimal.One))
        {
            pauseButton.Enabled = false;
            saveButton.Enabled = true;
        }

        // Enforces again that save is off whenever pause is on, which covers the case where
        // neither branch ran.
        if (pauseButton.Enabled)
        {
            saveButton.Enabled = !pauseButton.Enabled;
        }
        // The running flag follows the save button: a disabled save means running.
        IsDirty = !saveButton.Enabled;
    }

    public bool Validate()
    {
        // GetResultOrNull runs through the form helper. A null result counts as failed validation.
        object result = ControlHelper.InvokeOnForm(new ControlHelper.ConfirmationKey(GetResultOrNull), this);
        if (result == null)
            return false;

        return (bool)result;
    }

    public bool CanClose()
    {
        // A missing project can never be closed this way. A project without target computers
        // always can.
        if (project == null)
            return false;

        if (project.TargetComputer == null)
            return true;

        // Compares the XML of the stored project with the XML built from ActiveProject. Any
        // difference makes CanClose true.
        ConfigurationXPT analyzerConfiguration = new ConfigurationXPT(ActiveProject);

        if (project != null)
            return !ConfigurationXPT.FromProject(project).ToXml(false).Equals(analyzerConfiguration.ToXml(false));

        return true;
    }
}
