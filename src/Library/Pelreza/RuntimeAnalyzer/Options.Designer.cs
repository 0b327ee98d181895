namespace Pelreza.RuntimeAnalyzer
{
    public partial class Options : System.Windows.Forms.Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Options));
            this.fontPicker = new System.Windows.Forms.FontDialog();
            this.hintTips = new System.Windows.Forms.ToolTip(this.components);
            this.sampleLabel = new System.Windows.Forms.Label();
            this.autoResizeCheck = new System.Windows.Forms.CheckBox();
            this.performanceThresholdCyclesNumeric = new System.Windows.Forms.NumericUpDown();
            this.performanceInternalSnapshotRateNumeric = new System.Windows.Forms.NumericUpDown();
            this.bufferUpDown = new System.Windows.Forms.NumericUpDown();
            this.alignLeftRadio = new System.Windows.Forms.RadioButton();
            this.alignRightRadio = new System.Windows.Forms.RadioButton();
            this.autoSaveCheck = new System.Windows.Forms.CheckBox();
            this.applyButton = new System.Windows.Forms.Button();
            this.toolStripHost = new System.Windows.Forms.ToolStripContainer();
            this.clearButton = new System.Windows.Forms.Button();
            this.mainTabs = new System.Windows.Forms.TabControl();
            this.generalTab = new System.Windows.Forms.TabPage();
            this.secondaryTabs = new System.Windows.Forms.CustomTabControl();
            this.previewTab = new System.Windows.Forms.TabPage();
            this.previewGroup = new System.Windows.Forms.GroupBox();
            this.sortDescRadio = new System.Windows.Forms.RadioButton();
            this.previewImage = new System.Windows.Forms.PictureBox();
            this.docsLink = new System.Windows.Forms.LinkLabel();
            this.performanceInstrumentationRadioButton = new System.Windows.Forms.RadioButton();
            this.memoryRadio = new System.Windows.Forms.RadioButton();
            this.systemEventsRadioButton = new System.Windows.Forms.RadioButton();
            this.memoryLink = new System.Windows.Forms.LinkLabel();
            this.supportLink = new System.Windows.Forms.LinkLabel();
            this.aboutTab = new System.Windows.Forms.TabPage();
            this.licenseGroup = new System.Windows.Forms.GroupBox();
            this.licenseLabel = new System.Windows.Forms.Label();
            this.languageCombo = new System.Windows.Forms.ComboBox();
            this.privacyLink = new System.Windows.Forms.LinkLabel();
            this.licenseTab = new System.Windows.Forms.TabPage();
            this.languageGroup = new System.Windows.Forms.GroupBox();
            this.namespaceDisplayComboBox = new System.Windows.Forms.ComboBox();
            this.timeZoneLabel = new System.Windows.Forms.Label();
            this.showTreeIndentCheckBox = new System.Windows.Forms.CheckBox();
            this.fontEditBox = new Infralution.Controls.UniversalEditBox();
            this.notesLabel = new System.Windows.Forms.Label();
            this.removeButton = new System.Windows.Forms.Button();
            this.filterTextBox = new System.Windows.Forms.TextBox();
            this.filterLabel = new System.Windows.Forms.Label();
            this.restrictToOneCoreCheckBox = new System.Windows.Forms.CheckBox();
            this.performanceTab = new System.Windows.Forms.TabPage();
            this.innerTabs = new System.Windows.Forms.CustomTabControl();
            this.advancedTab = new System.Windows.Forms.TabPage();
            this.modeFullRadio = new System.Windows.Forms.RadioButton();
            this.modeGroup = new System.Windows.Forms.GroupBox();
            this.performanceThresholdOptimizationWarningNumeric = new System.Windows.Forms.NumericUpDown();
            this.speedLabel = new System.Windows.Forms.Label();
            this.lockSizeCheck = new System.Windows.Forms.CheckBox();
            this.modeSafeCheck = new System.Windows.Forms.CheckBox();
            this.modeQuickRadio = new System.Windows.Forms.RadioButton();
            this.advancedLabel = new System.Windows.Forms.Label();
            this.advancedGroup = new System.Windows.Forms.GroupBox();
            this.retentionLabel = new System.Windows.Forms.Label();
            this.compressCheck = new System.Windows.Forms.CheckBox();
            this.bufferLabel = new System.Windows.Forms.Label();
            this.bufferGroup = new System.Windows.Forms.GroupBox();
            this.alignLabel = new System.Windows.Forms.Label();
            this.flushOnExitCheck = new System.Windows.Forms.CheckBox();
            this.legendTab = new System.Windows.Forms.TabPage();
            this.rootTabs = new System.Windows.Forms.TabControl();
            this.rootGeneralTab = new System.Windows.Forms.TabPage();
            this.mySimplifyTextBox = new System.Windows.Forms.TextBox();
            this.myFocusTextBox = new System.Windows.Forms.TextBox();
            this.scopeAllRadio = new System.Windows.Forms.RadioButton();
            this.performanceMyFocusTypeRadioButton = new System.Windows.Forms.RadioButton();
            this.performanceInstrumentationMyFocusEnabledCheckBox = new System.Windows.Forms.CheckBox();
            this.miscTab = new System.Windows.Forms.TabPage();
            this.miscTabs = new System.Windows.Forms.CustomTabControl();
            this.filterTab = new System.Windows.Forms.TabPage();
            this.includeEntriesControl = new Pelreza.RuntimeAnalyzer.Controls.InstrumentationFilter.InstrumentationFilterControl();
            this.excludeTab = new System.Windows.Forms.TabPage();
            this.excludeEntriesControl = new Pelreza.RuntimeAnalyzer.Controls.InstrumentationFilter.InstrumentationFilterControl();
            this.selectiveInstrumentationCheckBox = new System.Windows.Forms.CheckBox();
            this.scheduleTab = new System.Windows.Forms.TabPage();
            this.linesGroup = new System.Windows.Forms.GroupBox();
            this.showLegendCheck = new System.Windows.Forms.CheckBox();
            this.scheduleGroup = new System.Windows.Forms.GroupBox();
            this.performanceGetGcEventsCheckBox = new System.Windows.Forms.CheckBox();
            this.performanceGetJitEventsCheckBox = new System.Windows.Forms.CheckBox();
            this.startHourLabel = new System.Windows.Forms.Label();
            this.performanceGetSocketsDataLimitNumeric = new System.Windows.Forms.NumericUpDown();
            this.performanceGetSocketsIncludeDataCheckBox = new System.Windows.Forms.CheckBox();
            this.performanceGetSocketApisCheckBox = new System.Windows.Forms.CheckBox();
            this.maxRunsLabel = new System.Windows.Forms.Label();
            this.maxRunsUpDown = new System.Windows.Forms.NumericUpDown();
            this.notifyByMailCheck = new System.Windows.Forms.CheckBox();
            this.notifyBySoundCheck = new System.Windows.Forms.CheckBox();
            this.notifyOnFailCheck = new System.Windows.Forms.CheckBox();
            this.memoryTab = new System.Windows.Forms.TabPage();
            this.detailTabs = new System.Windows.Forms.CustomTabControl();
            this.detailGeneralTab = new System.Windows.Forms.TabPage();
            this.getMappedImageDetailsCheckBox = new System.Windows.Forms.CheckBox();
            this.getHeapDetailsCheckBox = new System.Windows.Forms.CheckBox();
            this.exportGroup = new System.Windows.Forms.GroupBox();
            this.enableDisposeTrackingCheckBox = new System.Windows.Forms.CheckBox();
            this.helpLink = new System.Windows.Forms.LinkLabel();
            this.exportFooterCheck = new System.Windows.Forms.CheckBox();
            this.exportDelimCheck = new System.Windows.Forms.CheckBox();
            this.enableMaxRootPathDepthLimitCheckBox = new System.Windows.Forms.CheckBox();
            this.exportEscapeCheck = new System.Windows.Forms.CheckBox();
            this.exportRowsUpDown = new System.Windows.Forms.NumericUpDown();
            this.columnsGroup = new System.Windows.Forms.GroupBox();
            this.getNativeMemoryTriggerStacksCheckBox = new System.Windows.Forms.CheckBox();
            this.widthLabel = new System.Windows.Forms.Label();
            this.heightLabel = new System.Windows.Forms.Label();
            this.getNativeMemoryTriggerStacksLowerLimitNumeric = new System.Windows.Forms.NumericUpDown();
            this.getManagedObjectInstancesCheckBox = new System.Windows.Forms.CheckBox();
            this.columnsTab = new System.Windows.Forms.TabPage();
            this.fontGroup = new System.Windows.Forms.GroupBox();
            this.hideTitleCheck = new System.Windows.Forms.CheckBox();
            this.boldCheck = new System.Windows.Forms.CheckBox();
            this.italicCheck = new System.Windows.Forms.CheckBox();
            this.fontSizeLabel = new System.Windows.Forms.Label();
            this.fontSizeUpDown = new System.Windows.Forms.NumericUpDown();
            this.memoryGetIoTriggerStacksCheckBox = new System.Windows.Forms.CheckBox();
            this.memoryGetSocketsIncludeDataCheckBox = new System.Windows.Forms.CheckBox();
            this.fontAntiAliasCheck = new System.Windows.Forms.CheckBox();
            this.opacityLabel = new System.Windows.Forms.Label();
            this.memoryGetIoDataLimitNumeric = new System.Windows.Forms.NumericUpDown();
            this.memoryGetIoIncludeDataCheckBox = new System.Windows.Forms.CheckBox();
            this.memoryGetIoApisCheckBox = new System.Windows.Forms.CheckBox();
            this.memoryGetDebugApisCheckBox = new System.Windows.Forms.CheckBox();
            this.outputTab = new System.Windows.Forms.TabPage();
            this.samplingGroup = new System.Windows.Forms.GroupBox();
            this.intervalLabel = new System.Windows.Forms.Label();
            this.getLockDurationLowerLimitNumeric = new System.Windows.Forms.NumericUpDown();
            this.depthLabel = new System.Windows.Forms.Label();
            this.getLockTriggerStacksCheckBox = new System.Windows.Forms.CheckBox();
            this.getLockApisCheckBox = new System.Windows.Forms.CheckBox();
            this.maxItemsLabel = new System.Windows.Forms.Label();
            this.getRegistryDataLimitNumeric = new System.Windows.Forms.NumericUpDown();
            this.getRegistryIncludeDataCheckBox = new System.Windows.Forms.CheckBox();
            this.getWindowTriggerStacksCheckBox = new System.Windows.Forms.CheckBox();
            this.getWindowApisCheckBox = new System.Windows.Forms.CheckBox();
            this.threadLabel = new System.Windows.Forms.Label();
            this.getIoDataLimitNumeric = new System.Windows.Forms.NumericUpDown();
            this.getIoIncludeDataCheckBox = new System.Windows.Forms.CheckBox();
            this.getGcDetailsCheckBox = new System.Windows.Forms.CheckBox();
            this.getGcEventsTriggerStacksCheckBox = new System.Windows.Forms.CheckBox();
            this.captureSqlCheck = new System.Windows.Forms.CheckBox();
            this.captureHttpCheck = new System.Windows.Forms.CheckBox();
            this.captureFileCheck = new System.Windows.Forms.CheckBox();
            this.timeoutLabel = new System.Windows.Forms.Label();
            this.getSocketsDataLimitNumeric = new System.Windows.Forms.NumericUpDown();
            this.alertOnSlowCheck = new System.Windows.Forms.CheckBox();
            this.alertOnErrorCheck = new System.Windows.Forms.CheckBox();
            this.alertOnLeakCheck = new System.Windows.Forms.CheckBox();
            this.colorRowsCheck = new System.Windows.Forms.CheckBox();
            this.getSocketApisCheckBox = new System.Windows.Forms.CheckBox();
            this.getJitEventsTriggerStacksCheckBox = new System.Windows.Forms.CheckBox();
            this.getModuleLoadApisCheckBox = new System.Windows.Forms.CheckBox();
            this.getModuleLoadTriggerStacksCheckBox = new System.Windows.Forms.CheckBox();
            this.getJitEventsCheckBox = new System.Windows.Forms.CheckBox();
            this.autoScrollCheck = new System.Windows.Forms.CheckBox();
            this.compactViewCheck = new System.Windows.Forms.CheckBox();
            this.getDebugTriggerStacksCheckBox = new System.Windows.Forms.CheckBox();
            this.exportCsvCheck = new System.Windows.Forms.CheckBox();
            this.exportJsonCheck = new System.Windows.Forms.CheckBox();
            this.exportXmlCheck = new System.Windows.Forms.CheckBox();
            this.displayTab = new System.Windows.Forms.TabPage();
            this.topmostCheck = new System.Windows.Forms.CheckBox();
            this.intervalTextBox = new System.Windows.Forms.TextBox();
            this.loadSymbolsOnModuleLoadCheckBox = new System.Windows.Forms.CheckBox();
            this.autoStartCheck = new System.Windows.Forms.CheckBox();
            this.limitsGroup = new System.Windows.Forms.GroupBox();
            this.addButton = new System.Windows.Forms.Button();
            this.debugHelpDllPathTextBox = new System.Windows.Forms.TextBox();
            this.limitLabel = new System.Windows.Forms.Label();
            this.pathGroup = new System.Windows.Forms.GroupBox();
            this.nameTextBox = new System.Windows.Forms.TextBox();
            this.sizeLabel = new System.Windows.Forms.Label();
            this.resetButton = new System.Windows.Forms.Button();
            this.nameLabel = new System.Windows.Forms.Label();
            this.enableLoggingCheck = new System.Windows.Forms.CheckBox();
            this.browseButton = new System.Windows.Forms.Button();
            this.pathTextBox = new System.Windows.Forms.TextBox();
            this.pathLabel = new System.Windows.Forms.Label();
            this.legacyTab = new System.Windows.Forms.TabPage();
            this.outputGroup = new System.Windows.Forms.GroupBox();
            this.hasIoAsyncSupportCheckBox = new System.Windows.Forms.CheckBox();
            this.hasWsaAsyncSupportCheckBox = new System.Windows.Forms.CheckBox();
            this.filtersGroup = new System.Windows.Forms.GroupBox();
            this.refreshButton = new System.Windows.Forms.Button();
            this.showNamesCheck = new System.Windows.Forms.CheckBox();
            this.toolBar = new System.Windows.Forms.ToolStrip();
            this.startToolButton = new System.Windows.Forms.ToolStripButton();
            this.stopToolButton = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.performanceThresholdCyclesNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.performanceInternalSnapshotRateNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bufferUpDown)).BeginInit();
            this.toolStripHost.ContentPanel.SuspendLayout();
            this.toolStripHost.TopToolStripPanel.SuspendLayout();
            this.toolStripHost.SuspendLayout();
            this.mainTabs.SuspendLayout();
            this.generalTab.SuspendLayout();
            this.secondaryTabs.SuspendLayout();
            this.previewTab.SuspendLayout();
            this.previewGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.previewImage)).BeginInit();
            this.aboutTab.SuspendLayout();
            this.licenseGroup.SuspendLayout();
            this.licenseTab.SuspendLayout();
            this.languageGroup.SuspendLayout();
            this.performanceTab.SuspendLayout();
            this.innerTabs.SuspendLayout();
            this.advancedTab.SuspendLayout();
            this.modeGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.performanceThresholdOptimizationWarningNumeric)).BeginInit();
            this.advancedGroup.SuspendLayout();
            this.bufferGroup.SuspendLayout();
            this.legendTab.SuspendLayout();
            this.rootTabs.SuspendLayout();
            this.rootGeneralTab.SuspendLayout();
            this.miscTab.SuspendLayout();
            this.miscTabs.SuspendLayout();
            this.filterTab.SuspendLayout();
            this.excludeTab.SuspendLayout();
            this.scheduleTab.SuspendLayout();
            this.linesGroup.SuspendLayout();
            this.scheduleGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.performanceGetSocketsDataLimitNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.maxRunsUpDown)).BeginInit();
            this.memoryTab.SuspendLayout();
            this.detailTabs.SuspendLayout();
            this.detailGeneralTab.SuspendLayout();
            this.exportGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.exportRowsUpDown)).BeginInit();
            this.columnsGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.getNativeMemoryTriggerStacksLowerLimitNumeric)).BeginInit();
            this.columnsTab.SuspendLayout();
            this.fontGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fontSizeUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoryGetIoDataLimitNumeric)).BeginInit();
            this.outputTab.SuspendLayout();
            this.samplingGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.getLockDurationLowerLimitNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.getRegistryDataLimitNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.getIoDataLimitNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.getSocketsDataLimitNumeric)).BeginInit();
            this.displayTab.SuspendLayout();
            this.limitsGroup.SuspendLayout();
            this.pathGroup.SuspendLayout();
            this.legacyTab.SuspendLayout();
            this.outputGroup.SuspendLayout();
            this.filtersGroup.SuspendLayout();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // sampleLabel
            // 
            this.sampleLabel.AutoSize = true;
            this.sampleLabel.Location = new System.Drawing.Point(288, 47);
            this.sampleLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.sampleLabel.Name = "labelShowOptimizationThresholdLabel";
            this.sampleLabel.Size = new System.Drawing.Size(74, 13);
            this.sampleLabel.TabIndex = 4;
            this.sampleLabel.Text = "Threshold [%]:";
            this.hintTips.SetToolTip(this.sampleLabel, resources.GetString("labelShowOptimizationThresholdLabel.ToolTip"));
            // 
            // autoResizeCheck
            // 
            this.autoResizeCheck.AutoSize = true;
            this.autoResizeCheck.Checked = true;
            this.autoResizeCheck.CheckState = System.Windows.Forms.CheckState.Checked;
            this.autoResizeCheck.Location = new System.Drawing.Point(132, 46);
            this.autoResizeCheck.Margin = new System.Windows.Forms.Padding(2);
            this.autoResizeCheck.Name = "checkBoxShowRecordingOptimizationWarning";
            this.autoResizeCheck.Size = new System.Drawing.Size(156, 17);
            this.autoResizeCheck.TabIndex = 2;
            this.autoResizeCheck.Text = "Show Optimization Warning";
            this.hintTips.SetToolTip(this.autoResizeCheck, resources.GetString("checkBoxShowRecordingOptimizationWarning.ToolTip"));
            this.autoResizeCheck.UseVisualStyleBackColor = true;
            this.autoResizeCheck.CheckedChanged += new System.EventHandler(this.OnGroupTargetToggled);
            // 
            // performanceThresholdCyclesNumeric
            // 
            this.performanceThresholdCyclesNumeric.Location = new System.Drawing.Point(366, 21);
            this.performanceThresholdCyclesNumeric.Margin = new System.Windows.Forms.Padding(2);
            this.performanceThresholdCyclesNumeric.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.performanceThresholdCyclesNumeric.Name = "hideFastMethodsThresholdMicroseconds";
            this.performanceThresholdCyclesNumeric.Size = new System.Drawing.Size(40, 20);
            this.performanceThresholdCyclesNumeric.TabIndex = 5;
            this.hintTips.SetToolTip(this.performanceThresholdCyclesNumeric, resources.GetString("hideFastMethodsThresholdMicroseconds.ToolTip"));
            this.performanceThresholdCyclesNumeric.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // performanceInternalSnapshotRateNumeric
            // 
            this.performanceInternalSnapshotRateNumeric.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.performanceInternalSnapshotRateNumeric.Location = new System.Drawing.Point(332, 44);
            this.performanceInternalSnapshotRateNumeric.Margin = new System.Windows.Forms.Padding(2);
            this.performanceInternalSnapshotRateNumeric.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.performanceInternalSnapshotRateNumeric.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.performanceInternalSnapshotRateNumeric.Name = "numericUpDownPerformanceTimelineSnapshotRate";
            this.performanceInternalSnapshotRateNumeric.Size = new System.Drawing.Size(50, 20);
            this.performanceInternalSnapshotRateNumeric.TabIndex = 4;
            this.hintTips.SetToolTip(this.performanceInternalSnapshotRateNumeric, resources.GetString("numericUpDownPerformanceTimelineSnapshotRate.ToolTip"));
            this.performanceInternalSnapshotRateNumeric.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // bufferUpDown
            // 
            this.bufferUpDown.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.bufferUpDown.Location = new System.Drawing.Point(164, 21);
            this.bufferUpDown.Margin = new System.Windows.Forms.Padding(2);
            this.bufferUpDown.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.bufferUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.bufferUpDown.Name = "numericUpDownProfilerInternalSamplingRate";
            this.bufferUpDown.Size = new System.Drawing.Size(38, 20);
            this.bufferUpDown.TabIndex = 2;
            this.hintTips.SetToolTip(this.bufferUpDown, "The configured rate determines the interval at which the  stacks of the running" +
        " threads which be analyzed.");
            this.bufferUpDown.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // alignLeftRadio
            // 
            this.alignLeftRadio.AutoSize = true;
            this.alignLeftRadio.Location = new System.Drawing.Point(292, 23);
            this.alignLeftRadio.Margin = new System.Windows.Forms.Padding(2);
            this.alignLeftRadio.Name = "radioButtonPerformanceHotspotTimelineFull";
            this.alignLeftRadio.Size = new System.Drawing.Size(41, 17);
            this.alignLeftRadio.TabIndex = 2;
            this.alignLeftRadio.Text = "Full";
            this.hintTips.SetToolTip(this.alignLeftRadio, "Full  is used to show all samples for smaller snapshot files (e.g. 20 minutes ca" +
        "pture time).\r\n");
            this.alignLeftRadio.UseVisualStyleBackColor = true;
            this.alignLeftRadio.CheckedChanged += new System.EventHandler(this.OnMutualSecondChanged);
            // 
            // alignRightRadio
            // 
            this.alignRightRadio.AutoSize = true;
            this.alignRightRadio.Checked = true;
            this.alignRightRadio.Location = new System.Drawing.Point(228, 23);
            this.alignRightRadio.Margin = new System.Windows.Forms.Padding(2);
            this.alignRightRadio.Name = "radioButtonPerformanceHotspotTimelineAuto";
            this.alignRightRadio.Size = new System.Drawing.Size(47, 17);
            this.alignRightRadio.TabIndex = 1;
            this.alignRightRadio.TabStop = true;
            this.alignRightRadio.Text = "Auto";
            this.hintTips.SetToolTip(this.alignRightRadio, "Auto is used to minimize timeline viewer memory usage for huge snapshots (many h" +
        "ours of capture)");
            this.alignRightRadio.UseVisualStyleBackColor = true;
            this.alignRightRadio.CheckedChanged += new System.EventHandler(this.OnMutualFirstChanged);
            // 
            // autoSaveCheck
            // 
            this.autoSaveCheck.AutoSize = true;
            this.autoSaveCheck.Location = new System.Drawing.Point(12, 136);
            this.autoSaveCheck.Margin = new System.Windows.Forms.Padding(2);
            this.autoSaveCheck.Name = "checkBoxPerformanceGetExceptionStacks";
            this.autoSaveCheck.Size = new System.Drawing.Size(109, 17);
            this.autoSaveCheck.TabIndex = 5;
            this.autoSaveCheck.Text = "Exception Stacks";
            this.hintTips.SetToolTip(this.autoSaveCheck, resources.GetString("checkBoxPerformanceGetExceptionStacks.ToolTip"));
            this.autoSaveCheck.UseVisualStyleBackColor = true;
            // 
            // applyButton
            // 
            this.applyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.applyButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.applyButton.Location = new System.Drawing.Point(454, 377);
            this.applyButton.Margin = new System.Windows.Forms.Padding(2);
            this.applyButton.Name = "buttonCancel";
            this.applyButton.Size = new System.Drawing.Size(50, 20);
            this.applyButton.TabIndex = 3;
            this.applyButton.Text = "Cancel";
            this.applyButton.UseVisualStyleBackColor = true;
            this.applyButton.Click += new System.EventHandler(this.CancelOptions);
            // 
            // toolStripHost
            // 
            // 
            // toolStripHost.ContentPanel
            // 
            this.toolStripHost.ContentPanel.Controls.Add(this.applyButton);
            this.toolStripHost.ContentPanel.Controls.Add(this.clearButton);
            this.toolStripHost.ContentPanel.Controls.Add(this.mainTabs);
            this.toolStripHost.ContentPanel.Margin = new System.Windows.Forms.Padding(2);
            this.toolStripHost.ContentPanel.Size = new System.Drawing.Size(508, 399);
            this.toolStripHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripHost.Location = new System.Drawing.Point(0, 0);
            this.toolStripHost.Margin = new System.Windows.Forms.Padding(2);
            this.toolStripHost.Name = "toolStripContainer1";
            this.toolStripHost.Size = new System.Drawing.Size(508, 424);
            this.toolStripHost.TabIndex = 22;
            this.toolStripHost.Text = "toolStripContainer1";
            // 
            // toolStripHost.TopToolStripPanel
            // 
            this.toolStripHost.TopToolStripPanel.Controls.Add(this.toolBar);
            // 
            // clearButton
            // 
            this.clearButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.clearButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.clearButton.Location = new System.Drawing.Point(398, 377);
            this.clearButton.Margin = new System.Windows.Forms.Padding(2);
            this.clearButton.Name = "buttonOK";
            this.clearButton.Size = new System.Drawing.Size(52, 20);
            this.clearButton.TabIndex = 1;
            this.clearButton.Text = "OK";
            this.clearButton.UseVisualStyleBackColor = true;
            this.clearButton.Click += new System.EventHandler(this.ConfirmOptions);
            // 
            // mainTabs
            // 
            this.mainTabs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mainTabs.Controls.Add(this.generalTab);
            this.mainTabs.Controls.Add(this.performanceTab);
            this.mainTabs.Controls.Add(this.memoryTab);
            this.mainTabs.Controls.Add(this.outputTab);
            this.mainTabs.Controls.Add(this.displayTab);
            this.mainTabs.Controls.Add(this.legacyTab);
            this.mainTabs.Location = new System.Drawing.Point(0, 0);
            this.mainTabs.Margin = new System.Windows.Forms.Padding(2);
            this.mainTabs.Name = "tabControlGeneral";
            this.mainTabs.SelectedIndex = 0;
            this.mainTabs.Size = new System.Drawing.Size(508, 365);
            this.mainTabs.TabIndex = 0;
            // 
            // generalTab
            // 
            this.generalTab.Controls.Add(this.secondaryTabs);
            this.generalTab.Controls.Add(this.removeButton);
            this.generalTab.Controls.Add(this.filterTextBox);
            this.generalTab.Controls.Add(this.filterLabel);
            this.generalTab.Controls.Add(this.restrictToOneCoreCheckBox);
            this.generalTab.Location = new System.Drawing.Point(4, 22);
            this.generalTab.Margin = new System.Windows.Forms.Padding(2);
            this.generalTab.Name = "tabPageGeneral";
            this.generalTab.Size = new System.Drawing.Size(500, 339);
            this.generalTab.TabIndex = 0;
            this.generalTab.Text = "General  ";
            this.generalTab.UseVisualStyleBackColor = true;
            // 
            // secondaryTabs
            // 
            this.secondaryTabs.Controls.Add(this.previewTab);
            this.secondaryTabs.Controls.Add(this.aboutTab);
            this.secondaryTabs.Controls.Add(this.licenseTab);
            this.secondaryTabs.DisplayStyle = System.Windows.Forms.TabStyle.Chrome;
            this.secondaryTabs.DisplayStyleProvider.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.secondaryTabs.DisplayStyleProvider.BorderColorHot = System.Drawing.SystemColors.ControlDark;
            this.secondaryTabs.DisplayStyleProvider.BorderColorSelected = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.secondaryTabs.DisplayStyleProvider.CloserColor = System.Drawing.Color.DarkGray;
            this.secondaryTabs.DisplayStyleProvider.CloserColorActive = System.Drawing.Color.White;
            this.secondaryTabs.DisplayStyleProvider.FocusTrack = false;
            this.secondaryTabs.DisplayStyleProvider.HotTrack = true;
            this.secondaryTabs.DisplayStyleProvider.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.secondaryTabs.DisplayStyleProvider.Opacity = 1F;
            this.secondaryTabs.DisplayStyleProvider.Overlap = 16;
            this.secondaryTabs.DisplayStyleProvider.Padding = new System.Drawing.Point(7, 5);
            this.secondaryTabs.DisplayStyleProvider.Radius = 16;
            this.secondaryTabs.DisplayStyleProvider.ShowTabCloser = true;
            this.secondaryTabs.DisplayStyleProvider.TextColor = System.Drawing.SystemColors.ControlText;
            this.secondaryTabs.DisplayStyleProvider.TextColorDisabled = System.Drawing.SystemColors.ControlDark;
            this.secondaryTabs.DisplayStyleProvider.TextColorSelected = System.Drawing.SystemColors.ControlText;
            this.secondaryTabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.secondaryTabs.HotTrack = true;
            this.secondaryTabs.Location = new System.Drawing.Point(0, 0);
            this.secondaryTabs.Name = "customTabControlGeneral";
            this.secondaryTabs.SelectedIndex = 0;
            this.secondaryTabs.Size = new System.Drawing.Size(500, 339);
            this.secondaryTabs.TabIndex = 0;
            // 
            // previewTab
            // 
            this.previewTab.Controls.Add(this.previewGroup);
            this.previewTab.Location = new System.Drawing.Point(4, 27);
            this.previewTab.Name = "tabPageGeneralTargetScenario";
            this.previewTab.Padding = new System.Windows.Forms.Padding(3);
            this.previewTab.Size = new System.Drawing.Size(492, 308);
            this.previewTab.TabIndex = 0;
            this.previewTab.Text = "Target Scenario";
            this.previewTab.UseVisualStyleBackColor = true;
            // 
            // previewGroup
            // 
            this.previewGroup.Controls.Add(this.sortDescRadio);
            this.previewGroup.Controls.Add(this.previewImage);
            this.previewGroup.Controls.Add(this.docsLink);
            this.previewGroup.Controls.Add(this.performanceInstrumentationRadioButton);
            this.previewGroup.Controls.Add(this.memoryRadio);
            this.previewGroup.Controls.Add(this.systemEventsRadioButton);
            this.previewGroup.Controls.Add(this.memoryLink);
            this.previewGroup.Controls.Add(this.supportLink);
            this.previewGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.previewGroup.Location = new System.Drawing.Point(3, 3);
            this.previewGroup.Margin = new System.Windows.Forms.Padding(2);
            this.previewGroup.Name = "groupBox3";
            this.previewGroup.Padding = new System.Windows.Forms.Padding(2);
            this.previewGroup.Size = new System.Drawing.Size(486, 302);
            this.previewGroup.TabIndex = 25;
            this.previewGroup.TabStop = false;
            // 
            // sortDescRadio
            // 
            this.sortDescRadio.AutoSize = true;
            this.sortDescRadio.Location = new System.Drawing.Point(14, 86);
            this.sortDescRadio.Margin = new System.Windows.Forms.Padding(2);
            this.sortDescRadio.Name = "radioButtonTrackExceptions";
            this.sortDescRadio.Size = new System.Drawing.Size(77, 17);
            this.sortDescRadio.TabIndex = 3;
            this.sortDescRadio.Text = "Exceptions";
            this.sortDescRadio.UseVisualStyleBackColor = true;
            this.sortDescRadio.CheckedChanged += new System.EventHandler(this.SwitchToExceptionsMode);
            // 
            // previewImage
            // 
            this.previewImage.Location = new System.Drawing.Point(368, 34);
            this.previewImage.Margin = new System.Windows.Forms.Padding(2);
            this.previewImage.Name = "pictureBoxWhoAmI";
            this.previewImage.Size = new System.Drawing.Size(48, 47);
            this.previewImage.TabIndex = 29;
            this.previewImage.TabStop = false;
            // 
            // docsLink
            // 
            this.docsLink.AutoSize = true;
            this.docsLink.Enabled = false;
            this.docsLink.Location = new System.Drawing.Point(252, 21);
            this.docsLink.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.docsLink.Name = "linkLabelEditPerformance";
            this.docsLink.Size = new System.Drawing.Size(31, 13);
            this.docsLink.TabIndex = 4;
            this.docsLink.TabStop = true;
            this.docsLink.Text = "(Edit)";
            this.docsLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OpenExceptionsTab);
            // 
            // performanceInstrumentationRadioButton
            // 
            this.performanceInstrumentationRadioButton.AutoSize = true;
            this.performanceInstrumentationRadioButton.Location = new System.Drawing.Point(12, 20);
            this.performanceInstrumentationRadioButton.Margin = new System.Windows.Forms.Padding(2);
            this.performanceInstrumentationRadioButton.Name = "radioButtonTrackPerformanceSampling";
            this.performanceInstrumentationRadioButton.Size = new System.Drawing.Size(220, 17);
            this.performanceInstrumentationRadioButton.TabIndex = 0;
            this.performanceInstrumentationRadioButton.Text = "Performance (Sampling / Instrumentation)";
            this.performanceInstrumentationRadioButton.UseVisualStyleBackColor = true;
            this.performanceInstrumentationRadioButton.CheckedChanged += new System.EventHandler(this.SwitchToPerformanceMode);
            // 
            // memoryRadio
            // 
            this.memoryRadio.AutoSize = true;
            this.memoryRadio.Location = new System.Drawing.Point(12, 42);
            this.memoryRadio.Margin = new System.Windows.Forms.Padding(2);
            this.memoryRadio.Name = "radioButtonTrackMemory";
            this.memoryRadio.Size = new System.Drawing.Size(203, 17);
            this.memoryRadio.TabIndex = 1;
            this.memoryRadio.Text = "Memory (Managed / Native Tracking)";
            this.memoryRadio.UseVisualStyleBackColor = true;
            this.memoryRadio.CheckedChanged += new System.EventHandler(this.SwitchToMemoryMode);
            // 
            // systemEventsRadioButton
            // 
            this.systemEventsRadioButton.AutoSize = true;
            this.systemEventsRadioButton.Checked = true;
            this.systemEventsRadioButton.Location = new System.Drawing.Point(14, 64);
            this.systemEventsRadioButton.Margin = new System.Windows.Forms.Padding(2);
            this.systemEventsRadioButton.Name = "radioButtonTrackSystemEvents";
            this.systemEventsRadioButton.Size = new System.Drawing.Size(158, 17);
            this.systemEventsRadioButton.TabIndex = 2;
            this.systemEventsRadioButton.TabStop = true;
            this.systemEventsRadioButton.Text = "System / Application Events";
            this.systemEventsRadioButton.UseVisualStyleBackColor = true;
            this.systemEventsRadioButton.CheckedChanged += new System.EventHandler(this.SwitchToSystemMode);
            // 
            // memoryLink
            // 
            this.memoryLink.AutoSize = true;
            this.memoryLink.Enabled = false;
            this.memoryLink.Location = new System.Drawing.Point(252, 43);
            this.memoryLink.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.memoryLink.Name = "linkLabelEditNativeMemory";
            this.memoryLink.Size = new System.Drawing.Size(31, 13);
            this.memoryLink.TabIndex = 5;
            this.memoryLink.TabStop = true;
            this.memoryLink.Text = "(Edit)";
            this.memoryLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OpenMemoryTab);
            // 
            // supportLink
            // 
            this.supportLink.AutoSize = true;
            this.supportLink.Enabled = false;
            this.supportLink.Location = new System.Drawing.Point(252, 64);
            this.supportLink.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.supportLink.Name = "linkLabelEditSystemEvents";
            this.supportLink.Size = new System.Drawing.Size(31, 13);
            this.supportLink.TabIndex = 6;
            this.supportLink.TabStop = true;
            this.supportLink.Text = "(Edit)";
            this.supportLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OpenPerformanceTab);
            // 
            // aboutTab
            // 
            this.aboutTab.Controls.Add(this.licenseGroup);
            this.aboutTab.Location = new System.Drawing.Point(4, 27);
            this.aboutTab.Name = "tabPageGeneralStackCapture";
            this.aboutTab.Padding = new System.Windows.Forms.Padding(3);
            this.aboutTab.Size = new System.Drawing.Size(492, 308);
            this.aboutTab.TabIndex = 1;
            this.aboutTab.Text = "Stack Capture";
            this.aboutTab.UseVisualStyleBackColor = true;
            // 
            // licenseGroup
            // 
            this.licenseGroup.Controls.Add(this.licenseLabel);
            this.licenseGroup.Controls.Add(this.languageCombo);
            this.licenseGroup.Controls.Add(this.privacyLink);
            this.licenseGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.licenseGroup.Location = new System.Drawing.Point(3, 3);
            this.licenseGroup.Margin = new System.Windows.Forms.Padding(2);
            this.licenseGroup.Name = "groupBox4";
            this.licenseGroup.Padding = new System.Windows.Forms.Padding(2);
            this.licenseGroup.Size = new System.Drawing.Size(486, 302);
            this.licenseGroup.TabIndex = 0;
            this.licenseGroup.TabStop = false;
            // 
            // licenseLabel
            // 
            this.licenseLabel.AutoSize = true;
            this.licenseLabel.Location = new System.Drawing.Point(14, 25);
            this.licenseLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.licenseLabel.Name = "label10";
            this.licenseLabel.Size = new System.Drawing.Size(78, 13);
            this.licenseLabel.TabIndex = 0;
            this.licenseLabel.Text = "Collector-Type:";
            // 
            // languageCombo
            // 
            this.languageCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.languageCombo.FormattingEnabled = true;
            this.languageCombo.Items.AddRange(new object[] {
            "Managed Only",
            "Native Only",
            "Managed & Native"});
            this.languageCombo.Location = new System.Drawing.Point(100, 23);
            this.languageCombo.Margin = new System.Windows.Forms.Padding(2);
            this.languageCombo.Name = "comboBoxStackCollectorType";
            this.languageCombo.Size = new System.Drawing.Size(132, 21);
            this.languageCombo.TabIndex = 1;
            // 
            // privacyLink
            // 
            this.privacyLink.AutoSize = true;
            this.privacyLink.Enabled = false;
            this.privacyLink.Location = new System.Drawing.Point(252, 25);
            this.privacyLink.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.privacyLink.Name = "linkLabelConfigureSymbols";
            this.privacyLink.Size = new System.Drawing.Size(97, 13);
            this.privacyLink.TabIndex = 2;
            this.privacyLink.TabStop = true;
            this.privacyLink.Text = "(configure symbols)";
            // 
            // licenseTab
            // 
            this.licenseTab.Controls.Add(this.languageGroup);
            this.licenseTab.Location = new System.Drawing.Point(4, 27);
            this.licenseTab.Name = "tabPageGeneralPresentation";
            this.licenseTab.Size = new System.Drawing.Size(492, 308);
            this.licenseTab.TabIndex = 2;
            this.licenseTab.Text = "Presentation";
            this.licenseTab.UseVisualStyleBackColor = true;
            // 
            // languageGroup
            // 
            this.languageGroup.Controls.Add(this.namespaceDisplayComboBox);
            this.languageGroup.Controls.Add(this.timeZoneLabel);
            this.languageGroup.Controls.Add(this.showTreeIndentCheckBox);
            this.languageGroup.Controls.Add(this.fontEditBox);
            this.languageGroup.Controls.Add(this.notesLabel);
            this.languageGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.languageGroup.Location = new System.Drawing.Point(0, 0);
            this.languageGroup.Margin = new System.Windows.Forms.Padding(2);
            this.languageGroup.Name = "groupBox5";
            this.languageGroup.Padding = new System.Windows.Forms.Padding(2);
            this.languageGroup.Size = new System.Drawing.Size(492, 308);
            this.languageGroup.TabIndex = 0;
            this.languageGroup.TabStop = false;
            // 
            // namespaceDisplayComboBox
            // 
            this.namespaceDisplayComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.namespaceDisplayComboBox.FormattingEnabled = true;
            this.namespaceDisplayComboBox.Items.AddRange(new object[] {
            "Full (Default)",
            "Last Part Only",
            "None",
            "Initials Only"});
            this.namespaceDisplayComboBox.Location = new System.Drawing.Point(100, 55);
            this.namespaceDisplayComboBox.Margin = new System.Windows.Forms.Padding(2);
            this.namespaceDisplayComboBox.Name = "comboBoxNamespaceDisplay";
            this.namespaceDisplayComboBox.Size = new System.Drawing.Size(132, 21);
            this.namespaceDisplayComboBox.TabIndex = 4;
            // 
            // timeZoneLabel
            // 
            this.timeZoneLabel.AutoSize = true;
            this.timeZoneLabel.Location = new System.Drawing.Point(14, 57);
            this.timeZoneLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.timeZoneLabel.Name = "label9";
            this.timeZoneLabel.Size = new System.Drawing.Size(72, 13);
            this.timeZoneLabel.TabIndex = 1;
            this.timeZoneLabel.Text = "Namespaces:";
            // 
            // showTreeIndentCheckBox
            // 
            this.showTreeIndentCheckBox.AutoSize = true;
            this.showTreeIndentCheckBox.Location = new System.Drawing.Point(16, 85);
            this.showTreeIndentCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this.showTreeIndentCheckBox.Name = "checkBoxShowAutoFSL";
            this.showTreeIndentCheckBox.Size = new System.Drawing.Size(160, 17);
            this.showTreeIndentCheckBox.TabIndex = 2;
            this.showTreeIndentCheckBox.Text = "Show Tree Indent Indication";
            this.showTreeIndentCheckBox.UseVisualStyleBackColor = true;
            // 
            // fontEditBox
            // 
            this.fontEditBox.Location = new System.Drawing.Point(100, 25);
            this.fontEditBox.Margin = new System.Windows.Forms.Padding(2);
            this.fontEditBox.Name = "universalEditBoxFont";
            this.fontEditBox.PreviewWidth = 16;
            this.fontEditBox.Size = new System.Drawing.Size(358, 21);
            this.fontEditBox.TabIndex = 3;
            // 
            // notesLabel
            // 
            this.notesLabel.AutoSize = true;
            this.notesLabel.Location = new System.Drawing.Point(14, 26);
            this.notesLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.notesLabel.Name = "label7";
            this.notesLabel.Size = new System.Drawing.Size(31, 13);
            this.notesLabel.TabIndex = 0;
            this.notesLabel.Text = "Font:";
            // 
            // removeButton
            // 
            this.removeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.removeButton.Font = new System.Drawing.Font("Calibri", 6.75F);
            this.removeButton.Location = new System.Drawing.Point(486, 411);
            this.removeButton.Margin = new System.Windows.Forms.Padding(2);
            this.removeButton.Name = "buttonBrowseOutputFolder";
            this.removeButton.Size = new System.Drawing.Size(16, 13);
            this.removeButton.TabIndex = 9;
            this.removeButton.Text = "...";
            this.removeButton.UseVisualStyleBackColor = true;
            this.removeButton.Click += new System.EventHandler(this.BrowseForDirectory);
            // 
            // filterTextBox
            // 
            this.filterTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.filterTextBox.Location = new System.Drawing.Point(10, 411);
            this.filterTextBox.Margin = new System.Windows.Forms.Padding(2);
            this.filterTextBox.Name = "textBoxOutputPath";
            this.filterTextBox.Size = new System.Drawing.Size(362, 20);
            this.filterTextBox.TabIndex = 8;
            // 
            // filterLabel
            // 
            this.filterLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.filterLabel.AutoSize = true;
            this.filterLabel.Location = new System.Drawing.Point(8, 398);
            this.filterLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.filterLabel.Name = "label6";
            this.filterLabel.Size = new System.Drawing.Size(87, 13);
            this.filterLabel.TabIndex = 7;
            this.filterLabel.Text = "Output Directory:";
            // 
            // restrictToOneCoreCheckBox
            // 
            this.restrictToOneCoreCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.restrictToOneCoreCheckBox.AutoSize = true;
            this.restrictToOneCoreCheckBox.Location = new System.Drawing.Point(274, 320);
            this.restrictToOneCoreCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this.restrictToOneCoreCheckBox.Name = "checkBoxRestrictToOneCPU";
            this.restrictToOneCoreCheckBox.Size = new System.Drawing.Size(169, 17);
            this.restrictToOneCoreCheckBox.TabIndex = 2;
            this.restrictToOneCoreCheckBox.Text = "Restrict execution to one CPU";
            this.restrictToOneCoreCheckBox.UseVisualStyleBackColor = true;
            this.restrictToOneCoreCheckBox.Visible = false;
            // 
            // performanceTab
            // 
            this.performanceTab.Controls.Add(this.innerTabs);
            this.performanceTab.Location = new System.Drawing.Point(4, 22);
            this.performanceTab.Margin = new System.Windows.Forms.Padding(2);
            this.performanceTab.Name = "tabPagePerformanceSampling";
            this.performanceTab.Size = new System.Drawing.Size(500, 339);
            this.performanceTab.TabIndex = 2;
            this.performanceTab.Text = "Performance  ";
            this.performanceTab.UseVisualStyleBackColor = true;
            // 
            // innerTabs
            // 
            this.innerTabs.Controls.Add(this.advancedTab);
            this.innerTabs.Controls.Add(this.legendTab);
            this.innerTabs.Controls.Add(this.scheduleTab);
            this.innerTabs.DisplayStyle = System.Windows.Forms.TabStyle.Chrome;
            this.innerTabs.DisplayStyleProvider.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.innerTabs.DisplayStyleProvider.BorderColorHot = System.Drawing.SystemColors.ControlDark;
            this.innerTabs.DisplayStyleProvider.BorderColorSelected = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.innerTabs.DisplayStyleProvider.CloserColor = System.Drawing.Color.DarkGray;
            this.innerTabs.DisplayStyleProvider.CloserColorActive = System.Drawing.Color.White;
            this.innerTabs.DisplayStyleProvider.FocusTrack = false;
            this.innerTabs.DisplayStyleProvider.HotTrack = true;
            this.innerTabs.DisplayStyleProvider.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.innerTabs.DisplayStyleProvider.Opacity = 1F;
            this.innerTabs.DisplayStyleProvider.Overlap = 16;
            this.innerTabs.DisplayStyleProvider.Padding = new System.Drawing.Point(7, 5);
            this.innerTabs.DisplayStyleProvider.Radius = 16;
            this.innerTabs.DisplayStyleProvider.ShowTabCloser = false;
            this.innerTabs.DisplayStyleProvider.TextColor = System.Drawing.SystemColors.ControlText;
            this.innerTabs.DisplayStyleProvider.TextColorDisabled = System.Drawing.SystemColors.ControlDark;
            this.innerTabs.DisplayStyleProvider.TextColorSelected = System.Drawing.SystemColors.ControlText;
            this.innerTabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.innerTabs.HotTrack = true;
            this.innerTabs.Location = new System.Drawing.Point(0, 0);
            this.innerTabs.Margin = new System.Windows.Forms.Padding(2);
            this.innerTabs.Name = "customTabControlPerformance";
            this.innerTabs.SelectedIndex = 0;
            this.innerTabs.Size = new System.Drawing.Size(500, 339);
            this.innerTabs.TabIndex = 0;
            // 
            // advancedTab
            // 
            this.advancedTab.Controls.Add(this.modeFullRadio);
            this.advancedTab.Controls.Add(this.modeGroup);
            this.advancedTab.Controls.Add(this.modeQuickRadio);
            this.advancedTab.Controls.Add(this.advancedLabel);
            this.advancedTab.Controls.Add(this.advancedGroup);
            this.advancedTab.Controls.Add(this.bufferGroup);
            this.advancedTab.Location = new System.Drawing.Point(4, 27);
            this.advancedTab.Margin = new System.Windows.Forms.Padding(2);
            this.advancedTab.Name = "tabPageBasicSettings";
            this.advancedTab.Padding = new System.Windows.Forms.Padding(2);
            this.advancedTab.Size = new System.Drawing.Size(492, 308);
            this.advancedTab.TabIndex = 0;
            this.advancedTab.Text = "Basic Settings       ";
            this.advancedTab.UseVisualStyleBackColor = true;
            // 
            // modeFullRadio
            // 
            this.modeFullRadio.AutoSize = true;
            this.modeFullRadio.Location = new System.Drawing.Point(142, 11);
            this.modeFullRadio.Margin = new System.Windows.Forms.Padding(2);
            this.modeFullRadio.Name = "radioButtonPerformanceTypeInstrumentation";
            this.modeFullRadio.Size = new System.Drawing.Size(97, 17);
            this.modeFullRadio.TabIndex = 3;
            this.modeFullRadio.Text = "Instrumentation";
            this.modeFullRadio.UseVisualStyleBackColor = true;
            this.modeFullRadio.CheckedChanged += new System.EventHandler(this.OnTabToggleChanged);
            // 
            // modeGroup
            // 
            this.modeGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.modeGroup.Controls.Add(this.sampleLabel);
            this.modeGroup.Controls.Add(this.performanceThresholdOptimizationWarningNumeric);
            this.modeGroup.Controls.Add(this.autoResizeCheck);
            this.modeGroup.Controls.Add(this.speedLabel);
            this.modeGroup.Controls.Add(this.performanceThresholdCyclesNumeric);
            this.modeGroup.Controls.Add(this.lockSizeCheck);
            this.modeGroup.Controls.Add(this.modeSafeCheck);
            this.modeGroup.Enabled = false;
            this.modeGroup.Location = new System.Drawing.Point(10, 133);
            this.modeGroup.Margin = new System.Windows.Forms.Padding(2);
            this.modeGroup.Name = "groupBoxPerformanceInstrumentation";
            this.modeGroup.Padding = new System.Windows.Forms.Padding(2);
            this.modeGroup.Size = new System.Drawing.Size(474, 71);
            this.modeGroup.TabIndex = 5;
            this.modeGroup.TabStop = false;
            this.modeGroup.Text = "Performance Instrumentation ";
            // 
            // performanceThresholdOptimizationWarningNumeric
            // 
            this.performanceThresholdOptimizationWarningNumeric.Location = new System.Drawing.Point(366, 46);
            this.performanceThresholdOptimizationWarningNumeric.Margin = new System.Windows.Forms.Padding(2);
            this.performanceThresholdOptimizationWarningNumeric.Name = "recordingOptimizationPercentageThreshold";
            this.performanceThresholdOptimizationWarningNumeric.Size = new System.Drawing.Size(40, 20);
            this.performanceThresholdOptimizationWarningNumeric.TabIndex = 6;
            this.performanceThresholdOptimizationWarningNumeric.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // speedLabel
            // 
            this.speedLabel.AutoSize = true;
            this.speedLabel.Location = new System.Drawing.Point(286, 22);
            this.speedLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.speedLabel.Name = "labelFastMethodsThreshold";
            this.speedLabel.Size = new System.Drawing.Size(77, 13);
            this.speedLabel.TabIndex = 3;
            this.speedLabel.Text = "Threshold [µs]:";
            // 
            // lockSizeCheck
            // 
            this.lockSizeCheck.AutoSize = true;
            this.lockSizeCheck.Checked = true;
            this.lockSizeCheck.CheckState = System.Windows.Forms.CheckState.Checked;
            this.lockSizeCheck.Location = new System.Drawing.Point(132, 21);
            this.lockSizeCheck.Margin = new System.Windows.Forms.Padding(2);
            this.lockSizeCheck.Name = "checkBoxPerformanceHideTinyMethodsInViewer";
            this.lockSizeCheck.Size = new System.Drawing.Size(115, 17);
            this.lockSizeCheck.TabIndex = 1;
            this.lockSizeCheck.Text = "Hide Fast Methods";
            this.lockSizeCheck.UseVisualStyleBackColor = true;
            this.lockSizeCheck.CheckedChanged += new System.EventHandler(this.OnGroupToggled);
            // 
            // modeSafeCheck
            // 
            this.modeSafeCheck.AutoSize = true;
            this.modeSafeCheck.Checked = true;
            this.modeSafeCheck.CheckState = System.Windows.Forms.CheckState.Checked;
            this.modeSafeCheck.Location = new System.Drawing.Point(12, 21);
            this.modeSafeCheck.Margin = new System.Windows.Forms.Padding(2);
            this.modeSafeCheck.Name = "checkBoxPerformanceEnableJITInlining";
            this.modeSafeCheck.Size = new System.Drawing.Size(113, 17);
            this.modeSafeCheck.TabIndex = 0;
            this.modeSafeCheck.Text = "Enable JIT Inlining";
            this.modeSafeCheck.UseVisualStyleBackColor = true;
            // 
            // modeQuickRadio
            // 
            this.modeQuickRadio.AutoSize = true;
            this.modeQuickRadio.Checked = true;
            this.modeQuickRadio.Location = new System.Drawing.Point(58, 11);
            this.modeQuickRadio.Margin = new System.Windows.Forms.Padding(2);
            this.modeQuickRadio.Name = "radioButtonPerformanceTypeSampling";
            this.modeQuickRadio.Size = new System.Drawing.Size(68, 17);
            this.modeQuickRadio.TabIndex = 1;
            this.modeQuickRadio.TabStop = true;
            this.modeQuickRadio.Text = "Sampling";
            this.modeQuickRadio.UseVisualStyleBackColor = true;
            this.modeQuickRadio.CheckedChanged += new System.EventHandler(this.OnExclusiveCheckChanged);
            // 
            // advancedLabel
            // 
            this.advancedLabel.AutoSize = true;
            this.advancedLabel.Location = new System.Drawing.Point(8, 13);
            this.advancedLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.advancedLabel.Name = "label11";
            this.advancedLabel.Size = new System.Drawing.Size(34, 13);
            this.advancedLabel.TabIndex = 0;
            this.advancedLabel.Text = "Type:";
            // 
            // advancedGroup
            // 
            this.advancedGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.advancedGroup.Controls.Add(this.retentionLabel);
            this.advancedGroup.Controls.Add(this.performanceInternalSnapshotRateNumeric);
            this.advancedGroup.Controls.Add(this.compressCheck);
            this.advancedGroup.Controls.Add(this.bufferLabel);
            this.advancedGroup.Controls.Add(this.bufferUpDown);
            this.advancedGroup.Location = new System.Drawing.Point(10, 43);
            this.advancedGroup.Margin = new System.Windows.Forms.Padding(2);
            this.advancedGroup.Name = "groupBoxCapturePerformanceSampling";
            this.advancedGroup.Padding = new System.Windows.Forms.Padding(2);
            this.advancedGroup.Size = new System.Drawing.Size(474, 74);
            this.advancedGroup.TabIndex = 4;
            this.advancedGroup.TabStop = false;
            this.advancedGroup.Text = "Performance Sampling";
            // 
            // retentionLabel
            // 
            this.retentionLabel.AutoSize = true;
            this.retentionLabel.Location = new System.Drawing.Point(226, 46);
            this.retentionLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.retentionLabel.Name = "label8";
            this.retentionLabel.Size = new System.Drawing.Size(103, 13);
            this.retentionLabel.TabIndex = 3;
            this.retentionLabel.Text = "Snapshot Rate [ms]:";
            // 
            // compressCheck
            // 
            this.compressCheck.AutoSize = true;
            this.compressCheck.Location = new System.Drawing.Point(20, 46);
            this.compressCheck.Margin = new System.Windows.Forms.Padding(2);
            this.compressCheck.Name = "checkBoxEnablePerformanceTimelineAnalysis";
            this.compressCheck.Size = new System.Drawing.Size(164, 17);
            this.compressCheck.TabIndex = 1;
            this.compressCheck.Text = "Enable Performance Timeline";
            this.compressCheck.UseVisualStyleBackColor = true;
            this.compressCheck.CheckedChanged += new System.EventHandler(this.OnSimpleToggled);
            // 
            // bufferLabel
            // 
            this.bufferLabel.AutoSize = true;
            this.bufferLabel.Location = new System.Drawing.Point(16, 22);
            this.bufferLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.bufferLabel.Name = "label5";
            this.bufferLabel.Size = new System.Drawing.Size(136, 13);
            this.bufferLabel.TabIndex = 0;
            this.bufferLabel.Text = "Profiler Sampling Rate [ms]:";
            // 
            // bufferGroup
            // 
            this.bufferGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.bufferGroup.Controls.Add(this.alignLeftRadio);
            this.bufferGroup.Controls.Add(this.alignRightRadio);
            this.bufferGroup.Controls.Add(this.alignLabel);
            this.bufferGroup.Controls.Add(this.flushOnExitCheck);
            this.bufferGroup.Location = new System.Drawing.Point(10, 215);
            this.bufferGroup.Margin = new System.Windows.Forms.Padding(2);
            this.bufferGroup.Name = "groupBoxPerformanceAnalysis";
            this.bufferGroup.Padding = new System.Windows.Forms.Padding(2);
            this.bufferGroup.Size = new System.Drawing.Size(474, 73);
            this.bufferGroup.TabIndex = 0;
            this.bufferGroup.TabStop = false;
            this.bufferGroup.Text = "Analysis";
            this.bufferGroup.Enter += new System.EventHandler(this.OnNoActionToggled);
            // 
            // alignLabel
            // 
            this.alignLabel.AutoSize = true;
            this.alignLabel.Location = new System.Drawing.Point(16, 24);
            this.alignLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.alignLabel.Name = "label12";
            this.alignLabel.Size = new System.Drawing.Size(194, 13);
            this.alignLabel.TabIndex = 0;
            this.alignLabel.Text = "Hotspot Timeline Resolution (Sampling):";
            // 
            // flushOnExitCheck
            // 
            this.flushOnExitCheck.AutoSize = true;
            this.flushOnExitCheck.Location = new System.Drawing.Point(18, 46);
            this.flushOnExitCheck.Margin = new System.Windows.Forms.Padding(2);
            this.flushOnExitCheck.Name = "checkBoxPerformanceLineLevel";
            this.flushOnExitCheck.Size = new System.Drawing.Size(157, 17);
            this.flushOnExitCheck.TabIndex = 1;
            this.flushOnExitCheck.Text = "Show Line Level (Sampling)";
            this.flushOnExitCheck.UseVisualStyleBackColor = true;
            // 
            // legendTab
            // 
            this.legendTab.Controls.Add(this.rootTabs);
            this.legendTab.Location = new System.Drawing.Point(4, 27);
            this.legendTab.Margin = new System.Windows.Forms.Padding(2);
            this.legendTab.Name = "tabPagePerformanceInstrumentationFilter";
            this.legendTab.Size = new System.Drawing.Size(492, 308);
            this.legendTab.TabIndex = 2;
            this.legendTab.Text = "Recording Filter   ";
            this.legendTab.UseVisualStyleBackColor = true;
            // 
            // rootTabs
            // 
            this.rootTabs.Controls.Add(this.rootGeneralTab);
            this.rootTabs.Controls.Add(this.miscTab);
            this.rootTabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rootTabs.Location = new System.Drawing.Point(0, 0);
            this.rootTabs.Name = "tabControlRecordingFilter";
            this.rootTabs.SelectedIndex = 0;
            this.rootTabs.Size = new System.Drawing.Size(492, 308);
            this.rootTabs.TabIndex = 0;
            // 
            // rootGeneralTab
            // 
            this.rootGeneralTab.Controls.Add(this.mySimplifyTextBox);
            this.rootGeneralTab.Controls.Add(this.myFocusTextBox);
            this.rootGeneralTab.Controls.Add(this.scopeAllRadio);
            this.rootGeneralTab.Controls.Add(this.performanceMyFocusTypeRadioButton);
            this.rootGeneralTab.Controls.Add(this.performanceInstrumentationMyFocusEnabledCheckBox);
            this.rootGeneralTab.Location = new System.Drawing.Point(4, 22);
            this.rootGeneralTab.Name = "tabPageFocus";
            this.rootGeneralTab.Padding = new System.Windows.Forms.Padding(3);
            this.rootGeneralTab.Size = new System.Drawing.Size(484, 282);
            this.rootGeneralTab.TabIndex = 0;
            this.rootGeneralTab.Text = "Focus";
            this.rootGeneralTab.UseVisualStyleBackColor = true;
            // 
            // mySimplifyTextBox
            // 
            this.mySimplifyTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.mySimplifyTextBox.Enabled = false;
            this.mySimplifyTextBox.Location = new System.Drawing.Point(63, 159);
            this.mySimplifyTextBox.Margin = new System.Windows.Forms.Padding(2);
            this.mySimplifyTextBox.Name = "textBoxPerformanceInstrumentationMySimplify";
            this.mySimplifyTextBox.Size = new System.Drawing.Size(402, 20);
            this.mySimplifyTextBox.TabIndex = 4;
            // 
            // myFocusTextBox
            // 
            this.myFocusTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.myFocusTextBox.Enabled = false;
            this.myFocusTextBox.Location = new System.Drawing.Point(63, 85);
            this.myFocusTextBox.Margin = new System.Windows.Forms.Padding(2);
            this.myFocusTextBox.Name = "textBoxPerformanceInstrumentationMyFocus";
            this.myFocusTextBox.Size = new System.Drawing.Size(402, 20);
            this.myFocusTextBox.TabIndex = 2;
            // 
            // scopeAllRadio
            // 
            this.scopeAllRadio.AutoSize = true;
            this.scopeAllRadio.Checked = true;
            this.scopeAllRadio.Location = new System.Drawing.Point(41, 127);
            this.scopeAllRadio.Name = "radioButtonUseSimplify";
            this.scopeAllRadio.Size = new System.Drawing.Size(400, 17);
            this.scopeAllRadio.TabIndex = 3;
            this.scopeAllRadio.TabStop = true;
            this.scopeAllRadio.Text = "Use Simplify Type (Blacklist e.g. DevExpress*. Entries  separated by semicolon.)";
            this.scopeAllRadio.UseVisualStyleBackColor = true;
            this.scopeAllRadio.CheckedChanged += new System.EventHandler(this.OnRadioTextBoxAltChanged);
            // 
            // performanceMyFocusTypeRadioButton
            // 
            this.performanceMyFocusTypeRadioButton.AutoSize = true;
            this.performanceMyFocusTypeRadioButton.Location = new System.Drawing.Point(41, 58);
            this.performanceMyFocusTypeRadioButton.Name = "radioButtonUseFocus";
            this.performanceMyFocusTypeRadioButton.Size = new System.Drawing.Size(399, 17);
            this.performanceMyFocusTypeRadioButton.TabIndex = 1;
            this.performanceMyFocusTypeRadioButton.Text = "Use Focus Type  (Whitelist e.g. MyCompany*. Entries  separated by semicolon.)";
            this.performanceMyFocusTypeRadioButton.UseVisualStyleBackColor = true;
            this.performanceMyFocusTypeRadioButton.CheckedChanged += new System.EventHandler(this.OnRadioTextBoxChanged);
            // 
            // performanceInstrumentationMyFocusEnabledCheckBox
            // 
            this.performanceInstrumentationMyFocusEnabledCheckBox.AutoSize = true;
            this.performanceInstrumentationMyFocusEnabledCheckBox.Location = new System.Drawing.Point(18, 22);
            this.performanceInstrumentationMyFocusEnabledCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this.performanceInstrumentationMyFocusEnabledCheckBox.Name = "checkBoxPerformanceInstrumentationEnableFocus";
            this.performanceInstrumentationMyFocusEnabledCheckBox.Size = new System.Drawing.Size(91, 17);
            this.performanceInstrumentationMyFocusEnabledCheckBox.TabIndex = 0;
            this.performanceInstrumentationMyFocusEnabledCheckBox.Text = "Enable Focus";
            this.performanceInstrumentationMyFocusEnabledCheckBox.UseVisualStyleBackColor = true;
            this.performanceInstrumentationMyFocusEnabledCheckBox.CheckedChanged += new System.EventHandler(this.OnTextBoxPairToggled);
            // 
            // miscTab
            // 
            this.miscTab.Controls.Add(this.miscTabs);
            this.miscTab.Controls.Add(this.selectiveInstrumentationCheckBox);
            this.miscTab.Location = new System.Drawing.Point(4, 22);
            this.miscTab.Name = "tabPageFilter";
            this.miscTab.Padding = new System.Windows.Forms.Padding(3);
            this.miscTab.Size = new System.Drawing.Size(484, 282);
            this.miscTab.TabIndex = 1;
            this.miscTab.Text = "Filter";
            this.miscTab.UseVisualStyleBackColor = true;
            // 
            // miscTabs
            // 
            this.miscTabs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.miscTabs.Controls.Add(this.filterTab);
            this.miscTabs.Controls.Add(this.excludeTab);
            this.miscTabs.DisplayStyle = System.Windows.Forms.TabStyle.VisualStudio;
            this.miscTabs.DisplayStyleProvider.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.miscTabs.DisplayStyleProvider.BorderColorHot = System.Drawing.SystemColors.ControlDark;
            this.miscTabs.DisplayStyleProvider.BorderColorSelected = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.miscTabs.DisplayStyleProvider.CloserColor = System.Drawing.Color.DarkGray;
            this.miscTabs.DisplayStyleProvider.FocusTrack = false;
            this.miscTabs.DisplayStyleProvider.HotTrack = true;
            this.miscTabs.DisplayStyleProvider.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.miscTabs.DisplayStyleProvider.Opacity = 1F;
            this.miscTabs.DisplayStyleProvider.Overlap = 7;
            this.miscTabs.DisplayStyleProvider.Padding = new System.Drawing.Point(14, 1);
            this.miscTabs.DisplayStyleProvider.ShowTabCloser = false;
            this.miscTabs.DisplayStyleProvider.TextColor = System.Drawing.SystemColors.ControlText;
            this.miscTabs.DisplayStyleProvider.TextColorDisabled = System.Drawing.SystemColors.ControlDark;
            this.miscTabs.DisplayStyleProvider.TextColorSelected = System.Drawing.SystemColors.ControlText;
            this.miscTabs.HotTrack = true;
            this.miscTabs.Location = new System.Drawing.Point(20, 36);
            this.miscTabs.Margin = new System.Windows.Forms.Padding(2);
            this.miscTabs.Name = "customTabControl1";
            this.miscTabs.SelectedIndex = 0;
            this.miscTabs.Size = new System.Drawing.Size(459, 249);
            this.miscTabs.TabIndex = 8;
            // 
            // filterTab
            // 
            this.filterTab.Controls.Add(this.includeEntriesControl);
            this.filterTab.Location = new System.Drawing.Point(4, 21);
            this.filterTab.Margin = new System.Windows.Forms.Padding(2);
            this.filterTab.Name = "tabPagePerformanceInstrumentationInclude";
            this.filterTab.Padding = new System.Windows.Forms.Padding(2);
            this.filterTab.Size = new System.Drawing.Size(451, 224);
            this.filterTab.TabIndex = 0;
            this.filterTab.Text = "Include   ";
            this.filterTab.UseVisualStyleBackColor = true;
            // 
            // includeEntriesControl
            // 
            this.includeEntriesControl.DeleteImage = null;
            this.includeEntriesControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.includeEntriesControl.Location = new System.Drawing.Point(2, 2);
            this.includeEntriesControl.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.includeEntriesControl.Name = "includeInstrumentationFilterControl";
            this.includeEntriesControl.SearchImage = null;
            this.includeEntriesControl.Size = new System.Drawing.Size(447, 220);
            this.includeEntriesControl.TabIndex = 0;
            // 
            // excludeTab
            // 
            this.excludeTab.Controls.Add(this.excludeEntriesControl);
            this.excludeTab.Location = new System.Drawing.Point(4, 21);
            this.excludeTab.Margin = new System.Windows.Forms.Padding(2);
            this.excludeTab.Name = "tabPagePerformanceInstrumentationExclude";
            this.excludeTab.Padding = new System.Windows.Forms.Padding(2);
            this.excludeTab.Size = new System.Drawing.Size(451, 221);
            this.excludeTab.TabIndex = 1;
            this.excludeTab.Text = "Exclude  ";
            this.excludeTab.UseVisualStyleBackColor = true;
            // 
            // excludeEntriesControl
            // 
            this.excludeEntriesControl.DeleteImage = null;
            this.excludeEntriesControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.excludeEntriesControl.Location = new System.Drawing.Point(2, 2);
            this.excludeEntriesControl.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.excludeEntriesControl.Name = "excludeInstrumentationFilterControl";
            this.excludeEntriesControl.SearchImage = null;
            this.excludeEntriesControl.Size = new System.Drawing.Size(447, 217);
            this.excludeEntriesControl.TabIndex = 0;
            // 
            // selectiveInstrumentationCheckBox
            // 
            this.selectiveInstrumentationCheckBox.AutoSize = true;
            this.selectiveInstrumentationCheckBox.Location = new System.Drawing.Point(11, 9);
            this.selectiveInstrumentationCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this.selectiveInstrumentationCheckBox.Name = "checkBoxPerformanceInstrumentationEnableSelectiveInstrumentation";
            this.selectiveInstrumentationCheckBox.Size = new System.Drawing.Size(181, 17);
            this.selectiveInstrumentationCheckBox.TabIndex = 7;
            this.selectiveInstrumentationCheckBox.Text = "Enable Selective Instrumentation";
            this.selectiveInstrumentationCheckBox.UseVisualStyleBackColor = true;
            this.selectiveInstrumentationCheckBox.CheckedChanged += new System.EventHandler(this.OnTextBoxTargetToggled);
            // 
            // scheduleTab
            // 
            this.scheduleTab.Controls.Add(this.linesGroup);
            this.scheduleTab.Controls.Add(this.scheduleGroup);
            this.scheduleTab.Location = new System.Drawing.Point(4, 27);
            this.scheduleTab.Margin = new System.Windows.Forms.Padding(2);
            this.scheduleTab.Name = "tabPageTimelineEvents";
            this.scheduleTab.Padding = new System.Windows.Forms.Padding(2);
            this.scheduleTab.Size = new System.Drawing.Size(492, 308);
            this.scheduleTab.TabIndex = 1;
            this.scheduleTab.Text = "Runtime && Timeline Events   ";
            this.scheduleTab.UseVisualStyleBackColor = true;
            // 
            // linesGroup
            // 
            this.linesGroup.Controls.Add(this.showLegendCheck);
            this.linesGroup.Location = new System.Drawing.Point(12, 181);
            this.linesGroup.Name = "groupBox8";
            this.linesGroup.Size = new System.Drawing.Size(475, 71);
            this.linesGroup.TabIndex = 1;
            this.linesGroup.TabStop = false;
            this.linesGroup.Text = "Capture Application Events";
            // 
            // showLegendCheck
            // 
            this.showLegendCheck.AutoSize = true;
            this.showLegendCheck.Location = new System.Drawing.Point(12, 27);
            this.showLegendCheck.Margin = new System.Windows.Forms.Padding(2);
            this.showLegendCheck.Name = "checkBoxPerformanceAsyncTaskEvents";
            this.showLegendCheck.Size = new System.Drawing.Size(118, 17);
            this.showLegendCheck.TabIndex = 0;
            this.showLegendCheck.Text = "Async Task Events";
            this.showLegendCheck.UseVisualStyleBackColor = true;
            // 
            // scheduleGroup
            // 
            this.scheduleGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.scheduleGroup.Controls.Add(this.autoSaveCheck);
            this.scheduleGroup.Controls.Add(this.performanceGetGcEventsCheckBox);
            this.scheduleGroup.Controls.Add(this.performanceGetJitEventsCheckBox);
            this.scheduleGroup.Controls.Add(this.startHourLabel);
            this.scheduleGroup.Controls.Add(this.performanceGetSocketsDataLimitNumeric);
            this.scheduleGroup.Controls.Add(this.performanceGetSocketsIncludeDataCheckBox);
            this.scheduleGroup.Controls.Add(this.performanceGetSocketApisCheckBox);
            this.scheduleGroup.Controls.Add(this.maxRunsLabel);
            this.scheduleGroup.Controls.Add(this.maxRunsUpDown);
            this.scheduleGroup.Controls.Add(this.notifyByMailCheck);
            this.scheduleGroup.Controls.Add(this.notifyBySoundCheck);
            this.scheduleGroup.Controls.Add(this.notifyOnFailCheck);
            this.scheduleGroup.Location = new System.Drawing.Point(12, 10);
            this.scheduleGroup.Margin = new System.Windows.Forms.Padding(2);
            this.scheduleGroup.Name = "groupBoxPerformanceSystemEvents";
            this.scheduleGroup.Padding = new System.Windows.Forms.Padding(2);
            this.scheduleGroup.Size = new System.Drawing.Size(472, 166);
            this.scheduleGroup.TabIndex = 0;
            this.scheduleGroup.TabStop = false;
            this.scheduleGroup.Text = "Capture System Events";
            // 
            // performanceGetGcEventsCheckBox
            // 
            this.performanceGetGcEventsCheckBox.AutoSize = true;
            this.performanceGetGcEventsCheckBox.Location = new System.Drawing.Point(12, 46);
            this.performanceGetGcEventsCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this.performanceGetGcEventsCheckBox.Name = "checkBoxPerformanceGCEvents";
            this.performanceGetGcEventsCheckBox.Size = new System.Drawing.Size(77, 17);
            this.performanceGetGcEventsCheckBox.TabIndex = 1;
            this.performanceGetGcEventsCheckBox.Text = "GC Events";
            this.performanceGetGcEventsCheckBox.UseVisualStyleBackColor = true;
            // 
            // performanceGetJitEventsCheckBox
            // 
            this.performanceGetJitEventsCheckBox.AutoSize = true;
            this.performanceGetJitEventsCheckBox.Location = new System.Drawing.Point(12, 23);
            this.performanceGetJitEventsCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this.performanceGetJitEventsCheckBox.Name = "checkBoxPerformanceJITCompilationEvents";
            this.performanceGetJitEventsCheckBox.Size = new System.Drawing.Size(117, 17);
            this.performanceGetJitEventsCheckBox.TabIndex = 0;
            this.performanceGetJitEventsCheckBox.Text = "JIT Compile Events";
            this.performanceGetJitEventsCheckBox.UseVisualStyleBackColor = true;
            // 
            // startHourLabel
            // 
            this.startHourLabel.AutoSize = true;
            this.startHourLabel.Enabled = false;
            this.startHourLabel.Location = new System.Drawing.Point(316, 91);
            this.startHourLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.startHourLabel.Name = "labelPerformanceUnitSockets";
            this.startHourLabel.Size = new System.Drawing.Size(32, 13);
            this.startHourLabel.TabIndex = 11;
            this.startHourLabel.Text = "bytes";
            // 
            // performanceGetSocketsDataLimitNumeric
            // 
            this.performanceGetSocketsDataLimitNumeric.Enabled = false;
            this.performanceGetSocketsDataLimitNumeric.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.performanceGetSocketsDataLimitNumeric.Location = new System.Drawing.Point(242, 91);
            this.performanceGetSocketsDataLimitNumeric.Margin = new System.Windows.Forms.Padding(2);
            this.performanceGetSocketsDataLimitNumeric.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.performanceGetSocketsDataLimitNumeric.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.performanceGetSocketsDataLimitNumeric.Name = "numericUpDownPerformanceGetSocketsDataLimit";
            this.performanceGetSocketsDataLimitNumeric.Size = new System.Drawing.Size(60, 20);
            this.performanceGetSocketsDataLimitNumeric.TabIndex = 9;
            this.performanceGetSocketsDataLimitNumeric.Value = new decimal(new int[] {
            4096,
            0,
            0,
            0});
            // 
            // performanceGetSocketsIncludeDataCheckBox
            // 
            this.performanceGetSocketsIncludeDataCheckBox.AutoSize = true;
            this.performanceGetSocketsIncludeDataCheckBox.Location = new System.Drawing.Point(124, 91);
            this.performanceGetSocketsIncludeDataCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this.performanceGetSocketsIncludeDataCheckBox.Name = "checkBoxPerformanceGetSocketsIncludeData";
            this.performanceGetSocketsIncludeDataCheckBox.Size = new System.Drawing.Size(112, 17);
            this.performanceGetSocketsIncludeDataCheckBox.TabIndex = 7;
            this.performanceGetSocketsIncludeDataCheckBox.Text = "include data, max.";
            this.performanceGetSocketsIncludeDataCheckBox.UseVisualStyleBackColor = true;
            this.performanceGetSocketsIncludeDataCheckBox.CheckedChanged += new System.EventHandler(this.OnPairToggled);
            // 
            // performanceGetSocketApisCheckBox
            // 
            this.performanceGetSocketApisCheckBox.AutoSize = true;
            this.performanceGetSocketApisCheckBox.Location = new System.Drawing.Point(12, 91);
            this.performanceGetSocketApisCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this.performanceGetSocketApisCheckBox.Name = "checkBoxPerformanceGetSocketAPIs";
            this.performanceGetSocketApisCheckBox.Size = new System.Drawing.Size(102, 17);
            this.performanceGetSocketApisCheckBox.TabIndex = 3;
            this.performanceGetSocketApisCheckBox.Text = "Network Events";
            this.performanceGetSocketApisCheckBox.UseVisualStyleBackColor = true;
            this.performanceGetSocketApisCheckBox.CheckedChanged += new System.EventHandler(this.OnThresholdToggledStrict);
            // 
            // maxRunsLabel
            // 
            this.maxRunsLabel.AutoSize = true;
            this.maxRunsLabel.Enabled = false;
            this.maxRunsLabel.Location = new System.Drawing.Point(316, 68);
            this.maxRunsLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.maxRunsLabel.Name = "labelPerformanceUnitIO";
            this.maxRunsLabel.Size = new System.Drawing.Size(32, 13);
            this.maxRunsLabel.TabIndex = 10;
            this.maxRunsLabel.Text = "bytes";
            // 
            // maxRunsUpDown
            // 
            this.maxRunsUpDown.Enabled = false;
            this.maxRunsUpDown.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.maxRunsUpDown.Location = new System.Drawing.Point(242, 68);
            this.maxRunsUpDown.Margin = new System.Windows.Forms.Padding(2);
            this.maxRunsUpDown.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.maxRunsUpDown.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.maxRunsUpDown.Name = "numericUpDownPerformanceGetIODataLimit";
            this.maxRunsUpDown.Size = new System.Drawing.Size(60, 20);
            this.maxRunsUpDown.TabIndex = 8;
            this.maxRunsUpDown.Value = new decimal(new int[] {
            256,
            0,
            0,
            0});
            // 
            // notifyByMailCheck
            // 
            this.notifyByMailCheck.AutoSize = true;
            this.notifyByMailCheck.Location = new System.Drawing.Point(124, 68);
            this.notifyByMailCheck.Margin = new System.Windows.Forms.Padding(2);
            this.notifyByMailCheck.Name = "checkBoxPerformanceGetIOIncludeData";
            this.notifyByMailCheck.Size = new System.Drawing.Size(112, 17);
            this.notifyByMailCheck.TabIndex = 6;
            this.notifyByMailCheck.Text = "include data, max.";
            this.notifyByMailCheck.UseVisualStyleBackColor = true;
            this.notifyByMailCheck.CheckedChanged += new System.EventHandler(this.OnDependentToggled);
            // 
            // notifyBySoundCheck
            // 
            this.notifyBySoundCheck.AutoSize = true;
            this.notifyBySoundCheck.Location = new System.Drawing.Point(12, 68);
            this.notifyBySoundCheck.Margin = new System.Windows.Forms.Padding(2);
            this.notifyBySoundCheck.Name = "checkBoxPerformanceGetIOAPIs";
            this.notifyBySoundCheck.Size = new System.Drawing.Size(78, 17);
            this.notifyBySoundCheck.TabIndex = 2;
            this.notifyBySoundCheck.Text = "I/O Events";
            this.notifyBySoundCheck.UseVisualStyleBackColor = true;
            this.notifyBySoundCheck.CheckedChanged += new System.EventHandler(this.OnNestedToggled);
            // 
            // notifyOnFailCheck
            // 
            this.notifyOnFailCheck.AutoSize = true;
            this.notifyOnFailCheck.Location = new System.Drawing.Point(12, 114);
            this.notifyOnFailCheck.Margin = new System.Windows.Forms.Padding(2);
            this.notifyOnFailCheck.Name = "checkBoxPerformanceGetDebugAPIs";
            this.notifyOnFailCheck.Size = new System.Drawing.Size(94, 17);
            this.notifyOnFailCheck.TabIndex = 4;
            this.notifyOnFailCheck.Text = "Debug Events";
            this.notifyOnFailCheck.UseVisualStyleBackColor = true;
            this.notifyOnFailCheck.CheckedChanged += new System.EventHandler(this.OnNoActionClicked);
            // 
            // memoryTab
            // 
            this.memoryTab.Controls.Add(this.detailTabs);
            this.memoryTab.Location = new System.Drawing.Point(4, 22);
            this.memoryTab.Margin = new System.Windows.Forms.Padding(2);
            this.memoryTab.Name = "tabPageMemory";
            this.memoryTab.Size = new System.Drawing.Size(500, 339);
            this.memoryTab.TabIndex = 3;
            this.memoryTab.Text = "Memory  ";
            this.memoryTab.UseVisualStyleBackColor = true;
            // 
            // detailTabs
            // 
            this.detailTabs.Controls.Add(this.detailGeneralTab);
            this.detailTabs.Controls.Add(this.columnsTab);
            this.detailTabs.DisplayStyle = System.Windows.Forms.TabStyle.Chrome;
            this.detailTabs.DisplayStyleProvider.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.detailTabs.DisplayStyleProvider.BorderColorHot = System.Drawing.SystemColors.ControlDark;
            this.detailTabs.DisplayStyleProvider.BorderColorSelected = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.detailTabs.DisplayStyleProvider.CloserColor = System.Drawing.Color.DarkGray;
            this.detailTabs.DisplayStyleProvider.CloserColorActive = System.Drawing.Color.White;
            this.detailTabs.DisplayStyleProvider.FocusTrack = false;
            this.detailTabs.DisplayStyleProvider.HotTrack = true;
            this.detailTabs.DisplayStyleProvider.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.detailTabs.DisplayStyleProvider.Opacity = 1F;
            this.detailTabs.DisplayStyleProvider.Overlap = 16;
            this.detailTabs.DisplayStyleProvider.Padding = new System.Drawing.Point(7, 5);
            this.detailTabs.DisplayStyleProvider.Radius = 16;
            this.detailTabs.DisplayStyleProvider.ShowTabCloser = false;
            this.detailTabs.DisplayStyleProvider.TextColor = System.Drawing.SystemColors.ControlText;
            this.detailTabs.DisplayStyleProvider.TextColorDisabled = System.Drawing.SystemColors.ControlDark;
            this.detailTabs.DisplayStyleProvider.TextColorSelected = System.Drawing.SystemColors.ControlText;
            this.detailTabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.detailTabs.HotTrack = true;
            this.detailTabs.Location = new System.Drawing.Point(0, 0);
            this.detailTabs.Margin = new System.Windows.Forms.Padding(2);
            this.detailTabs.Name = "customTabControlMemory";
            this.detailTabs.SelectedIndex = 0;
            this.detailTabs.Size = new System.Drawing.Size(500, 339);
            this.detailTabs.TabIndex = 33;
            // 
            // detailGeneralTab
            // 
            this.detailGeneralTab.Controls.Add(this.getMappedImageDetailsCheckBox);
            this.detailGeneralTab.Controls.Add(this.getHeapDetailsCheckBox);
            this.detailGeneralTab.Controls.Add(this.exportGroup);
            this.detailGeneralTab.Controls.Add(this.columnsGroup);
            this.detailGeneralTab.Controls.Add(this.getManagedObjectInstancesCheckBox);
            this.detailGeneralTab.Location = new System.Drawing.Point(4, 27);
            this.detailGeneralTab.Margin = new System.Windows.Forms.Padding(2);
            this.detailGeneralTab.Name = "tabPage3";
            this.detailGeneralTab.Padding = new System.Windows.Forms.Padding(2);
            this.detailGeneralTab.Size = new System.Drawing.Size(492, 308);
            this.detailGeneralTab.TabIndex = 0;
            this.detailGeneralTab.Text = "Basic Settings      ";
            this.detailGeneralTab.UseVisualStyleBackColor = true;
            // 
            // getMappedImageDetailsCheckBox
            // 
            this.getMappedImageDetailsCheckBox.AutoSize = true;
            this.getMappedImageDetailsCheckBox.Location = new System.Drawing.Point(254, 21);
            this.getMappedImageDetailsCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this.getMappedImageDetailsCheckBox.Name = "checkBoxGetMappedImageDetails";
            this.getMappedImageDetailsCheckBox.Size = new System.Drawing.Size(109, 17);
            this.getMappedImageDetailsCheckBox.TabIndex = 2;
            this.getMappedImageDetailsCheckBox.Text = "with Heap Details";
            this.getMappedImageDetailsCheckBox.UseVisualStyleBackColor = true;
            // 
            // getHeapDetailsCheckBox
            // 
            this.getHeapDetailsCheckBox.AutoSize = true;
            this.getHeapDetailsCheckBox.Location = new System.Drawing.Point(24, 21);
            this.getHeapDetailsCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this.getHeapDetailsCheckBox.Name = "checkBoxGetHeapDetailInformation";
            this.getHeapDetailsCheckBox.Size = new System.Drawing.Size(206, 17);
            this.getHeapDetailsCheckBox.TabIndex = 1;
            this.getHeapDetailsCheckBox.Text = "Capture Memory Overview Information";
            this.getHeapDetailsCheckBox.UseVisualStyleBackColor = true;
            this.getHeapDetailsCheckBox.CheckedChanged += new System.EventHandler(this.OnNoActionChanged);
            // 
            // exportGroup
            // 
            this.exportGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.exportGroup.Controls.Add(this.enableDisposeTrackingCheckBox);
            this.exportGroup.Controls.Add(this.helpLink);
            this.exportGroup.Controls.Add(this.exportFooterCheck);
            this.exportGroup.Controls.Add(this.exportDelimCheck);
            this.exportGroup.Controls.Add(this.enableMaxRootPathDepthLimitCheckBox);
            this.exportGroup.Controls.Add(this.exportEscapeCheck);
            this.exportGroup.Controls.Add(this.exportRowsUpDown);
            this.exportGroup.Location = new System.Drawing.Point(12, 58);
            this.exportGroup.Margin = new System.Windows.Forms.Padding(2);
            this.exportGroup.Name = "groupBoxManagedMemory";
            this.exportGroup.Padding = new System.Windows.Forms.Padding(2);
            this.exportGroup.Size = new System.Drawing.Size(465, 107);
            this.exportGroup.TabIndex = 3;
            this.exportGroup.TabStop = false;
            this.exportGroup.Text = "Managed Memory Usage";
            // 
            // enableDisposeTrackingCheckBox
            // 
            this.enableDisposeTrackingCheckBox.AutoSize = true;
            this.enableDisposeTrackingCheckBox.Location = new System.Drawing.Point(302, 25);
            this.enableDisposeTrackingCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this.enableDisposeTrackingCheckBox.Name = "checkBoxEnableDisposeTracking";
            this.enableDisposeTrackingCheckBox.Size = new System.Drawing.Size(145, 17);
            this.enableDisposeTrackingCheckBox.TabIndex = 3;
            this.enableDisposeTrackingCheckBox.Text = "Enable Dispose Tracking";
            this.enableDisposeTrackingCheckBox.UseVisualStyleBackColor = true;
            // 
            // helpLink
            // 
            this.helpLink.AutoSize = true;
            this.helpLink.Location = new System.Drawing.Point(238, 47);
            this.helpLink.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.helpLink.Name = "linkLabelEditAllocationSettings";
            this.helpLink.Size = new System.Drawing.Size(31, 13);
            this.helpLink.TabIndex = 4;
            this.helpLink.TabStop = true;
            this.helpLink.Text = "(Edit)";
            this.helpLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.RestoreDefaultsLinkClicked);
            // 
            // exportFooterCheck
            // 
            this.exportFooterCheck.AutoSize = true;
            this.exportFooterCheck.Location = new System.Drawing.Point(12, 70);
            this.exportFooterCheck.Margin = new System.Windows.Forms.Padding(2);
            this.exportFooterCheck.Name = "checkBoxGetGdi32APIs";
            this.exportFooterCheck.Size = new System.Drawing.Size(175, 17);
            this.exportFooterCheck.TabIndex = 2;
            this.exportFooterCheck.Text = "Enable GDI Resource Tracking";
            this.exportFooterCheck.UseVisualStyleBackColor = true;
            // 
            // exportDelimCheck
            // 
            this.exportDelimCheck.AutoSize = true;
            this.exportDelimCheck.Location = new System.Drawing.Point(12, 47);
            this.exportDelimCheck.Margin = new System.Windows.Forms.Padding(2);
            this.exportDelimCheck.Name = "checkBoxRecordManagedAllocationStacks";
            this.exportDelimCheck.Size = new System.Drawing.Size(194, 17);
            this.exportDelimCheck.TabIndex = 1;
            this.exportDelimCheck.Text = "Record Managed Allocation Stacks";
            this.exportDelimCheck.UseVisualStyleBackColor = true;
            // 
            // enableMaxRootPathDepthLimitCheckBox
            // 
            this.enableMaxRootPathDepthLimitCheckBox.AutoSize = true;
            this.enableMaxRootPathDepthLimitCheckBox.Location = new System.Drawing.Point(240, 70);
            this.enableMaxRootPathDepthLimitCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this.enableMaxRootPathDepthLimitCheckBox.Name = "checkBoxEnableMaxRootPathDepthLimit";
            this.enableMaxRootPathDepthLimitCheckBox.Size = new System.Drawing.Size(135, 17);
            this.enableMaxRootPathDepthLimitCheckBox.TabIndex = 5;
            this.enableMaxRootPathDepthLimitCheckBox.Text = "Max. Root Path Depth:";
            this.enableMaxRootPathDepthLimitCheckBox.UseVisualStyleBackColor = true;
            this.enableMaxRootPathDepthLimitCheckBox.Visible = false;
            // 
            // exportEscapeCheck
            // 
            this.exportEscapeCheck.AutoSize = true;
            this.exportEscapeCheck.Location = new System.Drawing.Point(12, 25);
            this.exportEscapeCheck.Margin = new System.Windows.Forms.Padding(2);
            this.exportEscapeCheck.Name = "checkBoxGetGCRoots";
            this.exportEscapeCheck.Size = new System.Drawing.Size(275, 17);
            this.exportEscapeCheck.TabIndex = 0;
            this.exportEscapeCheck.Text = "Enable GC Root tracking / Object Instance Tracking";
            this.exportEscapeCheck.UseVisualStyleBackColor = true;
            this.exportEscapeCheck.CheckedChanged += new System.EventHandler(this.OnParentToggled);
            // 
            // exportRowsUpDown
            // 
            this.exportRowsUpDown.Enabled = false;
            this.exportRowsUpDown.Location = new System.Drawing.Point(390, 70);
            this.exportRowsUpDown.Margin = new System.Windows.Forms.Padding(2);
            this.exportRowsUpDown.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.exportRowsUpDown.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.exportRowsUpDown.Name = "numericUpDownMaxRootPathDepthLimit";
            this.exportRowsUpDown.Size = new System.Drawing.Size(42, 20);
            this.exportRowsUpDown.TabIndex = 6;
            this.exportRowsUpDown.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.exportRowsUpDown.Visible = false;
            // 
            // columnsGroup
            // 
            this.columnsGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.columnsGroup.Controls.Add(this.getNativeMemoryTriggerStacksCheckBox);
            this.columnsGroup.Controls.Add(this.widthLabel);
            this.columnsGroup.Controls.Add(this.heightLabel);
            this.columnsGroup.Controls.Add(this.getNativeMemoryTriggerStacksLowerLimitNumeric);
            this.columnsGroup.Enabled = false;
            this.columnsGroup.Location = new System.Drawing.Point(12, 193);
            this.columnsGroup.Margin = new System.Windows.Forms.Padding(2);
            this.columnsGroup.Name = "groupBoxNativeMemory";
            this.columnsGroup.Padding = new System.Windows.Forms.Padding(2);
            this.columnsGroup.Size = new System.Drawing.Size(465, 50);
            this.columnsGroup.TabIndex = 4;
            this.columnsGroup.TabStop = false;
            this.columnsGroup.Text = "Native Memory Usage";
            // 
            // getNativeMemoryTriggerStacksCheckBox
            // 
            this.getNativeMemoryTriggerStacksCheckBox.AutoSize = true;
            this.getNativeMemoryTriggerStacksCheckBox.Location = new System.Drawing.Point(12, 24);
            this.getNativeMemoryTriggerStacksCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this.getNativeMemoryTriggerStacksCheckBox.Name = "checkBoxGetNativeMemoryTriggerStacks";
            this.getNativeMemoryTriggerStacksCheckBox.Size = new System.Drawing.Size(180, 17);
            this.getNativeMemoryTriggerStacksCheckBox.TabIndex = 0;
            this.getNativeMemoryTriggerStacksCheckBox.Text = "Record Win32 Allocation Stacks";
            this.getNativeMemoryTriggerStacksCheckBox.UseVisualStyleBackColor = true;
            this.getNativeMemoryTriggerStacksCheckBox.CheckedChanged += new System.EventHandler(this.SyncTreeLabelEnabled);
            // 
            // widthLabel
            // 
            this.widthLabel.AutoSize = true;
            this.widthLabel.Enabled = false;
            this.widthLabel.Location = new System.Drawing.Point(422, 22);
            this.widthLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.widthLabel.Name = "getNativeMemoryIFLabelBytes";
            this.widthLabel.Size = new System.Drawing.Size(32, 13);
            this.widthLabel.TabIndex = 3;
            this.widthLabel.Text = "bytes";
            // 
            // heightLabel
            // 
            this.heightLabel.AutoSize = true;
            this.heightLabel.Location = new System.Drawing.Point(210, 23);
            this.heightLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.heightLabel.Name = "getNativeMemoryIFLabel";
            this.heightLabel.Size = new System.Drawing.Size(125, 13);
            this.heightLabel.TabIndex = 1;
            this.heightLabel.Text = "IF alloc size greater than:";
            // 
            // getNativeMemoryTriggerStacksLowerLimitNumeric
            // 
            this.getNativeMemoryTriggerStacksLowerLimitNumeric.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.getNativeMemoryTriggerStacksLowerLimitNumeric.Location = new System.Drawing.Point(348, 21);
            this.getNativeMemoryTriggerStacksLowerLimitNumeric.Margin = new System.Windows.Forms.Padding(2);
            this.getNativeMemoryTriggerStacksLowerLimitNumeric.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.getNativeMemoryTriggerStacksLowerLimitNumeric.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.getNativeMemoryTriggerStacksLowerLimitNumeric.Name = "numericUpDownGetNativeMemoryAllocsLowerLimit";
            this.getNativeMemoryTriggerStacksLowerLimitNumeric.Size = new System.Drawing.Size(70, 20);
            this.getNativeMemoryTriggerStacksLowerLimitNumeric.TabIndex = 2;
            this.getNativeMemoryTriggerStacksLowerLimitNumeric.Value = new decimal(new int[] {
            512,
            0,
            0,
            0});
            // 
            // getManagedObjectInstancesCheckBox
            // 
            this.getManagedObjectInstancesCheckBox.AutoSize = true;
            this.getManagedObjectInstancesCheckBox.Location = new System.Drawing.Point(24, 261);
            this.getManagedObjectInstancesCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this.getManagedObjectInstancesCheckBox.Name = "checkBoxGetManagedObjectInstances";
            this.getManagedObjectInstancesCheckBox.Size = new System.Drawing.Size(191, 17);
            this.getManagedObjectInstancesCheckBox.TabIndex = 0;
            this.getManagedObjectInstancesCheckBox.Text = "Display Managed Object Instances";
            this.getManagedObjectInstancesCheckBox.UseVisualStyleBackColor = true;
            this.getManagedObjectInstancesCheckBox.Visible = false;
            // 
            // columnsTab
            // 
            this.columnsTab.Controls.Add(this.fontGroup);
            this.columnsTab.Location = new System.Drawing.Point(4, 27);
            this.columnsTab.Margin = new System.Windows.Forms.Padding(2);
            this.columnsTab.Name = "tabPage4";
            this.columnsTab.Padding = new System.Windows.Forms.Padding(2);
            this.columnsTab.Size = new System.Drawing.Size(492, 308);
            this.columnsTab.TabIndex = 1;
            this.columnsTab.Text = "Runtime && Timeline Events    ";
            this.columnsTab.UseVisualStyleBackColor = true;
            // 
            // fontGroup
            // 
            this.fontGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.fontGroup.Controls.Add(this.hideTitleCheck);
            this.fontGroup.Controls.Add(this.boldCheck);
            this.fontGroup.Controls.Add(this.italicCheck);
            this.fontGroup.Controls.Add(this.fontSizeLabel);
            this.fontGroup.Controls.Add(this.fontSizeUpDown);
            this.fontGroup.Controls.Add(this.memoryGetIoTriggerStacksCheckBox);
            this.fontGroup.Controls.Add(this.memoryGetSocketsIncludeDataCheckBox);
            this.fontGroup.Controls.Add(this.fontAntiAliasCheck);
            this.fontGroup.Controls.Add(this.opacityLabel);
            this.fontGroup.Controls.Add(this.memoryGetIoDataLimitNumeric);
            this.fontGroup.Controls.Add(this.memoryGetIoIncludeDataCheckBox);
            this.fontGroup.Controls.Add(this.memoryGetIoApisCheckBox);
            this.fontGroup.Controls.Add(this.memoryGetDebugApisCheckBox);
            this.fontGroup.Location = new System.Drawing.Point(8, 13);
            this.fontGroup.Margin = new System.Windows.Forms.Padding(2);
            this.fontGroup.Name = "groupBoxMemorySystemEvents";
            this.fontGroup.Padding = new System.Windows.Forms.Padding(2);
            this.fontGroup.Size = new System.Drawing.Size(482, 123);
            this.fontGroup.TabIndex = 0;
            this.fontGroup.TabStop = false;
            this.fontGroup.Text = "Capture System Events";
            // 
            // hideTitleCheck
            // 
            this.hideTitleCheck.AutoSize = true;
            this.hideTitleCheck.Location = new System.Drawing.Point(12, 23);
            this.hideTitleCheck.Margin = new System.Windows.Forms.Padding(2);
            this.hideTitleCheck.Name = "checkBoxMemoryGCEvents";
            this.hideTitleCheck.Size = new System.Drawing.Size(77, 17);
            this.hideTitleCheck.TabIndex = 0;
            this.hideTitleCheck.Text = "GC Events";
            this.hideTitleCheck.UseVisualStyleBackColor = true;
            // 
            // boldCheck
            // 
            this.boldCheck.AutoSize = true;
            this.boldCheck.Location = new System.Drawing.Point(132, 91);
            this.boldCheck.Margin = new System.Windows.Forms.Padding(2);
            this.boldCheck.Name = "checkBoxMemoryDebugTriggerStacks";
            this.boldCheck.Size = new System.Drawing.Size(111, 17);
            this.boldCheck.TabIndex = 6;
            this.boldCheck.Text = "with trigger stacks";
            this.boldCheck.UseVisualStyleBackColor = true;
            // 
            // italicCheck
            // 
            this.italicCheck.AutoSize = true;
            this.italicCheck.Location = new System.Drawing.Point(132, 68);
            this.italicCheck.Margin = new System.Windows.Forms.Padding(2);
            this.italicCheck.Name = "checkBoxMemoyNetworkTriggerStacks";
            this.italicCheck.Size = new System.Drawing.Size(111, 17);
            this.italicCheck.TabIndex = 5;
            this.italicCheck.Text = "with trigger stacks";
            this.italicCheck.UseVisualStyleBackColor = true;
            // 
            // fontSizeLabel
            // 
            this.fontSizeLabel.AutoSize = true;
            this.fontSizeLabel.Enabled = false;
            this.fontSizeLabel.Location = new System.Drawing.Point(440, 70);
            this.fontSizeLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.fontSizeLabel.Name = "labelMemoryUnitSockets";
            this.fontSizeLabel.Size = new System.Drawing.Size(32, 13);
            this.fontSizeLabel.TabIndex = 12;
            this.fontSizeLabel.Text = "bytes";
            // 
            // fontSizeUpDown
            // 
            this.fontSizeUpDown.Enabled = false;
            this.fontSizeUpDown.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.fontSizeUpDown.Location = new System.Drawing.Point(374, 68);
            this.fontSizeUpDown.Margin = new System.Windows.Forms.Padding(2);
            this.fontSizeUpDown.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.fontSizeUpDown.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.fontSizeUpDown.Name = "numericUpDownMemoryGetSocketsDataLimit";
            this.fontSizeUpDown.Size = new System.Drawing.Size(62, 20);
            this.fontSizeUpDown.TabIndex = 10;
            this.fontSizeUpDown.Value = new decimal(new int[] {
            4096,
            0,
            0,
            0});
            // 
            // memoryGetIoTriggerStacksCheckBox
            // 
            this.memoryGetIoTriggerStacksCheckBox.AutoSize = true;
            this.memoryGetIoTriggerStacksCheckBox.Location = new System.Drawing.Point(132, 44);
            this.memoryGetIoTriggerStacksCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this.memoryGetIoTriggerStacksCheckBox.Name = "checkBoxMemoryIOTriggerStacks";
            this.memoryGetIoTriggerStacksCheckBox.Size = new System.Drawing.Size(111, 17);
            this.memoryGetIoTriggerStacksCheckBox.TabIndex = 4;
            this.memoryGetIoTriggerStacksCheckBox.Text = "with trigger stacks";
            this.memoryGetIoTriggerStacksCheckBox.UseVisualStyleBackColor = true;
            // 
            // memoryGetSocketsIncludeDataCheckBox
            // 
            this.memoryGetSocketsIncludeDataCheckBox.AutoSize = true;
            this.memoryGetSocketsIncludeDataCheckBox.Location = new System.Drawing.Point(254, 68);
            this.memoryGetSocketsIncludeDataCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this.memoryGetSocketsIncludeDataCheckBox.Name = "checkBoxMemoryGetSocketsIncludeData";
            this.memoryGetSocketsIncludeDataCheckBox.Size = new System.Drawing.Size(112, 17);
            this.memoryGetSocketsIncludeDataCheckBox.TabIndex = 8;
            this.memoryGetSocketsIncludeDataCheckBox.Text = "include data, max.";
            this.memoryGetSocketsIncludeDataCheckBox.UseVisualStyleBackColor = true;
            this.memoryGetSocketsIncludeDataCheckBox.CheckedChanged += new System.EventHandler(this.OnNumericTargetEnabled);
            // 
            // fontAntiAliasCheck
            // 
            this.fontAntiAliasCheck.AutoSize = true;
            this.fontAntiAliasCheck.Location = new System.Drawing.Point(12, 68);
            this.fontAntiAliasCheck.Margin = new System.Windows.Forms.Padding(2);
            this.fontAntiAliasCheck.Name = "checkBoxMemoryGetSocketAPIs";
            this.fontAntiAliasCheck.Size = new System.Drawing.Size(102, 17);
            this.fontAntiAliasCheck.TabIndex = 2;
            this.fontAntiAliasCheck.Text = "Network Events";
            this.fontAntiAliasCheck.UseVisualStyleBackColor = true;
            this.fontAntiAliasCheck.CheckedChanged += new System.EventHandler(this.OnNumericPairEnabled);
            // 
            // opacityLabel
            // 
            this.opacityLabel.AutoSize = true;
            this.opacityLabel.Enabled = false;
            this.opacityLabel.Location = new System.Drawing.Point(438, 46);
            this.opacityLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.opacityLabel.Name = "labelMemoryUnitIO";
            this.opacityLabel.Size = new System.Drawing.Size(32, 13);
            this.opacityLabel.TabIndex = 11;
            this.opacityLabel.Text = "bytes";
            // 
            // memoryGetIoDataLimitNumeric
            // 
            this.memoryGetIoDataLimitNumeric.Enabled = false;
            this.memoryGetIoDataLimitNumeric.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.memoryGetIoDataLimitNumeric.Location = new System.Drawing.Point(374, 46);
            this.memoryGetIoDataLimitNumeric.Margin = new System.Windows.Forms.Padding(2);
            this.memoryGetIoDataLimitNumeric.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.memoryGetIoDataLimitNumeric.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.memoryGetIoDataLimitNumeric.Name = "numericUpDownMemoryGetIODataLimit";
            this.memoryGetIoDataLimitNumeric.Size = new System.Drawing.Size(62, 20);
            this.memoryGetIoDataLimitNumeric.TabIndex = 9;
            this.memoryGetIoDataLimitNumeric.Value = new decimal(new int[] {
            256,
            0,
            0,
            0});
            // 
            // memoryGetIoIncludeDataCheckBox
            // 
            this.memoryGetIoIncludeDataCheckBox.AutoSize = true;
            this.memoryGetIoIncludeDataCheckBox.Location = new System.Drawing.Point(254, 46);
            this.memoryGetIoIncludeDataCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this.memoryGetIoIncludeDataCheckBox.Name = "checkBoxMemoryGetIOIncludeData";
            this.memoryGetIoIncludeDataCheckBox.Size = new System.Drawing.Size(112, 17);
            this.memoryGetIoIncludeDataCheckBox.TabIndex = 7;
            this.memoryGetIoIncludeDataCheckBox.Text = "include data, max.";
            this.memoryGetIoIncludeDataCheckBox.UseVisualStyleBackColor = true;
            this.memoryGetIoIncludeDataCheckBox.CheckedChanged += new System.EventHandler(this.OnNumericTargetToggled);
            // 
            // memoryGetIoApisCheckBox
            // 
            this.memoryGetIoApisCheckBox.AutoSize = true;
            this.memoryGetIoApisCheckBox.Location = new System.Drawing.Point(12, 46);
            this.memoryGetIoApisCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this.memoryGetIoApisCheckBox.Name = "checkBoxMemoryGetIOAPIs";
            this.memoryGetIoApisCheckBox.Size = new System.Drawing.Size(78, 17);
            this.memoryGetIoApisCheckBox.TabIndex = 1;
            this.memoryGetIoApisCheckBox.Text = "I/O Events";
            this.memoryGetIoApisCheckBox.UseVisualStyleBackColor = true;
            this.memoryGetIoApisCheckBox.CheckedChanged += new System.EventHandler(this.OnNumericPairToggled);
            // 
            // memoryGetDebugApisCheckBox
            // 
            this.memoryGetDebugApisCheckBox.AutoSize = true;
            this.memoryGetDebugApisCheckBox.Location = new System.Drawing.Point(12, 91);
            this.memoryGetDebugApisCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this.memoryGetDebugApisCheckBox.Name = "checkBoxMemoryGetDebugAPIs";
            this.memoryGetDebugApisCheckBox.Size = new System.Drawing.Size(94, 17);
            this.memoryGetDebugApisCheckBox.TabIndex = 3;
            this.memoryGetDebugApisCheckBox.Text = "Debug Events";
            this.memoryGetDebugApisCheckBox.UseVisualStyleBackColor = true;
            // 
            // outputTab
            // 
            this.outputTab.Controls.Add(this.samplingGroup);
            this.outputTab.Location = new System.Drawing.Point(4, 22);
            this.outputTab.Margin = new System.Windows.Forms.Padding(2);
            this.outputTab.Name = "tabPageSystemEvents";
            this.outputTab.Size = new System.Drawing.Size(500, 339);
            this.outputTab.TabIndex = 4;
            this.outputTab.Text = "System Events  ";
            this.outputTab.UseVisualStyleBackColor = true;
            // 
            // samplingGroup
            // 
            this.samplingGroup.Controls.Add(this.intervalLabel);
            this.samplingGroup.Controls.Add(this.getLockDurationLowerLimitNumeric);
            this.samplingGroup.Controls.Add(this.depthLabel);
            this.samplingGroup.Controls.Add(this.getLockTriggerStacksCheckBox);
            this.samplingGroup.Controls.Add(this.getLockApisCheckBox);
            this.samplingGroup.Controls.Add(this.maxItemsLabel);
            this.samplingGroup.Controls.Add(this.getRegistryDataLimitNumeric);
            this.samplingGroup.Controls.Add(this.getRegistryIncludeDataCheckBox);
            this.samplingGroup.Controls.Add(this.getWindowTriggerStacksCheckBox);
            this.samplingGroup.Controls.Add(this.getWindowApisCheckBox);
            this.samplingGroup.Controls.Add(this.threadLabel);
            this.samplingGroup.Controls.Add(this.getIoDataLimitNumeric);
            this.samplingGroup.Controls.Add(this.getIoIncludeDataCheckBox);
            this.samplingGroup.Controls.Add(this.getGcDetailsCheckBox);
            this.samplingGroup.Controls.Add(this.getGcEventsTriggerStacksCheckBox);
            this.samplingGroup.Controls.Add(this.captureSqlCheck);
            this.samplingGroup.Controls.Add(this.captureHttpCheck);
            this.samplingGroup.Controls.Add(this.captureFileCheck);
            this.samplingGroup.Controls.Add(this.timeoutLabel);
            this.samplingGroup.Controls.Add(this.getSocketsDataLimitNumeric);
            this.samplingGroup.Controls.Add(this.alertOnSlowCheck);
            this.samplingGroup.Controls.Add(this.alertOnErrorCheck);
            this.samplingGroup.Controls.Add(this.alertOnLeakCheck);
            this.samplingGroup.Controls.Add(this.colorRowsCheck);
            this.samplingGroup.Controls.Add(this.getSocketApisCheckBox);
            this.samplingGroup.Controls.Add(this.getJitEventsTriggerStacksCheckBox);
            this.samplingGroup.Controls.Add(this.getModuleLoadApisCheckBox);
            this.samplingGroup.Controls.Add(this.getModuleLoadTriggerStacksCheckBox);
            this.samplingGroup.Controls.Add(this.getJitEventsCheckBox);
            this.samplingGroup.Controls.Add(this.autoScrollCheck);
            this.samplingGroup.Controls.Add(this.compactViewCheck);
            this.samplingGroup.Controls.Add(this.getDebugTriggerStacksCheckBox);
            this.samplingGroup.Controls.Add(this.exportCsvCheck);
            this.samplingGroup.Controls.Add(this.exportJsonCheck);
            this.samplingGroup.Controls.Add(this.exportXmlCheck);
            this.samplingGroup.Location = new System.Drawing.Point(8, 10);
            this.samplingGroup.Margin = new System.Windows.Forms.Padding(2);
            this.samplingGroup.Name = "groupBoxSystemEvents";
            this.samplingGroup.Padding = new System.Windows.Forms.Padding(2);
            this.samplingGroup.Size = new System.Drawing.Size(490, 277);
            this.samplingGroup.TabIndex = 0;
            this.samplingGroup.TabStop = false;
            this.samplingGroup.Text = "Capture Windows-APIs";
            // 
            // intervalLabel
            // 
            this.intervalLabel.AutoSize = true;
            this.intervalLabel.Enabled = false;
            this.intervalLabel.Location = new System.Drawing.Point(444, 91);
            this.intervalLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.intervalLabel.Name = "labelUnitLocks";
            this.intervalLabel.Size = new System.Drawing.Size(20, 13);
            this.intervalLabel.TabIndex = 31;
            this.intervalLabel.Text = "ms";
            // 
            // getLockDurationLowerLimitNumeric
            // 
            this.getLockDurationLowerLimitNumeric.Enabled = false;
            this.getLockDurationLowerLimitNumeric.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.getLockDurationLowerLimitNumeric.Location = new System.Drawing.Point(378, 91);
            this.getLockDurationLowerLimitNumeric.Margin = new System.Windows.Forms.Padding(2);
            this.getLockDurationLowerLimitNumeric.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.getLockDurationLowerLimitNumeric.Name = "numericUpDownLocksDurationLowerLimit";
            this.getLockDurationLowerLimitNumeric.Size = new System.Drawing.Size(62, 20);
            this.getLockDurationLowerLimitNumeric.TabIndex = 27;
            this.getLockDurationLowerLimitNumeric.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // depthLabel
            // 
            this.depthLabel.AutoSize = true;
            this.depthLabel.Enabled = false;
            this.depthLabel.Location = new System.Drawing.Point(258, 92);
            this.depthLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.depthLabel.Name = "getLocksIFLabel";
            this.depthLabel.Size = new System.Drawing.Size(120, 13);
            this.depthLabel.TabIndex = 23;
            this.depthLabel.Text = "IF duration greater than:";
            // 
            // getLockTriggerStacksCheckBox
            // 
            this.getLockTriggerStacksCheckBox.AutoSize = true;
            this.getLockTriggerStacksCheckBox.Location = new System.Drawing.Point(142, 91);
            this.getLockTriggerStacksCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this.getLockTriggerStacksCheckBox.Name = "checkBoxGetLockTriggerStacks";
            this.getLockTriggerStacksCheckBox.Size = new System.Drawing.Size(111, 17);
            this.getLockTriggerStacksCheckBox.TabIndex = 14;
            this.getLockTriggerStacksCheckBox.Text = "with trigger stacks";
            this.getLockTriggerStacksCheckBox.UseVisualStyleBackColor = true;
            // 
            // getLockApisCheckBox
            // 
            this.getLockApisCheckBox.AutoSize = true;
            this.getLockApisCheckBox.Location = new System.Drawing.Point(14, 91);
            this.getLockApisCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this.getLockApisCheckBox.Name = "checkBoxGetLockAPIs";
            this.getLockApisCheckBox.Size = new System.Drawing.Size(55, 17);
            this.getLockApisCheckBox.TabIndex = 3;
            this.getLockApisCheckBox.Text = "Locks";
            this.getLockApisCheckBox.UseVisualStyleBackColor = true;
            this.getLockApisCheckBox.CheckedChanged += new System.EventHandler(this.UpdateSocketOptionsEnabled);
            // 
            // maxItemsLabel
            // 
            this.maxItemsLabel.AutoSize = true;
            this.maxItemsLabel.Enabled = false;
            this.maxItemsLabel.Location = new System.Drawing.Point(444, 183);
            this.maxItemsLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.maxItemsLabel.Name = "labelUnitRegistry";
            this.maxItemsLabel.Size = new System.Drawing.Size(32, 13);
            this.maxItemsLabel.TabIndex = 34;
            this.maxItemsLabel.Text = "bytes";
            // 
            // getRegistryDataLimitNumeric
            // 
            this.getRegistryDataLimitNumeric.Enabled = false;
            this.getRegistryDataLimitNumeric.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.getRegistryDataLimitNumeric.Location = new System.Drawing.Point(378, 181);
            this.getRegistryDataLimitNumeric.Margin = new System.Windows.Forms.Padding(2);
            this.getRegistryDataLimitNumeric.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.getRegistryDataLimitNumeric.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.getRegistryDataLimitNumeric.Name = "numericUpDownGetRegistrysDataLimit";
            this.getRegistryDataLimitNumeric.Size = new System.Drawing.Size(62, 20);
            this.getRegistryDataLimitNumeric.TabIndex = 30;
            this.getRegistryDataLimitNumeric.Value = new decimal(new int[] {
            256,
            0,
            0,
            0});
            // 
            // getRegistryIncludeDataCheckBox
            // 
            this.getRegistryIncludeDataCheckBox.AutoSize = true;
            this.getRegistryIncludeDataCheckBox.Location = new System.Drawing.Point(260, 182);
            this.getRegistryIncludeDataCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this.getRegistryIncludeDataCheckBox.Name = "checkBoxGetRegistryIncludeData";
            this.getRegistryIncludeDataCheckBox.Size = new System.Drawing.Size(112, 17);
            this.getRegistryIncludeDataCheckBox.TabIndex = 26;
            this.getRegistryIncludeDataCheckBox.Text = "include data, max.";
            this.getRegistryIncludeDataCheckBox.UseVisualStyleBackColor = true;
            this.getRegistryIncludeDataCheckBox.CheckedChanged += new System.EventHandler(this.UpdateSecondaryLabelState);
            // 
            // getWindowTriggerStacksCheckBox
            // 
            this.getWindowTriggerStacksCheckBox.AutoSize = true;
            this.getWindowTriggerStacksCheckBox.Location = new System.Drawing.Point(142, 228);
            this.getWindowTriggerStacksCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this.getWindowTriggerStacksCheckBox.Name = "checkBoxGetWindowEventsTriggerStacks";
            this.getWindowTriggerStacksCheckBox.Size = new System.Drawing.Size(111, 17);
            this.getWindowTriggerStacksCheckBox.TabIndex = 20;
            this.getWindowTriggerStacksCheckBox.Text = "with trigger stacks";
            this.getWindowTriggerStacksCheckBox.UseVisualStyleBackColor = true;
            // 
            // getWindowApisCheckBox
            // 
            this.getWindowApisCheckBox.AutoSize = true;
            this.getWindowApisCheckBox.Location = new System.Drawing.Point(14, 228);
            this.getWindowApisCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this.getWindowApisCheckBox.Name = "checkBoxGetWindowAPIs";
            this.getWindowApisCheckBox.Size = new System.Drawing.Size(101, 17);
            this.getWindowApisCheckBox.TabIndex = 9;
            this.getWindowApisCheckBox.Text = "Window Events";
            this.getWindowApisCheckBox.UseVisualStyleBackColor = true;
            this.getWindowApisCheckBox.CheckedChanged += new System.EventHandler(this.SyncSystemSubOptionEnabled);
            // 
            // threadLabel
            // 
            this.threadLabel.AutoSize = true;
            this.threadLabel.Enabled = false;
            this.threadLabel.Location = new System.Drawing.Point(444, 137);
            this.threadLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.threadLabel.Name = "labelUnitIO";
            this.threadLabel.Size = new System.Drawing.Size(32, 13);
            this.threadLabel.TabIndex = 32;
            this.threadLabel.Text = "bytes";
            // 
            // getIoDataLimitNumeric
            // 
            this.getIoDataLimitNumeric.Enabled = false;
            this.getIoDataLimitNumeric.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.getIoDataLimitNumeric.Location = new System.Drawing.Point(378, 135);
            this.getIoDataLimitNumeric.Margin = new System.Windows.Forms.Padding(2);
            this.getIoDataLimitNumeric.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.getIoDataLimitNumeric.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.getIoDataLimitNumeric.Name = "numericUpDownGetIODataLimit";
            this.getIoDataLimitNumeric.Size = new System.Drawing.Size(60, 20);
            this.getIoDataLimitNumeric.TabIndex = 28;
            this.getIoDataLimitNumeric.Value = new decimal(new int[] {
            256,
            0,
            0,
            0});
            // 
            // getIoIncludeDataCheckBox
            // 
            this.getIoIncludeDataCheckBox.AutoSize = true;
            this.getIoIncludeDataCheckBox.Location = new System.Drawing.Point(260, 136);
            this.getIoIncludeDataCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this.getIoIncludeDataCheckBox.Name = "checkBoxGetIOIncludeData";
            this.getIoIncludeDataCheckBox.Size = new System.Drawing.Size(112, 17);
            this.getIoIncludeDataCheckBox.TabIndex = 24;
            this.getIoIncludeDataCheckBox.Text = "include data, max.";
            this.getIoIncludeDataCheckBox.UseVisualStyleBackColor = true;
            this.getIoIncludeDataCheckBox.CheckedChanged += new System.EventHandler(this.SyncStackOptionEnabled);
            // 
            // getGcDetailsCheckBox
            // 
            this.getGcDetailsCheckBox.AutoSize = true;
            this.getGcDetailsCheckBox.Location = new System.Drawing.Point(260, 46);
            this.getGcDetailsCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this.getGcDetailsCheckBox.Name = "checkBoxIncludeGCDetails";
            this.getGcDetailsCheckBox.Size = new System.Drawing.Size(93, 17);
            this.getGcDetailsCheckBox.TabIndex = 22;
            this.getGcDetailsCheckBox.Text = "include details";
            this.getGcDetailsCheckBox.UseVisualStyleBackColor = true;
            // 
            // getGcEventsTriggerStacksCheckBox
            // 
            this.getGcEventsTriggerStacksCheckBox.AutoSize = true;
            this.getGcEventsTriggerStacksCheckBox.Location = new System.Drawing.Point(142, 46);
            this.getGcEventsTriggerStacksCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this.getGcEventsTriggerStacksCheckBox.Name = "checkBoxGetGCEventsWithTriggerStacks";
            this.getGcEventsTriggerStacksCheckBox.Size = new System.Drawing.Size(111, 17);
            this.getGcEventsTriggerStacksCheckBox.TabIndex = 12;
            this.getGcEventsTriggerStacksCheckBox.Text = "with trigger stacks";
            this.getGcEventsTriggerStacksCheckBox.UseVisualStyleBackColor = true;
            // 
            // captureSqlCheck
            // 
            this.captureSqlCheck.AutoSize = true;
            this.captureSqlCheck.Location = new System.Drawing.Point(14, 46);
            this.captureSqlCheck.Margin = new System.Windows.Forms.Padding(2);
            this.captureSqlCheck.Name = "checkBoxGetGCEvents";
            this.captureSqlCheck.Size = new System.Drawing.Size(41, 17);
            this.captureSqlCheck.TabIndex = 1;
            this.captureSqlCheck.Text = "GC";
            this.captureSqlCheck.UseVisualStyleBackColor = true;
            this.captureSqlCheck.CheckedChanged += new System.EventHandler(this.SyncGcDetailsEnabled);
            // 
            // captureHttpCheck
            // 
            this.captureHttpCheck.AutoSize = true;
            this.captureHttpCheck.Location = new System.Drawing.Point(142, 23);
            this.captureHttpCheck.Margin = new System.Windows.Forms.Padding(2);
            this.captureHttpCheck.Name = "checkBoxGetThreadEventsTriggerStacks";
            this.captureHttpCheck.Size = new System.Drawing.Size(111, 17);
            this.captureHttpCheck.TabIndex = 11;
            this.captureHttpCheck.Text = "with trigger stacks";
            this.captureHttpCheck.UseVisualStyleBackColor = true;
            // 
            // captureFileCheck
            // 
            this.captureFileCheck.AutoSize = true;
            this.captureFileCheck.Location = new System.Drawing.Point(14, 23);
            this.captureFileCheck.Margin = new System.Windows.Forms.Padding(2);
            this.captureFileCheck.Name = "checkBoxGetThreadEvents";
            this.captureFileCheck.Size = new System.Drawing.Size(110, 17);
            this.captureFileCheck.TabIndex = 0;
            this.captureFileCheck.Text = "Threading Events";
            this.captureFileCheck.UseVisualStyleBackColor = true;
            this.captureFileCheck.CheckedChanged += new System.EventHandler(this.SyncGcOptionEnabled);
            // 
            // timeoutLabel
            // 
            this.timeoutLabel.AutoSize = true;
            this.timeoutLabel.Enabled = false;
            this.timeoutLabel.Location = new System.Drawing.Point(444, 160);
            this.timeoutLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.timeoutLabel.Name = "labelUnitSockets";
            this.timeoutLabel.Size = new System.Drawing.Size(32, 13);
            this.timeoutLabel.TabIndex = 33;
            this.timeoutLabel.Text = "bytes";
            // 
            // getSocketsDataLimitNumeric
            // 
            this.getSocketsDataLimitNumeric.Enabled = false;
            this.getSocketsDataLimitNumeric.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.getSocketsDataLimitNumeric.Location = new System.Drawing.Point(378, 158);
            this.getSocketsDataLimitNumeric.Margin = new System.Windows.Forms.Padding(2);
            this.getSocketsDataLimitNumeric.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.getSocketsDataLimitNumeric.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.getSocketsDataLimitNumeric.Name = "numericUpDownGetSocketsDataLimit";
            this.getSocketsDataLimitNumeric.Size = new System.Drawing.Size(60, 20);
            this.getSocketsDataLimitNumeric.TabIndex = 29;
            this.getSocketsDataLimitNumeric.Value = new decimal(new int[] {
            4096,
            0,
            0,
            0});
            // 
            // alertOnSlowCheck
            // 
            this.alertOnSlowCheck.AutoSize = true;
            this.alertOnSlowCheck.Location = new System.Drawing.Point(260, 159);
            this.alertOnSlowCheck.Margin = new System.Windows.Forms.Padding(2);
            this.alertOnSlowCheck.Name = "checkBoxGetSocketsIncludeData";
            this.alertOnSlowCheck.Size = new System.Drawing.Size(112, 17);
            this.alertOnSlowCheck.TabIndex = 25;
            this.alertOnSlowCheck.Text = "include data, max.";
            this.alertOnSlowCheck.UseVisualStyleBackColor = true;
            this.alertOnSlowCheck.CheckedChanged += new System.EventHandler(this.SyncPrimaryNumericEnabled);
            // 
            // alertOnErrorCheck
            // 
            this.alertOnErrorCheck.AutoSize = true;
            this.alertOnErrorCheck.Location = new System.Drawing.Point(142, 182);
            this.alertOnErrorCheck.Margin = new System.Windows.Forms.Padding(2);
            this.alertOnErrorCheck.Name = "checkBoxGetRegistryInfoWithStacks";
            this.alertOnErrorCheck.Size = new System.Drawing.Size(111, 17);
            this.alertOnErrorCheck.TabIndex = 18;
            this.alertOnErrorCheck.Text = "with trigger stacks";
            this.alertOnErrorCheck.UseVisualStyleBackColor = true;
            // 
            // alertOnLeakCheck
            // 
            this.alertOnLeakCheck.AutoSize = true;
            this.alertOnLeakCheck.Location = new System.Drawing.Point(14, 182);
            this.alertOnLeakCheck.Margin = new System.Windows.Forms.Padding(2);
            this.alertOnLeakCheck.Name = "checkBoxGetRegistryInfo";
            this.alertOnLeakCheck.Size = new System.Drawing.Size(100, 17);
            this.alertOnLeakCheck.TabIndex = 7;
            this.alertOnLeakCheck.Text = "Registry Events";
            this.alertOnLeakCheck.UseVisualStyleBackColor = true;
            this.alertOnLeakCheck.CheckedChanged += new System.EventHandler(this.UpdateSecondaryNumericEnabled);
            // 
            // colorRowsCheck
            // 
            this.colorRowsCheck.AutoSize = true;
            this.colorRowsCheck.Location = new System.Drawing.Point(142, 159);
            this.colorRowsCheck.Margin = new System.Windows.Forms.Padding(2);
            this.colorRowsCheck.Name = "checkBoxGetSocketTriggerStacks";
            this.colorRowsCheck.Size = new System.Drawing.Size(111, 17);
            this.colorRowsCheck.TabIndex = 17;
            this.colorRowsCheck.Text = "with trigger stacks";
            this.colorRowsCheck.UseVisualStyleBackColor = true;
            // 
            // getSocketApisCheckBox
            // 
            this.getSocketApisCheckBox.AutoSize = true;
            this.getSocketApisCheckBox.Location = new System.Drawing.Point(14, 159);
            this.getSocketApisCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this.getSocketApisCheckBox.Name = "checkBoxGetSocketAPIs";
            this.getSocketApisCheckBox.Size = new System.Drawing.Size(102, 17);
            this.getSocketApisCheckBox.TabIndex = 6;
            this.getSocketApisCheckBox.Text = "Network Events";
            this.getSocketApisCheckBox.UseVisualStyleBackColor = true;
            this.getSocketApisCheckBox.CheckedChanged += new System.EventHandler(this.UpdateNumericStateFromCheckboxes);
            // 
            // getJitEventsTriggerStacksCheckBox
            // 
            this.getJitEventsTriggerStacksCheckBox.AutoSize = true;
            this.getJitEventsTriggerStacksCheckBox.Location = new System.Drawing.Point(142, 114);
            this.getJitEventsTriggerStacksCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this.getJitEventsTriggerStacksCheckBox.Name = "checkBoxGetJITInfoWithStacks";
            this.getJitEventsTriggerStacksCheckBox.Size = new System.Drawing.Size(111, 17);
            this.getJitEventsTriggerStacksCheckBox.TabIndex = 15;
            this.getJitEventsTriggerStacksCheckBox.Text = "with trigger stacks";
            this.getJitEventsTriggerStacksCheckBox.UseVisualStyleBackColor = true;
            // 
            // getModuleLoadApisCheckBox
            // 
            this.getModuleLoadApisCheckBox.AutoSize = true;
            this.getModuleLoadApisCheckBox.Checked = true;
            this.getModuleLoadApisCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.getModuleLoadApisCheckBox.Location = new System.Drawing.Point(14, 250);
            this.getModuleLoadApisCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this.getModuleLoadApisCheckBox.Name = "checkBoxGetModuleLoadAPIs";
            this.getModuleLoadApisCheckBox.Size = new System.Drawing.Size(127, 17);
            this.getModuleLoadApisCheckBox.TabIndex = 10;
            this.getModuleLoadApisCheckBox.Text = "Module Load Events ";
            this.getModuleLoadApisCheckBox.UseVisualStyleBackColor = true;
            this.getModuleLoadApisCheckBox.CheckedChanged += new System.EventHandler(this.SyncNativeFunctionsEnabled);
            // 
            // getModuleLoadTriggerStacksCheckBox
            // 
            this.getModuleLoadTriggerStacksCheckBox.AutoSize = true;
            this.getModuleLoadTriggerStacksCheckBox.Location = new System.Drawing.Point(142, 250);
            this.getModuleLoadTriggerStacksCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this.getModuleLoadTriggerStacksCheckBox.Name = "checkBoxGetModuleLoadTriggerStacks";
            this.getModuleLoadTriggerStacksCheckBox.Size = new System.Drawing.Size(111, 17);
            this.getModuleLoadTriggerStacksCheckBox.TabIndex = 21;
            this.getModuleLoadTriggerStacksCheckBox.Text = "with trigger stacks";
            this.getModuleLoadTriggerStacksCheckBox.UseVisualStyleBackColor = true;
            // 
            // getJitEventsCheckBox
            // 
            this.getJitEventsCheckBox.AutoSize = true;
            this.getJitEventsCheckBox.Location = new System.Drawing.Point(14, 114);
            this.getJitEventsCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this.getJitEventsCheckBox.Name = "checkBoxGetJITInfo";
            this.getJitEventsCheckBox.Size = new System.Drawing.Size(102, 17);
            this.getJitEventsCheckBox.TabIndex = 4;
            this.getJitEventsCheckBox.Text = "JIT compilations";
            this.getJitEventsCheckBox.UseVisualStyleBackColor = true;
            this.getJitEventsCheckBox.CheckedChanged += new System.EventHandler(this.SyncPerformanceSubOptionEnabled);
            // 
            // autoScrollCheck
            // 
            this.autoScrollCheck.AutoSize = true;
            this.autoScrollCheck.Location = new System.Drawing.Point(142, 68);
            this.autoScrollCheck.Margin = new System.Windows.Forms.Padding(2);
            this.autoScrollCheck.Name = "checkBoxGetNativeExceptionsWithStacks";
            this.autoScrollCheck.Size = new System.Drawing.Size(111, 17);
            this.autoScrollCheck.TabIndex = 13;
            this.autoScrollCheck.Text = "with trigger stacks";
            this.autoScrollCheck.UseVisualStyleBackColor = true;
            // 
            // compactViewCheck
            // 
            this.compactViewCheck.AutoSize = true;
            this.compactViewCheck.Location = new System.Drawing.Point(14, 68);
            this.compactViewCheck.Margin = new System.Windows.Forms.Padding(2);
            this.compactViewCheck.Name = "checkBoxGetNativeExceptions";
            this.compactViewCheck.Size = new System.Drawing.Size(112, 17);
            this.compactViewCheck.TabIndex = 2;
            this.compactViewCheck.Text = "Native Exceptions";
            this.compactViewCheck.UseVisualStyleBackColor = true;
            this.compactViewCheck.CheckedChanged += new System.EventHandler(this.SyncExceptionsSubOptionEnabled);
            // 
            // getDebugTriggerStacksCheckBox
            // 
            this.getDebugTriggerStacksCheckBox.AutoSize = true;
            this.getDebugTriggerStacksCheckBox.Location = new System.Drawing.Point(142, 205);
            this.getDebugTriggerStacksCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this.getDebugTriggerStacksCheckBox.Name = "checkBoxGetDebugTriggerStacks";
            this.getDebugTriggerStacksCheckBox.Size = new System.Drawing.Size(111, 17);
            this.getDebugTriggerStacksCheckBox.TabIndex = 19;
            this.getDebugTriggerStacksCheckBox.Text = "with trigger stacks";
            this.getDebugTriggerStacksCheckBox.UseVisualStyleBackColor = true;
            // 
            // exportCsvCheck
            // 
            this.exportCsvCheck.AutoSize = true;
            this.exportCsvCheck.Location = new System.Drawing.Point(142, 136);
            this.exportCsvCheck.Margin = new System.Windows.Forms.Padding(2);
            this.exportCsvCheck.Name = "checkBoxGetIOTriggerStacks";
            this.exportCsvCheck.Size = new System.Drawing.Size(111, 17);
            this.exportCsvCheck.TabIndex = 16;
            this.exportCsvCheck.Text = "with trigger stacks";
            this.exportCsvCheck.UseVisualStyleBackColor = true;
            // 
            // exportJsonCheck
            // 
            this.exportJsonCheck.AutoSize = true;
            this.exportJsonCheck.Location = new System.Drawing.Point(14, 205);
            this.exportJsonCheck.Margin = new System.Windows.Forms.Padding(2);
            this.exportJsonCheck.Name = "checkBoxGetDebugAPIs";
            this.exportJsonCheck.Size = new System.Drawing.Size(94, 17);
            this.exportJsonCheck.TabIndex = 8;
            this.exportJsonCheck.Text = "Debug Events";
            this.exportJsonCheck.UseVisualStyleBackColor = true;
            this.exportJsonCheck.CheckedChanged += new System.EventHandler(this.SyncMemoryOptionEnabled);
            // 
            // exportXmlCheck
            // 
            this.exportXmlCheck.AutoSize = true;
            this.exportXmlCheck.Location = new System.Drawing.Point(14, 136);
            this.exportXmlCheck.Margin = new System.Windows.Forms.Padding(2);
            this.exportXmlCheck.Name = "checkBoxGetIOAPIs";
            this.exportXmlCheck.Size = new System.Drawing.Size(78, 17);
            this.exportXmlCheck.TabIndex = 5;
            this.exportXmlCheck.Text = "I/O Events";
            this.exportXmlCheck.UseVisualStyleBackColor = true;
            this.exportXmlCheck.CheckedChanged += new System.EventHandler(this.UpdateStackOptionsEnabled);
            // 
            // displayTab
            // 
            this.displayTab.Controls.Add(this.topmostCheck);
            this.displayTab.Controls.Add(this.intervalTextBox);
            this.displayTab.Controls.Add(this.loadSymbolsOnModuleLoadCheckBox);
            this.displayTab.Controls.Add(this.autoStartCheck);
            this.displayTab.Controls.Add(this.limitsGroup);
            this.displayTab.Controls.Add(this.pathGroup);
            this.displayTab.Controls.Add(this.pathLabel);
            this.displayTab.Location = new System.Drawing.Point(4, 22);
            this.displayTab.Margin = new System.Windows.Forms.Padding(2);
            this.displayTab.Name = "tabPageConfigureSymbols";
            this.displayTab.Padding = new System.Windows.Forms.Padding(2);
            this.displayTab.Size = new System.Drawing.Size(500, 339);
            this.displayTab.TabIndex = 1;
            this.displayTab.Text = "Symbols  ";
            this.displayTab.UseVisualStyleBackColor = true;
            // 
            // topmostCheck
            // 
            this.topmostCheck.AutoSize = true;
            this.topmostCheck.Location = new System.Drawing.Point(16, 183);
            this.topmostCheck.Margin = new System.Windows.Forms.Padding(2);
            this.topmostCheck.Name = "checkBoxUseProxyServer";
            this.topmostCheck.Size = new System.Drawing.Size(111, 17);
            this.topmostCheck.TabIndex = 2;
            this.topmostCheck.Text = "Use Proxy Server:";
            this.topmostCheck.UseVisualStyleBackColor = true;
            this.topmostCheck.CheckedChanged += new System.EventHandler(this.SyncTriggerStackEnabled);
            // 
            // intervalTextBox
            // 
            this.intervalTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.intervalTextBox.Enabled = false;
            this.intervalTextBox.Location = new System.Drawing.Point(140, 181);
            this.intervalTextBox.Margin = new System.Windows.Forms.Padding(2);
            this.intervalTextBox.Name = "textBoxProxyServer";
            this.intervalTextBox.Size = new System.Drawing.Size(316, 20);
            this.intervalTextBox.TabIndex = 3;
            // 
            // loadSymbolsOnModuleLoadCheckBox
            // 
            this.loadSymbolsOnModuleLoadCheckBox.AutoSize = true;
            this.loadSymbolsOnModuleLoadCheckBox.Location = new System.Drawing.Point(16, 246);
            this.loadSymbolsOnModuleLoadCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this.loadSymbolsOnModuleLoadCheckBox.Name = "checkBoxLoadSymbolsOnModuleLoad";
            this.loadSymbolsOnModuleLoadCheckBox.Size = new System.Drawing.Size(165, 17);
            this.loadSymbolsOnModuleLoadCheckBox.TabIndex = 5;
            this.loadSymbolsOnModuleLoadCheckBox.Text = "Load symbols on module load";
            this.loadSymbolsOnModuleLoadCheckBox.UseVisualStyleBackColor = true;
            // 
            // autoStartCheck
            // 
            this.autoStartCheck.AutoSize = true;
            this.autoStartCheck.Location = new System.Drawing.Point(16, 220);
            this.autoStartCheck.Margin = new System.Windows.Forms.Padding(2);
            this.autoStartCheck.Name = "checkBoxUsePureDebugHelpDll";
            this.autoStartCheck.Size = new System.Drawing.Size(224, 17);
            this.autoStartCheck.TabIndex = 4;
            this.autoStartCheck.Text = "Use pure DbgHelp-DLL approach (slower)\r\n";
            this.autoStartCheck.UseVisualStyleBackColor = true;
            // 
            // limitsGroup
            // 
            this.limitsGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.limitsGroup.Controls.Add(this.addButton);
            this.limitsGroup.Controls.Add(this.debugHelpDllPathTextBox);
            this.limitsGroup.Controls.Add(this.limitLabel);
            this.limitsGroup.Location = new System.Drawing.Point(8, 281);
            this.limitsGroup.Margin = new System.Windows.Forms.Padding(2);
            this.limitsGroup.Name = "groupBox2";
            this.limitsGroup.Padding = new System.Windows.Forms.Padding(2);
            this.limitsGroup.Size = new System.Drawing.Size(490, 56);
            this.limitsGroup.TabIndex = 6;
            this.limitsGroup.TabStop = false;
            this.limitsGroup.Text = "DbgHelp.dll Path:";
            this.limitsGroup.Visible = false;
            // 
            // addButton
            // 
            this.addButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.addButton.Font = new System.Drawing.Font("Calibri", 6.75F);
            this.addButton.Location = new System.Drawing.Point(462, 25);
            this.addButton.Margin = new System.Windows.Forms.Padding(2);
            this.addButton.Name = "buttonBrowseDbgHelpDll";
            this.addButton.Size = new System.Drawing.Size(26, 17);
            this.addButton.TabIndex = 1;
            this.addButton.Text = "...";
            this.addButton.UseVisualStyleBackColor = true;
            this.addButton.Click += new System.EventHandler(this.BrowseForDbgHelpFile);
            // 
            // debugHelpDllPathTextBox
            // 
            this.debugHelpDllPathTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.debugHelpDllPathTextBox.Location = new System.Drawing.Point(14, 25);
            this.debugHelpDllPathTextBox.Margin = new System.Windows.Forms.Padding(2);
            this.debugHelpDllPathTextBox.Name = "textBoxDebugHelpDllPath";
            this.debugHelpDllPathTextBox.Size = new System.Drawing.Size(434, 20);
            this.debugHelpDllPathTextBox.TabIndex = 0;
            // 
            // limitLabel
            // 
            this.limitLabel.AutoSize = true;
            this.limitLabel.Location = new System.Drawing.Point(-122, 21);
            this.limitLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.limitLabel.Name = "label1";
            this.limitLabel.Size = new System.Drawing.Size(0, 13);
            this.limitLabel.TabIndex = 6;
            // 
            // pathGroup
            // 
            this.pathGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pathGroup.Controls.Add(this.nameTextBox);
            this.pathGroup.Controls.Add(this.sizeLabel);
            this.pathGroup.Controls.Add(this.resetButton);
            this.pathGroup.Controls.Add(this.nameLabel);
            this.pathGroup.Controls.Add(this.enableLoggingCheck);
            this.pathGroup.Controls.Add(this.browseButton);
            this.pathGroup.Controls.Add(this.pathTextBox);
            this.pathGroup.Location = new System.Drawing.Point(8, 34);
            this.pathGroup.Margin = new System.Windows.Forms.Padding(2);
            this.pathGroup.Name = "groupBox1";
            this.pathGroup.Padding = new System.Windows.Forms.Padding(2);
            this.pathGroup.Size = new System.Drawing.Size(490, 130);
            this.pathGroup.TabIndex = 1;
            this.pathGroup.TabStop = false;
            this.pathGroup.Text = "Symbol Path (pdb file locations):";
            // 
            // nameTextBox
            // 
            this.nameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.nameTextBox.Location = new System.Drawing.Point(16, 103);
            this.nameTextBox.Margin = new System.Windows.Forms.Padding(2);
            this.nameTextBox.Name = "textBoxSymbolCachePath";
            this.nameTextBox.Size = new System.Drawing.Size(434, 20);
            this.nameTextBox.TabIndex = 4;
            // 
            // sizeLabel
            // 
            this.sizeLabel.AutoSize = true;
            this.sizeLabel.Location = new System.Drawing.Point(12, 46);
            this.sizeLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.sizeLabel.Name = "label2";
            this.sizeLabel.Size = new System.Drawing.Size(101, 13);
            this.sizeLabel.TabIndex = 1;
            this.sizeLabel.Text = "Additional locations:";
            // 
            // resetButton
            // 
            this.resetButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.resetButton.Font = new System.Drawing.Font("Calibri", 6.75F);
            this.resetButton.Location = new System.Drawing.Point(462, 103);
            this.resetButton.Margin = new System.Windows.Forms.Padding(2);
            this.resetButton.Name = "buttonBrowseSymbolCacheDir";
            this.resetButton.Size = new System.Drawing.Size(26, 17);
            this.resetButton.TabIndex = 6;
            this.resetButton.Text = "...";
            this.resetButton.UseVisualStyleBackColor = true;
            this.resetButton.Click += new System.EventHandler(this.BrowseForSourceFolder);
            // 
            // nameLabel
            // 
            this.nameLabel.AutoSize = true;
            this.nameLabel.Location = new System.Drawing.Point(12, 88);
            this.nameLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.nameLabel.Name = "label4";
            this.nameLabel.Size = new System.Drawing.Size(78, 13);
            this.nameLabel.TabIndex = 3;
            this.nameLabel.Text = "Symbol Cache:";
            // 
            // enableLoggingCheck
            // 
            this.enableLoggingCheck.AutoSize = true;
            this.enableLoggingCheck.Checked = true;
            this.enableLoggingCheck.CheckState = System.Windows.Forms.CheckState.Checked;
            this.enableLoggingCheck.Location = new System.Drawing.Point(14, 22);
            this.enableLoggingCheck.Margin = new System.Windows.Forms.Padding(2);
            this.enableLoggingCheck.Name = "checkBoxUseMicrosoftSymbolServer";
            this.enableLoggingCheck.Size = new System.Drawing.Size(162, 17);
            this.enableLoggingCheck.TabIndex = 0;
            this.enableLoggingCheck.Text = "Use Microsoft Symbol Server";
            this.enableLoggingCheck.UseVisualStyleBackColor = true;
            // 
            // browseButton
            // 
            this.browseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.browseButton.Font = new System.Drawing.Font("Calibri", 6.75F);
            this.browseButton.Location = new System.Drawing.Point(462, 62);
            this.browseButton.Margin = new System.Windows.Forms.Padding(2);
            this.browseButton.Name = "buttonBrowseSymbolFolder";
            this.browseButton.Size = new System.Drawing.Size(26, 17);
            this.browseButton.TabIndex = 5;
            this.browseButton.Text = "...";
            this.browseButton.UseVisualStyleBackColor = true;
            this.browseButton.Click += new System.EventHandler(this.AddFolderToPathList);
            // 
            // pathTextBox
            // 
            this.pathTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pathTextBox.Location = new System.Drawing.Point(14, 62);
            this.pathTextBox.Margin = new System.Windows.Forms.Padding(2);
            this.pathTextBox.Name = "textBoxAdditionSymbolLocations";
            this.pathTextBox.Size = new System.Drawing.Size(434, 20);
            this.pathTextBox.TabIndex = 2;
            // 
            // pathLabel
            // 
            this.pathLabel.AutoSize = true;
            this.pathLabel.Location = new System.Drawing.Point(6, 11);
            this.pathLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.pathLabel.Name = "label3";
            this.pathLabel.Size = new System.Drawing.Size(431, 13);
            this.pathLabel.TabIndex = 0;
            this.pathLabel.Text = "To resolve native function names for thread stack locations, please configure the" +
    " symbols:";
            // 
            // legacyTab
            // 
            this.legacyTab.Controls.Add(this.outputGroup);
            this.legacyTab.Controls.Add(this.filtersGroup);
            this.legacyTab.Location = new System.Drawing.Point(4, 22);
            this.legacyTab.Margin = new System.Windows.Forms.Padding(2);
            this.legacyTab.Name = "tabPageInternalDiag";
            this.legacyTab.Size = new System.Drawing.Size(500, 339);
            this.legacyTab.TabIndex = 5;
            this.legacyTab.Text = "Advanced  ";
            this.legacyTab.UseVisualStyleBackColor = true;
            // 
            // outputGroup
            // 
            this.outputGroup.Controls.Add(this.hasIoAsyncSupportCheckBox);
            this.outputGroup.Controls.Add(this.hasWsaAsyncSupportCheckBox);
            this.outputGroup.Location = new System.Drawing.Point(16, 103);
            this.outputGroup.Margin = new System.Windows.Forms.Padding(2);
            this.outputGroup.Name = "groupBox7";
            this.outputGroup.Padding = new System.Windows.Forms.Padding(2);
            this.outputGroup.Size = new System.Drawing.Size(482, 79);
            this.outputGroup.TabIndex = 1;
            this.outputGroup.TabStop = false;
            this.outputGroup.Text = "Beta Features";
            // 
            // hasIoAsyncSupportCheckBox
            // 
            this.hasIoAsyncSupportCheckBox.AutoSize = true;
            this.hasIoAsyncSupportCheckBox.Location = new System.Drawing.Point(24, 49);
            this.hasIoAsyncSupportCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this.hasIoAsyncSupportCheckBox.Name = "checkBoxEnableAsyncFileIOTracking";
            this.hasIoAsyncSupportCheckBox.Size = new System.Drawing.Size(169, 17);
            this.hasIoAsyncSupportCheckBox.TabIndex = 1;
            this.hasIoAsyncSupportCheckBox.Text = "Enable Async File IO Tracking";
            this.hasIoAsyncSupportCheckBox.UseVisualStyleBackColor = true;
            // 
            // hasWsaAsyncSupportCheckBox
            // 
            this.hasWsaAsyncSupportCheckBox.AutoSize = true;
            this.hasWsaAsyncSupportCheckBox.Location = new System.Drawing.Point(24, 24);
            this.hasWsaAsyncSupportCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this.hasWsaAsyncSupportCheckBox.Name = "checkBoxEnableAsyncNetworkTracking";
            this.hasWsaAsyncSupportCheckBox.Size = new System.Drawing.Size(193, 17);
            this.hasWsaAsyncSupportCheckBox.TabIndex = 0;
            this.hasWsaAsyncSupportCheckBox.Text = "Enable Async Network IO Tracking";
            this.hasWsaAsyncSupportCheckBox.UseVisualStyleBackColor = true;
            // 
            // filtersGroup
            // 
            this.filtersGroup.Controls.Add(this.refreshButton);
            this.filtersGroup.Controls.Add(this.showNamesCheck);
            this.filtersGroup.Location = new System.Drawing.Point(16, 12);
            this.filtersGroup.Margin = new System.Windows.Forms.Padding(2);
            this.filtersGroup.Name = "groupBox6";
            this.filtersGroup.Padding = new System.Windows.Forms.Padding(2);
            this.filtersGroup.Size = new System.Drawing.Size(482, 74);
            this.filtersGroup.TabIndex = 0;
            this.filtersGroup.TabStop = false;
            this.filtersGroup.Text = "Internal Diag";
            // 
            // refreshButton
            // 
            this.refreshButton.Location = new System.Drawing.Point(24, 47);
            this.refreshButton.Margin = new System.Windows.Forms.Padding(2);
            this.refreshButton.Name = "buttonViewLogs";
            this.refreshButton.Size = new System.Drawing.Size(94, 20);
            this.refreshButton.TabIndex = 1;
            this.refreshButton.Text = "Locate Log File Folder";
            this.refreshButton.UseVisualStyleBackColor = true;
            // 
            // showNamesCheck
            // 
            this.showNamesCheck.AutoSize = true;
            this.showNamesCheck.Location = new System.Drawing.Point(24, 21);
            this.showNamesCheck.Margin = new System.Windows.Forms.Padding(2);
            this.showNamesCheck.Name = "checkBoxWriteLogFiles";
            this.showNamesCheck.Size = new System.Drawing.Size(96, 17);
            this.showNamesCheck.TabIndex = 0;
            this.showNamesCheck.Text = "Write Log Files";
            this.showNamesCheck.UseVisualStyleBackColor = true;
            // 
            // toolBar
            // 
            this.toolBar.Dock = System.Windows.Forms.DockStyle.None;
            this.toolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.startToolButton,
            this.stopToolButton});
            this.toolBar.Location = new System.Drawing.Point(6, 0);
            this.toolBar.Name = "toolStrip1";
            this.toolBar.Size = new System.Drawing.Size(58, 25);
            this.toolBar.TabIndex = 0;
            // 
            // startToolButton
            // 
            this.startToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.startToolButton.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonLoadSettings.Image")));
            this.startToolButton.ImageTransparentColor = System.Drawing.Color.White;
            this.startToolButton.Name = "toolStripButtonLoadSettings";
            this.startToolButton.Size = new System.Drawing.Size(23, 22);
            this.startToolButton.Text = "Load settings";
            this.startToolButton.Click += new System.EventHandler(this.LoadSettingsFromFile);
            // 
            // stopToolButton
            // 
            this.stopToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.stopToolButton.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSaveSettings.Image")));
            this.stopToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.stopToolButton.Name = "toolStripButtonSaveSettings";
            this.stopToolButton.Size = new System.Drawing.Size(23, 22);
            this.stopToolButton.Text = "Save settings";
            this.stopToolButton.Click += new System.EventHandler(this.SaveSettingsAs);
            // 
            // Options
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.applyButton;
            this.ClientSize = new System.Drawing.Size(508, 424);
            this.Controls.Add(this.toolStripHost);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "Options";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Options";
            ((System.ComponentModel.ISupportInitialize)(this.performanceThresholdCyclesNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.performanceInternalSnapshotRateNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bufferUpDown)).EndInit();
            this.toolStripHost.ContentPanel.ResumeLayout(false);
            this.toolStripHost.TopToolStripPanel.ResumeLayout(false);
            this.toolStripHost.TopToolStripPanel.PerformLayout();
            this.toolStripHost.ResumeLayout(false);
            this.toolStripHost.PerformLayout();
            this.mainTabs.ResumeLayout(false);
            this.generalTab.ResumeLayout(false);
            this.generalTab.PerformLayout();
            this.secondaryTabs.ResumeLayout(false);
            this.previewTab.ResumeLayout(false);
            this.previewGroup.ResumeLayout(false);
            this.previewGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.previewImage)).EndInit();
            this.aboutTab.ResumeLayout(false);
            this.licenseGroup.ResumeLayout(false);
            this.licenseGroup.PerformLayout();
            this.licenseTab.ResumeLayout(false);
            this.languageGroup.ResumeLayout(false);
            this.languageGroup.PerformLayout();
            this.performanceTab.ResumeLayout(false);
            this.innerTabs.ResumeLayout(false);
            this.advancedTab.ResumeLayout(false);
            this.advancedTab.PerformLayout();
            this.modeGroup.ResumeLayout(false);
            this.modeGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.performanceThresholdOptimizationWarningNumeric)).EndInit();
            this.advancedGroup.ResumeLayout(false);
            this.advancedGroup.PerformLayout();
            this.bufferGroup.ResumeLayout(false);
            this.bufferGroup.PerformLayout();
            this.legendTab.ResumeLayout(false);
            this.rootTabs.ResumeLayout(false);
            this.rootGeneralTab.ResumeLayout(false);
            this.rootGeneralTab.PerformLayout();
            this.miscTab.ResumeLayout(false);
            this.miscTab.PerformLayout();
            this.miscTabs.ResumeLayout(false);
            this.filterTab.ResumeLayout(false);
            this.excludeTab.ResumeLayout(false);
            this.scheduleTab.ResumeLayout(false);
            this.linesGroup.ResumeLayout(false);
            this.linesGroup.PerformLayout();
            this.scheduleGroup.ResumeLayout(false);
            this.scheduleGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.performanceGetSocketsDataLimitNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.maxRunsUpDown)).EndInit();
            this.memoryTab.ResumeLayout(false);
            this.detailTabs.ResumeLayout(false);
            this.detailGeneralTab.ResumeLayout(false);
            this.detailGeneralTab.PerformLayout();
            this.exportGroup.ResumeLayout(false);
            this.exportGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.exportRowsUpDown)).EndInit();
            this.columnsGroup.ResumeLayout(false);
            this.columnsGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.getNativeMemoryTriggerStacksLowerLimitNumeric)).EndInit();
            this.columnsTab.ResumeLayout(false);
            this.fontGroup.ResumeLayout(false);
            this.fontGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fontSizeUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoryGetIoDataLimitNumeric)).EndInit();
            this.outputTab.ResumeLayout(false);
            this.samplingGroup.ResumeLayout(false);
            this.samplingGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.getLockDurationLowerLimitNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.getRegistryDataLimitNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.getIoDataLimitNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.getSocketsDataLimitNumeric)).EndInit();
            this.displayTab.ResumeLayout(false);
            this.displayTab.PerformLayout();
            this.limitsGroup.ResumeLayout(false);
            this.limitsGroup.PerformLayout();
            this.pathGroup.ResumeLayout(false);
            this.pathGroup.PerformLayout();
            this.legacyTab.ResumeLayout(false);
            this.outputGroup.ResumeLayout(false);
            this.outputGroup.PerformLayout();
            this.filtersGroup.ResumeLayout(false);
            this.filtersGroup.PerformLayout();
            this.toolBar.ResumeLayout(false);
            this.toolBar.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.FontDialog fontPicker;
        private System.Windows.Forms.ToolTip hintTips;
        private System.Windows.Forms.Label sampleLabel;
        private System.Windows.Forms.CheckBox autoResizeCheck;
        private System.Windows.Forms.NumericUpDown performanceThresholdCyclesNumeric;
        private System.Windows.Forms.NumericUpDown performanceInternalSnapshotRateNumeric;
        private System.Windows.Forms.NumericUpDown bufferUpDown;
        private System.Windows.Forms.RadioButton alignLeftRadio;
        private System.Windows.Forms.RadioButton alignRightRadio;
        private System.Windows.Forms.CheckBox autoSaveCheck;
        private System.Windows.Forms.Button applyButton;
        private System.Windows.Forms.ToolStripContainer toolStripHost;
        private System.Windows.Forms.Button clearButton;
        private System.Windows.Forms.ToolStrip toolBar;
        private System.Windows.Forms.ToolStripButton startToolButton;
        private System.Windows.Forms.ToolStripButton stopToolButton;
        private System.Windows.Forms.TabControl mainTabs;
        private System.Windows.Forms.TabPage generalTab;
        private System.Windows.Forms.CustomTabControl secondaryTabs;
        private System.Windows.Forms.TabPage previewTab;
        private System.Windows.Forms.GroupBox previewGroup;
        private System.Windows.Forms.RadioButton sortDescRadio;
        private System.Windows.Forms.PictureBox previewImage;
        private System.Windows.Forms.LinkLabel docsLink;
        private System.Windows.Forms.RadioButton performanceInstrumentationRadioButton;
        private System.Windows.Forms.RadioButton memoryRadio;
        private System.Windows.Forms.RadioButton systemEventsRadioButton;
        private System.Windows.Forms.LinkLabel memoryLink;
        private System.Windows.Forms.LinkLabel supportLink;
        private System.Windows.Forms.TabPage aboutTab;
        private System.Windows.Forms.GroupBox licenseGroup;
        private System.Windows.Forms.Label licenseLabel;
        private System.Windows.Forms.ComboBox languageCombo;
        private System.Windows.Forms.LinkLabel privacyLink;
        private System.Windows.Forms.TabPage licenseTab;
        private System.Windows.Forms.GroupBox languageGroup;
        private System.Windows.Forms.ComboBox namespaceDisplayComboBox;
        private System.Windows.Forms.Label timeZoneLabel;
        private System.Windows.Forms.CheckBox showTreeIndentCheckBox;
        private Infralution.Controls.UniversalEditBox fontEditBox;
        private System.Windows.Forms.Label notesLabel;
        private System.Windows.Forms.Button removeButton;
        private System.Windows.Forms.TextBox filterTextBox;
        private System.Windows.Forms.Label filterLabel;
        private System.Windows.Forms.CheckBox restrictToOneCoreCheckBox;
        private System.Windows.Forms.TabPage performanceTab;
        private System.Windows.Forms.CustomTabControl innerTabs;
        private System.Windows.Forms.TabPage advancedTab;
        private System.Windows.Forms.RadioButton modeFullRadio;
        private System.Windows.Forms.GroupBox modeGroup;
        private System.Windows.Forms.NumericUpDown performanceThresholdOptimizationWarningNumeric;
        private System.Windows.Forms.Label speedLabel;
        private System.Windows.Forms.CheckBox lockSizeCheck;
        private System.Windows.Forms.CheckBox modeSafeCheck;
        private System.Windows.Forms.RadioButton modeQuickRadio;
        private System.Windows.Forms.Label advancedLabel;
        private System.Windows.Forms.GroupBox advancedGroup;
        private System.Windows.Forms.Label retentionLabel;
        private System.Windows.Forms.CheckBox compressCheck;
        private System.Windows.Forms.Label bufferLabel;
        private System.Windows.Forms.GroupBox bufferGroup;
        private System.Windows.Forms.Label alignLabel;
        private System.Windows.Forms.CheckBox flushOnExitCheck;
        private System.Windows.Forms.TabPage legendTab;
        private System.Windows.Forms.TabControl rootTabs;
        private System.Windows.Forms.TabPage rootGeneralTab;
        private System.Windows.Forms.TextBox mySimplifyTextBox;
        private System.Windows.Forms.TextBox myFocusTextBox;
        private System.Windows.Forms.RadioButton scopeAllRadio;
        private System.Windows.Forms.RadioButton performanceMyFocusTypeRadioButton;
        private System.Windows.Forms.CheckBox performanceInstrumentationMyFocusEnabledCheckBox;
        private System.Windows.Forms.TabPage miscTab;
        private System.Windows.Forms.CustomTabControl miscTabs;
        private System.Windows.Forms.TabPage filterTab;
        private Controls.InstrumentationFilter.InstrumentationFilterControl includeEntriesControl;
        private System.Windows.Forms.TabPage excludeTab;
        private Controls.InstrumentationFilter.InstrumentationFilterControl excludeEntriesControl;
        private System.Windows.Forms.CheckBox selectiveInstrumentationCheckBox;
        private System.Windows.Forms.TabPage scheduleTab;
        private System.Windows.Forms.GroupBox linesGroup;
        private System.Windows.Forms.CheckBox showLegendCheck;
        private System.Windows.Forms.GroupBox scheduleGroup;
        private System.Windows.Forms.CheckBox performanceGetGcEventsCheckBox;
        private System.Windows.Forms.CheckBox performanceGetJitEventsCheckBox;
        private System.Windows.Forms.Label startHourLabel;
        private System.Windows.Forms.NumericUpDown performanceGetSocketsDataLimitNumeric;
        private System.Windows.Forms.CheckBox performanceGetSocketsIncludeDataCheckBox;
        private System.Windows.Forms.CheckBox performanceGetSocketApisCheckBox;
        private System.Windows.Forms.Label maxRunsLabel;
        private System.Windows.Forms.NumericUpDown maxRunsUpDown;
        private System.Windows.Forms.CheckBox notifyByMailCheck;
        private System.Windows.Forms.CheckBox notifyBySoundCheck;
        private System.Windows.Forms.CheckBox notifyOnFailCheck;
        private System.Windows.Forms.TabPage memoryTab;
        private System.Windows.Forms.CustomTabControl detailTabs;
        private System.Windows.Forms.TabPage detailGeneralTab;
        private System.Windows.Forms.CheckBox getMappedImageDetailsCheckBox;
        private System.Windows.Forms.CheckBox getHeapDetailsCheckBox;
        private System.Windows.Forms.GroupBox exportGroup;
        private System.Windows.Forms.CheckBox enableDisposeTrackingCheckBox;
        private System.Windows.Forms.LinkLabel helpLink;
        private System.Windows.Forms.CheckBox exportFooterCheck;
        private System.Windows.Forms.CheckBox exportDelimCheck;
        private System.Windows.Forms.CheckBox enableMaxRootPathDepthLimitCheckBox;
        private System.Windows.Forms.NumericUpDown exportRowsUpDown;
        private System.Windows.Forms.CheckBox exportEscapeCheck;
        private System.Windows.Forms.GroupBox columnsGroup;
        private System.Windows.Forms.CheckBox getNativeMemoryTriggerStacksCheckBox;
        private System.Windows.Forms.Label widthLabel;
        private System.Windows.Forms.Label heightLabel;
        private System.Windows.Forms.NumericUpDown getNativeMemoryTriggerStacksLowerLimitNumeric;
        private System.Windows.Forms.CheckBox getManagedObjectInstancesCheckBox;
        private System.Windows.Forms.TabPage columnsTab;
        private System.Windows.Forms.GroupBox fontGroup;
        private System.Windows.Forms.CheckBox hideTitleCheck;
        private System.Windows.Forms.CheckBox boldCheck;
        private System.Windows.Forms.CheckBox italicCheck;
        private System.Windows.Forms.Label fontSizeLabel;
        private System.Windows.Forms.NumericUpDown fontSizeUpDown;
        private System.Windows.Forms.CheckBox memoryGetIoTriggerStacksCheckBox;
        private System.Windows.Forms.CheckBox memoryGetSocketsIncludeDataCheckBox;
        private System.Windows.Forms.CheckBox fontAntiAliasCheck;
        private System.Windows.Forms.Label opacityLabel;
        private System.Windows.Forms.NumericUpDown memoryGetIoDataLimitNumeric;
        private System.Windows.Forms.CheckBox memoryGetIoIncludeDataCheckBox;
        private System.Windows.Forms.CheckBox memoryGetIoApisCheckBox;
        private System.Windows.Forms.CheckBox memoryGetDebugApisCheckBox;
        private System.Windows.Forms.TabPage outputTab;
        private System.Windows.Forms.GroupBox samplingGroup;
        private System.Windows.Forms.Label intervalLabel;
        private System.Windows.Forms.NumericUpDown getLockDurationLowerLimitNumeric;
        private System.Windows.Forms.Label depthLabel;
        private System.Windows.Forms.CheckBox getLockTriggerStacksCheckBox;
        private System.Windows.Forms.CheckBox getLockApisCheckBox;
        private System.Windows.Forms.Label maxItemsLabel;
        private System.Windows.Forms.NumericUpDown getRegistryDataLimitNumeric;
        private System.Windows.Forms.CheckBox getRegistryIncludeDataCheckBox;
        private System.Windows.Forms.CheckBox getWindowTriggerStacksCheckBox;
        private System.Windows.Forms.CheckBox getWindowApisCheckBox;
        private System.Windows.Forms.Label threadLabel;
        private System.Windows.Forms.NumericUpDown getIoDataLimitNumeric;
        private System.Windows.Forms.CheckBox getIoIncludeDataCheckBox;
        private System.Windows.Forms.CheckBox getGcDetailsCheckBox;
        private System.Windows.Forms.CheckBox getGcEventsTriggerStacksCheckBox;
        private System.Windows.Forms.CheckBox captureSqlCheck;
        private System.Windows.Forms.CheckBox captureHttpCheck;
        private System.Windows.Forms.CheckBox captureFileCheck;
        private System.Windows.Forms.Label timeoutLabel;
        private System.Windows.Forms.NumericUpDown getSocketsDataLimitNumeric;
        private System.Windows.Forms.CheckBox alertOnSlowCheck;
        private System.Windows.Forms.CheckBox alertOnErrorCheck;
        private System.Windows.Forms.CheckBox alertOnLeakCheck;
        private System.Windows.Forms.CheckBox colorRowsCheck;
        private System.Windows.Forms.CheckBox getSocketApisCheckBox;
        private System.Windows.Forms.CheckBox getJitEventsTriggerStacksCheckBox;
        private System.Windows.Forms.CheckBox getModuleLoadApisCheckBox;
        private System.Windows.Forms.CheckBox getModuleLoadTriggerStacksCheckBox;
        private System.Windows.Forms.CheckBox getJitEventsCheckBox;
        private System.Windows.Forms.CheckBox autoScrollCheck;
        private System.Windows.Forms.CheckBox compactViewCheck;
        private System.Windows.Forms.CheckBox getDebugTriggerStacksCheckBox;
        private System.Windows.Forms.CheckBox exportCsvCheck;
        private System.Windows.Forms.CheckBox exportJsonCheck;
        private System.Windows.Forms.CheckBox exportXmlCheck;
        private System.Windows.Forms.TabPage displayTab;
        private System.Windows.Forms.CheckBox topmostCheck;
        private System.Windows.Forms.TextBox intervalTextBox;
        private System.Windows.Forms.CheckBox loadSymbolsOnModuleLoadCheckBox;
        private System.Windows.Forms.CheckBox autoStartCheck;
        private System.Windows.Forms.GroupBox limitsGroup;
        private System.Windows.Forms.Button addButton;
        private System.Windows.Forms.TextBox debugHelpDllPathTextBox;
        private System.Windows.Forms.Label limitLabel;
        private System.Windows.Forms.GroupBox pathGroup;
        private System.Windows.Forms.TextBox nameTextBox;
        private System.Windows.Forms.Label sizeLabel;
        private System.Windows.Forms.Label nameLabel;
        private System.Windows.Forms.CheckBox enableLoggingCheck;
        private System.Windows.Forms.Button resetButton;
        private System.Windows.Forms.Button browseButton;
        private System.Windows.Forms.TextBox pathTextBox;
        private System.Windows.Forms.Label pathLabel;
        private System.Windows.Forms.TabPage legacyTab;
        private System.Windows.Forms.GroupBox outputGroup;
        private System.Windows.Forms.CheckBox hasIoAsyncSupportCheckBox;
        private System.Windows.Forms.CheckBox hasWsaAsyncSupportCheckBox;
        private System.Windows.Forms.GroupBox filtersGroup;
        private System.Windows.Forms.Button refreshButton;
        private System.Windows.Forms.CheckBox showNamesCheck;
    }
}
