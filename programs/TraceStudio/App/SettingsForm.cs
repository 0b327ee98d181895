/*
 * Settings dialog that loads the tracer's stored configuration into its controls, lets the user
 * edit it, and writes everything back only when OK is pressed. SettingsForm_Load copies each value
 * from SpeedTraceConfiguration and from registry flags into the controls. The browse and picker
 * buttons change only the text boxes, so nothing is stored until OkButton_Click runs. That method
 * normalizes the folders, converts megabytes to bytes, writes the flags, and closes with
 * DialogResult.OK. Cancel closes without writing anything, and callers can read ProjectDirChanged
 * afterwards to learn whether the project folder was replaced.
 */
namespace App
{
    using Pelreza.SpeedTrace.Migration;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    public class SettingsForm : Form
    {
        /// <summary>
        /// Its DialogResult is Cancel and it is the form's CancelButton, so it or Escape closes the
        /// dialog without storing anything.
        /// </summary>
        private Button cancelButton;
        private Button okButton;
        private TabControl mainTabControl;
        private TabPage foldersTab;
        private NumericUpDown freeSpaceLimitUpDown;
        private Label serviceLabel;
        private Button browseOutputButton;
        private Label alertThresholdLabel;
        private TextBox outputDirTextBox;
        private Button browseProjectButton;
        private Label generalLabel;
        private TextBox projectDirTextBox;
        private Button browseDataRootButton;
        private Label dataRootLabel;
        private TextBox dataRootTextBox;
        private TabPage connectionTab;
        private CheckBox categoryCheckBox;
        private CheckBox headerLineCheckBox;
        private TabPage routeAuthTab;
        private CheckBox localTimeCheckBox;
        private TextBox traceFileFormatTextBox;
        private Label filterLabel;
        private GroupBox thresholdGroupBox;
        private IContainer components;
        private GroupBox traceFileGroupBox;
        private GroupBox machineGroupBox;
        private Button pickFormatButton;
        private GroupBox analyzerGroupBox;
        private CheckBox runtimeServerCheckBox;
        private Label freeSpaceValueLabel;
        private Label freeSpaceLabel;
        private CheckBox longDateCheckBox;
        private CheckBox threadIdCheckBox;
        private TabPage customTab;
        private Button browseAnalyzerButton;
        private TextBox analyzerPathTextBox;
        private Label colorLabel;
        private Label hintLabel;
        /// <summary>
        /// Set to true by OkButton_Click when the project folder text differs from the stored
        /// value. It is never reset to false here, so callers should read it after the dialog
        /// closes.
        /// </summary>
        public bool ProjectDirChanged;

        public SettingsForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Passes straight through to SpeedTraceConfiguration.DataRoot, with no normalization or
        /// caching.
        /// </summary>
        private static string DataRootSetting
        {
            get
            {
                return SpeedTraceConfiguration.DataRoot;
            }
            set
            {
                SpeedTraceConfiguration.DataRoot = value;
            }
        }

        private static string ProjectDirSetting
        {
            get
            {
                return SpeedTraceConfiguration.ProjectDir;
            }
            set
            {
                SpeedTraceConfiguration.ProjectDir = value;
            }
        }

        private static string OutputDirSetting
        {
            get
            {
                return SpeedTraceConfiguration.OutputDir;
            }
            set
            {
                SpeedTraceConfiguration.OutputDir = value;
            }
        }

        private static string TraceFileFormatSetting
        {
            get
            {
                return SpeedTraceConfiguration.TraceFileFormat;
            }
            set
            {
                SpeedTraceConfiguration.TraceFileFormat = value;
            }
        }

        /// <summary>
        /// Reads through StoredFlagOne and writes the registry value "TraceFileHeader", so a
        /// missing value reads as false.
        /// </summary>
        private bool IncludeHeaderLine
        {
            get
            {
                return StoredFlagOne;
            }
            set
            {
                SpeedTraceConfiguration.SetRegistryObject("TraceFileHeader", value);
            }
        }

        private bool IncludeThreadId
        {
            get
            {
                return StoredFlagTwo;
            }
            set
            {
                SpeedTraceConfiguration.SetRegistryObject("TraceFileHeaderThreadId", value);
            }
        }

        /// <summary>
        /// Public and static so other code can read the stored flag without creating the form. A
        /// missing registry value gives false, and any other value goes through Convert.ToBoolean.
        /// </summary>
        public static bool StoredFlagOne
        {
            get
            {
                object registryObject = SpeedTraceConfiguration.GetRegistryObject("TraceFileHeader");
                if (registryObject == null)
                {
                    return false;
                }
                return Convert.ToBoolean(registryObject);
            }
        }

        /// <summary>
        /// Same pattern as StoredFlagOne for "TraceFileHeaderThreadId", defaulting to false when
        /// the value is absent.
        /// </summary>
        public static bool StoredFlagTwo
        {
            get
            {
                object registryObject = SpeedTraceConfiguration.GetRegistryObject("TraceFileHeaderThreadId");
                if (registryObject == null)
                {
                    return false;
                }
                return Convert.ToBoolean(registryObject);
            }
        }

        private bool IncludeCategory
        {
            get
            {
                return StoredFlagThree;
            }
            set
            {
                SpeedTraceConfiguration.SetRegistryObject("TraceFileHeaderCategory", value);
            }
        }

        /// <summary>
        /// Unlike the header and thread ID flags, this one defaults to true when
        /// "TraceFileHeaderUserInformation" has never been written. It reads the registry directly
        /// rather than through StoredFlagFour, which returns the same value.
        /// </summary>
        private bool IncludeUserInformation
        {
            get
            {
                object registryObject = SpeedTraceConfiguration.GetRegistryObject("TraceFileHeaderUserInformation");
                if (registryObject == null)
                {
                    return true;
                }
                return Convert.ToBoolean(registryObject);
            }
            set
            {
                SpeedTraceConfiguration.SetRegistryObject("TraceFileHeaderUserInformation", value);
            }
        }

        /// <summary>
        /// Reads "TraceFileHeaderLevel", defaulting to true when absent. IncludeLevel uses it, and
        /// the form binds it to localTimeCheckBox.
        /// </summary>
        public static bool StoredFlagFive
        {
            get
            {
                object registryObject = SpeedTraceConfiguration.GetRegistryObject("TraceFileHeaderLevel");
                if (registryObject == null)
                {
                    return true;
                }
                return Convert.ToBoolean(registryObject);
            }
        }

        private bool IncludeLevel
        {
            get
            {
                return StoredFlagFive;
            }
            set
            {
                SpeedTraceConfiguration.SetRegistryObject("TraceFileHeaderLevel", value);
            }
        }

        /// <summary>
        /// Reads "TraceFileHeaderCategory", defaulting to true when absent, so the category
        /// checkbox starts checked on a fresh install.
        /// </summary>
        public static bool StoredFlagThree
        {
            get
            {
                object registryObject = SpeedTraceConfiguration.GetRegistryObject("TraceFileHeaderCategory");
                if (registryObject == null)
                {
                    return true;
                }
                return Convert.ToBoolean(registryObject);
            }
        }

        public static bool StoredFlagFour
        {
            get
            {
                object registryObject = SpeedTraceConfiguration.GetRegistryObject("TraceFileHeaderUserInformation");
                if (registryObject == null)
                {
                    return true;
                }
                return Convert.ToBoolean(registryObject);
            }
        }

        /// <summary>
        /// Copies stored values into the controls. longDateCheckBox is bound to the
        /// user-information flag and localTimeCheckBox to the level flag, and OkButton_Click writes
        /// them back with the same pairing.
        /// </summary>
        private void SettingsForm_Load(object sender, EventArgs e)
        {
            this.dataRootTextBox.Text = SpeedTraceConfiguration.DataRoot;
            this.projectDirTextBox.Text = SpeedTraceConfiguration.ProjectDir;
            this.outputDirTextBox.Text = SpeedTraceConfiguration.OutputDir;
            this.traceFileFormatTextBox.Text = SpeedTraceConfiguration.TraceFileFormat;
            this.analyzerPathTextBox.Text = SpeedTraceConfiguration.RTAPath;
            // The stored limit is in bytes and the control shows megabytes. For example, 524288000
            // / 1024 / 1024 = 500. Integer division drops any remainder, and a result outside the
            // control's Minimum–Maximum range makes the assignment throw.
            this.freeSpaceLimitUpDown.Value = (decimal)((SpeedTraceConfiguration.StorageDriveFreeSpaceLimit / 0x400L) / 0x400L);
            this.headerLineCheckBox.Checked = this.IncludeHeaderLine;
            this.threadIdCheckBox.Checked = this.IncludeThreadId;
            this.categoryCheckBox.Checked = this.IncludeCategory;
            this.longDateCheckBox.Checked = this.IncludeUserInformation;
            this.localTimeCheckBox.Checked = this.IncludeLevel;
            this.runtimeServerCheckBox.Checked = SpeedTraceConfiguration.TraceAnalyzerType == ANALYZER_TYPE.RTA;
            this.runtimeServerCheckBox.Visible = true;
            this.analyzerGroupBox.Visible = true;
            // Setting the limit above already raises ValueChanged and refreshes the label. This
            // call also covers the case where the value did not change.
            this.UpdateFreeSpace(null, null);
        }

        /// <summary>
        /// Opens the dialog at the text box path, or at the stored DataRoot if the box is empty.
        /// Any exception, for example from an invalid path, is swallowed and leaves the box
        /// unchanged.
        /// </summary>
        private void BrowseDataRoot_Click(object sender, EventArgs e)
        {
            try
            {
                FolderBrowserDialog dialog = new FolderBrowserDialog();
                dialog.RootFolder = Environment.SpecialFolder.MyComputer;
                if ((this.dataRootTextBox.Text != null) && (this.dataRootTextBox.Text.Length != 0))
                {
                    dialog.SelectedPath = this.dataRootTextBox.Text;
                }
                else
                {
                    dialog.SelectedPath = SpeedTraceConfiguration.DataRoot;
                }
                dialog.ShowNewFolderButton = true;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    this.dataRootTextBox.Text = dialog.SelectedPath;
                }
            }
            catch (Exception)
            {
            }
        }

        private void BrowseProjectDir_Click(object sender, EventArgs e)
        {
            try
            {
                FolderBrowserDialog dialog = new FolderBrowserDialog();
                dialog.RootFolder = Environment.SpecialFolder.MyComputer;
                if ((this.projectDirTextBox.Text != null) && (this.projectDirTextBox.Text.Length != 0))
                {
                    dialog.SelectedPath = this.projectDirTextBox.Text;
                }
                else
                {
                    dialog.SelectedPath = SpeedTraceConfiguration.ProjectDir;
                }
                dialog.ShowNewFolderButton = true;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    this.projectDirTextBox.Text = dialog.SelectedPath;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Works like the other folder browsers, but after a choice it also recomputes the free
        /// space, because that figure depends on the drive of the output folder.
        /// </summary>
        private void BrowseOutputDir_Click(object sender, EventArgs e)
        {
            try
            {
                FolderBrowserDialog dialog = new FolderBrowserDialog();
                dialog.RootFolder = Environment.SpecialFolder.MyComputer;
                if ((this.outputDirTextBox.Text != null) && (this.outputDirTextBox.Text.Length != 0))
                {
                    dialog.SelectedPath = this.outputDirTextBox.Text;
                }
                else
                {
                    dialog.SelectedPath = SpeedTraceConfiguration.OutputDir;
                }
                dialog.ShowNewFolderButton = true;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    this.outputDirTextBox.Text = dialog.SelectedPath;
                    this.UpdateFreeSpace(null, null);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes every control back to the configuration in one pass. Each folder gets a trailing
        /// backslash if it lacks one, so "C:\Data" is stored as "C:\Data\" and an empty box is
        /// stored as "\".
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            SpeedTraceConfiguration.DataRoot = this.dataRootTextBox.Text;
            if (!SpeedTraceConfiguration.DataRoot.EndsWith(@"\"))
            {
                SpeedTraceConfiguration.DataRoot = SpeedTraceConfiguration.DataRoot + @"\";
            }
            // Compares the raw text box text with the stored value before the backslash is
            // appended to the new value.
            if (SpeedTraceConfiguration.ProjectDir != this.projectDirTextBox.Text)
            {
                this.ProjectDirChanged = true;
            }
            SpeedTraceConfiguration.ProjectDir = this.projectDirTextBox.Text;
            if (!SpeedTraceConfiguration.ProjectDir.EndsWith(@"\"))
            {
                SpeedTraceConfiguration.ProjectDir = SpeedTraceConfiguration.ProjectDir + @"\";
            }
            SpeedTraceConfiguration.OutputDir = this.outputDirTextBox.Text;
            if (!SpeedTraceConfiguration.OutputDir.EndsWith(@"\"))
            {
                SpeedTraceConfiguration.OutputDir = SpeedTraceConfiguration.OutputDir + @"\";
            }
            SpeedTraceConfiguration.TraceFileFormat = this.traceFileFormatTextBox.Text;
            this.IncludeHeaderLine = this.headerLineCheckBox.Checked;
            this.IncludeThreadId = this.threadIdCheckBox.Checked;
            this.IncludeCategory = this.categoryCheckBox.Checked;
            this.IncludeLevel = this.localTimeCheckBox.Checked;
            this.IncludeUserInformation = this.longDateCheckBox.Checked;
            // Converts megabytes back to bytes: 500 × 1024 × 1024 = 524288000.
            SpeedTraceConfiguration.StorageDriveFreeSpaceLimit = Convert.ToInt64((decimal)(this.freeSpaceLimitUpDown.Value * 1024M * 1024M));
            // A checked box selects RTA, and an unchecked box selects SERVER. Load uses the same
            // mapping in reverse.
            SpeedTraceConfiguration.TraceAnalyzerType = this.runtimeServerCheckBox.Checked ? ANALYZER_TYPE.RTA : ANALYZER_TYPE.SERVER;
            SpeedTraceConfiguration.RTAPath = this.analyzerPathTextBox.Text;
            base.DialogResult = DialogResult.OK;
            base.Close();
        }

        /// <summary>
        /// Attached to the checkbox's CheckedChanged event but does nothing, so checkbox state is
        /// read only when OK is pressed.
        /// </summary>
        private void HeaderLineCheckBox_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void CategoryCheckBox_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Passes the current format text to ItemPickerForm and copies it back only on OK. Any
        /// other result leaves the text box as it was.
        /// </summary>
        private void PickFormatButton_Click(object sender, EventArgs e)
        {
            ItemPickerForm picker = new ItemPickerForm();
            picker.EnteredText = this.traceFileFormatTextBox.Text;
            DialogResult result = picker.ShowDialog();
            if (result == DialogResult.OK)
            {
                this.traceFileFormatTextBox.Text = picker.EnteredText;
            }
        }

        private void FreeSpaceValueLabel_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Shown value = free megabytes on the output folder's drive minus the limit in megabytes.
        /// For example, 10240 MB free with a 500 MB limit shows "9,740". It goes negative when free
        /// space is below the limit. On any exception the label keeps its previous text, which is
        /// "xxx" until the first success.
        /// </summary>
        private void UpdateFreeSpace(object sender, EventArgs e)
        {
            try
            {
                decimal freeMegabytes = (DiskspaceChecker.GetFreeDiskSpace(this.outputDirTextBox.Text) / 1024M) / 1024M;
                double spaceAboveLimit = ((double)freeMegabytes) - ((double)this.freeSpaceLimitUpDown.Value);
                this.freeSpaceValueLabel.Text = spaceAboveLimit.ToString("n0");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Keeps the label current as the limit changes. Load also triggers it when it assigns the
        /// stored limit.
        /// </summary>
        private void FreeSpaceLimit_ValueChanged(object sender, EventArgs e)
        {
            this.UpdateFreeSpace(null, null);
        }

        private void ThreadIdCheckBox_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The start folder comes from the stored RTAPath, not from the text box. It is used only
        /// when that file exists, and otherwise the dialog opens at its own default location.
        /// </summary>
        private void BrowseAnalyzerButton_Click(object sender, EventArgs e)
        {
            string initialDirectory = string.Empty;
            if (!string.IsNullOrEmpty(SpeedTraceConfiguration.RTAPath) && File.Exists(SpeedTraceConfiguration.RTAPath))
            {
                initialDirectory = Path.GetDirectoryName(SpeedTraceConfiguration.RTAPath);
            }
            OpenFileDialog dialog = new OpenFileDialog
            {
                Filter = "exe files (*.exe)|*.exe",
                FileName = "",
                CheckPathExists = true,
                CheckFileExists = true,
                Multiselect = false,
                InitialDirectory = initialDirectory
            };
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                this.analyzerPathTextBox.Text = dialog.FileName;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls and wires their events. Load, OK, the browse buttons,
        /// the limit's ValueChanged, and the output box's Validated event all connect here. The OK
        /// button has no DialogResult of its own, so the form closes with OK only through
        /// OkButton_Click.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(SettingsForm));
            this.cancelButton = new Button();
            this.okButton = new Button();
            this.mainTabControl = new TabControl();
            this.connectionTab = new TabPage();
            this.thresholdGroupBox = new GroupBox();
            this.threadIdCheckBox = new CheckBox();
            this.longDateCheckBox = new CheckBox();
            this.headerLineCheckBox = new CheckBox();
            this.categoryCheckBox = new CheckBox();
            this.foldersTab = new TabPage();
            this.freeSpaceValueLabel = new Label();
            this.freeSpaceLabel = new Label();
            this.freeSpaceLimitUpDown = new NumericUpDown();
            this.serviceLabel = new Label();
            this.browseOutputButton = new Button();
            this.alertThresholdLabel = new Label();
            this.outputDirTextBox = new TextBox();
            this.browseProjectButton = new Button();
            this.generalLabel = new Label();
            this.projectDirTextBox = new TextBox();
            this.browseDataRootButton = new Button();
            this.dataRootLabel = new Label();
            this.dataRootTextBox = new TextBox();
            this.customTab = new TabPage();
            this.hintLabel = new Label();
            this.browseAnalyzerButton = new Button();
            this.analyzerPathTextBox = new TextBox();
            this.colorLabel = new Label();
            this.routeAuthTab = new TabPage();
            this.analyzerGroupBox = new GroupBox();
            this.runtimeServerCheckBox = new CheckBox();
            this.traceFileGroupBox = new GroupBox();
            this.pickFormatButton = new Button();
            this.filterLabel = new Label();
            this.traceFileFormatTextBox = new TextBox();
            this.machineGroupBox = new GroupBox();
            this.localTimeCheckBox = new CheckBox();
            this.mainTabControl.SuspendLayout();
            this.connectionTab.SuspendLayout();
            this.thresholdGroupBox.SuspendLayout();
            this.foldersTab.SuspendLayout();
            this.freeSpaceLimitUpDown.BeginInit();
            this.customTab.SuspendLayout();
            this.routeAuthTab.SuspendLayout();
            this.analyzerGroupBox.SuspendLayout();
            this.traceFileGroupBox.SuspendLayout();
            this.machineGroupBox.SuspendLayout();
            base.SuspendLayout();
            this.cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(0x23c, 0x135);
            this.cancelButton.Margin = new Padding(2);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(0x43, 0x19);
            this.cancelButton.TabIndex = 6;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.okButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.okButton.Location = new Point(0x1e3, 0x135);
            this.okButton.Margin = new Padding(2);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(0x43, 0x19);
            this.okButton.TabIndex = 5;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler(this.OkButton_Click);
            this.mainTabControl.Controls.Add(this.connectionTab);
            this.mainTabControl.Controls.Add(this.foldersTab);
            this.mainTabControl.Controls.Add(this.customTab);
            this.mainTabControl.Controls.Add(this.routeAuthTab);
            this.mainTabControl.Location = new Point(0, 3);
            this.mainTabControl.Name = "TrTabControl";
            this.mainTabControl.SelectedIndex = 0;
            this.mainTabControl.Size = new Size(0x27f, 0x12d);
            this.mainTabControl.TabIndex = 0;
            this.connectionTab.Controls.Add(this.thresholdGroupBox);
            this.connectionTab.Location = new Point(4, 0x16);
            this.connectionTab.Name = "General";
            this.connectionTab.Size = new Size(0x277, 0x113);
            this.connectionTab.TabIndex = 0;
            this.connectionTab.Text = "General";
            this.connectionTab.UseVisualStyleBackColor = true;
            this.thresholdGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.thresholdGroupBox.Controls.Add(this.threadIdCheckBox);
            this.thresholdGroupBox.Controls.Add(this.longDateCheckBox);
            this.thresholdGroupBox.Controls.Add(this.headerLineCheckBox);
            this.thresholdGroupBox.Controls.Add(this.categoryCheckBox);
            this.thresholdGroupBox.Location = new Point(8, 12);
            this.thresholdGroupBox.Name = "groupBox8";
            this.thresholdGroupBox.Size = new Size(0x25e, 0x8d);
            this.thresholdGroupBox.TabIndex = 0x17;
            this.thresholdGroupBox.TabStop = false;
            this.thresholdGroupBox.Text = "Trace File Header";
            this.threadIdCheckBox.AutoSize = true;
            this.threadIdCheckBox.Location = new Point(0x12, 0x1b);
            this.threadIdCheckBox.Name = "cbTraceFileHeaderThreadID";
            this.threadIdCheckBox.Size = new Size(0xe5, 0x11);
            this.threadIdCheckBox.TabIndex = 0x18;
            this.threadIdCheckBox.Text = "including thread ID column";
            this.threadIdCheckBox.UseVisualStyleBackColor = true;
            this.threadIdCheckBox.CheckedChanged += new EventHandler(this.ThreadIdCheckBox_CheckedChanged);
            this.longDateCheckBox.AutoSize = true;
            this.longDateCheckBox.Location = new Point(0x12, 0x66);
            this.longDateCheckBox.Name = "cbTraceFileHeaderLongDate";
            this.longDateCheckBox.Size = new Size(0xba, 0x11);
            this.longDateCheckBox.TabIndex = 0x17;
            this.longDateCheckBox.Text = "using long data format";
            this.longDateCheckBox.UseVisualStyleBackColor = true;
            this.headerLineCheckBox.AutoSize = true;
            this.headerLineCheckBox.Location = new Point(0x12, 0x34);
            this.headerLineCheckBox.Name = "cbTraceFileHeader";
            this.headerLineCheckBox.Size = new Size(0xb0, 0x11);
            this.headerLineCheckBox.TabIndex = 0x15;
            this.headerLineCheckBox.Text = "including header line";
            this.headerLineCheckBox.UseVisualStyleBackColor = true;
            this.headerLineCheckBox.CheckedChanged += new EventHandler(this.HeaderLineCheckBox_CheckedChanged);
            this.categoryCheckBox.AutoSize = true;
            this.categoryCheckBox.Location = new Point(0x12, 0x4d);
            this.categoryCheckBox.Name = "cbTraceFileHeaderCategory";
            this.categoryCheckBox.Size = new Size(0xf4, 0x11);
            this.categoryCheckBox.TabIndex = 0x16;
            this.categoryCheckBox.Text = "including trace category column";
            this.categoryCheckBox.UseVisualStyleBackColor = true;
            this.categoryCheckBox.CheckedChanged += new EventHandler(this.CategoryCheckBox_CheckedChanged);
            this.foldersTab.Controls.Add(this.freeSpaceValueLabel);
            this.foldersTab.Controls.Add(this.freeSpaceLabel);
            this.foldersTab.Controls.Add(this.freeSpaceLimitUpDown);
            this.foldersTab.Controls.Add(this.serviceLabel);
            this.foldersTab.Controls.Add(this.browseOutputButton);
            this.foldersTab.Controls.Add(this.alertThresholdLabel);
            this.foldersTab.Controls.Add(this.outputDirTextBox);
            this.foldersTab.Controls.Add(this.browseProjectButton);
            this.foldersTab.Controls.Add(this.generalLabel);
            this.foldersTab.Controls.Add(this.projectDirTextBox);
            this.foldersTab.Controls.Add(this.browseDataRootButton);
            this.foldersTab.Controls.Add(this.dataRootLabel);
            this.foldersTab.Controls.Add(this.dataRootTextBox);
            this.foldersTab.Location = new Point(4, 0x16);
            this.foldersTab.Name = "Folders";
            this.foldersTab.Size = new Size(0x277, 0x113);
            this.foldersTab.TabIndex = 0;
            this.foldersTab.Text = "Folders";
            this.foldersTab.UseVisualStyleBackColor = true;
            this.freeSpaceValueLabel.AutoSize = true;
            this.freeSpaceValueLabel.Location = new Point(0x1da, 0xaf);
            this.freeSpaceValueLabel.Name = "label7";
            this.freeSpaceValueLabel.Size = new Size(0x16, 13);
            this.freeSpaceValueLabel.TabIndex = 0x23;
            this.freeSpaceValueLabel.Text = "xxx";
            this.freeSpaceValueLabel.Click += new EventHandler(this.FreeSpaceValueLabel_Click);
            this.freeSpaceLabel.AutoSize = true;
            this.freeSpaceLabel.Location = new Point(0x149, 0xaf);
            this.freeSpaceLabel.Name = "label6";
            this.freeSpaceLabel.Size = new Size(0x8b, 13);
            this.freeSpaceLabel.TabIndex = 0x22;
            this.freeSpaceLabel.Text = "Free space available:";
            int[] bits2 = new int[4];
            bits2[0] = 0x186a0;
            this.freeSpaceLimitUpDown.Location = new Point(0xb0, 0xad);
            this.freeSpaceLimitUpDown.Maximum = new decimal(bits2);
            this.freeSpaceLimitUpDown.Name = "numStorageDriveFreeSpaceLimit";
            this.freeSpaceLimitUpDown.Size = new Size(0x45, 0x14);
            this.freeSpaceLimitUpDown.TabIndex = 0x21;
            this.freeSpaceLimitUpDown.ThousandsSeparator = true;
            this.freeSpaceLimitUpDown.ValueChanged += new EventHandler(this.FreeSpaceLimit_ValueChanged);
            this.serviceLabel.AutoSize = true;
            this.serviceLabel.Location = new Point(0xd, 0xaf);
            this.serviceLabel.Name = "label5";
            this.serviceLabel.Size = new Size(0x9d, 13);
            this.serviceLabel.TabIndex = 0x20;
            this.serviceLabel.Text = "Storage drive protection:";
            this.browseOutputButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.browseOutputButton.Location = new Point(0x24c, 30);
            this.browseOutputButton.Margin = new Padding(2);
            this.browseOutputButton.Name = "button2";
            this.browseOutputButton.Size = new Size(0x22, 0x17);
            this.browseOutputButton.TabIndex = 0x1f;
            this.browseOutputButton.Text = "...";
            this.browseOutputButton.UseVisualStyleBackColor = true;
            this.browseOutputButton.Click += new EventHandler(this.BrowseOutputDir_Click);
            this.alertThresholdLabel.AutoSize = true;
            this.alertThresholdLabel.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.alertThresholdLabel.Location = new Point(10, 14);
            this.alertThresholdLabel.Margin = new Padding(2, 0, 2, 0);
            this.alertThresholdLabel.Name = "tightLabel5";
            this.alertThresholdLabel.Size = new Size(0xaf, 13);
            this.alertThresholdLabel.TabIndex = 30;
            this.alertThresholdLabel.Text = "Output: client data storage";
            this.outputDirTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.outputDirTextBox.Location = new Point(13, 0x20);
            this.outputDirTextBox.Margin = new Padding(2);
            this.outputDirTextBox.Name = "textBox4";
            this.outputDirTextBox.Size = new Size(0x23c, 20);
            this.outputDirTextBox.TabIndex = 0x1d;
            this.outputDirTextBox.Validated += new EventHandler(this.UpdateFreeSpace);
            this.browseProjectButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.browseProjectButton.Location = new Point(0x24c, 0x4c);
            this.browseProjectButton.Margin = new Padding(2);
            this.browseProjectButton.Name = "button3";
            this.browseProjectButton.Size = new Size(0x22, 0x17);
            this.browseProjectButton.TabIndex = 0x1c;
            this.browseProjectButton.Text = "...";
            this.browseProjectButton.UseVisualStyleBackColor = true;
            this.browseProjectButton.Click += new EventHandler(this.BrowseProjectDir_Click);
            this.generalLabel.AutoSize = true;
            this.generalLabel.Location = new Point(10, 0x3e);
            this.generalLabel.Margin = new Padding(2, 0, 2, 0);
            this.generalLabel.Name = "tightLabel3";
            this.generalLabel.Size = new Size(0x95, 13);
            this.generalLabel.TabIndex = 0x1b;
            this.generalLabel.Text = "Trace files (configuration):";
            this.projectDirTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.projectDirTextBox.Location = new Point(13, 80);
            this.projectDirTextBox.Margin = new Padding(2);
            this.projectDirTextBox.Name = "textBox2";
            this.projectDirTextBox.Size = new Size(0x23c, 20);
            this.projectDirTextBox.TabIndex = 0x1a;
            this.browseDataRootButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.browseDataRootButton.Location = new Point(0x24c, 0x7d);
            this.browseDataRootButton.Margin = new Padding(2);
            this.browseDataRootButton.Name = "button4";
            this.browseDataRootButton.Size = new Size(0x22, 0x17);
            this.browseDataRootButton.TabIndex = 0x19;
            this.browseDataRootButton.Text = "...";
            this.browseDataRootButton.UseVisualStyleBackColor = true;
            this.browseDataRootButton.Click += new EventHandler(this.BrowseDataRoot_Click);
            this.dataRootLabel.AutoSize = true;
            this.dataRootLabel.Location = new Point(11, 110);
            this.dataRootLabel.Margin = new Padding(2, 0, 2, 0);
            this.dataRootLabel.Name = "tightLabel4";
            this.dataRootLabel.Size = new Size(0xae, 13);
            this.dataRootLabel.TabIndex = 0x18;
            this.dataRootLabel.Text = "Client configuration data:";
            this.dataRootTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.dataRootTextBox.Location = new Point(13, 0x7f);
            this.dataRootTextBox.Margin = new Padding(2);
            this.dataRootTextBox.Name = "textBox1";
            this.dataRootTextBox.Size = new Size(0x23c, 20);
            this.dataRootTextBox.TabIndex = 0x17;
            this.customTab.Controls.Add(this.hintLabel);
            this.customTab.Controls.Add(this.browseAnalyzerButton);
            this.customTab.Controls.Add(this.analyzerPathTextBox);
            this.customTab.Controls.Add(this.colorLabel);
            this.customTab.Location = new Point(4, 0x16);
            this.customTab.Name = "CustomPage";
            this.customTab.Size = new Size(0x277, 0x113);
            this.customTab.TabIndex = 2;
            this.customTab.Text = "Custom";
            this.customTab.UseVisualStyleBackColor = true;
            this.hintLabel.AutoSize = true;
            this.hintLabel.Location = new Point(14, 10);
            this.hintLabel.Name = "label3";
            this.hintLabel.Size = new Size(0x1b4, 0x34);
            this.hintLabel.TabIndex = 3;
            this.hintLabel.Text = manager.GetString("label3.Text");
            this.browseAnalyzerButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.browseAnalyzerButton.Location = new Point(0x231, 0x5f);
            this.browseAnalyzerButton.Name = "button6";
            this.browseAnalyzerButton.Size = new Size(0x3b, 0x17);
            this.browseAnalyzerButton.TabIndex = 2;
            this.browseAnalyzerButton.Text = "...";
            this.browseAnalyzerButton.UseVisualStyleBackColor = true;
            this.browseAnalyzerButton.Click += new EventHandler(this.BrowseAnalyzerButton_Click);
            this.analyzerPathTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.analyzerPathTextBox.Location = new Point(0x11, 0x61);
            this.analyzerPathTextBox.Name = "textBoxRTAPath";
            this.analyzerPathTextBox.Size = new Size(0x21a, 0x14);
            this.analyzerPathTextBox.TabIndex = 1;
            this.colorLabel.AutoSize = true;
            this.colorLabel.Location = new Point(14, 0x51);
            this.colorLabel.Name = "label4";
            this.colorLabel.Size = new Size(0xab, 13);
            this.colorLabel.TabIndex = 0;
            this.colorLabel.Text = "Runtime analysis location:";
            this.routeAuthTab.Controls.Add(this.analyzerGroupBox);
            this.routeAuthTab.Controls.Add(this.traceFileGroupBox);
            this.routeAuthTab.Controls.Add(this.machineGroupBox);
            this.routeAuthTab.Location = new Point(4, 0x16);
            this.routeAuthTab.Name = "VisualizationServer";
            this.routeAuthTab.Padding = new System.Windows.Forms.Padding(3);
            this.routeAuthTab.Size = new Size(0x277, 0x113);
            this.routeAuthTab.TabIndex = 1;
            this.routeAuthTab.Text = "Visualization Server";
            this.routeAuthTab.UseVisualStyleBackColor = true;
            this.analyzerGroupBox.Controls.Add(this.runtimeServerCheckBox);
            this.analyzerGroupBox.Location = new Point(10, 0xbc);
            this.analyzerGroupBox.Name = "groupBox3";
            this.analyzerGroupBox.Size = new Size(0x255, 0x31);
            this.analyzerGroupBox.TabIndex = 0x22;
            this.analyzerGroupBox.TabStop = false;
            this.analyzerGroupBox.Text = "Analyzer";
            this.runtimeServerCheckBox.AutoSize = true;
            this.runtimeServerCheckBox.Location = new Point(8, 0x1a);
            this.runtimeServerCheckBox.Name = "rbRTS";
            this.runtimeServerCheckBox.Size = new Size(0x92, 0x11);
            this.runtimeServerCheckBox.TabIndex = 14;
            this.runtimeServerCheckBox.Text = "RTS (Runtime Server)";
            this.runtimeServerCheckBox.UseVisualStyleBackColor = true;
            this.traceFileGroupBox.Controls.Add(this.pickFormatButton);
            this.traceFileGroupBox.Controls.Add(this.filterLabel);
            this.traceFileGroupBox.Controls.Add(this.traceFileFormatTextBox);
            this.traceFileGroupBox.Location = new Point(10, 20);
            this.traceFileGroupBox.Name = "groupBox4";
            this.traceFileGroupBox.Size = new Size(0x255, 0x44);
            this.traceFileGroupBox.TabIndex = 0x22;
            this.traceFileGroupBox.TabStop = false;
            this.traceFileGroupBox.Text = "Trace File";
            this.pickFormatButton.Location = new Point(0x22e, 0x27);
            this.pickFormatButton.Name = "button8";
            this.pickFormatButton.Size = new Size(0x21, 0x17);
            this.pickFormatButton.TabIndex = 0x21;
            this.pickFormatButton.Text = "...";
            this.pickFormatButton.UseVisualStyleBackColor = true;
            this.pickFormatButton.Click += new EventHandler(this.PickFormatButton_Click);
            this.filterLabel.AutoSize = true;
            this.filterLabel.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.filterLabel.Location = new Point(5, 0x19);
            this.filterLabel.Margin = new Padding(2, 0, 2, 0);
            this.filterLabel.Name = "tightLabel14";
            this.filterLabel.Size = new Size(0x5c, 13);
            this.filterLabel.TabIndex = 0x1f;
            this.filterLabel.Text = "Output filename:";
            this.traceFileFormatTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.traceFileFormatTextBox.Location = new Point(8, 0x2a);
            this.traceFileFormatTextBox.Margin = new Padding(2);
            this.traceFileFormatTextBox.Name = "textBox12";
            this.traceFileFormatTextBox.Size = new Size(0x21f, 20);
            this.traceFileFormatTextBox.TabIndex = 0x20;
            this.machineGroupBox.Controls.Add(this.localTimeCheckBox);
            this.machineGroupBox.Location = new Point(10, 0x69);
            this.machineGroupBox.Name = "groupBox7";
            this.machineGroupBox.Size = new Size(0x255, 60);
            this.machineGroupBox.TabIndex = 0x21;
            this.machineGroupBox.TabStop = false;
            this.machineGroupBox.Text = "Machine";
            this.localTimeCheckBox.AutoSize = true;
            this.localTimeCheckBox.Location = new Point(8, 0x1c);
            this.localTimeCheckBox.Name = "cbUseLocalTime";
            this.localTimeCheckBox.Size = new Size(170, 0x11);
            this.localTimeCheckBox.TabIndex = 0x18;
            this.localTimeCheckBox.Text = "Use time of local machine";
            this.localTimeCheckBox.UseVisualStyleBackColor = true;
            base.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = this.cancelButton;
            base.ClientSize = new Size(0x28c, 0x159);
            base.Controls.Add(this.mainTabControl);
            base.Controls.Add(this.cancelButton);
            base.Controls.Add(this.okButton);
            base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "SpeedTraceConfigureDialog";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.SizeGripStyle = SizeGripStyle.Hide;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Configure SpeedTrace .NET";
            base.Load += new EventHandler(this.SettingsForm_Load);
            this.mainTabControl.ResumeLayout(false);
            this.connectionTab.ResumeLayout(false);
            this.thresholdGroupBox.ResumeLayout(false);
            this.thresholdGroupBox.PerformLayout();
            this.foldersTab.ResumeLayout(false);
            this.foldersTab.PerformLayout();
            this.freeSpaceLimitUpDown.EndInit();
            this.customTab.ResumeLayout(false);
            this.customTab.PerformLayout();
            this.routeAuthTab.ResumeLayout(false);
            this.analyzerGroupBox.ResumeLayout(false);
            this.analyzerGroupBox.PerformLayout();
            this.traceFileGroupBox.ResumeLayout(false);
            this.traceFileGroupBox.PerformLayout();
            this.machineGroupBox.ResumeLayout(false);
            this.machineGroupBox.PerformLayout();
            base.ResumeLayout(false);
        }
    }
}
