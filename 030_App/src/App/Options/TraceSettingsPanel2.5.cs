/*
 * Builds a dockable settings panel: tabbed groups of text boxes, check boxes, radios and numeric
 * spinners below a tool strip, wiring their events to the class's handlers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace App.Options
{
	internal sealed partial class TraceSettingsPanel2 : WeifenLuo.WinFormsUI.Docking.DockContent, IProjectDockContent, WeifenLuo.WinFormsUI.Docking.IDockContent, WeifenLuo.WinFormsUI.Docking.IContextMenuStripHost, System.ComponentModel.ISupportInitialize, IShutdownGuard
	{
		/// <summary>
		/// Layout stays suspended and spinners stay in BeginInit while properties are set, so Value
		/// is checked against Minimum and Maximum only at EndInit.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TraceSettingsPanel2));
			this.startToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.emptyMenuItem1 = new System.Windows.Forms.MenuItem();
			this.emptyMenuItem2 = new System.Windows.Forms.MenuItem();
			this.emptyMenuItem3 = new System.Windows.Forms.MenuItem();
			this.emptyMenuItem4 = new System.Windows.Forms.MenuItem();
			this.emptyMenuItem5 = new System.Windows.Forms.MenuItem();
			this.titledMenuItem1 = new System.Windows.Forms.MenuItem();
			this.titledMenuItem2 = new System.Windows.Forms.MenuItem();
			this.titledMenuItem3 = new System.Windows.Forms.MenuItem();
			this.titledMenuItem4 = new System.Windows.Forms.MenuItem();
			this.fileRadioButton = new System.Windows.Forms.RadioButton();
			this.localRadioButton = new System.Windows.Forms.RadioButton();
			this.LocationBox = new System.Windows.Forms.TextBox();
			this.CleanedArgumentsBox = new System.Windows.Forms.TextBox();
			this.mainTabControl = new System.Windows.Forms.TabControl();
			this.targetTabPage = new System.Windows.Forms.TabPage();
			this.ImmediateStartCheckBox = new System.Windows.Forms.CheckBox();
			this.optionsGroup = new System.Windows.Forms.GroupBox();
			this.websiteGroup = new System.Windows.Forms.GroupBox();
			this.websiteButton = new System.Windows.Forms.Button();
			this.applicationPoolLabel = new System.Windows.Forms.Label();
			this.cleanedArgumentsLabel = new System.Windows.Forms.Label();
			this.ApplicationPoolFilterBox = new System.Windows.Forms.TextBox();
			this.chooseTargetComputerButton = new System.Windows.Forms.Button();
			this.computerGroup = new System.Windows.Forms.GroupBox();
			this.PasswordEnabledCheckBox = new System.Windows.Forms.CheckBox();
			this.PasswordBox = new System.Windows.Forms.TextBox();
			this.passwordLabel = new System.Windows.Forms.Label();
			this.ComputerNameBox = new System.Windows.Forms.TextBox();
			this.computerNameLabel = new System.Windows.Forms.Label();
			this.browseComputerButton = new System.Windows.Forms.Button();
			this.serviceGroup = new System.Windows.Forms.GroupBox();
			this.browseWorkingDirButton = new System.Windows.Forms.Button();
			this.workingDirectoryLabel = new System.Windows.Forms.Label();
			this.WorkingDirectoryBox = new System.Windows.Forms.TextBox();
			this.browseButton = new System.Windows.Forms.Button();
			this.serviceButton = new System.Windows.Forms.Button();
			this.AttachRadio = new System.Windows.Forms.RadioButton();
			this.StartFromDesktopRadio = new System.Windows.Forms.RadioButton();
			this.statusLabel = new System.Windows.Forms.Label();
			this.locationLabel = new System.Windows.Forms.Label();
			this.ArgumentsBox = new System.Windows.Forms.TextBox();
			this.openButton = new System.Windows.Forms.Button();
			this.buttonGroup = new System.Windows.Forms.GroupBox();
			this.StartArgumentsCheckBox = new System.Windows.Forms.CheckBox();
			this.ProcessCountUpDown = new System.Windows.Forms.NumericUpDown();
			this.ProcessEnabledCheckBox = new System.Windows.Forms.CheckBox();
			this.processCountLabel = new System.Windows.Forms.Label();
			this.startArgumentsLabel = new System.Windows.Forms.Label();
			this.StartArgumentsBox = new System.Windows.Forms.TextBox();
			this.StartCommandBox = new System.Windows.Forms.TextBox();
			this.startCommandLabel = new System.Windows.Forms.Label();
			this.memoryTabPage = new System.Windows.Forms.TabPage();
			this.memoryOptionsGroup = new System.Windows.Forms.GroupBox();
			this.memoryOptionsLinkLabel = new System.Windows.Forms.LinkLabel();
			this.EnableGdiTrackingCheckBox = new System.Windows.Forms.CheckBox();
			this.RecordManagedAllocStacksCheckBox = new System.Windows.Forms.CheckBox();
			this.memoryDepthCheckBox = new System.Windows.Forms.CheckBox();
			this.EnableGcRootTrackingCheckBox = new System.Windows.Forms.CheckBox();
			this.memoryDepthUpDown = new System.Windows.Forms.NumericUpDown();
			this.memoryIoGroup = new System.Windows.Forms.GroupBox();
			this.memoryNetworkValueLabel = new System.Windows.Forms.Label();
			this.MemoryNetworkLimitUpDown = new System.Windows.Forms.NumericUpDown();
			this.MemoryIncludeNetworkCheckBox = new System.Windows.Forms.CheckBox();
			this.MemoryEnableNetworkCheckBox = new System.Windows.Forms.CheckBox();
			this.memoryFileIoValueLabel = new System.Windows.Forms.Label();
			this.MemoryFileIoLimitUpDown = new System.Windows.Forms.NumericUpDown();
			this.MemoryIncludeFileIoCheckBox = new System.Windows.Forms.CheckBox();
			this.MemoryEnableFileIoCheckBox = new System.Windows.Forms.CheckBox();
			this.MemoryEnableDebugCheckBox = new System.Windows.Forms.CheckBox();
			this.CaptureHeapDetailsCheckBox = new System.Windows.Forms.CheckBox();
			this.CaptureMemoryOverviewCheckBox = new System.Windows.Forms.CheckBox();
			this.performanceTabPage = new System.Windows.Forms.TabPage();
			this.performanceIoGroup = new System.Windows.Forms.GroupBox();
			this.performanceNetworkValueLabel = new System.Windows.Forms.Label();
			this.PerformanceNetworkLimitUpDown = new System.Windows.Forms.NumericUpDown();
			this.PerformanceIncludeNetworkCheckBox = new System.Windows.Forms.CheckBox();
			this.PerformanceEnableNetworkCheckBox = new System.Windows.Forms.CheckBox();
			this.performanceFileIoValueLabel = new System.Windows.Forms.Label();
			this.PerformanceFileIoLimitUpDown = new System.Windows.Forms.NumericUpDown();
			this.PerformanceIncludeFileIoCheckBox = new System.Windows.Forms.CheckBox();
			this.PerformanceEnableFileIoCheckBox = new System.Windows.Forms.CheckBox();
			this.PerformanceEnableDebugCheckBox = new System.Windows.Forms.CheckBox();
			this.performanceSamplingGroup = new System.Windows.Forms.GroupBox();
			this.timelineRateLabel = new System.Windows.Forms.Label();
			this.PerformanceTimelineRateUpDown = new System.Windows.Forms.NumericUpDown();
			this.PerformanceTimelineCheckBox = new System.Windows.Forms.CheckBox();
			this.samplingRateLabel = new System.Windows.Forms.Label();
			this.ProfilerSamplingRateUpDown = new System.Windows.Forms.NumericUpDown();
			this.userMarksTabPage = new System.Windows.Forms.TabPage();
			this.userMarksTabControl = new System.Windows.Forms.TabControl();
			this.userMarksProviderTabPage = new System.Windows.Forms.TabPage();
			this.UserMarksProviderEditor = new SettingsGrid();
			this.UserMarksEnabledCheckBox = new System.Windows.Forms.CheckBox();
			this.generalTabPage = new System.Windows.Forms.TabPage();
			this.generalTabControl = new System.Windows.Forms.TabControl();
			this.outputTabPage = new System.Windows.Forms.TabPage();
			this.outputDirGroup = new System.Windows.Forms.GroupBox();
			this.browseOutputButton = new System.Windows.Forms.Button();
			this.OutputDirBox = new System.Windows.Forms.TextBox();
			this.outputDirLabel = new System.Windows.Forms.Label();
			this.OutputDirEnabledCheckBox = new System.Windows.Forms.CheckBox();
			this.spareTabPage = new System.Windows.Forms.TabPage();
			this.startupTabPage = new System.Windows.Forms.TabPage();
			this.useDefaultCheckBox = new System.Windows.Forms.CheckBox();
			this.extendedStartCheckBox = new System.Windows.Forms.CheckBox();
			this.allowMonitoringCheckBox = new System.Windows.Forms.CheckBox();
			this.syncCheckBox = new System.Windows.Forms.CheckBox();
			this.TraceBufferRadio = new System.Windows.Forms.RadioButton();
			this.startAsServiceRadio = new System.Windows.Forms.RadioButton();
			this.advancedTabPage = new System.Windows.Forms.TabPage();
			this.advancedTabControl = new System.Windows.Forms.TabControl();
			this.dataProcessingLabel = new System.Windows.Forms.Label();
			this.waitAllThreadsCheckBox = new System.Windows.Forms.CheckBox();
			this.queuingTaskThreadCheckBox = new System.Windows.Forms.CheckBox();
			this.recordingTabPage = new System.Windows.Forms.TabPage();
			this.startToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.toolStrip = new System.Windows.Forms.ToolStrip();
			this.addItemSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.startRecordingToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.stopRecordingToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.helpSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.helpToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
			this.firstColumn = new Infralution.Controls.VirtualTree.Column();
			this.secondColumn = new Infralution.Controls.VirtualTree.Column();
			this.cellEditor = new Infralution.Controls.VirtualTree.CellEditor();
			this.mainTabControl.SuspendLayout();
			this.targetTabPage.SuspendLayout();
			this.optionsGroup.SuspendLayout();
			this.websiteGroup.SuspendLayout();
			this.computerGroup.SuspendLayout();
			this.serviceGroup.SuspendLayout();
			this.buttonGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ProcessCountUpDown)).BeginInit();
			this.memoryTabPage.SuspendLayout();
			this.memoryOptionsGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.memoryDepthUpDown)).BeginInit();
			this.memoryIoGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.MemoryNetworkLimitUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.MemoryFileIoLimitUpDown)).BeginInit();
			this.performanceTabPage.SuspendLayout();
			this.performanceIoGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.PerformanceNetworkLimitUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PerformanceFileIoLimitUpDown)).BeginInit();
			this.performanceSamplingGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.PerformanceTimelineRateUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ProfilerSamplingRateUpDown)).BeginInit();
			this.userMarksTabPage.SuspendLayout();
			this.userMarksTabControl.SuspendLayout();
			this.userMarksProviderTabPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.UserMarksProviderEditor)).BeginInit();
			this.generalTabPage.SuspendLayout();
			this.generalTabControl.SuspendLayout();
			this.outputTabPage.SuspendLayout();
			this.outputDirGroup.SuspendLayout();
			this.startupTabPage.SuspendLayout();
			this.advancedTabPage.SuspendLayout();
			this.toolStrip.SuspendLayout();
			this.toolStripContainer.ContentPanel.SuspendLayout();
			this.toolStripContainer.TopToolStripPanel.SuspendLayout();
			this.toolStripContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// startToolBarButton
			// 
			this.startToolBarButton.Name = StringTable.GetString(4375);
			// 
			// emptyMenuItem1
			// 
			this.emptyMenuItem1.Index = -1;
			this.emptyMenuItem1.Text = "";
			// 
			// emptyMenuItem2
			// 
			this.emptyMenuItem2.Index = -1;
			this.emptyMenuItem2.Text = "";
			// 
			// emptyMenuItem3
			// 
			this.emptyMenuItem3.Index = -1;
			this.emptyMenuItem3.Text = "";
			// 
			// emptyMenuItem4
			// 
			this.emptyMenuItem4.Index = -1;
			this.emptyMenuItem4.Text = "";
			// 
			// emptyMenuItem5
			// 
			this.emptyMenuItem5.Index = -1;
			this.emptyMenuItem5.Text = "";
			// 
			// titledMenuItem1
			// 
			this.titledMenuItem1.Index = -1;
			this.titledMenuItem1.Text = StringTable.GetString(4422);
			// 
			// titledMenuItem2
			// 
			this.titledMenuItem2.Index = -1;
			this.titledMenuItem2.Text = StringTable.GetString(4422);
			// 
			// titledMenuItem3
			// 
			this.titledMenuItem3.Index = -1;
			this.titledMenuItem3.Text = StringTable.GetString(4422);
			// 
			// titledMenuItem4
			// 
			this.titledMenuItem4.Index = -1;
			this.titledMenuItem4.Text = StringTable.GetString(4422);
			// 
			// fileRadioButton
			// 
			this.fileRadioButton.Location = new System.Drawing.Point(88, 24);
			this.fileRadioButton.Name = "_recordingRadioButton";
			this.fileRadioButton.Size = new System.Drawing.Size(64, 24);
			this.fileRadioButton.TabIndex = 114;
			this.fileRadioButton.Text = "File";
			// 
			// localRadioButton
			// 
			this.localRadioButton.Location = new System.Drawing.Point(16, 24);
			this.localRadioButton.Name = "_monitoringRadioButton";
			this.localRadioButton.Size = new System.Drawing.Size(64, 24);
			this.localRadioButton.TabIndex = 113;
			this.localRadioButton.Text = "Local";
			// 
			// LocationBox
			// 
			this.LocationBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.LocationBox.Location = new System.Drawing.Point(160, 73);
			this.LocationBox.Margin = new System.Windows.Forms.Padding(2);
			this.LocationBox.Name = "_recordingPathEdit";
			this.LocationBox.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.LocationBox.Size = new System.Drawing.Size(552, 20);
			this.LocationBox.TabIndex = 0;
			this.LocationBox.WordWrap = false;
			this.LocationBox.TextChanged += new System.EventHandler(this.OnPathChanged);
			// 
			// CleanedArgumentsBox
			// 
			this.CleanedArgumentsBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.CleanedArgumentsBox.Location = new System.Drawing.Point(160, 37);
			this.CleanedArgumentsBox.Margin = new System.Windows.Forms.Padding(2);
			this.CleanedArgumentsBox.Name = "_monitoringPathEdit";
			this.CleanedArgumentsBox.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.CleanedArgumentsBox.Size = new System.Drawing.Size(552, 20);
			this.CleanedArgumentsBox.TabIndex = 0;
			this.CleanedArgumentsBox.Text = "RecordingViewer";
			this.CleanedArgumentsBox.WordWrap = false;
			this.CleanedArgumentsBox.TextChanged += new System.EventHandler(this.OnCommandTextChanged);
			// 
			// mainTabControl
			// 
			this.mainTabControl.Controls.Add(this.targetTabPage);
			this.mainTabControl.Controls.Add(this.memoryTabPage);
			this.mainTabControl.Controls.Add(this.performanceTabPage);
			this.mainTabControl.Controls.Add(this.userMarksTabPage);
			this.mainTabControl.Controls.Add(this.generalTabPage);
			this.mainTabControl.Cursor = System.Windows.Forms.Cursors.Default;
			this.mainTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mainTabControl.ItemSize = new System.Drawing.Size(100, 18);
			this.mainTabControl.Location = new System.Drawing.Point(0, 0);
			this.mainTabControl.Margin = new System.Windows.Forms.Padding(2);
			this.mainTabControl.Multiline = true;
			this.mainTabControl.Name = "_mainTabControl";
			this.mainTabControl.SelectedIndex = 0;
			this.mainTabControl.Size = new System.Drawing.Size(993, 485);
			this.mainTabControl.TabIndex = 0;
			// 
			// targetTabPage
			// 
			this.targetTabPage.AutoScroll = true;
			this.targetTabPage.Controls.Add(this.ImmediateStartCheckBox);
			this.targetTabPage.Controls.Add(this.optionsGroup);
			this.targetTabPage.Location = new System.Drawing.Point(4, 22);
			this.targetTabPage.Margin = new System.Windows.Forms.Padding(2);
			this.targetTabPage.Name = "_generalTabPage";
			this.targetTabPage.Size = new System.Drawing.Size(985, 459);
			this.targetTabPage.TabIndex = 0;
			this.targetTabPage.Text = "General";
			this.targetTabPage.UseVisualStyleBackColor = true;
			// 
			// ImmediateStartCheckBox
			// 
			this.ImmediateStartCheckBox.AutoSize = true;
			this.ImmediateStartCheckBox.Location = new System.Drawing.Point(29, 9);
			this.ImmediateStartCheckBox.Margin = new System.Windows.Forms.Padding(2);
			this.ImmediateStartCheckBox.Name = "_runAsService";
			this.ImmediateStartCheckBox.Size = new System.Drawing.Size(158, 17);
			this.ImmediateStartCheckBox.TabIndex = 0;
			this.ImmediateStartCheckBox.Text = "Run recording as NT service";
			this.ImmediateStartCheckBox.CheckedChanged += new System.EventHandler(this.HandleSecondNoOp);
			// 
			// optionsGroup
			// 
			this.optionsGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.optionsGroup.Controls.Add(this.websiteGroup);
			this.optionsGroup.Controls.Add(this.computerGroup);
			this.optionsGroup.Controls.Add(this.serviceGroup);
			this.optionsGroup.Controls.Add(this.buttonGroup);
			this.optionsGroup.Location = new System.Drawing.Point(15, 39);
			this.optionsGroup.Margin = new System.Windows.Forms.Padding(2);
			this.optionsGroup.Name = "_trcFileOptionsGroup";
			this.optionsGroup.Padding = new System.Windows.Forms.Padding(2);
			this.optionsGroup.Size = new System.Drawing.Size(849, 637);
			this.optionsGroup.TabIndex = 1;
			this.optionsGroup.TabStop = false;
			this.optionsGroup.Text = "General";
			this.optionsGroup.UseCompatibleTextRendering = true;
			// 
			// websiteGroup
			// 
			this.websiteGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.websiteGroup.Controls.Add(this.websiteButton);
			this.websiteGroup.Controls.Add(this.applicationPoolLabel);
			this.websiteGroup.Controls.Add(this.cleanedArgumentsLabel);
			this.websiteGroup.Controls.Add(this.CleanedArgumentsBox);
			this.websiteGroup.Controls.Add(this.ApplicationPoolFilterBox);
			this.websiteGroup.Controls.Add(this.chooseTargetComputerButton);
			this.websiteGroup.Location = new System.Drawing.Point(34, 496);
			this.websiteGroup.Name = "groupBox11";
			this.websiteGroup.Size = new System.Drawing.Size(800, 114);
			this.websiteGroup.TabIndex = 137;
			this.websiteGroup.TabStop = false;
			this.websiteGroup.Text = "Recording";
			this.websiteGroup.Visible = false;
			// 
			// websiteButton
			// 
			this.websiteButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.websiteButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.websiteButton.Location = new System.Drawing.Point(730, 35);
			this.websiteButton.Margin = new System.Windows.Forms.Padding(2);
			this.websiteButton.Name = "_openTraceConfigFolderButton";
			this.websiteButton.Size = new System.Drawing.Size(58, 19);
			this.websiteButton.TabIndex = 116;
			this.websiteButton.Text = "Open...";
			this.websiteButton.UseVisualStyleBackColor = true;
			this.websiteButton.Visible = false;
			this.websiteButton.Click += new System.EventHandler(this.OnSelectIisSiteClicked);
			// 
			// applicationPoolLabel
			// 
			this.applicationPoolLabel.AutoSize = true;
			this.applicationPoolLabel.Location = new System.Drawing.Point(32, 70);
			this.applicationPoolLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.applicationPoolLabel.Name = "label7";
			this.applicationPoolLabel.Size = new System.Drawing.Size(114, 13);
			this.applicationPoolLabel.TabIndex = 118;
			this.applicationPoolLabel.Text = "Trace configuration file";
			this.applicationPoolLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cleanedArgumentsLabel
			// 
			this.cleanedArgumentsLabel.AutoSize = true;
			this.cleanedArgumentsLabel.Location = new System.Drawing.Point(32, 38);
			this.cleanedArgumentsLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.cleanedArgumentsLabel.Name = "label2";
			this.cleanedArgumentsLabel.Size = new System.Drawing.Size(49, 13);
			this.cleanedArgumentsLabel.TabIndex = 114;
			this.cleanedArgumentsLabel.Text = "Trace file";
			this.cleanedArgumentsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ApplicationPoolFilterBox
			// 
			this.ApplicationPoolFilterBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.ApplicationPoolFilterBox.Location = new System.Drawing.Point(160, 67);
			this.ApplicationPoolFilterBox.Margin = new System.Windows.Forms.Padding(2);
			this.ApplicationPoolFilterBox.Name = "_traceConfigFolder";
			this.ApplicationPoolFilterBox.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.ApplicationPoolFilterBox.Size = new System.Drawing.Size(552, 20);
			this.ApplicationPoolFilterBox.TabIndex = 2;
			this.ApplicationPoolFilterBox.WordWrap = false;
			// 
			// chooseTargetComputerButton
			// 
			this.chooseTargetComputerButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.chooseTargetComputerButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chooseTargetComputerButton.Location = new System.Drawing.Point(730, 67);
			this.chooseTargetComputerButton.Margin = new System.Windows.Forms.Padding(2);
			this.chooseTargetComputerButton.Name = "_advancedOptionsButton";
			this.chooseTargetComputerButton.Size = new System.Drawing.Size(58, 19);
			this.chooseTargetComputerButton.TabIndex = 116;
			this.chooseTargetComputerButton.Text = "Open...";
			this.chooseTargetComputerButton.UseVisualStyleBackColor = true;
			this.chooseTargetComputerButton.Click += new System.EventHandler(this.OnChooseTargetComputerClicked);
			// 
			// computerGroup
			// 
			this.computerGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.computerGroup.Controls.Add(this.PasswordEnabledCheckBox);
			this.computerGroup.Controls.Add(this.PasswordBox);
			this.computerGroup.Controls.Add(this.passwordLabel);
			this.computerGroup.Controls.Add(this.ComputerNameBox);
			this.computerGroup.Controls.Add(this.computerNameLabel);
			this.computerGroup.Controls.Add(this.browseComputerButton);
			this.computerGroup.Location = new System.Drawing.Point(34, 31);
			this.computerGroup.Name = "groupBox7";
			this.computerGroup.Size = new System.Drawing.Size(800, 93);
			this.computerGroup.TabIndex = 136;
			this.computerGroup.TabStop = false;
			this.computerGroup.Text = "Backup";
			// 
			// PasswordEnabledCheckBox
			// 
			this.PasswordEnabledCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.PasswordEnabledCheckBox.Location = new System.Drawing.Point(730, 55);
			this.PasswordEnabledCheckBox.Margin = new System.Windows.Forms.Padding(2);
			this.PasswordEnabledCheckBox.Name = "_cbProcessOnDemand";
			this.PasswordEnabledCheckBox.Size = new System.Drawing.Size(60, 22);
			this.PasswordEnabledCheckBox.TabIndex = 142;
			this.PasswordEnabledCheckBox.Text = "Set...";
			this.PasswordEnabledCheckBox.UseVisualStyleBackColor = true;
			this.PasswordEnabledCheckBox.CheckedChanged += new System.EventHandler(this.OnWorkingDirCheckedChanged);
			// 
			// PasswordBox
			// 
			this.PasswordBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.PasswordBox.Location = new System.Drawing.Point(160, 56);
			this.PasswordBox.Name = "_textBoxRestartProcess";
			this.PasswordBox.Size = new System.Drawing.Size(552, 20);
			this.PasswordBox.TabIndex = 141;
			// 
			// passwordLabel
			// 
			this.passwordLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.passwordLabel.AutoSize = true;
			this.passwordLabel.Location = new System.Drawing.Point(35, 59);
			this.passwordLabel.Name = "label62";
			this.passwordLabel.Size = new System.Drawing.Size(56, 13);
			this.passwordLabel.TabIndex = 140;
			this.passwordLabel.Text = "Parameter";
			// 
			// ComputerNameBox
			// 
			this.ComputerNameBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.ComputerNameBox.Location = new System.Drawing.Point(160, 24);
			this.ComputerNameBox.Margin = new System.Windows.Forms.Padding(2);
			this.ComputerNameBox.Name = "_textBoxRegisterAsService";
			this.ComputerNameBox.Size = new System.Drawing.Size(552, 20);
			this.ComputerNameBox.TabIndex = 135;
			this.ComputerNameBox.WordWrap = false;
			this.ComputerNameBox.Validated += new System.EventHandler(this.OnSaveAndRefreshClicked);
			// 
			// computerNameLabel
			// 
			this.computerNameLabel.Location = new System.Drawing.Point(35, 23);
			this.computerNameLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.computerNameLabel.Name = "_label8";
			this.computerNameLabel.Size = new System.Drawing.Size(63, 20);
			this.computerNameLabel.TabIndex = 136;
			this.computerNameLabel.Text = "File path";
			this.computerNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// browseComputerButton
			// 
			this.browseComputerButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.browseComputerButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseComputerButton.Location = new System.Drawing.Point(730, 23);
			this.browseComputerButton.Margin = new System.Windows.Forms.Padding(2);
			this.browseComputerButton.Name = "label4";
			this.browseComputerButton.Size = new System.Drawing.Size(58, 19);
			this.browseComputerButton.TabIndex = 137;
			this.browseComputerButton.Text = "Open...";
			this.browseComputerButton.UseVisualStyleBackColor = true;
			this.browseComputerButton.Click += new System.EventHandler(this.OnBrowseComputerClicked);
			// 
			// serviceGroup
			// 
			this.serviceGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.serviceGroup.Controls.Add(this.browseWorkingDirButton);
			this.serviceGroup.Controls.Add(this.workingDirectoryLabel);
			this.serviceGroup.Controls.Add(this.WorkingDirectoryBox);
			this.serviceGroup.Controls.Add(this.browseButton);
			this.serviceGroup.Controls.Add(this.serviceButton);
			this.serviceGroup.Controls.Add(this.AttachRadio);
			this.serviceGroup.Controls.Add(this.StartFromDesktopRadio);
			this.serviceGroup.Controls.Add(this.statusLabel);
			this.serviceGroup.Controls.Add(this.locationLabel);
			this.serviceGroup.Controls.Add(this.LocationBox);
			this.serviceGroup.Controls.Add(this.ArgumentsBox);
			this.serviceGroup.Controls.Add(this.openButton);
			this.serviceGroup.Location = new System.Drawing.Point(34, 154);
			this.serviceGroup.Name = StringTable.GetString(5618);
			this.serviceGroup.Size = new System.Drawing.Size(800, 174);
			this.serviceGroup.TabIndex = 135;
			this.serviceGroup.TabStop = false;
			this.serviceGroup.Text = StringTable.GetString(5669);
			// 
			// browseWorkingDirButton
			// 
			this.browseWorkingDirButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.browseWorkingDirButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseWorkingDirButton.Location = new System.Drawing.Point(730, 133);
			this.browseWorkingDirButton.Margin = new System.Windows.Forms.Padding(2);
			this.browseWorkingDirButton.Name = StringTable.GetString(5716);
			this.browseWorkingDirButton.Size = new System.Drawing.Size(58, 19);
			this.browseWorkingDirButton.TabIndex = 119;
			this.browseWorkingDirButton.Text = "Open...";
			this.browseWorkingDirButton.UseVisualStyleBackColor = true;
			this.browseWorkingDirButton.Click += new System.EventHandler(this.BrowseFolder);
			// 
			// workingDirectoryLabel
			// 
			this.workingDirectoryLabel.AutoSize = true;
			this.workingDirectoryLabel.Location = new System.Drawing.Point(32, 133);
			this.workingDirectoryLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.workingDirectoryLabel.Name = StringTable.GetString(5773);
			this.workingDirectoryLabel.Size = new System.Drawing.Size(95, 13);
			this.workingDirectoryLabel.TabIndex = 118;
			this.workingDirectoryLabel.Text = StringTable.GetString(5786);
			this.workingDirectoryLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// WorkingDirectoryBox
			// 
			this.WorkingDirectoryBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.WorkingDirectoryBox.Location = new System.Drawing.Point(160, 133);
			this.WorkingDirectoryBox.Margin = new System.Windows.Forms.Padding(2);
			this.WorkingDirectoryBox.Name = StringTable.GetString(5823);
			this.WorkingDirectoryBox.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.WorkingDirectoryBox.Size = new System.Drawing.Size(552, 20);
			this.WorkingDirectoryBox.TabIndex = 117;
			this.WorkingDirectoryBox.WordWrap = false;
			// 
			// browseButton
			// 
			this.browseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.browseButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseButton.Location = new System.Drawing.Point(730, 74);
			this.browseButton.Margin = new System.Windows.Forms.Padding(2);
			this.browseButton.Name = StringTable.GetString(5894);
			this.browseButton.Size = new System.Drawing.Size(58, 19);
			this.browseButton.TabIndex = 1;
			this.browseButton.Text = "Open...";
			this.browseButton.UseVisualStyleBackColor = true;
			this.browseButton.Click += new System.EventHandler(this.BrowseSampleFile);
			// 
			// serviceButton
			// 
			this.serviceButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.serviceButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.serviceButton.Location = new System.Drawing.Point(730, 104);
			this.serviceButton.Margin = new System.Windows.Forms.Padding(2);
			this.serviceButton.Name = StringTable.GetString(5935);
			this.serviceButton.Size = new System.Drawing.Size(58, 19);
			this.serviceButton.TabIndex = 116;
			this.serviceButton.Text = "Open...";
			this.serviceButton.UseVisualStyleBackColor = true;
			this.serviceButton.Visible = false;
			this.serviceButton.Click += new System.EventHandler(this.OnSelectServiceClick);
			// 
			// AttachRadio
			// 
			this.AttachRadio.AutoSize = true;
			this.AttachRadio.Location = new System.Drawing.Point(8, 42);
			this.AttachRadio.Name = StringTable.GetString(5976);
			this.AttachRadio.Size = new System.Drawing.Size(358, 17);
			this.AttachRadio.TabIndex = 1;
			this.AttachRadio.TabStop = true;
			this.AttachRadio.Text = StringTable.GetString(6015);
			this.AttachRadio.UseVisualStyleBackColor = true;
			this.AttachRadio.CheckedChanged += new System.EventHandler(this.OnSaveToFileCheckedChanged);
			// 
			// StartFromDesktopRadio
			// 
			this.StartFromDesktopRadio.AutoSize = true;
			this.StartFromDesktopRadio.Location = new System.Drawing.Point(8, 19);
			this.StartFromDesktopRadio.Name = StringTable.GetString(6159);
			this.StartFromDesktopRadio.Size = new System.Drawing.Size(401, 17);
			this.StartFromDesktopRadio.TabIndex = 0;
			this.StartFromDesktopRadio.TabStop = true;
			this.StartFromDesktopRadio.Text = StringTable.GetString(6204);
			this.StartFromDesktopRadio.UseVisualStyleBackColor = true;
			this.StartFromDesktopRadio.CheckedChanged += new System.EventHandler(this.OnCustomArgsToggled);
			// 
			// statusLabel
			// 
			this.statusLabel.AutoSize = true;
			this.statusLabel.Location = new System.Drawing.Point(32, 103);
			this.statusLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.statusLabel.Name = StringTable.GetString(6370);
			this.statusLabel.Size = new System.Drawing.Size(85, 13);
			this.statusLabel.TabIndex = 115;
			this.statusLabel.Text = StringTable.GetString(3369);
			this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// locationLabel
			// 
			this.locationLabel.AutoSize = true;
			this.locationLabel.Location = new System.Drawing.Point(32, 74);
			this.locationLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.locationLabel.Name = StringTable.GetString(6383);
			this.locationLabel.Size = new System.Drawing.Size(115, 13);
			this.locationLabel.TabIndex = 114;
			this.locationLabel.Text = StringTable.GetString(6396);
			this.locationLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ArgumentsBox
			// 
			this.ArgumentsBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.ArgumentsBox.Location = new System.Drawing.Point(160, 103);
			this.ArgumentsBox.Margin = new System.Windows.Forms.Padding(2);
			this.ArgumentsBox.Name = StringTable.GetString(6443);
			this.ArgumentsBox.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.ArgumentsBox.Size = new System.Drawing.Size(552, 20);
			this.ArgumentsBox.TabIndex = 2;
			this.ArgumentsBox.WordWrap = false;
			// 
			// openButton
			// 
			this.openButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.openButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.openButton.Location = new System.Drawing.Point(730, 104);
			this.openButton.Margin = new System.Windows.Forms.Padding(2);
			this.openButton.Name = StringTable.GetString(6502);
			this.openButton.Size = new System.Drawing.Size(58, 19);
			this.openButton.TabIndex = 116;
			this.openButton.Text = "Open...";
			this.openButton.UseVisualStyleBackColor = true;
			this.openButton.Visible = false;
			this.openButton.Click += new System.EventHandler(this.OnBrowseFolderClicked);
			// 
			// buttonGroup
			// 
			this.buttonGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonGroup.Controls.Add(this.StartArgumentsCheckBox);
			this.buttonGroup.Controls.Add(this.ProcessCountUpDown);
			this.buttonGroup.Controls.Add(this.ProcessEnabledCheckBox);
			this.buttonGroup.Controls.Add(this.processCountLabel);
			this.buttonGroup.Controls.Add(this.startArgumentsLabel);
			this.buttonGroup.Controls.Add(this.StartArgumentsBox);
			this.buttonGroup.Controls.Add(this.StartCommandBox);
			this.buttonGroup.Controls.Add(this.startCommandLabel);
			this.buttonGroup.Location = new System.Drawing.Point(34, 361);
			this.buttonGroup.Name = "groupBox10";
			this.buttonGroup.Size = new System.Drawing.Size(800, 110);
			this.buttonGroup.TabIndex = 130;
			this.buttonGroup.TabStop = false;
			this.buttonGroup.Text = "Auto Save";
			// 
			// StartArgumentsCheckBox
			// 
			this.StartArgumentsCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Right)));
			this.StartArgumentsCheckBox.Location = new System.Drawing.Point(730, 50);
			this.StartArgumentsCheckBox.Margin = new System.Windows.Forms.Padding(2);
			this.StartArgumentsCheckBox.Name = "_generalAssemblyTrackingCheckBox";
			this.StartArgumentsCheckBox.Size = new System.Drawing.Size(60, 22);
			this.StartArgumentsCheckBox.TabIndex = 118;
			this.StartArgumentsCheckBox.Text = "Set...";
			this.StartArgumentsCheckBox.UseVisualStyleBackColor = true;
			this.StartArgumentsCheckBox.CheckedChanged += new System.EventHandler(this.OnArgumentsCheckedChanged);
			// 
			// ProcessCountUpDown
			// 
			this.ProcessCountUpDown.Location = new System.Drawing.Point(160, 80);
			this.ProcessCountUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.ProcessCountUpDown.Name = "_overwriteTCPPort";
			this.ProcessCountUpDown.Size = new System.Drawing.Size(63, 20);
			this.ProcessCountUpDown.TabIndex = 7;
			this.ProcessCountUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.ProcessCountUpDown.ValueChanged += new System.EventHandler(this.HandleFirstNoOp);
			// 
			// ProcessEnabledCheckBox
			// 
			this.ProcessEnabledCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Right)));
			this.ProcessEnabledCheckBox.Location = new System.Drawing.Point(730, 17);
			this.ProcessEnabledCheckBox.Margin = new System.Windows.Forms.Padding(2);
			this.ProcessEnabledCheckBox.Name = "_maxHeapIndNameTableRec";
			this.ProcessEnabledCheckBox.Size = new System.Drawing.Size(60, 22);
			this.ProcessEnabledCheckBox.TabIndex = 2;
			this.ProcessEnabledCheckBox.Text = "Set...";
			this.ProcessEnabledCheckBox.UseVisualStyleBackColor = true;
			this.ProcessEnabledCheckBox.CheckedChanged += new System.EventHandler(this.OnProcessNameCheckedChanged);
			this.ProcessEnabledCheckBox.Validated += new System.EventHandler(this.OnOutputDirChanged);
			// 
			// processCountLabel
			// 
			this.processCountLabel.Location = new System.Drawing.Point(14, 78);
			this.processCountLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.processCountLabel.Name = StringTable.GetString(6818);
			this.processCountLabel.Size = new System.Drawing.Size(123, 20);
			this.processCountLabel.TabIndex = 6;
			this.processCountLabel.Text = "Set port number:";
			this.processCountLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// startArgumentsLabel
			// 
			this.startArgumentsLabel.Location = new System.Drawing.Point(14, 50);
			this.startArgumentsLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.startArgumentsLabel.Name = "_allClrSessions";
			this.startArgumentsLabel.Size = new System.Drawing.Size(133, 20);
			this.startArgumentsLabel.TabIndex = 4;
			this.startArgumentsLabel.Text = "Track all CLR .NET sessions";
			this.startArgumentsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// StartArgumentsBox
			// 
			this.StartArgumentsBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.StartArgumentsBox.Location = new System.Drawing.Point(160, 51);
			this.StartArgumentsBox.Name = "_maxCompContextSessionValue";
			this.StartArgumentsBox.Size = new System.Drawing.Size(552, 20);
			this.StartArgumentsBox.TabIndex = 3;
			this.StartArgumentsBox.TextChanged += new System.EventHandler(this.OnArgumentsTextChanged);
			this.StartArgumentsBox.DoubleClick += new System.EventHandler(this.UpdateStartArguments);
			this.StartArgumentsBox.Validating += new System.ComponentModel.CancelEventHandler(this.OnArgumentsValidating);
			// 
			// StartCommandBox
			// 
			this.StartCommandBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.StartCommandBox.Location = new System.Drawing.Point(160, 19);
			this.StartCommandBox.Margin = new System.Windows.Forms.Padding(2);
			this.StartCommandBox.Name = "_maxHeapIndHeapRecValue";
			this.StartCommandBox.Size = new System.Drawing.Size(552, 20);
			this.StartCommandBox.TabIndex = 0;
			this.StartCommandBox.WordWrap = false;
			this.StartCommandBox.Validating += new System.ComponentModel.CancelEventHandler(this.OnFilterValidating);
			this.StartCommandBox.Validated += new System.EventHandler(this.OnOutputDirChanged);
			// 
			// startCommandLabel
			// 
			this.startCommandLabel.Location = new System.Drawing.Point(14, 21);
			this.startCommandLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.startCommandLabel.Name = "_maxHeapIndNameTableRecValue";
			this.startCommandLabel.Size = new System.Drawing.Size(133, 20);
			this.startCommandLabel.TabIndex = 2;
			this.startCommandLabel.Text = "Collect stack traces";
			this.startCommandLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// memoryTabPage
			// 
			this.memoryTabPage.Controls.Add(this.memoryOptionsGroup);
			this.memoryTabPage.Controls.Add(this.memoryIoGroup);
			this.memoryTabPage.Controls.Add(this.CaptureHeapDetailsCheckBox);
			this.memoryTabPage.Controls.Add(this.CaptureMemoryOverviewCheckBox);
			this.memoryTabPage.Location = new System.Drawing.Point(4, 22);
			this.memoryTabPage.Name = "_dataProcessingTabPage";
			this.memoryTabPage.Padding = new System.Windows.Forms.Padding(3);
			this.memoryTabPage.Size = new System.Drawing.Size(985, 459);
			this.memoryTabPage.TabIndex = 14;
			this.memoryTabPage.Text = "Advanced";
			this.memoryTabPage.UseVisualStyleBackColor = true;
			// 
			// memoryOptionsGroup
			// 
			this.memoryOptionsGroup.Controls.Add(this.memoryOptionsLinkLabel);
			this.memoryOptionsGroup.Controls.Add(this.EnableGdiTrackingCheckBox);
			this.memoryOptionsGroup.Controls.Add(this.RecordManagedAllocStacksCheckBox);
			this.memoryOptionsGroup.Controls.Add(this.memoryDepthCheckBox);
			this.memoryOptionsGroup.Controls.Add(this.EnableGcRootTrackingCheckBox);
			this.memoryOptionsGroup.Controls.Add(this.memoryDepthUpDown);
			this.memoryOptionsGroup.Location = new System.Drawing.Point(16, 59);
			this.memoryOptionsGroup.Name = StringTable.GetString(7136);
			this.memoryOptionsGroup.Size = new System.Drawing.Size(572, 124);
			this.memoryOptionsGroup.TabIndex = 34;
			this.memoryOptionsGroup.TabStop = false;
			this.memoryOptionsGroup.Text = StringTable.GetString(7179);
			// 
			// memoryOptionsLinkLabel
			// 
			this.memoryOptionsLinkLabel.AutoSize = true;
			this.memoryOptionsLinkLabel.Location = new System.Drawing.Point(227, 58);
			this.memoryOptionsLinkLabel.Name = StringTable.GetString(7220);
			this.memoryOptionsLinkLabel.Size = new System.Drawing.Size(31, 13);
			this.memoryOptionsLinkLabel.TabIndex = 31;
			this.memoryOptionsLinkLabel.TabStop = true;
			this.memoryOptionsLinkLabel.Text = StringTable.GetString(7283);
			// 
			// EnableGdiTrackingCheckBox
			// 
			this.EnableGdiTrackingCheckBox.AutoSize = true;
			this.EnableGdiTrackingCheckBox.Location = new System.Drawing.Point(17, 90);
			this.EnableGdiTrackingCheckBox.Name = StringTable.GetString(7296);
			this.EnableGdiTrackingCheckBox.Size = new System.Drawing.Size(175, 17);
			this.EnableGdiTrackingCheckBox.TabIndex = 30;
			this.EnableGdiTrackingCheckBox.Text = StringTable.GetString(7363);
			this.EnableGdiTrackingCheckBox.UseVisualStyleBackColor = true;
			this.EnableGdiTrackingCheckBox.Validated += new System.EventHandler(this.OnOutputDirChanged);
			// 
			// RecordManagedAllocStacksCheckBox
			// 
			this.RecordManagedAllocStacksCheckBox.AutoSize = true;
			this.RecordManagedAllocStacksCheckBox.Location = new System.Drawing.Point(17, 58);
			this.RecordManagedAllocStacksCheckBox.Name = StringTable.GetString(7420);
			this.RecordManagedAllocStacksCheckBox.Size = new System.Drawing.Size(194, 17);
			this.RecordManagedAllocStacksCheckBox.TabIndex = 29;
			this.RecordManagedAllocStacksCheckBox.Text = StringTable.GetString(7495);
			this.RecordManagedAllocStacksCheckBox.UseVisualStyleBackColor = true;
			this.RecordManagedAllocStacksCheckBox.Validated += new System.EventHandler(this.OnOutputDirChanged);
			// 
			// memoryDepthCheckBox
			// 
			this.memoryDepthCheckBox.AutoSize = true;
			this.memoryDepthCheckBox.Location = new System.Drawing.Point(320, 28);
			this.memoryDepthCheckBox.Name = StringTable.GetString(7560);
			this.memoryDepthCheckBox.Size = new System.Drawing.Size(135, 17);
			this.memoryDepthCheckBox.TabIndex = 28;
			this.memoryDepthCheckBox.Text = StringTable.GetString(7631);
			this.memoryDepthCheckBox.UseVisualStyleBackColor = true;
			this.memoryDepthCheckBox.Visible = false;
			this.memoryDepthCheckBox.Validated += new System.EventHandler(this.OnOutputDirChanged);
			// 
			// EnableGcRootTrackingCheckBox
			// 
			this.EnableGcRootTrackingCheckBox.AutoSize = true;
			this.EnableGcRootTrackingCheckBox.Location = new System.Drawing.Point(17, 28);
			this.EnableGcRootTrackingCheckBox.Name = StringTable.GetString(7674);
			this.EnableGcRootTrackingCheckBox.Size = new System.Drawing.Size(275, 17);
			this.EnableGcRootTrackingCheckBox.TabIndex = 26;
			this.EnableGcRootTrackingCheckBox.Text = StringTable.GetString(7731);
			this.EnableGcRootTrackingCheckBox.UseVisualStyleBackColor = true;
			this.EnableGcRootTrackingCheckBox.Validated += new System.EventHandler(this.OnOutputDirChanged);
			// 
			// memoryDepthUpDown
			// 
			this.memoryDepthUpDown.Enabled = false;
			this.memoryDepthUpDown.Location = new System.Drawing.Point(457, 27);
			this.memoryDepthUpDown.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.memoryDepthUpDown.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.memoryDepthUpDown.Name = StringTable.GetString(7832);
			this.memoryDepthUpDown.Size = new System.Drawing.Size(53, 20);
			this.memoryDepthUpDown.TabIndex = 27;
			this.memoryDepthUpDown.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
			this.memoryDepthUpDown.Visible = false;
			this.memoryDepthUpDown.Validated += new System.EventHandler(this.OnOutputDirChanged);
			// 
			// memoryIoGroup
			// 
			this.memoryIoGroup.Controls.Add(this.memoryNetworkValueLabel);
			this.memoryIoGroup.Controls.Add(this.MemoryNetworkLimitUpDown);
			this.memoryIoGroup.Controls.Add(this.MemoryIncludeNetworkCheckBox);
			this.memoryIoGroup.Controls.Add(this.MemoryEnableNetworkCheckBox);
			this.memoryIoGroup.Controls.Add(this.memoryFileIoValueLabel);
			this.memoryIoGroup.Controls.Add(this.MemoryFileIoLimitUpDown);
			this.memoryIoGroup.Controls.Add(this.MemoryIncludeFileIoCheckBox);
			this.memoryIoGroup.Controls.Add(this.MemoryEnableFileIoCheckBox);
			this.memoryIoGroup.Controls.Add(this.MemoryEnableDebugCheckBox);
			this.memoryIoGroup.Location = new System.Drawing.Point(16, 222);
			this.memoryIoGroup.Name = "groupBox1";
			this.memoryIoGroup.Size = new System.Drawing.Size(572, 116);
			this.memoryIoGroup.TabIndex = 33;
			this.memoryIoGroup.TabStop = false;
			this.memoryIoGroup.Text = "Configuration";
			this.memoryIoGroup.Validated += new System.EventHandler(this.OnOutputDirChanged);
			// 
			// memoryNetworkValueLabel
			// 
			this.memoryNetworkValueLabel.AutoSize = true;
			this.memoryNetworkValueLabel.Enabled = false;
			this.memoryNetworkValueLabel.Location = new System.Drawing.Point(394, 60);
			this.memoryNetworkValueLabel.Name = StringTable.GetString(7997);
			this.memoryNetworkValueLabel.Size = new System.Drawing.Size(32, 13);
			this.memoryNetworkValueLabel.TabIndex = 47;
			this.memoryNetworkValueLabel.Text = "Value";
			// 
			// MemoryNetworkLimitUpDown
			// 
			this.MemoryNetworkLimitUpDown.Enabled = false;
			this.MemoryNetworkLimitUpDown.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.MemoryNetworkLimitUpDown.Location = new System.Drawing.Point(314, 58);
			this.MemoryNetworkLimitUpDown.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
			this.MemoryNetworkLimitUpDown.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.MemoryNetworkLimitUpDown.Name = StringTable.GetString(8053);
			this.MemoryNetworkLimitUpDown.Size = new System.Drawing.Size(74, 20);
			this.MemoryNetworkLimitUpDown.TabIndex = 46;
			this.MemoryNetworkLimitUpDown.Value = new decimal(new int[] {
            4096,
            0,
            0,
            0});
			this.MemoryNetworkLimitUpDown.Validated += new System.EventHandler(this.OnOutputDirChanged);
			// 
			// MemoryIncludeNetworkCheckBox
			// 
			this.MemoryIncludeNetworkCheckBox.AutoSize = true;
			this.MemoryIncludeNetworkCheckBox.Location = new System.Drawing.Point(187, 59);
			this.MemoryIncludeNetworkCheckBox.Name = "_stackTraceEnabled";
			this.MemoryIncludeNetworkCheckBox.Size = new System.Drawing.Size(112, 17);
			this.MemoryIncludeNetworkCheckBox.TabIndex = 45;
			this.MemoryIncludeNetworkCheckBox.Text = "Stack Trace enable";
			this.MemoryIncludeNetworkCheckBox.UseVisualStyleBackColor = true;
			this.MemoryIncludeNetworkCheckBox.CheckedChanged += new System.EventHandler(this.ApplyGroup3Limit);
			this.MemoryIncludeNetworkCheckBox.Validated += new System.EventHandler(this.OnOutputDirChanged);
			// 
			// MemoryEnableNetworkCheckBox
			// 
			this.MemoryEnableNetworkCheckBox.AutoSize = true;
			this.MemoryEnableNetworkCheckBox.Location = new System.Drawing.Point(19, 59);
			this.MemoryEnableNetworkCheckBox.Name = "label29";
			this.MemoryEnableNetworkCheckBox.Size = new System.Drawing.Size(102, 17);
			this.MemoryEnableNetworkCheckBox.TabIndex = 43;
			this.MemoryEnableNetworkCheckBox.Text = "Splitter file size (MB)";
			this.MemoryEnableNetworkCheckBox.UseVisualStyleBackColor = true;
			this.MemoryEnableNetworkCheckBox.CheckedChanged += new System.EventHandler(this.ApplyGroup3Enable);
			this.MemoryEnableNetworkCheckBox.Validated += new System.EventHandler(this.OnOutputDirChanged);
			// 
			// memoryFileIoValueLabel
			// 
			this.memoryFileIoValueLabel.AutoSize = true;
			this.memoryFileIoValueLabel.Enabled = false;
			this.memoryFileIoValueLabel.Location = new System.Drawing.Point(393, 32);
			this.memoryFileIoValueLabel.Name = "label28";
			this.memoryFileIoValueLabel.Size = new System.Drawing.Size(32, 13);
			this.memoryFileIoValueLabel.TabIndex = 42;
			this.memoryFileIoValueLabel.Text = "Value";
			// 
			// MemoryFileIoLimitUpDown
			// 
			this.MemoryFileIoLimitUpDown.Enabled = false;
			this.MemoryFileIoLimitUpDown.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.MemoryFileIoLimitUpDown.Location = new System.Drawing.Point(314, 30);
			this.MemoryFileIoLimitUpDown.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
			this.MemoryFileIoLimitUpDown.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.MemoryFileIoLimitUpDown.Name = StringTable.GetString(8357);
			this.MemoryFileIoLimitUpDown.Size = new System.Drawing.Size(74, 20);
			this.MemoryFileIoLimitUpDown.TabIndex = 41;
			this.MemoryFileIoLimitUpDown.Value = new decimal(new int[] {
            256,
            0,
            0,
            0});
			// 
			// MemoryIncludeFileIoCheckBox
			// 
			this.MemoryIncludeFileIoCheckBox.AutoSize = true;
			this.MemoryIncludeFileIoCheckBox.Location = new System.Drawing.Point(187, 31);
			this.MemoryIncludeFileIoCheckBox.Name = "_maxHeapIndNameTableRecMax";
			this.MemoryIncludeFileIoCheckBox.Size = new System.Drawing.Size(112, 17);
			this.MemoryIncludeFileIoCheckBox.TabIndex = 40;
			this.MemoryIncludeFileIoCheckBox.Text = "Stack Trace enable";
			this.MemoryIncludeFileIoCheckBox.UseVisualStyleBackColor = true;
			this.MemoryIncludeFileIoCheckBox.CheckedChanged += new System.EventHandler(this.ApplyGroup4Limit);
			this.MemoryIncludeFileIoCheckBox.Validated += new System.EventHandler(this.OnOutputDirChanged);
			// 
			// MemoryEnableFileIoCheckBox
			// 
			this.MemoryEnableFileIoCheckBox.AutoSize = true;
			this.MemoryEnableFileIoCheckBox.Location = new System.Drawing.Point(19, 31);
			this.MemoryEnableFileIoCheckBox.Name = "_maxHeapIndHeapRecEnabled";
			this.MemoryEnableFileIoCheckBox.Size = new System.Drawing.Size(78, 17);
			this.MemoryEnableFileIoCheckBox.TabIndex = 38;
			this.MemoryEnableFileIoCheckBox.Text = "Record HR";
			this.MemoryEnableFileIoCheckBox.UseVisualStyleBackColor = true;
			this.MemoryEnableFileIoCheckBox.CheckedChanged += new System.EventHandler(this.ApplyGroup4Enable);
			this.MemoryEnableFileIoCheckBox.Validated += new System.EventHandler(this.OnOutputDirChanged);
			// 
			// MemoryEnableDebugCheckBox
			// 
			this.MemoryEnableDebugCheckBox.AutoSize = true;
			this.MemoryEnableDebugCheckBox.Location = new System.Drawing.Point(19, 87);
			this.MemoryEnableDebugCheckBox.Name = "_maxHeapIndHeapRecMax";
			this.MemoryEnableDebugCheckBox.Size = new System.Drawing.Size(94, 17);
			this.MemoryEnableDebugCheckBox.TabIndex = 17;
			this.MemoryEnableDebugCheckBox.Text = "StackTraceSkip";
			this.MemoryEnableDebugCheckBox.UseVisualStyleBackColor = true;
			this.MemoryEnableDebugCheckBox.CheckedChanged += new System.EventHandler(this.NoOpHandler);
			this.MemoryEnableDebugCheckBox.Validated += new System.EventHandler(this.OnOutputDirChanged);
			// 
			// CaptureHeapDetailsCheckBox
			// 
			this.CaptureHeapDetailsCheckBox.AutoSize = true;
			this.CaptureHeapDetailsCheckBox.Location = new System.Drawing.Point(263, 20);
			this.CaptureHeapDetailsCheckBox.Name = "_allClrSessionsCheckBox";
			this.CaptureHeapDetailsCheckBox.Size = new System.Drawing.Size(109, 17);
			this.CaptureHeapDetailsCheckBox.TabIndex = 1;
			this.CaptureHeapDetailsCheckBox.Text = "Collect stack trace";
			this.CaptureHeapDetailsCheckBox.UseVisualStyleBackColor = true;
			this.CaptureHeapDetailsCheckBox.Validated += new System.EventHandler(this.OnOutputDirChanged);
			// 
			// CaptureMemoryOverviewCheckBox
			// 
			this.CaptureMemoryOverviewCheckBox.AutoSize = true;
			this.CaptureMemoryOverviewCheckBox.Location = new System.Drawing.Point(16, 20);
			this.CaptureMemoryOverviewCheckBox.Name = "_maxHeapIndNameTableRecMaxValue";
			this.CaptureMemoryOverviewCheckBox.Size = new System.Drawing.Size(206, 17);
			this.CaptureMemoryOverviewCheckBox.TabIndex = 0;
			this.CaptureMemoryOverviewCheckBox.Text = "Track only specified application processes";
			this.CaptureMemoryOverviewCheckBox.UseVisualStyleBackColor = true;
			this.CaptureMemoryOverviewCheckBox.Validated += new System.EventHandler(this.OnOutputDirChanged);
			// 
			// performanceTabPage
			// 
			this.performanceTabPage.Controls.Add(this.performanceIoGroup);
			this.performanceTabPage.Controls.Add(this.performanceSamplingGroup);
			this.performanceTabPage.Location = new System.Drawing.Point(4, 22);
			this.performanceTabPage.Name = StringTable.GetString(8849);
			this.performanceTabPage.Size = new System.Drawing.Size(985, 459);
			this.performanceTabPage.TabIndex = 15;
			this.performanceTabPage.Text = StringTable.GetString(8902);
			this.performanceTabPage.UseVisualStyleBackColor = true;
			// 
			// performanceIoGroup
			// 
			this.performanceIoGroup.Controls.Add(this.performanceNetworkValueLabel);
			this.performanceIoGroup.Controls.Add(this.PerformanceNetworkLimitUpDown);
			this.performanceIoGroup.Controls.Add(this.PerformanceIncludeNetworkCheckBox);
			this.performanceIoGroup.Controls.Add(this.PerformanceEnableNetworkCheckBox);
			this.performanceIoGroup.Controls.Add(this.performanceFileIoValueLabel);
			this.performanceIoGroup.Controls.Add(this.PerformanceFileIoLimitUpDown);
			this.performanceIoGroup.Controls.Add(this.PerformanceIncludeFileIoCheckBox);
			this.performanceIoGroup.Controls.Add(this.PerformanceEnableFileIoCheckBox);
			this.performanceIoGroup.Controls.Add(this.PerformanceEnableDebugCheckBox);
			this.performanceIoGroup.Location = new System.Drawing.Point(16, 126);
			this.performanceIoGroup.Name = StringTable.GetString(8925);
			this.performanceIoGroup.Size = new System.Drawing.Size(572, 117);
			this.performanceIoGroup.TabIndex = 25;
			this.performanceIoGroup.TabStop = false;
			this.performanceIoGroup.Text = "Configuration";
			// 
			// performanceNetworkValueLabel
			// 
			this.performanceNetworkValueLabel.AutoSize = true;
			this.performanceNetworkValueLabel.Enabled = false;
			this.performanceNetworkValueLabel.Location = new System.Drawing.Point(394, 60);
			this.performanceNetworkValueLabel.Name = StringTable.GetString(8988);
			this.performanceNetworkValueLabel.Size = new System.Drawing.Size(32, 13);
			this.performanceNetworkValueLabel.TabIndex = 47;
			this.performanceNetworkValueLabel.Text = "Value";
			// 
			// PerformanceNetworkLimitUpDown
			// 
			this.PerformanceNetworkLimitUpDown.Enabled = false;
			this.PerformanceNetworkLimitUpDown.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.PerformanceNetworkLimitUpDown.Location = new System.Drawing.Point(314, 58);
			this.PerformanceNetworkLimitUpDown.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
			this.PerformanceNetworkLimitUpDown.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.PerformanceNetworkLimitUpDown.Name = StringTable.GetString(9043);
			this.PerformanceNetworkLimitUpDown.Size = new System.Drawing.Size(74, 20);
			this.PerformanceNetworkLimitUpDown.TabIndex = 46;
			this.PerformanceNetworkLimitUpDown.Value = new decimal(new int[] {
            4096,
            0,
            0,
            0});
			this.PerformanceNetworkLimitUpDown.Validated += new System.EventHandler(this.OnOutputDirChanged);
			// 
			// PerformanceIncludeNetworkCheckBox
			// 
			this.PerformanceIncludeNetworkCheckBox.AutoSize = true;
			this.PerformanceIncludeNetworkCheckBox.Location = new System.Drawing.Point(187, 59);
			this.PerformanceIncludeNetworkCheckBox.Name = StringTable.GetString(9130);
			this.PerformanceIncludeNetworkCheckBox.Size = new System.Drawing.Size(112, 17);
			this.PerformanceIncludeNetworkCheckBox.TabIndex = 45;
			this.PerformanceIncludeNetworkCheckBox.Text = "Stack Trace enable";
			this.PerformanceIncludeNetworkCheckBox.UseVisualStyleBackColor = true;
			this.PerformanceIncludeNetworkCheckBox.CheckedChanged += new System.EventHandler(this.ApplyGroup1Limit);
			this.PerformanceIncludeNetworkCheckBox.Validated += new System.EventHandler(this.OnOutputDirChanged);
			// 
			// PerformanceEnableNetworkCheckBox
			// 
			this.PerformanceEnableNetworkCheckBox.AutoSize = true;
			this.PerformanceEnableNetworkCheckBox.Location = new System.Drawing.Point(19, 59);
			this.PerformanceEnableNetworkCheckBox.Name = StringTable.GetString(9211);
			this.PerformanceEnableNetworkCheckBox.Size = new System.Drawing.Size(102, 17);
			this.PerformanceEnableNetworkCheckBox.TabIndex = 43;
			this.PerformanceEnableNetworkCheckBox.Text = "Splitter file size (MB)";
			this.PerformanceEnableNetworkCheckBox.UseVisualStyleBackColor = true;
			this.PerformanceEnableNetworkCheckBox.CheckedChanged += new System.EventHandler(this.ApplyGroup1Enable);
			this.PerformanceEnableNetworkCheckBox.Validated += new System.EventHandler(this.OnOutputDirChanged);
			// 
			// performanceFileIoValueLabel
			// 
			this.performanceFileIoValueLabel.AutoSize = true;
			this.performanceFileIoValueLabel.Enabled = false;
			this.performanceFileIoValueLabel.Location = new System.Drawing.Point(393, 32);
			this.performanceFileIoValueLabel.Name = StringTable.GetString(9276);
			this.performanceFileIoValueLabel.Size = new System.Drawing.Size(32, 13);
			this.performanceFileIoValueLabel.TabIndex = 42;
			this.performanceFileIoValueLabel.Text = "Value";
			// 
			// PerformanceFileIoLimitUpDown
			// 
			this.PerformanceFileIoLimitUpDown.Enabled = false;
			this.PerformanceFileIoLimitUpDown.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.PerformanceFileIoLimitUpDown.Location = new System.Drawing.Point(314, 30);
			this.PerformanceFileIoLimitUpDown.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
			this.PerformanceFileIoLimitUpDown.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.PerformanceFileIoLimitUpDown.Name = StringTable.GetString(9321);
			this.PerformanceFileIoLimitUpDown.Size = new System.Drawing.Size(74, 20);
			this.PerformanceFileIoLimitUpDown.TabIndex = 41;
			this.PerformanceFileIoLimitUpDown.Value = new decimal(new int[] {
            256,
            0,
            0,
            0});
			this.PerformanceFileIoLimitUpDown.Validated += new System.EventHandler(this.OnOutputDirChanged);
			// 
			// PerformanceIncludeFileIoCheckBox
			// 
			this.PerformanceIncludeFileIoCheckBox.AutoSize = true;
			this.PerformanceIncludeFileIoCheckBox.Location = new System.Drawing.Point(187, 31);
			this.PerformanceIncludeFileIoCheckBox.Name = StringTable.GetString(9398);
			this.PerformanceIncludeFileIoCheckBox.Size = new System.Drawing.Size(112, 17);
			this.PerformanceIncludeFileIoCheckBox.TabIndex = 40;
			this.PerformanceIncludeFileIoCheckBox.Text = "Stack Trace enable";
			this.PerformanceIncludeFileIoCheckBox.UseVisualStyleBackColor = true;
			this.PerformanceIncludeFileIoCheckBox.CheckedChanged += new System.EventHandler(this.ApplyGroup2Limit);
			this.PerformanceIncludeFileIoCheckBox.Validated += new System.EventHandler(this.OnOutputDirChanged);
			// 
			// PerformanceEnableFileIoCheckBox
			// 
			this.PerformanceEnableFileIoCheckBox.AutoSize = true;
			this.PerformanceEnableFileIoCheckBox.Location = new System.Drawing.Point(19, 31);
			this.PerformanceEnableFileIoCheckBox.Name = StringTable.GetString(9469);
			this.PerformanceEnableFileIoCheckBox.Size = new System.Drawing.Size(78, 17);
			this.PerformanceEnableFileIoCheckBox.TabIndex = 38;
			this.PerformanceEnableFileIoCheckBox.Text = "Record HR";
			this.PerformanceEnableFileIoCheckBox.UseVisualStyleBackColor = true;
			this.PerformanceEnableFileIoCheckBox.CheckedChanged += new System.EventHandler(this.ApplyGroup2Enable);
			this.PerformanceEnableFileIoCheckBox.Validated += new System.EventHandler(this.OnOutputDirChanged);
			// 
			// PerformanceEnableDebugCheckBox
			// 
			this.PerformanceEnableDebugCheckBox.AutoSize = true;
			this.PerformanceEnableDebugCheckBox.Location = new System.Drawing.Point(19, 87);
			this.PerformanceEnableDebugCheckBox.Name = StringTable.GetString(9526);
			this.PerformanceEnableDebugCheckBox.Size = new System.Drawing.Size(94, 17);
			this.PerformanceEnableDebugCheckBox.TabIndex = 17;
			this.PerformanceEnableDebugCheckBox.Text = "StackTraceSkip";
			this.PerformanceEnableDebugCheckBox.UseVisualStyleBackColor = true;
			this.PerformanceEnableDebugCheckBox.Validated += new System.EventHandler(this.OnOutputDirChanged);
			// 
			// performanceSamplingGroup
			// 
			this.performanceSamplingGroup.Controls.Add(this.timelineRateLabel);
			this.performanceSamplingGroup.Controls.Add(this.PerformanceTimelineRateUpDown);
			this.performanceSamplingGroup.Controls.Add(this.PerformanceTimelineCheckBox);
			this.performanceSamplingGroup.Controls.Add(this.samplingRateLabel);
			this.performanceSamplingGroup.Controls.Add(this.ProfilerSamplingRateUpDown);
			this.performanceSamplingGroup.Location = new System.Drawing.Point(16, 15);
			this.performanceSamplingGroup.Name = StringTable.GetString(9589);
			this.performanceSamplingGroup.Size = new System.Drawing.Size(572, 92);
			this.performanceSamplingGroup.TabIndex = 24;
			this.performanceSamplingGroup.TabStop = false;
			this.performanceSamplingGroup.Text = StringTable.GetString(9658);
			// 
			// timelineRateLabel
			// 
			this.timelineRateLabel.AutoSize = true;
			this.timelineRateLabel.Location = new System.Drawing.Point(194, 62);
			this.timelineRateLabel.Name = StringTable.GetString(9719);
			this.timelineRateLabel.Size = new System.Drawing.Size(103, 13);
			this.timelineRateLabel.TabIndex = 10;
			this.timelineRateLabel.Text = StringTable.GetString(9732);
			// 
			// PerformanceTimelineRateUpDown
			// 
			this.PerformanceTimelineRateUpDown.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.PerformanceTimelineRateUpDown.Location = new System.Drawing.Point(310, 58);
			this.PerformanceTimelineRateUpDown.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.PerformanceTimelineRateUpDown.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.PerformanceTimelineRateUpDown.Name = StringTable.GetString(9771);
			this.PerformanceTimelineRateUpDown.Size = new System.Drawing.Size(52, 20);
			this.PerformanceTimelineRateUpDown.TabIndex = 9;
			this.PerformanceTimelineRateUpDown.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.PerformanceTimelineRateUpDown.Validated += new System.EventHandler(this.OnOutputDirChanged);
			// 
			// PerformanceTimelineCheckBox
			// 
			this.PerformanceTimelineCheckBox.AutoSize = true;
			this.PerformanceTimelineCheckBox.Location = new System.Drawing.Point(18, 61);
			this.PerformanceTimelineCheckBox.Name = StringTable.GetString(9860);
			this.PerformanceTimelineCheckBox.Size = new System.Drawing.Size(164, 17);
			this.PerformanceTimelineCheckBox.TabIndex = 8;
			this.PerformanceTimelineCheckBox.Text = StringTable.GetString(9943);
			this.PerformanceTimelineCheckBox.UseVisualStyleBackColor = true;
			this.PerformanceTimelineCheckBox.Validated += new System.EventHandler(this.OnOutputDirChanged);
			// 
			// samplingRateLabel
			// 
			this.samplingRateLabel.AutoSize = true;
			this.samplingRateLabel.Location = new System.Drawing.Point(15, 30);
			this.samplingRateLabel.Name = StringTable.GetString(9998);
			this.samplingRateLabel.Size = new System.Drawing.Size(136, 13);
			this.samplingRateLabel.TabIndex = 4;
			this.samplingRateLabel.Text = StringTable.GetString(10011);
			// 
			// ProfilerSamplingRateUpDown
			// 
			this.ProfilerSamplingRateUpDown.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.ProfilerSamplingRateUpDown.Location = new System.Drawing.Point(168, 28);
			this.ProfilerSamplingRateUpDown.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.ProfilerSamplingRateUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.ProfilerSamplingRateUpDown.Name = StringTable.GetString(10068);
			this.ProfilerSamplingRateUpDown.Size = new System.Drawing.Size(52, 20);
			this.ProfilerSamplingRateUpDown.TabIndex = 5;
			this.ProfilerSamplingRateUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.ProfilerSamplingRateUpDown.ValueChanged += new System.EventHandler(this.OnOutputDirChanged);
			// 
			// userMarksTabPage
			// 
			this.userMarksTabPage.Controls.Add(this.userMarksTabControl);
			this.userMarksTabPage.Location = new System.Drawing.Point(4, 22);
			this.userMarksTabPage.Name = StringTable.GetString(10151);
			this.userMarksTabPage.Size = new System.Drawing.Size(985, 459);
			this.userMarksTabPage.TabIndex = 13;
			this.userMarksTabPage.Text = StringTable.GetString(10202);
			this.userMarksTabPage.UseVisualStyleBackColor = true;
			// 
			// userMarksTabControl
			// 
			this.userMarksTabControl.Controls.Add(this.userMarksProviderTabPage);
			this.userMarksTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.userMarksTabControl.Location = new System.Drawing.Point(0, 0);
			this.userMarksTabControl.Name = "_generalTabControl";
			this.userMarksTabControl.SelectedIndex = 0;
			this.userMarksTabControl.Size = new System.Drawing.Size(985, 459);
			this.userMarksTabControl.TabIndex = 1;
			// 
			// userMarksProviderTabPage
			// 
			this.userMarksProviderTabPage.Controls.Add(this.UserMarksProviderEditor);
			this.userMarksProviderTabPage.Controls.Add(this.UserMarksEnabledCheckBox);
			this.userMarksProviderTabPage.Location = new System.Drawing.Point(4, 22);
			this.userMarksProviderTabPage.Name = StringTable.GetString(10246);
			this.userMarksProviderTabPage.Padding = new System.Windows.Forms.Padding(3);
			this.userMarksProviderTabPage.Size = new System.Drawing.Size(977, 433);
			this.userMarksProviderTabPage.TabIndex = 0;
			this.userMarksProviderTabPage.Text = StringTable.GetString(10279);
			this.userMarksProviderTabPage.UseVisualStyleBackColor = true;
			// 
			// UserMarksProviderEditor
			// 
			this.UserMarksProviderEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.UserMarksProviderEditor.Location = new System.Drawing.Point(3, 40);
			this.UserMarksProviderEditor.Name = StringTable.GetString(10322);
			this.UserMarksProviderEditor.Size = new System.Drawing.Size(971, 389);
			this.UserMarksProviderEditor.TabIndex = 2;
			// 
			// UserMarksEnabledCheckBox
			// 
			this.UserMarksEnabledCheckBox.AutoSize = true;
			this.UserMarksEnabledCheckBox.Location = new System.Drawing.Point(17, 13);
			this.UserMarksEnabledCheckBox.Name = StringTable.GetString(10361);
			this.UserMarksEnabledCheckBox.Size = new System.Drawing.Size(59, 17);
			this.UserMarksEnabledCheckBox.TabIndex = 1;
			this.UserMarksEnabledCheckBox.Text = "Set...";
			this.UserMarksEnabledCheckBox.UseVisualStyleBackColor = true;
			// 
			// generalTabPage
			// 
			this.generalTabPage.AutoScroll = true;
			this.generalTabPage.Controls.Add(this.generalTabControl);
			this.generalTabPage.Location = new System.Drawing.Point(4, 22);
			this.generalTabPage.Margin = new System.Windows.Forms.Padding(2);
			this.generalTabPage.Name = StringTable.GetString(10420);
			this.generalTabPage.Size = new System.Drawing.Size(985, 459);
			this.generalTabPage.TabIndex = 6;
			this.generalTabPage.Text = StringTable.GetString(10451);
			this.generalTabPage.UseVisualStyleBackColor = true;
			// 
			// generalTabControl
			// 
			this.generalTabControl.Controls.Add(this.outputTabPage);
			this.generalTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.generalTabControl.Location = new System.Drawing.Point(0, 0);
			this.generalTabControl.Name = StringTable.GetString(10468);
			this.generalTabControl.SelectedIndex = 0;
			this.generalTabControl.Size = new System.Drawing.Size(985, 459);
			this.generalTabControl.TabIndex = 118;
			// 
			// outputTabPage
			// 
			this.outputTabPage.Controls.Add(this.outputDirGroup);
			this.outputTabPage.Controls.Add(this.OutputDirEnabledCheckBox);
			this.outputTabPage.Location = new System.Drawing.Point(4, 22);
			this.outputTabPage.Name = StringTable.GetString(10491);
			this.outputTabPage.Padding = new System.Windows.Forms.Padding(3);
			this.outputTabPage.Size = new System.Drawing.Size(977, 433);
			this.outputTabPage.TabIndex = 0;
			this.outputTabPage.Text = StringTable.GetString(10508);
			this.outputTabPage.UseVisualStyleBackColor = true;
			// 
			// outputDirGroup
			// 
			this.outputDirGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.outputDirGroup.Controls.Add(this.browseOutputButton);
			this.outputDirGroup.Controls.Add(this.OutputDirBox);
			this.outputDirGroup.Controls.Add(this.outputDirLabel);
			this.outputDirGroup.Location = new System.Drawing.Point(31, 15);
			this.outputDirGroup.Name = StringTable.GetString(10523);
			this.outputDirGroup.Size = new System.Drawing.Size(920, 34);
			this.outputDirGroup.TabIndex = 134;
			this.outputDirGroup.TabStop = false;
			// 
			// browseOutputButton
			// 
			this.browseOutputButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.browseOutputButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseOutputButton.Location = new System.Drawing.Point(847, 11);
			this.browseOutputButton.Margin = new System.Windows.Forms.Padding(2);
			this.browseOutputButton.Name = StringTable.GetString(10542);
			this.browseOutputButton.Size = new System.Drawing.Size(58, 19);
			this.browseOutputButton.TabIndex = 116;
			this.browseOutputButton.Text = "Open...";
			this.browseOutputButton.UseVisualStyleBackColor = true;
			this.browseOutputButton.Click += new System.EventHandler(this.OnBrowseOutputClick);
			// 
			// OutputDirBox
			// 
			this.OutputDirBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.OutputDirBox.Location = new System.Drawing.Point(160, 10);
			this.OutputDirBox.Margin = new System.Windows.Forms.Padding(2);
			this.OutputDirBox.Name = StringTable.GetString(10611);
			this.OutputDirBox.Size = new System.Drawing.Size(666, 20);
			this.OutputDirBox.TabIndex = 0;
			this.OutputDirBox.WordWrap = false;
			// 
			// outputDirLabel
			// 
			this.outputDirLabel.Location = new System.Drawing.Point(5, 9);
			this.outputDirLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.outputDirLabel.Name = StringTable.GetString(10652);
			this.outputDirLabel.Size = new System.Drawing.Size(133, 20);
			this.outputDirLabel.TabIndex = 2;
			this.outputDirLabel.Text = StringTable.GetString(10707);
			this.outputDirLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// OutputDirEnabledCheckBox
			// 
			this.OutputDirEnabledCheckBox.Location = new System.Drawing.Point(11, 23);
			this.OutputDirEnabledCheckBox.Margin = new System.Windows.Forms.Padding(2);
			this.OutputDirEnabledCheckBox.Name = StringTable.GetString(10758);
			this.OutputDirEnabledCheckBox.Size = new System.Drawing.Size(14, 22);
			this.OutputDirEnabledCheckBox.TabIndex = 133;
			this.OutputDirEnabledCheckBox.UseVisualStyleBackColor = true;
			// 
			// spareTabPage
			// 
			this.spareTabPage.AutoScroll = true;
			this.spareTabPage.Location = new System.Drawing.Point(4, 22);
			this.spareTabPage.Margin = new System.Windows.Forms.Padding(2);
			this.spareTabPage.Name = StringTable.GetString(10831);
			this.spareTabPage.Size = new System.Drawing.Size(655, 665);
			this.spareTabPage.TabIndex = 0;
			this.spareTabPage.Text = StringTable.GetString(10876);
			this.spareTabPage.UseVisualStyleBackColor = true;
			// 
			// startupTabPage
			// 
			this.startupTabPage.Controls.Add(this.useDefaultCheckBox);
			this.startupTabPage.Controls.Add(this.extendedStartCheckBox);
			this.startupTabPage.Controls.Add(this.allowMonitoringCheckBox);
			this.startupTabPage.Controls.Add(this.syncCheckBox);
			this.startupTabPage.Location = new System.Drawing.Point(4, 22);
			this.startupTabPage.Name = "_mainTabPage";
			this.startupTabPage.Padding = new System.Windows.Forms.Padding(3);
			this.startupTabPage.Size = new System.Drawing.Size(647, 555);
			this.startupTabPage.TabIndex = 7;
			this.startupTabPage.Text = "Main";
			this.startupTabPage.UseVisualStyleBackColor = true;
			// 
			// useDefaultCheckBox
			// 
			this.useDefaultCheckBox.Location = new System.Drawing.Point(325, 16);
			this.useDefaultCheckBox.Margin = new System.Windows.Forms.Padding(2);
			this.useDefaultCheckBox.Name = "_traceConfigurationCheckbox";
			this.useDefaultCheckBox.Size = new System.Drawing.Size(263, 29);
			this.useDefaultCheckBox.TabIndex = 6;
			this.useDefaultCheckBox.Text = "Use special system trace configuration";
			this.useDefaultCheckBox.CheckedChanged += new System.EventHandler(this.OnUseDefaultChanged);
			// 
			// extendedStartCheckBox
			// 
			this.extendedStartCheckBox.AutoSize = true;
			this.extendedStartCheckBox.Location = new System.Drawing.Point(29, 80);
			this.extendedStartCheckBox.Name = "_extendedRecordingCheckBox";
			this.extendedStartCheckBox.Size = new System.Drawing.Size(183, 17);
			this.extendedStartCheckBox.TabIndex = 2;
			this.extendedStartCheckBox.Text = "Extended recording implicit start";
			this.extendedStartCheckBox.UseVisualStyleBackColor = true;
			// 
			// allowMonitoringCheckBox
			// 
			this.allowMonitoringCheckBox.AutoSize = true;
			this.allowMonitoringCheckBox.Location = new System.Drawing.Point(29, 48);
			this.allowMonitoringCheckBox.Name = "_allowProgramRestartCheckBox";
			this.allowMonitoringCheckBox.Size = new System.Drawing.Size(149, 17);
			this.allowMonitoringCheckBox.TabIndex = 1;
			this.allowMonitoringCheckBox.Text = "Allow process monitoring";
			this.allowMonitoringCheckBox.UseVisualStyleBackColor = true;
			// 
			// syncCheckBox
			// 
			this.syncCheckBox.AutoSize = true;
			this.syncCheckBox.Location = new System.Drawing.Point(29, 16);
			this.syncCheckBox.Name = "_startActiveCheckBox";
			this.syncCheckBox.Size = new System.Drawing.Size(160, 17);
			this.syncCheckBox.TabIndex = 0;
			this.syncCheckBox.Text = "Start monitoring automatically";
			this.syncCheckBox.UseVisualStyleBackColor = true;
			this.syncCheckBox.CheckedChanged += new System.EventHandler(this.OnSyncCheckChanged);
			// 
			// TraceBufferRadio
			// 
			this.TraceBufferRadio.Location = new System.Drawing.Point(298, 12);
			this.TraceBufferRadio.Margin = new System.Windows.Forms.Padding(2);
			this.TraceBufferRadio.Name = "_processOnDemandRadioButton";
			this.TraceBufferRadio.Size = new System.Drawing.Size(89, 20);
			this.TraceBufferRadio.TabIndex = 1;
			this.TraceBufferRadio.Text = "Start by user";
			this.TraceBufferRadio.UseVisualStyleBackColor = true;
			this.TraceBufferRadio.Validated += new System.EventHandler(this.OnOutputDirChanged);
			// 
			// startAsServiceRadio
			// 
			this.startAsServiceRadio.Location = new System.Drawing.Point(298, 35);
			this.startAsServiceRadio.Margin = new System.Windows.Forms.Padding(2);
			this.startAsServiceRadio.Name = "_registerAsServiceRadioButton";
			this.startAsServiceRadio.Size = new System.Drawing.Size(99, 19);
			this.startAsServiceRadio.TabIndex = 2;
			this.startAsServiceRadio.Text = "Start as service";
			this.startAsServiceRadio.UseVisualStyleBackColor = true;
			this.startAsServiceRadio.Validated += new System.EventHandler(this.OnOutputDirChanged);
			// 
			// advancedTabPage
			// 
			this.advancedTabPage.BackColor = System.Drawing.Color.LightSteelBlue;
			this.advancedTabPage.Controls.Add(this.advancedTabControl);
			this.advancedTabPage.ForeColor = System.Drawing.SystemColors.WindowText;
			this.advancedTabPage.Location = new System.Drawing.Point(4, 22);
			this.advancedTabPage.Margin = new System.Windows.Forms.Padding(2);
			this.advancedTabPage.Name = "_dataProcessingGroupbox";
			this.advancedTabPage.Size = new System.Drawing.Size(642, 483);
			this.advancedTabPage.TabIndex = 1;
			this.advancedTabPage.Text = "Advanced";
			this.advancedTabPage.UseVisualStyleBackColor = true;
			// 
			// advancedTabControl
			// 
			this.advancedTabControl.Location = new System.Drawing.Point(0, 0);
			this.advancedTabControl.Name = "_advancedTabControl";
			this.advancedTabControl.SelectedIndex = 0;
			this.advancedTabControl.Size = new System.Drawing.Size(200, 100);
			this.advancedTabControl.TabIndex = 0;
			// 
			// dataProcessingLabel
			// 
			this.dataProcessingLabel.AutoSize = true;
			this.dataProcessingLabel.Location = new System.Drawing.Point(20, 9);
			this.dataProcessingLabel.Name = "label19";
			this.dataProcessingLabel.Size = new System.Drawing.Size(122, 13);
			this.dataProcessingLabel.TabIndex = 6;
			this.dataProcessingLabel.Text = "Data processing options";
			// 
			// waitAllThreadsCheckBox
			// 
			this.waitAllThreadsCheckBox.Location = new System.Drawing.Point(14, 12);
			this.waitAllThreadsCheckBox.Margin = new System.Windows.Forms.Padding(2);
			this.waitAllThreadsCheckBox.Name = "checkBoxWaitAllThreads";
			this.waitAllThreadsCheckBox.Size = new System.Drawing.Size(145, 23);
			this.waitAllThreadsCheckBox.TabIndex = 3;
			this.waitAllThreadsCheckBox.Text = "WaitAllThreads";
			this.waitAllThreadsCheckBox.Validated += new System.EventHandler(this.OnOutputDirChanged);
			// 
			// queuingTaskThreadCheckBox
			// 
			this.queuingTaskThreadCheckBox.Location = new System.Drawing.Point(463, 12);
			this.queuingTaskThreadCheckBox.Margin = new System.Windows.Forms.Padding(2);
			this.queuingTaskThreadCheckBox.Name = "checkBoxQueuingTaskThread";
			this.queuingTaskThreadCheckBox.Size = new System.Drawing.Size(144, 23);
			this.queuingTaskThreadCheckBox.TabIndex = 2;
			this.queuingTaskThreadCheckBox.Text = "QueuingTaskThread";
			this.queuingTaskThreadCheckBox.Visible = false;
			this.queuingTaskThreadCheckBox.Validated += new System.EventHandler(this.OnOutputDirChanged);
			// 
			// recordingTabPage
			// 
			this.recordingTabPage.Location = new System.Drawing.Point(0, 0);
			this.recordingTabPage.Name = "_recordingTabPage";
			this.recordingTabPage.Size = new System.Drawing.Size(200, 100);
			this.recordingTabPage.TabIndex = 0;
			// 
			// startToolStripButton
			// 
			this.startToolStripButton.BackColor = System.Drawing.Color.Transparent;
			this.startToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("toolBarButton1.Image")));
			this.startToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.startToolStripButton.Name = "toolBarButton1";
			this.startToolStripButton.Size = new System.Drawing.Size(113, 22);
			this.startToolStripButton.Text = "Start recording...";
			this.startToolStripButton.Click += new System.EventHandler(this.OnStartClicked);
			// 
			// toolStrip
			// 
			this.toolStrip.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.startToolStripButton,
            this.addItemSeparator3,
            this.startRecordingToolStripButton,
            this.stopRecordingToolStripButton,
            this.helpSeparator3,
            this.helpToolStripButton});
			this.toolStrip.Location = new System.Drawing.Point(3, 0);
			this.toolStrip.Name = StringTable.GetString(12073);
			this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
			this.toolStrip.Size = new System.Drawing.Size(465, 25);
			this.toolStrip.TabIndex = 3;
			this.toolStrip.Text = StringTable.GetString(12073);
			// 
			// addItemSeparator3
			// 
			this.addItemSeparator3.Name = "toolStripSeparator1";
			this.addItemSeparator3.Size = new System.Drawing.Size(6, 25);
			// 
			// startRecordingToolStripButton
			// 
			this.startRecordingToolStripButton.Enabled = false;
			this.startRecordingToolStripButton.Image = ((System.Drawing.Image)(Resources2.RecordStart2));
			this.startRecordingToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.startRecordingToolStripButton.Name = "_startRecordingToolStripButton";
			this.startRecordingToolStripButton.Size = new System.Drawing.Size(108, 22);
			this.startRecordingToolStripButton.Text = "Start Recording";
			this.startRecordingToolStripButton.Click += new System.EventHandler(this.RelayCancelRequested);
			// 
			// stopRecordingToolStripButton
			// 
			this.stopRecordingToolStripButton.Enabled = false;
			this.stopRecordingToolStripButton.Image = ((System.Drawing.Image)(Resources2.RecordStop_2));
			this.stopRecordingToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.stopRecordingToolStripButton.Name = "_stopRecordingToolStripButton";
			this.stopRecordingToolStripButton.Size = new System.Drawing.Size(108, 22);
			this.stopRecordingToolStripButton.Text = "Stop Recording";
			this.stopRecordingToolStripButton.ToolTipText = "Stop Recording process or monitoring...";
			this.stopRecordingToolStripButton.Click += new System.EventHandler(this.RelayCloseRequested);
			// 
			// helpSeparator3
			// 
			this.helpSeparator3.Name = "toolStripSeparator2";
			this.helpSeparator3.Size = new System.Drawing.Size(6, 25);
			// 
			// helpToolStripButton
			// 
			this.helpToolStripButton.Enabled = false;
			this.helpToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.helpToolStripButton.Name = "_helpToolStripButton";
			this.helpToolStripButton.Size = new System.Drawing.Size(112, 22);
			this.helpToolStripButton.Text = "Help ";
			this.helpToolStripButton.Click += new System.EventHandler(this.RelayApplyRequested);
			// 
			// toolStripContainer.ContentPanel
			// 
			this.toolStripContainer.ContentPanel.Controls.Add(this.mainTabControl);
			this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size(993, 485);
			// 
			// toolStripContainer
			// 
			this.toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolStripContainer.Location = new System.Drawing.Point(0, 0);
			this.toolStripContainer.Name = StringTable.GetString(12455);
			this.toolStripContainer.Size = new System.Drawing.Size(993, 510);
			this.toolStripContainer.TabIndex = 138;
			this.toolStripContainer.Text = StringTable.GetString(12455);
			// 
			// toolStripContainer.TopToolStripPanel
			// 
			this.toolStripContainer.TopToolStripPanel.Controls.Add(this.toolStrip);
			// 
			// firstColumn
			// 
			this.firstColumn.Caption = null;
			this.firstColumn.Name = "column1";
			// 
			// secondColumn
			// 
			this.secondColumn.Caption = null;
			this.secondColumn.Name = "column2";
			// 
			// cellEditor
			// 
			this.cellEditor.Control = null;
			// 
			// TraceSettingsPanel2
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.AutoSize = true;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(993, 510);
			this.Controls.Add(this.toolStripContainer);
			this.Margin = new System.Windows.Forms.Padding(2);
			this.Name = "SystemRecOptions";
			this.TabText = StringTable.GetString(12629);
			this.Text = StringTable.GetString(12629);
			this.mainTabControl.ResumeLayout(false);
			this.targetTabPage.ResumeLayout(false);
			this.targetTabPage.PerformLayout();
			this.optionsGroup.ResumeLayout(false);
			this.websiteGroup.ResumeLayout(false);
			this.websiteGroup.PerformLayout();
			this.computerGroup.ResumeLayout(false);
			this.computerGroup.PerformLayout();
			this.serviceGroup.ResumeLayout(false);
			this.serviceGroup.PerformLayout();
			this.buttonGroup.ResumeLayout(false);
			this.buttonGroup.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.ProcessCountUpDown)).EndInit();
			this.memoryTabPage.ResumeLayout(false);
			this.memoryTabPage.PerformLayout();
			this.memoryOptionsGroup.ResumeLayout(false);
			this.memoryOptionsGroup.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.memoryDepthUpDown)).EndInit();
			this.memoryIoGroup.ResumeLayout(false);
			this.memoryIoGroup.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.MemoryNetworkLimitUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.MemoryFileIoLimitUpDown)).EndInit();
			this.performanceTabPage.ResumeLayout(false);
			this.performanceIoGroup.ResumeLayout(false);
			this.performanceIoGroup.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.PerformanceNetworkLimitUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PerformanceFileIoLimitUpDown)).EndInit();
			this.performanceSamplingGroup.ResumeLayout(false);
			this.performanceSamplingGroup.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.PerformanceTimelineRateUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ProfilerSamplingRateUpDown)).EndInit();
			this.userMarksTabPage.ResumeLayout(false);
			this.userMarksTabControl.ResumeLayout(false);
			this.userMarksProviderTabPage.ResumeLayout(false);
			this.userMarksProviderTabPage.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.UserMarksProviderEditor)).EndInit();
			this.generalTabPage.ResumeLayout(false);
			this.generalTabControl.ResumeLayout(false);
			this.outputTabPage.ResumeLayout(false);
			this.outputDirGroup.ResumeLayout(false);
			this.outputDirGroup.PerformLayout();
			this.startupTabPage.ResumeLayout(false);
			this.startupTabPage.PerformLayout();
			this.advancedTabPage.ResumeLayout(false);
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.toolStripContainer.ContentPanel.ResumeLayout(false);
			this.toolStripContainer.TopToolStripPanel.ResumeLayout(false);
			this.toolStripContainer.TopToolStripPanel.PerformLayout();
			this.toolStripContainer.ResumeLayout(false);
			this.toolStripContainer.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
