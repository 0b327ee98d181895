namespace TraceViewer
{
	public partial class SettingsForm
	{
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TabControl tabSections;
		private System.Windows.Forms.TabPage tabFunctionSummary;
		private System.Windows.Forms.TabPage tabTraceFirstOpen;
		private System.Windows.Forms.TabPage tabProfileFirstOpen;
		private System.Windows.Forms.CheckBox chkShowSummaryByThread;
		private System.Windows.Forms.GroupBox grpSummaryByThread;
		private System.Windows.Forms.CheckBox chkShowFunctionSignatures;
		private System.Windows.Forms.CheckBox chkShowNamespaces;
		private System.Windows.Forms.CheckBox chkTraceFirstOpen_GroupItems;
		private System.Windows.Forms.GroupBox grpTraceOther;
		private System.Windows.Forms.CheckBox chkTrace_AutoFSLShift;
		private System.Windows.Forms.CheckBox chkTraceFirstOpen_AllowDataSorting;
		private System.Windows.Forms.GroupBox grpTraceGeneral;
		private System.Windows.Forms.CheckBox chkTraceFirstOpen_ShowArgumentsReturnValues;
		private System.Windows.Forms.GroupBox grpProfileOther;
		private System.Windows.Forms.CheckBox chkProfile_AutoFSLShift;
		private System.Windows.Forms.CheckBox chkProfileFirstOpen_FixDataSort;
		private System.Windows.Forms.CheckBox chkProcessingCPU;
		private System.Windows.Forms.CheckBox chkDataSorting;
		private System.Windows.Forms.GroupBox grpProfileParameters;
		private System.Windows.Forms.GroupBox grpParameters;
		private System.Windows.Forms.CheckBox chkProfileFirstOpen_EnableHotspotFilter;
		private System.Windows.Forms.CheckBox chkProfileFirstOpen_ShowFilteredAncestors;
		private System.Windows.Forms.GroupBox grpGeneral;
		private System.Windows.Forms.ComboBox cboDefaultDurationUnit;
		private System.Windows.Forms.Label lblDefaultDurationUnit;
		private System.Windows.Forms.CheckBox chkMarkDirectChildrenOnSelect;
		private System.Windows.Forms.CheckBox chkApplyFiltersOnLoad;
		private System.Windows.Forms.CheckBox chkShowFullModulePath;
		private System.Windows.Forms.NumericUpDown numHotspotThreshold;
		private System.Windows.Forms.Label lblHotspotThreshold;
		private System.Windows.Forms.TabPage tabParameters;
		private System.Windows.Forms.GroupBox grpGlobal;
		private System.Windows.Forms.CheckBox chkByThread;
		private System.Windows.Forms.TabPage tabProcessing;
		private System.Windows.Forms.Label lblProccessingTSCThreshold;
		private System.Windows.Forms.NumericUpDown NumUDProccessingTSCThreshold;
		private System.Windows.Forms.TabPage tabDisplay;
		private System.Windows.Forms.GroupBox grpCallerCallee;
		private System.Windows.Forms.CheckBox checkedRecursiveCallerCallee;
		private System.Windows.Forms.CheckBox checkedCallerCallee;
		private System.Windows.Forms.NumericUpDown numThreshold;
		private System.Windows.Forms.Label lblThreshold;
		private System.Windows.Forms.CheckBox chkFilteredAncestors;
		private System.Windows.Forms.CheckBox chkHotspotFilter;
		private System.Windows.Forms.ToolTip TooltipDisplay;
		private System.Windows.Forms.GroupBox grpGraphics;
		private System.Windows.Forms.Label lblGraphicsUsage;
		private System.Windows.Forms.ComboBox cboGraphicsUsage;
		private System.Windows.Forms.TabPage tabCallGraphs;
		private System.Windows.Forms.Label lblCallHistoryThreshold;
		private System.Windows.Forms.NumericUpDown numCallHistory_Treshold;
		private System.Windows.Forms.ComboBox cboDefaultClockTime;
		private System.Windows.Forms.Label lblDefaultClockTime;
		private System.Windows.Forms.CheckBox chkTraceProcessingQPCOverhead;
		private System.Windows.Forms.NumericUpDown NumUDProcessingCPUCIV;
		private System.Windows.Forms.Label lblProcessingCPUCIV;
		private System.Windows.Forms.CheckBox chkCCHByThread;
		private System.Windows.Forms.CheckBox chkUseRichTextFormat;
		private System.Windows.Forms.CheckBox chkUseFullRowSelection;
		private System.Windows.Forms.GroupBox grpColors;
		private TraceTree ColorsVirtualTree;
		private Infralution.Controls.VirtualTree.Column ItemColumn;
		private Infralution.Controls.VirtualTree.Column ColorColumn;
		private System.Windows.Forms.NumericUpDown numUDProcessingClockThreshold;
		private System.Windows.Forms.Label lblProcessingClockThreshold;
		private System.Windows.Forms.ComboBox txtProcessingClockTimeType;
		private System.Windows.Forms.Label lblProcessionClockTimeType;
		private System.Windows.Forms.NumericUpDown numUDProcessingClockEventCalls;
		private System.Windows.Forms.Label lblProcessingClockEventCalls;
		private System.Windows.Forms.GroupBox grpRecordingFilter;
		private System.Windows.Forms.ComboBox cboInclusionExclusionType;
		private System.Windows.Forms.Label lblInclusionExclusionType;
		private System.Windows.Forms.Label lblRecordingFilterExplicitTimeTreshold;
		private System.Windows.Forms.NumericUpDown numRecordingFilterExplicitTimeTreshold;
		private System.Windows.Forms.Button btnTestRecordingFilters;
		private System.Windows.Forms.ComboBox cboRecordingFilterGenerationType;
		private System.Windows.Forms.Label lblRecordingFilterGenerationType;
		private System.Windows.Forms.Label lblRecordingFilterMax;
		private System.Windows.Forms.NumericUpDown numRecordingFilterMaxCount;
		private System.Windows.Forms.Label lblRecordingFilterTimeTreshold;
		private System.Windows.Forms.NumericUpDown numRecordingFilterTimeTreshold;
		private System.Windows.Forms.CheckBox chkDisplayRecordingFilterOptimizationHint;
		private System.Windows.Forms.Label lblHintThreshold;
		private System.Windows.Forms.NumericUpDown numDisplayRecordingFilterOptimizationHintThreashold;
		private System.ComponentModel.IContainer components = null;
		
		//Form overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
			//NOTE: The following procedure is required by the Windows Form Designer.
			//It can be modified using the Windows Form Designer.  
			//Do not modify it using the code editor.
			
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsForm));
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.tabSections = new System.Windows.Forms.TabControl();
			this.tabFunctionSummary = new System.Windows.Forms.TabPage();
			this.grpGeneral = new System.Windows.Forms.GroupBox();
			this.chkUseFullRowSelection = new System.Windows.Forms.CheckBox();
			this.chkUseRichTextFormat = new System.Windows.Forms.CheckBox();
			this.cboDefaultClockTime = new System.Windows.Forms.ComboBox();
			this.lblDefaultClockTime = new System.Windows.Forms.Label();
			this.chkShowFullModulePath = new System.Windows.Forms.CheckBox();
			this.chkShowFunctionSignatures = new System.Windows.Forms.CheckBox();
			this.chkShowNamespaces = new System.Windows.Forms.CheckBox();
			this.cboDefaultDurationUnit = new System.Windows.Forms.ComboBox();
			this.lblDefaultDurationUnit = new System.Windows.Forms.Label();
			this.chkMarkDirectChildrenOnSelect = new System.Windows.Forms.CheckBox();
			this.grpParameters = new System.Windows.Forms.GroupBox();
			this.chkApplyFiltersOnLoad = new System.Windows.Forms.CheckBox();
			this.grpSummaryByThread = new System.Windows.Forms.GroupBox();
			this.chkShowSummaryByThread = new System.Windows.Forms.CheckBox();
			this.tabProfileFirstOpen = new System.Windows.Forms.TabPage();
			this.grpGraphics = new System.Windows.Forms.GroupBox();
			this.lblGraphicsUsage = new System.Windows.Forms.Label();
			this.cboGraphicsUsage = new System.Windows.Forms.ComboBox();
			this.grpProfileParameters = new System.Windows.Forms.GroupBox();
			this.numHotspotThreshold = new System.Windows.Forms.NumericUpDown();
			this.lblHotspotThreshold = new System.Windows.Forms.Label();
			this.chkProfileFirstOpen_ShowFilteredAncestors = new System.Windows.Forms.CheckBox();
			this.chkProfileFirstOpen_EnableHotspotFilter = new System.Windows.Forms.CheckBox();
			this.grpProfileOther = new System.Windows.Forms.GroupBox();
			this.chkProfile_AutoFSLShift = new System.Windows.Forms.CheckBox();
			this.chkProfileFirstOpen_FixDataSort = new System.Windows.Forms.CheckBox();
			this.tabDisplay = new System.Windows.Forms.TabPage();
			this.grpColors = new System.Windows.Forms.GroupBox();
			this.grpCallerCallee = new System.Windows.Forms.GroupBox();
			this.checkedRecursiveCallerCallee = new System.Windows.Forms.CheckBox();
			this.checkedCallerCallee = new System.Windows.Forms.CheckBox();
			this.tabCallGraphs = new System.Windows.Forms.TabPage();
			this.chkCCHByThread = new System.Windows.Forms.CheckBox();
			this.lblCallHistoryThreshold = new System.Windows.Forms.Label();
			this.numCallHistory_Treshold = new System.Windows.Forms.NumericUpDown();
			this.tabTraceFirstOpen = new System.Windows.Forms.TabPage();
			this.grpTraceOther = new System.Windows.Forms.GroupBox();
			this.chkTrace_AutoFSLShift = new System.Windows.Forms.CheckBox();
			this.chkTraceFirstOpen_AllowDataSorting = new System.Windows.Forms.CheckBox();
			this.grpTraceGeneral = new System.Windows.Forms.GroupBox();
			this.chkTraceFirstOpen_GroupItems = new System.Windows.Forms.CheckBox();
			this.chkTraceFirstOpen_ShowArgumentsReturnValues = new System.Windows.Forms.CheckBox();
			this.tabParameters = new System.Windows.Forms.TabPage();
			this.grpGlobal = new System.Windows.Forms.GroupBox();
			this.lblHintThreshold = new System.Windows.Forms.Label();
			this.numDisplayRecordingFilterOptimizationHintThreashold = new System.Windows.Forms.NumericUpDown();
			this.grpRecordingFilter = new System.Windows.Forms.GroupBox();
			this.cboInclusionExclusionType = new System.Windows.Forms.ComboBox();
			this.lblInclusionExclusionType = new System.Windows.Forms.Label();
			this.lblRecordingFilterExplicitTimeTreshold = new System.Windows.Forms.Label();
			this.numRecordingFilterExplicitTimeTreshold = new System.Windows.Forms.NumericUpDown();
			this.btnTestRecordingFilters = new System.Windows.Forms.Button();
			this.cboRecordingFilterGenerationType = new System.Windows.Forms.ComboBox();
			this.lblRecordingFilterGenerationType = new System.Windows.Forms.Label();
			this.lblRecordingFilterMax = new System.Windows.Forms.Label();
			this.numRecordingFilterMaxCount = new System.Windows.Forms.NumericUpDown();
			this.lblRecordingFilterTimeTreshold = new System.Windows.Forms.Label();
			this.numRecordingFilterTimeTreshold = new System.Windows.Forms.NumericUpDown();
			this.chkDisplayRecordingFilterOptimizationHint = new System.Windows.Forms.CheckBox();
			this.tabProcessing = new System.Windows.Forms.TabPage();
			this.numUDProcessingClockEventCalls = new System.Windows.Forms.NumericUpDown();
			this.lblProcessingClockEventCalls = new System.Windows.Forms.Label();
			this.txtProcessingClockTimeType = new System.Windows.Forms.ComboBox();
			this.lblProcessionClockTimeType = new System.Windows.Forms.Label();
			this.numUDProcessingClockThreshold = new System.Windows.Forms.NumericUpDown();
			this.lblProcessingClockThreshold = new System.Windows.Forms.Label();
			this.chkTraceProcessingQPCOverhead = new System.Windows.Forms.CheckBox();
			this.NumUDProcessingCPUCIV = new System.Windows.Forms.NumericUpDown();
			this.lblProcessingCPUCIV = new System.Windows.Forms.Label();
			this.lblProccessingTSCThreshold = new System.Windows.Forms.Label();
			this.NumUDProccessingTSCThreshold = new System.Windows.Forms.NumericUpDown();
			this.chkProcessingCPU = new System.Windows.Forms.CheckBox();
			this.chkDataSorting = new System.Windows.Forms.CheckBox();
			this.chkByThread = new System.Windows.Forms.CheckBox();
			this.numThreshold = new System.Windows.Forms.NumericUpDown();
			this.lblThreshold = new System.Windows.Forms.Label();
			this.chkFilteredAncestors = new System.Windows.Forms.CheckBox();
			this.chkHotspotFilter = new System.Windows.Forms.CheckBox();
			this.TooltipDisplay = new System.Windows.Forms.ToolTip(this.components);
			this.ColorsVirtualTree = new TraceTree();
			this.ItemColumn = new Infralution.Controls.VirtualTree.Column();
			this.ColorColumn = new Infralution.Controls.VirtualTree.Column();
			this.tabSections.SuspendLayout();
			this.tabFunctionSummary.SuspendLayout();
			this.grpGeneral.SuspendLayout();
			this.grpParameters.SuspendLayout();
			this.grpSummaryByThread.SuspendLayout();
			this.tabProfileFirstOpen.SuspendLayout();
			this.grpGraphics.SuspendLayout();
			this.grpProfileParameters.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numHotspotThreshold)).BeginInit();
			this.grpProfileOther.SuspendLayout();
			this.tabDisplay.SuspendLayout();
			this.grpCallerCallee.SuspendLayout();
			this.tabCallGraphs.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numCallHistory_Treshold)).BeginInit();
			this.tabTraceFirstOpen.SuspendLayout();
			this.grpTraceOther.SuspendLayout();
			this.grpTraceGeneral.SuspendLayout();
			this.tabParameters.SuspendLayout();
			this.grpGlobal.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numDisplayRecordingFilterOptimizationHintThreashold)).BeginInit();
			this.grpRecordingFilter.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numRecordingFilterExplicitTimeTreshold)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numRecordingFilterMaxCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numRecordingFilterTimeTreshold)).BeginInit();
			this.tabProcessing.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numUDProcessingClockEventCalls)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numUDProcessingClockThreshold)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.NumUDProcessingCPUCIV)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.NumUDProccessingTSCThreshold)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numThreshold)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ColorsVirtualTree)).BeginInit();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.Location = new System.Drawing.Point(343, 536);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 29);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "&OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(424, 536);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 29);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// tabSections
			// 
			this.tabSections.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
						| System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.tabSections.Controls.Add(this.tabFunctionSummary);
			this.tabSections.Controls.Add(this.tabProfileFirstOpen);
			this.tabSections.Controls.Add(this.tabDisplay);
			this.tabSections.Controls.Add(this.tabCallGraphs);
			this.tabSections.Controls.Add(this.tabTraceFirstOpen);
			this.tabSections.Controls.Add(this.tabParameters);
			this.tabSections.Controls.Add(this.tabProcessing);
			this.tabSections.Location = new System.Drawing.Point(1, -1);
			this.tabSections.Name = "tabSections";
			this.tabSections.SelectedIndex = 0;
			this.tabSections.Size = new System.Drawing.Size(498, 535);
			this.tabSections.TabIndex = 3;
			// 
			// tabFunctionSummary
			// 
			this.tabFunctionSummary.Controls.Add(this.grpGeneral);
			this.tabFunctionSummary.Controls.Add(this.grpParameters);
			this.tabFunctionSummary.Controls.Add(this.grpSummaryByThread);
			this.tabFunctionSummary.Location = new System.Drawing.Point(4, 25);
			this.tabFunctionSummary.Name = "tabFunctionSummary";
			this.tabFunctionSummary.Padding = new System.Windows.Forms.Padding(3);
			this.tabFunctionSummary.Size = new System.Drawing.Size(464, 506);
			this.tabFunctionSummary.TabIndex = 0;
			this.tabFunctionSummary.Text = "Function Summary List";
			this.tabFunctionSummary.UseVisualStyleBackColor = true;
			// 
			// grpGeneral
			// 
			this.grpGeneral.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.grpGeneral.Controls.Add(this.chkUseFullRowSelection);
			this.grpGeneral.Controls.Add(this.chkUseRichTextFormat);
			this.grpGeneral.Controls.Add(this.cboDefaultClockTime);
			this.grpGeneral.Controls.Add(this.lblDefaultClockTime);
			this.grpGeneral.Controls.Add(this.chkShowFullModulePath);
			this.grpGeneral.Controls.Add(this.chkShowFunctionSignatures);
			this.grpGeneral.Controls.Add(this.chkShowNamespaces);
			this.grpGeneral.Controls.Add(this.cboDefaultDurationUnit);
			this.grpGeneral.Controls.Add(this.lblDefaultDurationUnit);
			this.grpGeneral.Controls.Add(this.chkMarkDirectChildrenOnSelect);
			this.grpGeneral.Location = new System.Drawing.Point(6, 167);
			this.grpGeneral.Name = "grpGeneral";
			this.grpGeneral.Size = new System.Drawing.Size(451, 314);
			this.grpGeneral.TabIndex = 10;
			this.grpGeneral.TabStop = false;
			this.grpGeneral.Text = "General";
			// 
			// chkUseFullRowSelection
			// 
			this.chkUseFullRowSelection.AutoSize = true;
			this.chkUseFullRowSelection.Location = new System.Drawing.Point(17, 281);
			this.chkUseFullRowSelection.Name = "chkUseFullRowSelection";
			this.chkUseFullRowSelection.Size = new System.Drawing.Size(167, 20);
			this.chkUseFullRowSelection.TabIndex = 14;
			this.chkUseFullRowSelection.Text = StringTable.ReadString(8710);
			this.chkUseFullRowSelection.UseVisualStyleBackColor = true;
			// 
			// chkUseRichTextFormat
			// 
			this.chkUseRichTextFormat.AutoSize = true;
			this.chkUseRichTextFormat.Location = new System.Drawing.Point(17, 251);
			this.chkUseRichTextFormat.Name = "chkUseRichTextFormat";
			this.chkUseRichTextFormat.Size = new System.Drawing.Size(158, 20);
			this.chkUseRichTextFormat.TabIndex = 13;
			this.chkUseRichTextFormat.Text = "Use Rich Text Format";
			this.chkUseRichTextFormat.UseVisualStyleBackColor = true;
			// 
			// cboDefaultClockTime
			// 
			this.cboDefaultClockTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboDefaultClockTime.FormattingEnabled = true;
			this.cboDefaultClockTime.Items.AddRange(new object[] {
            StringTable.ReadString(8847),
            StringTable.ReadString(8868)});
			this.cboDefaultClockTime.Location = new System.Drawing.Point(179, 37);
			this.cboDefaultClockTime.Name = "cboDefaultClockTime";
			this.cboDefaultClockTime.Size = new System.Drawing.Size(202, 24);
			this.cboDefaultClockTime.TabIndex = 12;
			// 
			// lblDefaultClockTime
			// 
			this.lblDefaultClockTime.AutoSize = true;
			this.lblDefaultClockTime.Location = new System.Drawing.Point(13, 41);
			this.lblDefaultClockTime.Name = "lblDefaultClockTime";
			this.lblDefaultClockTime.Size = new System.Drawing.Size(110, 16);
			this.lblDefaultClockTime.TabIndex = 11;
			this.lblDefaultClockTime.Text = StringTable.ReadString(8961);
			// 
			// chkShowFullModulePath
			// 
			this.chkShowFullModulePath.AutoSize = true;
			this.chkShowFullModulePath.Location = new System.Drawing.Point(17, 191);
			this.chkShowFullModulePath.Name = "chkShowFullModulePath";
			this.chkShowFullModulePath.Size = new System.Drawing.Size(171, 20);
			this.chkShowFullModulePath.TabIndex = 10;
			this.chkShowFullModulePath.Text = "Display full module path";
			this.chkShowFullModulePath.UseVisualStyleBackColor = true;
			this.chkShowFullModulePath.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.chkShowFullModulePath_HelpRequested);
			// 
			// chkShowFunctionSignatures
			// 
			this.chkShowFunctionSignatures.AutoSize = true;
			this.chkShowFunctionSignatures.Location = new System.Drawing.Point(17, 161);
			this.chkShowFunctionSignatures.Name = "chkShowFunctionSignatures";
			this.chkShowFunctionSignatures.Size = new System.Drawing.Size(182, 20);
			this.chkShowFunctionSignatures.TabIndex = 1;
			this.chkShowFunctionSignatures.Text = "Display full function signatures";
			this.chkShowFunctionSignatures.UseVisualStyleBackColor = true;
			this.chkShowFunctionSignatures.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.chkShowFunctionSignatures_HelpRequested);
			// 
			// chkShowNamespaces
			// 
			this.chkShowNamespaces.AutoSize = true;
			this.chkShowNamespaces.Location = new System.Drawing.Point(17, 131);
			this.chkShowNamespaces.Name = "chkShowNamespaces";
			this.chkShowNamespaces.Size = new System.Drawing.Size(147, 20);
			this.chkShowNamespaces.TabIndex = 0;
			this.chkShowNamespaces.Text = "Display namespaces";
			this.chkShowNamespaces.UseVisualStyleBackColor = true;
			this.chkShowNamespaces.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.chkShowNamespaces_HelpRequested);
			// 
			// cboDefaultDurationUnit
			// 
			this.cboDefaultDurationUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboDefaultDurationUnit.FormattingEnabled = true;
			this.cboDefaultDurationUnit.Location = new System.Drawing.Point(179, 80);
			this.cboDefaultDurationUnit.Name = "cboDefaultDurationUnit";
			this.cboDefaultDurationUnit.Size = new System.Drawing.Size(202, 24);
			this.cboDefaultDurationUnit.TabIndex = 9;
			// 
			// lblDefaultDurationUnit
			// 
			this.lblDefaultDurationUnit.AutoSize = true;
			this.lblDefaultDurationUnit.Location = new System.Drawing.Point(14, 83);
			this.lblDefaultDurationUnit.Name = "lblDefaultDurationUnit";
			this.lblDefaultDurationUnit.Size = new System.Drawing.Size(131, 16);
			this.lblDefaultDurationUnit.TabIndex = 8;
			this.lblDefaultDurationUnit.Text = "Default time units";
			// 
			// chkMarkDirectChildrenOnSelect
			// 
			this.chkMarkDirectChildrenOnSelect.AutoSize = true;
			this.chkMarkDirectChildrenOnSelect.Location = new System.Drawing.Point(17, 221);
			this.chkMarkDirectChildrenOnSelect.Name = "chkMarkDirectChildrenOnSelect";
			this.chkMarkDirectChildrenOnSelect.Size = new System.Drawing.Size(210, 20);
			this.chkMarkDirectChildrenOnSelect.TabIndex = 0;
			this.chkMarkDirectChildrenOnSelect.Text = "Mark direct children on select";
			this.chkMarkDirectChildrenOnSelect.UseVisualStyleBackColor = true;
			this.chkMarkDirectChildrenOnSelect.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.chkMarkDirectChildrenOnSelect_HelpRequested);
			// 
			// grpParameters
			// 
			this.grpParameters.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.grpParameters.Controls.Add(this.chkApplyFiltersOnLoad);
			this.grpParameters.Location = new System.Drawing.Point(6, 86);
			this.grpParameters.Name = "grpParameters";
			this.grpParameters.Size = new System.Drawing.Size(451, 67);
			this.grpParameters.TabIndex = 9;
			this.grpParameters.TabStop = false;
			this.grpParameters.Text = "Parameters";
			// 
			// chkApplyFiltersOnLoad
			// 
			this.chkApplyFiltersOnLoad.AutoSize = true;
			this.chkApplyFiltersOnLoad.Location = new System.Drawing.Point(16, 30);
			this.chkApplyFiltersOnLoad.Name = "chkApplyFiltersOnLoad";
			this.chkApplyFiltersOnLoad.Size = new System.Drawing.Size(157, 20);
			this.chkApplyFiltersOnLoad.TabIndex = 10;
			this.chkApplyFiltersOnLoad.Text = "Enable filters used for initial profile loading";
			this.chkApplyFiltersOnLoad.UseVisualStyleBackColor = true;
			this.chkApplyFiltersOnLoad.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.chkApplyFiltersOnLoad_HelpRequested);
			// 
			// grpSummaryByThread
			// 
			this.grpSummaryByThread.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.grpSummaryByThread.Controls.Add(this.chkShowSummaryByThread);
			this.grpSummaryByThread.Location = new System.Drawing.Point(7, 8);
			this.grpSummaryByThread.Name = "grpSummaryByThread";
			this.grpSummaryByThread.Size = new System.Drawing.Size(451, 63);
			this.grpSummaryByThread.TabIndex = 4;
			this.grpSummaryByThread.TabStop = false;
			this.grpSummaryByThread.Text = "Summary by Thread";
			// 
			// chkShowSummaryByThread
			// 
			this.chkShowSummaryByThread.AutoSize = true;
			this.chkShowSummaryByThread.Location = new System.Drawing.Point(16, 31);
			this.chkShowSummaryByThread.Name = "chkShowSummaryByThread";
			this.chkShowSummaryByThread.Size = new System.Drawing.Size(128, 20);
			this.chkShowSummaryByThread.TabIndex = 3;
			this.chkShowSummaryByThread.Text = "Display by thread ";
			this.chkShowSummaryByThread.UseMnemonic = false;
			this.chkShowSummaryByThread.UseVisualStyleBackColor = true;
			this.chkShowSummaryByThread.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.chkShowSummaryByThread_HelpRequested);
			// 
			// tabProfileFirstOpen
			// 
			this.tabProfileFirstOpen.Controls.Add(this.grpGraphics);
			this.tabProfileFirstOpen.Controls.Add(this.grpProfileParameters);
			this.tabProfileFirstOpen.Controls.Add(this.grpProfileOther);
			this.tabProfileFirstOpen.Location = new System.Drawing.Point(4, 25);
			this.tabProfileFirstOpen.Name = "tabProfileFirstOpen";
			this.tabProfileFirstOpen.Size = new System.Drawing.Size(464, 506);
			this.tabProfileFirstOpen.TabIndex = 2;
			this.tabProfileFirstOpen.Text = "Function Summary List First Open";
			this.tabProfileFirstOpen.UseVisualStyleBackColor = true;
			// 
			// grpGraphics
			// 
			this.grpGraphics.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.grpGraphics.Controls.Add(this.lblGraphicsUsage);
			this.grpGraphics.Controls.Add(this.cboGraphicsUsage);
			this.grpGraphics.Location = new System.Drawing.Point(7, 281);
			this.grpGraphics.Name = "grpGraphics";
			this.grpGraphics.Size = new System.Drawing.Size(452, 78);
			this.grpGraphics.TabIndex = 5;
			this.grpGraphics.TabStop = false;
			this.grpGraphics.Text = "Graphics List";
			// 
			// lblGraphicsUsage
			// 
			this.lblGraphicsUsage.AutoSize = true;
			this.lblGraphicsUsage.Location = new System.Drawing.Point(21, 32);
			this.lblGraphicsUsage.Name = "lblGraphicsUsage";
			this.lblGraphicsUsage.Size = new System.Drawing.Size(128, 16);
			this.lblGraphicsUsage.TabIndex = 2;
			this.lblGraphicsUsage.Text = StringTable.ReadString(9874);
			// 
			// cboGraphicsUsage
			// 
			this.cboGraphicsUsage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboGraphicsUsage.FormattingEnabled = true;
			this.cboGraphicsUsage.Items.AddRange(new object[] {
				"Use special colors",
				"Use the same color for all graphics",
				"Use the standard color for all graphic items"
				});
			this.cboGraphicsUsage.Location = new System.Drawing.Point(161, 29);
			this.cboGraphicsUsage.Name = "cboGraphicsUsage";
			this.cboGraphicsUsage.Size = new System.Drawing.Size(139, 24);
			this.cboGraphicsUsage.TabIndex = 1;
			// 
			// grpProfileParameters
			// 
			this.grpProfileParameters.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.grpProfileParameters.Controls.Add(this.numHotspotThreshold);
			this.grpProfileParameters.Controls.Add(this.lblHotspotThreshold);
			this.grpProfileParameters.Controls.Add(this.chkProfileFirstOpen_ShowFilteredAncestors);
			this.grpProfileParameters.Controls.Add(this.chkProfileFirstOpen_EnableHotspotFilter);
			this.grpProfileParameters.Location = new System.Drawing.Point(9, 21);
			this.grpProfileParameters.Name = "grpProfileParameters";
			this.grpProfileParameters.Size = new System.Drawing.Size(452, 118);
			this.grpProfileParameters.TabIndex = 5;
			this.grpProfileParameters.TabStop = false;
			this.grpProfileParameters.Text = "Parameters";
			// 
			// numHotspotThreshold
			// 
			this.numHotspotThreshold.DecimalPlaces = 2;
			this.numHotspotThreshold.Location = new System.Drawing.Point(229, 24);
			this.numHotspotThreshold.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
			this.numHotspotThreshold.Name = "numHotspotThreshold";
			this.numHotspotThreshold.Size = new System.Drawing.Size(70, 22);
			this.numHotspotThreshold.TabIndex = 11;
			this.numHotspotThreshold.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.numHotspotThreshold_HelpRequested);
			// 
			// lblHotspotThreshold
			// 
			this.lblHotspotThreshold.AutoSize = true;
			this.lblHotspotThreshold.Location = new System.Drawing.Point(21, 26);
			this.lblHotspotThreshold.Name = "lblHotspotThreshold";
			this.lblHotspotThreshold.Size = new System.Drawing.Size(195, 16);
			this.lblHotspotThreshold.TabIndex = 10;
			this.lblHotspotThreshold.Text = "Hotspot default limit (ms):";
			this.TooltipDisplay.SetToolTip(this.lblHotspotThreshold, StringTable.ReadString(10156));
			this.lblHotspotThreshold.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.lblHotspotThreshold_HelpRequested);
			// 
			// chkProfileFirstOpen_ShowFilteredAncestors
			// 
			this.chkProfileFirstOpen_ShowFilteredAncestors.AutoSize = true;
			this.chkProfileFirstOpen_ShowFilteredAncestors.Location = new System.Drawing.Point(24, 86);
			this.chkProfileFirstOpen_ShowFilteredAncestors.Name = "chkProfileFirstOpen_ShowFilteredAncestors";
			this.chkProfileFirstOpen_ShowFilteredAncestors.Size = new System.Drawing.Size(173, 20);
			this.chkProfileFirstOpen_ShowFilteredAncestors.TabIndex = 1;
			this.chkProfileFirstOpen_ShowFilteredAncestors.Text = StringTable.ReadString(10513);
			this.chkProfileFirstOpen_ShowFilteredAncestors.UseVisualStyleBackColor = true;
			this.chkProfileFirstOpen_ShowFilteredAncestors.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.chkProfileFirstOpen_ShowFilteredAncestors_HelpRequested);
			// 
			// chkProfileFirstOpen_EnableHotspotFilter
			// 
			this.chkProfileFirstOpen_EnableHotspotFilter.AutoSize = true;
			this.chkProfileFirstOpen_EnableHotspotFilter.Location = new System.Drawing.Point(24, 56);
			this.chkProfileFirstOpen_EnableHotspotFilter.Name = "chkProfileFirstOpen_EnableHotspotFilter";
			this.chkProfileFirstOpen_EnableHotspotFilter.Size = new System.Drawing.Size(159, 20);
			this.chkProfileFirstOpen_EnableHotspotFilter.TabIndex = 0;
			this.chkProfileFirstOpen_EnableHotspotFilter.Text = "Hotspot filter first";
			this.chkProfileFirstOpen_EnableHotspotFilter.UseVisualStyleBackColor = true;
			this.chkProfileFirstOpen_EnableHotspotFilter.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.chkProfileFirstOpen_EnableHotspotFilter_HelpRequested);
			// 
			// grpProfileOther
			// 
			this.grpProfileOther.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.grpProfileOther.Controls.Add(this.chkProfile_AutoFSLShift);
			this.grpProfileOther.Controls.Add(this.chkProfileFirstOpen_FixDataSort);
			this.grpProfileOther.Location = new System.Drawing.Point(9, 161);
			this.grpProfileOther.Name = "grpProfileOther";
			this.grpProfileOther.Size = new System.Drawing.Size(452, 96);
			this.grpProfileOther.TabIndex = 4;
			this.grpProfileOther.TabStop = false;
			this.grpProfileOther.Text = "Other";
			// 
			// chkProfile_AutoFSLShift
			// 
			this.chkProfile_AutoFSLShift.AutoSize = true;
			this.chkProfile_AutoFSLShift.Location = new System.Drawing.Point(24, 59);
			this.chkProfile_AutoFSLShift.Name = "chkProfile_AutoFSLShift";
			this.chkProfile_AutoFSLShift.Size = new System.Drawing.Size(158, 20);
			this.chkProfile_AutoFSLShift.TabIndex = 1;
			this.chkProfile_AutoFSLShift.Text = "Check for function specific loading - slower";
			this.chkProfile_AutoFSLShift.UseVisualStyleBackColor = true;
			this.chkProfile_AutoFSLShift.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.chkProfile_AutoFSLShift_HelpRequested);
			// 
			// chkProfileFirstOpen_FixDataSort
			// 
			this.chkProfileFirstOpen_FixDataSort.AutoSize = true;
			this.chkProfileFirstOpen_FixDataSort.Location = new System.Drawing.Point(24, 29);
			this.chkProfileFirstOpen_FixDataSort.Name = "chkProfileFirstOpen_FixDataSort";
			this.chkProfileFirstOpen_FixDataSort.Size = new System.Drawing.Size(161, 20);
			this.chkProfileFirstOpen_FixDataSort.TabIndex = 0;
			this.chkProfileFirstOpen_FixDataSort.Text = "Data grid not sortable";
			this.chkProfileFirstOpen_FixDataSort.UseVisualStyleBackColor = true;
			this.chkProfileFirstOpen_FixDataSort.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.chkProfileFirstOpen_FixDataSort_HelpRequested);
			// 
			// tabDisplay
			// 
			this.tabDisplay.Controls.Add(this.grpColors);
			this.tabDisplay.Controls.Add(this.grpCallerCallee);
			this.tabDisplay.Location = new System.Drawing.Point(4, 25);
			this.tabDisplay.Name = "tabDisplay";
			this.tabDisplay.Size = new System.Drawing.Size(490, 506);
			this.tabDisplay.TabIndex = 5;
			this.tabDisplay.Text = StringTable.ReadString(10941);
			this.tabDisplay.UseVisualStyleBackColor = true;
			// 
			// grpColors
			// 
			this.grpColors.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.grpColors.Location = new System.Drawing.Point(7, 148);
			this.grpColors.Name = "grpColors";
			this.grpColors.Size = new System.Drawing.Size(480, 321);
			this.grpColors.TabIndex = 7;
			this.grpColors.TabStop = false;
			this.grpColors.Text = StringTable.ReadString(11001);
			// 
			// grpCallerCallee
			// 
			this.grpCallerCallee.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.grpCallerCallee.Controls.Add(this.checkedRecursiveCallerCallee);
			this.grpCallerCallee.Controls.Add(this.checkedCallerCallee);
			this.grpCallerCallee.Location = new System.Drawing.Point(7, 16);
			this.grpCallerCallee.Name = "grpCallerCallee";
			this.grpCallerCallee.Size = new System.Drawing.Size(480, 101);
			this.grpCallerCallee.TabIndex = 6;
			this.grpCallerCallee.TabStop = false;
			this.grpCallerCallee.Text = StringTable.ReadString(11053);
			// 
			// checkedRecursiveCallerCallee
			// 
			this.checkedRecursiveCallerCallee.AutoSize = true;
			this.checkedRecursiveCallerCallee.Location = new System.Drawing.Point(24, 64);
			this.checkedRecursiveCallerCallee.Name = "checkedRecursiveCallerCallee";
			this.checkedRecursiveCallerCallee.Size = new System.Drawing.Size(265, 20);
			this.checkedRecursiveCallerCallee.TabIndex = 1;
			this.checkedRecursiveCallerCallee.Text = "Caller/Callee Recursive Flat";
			this.checkedRecursiveCallerCallee.UseVisualStyleBackColor = true;
			this.checkedRecursiveCallerCallee.CheckedChanged += new System.EventHandler(this.checkedRecursiveCallerCallee_CheckedChanged);
			// 
			// checkedCallerCallee
			// 
			this.checkedCallerCallee.AutoSize = true;
			this.checkedCallerCallee.Location = new System.Drawing.Point(24, 30);
			this.checkedCallerCallee.Name = "checkedCallerCallee";
			this.checkedCallerCallee.Size = new System.Drawing.Size(152, 20);
			this.checkedCallerCallee.TabIndex = 0;
			this.checkedCallerCallee.Text = "Display Caller/Callee Flat";
			this.checkedCallerCallee.UseVisualStyleBackColor = true;
			// 
			// tabCallGraphs
			// 
			this.tabCallGraphs.Controls.Add(this.chkCCHByThread);
			this.tabCallGraphs.Controls.Add(this.lblCallHistoryThreshold);
			this.tabCallGraphs.Controls.Add(this.numCallHistory_Treshold);
			this.tabCallGraphs.Location = new System.Drawing.Point(4, 25);
			this.tabCallGraphs.Name = "tabCallGraphs";
			this.tabCallGraphs.Size = new System.Drawing.Size(490, 506);
			this.tabCallGraphs.TabIndex = 6;
			this.tabCallGraphs.Text = "Call Graphs";
			this.tabCallGraphs.UseVisualStyleBackColor = true;
			// 
			// chkCCHByThread
			// 
			this.chkCCHByThread.AutoSize = true;
			this.chkCCHByThread.Location = new System.Drawing.Point(23, 69);
			this.chkCCHByThread.Name = "chkCCHByThread";
			this.chkCCHByThread.Size = new System.Drawing.Size(230, 20);
			this.chkCCHByThread.TabIndex = 14;
			this.chkCCHByThread.Text = "Call History by Thread";
			this.chkCCHByThread.UseVisualStyleBackColor = true;
			// 
			// lblCallHistoryThreshold
			// 
			this.lblCallHistoryThreshold.AutoSize = true;
			this.lblCallHistoryThreshold.Location = new System.Drawing.Point(20, 27);
			this.lblCallHistoryThreshold.Name = "lblCallHistoryThreshold";
			this.lblCallHistoryThreshold.Size = new System.Drawing.Size(177, 16);
			this.lblCallHistoryThreshold.TabIndex = 13;
			this.lblCallHistoryThreshold.Text = "Minimum graph duration";
			this.TooltipDisplay.SetToolTip(this.lblCallHistoryThreshold, StringTable.ReadString(11656));
			// 
			// numCallHistory_Treshold
			// 
			this.numCallHistory_Treshold.DecimalPlaces = 2;
			this.numCallHistory_Treshold.Location = new System.Drawing.Point(225, 25);
			this.numCallHistory_Treshold.Maximum = new decimal(new int[] {
				1215752192,
				23,
				0,
				0});
			this.numCallHistory_Treshold.Name = "numCallHistory_Treshold";
			this.numCallHistory_Treshold.Size = new System.Drawing.Size(120, 22);
			this.numCallHistory_Treshold.TabIndex = 12;
			// 
			// tabTraceFirstOpen
			// 
			this.tabTraceFirstOpen.Controls.Add(this.grpTraceOther);
			this.tabTraceFirstOpen.Controls.Add(this.grpTraceGeneral);
			this.tabTraceFirstOpen.Location = new System.Drawing.Point(4, 25);
			this.tabTraceFirstOpen.Name = "tabTraceFirstOpen";
			this.tabTraceFirstOpen.Padding = new System.Windows.Forms.Padding(3);
			this.tabTraceFirstOpen.Size = new System.Drawing.Size(490, 506);
			this.tabTraceFirstOpen.TabIndex = 1;
			this.tabTraceFirstOpen.Text = "Events List First Open";
			this.tabTraceFirstOpen.UseVisualStyleBackColor = true;
			// 
			// grpTraceOther
			// 
			this.grpTraceOther.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.grpTraceOther.Controls.Add(this.chkTrace_AutoFSLShift);
			this.grpTraceOther.Controls.Add(this.chkTraceFirstOpen_AllowDataSorting);
			this.grpTraceOther.Location = new System.Drawing.Point(8, 138);
			this.grpTraceOther.Name = "grpTraceOther";
			this.grpTraceOther.Size = new System.Drawing.Size(476, 99);
			this.grpTraceOther.TabIndex = 3;
			this.grpTraceOther.TabStop = false;
			this.grpTraceOther.Text = "Other";
			// 
			// chkTrace_AutoFSLShift
			// 
			this.chkTrace_AutoFSLShift.AutoSize = true;
			this.chkTrace_AutoFSLShift.Location = new System.Drawing.Point(24, 58);
			this.chkTrace_AutoFSLShift.Name = "chkTrace_AutoFSLShift";
			this.chkTrace_AutoFSLShift.Size = new System.Drawing.Size(158, 20);
			this.chkTrace_AutoFSLShift.TabIndex = 1;
			this.chkTrace_AutoFSLShift.Text = "Check for function specific loading - slower";
			this.chkTrace_AutoFSLShift.UseVisualStyleBackColor = true;
			this.chkTrace_AutoFSLShift.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.chkTrace_AutoFSLShift_HelpRequested);
			// 
			// chkTraceFirstOpen_AllowDataSorting
			// 
			this.chkTraceFirstOpen_AllowDataSorting.AutoSize = true;
			this.chkTraceFirstOpen_AllowDataSorting.Location = new System.Drawing.Point(24, 29);
			this.chkTraceFirstOpen_AllowDataSorting.Name = "chkTraceFirstOpen_AllowDataSorting";
			this.chkTraceFirstOpen_AllowDataSorting.Size = new System.Drawing.Size(138, 20);
			this.chkTraceFirstOpen_AllowDataSorting.TabIndex = 0;
			this.chkTraceFirstOpen_AllowDataSorting.Text = "Data sorting";
			this.chkTraceFirstOpen_AllowDataSorting.UseVisualStyleBackColor = true;
			this.chkTraceFirstOpen_AllowDataSorting.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.chkTraceFirstOpen_AllowDataSorting_HelpRequested);
			// 
			// grpTraceGeneral
			// 
			this.grpTraceGeneral.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.grpTraceGeneral.Controls.Add(this.chkTraceFirstOpen_GroupItems);
			this.grpTraceGeneral.Controls.Add(this.chkTraceFirstOpen_ShowArgumentsReturnValues);
			this.grpTraceGeneral.Location = new System.Drawing.Point(7, 21);
			this.grpTraceGeneral.Name = "grpTraceGeneral";
			this.grpTraceGeneral.Size = new System.Drawing.Size(477, 97);
			this.grpTraceGeneral.TabIndex = 2;
			this.grpTraceGeneral.TabStop = false;
			this.grpTraceGeneral.Text = "General";
			// 
			// chkTraceFirstOpen_GroupItems
			// 
			this.chkTraceFirstOpen_GroupItems.AutoSize = true;
			this.chkTraceFirstOpen_GroupItems.Location = new System.Drawing.Point(25, 29);
			this.chkTraceFirstOpen_GroupItems.Name = "chkTraceFirstOpen_GroupItems";
			this.chkTraceFirstOpen_GroupItems.Size = new System.Drawing.Size(183, 20);
			this.chkTraceFirstOpen_GroupItems.TabIndex = 0;
			this.chkTraceFirstOpen_GroupItems.Text = "Load dependent items";
			this.chkTraceFirstOpen_GroupItems.UseVisualStyleBackColor = true;
			this.chkTraceFirstOpen_GroupItems.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.chkTraceFirstOpen_GroupItems_HelpRequested);
			// 
			// chkTraceFirstOpen_ShowArgumentsReturnValues
			// 
			this.chkTraceFirstOpen_ShowArgumentsReturnValues.AutoSize = true;
			this.chkTraceFirstOpen_ShowArgumentsReturnValues.Location = new System.Drawing.Point(25, 57);
			this.chkTraceFirstOpen_ShowArgumentsReturnValues.Name = "chkTraceFirstOpen_ShowArgumentsReturnValues";
			this.chkTraceFirstOpen_ShowArgumentsReturnValues.Size = new System.Drawing.Size(270, 20);
			this.chkTraceFirstOpen_ShowArgumentsReturnValues.TabIndex = 1;
			this.chkTraceFirstOpen_ShowArgumentsReturnValues.Text = "Load function arguments/return values";
			this.chkTraceFirstOpen_ShowArgumentsReturnValues.UseVisualStyleBackColor = true;
			this.chkTraceFirstOpen_ShowArgumentsReturnValues.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.chkTraceFirstOpen_ShowArgumentsReturnValues_HelpRequested);
			// 
			// tabParameters
			// 
			this.tabParameters.Controls.Add(this.grpGlobal);
			this.tabParameters.Location = new System.Drawing.Point(4, 25);
			this.tabParameters.Name = "tabParameters";
			this.tabParameters.Padding = new System.Windows.Forms.Padding(3);
			this.tabParameters.Size = new System.Drawing.Size(490, 506);
			this.tabParameters.TabIndex = 3;
			this.tabParameters.Text = StringTable.ReadString(12413);
			this.tabParameters.UseVisualStyleBackColor = true;
			// 
			// grpGlobal
			// 
			this.grpGlobal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.grpGlobal.Controls.Add(this.lblHintThreshold);
			this.grpGlobal.Controls.Add(this.numDisplayRecordingFilterOptimizationHintThreashold);
			this.grpGlobal.Controls.Add(this.grpRecordingFilter);
			this.grpGlobal.Controls.Add(this.chkDisplayRecordingFilterOptimizationHint);
			this.grpGlobal.Location = new System.Drawing.Point(7, 18);
			this.grpGlobal.Name = "grpGlobal";
			this.grpGlobal.Size = new System.Drawing.Size(477, 352);
			this.grpGlobal.TabIndex = 0;
			this.grpGlobal.TabStop = false;
			this.grpGlobal.Text = "Global";
			// 
			// lblHintThreshold
			// 
			this.lblHintThreshold.AutoSize = true;
			this.lblHintThreshold.Location = new System.Drawing.Point(400, 312);
			this.lblHintThreshold.Name = "lblHintThreshold";
			this.lblHintThreshold.Size = new System.Drawing.Size(55, 16);
			this.lblHintThreshold.TabIndex = 24;
			this.lblHintThreshold.Text = StringTable.ReadString(12509);
			// 
			// numDisplayRecordingFilterOptimizationHintThreashold
			// 
			this.numDisplayRecordingFilterOptimizationHintThreashold.Location = new System.Drawing.Point(341, 310);
			this.numDisplayRecordingFilterOptimizationHintThreashold.Name = "numDisplayRecordingFilterOptimizationHintThreashold";
			this.numDisplayRecordingFilterOptimizationHintThreashold.Size = new System.Drawing.Size(52, 22);
			this.numDisplayRecordingFilterOptimizationHintThreashold.TabIndex = 23;
			this.numDisplayRecordingFilterOptimizationHintThreashold.Value = new decimal(new int[] {
				50,
				0,
				0,
				0});
			// 
			// grpRecordingFilter
			// 
			this.grpRecordingFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
						| System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.grpRecordingFilter.Controls.Add(this.cboInclusionExclusionType);
			this.grpRecordingFilter.Controls.Add(this.lblInclusionExclusionType);
			this.grpRecordingFilter.Controls.Add(this.lblRecordingFilterExplicitTimeTreshold);
			this.grpRecordingFilter.Controls.Add(this.numRecordingFilterExplicitTimeTreshold);
			this.grpRecordingFilter.Controls.Add(this.btnTestRecordingFilters);
			this.grpRecordingFilter.Controls.Add(this.cboRecordingFilterGenerationType);
			this.grpRecordingFilter.Controls.Add(this.lblRecordingFilterGenerationType);
			this.grpRecordingFilter.Controls.Add(this.lblRecordingFilterMax);
			this.grpRecordingFilter.Controls.Add(this.numRecordingFilterMaxCount);
			this.grpRecordingFilter.Controls.Add(this.lblRecordingFilterTimeTreshold);
			this.grpRecordingFilter.Controls.Add(this.numRecordingFilterTimeTreshold);
			this.grpRecordingFilter.Location = new System.Drawing.Point(19, 28);
			this.grpRecordingFilter.Name = "grpRecordingFilter";
			this.grpRecordingFilter.Size = new System.Drawing.Size(452, 261);
			this.grpRecordingFilter.TabIndex = 22;
			this.grpRecordingFilter.TabStop = false;
			this.grpRecordingFilter.Text = "Recording Filter";
			// 
			// cboInclusionExclusionType
			// 
			this.cboInclusionExclusionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboInclusionExclusionType.FormattingEnabled = true;
			this.cboInclusionExclusionType.Items.AddRange(new object[] {
				StringTable.ReadString(8314),
				StringTable.ReadString(8343),
				StringTable.ReadString(8037)
				});
			this.cboInclusionExclusionType.Location = new System.Drawing.Point(260, 146);
			this.cboInclusionExclusionType.Name = "cboInclusionExclusionType";
			this.cboInclusionExclusionType.Size = new System.Drawing.Size(160, 24);
			this.cboInclusionExclusionType.TabIndex = 31;
			this.TooltipDisplay.SetToolTip(this.cboInclusionExclusionType, StringTable.ReadString(12768));
			// 
			// lblInclusionExclusionType
			// 
			this.lblInclusionExclusionType.AutoSize = true;
			this.lblInclusionExclusionType.Location = new System.Drawing.Point(26, 149);
			this.lblInclusionExclusionType.Name = "lblInclusionExclusionType";
			this.lblInclusionExclusionType.Size = new System.Drawing.Size(158, 16);
			this.lblInclusionExclusionType.TabIndex = 30;
			this.lblInclusionExclusionType.Text = "Inclusion/exclusion type";
			// 
			// lblRecordingFilterExplicitTimeTreshold
			// 
			this.lblRecordingFilterExplicitTimeTreshold.AutoSize = true;
			this.lblRecordingFilterExplicitTimeTreshold.Location = new System.Drawing.Point(26, 70);
			this.lblRecordingFilterExplicitTimeTreshold.Name = "lblRecordingFilterExplicitTimeTreshold";
			this.lblRecordingFilterExplicitTimeTreshold.Size = new System.Drawing.Size(175, 16);
			this.lblRecordingFilterExplicitTimeTreshold.TabIndex = 23;
			this.lblRecordingFilterExplicitTimeTreshold.Text = StringTable.ReadString(13229);
			this.TooltipDisplay.SetToolTip(this.lblRecordingFilterExplicitTimeTreshold, "This is a scale factor used for default ratios of functions to collect (10, 20)." +
					"  If Explicit is set, the value will be a time in micro-seconds (100, 200)");
			// 
			// numRecordingFilterExplicitTimeTreshold
			// 
			this.numRecordingFilterExplicitTimeTreshold.DecimalPlaces = 2;
			this.numRecordingFilterExplicitTimeTreshold.Location = new System.Drawing.Point(260, 69);
			this.numRecordingFilterExplicitTimeTreshold.Maximum = new decimal(new int[] {
				-1,
				-1,
				-1,
				0});
			this.numRecordingFilterExplicitTimeTreshold.Name = "numRecordingFilterExplicitTimeTreshold";
			this.numRecordingFilterExplicitTimeTreshold.Size = new System.Drawing.Size(70, 22);
			this.numRecordingFilterExplicitTimeTreshold.TabIndex = 25;
			// 
			// btnTestRecordingFilters
			// 
			this.btnTestRecordingFilters.Location = new System.Drawing.Point(207, 228);
			this.btnTestRecordingFilters.Name = "btnTestRecordingFilters";
			this.btnTestRecordingFilters.Size = new System.Drawing.Size(75, 23);
			this.btnTestRecordingFilters.TabIndex = 29;
			this.btnTestRecordingFilters.Text = "Test";
			this.btnTestRecordingFilters.UseVisualStyleBackColor = true;
			this.btnTestRecordingFilters.Click += new System.EventHandler(this.btnTestRecordingFilters_Click);
			// 
			// cboRecordingFilterGenerationType
			// 
			this.cboRecordingFilterGenerationType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboRecordingFilterGenerationType.FormattingEnabled = true;
			this.cboRecordingFilterGenerationType.Items.AddRange(new object[] {
				StringTable.ReadString(8372),
				StringTable.ReadString(8401),
				StringTable.ReadString(8426),
				StringTable.ReadString(8455)
				});
			this.cboRecordingFilterGenerationType.Location = new System.Drawing.Point(260, 27);
			this.cboRecordingFilterGenerationType.Name = "cboRecordingFilterGenerationType";
			this.cboRecordingFilterGenerationType.Size = new System.Drawing.Size(160, 24);
			this.cboRecordingFilterGenerationType.TabIndex = 22;
			this.TooltipDisplay.SetToolTip(this.cboRecordingFilterGenerationType, resources.GetString(StringTable.ReadString(13746)));
			// 
			// lblRecordingFilterGenerationType
			// 
			this.lblRecordingFilterGenerationType.AutoSize = true;
			this.lblRecordingFilterGenerationType.Location = new System.Drawing.Point(26, 30);
			this.lblRecordingFilterGenerationType.Name = "lblRecordingFilterGenerationType";
			this.lblRecordingFilterGenerationType.Size = new System.Drawing.Size(111, 16);
			this.lblRecordingFilterGenerationType.TabIndex = 21;
			this.lblRecordingFilterGenerationType.Text = "Per entry parent generation";
			this.TooltipDisplay.SetToolTip(this.lblRecordingFilterGenerationType, "Determines how many direct and indirect parents of each entry of interest are sho" +
					"wn in the list");
			// 
			// lblRecordingFilterMax
			// 
			this.lblRecordingFilterMax.AutoSize = true;
			this.lblRecordingFilterMax.Location = new System.Drawing.Point(26, 109);
			this.lblRecordingFilterMax.Name = "lblRecordingFilterMax";
			this.lblRecordingFilterMax.Size = new System.Drawing.Size(181, 16);
			this.lblRecordingFilterMax.TabIndex = 27;
			this.lblRecordingFilterMax.Text = "Max number of state entries";
			// 
			// numRecordingFilterMaxCount
			// 
			this.numRecordingFilterMaxCount.Location = new System.Drawing.Point(260, 109);
			this.numRecordingFilterMaxCount.Maximum = new decimal(new int[] {
				49999,
				0,
				0,
				0});
			this.numRecordingFilterMaxCount.Name = "numRecordingFilterMaxCount";
			this.numRecordingFilterMaxCount.Size = new System.Drawing.Size(70, 22);
			this.numRecordingFilterMaxCount.TabIndex = 28;
			// 
			// lblRecordingFilterTimeTreshold
			// 
			this.lblRecordingFilterTimeTreshold.AutoSize = true;
			this.lblRecordingFilterTimeTreshold.Location = new System.Drawing.Point(26, 189);
			this.lblRecordingFilterTimeTreshold.Name = "lblRecordingFilterTimeTreshold";
			this.lblRecordingFilterTimeTreshold.Size = new System.Drawing.Size(226, 16);
			this.lblRecordingFilterTimeTreshold.TabIndex = 24;
			this.lblRecordingFilterTimeTreshold.Text = "Minimum explicit duration threshold";
			this.TooltipDisplay.SetToolTip(this.lblRecordingFilterTimeTreshold, "This is a scale factor used for default ratios of functions to collect (10, 20)." +
					"  If Explicit is set, the value will be a time in micro-seconds (100, 200)");
			this.lblRecordingFilterTimeTreshold.Visible = false;
			// 
			// numRecordingFilterTimeTreshold
			// 
			this.numRecordingFilterTimeTreshold.DecimalPlaces = 2;
			this.numRecordingFilterTimeTreshold.Location = new System.Drawing.Point(260, 187);
			this.numRecordingFilterTimeTreshold.Name = "numRecordingFilterTimeTreshold";
			this.numRecordingFilterTimeTreshold.Size = new System.Drawing.Size(70, 22);
			this.numRecordingFilterTimeTreshold.TabIndex = 26;
			this.numRecordingFilterTimeTreshold.Visible = false;
			// 
			// chkDisplayRecordingFilterOptimizationHint
			// 
			this.chkDisplayRecordingFilterOptimizationHint.AutoSize = true;
			this.chkDisplayRecordingFilterOptimizationHint.Location = new System.Drawing.Point(19, 311);
			this.chkDisplayRecordingFilterOptimizationHint.Name = "chkDisplayRecordingFilterOptimizationHint";
			this.chkDisplayRecordingFilterOptimizationHint.Size = new System.Drawing.Size(303, 20);
			this.chkDisplayRecordingFilterOptimizationHint.TabIndex = 21;
			this.chkDisplayRecordingFilterOptimizationHint.Text = "Enable hints for speed";
			this.chkDisplayRecordingFilterOptimizationHint.UseVisualStyleBackColor = true;
			// 
			// tabProcessing
			// 
			this.tabProcessing.Controls.Add(this.numUDProcessingClockEventCalls);
			this.tabProcessing.Controls.Add(this.lblProcessingClockEventCalls);
			this.tabProcessing.Controls.Add(this.txtProcessingClockTimeType);
			this.tabProcessing.Controls.Add(this.lblProcessionClockTimeType);
			this.tabProcessing.Controls.Add(this.numUDProcessingClockThreshold);
			this.tabProcessing.Controls.Add(this.lblProcessingClockThreshold);
			this.tabProcessing.Controls.Add(this.chkTraceProcessingQPCOverhead);
			this.tabProcessing.Controls.Add(this.NumUDProcessingCPUCIV);
			this.tabProcessing.Controls.Add(this.lblProcessingCPUCIV);
			this.tabProcessing.Controls.Add(this.lblProccessingTSCThreshold);
			this.tabProcessing.Controls.Add(this.NumUDProccessingTSCThreshold);
			this.tabProcessing.Location = new System.Drawing.Point(4, 25);
			this.tabProcessing.Name = "tabProcessing";
			this.tabProcessing.Padding = new System.Windows.Forms.Padding(3);
			this.tabProcessing.Size = new System.Drawing.Size(490, 506);
			this.tabProcessing.TabIndex = 4;
			this.tabProcessing.Text = "Processing";
			this.tabProcessing.UseVisualStyleBackColor = true;
			// 
			// numUDProcessingClockEventCalls
			// 
			this.numUDProcessingClockEventCalls.Increment = new decimal(new int[] {
				10,
				0,
				0,
				0});
			this.numUDProcessingClockEventCalls.Location = new System.Drawing.Point(281, 215);
			this.numUDProcessingClockEventCalls.Maximum = new decimal(new int[] {
				1215752192,
				23,
				0,
				0});
			this.numUDProcessingClockEventCalls.Name = "numUDProcessingClockEventCalls";
			this.numUDProcessingClockEventCalls.Size = new System.Drawing.Size(120, 22);
			this.numUDProcessingClockEventCalls.TabIndex = 21;
			this.numUDProcessingClockEventCalls.Visible = false;
			// 
			// lblProcessingClockEventCalls
			// 
			this.lblProcessingClockEventCalls.AutoSize = true;
			this.lblProcessingClockEventCalls.Location = new System.Drawing.Point(16, 217);
			this.lblProcessingClockEventCalls.Name = "lblProcessingClockEventCalls";
			this.lblProcessingClockEventCalls.Size = new System.Drawing.Size(231, 16);
			this.lblProcessingClockEventCalls.TabIndex = 20;
			this.lblProcessingClockEventCalls.Text = "Minimum number of calls for a function";
			this.lblProcessingClockEventCalls.Visible = false;
			// 
			// txtProcessingClockTimeType
			// 
			this.txtProcessingClockTimeType.FormattingEnabled = true;
			this.txtProcessingClockTimeType.Items.AddRange(new object[] {
				"Low overhead",
				"Middle overhead",
				"High overhead"});
			this.txtProcessingClockTimeType.Location = new System.Drawing.Point(280, 134);
			this.txtProcessingClockTimeType.Name = "txtProcessingClockTimeType";
			this.txtProcessingClockTimeType.Size = new System.Drawing.Size(168, 24);
			this.txtProcessingClockTimeType.TabIndex = 19;
			this.txtProcessingClockTimeType.Text = "High overhead";
			// 
			// lblProcessionClockTimeType
			// 
			this.lblProcessionClockTimeType.AutoSize = true;
			this.lblProcessionClockTimeType.Location = new System.Drawing.Point(16, 137);
			this.lblProcessionClockTimeType.Name = "lblProcessionClockTimeType";
			this.lblProcessionClockTimeType.Size = new System.Drawing.Size(132, 16);
			this.lblProcessionClockTimeType.TabIndex = 18;
			this.lblProcessionClockTimeType.Text = "Clock frame event type";
			// 
			// numUDProcessingClockThreshold
			// 
			this.numUDProcessingClockThreshold.Increment = new decimal(new int[] {
				10,
				0,
				0,
				0});
			this.numUDProcessingClockThreshold.Location = new System.Drawing.Point(281, 95);
			this.numUDProcessingClockThreshold.Maximum = new decimal(new int[] {
				1215752192,
				23,
				0,
				0});
			this.numUDProcessingClockThreshold.Name = "numUDProcessingClockThreshold";
			this.numUDProcessingClockThreshold.Size = new System.Drawing.Size(167, 22);
			this.numUDProcessingClockThreshold.TabIndex = 17;
			// 
			// lblProcessingClockThreshold
			// 
			this.lblProcessingClockThreshold.AutoSize = true;
			this.lblProcessingClockThreshold.Location = new System.Drawing.Point(16, 97);
			this.lblProcessingClockThreshold.Name = "lblProcessingClockThreshold";
			this.lblProcessingClockThreshold.Size = new System.Drawing.Size(240, 16);
			this.lblProcessingClockThreshold.TabIndex = 16;
			this.lblProcessingClockThreshold.Text = "Clock time noise filter threshold (ticks)";
			// 
			// chkTraceProcessingQPCOverhead
			// 
			this.chkTraceProcessingQPCOverhead.AutoSize = true;
			this.chkTraceProcessingQPCOverhead.Location = new System.Drawing.Point(19, 177);
			this.chkTraceProcessingQPCOverhead.Name = "chkTraceProcessingQPCOverhead";
			this.chkTraceProcessingQPCOverhead.Size = new System.Drawing.Size(300, 20);
			this.chkTraceProcessingQPCOverhead.TabIndex = 15;
			this.chkTraceProcessingQPCOverhead.Text = "Validate Profiler Overhead by using QueryPerformanceCounter";
			this.chkTraceProcessingQPCOverhead.UseVisualStyleBackColor = true;
			// 
			// NumUDProcessingCPUCIV
			// 
			this.NumUDProcessingCPUCIV.Increment = new decimal(new int[] {
				10,
				0,
				0,
				0});
			this.NumUDProcessingCPUCIV.Location = new System.Drawing.Point(282, 55);
			this.NumUDProcessingCPUCIV.Maximum = new decimal(new int[] {
				1215752192,
				23,
				0,
				0});
			this.NumUDProcessingCPUCIV.Name = "NumUDProcessingCPUCIV";
			this.NumUDProcessingCPUCIV.Size = new System.Drawing.Size(166, 22);
			this.NumUDProcessingCPUCIV.TabIndex = 14;
			// 
			// lblProcessingCPUCIV
			// 
			this.lblProcessingCPUCIV.AutoSize = true;
			this.lblProcessingCPUCIV.Location = new System.Drawing.Point(16, 57);
			this.lblProcessingCPUCIV.Name = "lblProcessingCPUCIV";
			this.lblProcessingCPUCIV.Size = new System.Drawing.Size(194, 16);
			this.lblProcessingCPUCIV.TabIndex = 13;
			this.lblProcessingCPUCIV.Text = ".NET framework band width";
			// 
			// lblProccessingTSCThreshold
			// 
			this.lblProccessingTSCThreshold.AutoSize = true;
			this.lblProccessingTSCThreshold.Location = new System.Drawing.Point(16, 17);
			this.lblProccessingTSCThreshold.Name = "lblProccessingTSCThreshold";
			this.lblProccessingTSCThreshold.Size = new System.Drawing.Size(180, 16);
			this.lblProccessingTSCThreshold.TabIndex = 11;
			this.lblProccessingTSCThreshold.Text = "Frame shift threshold (microseconds)";
			// 
			// NumUDProccessingTSCThreshold
			// 
			this.NumUDProccessingTSCThreshold.DecimalPlaces = 2;
			this.NumUDProccessingTSCThreshold.Location = new System.Drawing.Point(282, 13);
			this.NumUDProccessingTSCThreshold.Maximum = new decimal(new int[] {
				1215752192,
				23,
				0,
				0});
			this.NumUDProccessingTSCThreshold.Name = "NumUDProccessingTSCThreshold";
			this.NumUDProccessingTSCThreshold.Size = new System.Drawing.Size(166, 22);
			this.NumUDProccessingTSCThreshold.TabIndex = 0;
			// 
			// chkProcessingCPU
			// 
			this.chkProcessingCPU.AutoSize = true;
			this.chkProcessingCPU.Location = new System.Drawing.Point(24, 52);
			this.chkProcessingCPU.Name = "chkProcessingCPU";
			this.chkProcessingCPU.Size = new System.Drawing.Size(130, 17);
			this.chkProcessingCPU.TabIndex = 1;
			this.chkProcessingCPU.Text = "Check for function specific loading - slower";
			this.chkProcessingCPU.UseVisualStyleBackColor = true;
			// 
			// chkDataSorting
			// 
			this.chkDataSorting.AutoSize = true;
			this.chkDataSorting.Location = new System.Drawing.Point(24, 29);
			this.chkDataSorting.Name = "chkDataSorting";
			this.chkDataSorting.Size = new System.Drawing.Size(113, 17);
			this.chkDataSorting.TabIndex = 0;
			this.chkDataSorting.Text = "Data sorting";
			this.chkDataSorting.UseVisualStyleBackColor = true;
			// 
			// chkByThread
			// 
			this.chkByThread.AutoSize = true;
			this.chkByThread.Location = new System.Drawing.Point(16, 31);
			this.chkByThread.Name = "chkByThread";
			this.chkByThread.Size = new System.Drawing.Size(105, 17);
			this.chkByThread.TabIndex = 3;
			this.chkByThread.Text = "Display by thread ";
			this.chkByThread.UseMnemonic = false;
			this.chkByThread.UseVisualStyleBackColor = true;
			// 
			// numThreshold
			// 
			this.numThreshold.DecimalPlaces = 2;
			this.numThreshold.Location = new System.Drawing.Point(200, 24);
			this.numThreshold.Name = "numThreshold";
			this.numThreshold.Size = new System.Drawing.Size(70, 22);
			this.numThreshold.TabIndex = 11;
			// 
			// lblThreshold
			// 
			this.lblThreshold.AutoSize = true;
			this.lblThreshold.Location = new System.Drawing.Point(21, 26);
			this.lblThreshold.Name = "lblThreshold";
			this.lblThreshold.Size = new System.Drawing.Size(151, 13);
			this.lblThreshold.TabIndex = 10;
			this.lblThreshold.Text = StringTable.ReadString(15633);
			// 
			// chkFilteredAncestors
			// 
			this.chkFilteredAncestors.AutoSize = true;
			this.chkFilteredAncestors.Location = new System.Drawing.Point(24, 75);
			this.chkFilteredAncestors.Name = "chkFilteredAncestors";
			this.chkFilteredAncestors.Size = new System.Drawing.Size(140, 17);
			this.chkFilteredAncestors.TabIndex = 1;
			this.chkFilteredAncestors.Text = StringTable.ReadString(10513);
			this.chkFilteredAncestors.UseVisualStyleBackColor = true;
			// 
			// chkHotspotFilter
			// 
			this.chkHotspotFilter.AutoSize = true;
			this.chkHotspotFilter.Location = new System.Drawing.Point(24, 52);
			this.chkHotspotFilter.Name = "chkHotspotFilter";
			this.chkHotspotFilter.Size = new System.Drawing.Size(130, 17);
			this.chkHotspotFilter.TabIndex = 0;
			this.chkHotspotFilter.Text = "Hotspot filter first";
			this.chkHotspotFilter.UseVisualStyleBackColor = true;
			// 
			// ColorsVirtualTree
			// 
			this.ColorsVirtualTree.AllowAutoScrollMainColumn = false;
			this.ColorsVirtualTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
						| System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.ColorsVirtualTree.CustomCellDataHandler = null;
			this.ColorsVirtualTree.ColumnCustomizeFormTitle = StringTable.ReadString(15732);
			this.ColorsVirtualTree.Columns.Add(this.ItemColumn);
			this.ColorsVirtualTree.Columns.Add(this.ColorColumn);
			this.ColorsVirtualTree.ContextMenuResetToDefaultsEnabled = true;
			this.ColorsVirtualTree.HeaderStyleBackup = null;
			this.ColorsVirtualTree.EnableIndentIndication = true;
			this.ColorsVirtualTree.ExpandOnDoubleClick = false;
			this.ColorsVirtualTree.HighlightText = null;
			this.ColorsVirtualTree.IsHighlightingActive = true;
			this.ColorsVirtualTree.KeepSelection = true;
			this.ColorsVirtualTree.Location = new System.Drawing.Point(0, 0);
			this.ColorsVirtualTree.MainColumnOffset = 0;
			this.ColorsVirtualTree.Name = "ColorsVirtualTree";
			this.ColorsVirtualTree.RowEvenStyleBackup = null;
			this.ColorsVirtualTree.RowOddStyleBackup = null;
			this.ColorsVirtualTree.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
			this.ColorsVirtualTree.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.ColorsVirtualTree.RowStyle.BackColor = System.Drawing.Color.White;
			this.ColorsVirtualTree.ShowHeaderContextMenu = false;
			this.ColorsVirtualTree.StyleTemplate = (Infralution.Controls.VirtualTree.StyleTemplate)3;
			this.ColorsVirtualTree.TabIndex = 0;
			this.ColorsVirtualTree.UseAlternatingRowStyle = false;
			this.ColorsVirtualTree.UseHierachicSelection = false;
			// 
			// ItemColumn
			// 
			this.ItemColumn.Caption = "Item";
			this.ItemColumn.Name = "ItemColumn";
			// 
			// ColorColumn
			// 
			this.ColorColumn.Caption = "Color";
			this.ColorColumn.Name = "ColorColumn";
			this.ColorColumn.Sortable = false;
			// 
			// SettingsForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(511, 570);
			this.Controls.Add(this.tabSections);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SettingsForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Options";
			this.tabSections.ResumeLayout(false);
			this.tabFunctionSummary.ResumeLayout(false);
			this.grpGeneral.ResumeLayout(false);
			this.grpGeneral.PerformLayout();
			this.grpParameters.ResumeLayout(false);
			this.grpParameters.PerformLayout();
			this.grpSummaryByThread.ResumeLayout(false);
			this.grpSummaryByThread.PerformLayout();
			this.tabProfileFirstOpen.ResumeLayout(false);
			this.grpGraphics.ResumeLayout(false);
			this.grpGraphics.PerformLayout();
			this.grpProfileParameters.ResumeLayout(false);
			this.grpProfileParameters.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numHotspotThreshold)).EndInit();
			this.grpProfileOther.ResumeLayout(false);
			this.grpProfileOther.PerformLayout();
			this.tabDisplay.ResumeLayout(false);
			this.grpCallerCallee.ResumeLayout(false);
			this.grpCallerCallee.PerformLayout();
			this.tabCallGraphs.ResumeLayout(false);
			this.tabCallGraphs.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numCallHistory_Treshold)).EndInit();
			this.tabTraceFirstOpen.ResumeLayout(false);
			this.grpTraceOther.ResumeLayout(false);
			this.grpTraceOther.PerformLayout();
			this.grpTraceGeneral.ResumeLayout(false);
			this.grpTraceGeneral.PerformLayout();
			this.tabParameters.ResumeLayout(false);
			this.grpGlobal.ResumeLayout(false);
			this.grpGlobal.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numDisplayRecordingFilterOptimizationHintThreashold)).EndInit();
			this.grpRecordingFilter.ResumeLayout(false);
			this.grpRecordingFilter.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numRecordingFilterExplicitTimeTreshold)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numRecordingFilterMaxCount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numRecordingFilterTimeTreshold)).EndInit();
			this.tabProcessing.ResumeLayout(false);
			this.tabProcessing.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numUDProcessingClockEventCalls)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numUDProcessingClockThreshold)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.NumUDProcessingCPUCIV)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.NumUDProccessingTSCThreshold)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numThreshold)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ColorsVirtualTree)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
