/*
 * Collects the settings for one of three ways to start a trace (launch an application, wait for a
 * process, attach to a running one) and passes them to the main window on toolbar clicks. The
 * toolbar buttons are not owned here: the button properties read them from Context on every
 * access, OnLoad attaches click handlers once, and Dispose removes them. Stored settings flow from
 * Context.Options into the fields through LoadConfigParams, after the Context setter has
 * registered their keys. Path changes in the embedded browse control set the Start button's
 * enabled state and fill in the target name, working directory and bitness. The selected tab
 * decides which toolbar buttons are visible and which one gets the centering margin.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Pelreza.Common;

using Pelreza.SpeedTrace;
using Pelreza.SpeedTrace.TraceProcessing;

using Analysis;


namespace Pelreza.RuntimeAnalyzer.Controls
{
	/// <summary>
	/// Settings panel with three tabs for how a trace starts: launch an application, wait for an
	/// upcoming process, or attach to a running one. Context must be set before the control loads,
	/// because OnLoad and the toolbar button properties go through it.
	/// </summary>
	public partial class RtaTraceJobCreatorControl : System.Windows.Forms.UserControl
	{
        #region Fields
        /// <summary>
        /// Backing value for ReadOnly. Only the ReadOnly setter writes it.
        /// </summary>
        bool									m_readOnly = false;
		/// <summary>
		/// Set only through Context and cleared in Dispose. Every toolbar button property
		/// dereferences it, so those properties throw NullReferenceException while it is null.
		/// </summary>
		IMainWindow								m_context;
        /// <summary>
        /// Written only by the ProcessesToAttach setter. Typing in textBoxAttachToProcess or
        /// picking a process in the browser dialog does not update it, so it can differ from the
        /// text box.
        /// </summary>
        string                                  m_processesToAttach;
		/// <summary>
		/// Set at the end of the first OnLoad, so the handler wiring that comes before it runs only
		/// once.
		/// </summary>
		bool									mIsLoaded = false;
		private System.ComponentModel.IContainer components = null;
        private StyledTabControl tabControlTraceJob;
		private StyledTabPage tabPageStartApplication;
		private StyledTabPage tabPageAttachUpcoming;
		private StyledTabPage tabPageAttachRunning;
		private System.Windows.Forms.LinkLabel labelProcess;
		private System.Windows.Forms.TextBox textBoxAttachToProcess;
		private System.Windows.Forms.TextBox textBoxWaitForProcessName;
        private System.Windows.Forms.Label labelWaitForTargetProcessName;
		private System.Windows.Forms.TextBox textBoxWaitForArguments;
		private System.Windows.Forms.Label labelWaitForTargetStartArgs;
		private System.Windows.Forms.Button buttonBrowseProcesses;
		private System.Windows.Forms.ImageList imageListTask;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox textBoxTargetProcessArguments;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox checkBoxTargetProcessPlatform32Bit;
		private System.Windows.Forms.TextBox textBoxTargetProcessName;
		private System.Windows.Forms.NumericUpDown numericUpdownNumberOfProcesses;
		private System.Windows.Forms.NumericUpDown numericUpDownWaitForNumberOfProcesses;
		private System.Windows.Forms.Label labelWaitForNumberOfProcesses;
        /// <summary>
        /// Each property returns the same Context button object on every read. The handlers that
        /// OnLoad attaches to these buttons therefore live on buttons owned by the main window, not
        /// by this control.
        /// </summary>
        public System.Windows.Forms.ToolStripButton ButtonAttachProcess
        {
            get { return Context.ZoomInButton; }
        }
        public System.Windows.Forms.ToolStripButton ButtonStartApplication
        {
            get { return Context.RecordButton; }
        }
        public System.Windows.Forms.ToolStripButton ButtonCancelWaitForTargetProcess
        {
            get { return Context.StopButton; }
        }
        public System.Windows.Forms.ToolStripButton ButtonWaitForStartup
        {
            get { return Context.SaveButton; }
        }
        public System.Windows.Forms.ToolStripButton ButtonWaitForStartupCancel
        {
            get { return Context.OpenButton; }
        }
		private ApplicationBrowseControl applicationBrowseControl1;
		MakarovDev.ExpandCollapsePanel.ExpandCollapsePanel targetProcessPanel;
        /// <summary>
        /// The setter writes both the field and the text box. A changed text raises TextChanged,
        /// which recomputes ButtonAttachProcess.Enabled.
        /// </summary>
        public string ProcessesToAttach
        {
            get { return m_processesToAttach; }
            internal set 
            {
                m_processesToAttach = value;
                textBoxAttachToProcess.Text = value;
            }
        }
        /// <summary>
        /// Created with the control. LogoInit runs on it in the constructor and on every tab
        /// change, and Dispose disposes it and sets it to null.
        /// </summary>
        ProcessBrowserDialog m_processSelector = new ProcessBrowserDialog();
        #endregion

        #region Methods (Related To Open/Save Project)
        /// <summary>
        /// InitializeComponent must run first, because every statement below uses controls it
        /// creates.
        /// </summary>
        public RtaTraceJobCreatorControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            // Do not show the tab closers
            tabControlTraceJob.DisplayStyleProvider.ShowTabCloser = false;

            // Init tab images list
            imageListTask.Images.Add(ImageResources.newprojapp);
            // Images are added in this order, so they take indices 0, 1 and 2, which the
            // ImageIndex assignments below depend on.
            imageListTask.Images.Add(ImageResources.attachtonewprocess);
            imageListTask.Images.Add(ImageResources.attachtoprocess);

            // Assign custom image for the main tabs
            tabPageStartApplication.ImageIndex  = 0;
            tabPageAttachUpcoming.ImageIndex    = 1;
            tabPageAttachRunning.ImageIndex     = 2;

            // When the platform needs no 32/64-bit choice, the box is forced checked and hidden,
            // so every later read of Checked yields true.
            if (!ProcessPlatformHelper.IsPre64Needed)
            {
                checkBoxTargetProcessPlatform32Bit.Checked = true;
                checkBoxTargetProcessPlatform32Bit.Visible = false;
            }

            // Add the Handler for the App-Path-Change-Event
            ApplicationBrowseControl.ApplicationChanged =
                (Action<bool>)Delegate.Combine(ApplicationBrowseControl.ApplicationChanged, 
                            new Action<bool>(OnApplicationBrowseChanged));

            // LogoInit is also called again on every tab change.
            m_processSelector.LogoInit();

            // Recent-application history is saved on process exit, because the control may never
            // be disposed before then.
            System.Windows.Forms.Application.ApplicationExit += new EventHandler(OnApplicationClosing);
		}

        /// <summary>
        /// Pass-through to the embedded browse control, which owns the history store.
        /// </summary>
        HistoryStore HistoryWriter
        {
            get { return ApplicationBrowseControl.HistoryWriter; }
        }
        /// <summary>
        /// Pass-through to the browse control, which reads and writes the history at this path.
        /// </summary>
        internal string HistoryPath
        {
            get { return ApplicationBrowseControl.HistoryPath; }
            set { ApplicationBrowseControl.HistoryPath = value; }
        }
        ApplicationBrowseControl ApplicationBrowseControl
        {
            get { return applicationBrowseControl1; }
        }

        #endregion

        #region Control Event Handling

        /// <summary>
        /// OnLoad can run more than once if the control is re-parented. mIsLoaded keeps the toolbar
        /// Click handlers from being attached twice, which would fire each action twice per click.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Calling base.OnLoad before the guard lets the Load event reach subscribers on every
            // load, not only on the first.
            base.OnLoad(e);

            if (mIsLoaded)
                return;

            // Add the Handler for for the button clicks
            ButtonStartApplication.Click += new EventHandler(ButtonStartApplication_Click);
            ButtonCancelWaitForTargetProcess.Click += new EventHandler(ButtonCancelWaitForTargetProcess_Click);
            ButtonAttachProcess.Click += new EventHandler(ButtonAttachProcess_Click);
            ButtonWaitForStartup.Click += new EventHandler(ButtonWaitForStartup_Click);
            ButtonWaitForStartupCancel.Click += new EventHandler(ButtonWaitForStartupCancel_Click);

            // Calling the tab handler directly applies the visibility and margins of the initially
            // selected tab, since SelectedIndexChanged does not fire for the first tab.
            tabControlTraceJob_SelectedIndexChanged(null, null);

            mIsLoaded = true;
        }

        /// <summary>
        /// Pages are removed and re-added in a fixed order, so the tab order never depends on the
        /// order of the flags. With all flags false the control shows no tabs.
        /// </summary>
        public void RebuildAttachTypeTabs(bool hasStartApp, bool hasWaitForProcess, bool hasAttachToProcess)
        {
            // Clear only detaches the pages, so the page fields remain usable and can be added
            // again below.
            tabControlTraceJob.TabPages.Clear();

            if (hasStartApp)
                tabControlTraceJob.Controls.Add(tabPageStartApplication);
            if (hasWaitForProcess)
                tabControlTraceJob.Controls.Add(tabPageAttachUpcoming);
            if (hasAttachToProcess)
                tabControlTraceJob.Controls.Add(tabPageAttachRunning);
        }

        /// <summary>
        /// Hooked to Application.ApplicationExit in the constructor and unhooked in Dispose.
        /// </summary>
        void OnApplicationClosing(object sender, EventArgs e)
        {
            ApplicationBrowseControl.SaveHistory();
        }

        void ButtonCancelWaitForTargetProcess_Click(object sender, EventArgs e)
        {
            // Both cancel buttons lead to the same ClearResults call.
            Context.ClearResults();
        }

        void ButtonWaitForStartup_Click(object sender, EventArgs e)
        {
            // The count comes from a NumericUpDown limited to 1..9999, so the decimal-to-int cast
            // cannot overflow. The argument filter starts as "*" in the designer.
            Context.AddFilter(textBoxWaitForProcessName.Text, textBoxWaitForArguments.Text, (int)numericUpDownWaitForNumberOfProcesses.Value);
        }
        
        void ButtonWaitForStartupCancel_Click(object sender, EventArgs e)
        {
            Context.ClearResults();
        }

        void ButtonAttachProcess_Click(object sender, System.EventArgs e)
        {
            // Passes the raw text of the attach box, which can be typed by hand or filled from the
            // process browser.
            Context.ExportReport(textBoxAttachToProcess.Text);
        }

        /// <summary>
        /// An existing non-empty value is kept. A missing or empty value is written as
        /// String.Empty.
        /// </summary>
        void AddConfigParam(string param)
        {
            if (String.IsNullOrEmpty(Context.Options.GetConfigParamValue(param)))
                Context.Options.AddOrReplaceConfigParam(param, String.Empty);
        }
       
        /// <summary>
        /// These three properties store nothing here. They read and write the browse control's
        /// values.
        /// </summary>
        internal string ApplicationToExecute
        {
            get { return ApplicationBrowseControl.ApplicationToExecute; }
            set { ApplicationBrowseControl.ApplicationToExecute = value; }
        }
        internal string StartArguments
        {
            get { return ApplicationBrowseControl.StartArguments; }
            set { ApplicationBrowseControl.StartArguments = value; }
        }
        internal string WorkingDirectory
        {
            get { return ApplicationBrowseControl.WorkingDirectory; }
            set { ApplicationBrowseControl.WorkingDirectory = value; }
        }



        /// <summary>
        /// AddOrUpdate takes the process count before the 32-bit flag, while StartAnalysis takes
        /// the flag before the count. Keep this order if either call changes.
        /// </summary>
        private void ButtonStartApplication_Click(object sender, System.EventArgs e)
        {
            // The history entry is written and saved before the analysis starts, so the launch
            // settings are kept even if starting fails.
            HistoryWriter.AddOrUpdate(ApplicationToExecute, StartArguments, WorkingDirectory,
                textBoxTargetProcessName.Text, textBoxTargetProcessArguments.Text, 
                (int)numericUpdownNumberOfProcesses.Value, checkBoxTargetProcessPlatform32Bit.Checked);
            // Saving right away writes the history to disk now, not only at ApplicationExit
            // through OnApplicationClosing.
            HistoryWriter.Save();

            Context.StartAnalysis(ApplicationToExecute, StartArguments, WorkingDirectory,
                textBoxTargetProcessName.Text, textBoxTargetProcessArguments?.Text,
                checkBoxTargetProcessPlatform32Bit.Checked, (int)numericUpdownNumberOfProcesses.Value);
        }

        /// <summary>
        /// This method is also reached through the link label and ShowProcessBrowser. Off the UI
        /// thread it marshals itself onto that thread and returns. Dialog failures are swallowed so
        /// the panel stays usable.
        /// </summary>
        private void buttonBrowseProcesses_Click(object sender, System.EventArgs e)
        {
            // The marshaled call re-enters this method on the UI thread with the same sender and
            // arguments.
            if (Pelreza.Common.Utility.InvokeRequired(this))
            {
                try
                {
                    Invoke(new EventHandler(buttonBrowseProcesses_Click), new object[] { sender, e });
                }
                catch { }
                return;
            }

            try
            {
                // The text box changes only when the dialog returns OK. Its TextChanged handler
                // then enables ButtonAttachProcess when a name was chosen.
                if (m_processSelector.ShowDialog(this) == DialogResult.OK)
                    textBoxAttachToProcess.Text = m_processSelector.SelectedProcessName;
            }
            catch { }
        }

        private void textBoxAttachToProcess_TextChanged(object sender, EventArgs e)
        {
            // An empty attach box leaves nothing to pass to ExportReport, so the button stays
            // disabled.
            ButtonAttachProcess.Enabled = !string.IsNullOrEmpty(textBoxAttachToProcess.Text);
        }

        private void labelProcess_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The link's event args are passed on as plain EventArgs. The browse handler does not
            // read them.
            buttonBrowseProcesses_Click(sender, e);
        }

        /// <summary>
        /// Start-wait needs a process name. Whenever it becomes available, Cancel is disabled
        /// because no wait is pending yet.
        /// </summary>
        private void textBoxWaitForProcessName_TextChanged(object sender, System.EventArgs e)
        {
            // A process name typed or loaded from config enables the button, and clearing the box
            // disables it.
            ButtonWaitForStartup.Enabled = !string.IsNullOrEmpty(textBoxWaitForProcessName.Text);

            if (ButtonWaitForStartup.Enabled)
                ButtonWaitForStartupCancel.Enabled = false;
        }

        /// <summary>
        /// The Start button is enabled at once from whether the file exists. The field updates are
        /// posted with BeginInvoke so they run after the browse control has finished raising its
        /// event.
        /// </summary>
        private void OnApplicationBrowseChanged(bool cleanArgs)
        {
            // File.Exists returns false for a null, empty or invalid path, so any of these
            // disables Start.
            bool isApplicationFileFound = File.Exists(ApplicationToExecute);

            ButtonStartApplication.Enabled = isApplicationFileFound;

            // BeginInvoke needs the control's window handle to exist. The flag is captured before
            // posting, so the deferred code uses the result checked here.
            BeginInvoke(new MethodInvoker(delegate
            {
                if (isApplicationFileFound)
                {
                    // cleanArgs comes from the browse control on a real application change.
                    // ReadOnly passes false so that re-enabling the panel does not overwrite the
                    // working directory or the target name the user has edited.
                    if (cleanArgs)
                    {
                        // For example, an application path C:\Apps\demo.exe gives the working
                        // directory C:\Apps and the target name demo.exe, and that name is then
                        // passed to OpenSession.
                        WorkingDirectory = Path.GetDirectoryName(ApplicationToExecute);
                        textBoxTargetProcessName.Text = Path.GetFileName(ApplicationToExecute);
                        Context.OpenSession(textBoxTargetProcessName.Text);
                    }
                    if (ProcessPlatformHelper.IsPre64Needed)
                    {
                        // Only .exe files are probed for bitness. Any other target, such as a
                        // script, is taken to be 32-bit.
                        if (Path.GetExtension(textBoxTargetProcessName.Text)?.ToLower() == ".exe")
                        {
                            // The extension is checked on the target name text, but the bitness
                            // probe reads the file at ApplicationToExecute. The box is checked
                            // exactly when the probe reports a non-64-bit executable.
                            checkBoxTargetProcessPlatform32Bit.Checked = !ProcessPlatformHelper.IsExe64Bit(ApplicationToExecute);
                        }
                        else
                        {
                            checkBoxTargetProcessPlatform32Bit.Checked = true;
                        }
                    }
                }
            }));
        }

        internal void CollapseTargetProcessPanel()
        {
            // After this, IsTargetProcessPanelExpanded returns false, and the panel's
            // ExpandCollapse handler calls Context.ResetLayout.
            targetProcessPanel.IsExpanded = false;

        }

        /// <summary>
        /// The toolbar buttons belong to the main window and are shared by all tabs, so each tab
        /// shows only its own pair. The other buttons get a zero margin so the centering offset
        /// applies to one visible button only.
        /// </summary>
        private void tabControlTraceJob_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs on every tab change and also on the direct call from OnLoad.
            m_processSelector.LogoInit();

            if (tabControlTraceJob.SelectedTab == tabPageStartApplication)
            {
                // The button is pushed right by half the control width less 177 pixels to roughly
                // center it. For example, a width of 814 gives a left margin of 230. A width under
                // 354 makes the value negative.
                ButtonStartApplication.Margin = new Padding((this.Width / 2) - 177, 0, 0, 0);
                // Zero margins on the hidden buttons keep them from shifting the layout when
                // another tab shows them again.
                ButtonWaitForStartup.Margin = new Padding(0, 0, 0, 0);
                ButtonAttachProcess.Margin = new Padding(0, 0, 0, 0);

                ButtonStartApplication.Visible = true;
                ButtonCancelWaitForTargetProcess.Visible = true;
                ButtonWaitForStartup.Visible = false;
                ButtonWaitForStartupCancel.Visible = false;
                ButtonAttachProcess.Visible = false;
            }
            else if (tabControlTraceJob.SelectedTab == tabPageAttachUpcoming)
            {
                ButtonStartApplication.Visible = false;
                ButtonCancelWaitForTargetProcess.Visible = false;
                ButtonWaitForStartup.Visible = true;

                ButtonStartApplication.Margin = new Padding(0, 0, 0, 0);
                // Uses the same width-based offset as the Start tab, applied to the wait button
                // instead.
                ButtonWaitForStartup.Margin = new Padding((this.Width / 2) - 177, 0, 0, 0);
                ButtonAttachProcess.Margin = new Padding(0, 0, 0, 0);

                ButtonWaitForStartupCancel.Visible = true;
                ButtonAttachProcess.Visible = false;
            }
            else if (tabControlTraceJob.SelectedTab == tabPageAttachRunning)
            {
                // Of the three tabs, only the attach-running tab calls ShowOnTaskSwitch.
                m_processSelector.ShowOnTaskSwitch();

                ButtonStartApplication.Visible = false;
                ButtonCancelWaitForTargetProcess.Visible = false;
                ButtonWaitForStartup.Visible = false;
                ButtonWaitForStartupCancel.Visible = false;
                
                ButtonStartApplication.Margin = new Padding(0, 0, 0, 0);
                ButtonWaitForStartup.Margin = new Padding(0, 0, 0, 0);
                ButtonAttachProcess.Margin = new Padding((this.Width / 2) - 177, 0, 0, 0);

                ButtonAttachProcess.Visible = true;
            }
        }

        public string SelectedTab
        {
            get
            {
                // When no tab is selected, for example after RebuildAttachTypeTabs(false, false,
                // false), this still returns "StartApplication".
                if (tabControlTraceJob.SelectedTab == tabPageAttachRunning)
                    return "AttachRunning";
                else if (tabControlTraceJob.SelectedTab == tabPageAttachUpcoming)
                    return "AttachUpcoming";
                else
                    return "StartApplication";
            }
            set
            {
                // Matching ignores case. Null or any unknown value selects the Start Application
                // tab, mirroring the getter's fallback.
                switch (value?.ToLower())
                {
                    case "attachrunning":
                        // Assigning a different tab raises SelectedIndexChanged, which rearranges
                        // the toolbar buttons for that tab.
                        tabControlTraceJob.SelectedTab = tabPageAttachRunning;
                        break;
                    case "attachupcoming":
                        tabControlTraceJob.SelectedTab = tabPageAttachUpcoming;
                        break;
                    default:
                        tabControlTraceJob.SelectedTab = tabPageStartApplication;
                        break;
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// While read-only, every input and the action buttons are disabled. Clearing it recomputes
        /// each button from the current field contents instead of restoring its old state. Both
        /// cancel buttons stay disabled until a wait starts.
        /// </summary>
        public bool ReadOnly
        {
            get { return m_readOnly; }
            internal set
            {
                // Each input control is enabled exactly when the panel is not read-only.
                m_readOnly = value;
                ApplicationBrowseControl.Enabled = !value;
                textBoxWaitForProcessName.Enabled = !value;
                textBoxWaitForArguments.Enabled = !value;
                textBoxAttachToProcess.Enabled = !value;
                textBoxTargetProcessName.Enabled = !value;
                textBoxTargetProcessArguments.Enabled = !value;
                buttonBrowseProcesses.Enabled = !value;
                labelProcess.Enabled = !value;
                checkBoxTargetProcessPlatform32Bit.Enabled = !value;
                numericUpDownWaitForNumberOfProcesses.Enabled = !value;
                numericUpdownNumberOfProcesses.Enabled = !value;
                
                if (value)
                {
                    // Going read-only leaves both cancel buttons as they are, so a cancel already
                    // in progress stays available.
                    ButtonStartApplication.Enabled = false;
                    ButtonWaitForStartup.Enabled = false;
                    ButtonAttachProcess.Enabled = false;
                }
                else
                {
                    ButtonCancelWaitForTargetProcess.Enabled = false;
                    ButtonWaitForStartup.Enabled = !string.IsNullOrEmpty(textBoxWaitForProcessName.Text);
                    ButtonWaitForStartupCancel.Enabled = false;
                    ButtonAttachProcess.Enabled = !string.IsNullOrEmpty(textBoxAttachToProcess.Text);
                    // Passing false recomputes Start's enabled state and the 32-bit box from the
                    // current application path without overwriting the working directory or target
                    // name.
                    OnApplicationBrowseChanged(false);
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread and blocks the caller until done. The numeric controls are loaded
        /// through Text, so a stored value outside 1..9999 is not applied by that assignment alone.
        /// </summary>
        public void LoadConfigParams()
		{
            // The three launch values go straight to the browse control. Every other value goes
            // through LoadConfigParamText, which writes only on change.
            Action action = () =>
            {
                ApplicationToExecute = Context.Options.GetConfigParamValue("ToExecute");
                StartArguments = Context.Options.GetConfigParamValue("StartArguments");
                WorkingDirectory = Context.Options.GetConfigParamValue("WorkingDirectory");

                LoadConfigParamText(textBoxTargetProcessName, "TargetProcessName");
                LoadConfigParamText(textBoxTargetProcessArguments, "TargetProcessArguments");
                // A NumericUpDown takes a text value when it validates its text, not when Text is
                // assigned. Text that does not parse leaves Value as it was.
                LoadConfigParamText(numericUpdownNumberOfProcesses, "NumberOfProcesses");
                LoadConfigParamText(textBoxWaitForProcessName, "WaitForProcessName");
                LoadConfigParamText(textBoxWaitForArguments, "WaitForStartArguments");
                LoadConfigParamText(numericUpDownWaitForNumberOfProcesses, "WaitNumberOfProcesses");
                LoadConfigParamText(textBoxAttachToProcess, "AttachToProcessName");
                // "TabText" is loaded into the control's own Text, not into SelectedTab.
                LoadConfigParamText(this, "TabText");
            };

            // The action runs on the UI thread, so callers on other threads can use this method.
            UiHelper.InvokeSynchronously(this, action);
        }
        private void LoadConfigParamText(Control control, string param)
        {
            // The value comes from Context.Options. Keys registered by the Context setter with no
            // saved value read back as empty.
            string loadedText = Context.Options.GetConfigParamValue(param);
            // Assigning only when the text differs avoids raising TextChanged, which would
            // otherwise re-run the button enabling logic.
            if (control.Text != loadedText)
                control.Text = loadedText;
        }
        #endregion

        #region Methods (General)
        /// <summary>
        /// Switches to the attach tab first so the chosen process name lands in the visible text
        /// box.
        /// </summary>
        public void ShowProcessBrowser()
        {
            // Changing the tab runs SelectedIndexChanged, which calls ShowOnTaskSwitch and shows
            // the attach button before the dialog opens.
            tabControlTraceJob.SelectedTab = tabPageAttachRunning;
            // With null arguments, the browse handler still marshals to the UI thread, opens the
            // dialog and fills the attach box.
            buttonBrowseProcesses_Click(null, null);
        }

        internal void DisableWaitForStartupButtons()
        {
            // Only the cancel buttons are turned off here. The start buttons keep their state.
            ButtonWaitForStartupCancel.Enabled = false;
            ButtonCancelWaitForTargetProcess.Enabled = false;
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			// Only designer components are disposed here. The rest of the cleanup below runs for
			// both disposing and finalizer calls.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}

            // Remove the button handlers
            try
            {
                // Removing new delegate instances works because delegate equality compares the
                // target and the method. If Context is already null, this line throws and the rest
                // of the block is skipped.
                ButtonStartApplication.Click -= new EventHandler(ButtonStartApplication_Click);
                ButtonCancelWaitForTargetProcess.Click -= new EventHandler(ButtonCancelWaitForTargetProcess_Click);
                ButtonAttachProcess.Click -= new EventHandler(ButtonAttachProcess_Click);
                ButtonWaitForStartup.Click -= new EventHandler(ButtonWaitForStartup_Click);
                ButtonWaitForStartupCancel.Click -= new EventHandler(ButtonWaitForStartupCancel_Click);

                // Unhooking the static ApplicationExit event drops the reference it holds to this
                // control.
                System.Windows.Forms.Application.ApplicationExit -= new EventHandler(OnApplicationClosing);

                // Clearing m_context before base.Dispose means any later access to the button
                // properties will fail.
                m_context = null;

                // On a second Dispose, m_processSelector is already null. The exception that
                // follows is swallowed by the catch, and base.Dispose still runs.
                m_processSelector.Dispose();
                m_processSelector = null;
            }
            catch { }

            // Runs whether or not the cleanup above threw.
            base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.imageListTask = new System.Windows.Forms.ImageList(this.components);
            this.tabControlTraceJob = new StyledTabControl();
            this.tabPageStartApplication = new StyledTabPage();
            this.applicationBrowseControl1 = new Pelreza.RuntimeAnalyzer.Controls.ApplicationBrowseControl();
            this.targetProcessPanel = new MakarovDev.ExpandCollapsePanel.ExpandCollapsePanel();
            this.numericUpdownNumberOfProcesses = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxTargetProcessArguments = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBoxTargetProcessPlatform32Bit = new System.Windows.Forms.CheckBox();
            this.textBoxTargetProcessName = new System.Windows.Forms.TextBox();
            this.tabPageAttachUpcoming = new StyledTabPage();
            this.numericUpDownWaitForNumberOfProcesses = new System.Windows.Forms.NumericUpDown();
            this.labelWaitForNumberOfProcesses = new System.Windows.Forms.Label();
            this.labelWaitForTargetStartArgs = new System.Windows.Forms.Label();
            this.textBoxWaitForArguments = new System.Windows.Forms.TextBox();
            this.textBoxWaitForProcessName = new System.Windows.Forms.TextBox();
            this.labelWaitForTargetProcessName = new System.Windows.Forms.Label();
            this.tabPageAttachRunning = new StyledTabPage();
            this.buttonBrowseProcesses = new System.Windows.Forms.Button();
            this.textBoxAttachToProcess = new System.Windows.Forms.TextBox();
            this.labelProcess = new System.Windows.Forms.LinkLabel();
            this.tabControlTraceJob.SuspendLayout();
            this.tabPageStartApplication.SuspendLayout();
            this.targetProcessPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpdownNumberOfProcesses)).BeginInit();
            this.tabPageAttachUpcoming.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownWaitForNumberOfProcesses)).BeginInit();
            this.tabPageAttachRunning.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageListTask
            // 
            this.imageListTask.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageListTask.ImageSize = new System.Drawing.Size(16, 16);
            this.imageListTask.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // tabControlTraceJob
            // 
            this.tabControlTraceJob.Controls.Add(this.tabPageStartApplication);
            this.tabControlTraceJob.Controls.Add(this.tabPageAttachUpcoming);
            this.tabControlTraceJob.Controls.Add(this.tabPageAttachRunning);
            this.tabControlTraceJob.DisplayStyle = System.Windows.Forms.TabStyle.BorderX;
            this.tabControlTraceJob.DisplayStyleProvider.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.tabControlTraceJob.DisplayStyleProvider.BorderColorHot = System.Drawing.SystemColors.ControlDark;
            this.tabControlTraceJob.DisplayStyleProvider.BorderColorSelected = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.tabControlTraceJob.DisplayStyleProvider.CloserColor = System.Drawing.Color.DarkGray;
            this.tabControlTraceJob.DisplayStyleProvider.FocusTrack = true;
            this.tabControlTraceJob.DisplayStyleProvider.HotTrack = true;
            this.tabControlTraceJob.DisplayStyleProvider.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.tabControlTraceJob.DisplayStyleProvider.Opacity = 1F;
            this.tabControlTraceJob.DisplayStyleProvider.Overlap = 0;
            this.tabControlTraceJob.DisplayStyleProvider.Padding = new System.Drawing.Point(6, 3);
            this.tabControlTraceJob.DisplayStyleProvider.Radius = 2;
            this.tabControlTraceJob.DisplayStyleProvider.ShowTabCloser = false;
            this.tabControlTraceJob.DisplayStyleProvider.TextColor = System.Drawing.SystemColors.ControlText;
            this.tabControlTraceJob.DisplayStyleProvider.TextColorDisabled = System.Drawing.SystemColors.ControlDark;
            this.tabControlTraceJob.DisplayStyleProvider.TextColorSelected = System.Drawing.SystemColors.ControlText;
            this.tabControlTraceJob.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlTraceJob.HotTrack = true;
            this.tabControlTraceJob.Location = new System.Drawing.Point(0, 0);
            this.tabControlTraceJob.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tabControlTraceJob.Name = "tabControlTraceJob";
            this.tabControlTraceJob.SelectedIndex = 0;
            this.tabControlTraceJob.ShowToolTips = true;
            this.tabControlTraceJob.Size = new System.Drawing.Size(814, 290);
            this.tabControlTraceJob.TabIndex = 10;
            this.tabControlTraceJob.SelectedIndexChanged += new System.EventHandler(this.tabControlTraceJob_SelectedIndexChanged);
            // 
            // tabPageStartApplication
            // 
            this.tabPageStartApplication.Controls.Add(this.applicationBrowseControl1);
            this.tabPageStartApplication.Controls.Add(this.targetProcessPanel);
            this.tabPageStartApplication.Location = new System.Drawing.Point(4, 23);
            this.tabPageStartApplication.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.tabPageStartApplication.Name = "tabPageStartApplication";
            this.tabPageStartApplication.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.tabPageStartApplication.Size = new System.Drawing.Size(806, 263);
            this.tabPageStartApplication.TabIndex = 0;
            this.tabPageStartApplication.Text = "Start Application        ";
            this.tabPageStartApplication.ToolTipText = "Start an application and attach to it";
            this.tabPageStartApplication.UseVisualStyleBackColor = true;
            // 
            // applicationBrowseControl1
            // 
            this.applicationBrowseControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.applicationBrowseControl1.ApplicationToExecute = "";
            this.applicationBrowseControl1.HistoryPath = null;
            this.applicationBrowseControl1.Location = new System.Drawing.Point(16, 15);
            this.applicationBrowseControl1.Margin = new System.Windows.Forms.Padding(0);
            this.applicationBrowseControl1.Name = "applicationBrowseControl1";
            this.applicationBrowseControl1.Size = new System.Drawing.Size(770, 93);
            this.applicationBrowseControl1.StartArguments = "";
            this.applicationBrowseControl1.TabIndex = 21;
            // 
            // targetProcessPanel
            // 
            this.targetProcessPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.targetProcessPanel.ButtonSize = MakarovDev.ExpandCollapsePanel.ExpandCollapseButton.ExpandButtonSize.Small;
            this.targetProcessPanel.ButtonStyle = MakarovDev.ExpandCollapsePanel.ExpandCollapseButton.ExpandButtonStyle.Image;
            this.targetProcessPanel.Controls.Add(this.numericUpdownNumberOfProcesses);
            this.targetProcessPanel.Controls.Add(this.label8);
            this.targetProcessPanel.Controls.Add(this.label3);
            this.targetProcessPanel.Controls.Add(this.textBoxTargetProcessArguments);
            this.targetProcessPanel.Controls.Add(this.label1);
            this.targetProcessPanel.Controls.Add(this.checkBoxTargetProcessPlatform32Bit);
            this.targetProcessPanel.Controls.Add(this.textBoxTargetProcessName);
            this.targetProcessPanel.ExpandedHeight = 0;
            this.targetProcessPanel.IsExpanded = true;
            this.targetProcessPanel.Location = new System.Drawing.Point(9, 114);
            this.targetProcessPanel.Name = "targetProcessPanel";
            this.targetProcessPanel.Size = new System.Drawing.Size(790, 138);
            this.targetProcessPanel.TabIndex = 20;
            this.targetProcessPanel.Text = "Target Process(es)";
            this.targetProcessPanel.UseAnimation = false;
            this.targetProcessPanel.ExpandCollapse += new System.EventHandler<MakarovDev.ExpandCollapsePanel.ExpandCollapseEventArgs>(this.targetProcessPanel_ExpandCollapse);
            // 
            // numericUpdownNumberOfProcesses
            // 
            this.numericUpdownNumberOfProcesses.Location = new System.Drawing.Point(145, 106);
            this.numericUpdownNumberOfProcesses.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.numericUpdownNumberOfProcesses.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpdownNumberOfProcesses.Name = "numericUpdownNumberOfProcesses";
            this.numericUpdownNumberOfProcesses.Size = new System.Drawing.Size(50, 21);
            this.numericUpdownNumberOfProcesses.TabIndex = 22;
            this.numericUpdownNumberOfProcesses.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.label8.ForeColor = System.Drawing.Color.Black;
            this.label8.Location = new System.Drawing.Point(12, 110);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(113, 13);
            this.label8.TabIndex = 21;
            this.label8.Text = "Number Of Processes:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.Location = new System.Drawing.Point(12, 75);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(60, 13);
            this.label3.TabIndex = 20;
            this.label3.Text = "Arguments:";
            // 
            // textBoxTargetProcessArguments
            // 
            this.textBoxTargetProcessArguments.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxTargetProcessArguments.Location = new System.Drawing.Point(145, 73);
            this.textBoxTargetProcessArguments.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.textBoxTargetProcessArguments.Name = "textBoxTargetProcessStartArguments";
            this.textBoxTargetProcessArguments.Size = new System.Drawing.Size(549, 21);
            this.textBoxTargetProcessArguments.TabIndex = 19;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(12, 44);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(38, 13);
            this.label1.TabIndex = 16;
            this.label1.Text = "Name:";
            // 
            // checkBoxTargetProcessPlatform32Bit
            // 
            this.checkBoxTargetProcessPlatform32Bit.AutoSize = true;
            this.checkBoxTargetProcessPlatform32Bit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.checkBoxTargetProcessPlatform32Bit.ForeColor = System.Drawing.Color.Black;
            this.checkBoxTargetProcessPlatform32Bit.Location = new System.Drawing.Point(267, 107);
            this.checkBoxTargetProcessPlatform32Bit.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.checkBoxTargetProcessPlatform32Bit.Name = "checkBoxTargetProcessPlatform32Bit";
            this.checkBoxTargetProcessPlatform32Bit.Size = new System.Drawing.Size(64, 17);
            this.checkBoxTargetProcessPlatform32Bit.TabIndex = 18;
            this.checkBoxTargetProcessPlatform32Bit.Text = "Is 32 Bit";
            this.checkBoxTargetProcessPlatform32Bit.UseVisualStyleBackColor = true;
            // 
            // textBoxTargetProcessName
            // 
            this.textBoxTargetProcessName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxTargetProcessName.Location = new System.Drawing.Point(145, 41);
            this.textBoxTargetProcessName.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.textBoxTargetProcessName.Name = "textBoxTargetProcessName";
            this.textBoxTargetProcessName.Size = new System.Drawing.Size(549, 21);
            this.textBoxTargetProcessName.TabIndex = 17;
            // 
            // tabPageAttachUpcoming
            // 
            this.tabPageAttachUpcoming.Controls.Add(this.numericUpDownWaitForNumberOfProcesses);
            this.tabPageAttachUpcoming.Controls.Add(this.labelWaitForNumberOfProcesses);
            this.tabPageAttachUpcoming.Controls.Add(this.labelWaitForTargetStartArgs);
            this.tabPageAttachUpcoming.Controls.Add(this.textBoxWaitForArguments);
            this.tabPageAttachUpcoming.Controls.Add(this.textBoxWaitForProcessName);
            this.tabPageAttachUpcoming.Controls.Add(this.labelWaitForTargetProcessName);
            this.tabPageAttachUpcoming.Location = new System.Drawing.Point(4, 23);
            this.tabPageAttachUpcoming.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.tabPageAttachUpcoming.Name = "tabPageAttachUpcoming";
            this.tabPageAttachUpcoming.Size = new System.Drawing.Size(806, 263);
            this.tabPageAttachUpcoming.TabIndex = 2;
            this.tabPageAttachUpcoming.Text = "Attach Upcoming Process       ";
            this.tabPageAttachUpcoming.ToolTipText = "Attach a process that is going to be started";
            this.tabPageAttachUpcoming.UseVisualStyleBackColor = true;
            // 
            // numericUpDownWaitForNumberOfProcesses
            // 
            this.numericUpDownWaitForNumberOfProcesses.Location = new System.Drawing.Point(159, 88);
            this.numericUpDownWaitForNumberOfProcesses.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.numericUpDownWaitForNumberOfProcesses.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownWaitForNumberOfProcesses.Name = "numericUpDownWaitForNumberOfProcesses";
            this.numericUpDownWaitForNumberOfProcesses.Size = new System.Drawing.Size(50, 20);
            this.numericUpDownWaitForNumberOfProcesses.TabIndex = 24;
            this.numericUpDownWaitForNumberOfProcesses.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labelWaitForNumberOfProcesses
            // 
            this.labelWaitForNumberOfProcesses.AutoSize = true;
            this.labelWaitForNumberOfProcesses.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.labelWaitForNumberOfProcesses.ForeColor = System.Drawing.Color.Black;
            this.labelWaitForNumberOfProcesses.Location = new System.Drawing.Point(7, 93);
            this.labelWaitForNumberOfProcesses.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelWaitForNumberOfProcesses.Name = "labelWaitForNumberOfProcesses";
            this.labelWaitForNumberOfProcesses.Size = new System.Drawing.Size(113, 13);
            this.labelWaitForNumberOfProcesses.TabIndex = 23;
            this.labelWaitForNumberOfProcesses.Text = "Number Of Processes:";
            // 
            // labelWaitForTargetStartArgs
            // 
            this.labelWaitForTargetStartArgs.AutoSize = true;
            this.labelWaitForTargetStartArgs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.labelWaitForTargetStartArgs.ForeColor = System.Drawing.Color.Black;
            this.labelWaitForTargetStartArgs.Location = new System.Drawing.Point(7, 55);
            this.labelWaitForTargetStartArgs.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelWaitForTargetStartArgs.Name = "labelWaitForTargetStartArgs";
            this.labelWaitForTargetStartArgs.Size = new System.Drawing.Size(110, 13);
            this.labelWaitForTargetStartArgs.TabIndex = 20;
            this.labelWaitForTargetStartArgs.Text = "Start Arguments Filter:";
            // 
            // textBoxWaitForArguments
            // 
            this.textBoxWaitForArguments.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxWaitForArguments.Location = new System.Drawing.Point(159, 52);
            this.textBoxWaitForArguments.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.textBoxWaitForArguments.Name = "textBoxWaitForArguments";
            this.textBoxWaitForArguments.Size = new System.Drawing.Size(600, 20);
            this.textBoxWaitForArguments.TabIndex = 19;
            this.textBoxWaitForArguments.Text = "*";
            // 
            // textBoxWaitForProcessName
            // 
            this.textBoxWaitForProcessName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxWaitForProcessName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.textBoxWaitForProcessName.ForeColor = System.Drawing.Color.Black;
            this.textBoxWaitForProcessName.Location = new System.Drawing.Point(159, 16);
            this.textBoxWaitForProcessName.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.textBoxWaitForProcessName.Name = "textBoxWaitForProcessName";
            this.textBoxWaitForProcessName.Size = new System.Drawing.Size(600, 20);
            this.textBoxWaitForProcessName.TabIndex = 18;
            this.textBoxWaitForProcessName.TextChanged += new System.EventHandler(this.textBoxWaitForProcessName_TextChanged);
            // 
            // labelWaitForTargetProcessName
            // 
            this.labelWaitForTargetProcessName.AutoSize = true;
            this.labelWaitForTargetProcessName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.labelWaitForTargetProcessName.ForeColor = System.Drawing.Color.Black;
            this.labelWaitForTargetProcessName.Location = new System.Drawing.Point(7, 21);
            this.labelWaitForTargetProcessName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelWaitForTargetProcessName.Name = "labelWaitForTargetProcessName";
            this.labelWaitForTargetProcessName.Size = new System.Drawing.Size(113, 13);
            this.labelWaitForTargetProcessName.TabIndex = 17;
            this.labelWaitForTargetProcessName.Text = "Target Process Name:";
            // 
            // tabPageAttachRunning
            // 
            this.tabPageAttachRunning.Controls.Add(this.buttonBrowseProcesses);
            this.tabPageAttachRunning.Controls.Add(this.textBoxAttachToProcess);
            this.tabPageAttachRunning.Controls.Add(this.labelProcess);
            this.tabPageAttachRunning.Location = new System.Drawing.Point(4, 23);
            this.tabPageAttachRunning.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.tabPageAttachRunning.Name = "tabPageAttachRunning";
            this.tabPageAttachRunning.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.tabPageAttachRunning.Size = new System.Drawing.Size(806, 263);
            this.tabPageAttachRunning.TabIndex = 1;
            this.tabPageAttachRunning.Text = "Attach Running Process        ";
            this.tabPageAttachRunning.ToolTipText = "Attach a running process (at least .Net 4.0)";
            this.tabPageAttachRunning.UseVisualStyleBackColor = true;
            // 
            // buttonBrowseProcesses
            // 
            this.buttonBrowseProcesses.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonBrowseProcesses.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.buttonBrowseProcesses.ForeColor = System.Drawing.Color.Black;
            this.buttonBrowseProcesses.Location = new System.Drawing.Point(724, 32);
            this.buttonBrowseProcesses.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.buttonBrowseProcesses.Name = "buttonBrowseProcesses";
            this.buttonBrowseProcesses.Size = new System.Drawing.Size(70, 23);
            this.buttonBrowseProcesses.TabIndex = 11;
            this.buttonBrowseProcesses.Text = "Browse...";
            this.buttonBrowseProcesses.UseVisualStyleBackColor = true;
            this.buttonBrowseProcesses.Click += new System.EventHandler(this.buttonBrowseProcesses_Click);
            // 
            // textBoxAttachToProcess
            // 
            this.textBoxAttachToProcess.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxAttachToProcess.Location = new System.Drawing.Point(139, 34);
            this.textBoxAttachToProcess.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.textBoxAttachToProcess.Name = "textBoxAttachToProcess";
            this.textBoxAttachToProcess.Size = new System.Drawing.Size(575, 20);
            this.textBoxAttachToProcess.TabIndex = 2;
            this.textBoxAttachToProcess.TextChanged += new System.EventHandler(this.textBoxAttachToProcess_TextChanged);
            // 
            // labelProcess
            // 
            this.labelProcess.AutoSize = true;
            this.labelProcess.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.labelProcess.ForeColor = System.Drawing.Color.Black;
            this.labelProcess.Location = new System.Drawing.Point(16, 37);
            this.labelProcess.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelProcess.Name = "labelProcess";
            this.labelProcess.Size = new System.Drawing.Size(82, 13);
            this.labelProcess.TabIndex = 1;
            this.labelProcess.TabStop = true;
            this.labelProcess.Text = "Target Process:";
            this.labelProcess.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.labelProcess_LinkClicked);
            // 
            // RtaTraceJobCreatorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.Controls.Add(this.tabControlTraceJob);
            this.Name = "RtaTraceJobCreatorControl";
            this.Size = new System.Drawing.Size(814, 290);
            this.tabControlTraceJob.ResumeLayout(false);
            this.tabPageStartApplication.ResumeLayout(false);
            this.targetProcessPanel.ResumeLayout(false);
            this.targetProcessPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpdownNumberOfProcesses)).EndInit();
            this.tabPageAttachUpcoming.ResumeLayout(false);
            this.tabPageAttachUpcoming.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownWaitForNumberOfProcesses)).EndInit();
            this.tabPageAttachRunning.ResumeLayout(false);
            this.tabPageAttachRunning.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // The action is empty, so the resize currently triggers no layout work. It runs only
            // once the window handle exists, because BeginInvoke needs one.
            Action action = () =>
            {
            };

            // Created is false before the handle exists, so resizes during InitializeComponent
            // skip both calls.
            if (Created)
            {
                action();
                // The action runs once right away and once more after the messages already queued.
                BeginInvoke(action);
            }

        }

        /// <summary>
        /// Setting Context registers every config key this panel reads in LoadConfigParams, each
        /// with an empty default, so later reads find an entry. Keep the two key lists in step when
        /// adding a field.
        /// </summary>
        internal IMainWindow Context
        {
            get => m_context;
            set
            {
                // The field is assigned before the AddConfigParam calls, because each call reads
                // Context.Options.
                m_context = value;
                // Registration keeps any value already stored, so assigning Context again does not
                // erase saved settings.
                AddConfigParam("ToExecute");
                AddConfigParam("StartArguments");
                AddConfigParam("WorkingDirectory");
                AddConfigParam("TargetProcessName");
                AddConfigParam("TargetProcessArguments");
                AddConfigParam("NumberOfProcesses");
                AddConfigParam("WaitForProcessName");
                AddConfigParam("WaitForStartArguments");
                AddConfigParam("WaitNumberOfProcesses");
                AddConfigParam("AttachToProcessName");
                AddConfigParam("TabText");
            }
        }

        /// <summary>
        /// Layout is reset on both expand and collapse, because the panel height changes either
        /// way.
        /// </summary>
        private void targetProcessPanel_ExpandCollapse(object sender, MakarovDev.ExpandCollapsePanel.ExpandCollapseEventArgs e)
        {
            // Expanding and collapsing both call Context.ResetLayout.
            if (e.IsExpanded)
                Context.ResetLayout();
            else
                Context.ResetLayout();
        }

        /// <summary>
        /// Reads the panel's current state. The designer starts it expanded, and
        /// CollapseTargetProcessPanel sets it to false.
        /// </summary>
        public bool IsTargetProcessPanelExpanded { get => targetProcessPanel.IsExpanded; }
    }
}
