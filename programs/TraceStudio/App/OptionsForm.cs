/*
 * Builds a docked options document for one trace project, with the tab pages it shows depending on
 * the project's first target computer and that computer's first target process. The constructor
 * runs the designer setup first. It then uses three helpers to decide which pages to remove or
 * move: one checks whether the project attaches to a running process, one whether any memory
 * capture is on, and one whether a performance mode is set. Next it creates and docks the
 * code-built panels, wires event handlers and loads the output-directory settings. Finally it runs
 * each option-changed handler once.
 */
namespace App
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.IO;
    using System.Windows.Forms;
    using Infralution.Controls.VirtualTree;
    using Pelreza.SpeedTrace.Migration;
        using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
    using Pelreza.SpeedTrace.TraceAnalyzer;
    using Pelreza.SpeedTrace.UserInterface.IISWebSiteSelector;
    using Pelreza.SpeedTrace.UserInterface.ServiceSelector;
    using WeifenLuo.WinFormsUI.Docking;

        using Pelreza.SpeedTrace.TraceAgent.RemoteObject;
    using Pelreza.Controls.TreeListEditor;
    using Row = Infralution.Controls.VirtualTree.Row;
    using Column = Infralution.Controls.VirtualTree.Column;
    internal sealed partial class OptionsForm : DockContent, IProjectDocument, IDockContent, IContextMenuStripHost, ISupportInitialize, IShutdownPolicy
    {
        #region Data containers

        private bool isDirty;
        private bool isUpdating = false;
        private readonly bool isReadOnly;
        private Project project;
        private ConfigMode currentPage;
        /// <summary>
        /// Starts at the smallest possible DateTime, so any real timestamp compares as later than
        /// this initial value.
        /// </summary>
        private DateTime lastModified = DateTime.MinValue;
        private string lastRefreshKey;
        private ProjectNode validator;
        /// <summary>
        /// Holds one remembered enabled flag per control; because it is keyed by control instance,
        /// a control can have at most one entry at a time.
        /// </summary>
        private readonly Dictionary<Control, bool> controlEnabledStates = new Dictionary<Control, bool>();
        private AnimatorCallbackHandler animatorHandler;
        private ModifiedEventHandler statusSource;
        private ProjectEventHandler animationSourceA;
        private ProjectEventHandler animationSourceB;
        private ProjectEventHandler animationSourceC;
        private ProjectEventHandler animationSourceD;
        private LogEventHandler viewState;
        private bool suppressEvents = false;
        #endregion

        /// <summary>
        /// Field initializers run before the constructor body, so this already holds the configured
        /// samples directory when InitializeComponent is called.
        /// </summary>
        private string lastBrowseDirectory = SpeedTraceConfiguration.SamplesDir;
        private bool hasChanges;

        /// <summary>
        /// Starts at zero, the index of the first entry.
        /// </summary>
        int lastSelectedIndex = 0;

        #region Data Member UIs

        private Button browseOutputButton;
        private Button browseSamplesButton;
        private Button addServiceButton;
        private Button removeServiceButton;
        private Button moveUpButton;
        private Button moveDownButton;
        private CheckBox autoStartCheckBox;

        private CheckBox customHostCheck;
        private ProcessSelectionForm selectionContext;

        private RadioButton fileSourceRadio;

        private GroupBox attachGroupBox;

        private GroupBox targetGroupBox;

        private GroupBox attachOptionsGroupBox;
        private Label pathLabel;
        private Label nameLabel;
        private Label descriptionLabel;
        private Label statusLabel;
        private Label sizeLabel;
        private Label typeLabel;
        private AppPoolPickerForm settingsTree;

        private ServiceSelector serviceSelector;
        private IISWebSiteSelector iisSiteSelector;
        public RadioButton defaultRadioButton;
        private TextBox projectNameTextBox;
        private TextBox configPathTextBox;
        private TextBox descriptionTextBox;
        private TextBox customHostTextBox;
        private TextBox computerNameTextBox;
        private TextBox commandTextBox;

        ReflectionTreeHost treeModel;

        /// <summary>
        /// Readonly and assigned only in the constructor, after InitializeComponent, so designer
        /// code never sees it; it is docked to fill its parent.
        /// </summary>
        readonly TreeViewModel virtualTree;

        private Column nameColumn;

        private Column valueColumn;

        private TabPage valueTabPage;

        private CellEditor cellEditor;
        private ToolBarButton toolbarButton;
        private IContainer components;
        private MenuItem menuItemNew;
        private RadioButton fullTraceRadioButton;
        private RadioButton sampledRadioButton;
        /// <summary>
        /// Created at the very start of the constructor, before InitializeComponent, so it already
        /// exists while the designer setup runs.
        /// </summary>
        private readonly ErrorProvider errorProvider;
        private MenuItem menuItemAdd;
        private MenuItem menuItemRename;
        private MenuItem menuItemDelete;
        private MenuItem menuItemCopy;
        private MenuItem menuItemPaste;
        private MenuItem menuItemSelectAll;
        private MenuItem menuItemExpand;
        private MenuItem menuItemCollapse;
        private TabControl mainTabControl;
        private TabPage computerTabPage;
        private TabPage processTabPage;
        private RadioButton memoryOnRadioButton;
        private RadioButton memoryOffRadioButton;
        private TabPage memoryTabPage;
        private TabControl memoryTabControl;
        private CheckBox memoryOverviewCheckBox;
        private CheckBox memoryHeapCheckBox;
        private TabPage gcRootTabPage;
        private TabPage gdiTabPage;
        private ToolTip toolTip;
        private TextBox pathTextBox;
        private GroupBox performanceGroupBox;
        private CheckBox cpuCheckBox;
        private Label cpuLabel;
        private CheckBox ioCheckBox;

        /// <summary>
        /// These panels are readonly and built in the constructor rather than by the designer; each
        /// is created with Dock set to Fill, so it takes up all of whatever container it is later
        /// placed in.
        /// </summary>
        private readonly ResourcePanel memoryPanel;
        private readonly ResourcePanel gdiPanel;
        private readonly ResourcePanel handlePanel;
        private readonly OverviewPanel overviewPanel;

        private GroupBox heapGroupBox;
        private Label heapLabel;
        private TabPage exceptionTabPage;
        private CheckBox autoSaveCheck;
        private CheckBox autoSaveDiskCheck;
        private CheckBox trackHandlesCheckBox;
        private CheckBox captureStacksCheckBox;
        private readonly FontSetting timelinePanel;
        private Label intervalLabel;
        private TextBox filterTextBox;
        private ToolStrip toolStrip;
        private ToolStripButton autoSaveButton;
        private ToolStripSeparator firstSeparator;
        private ToolStripButton startButton;
        private ToolStripButton stopButton;
        private ToolStripButton clearButton;
        private ToolStripSeparator secondSeparator;
        private Label bufferSizeLabel;
        private NumericUpDown bufferSizeUpDown;
        private BufferSettingsPanel bufferSettings;
        private TabControl outputTabControl;

        private TabPage outputTabPage;
        private DisplaySettings timelineView;
        private CheckBox showTimelineCheckBox;
        private TabControl optionsTabControl;
        private TabPage optionsTabPage;
        private GroupBox outputGroupBox;
        private Button browseDirectoryButton;
        private TextBox outputDirTextBox;
        private Label outputDirectoryLabel;
        private CheckBox customOutputDirCheck;
        private TabPage advancedTabPage;
        private CheckBox showStatsCheckBox;
        private CheckBox verboseCheckBox;
        private Button resetButton;
        private Label fileNameLabel;
        private TextBox fileNameTextBox;
        private TabPage syncTabPage;
        private GroupBox syncGroupBox;
        private Label syncIntervalCaptionLabel;
        private NumericUpDown syncIntervalUpDown;
        private CheckBox syncEnabledCheckBox;
        private CheckBox syncAutoCheckBox;
        private Label syncLabel;
        private NumericUpDown syncCountUpDown;
        private CheckBox syncFlushCheckBox;
        private CheckBox syncGcCheckBox;
        private CheckBox syncStackCheckBox;
        private GroupBox alertGroupBox;
        private LinkLabel helpLinkLabel;
        private CheckBox alertSoundCheckBox;
        private CheckBox alertEmailCheckBox;
        private CheckBox alertPopupCheckBox;
        private CheckBox alertLogCheckBox;
        private NumericUpDown alertThresholdUpDown;
        private CheckBox alertEnabledCheckBox;

        private CustomTabControl leftFilterPanel;

        private TabPage filterTabPage;
        private TabPage filterTypeTabPage;
        private TabPage filterDetailTabPage;
        private CheckBox filterEnabledCheckBox;

        private CustomTabControl rightFilterPanel;

        private TabPage filterOptionsTabPage;
        private Label thresholdLabel;
        private NumericUpDown thresholdUpDown;
        private CheckBox thresholdEnabledCheckBox;
        private Label durationLabel;
        private NumericUpDown durationUpDown;
        private TabPage filterListTabPage;
        private GroupBox filterGroupBox;
        private CheckBox filterIncludeCheckBox;
        private CheckBox filterExcludeCheckBox;
        private CheckBox filterInvertCheckBox;
        private Label filterLabel;
        private NumericUpDown filterCountUpDown;
        private CheckBox filterNameCheckBox;
        private CheckBox filterTypeCheckBox;
        private Label filterCountLabel;
        private NumericUpDown filterMaxUpDown;
        private CheckBox filterCaseCheckBox;

        private CheckBox filterRegexCheckBox;
        private CheckBox filterWholeCheckBox;
        private TabPage attachTabPage;
        private GroupBox attachProcessGroupBox;
        private Button attachBrowseButton;
        private TextBox attachProcessTextBox;
        private Label attachProcessLabel;
        private CheckBox attachOnStartCheckBox;
        private ToolStripContainer toolStripContainer;

        private GroupBox pauseGroupBox;
        private CheckBox pauseOnStartCheckBox;
        private TabControl settingsTabControl;
        private TabPage generalTabPage;
        private TextBox notesTextBox;
        private CheckBox notesEnabledCheckBox;
        private TabPage notesTabPage;

        private CustomTabControl notesPanel;

        private TabPage aboutTabPage;

        private ListEditor aboutPanel;

        private TabPage helpTabPage;

        private ListEditor helpPanel;
        #endregion

        private CheckBox helpEnabledCheckBox;
        private TextBox helpTextBox;
        private RadioButton helpPrimaryRadioButton;
        private RadioButton helpSecondaryRadioButton;

        private OptionsDialog sessionManager;

        /// <summary>
        /// Replaces the inherited Text with an auto-property that has its own storage; the
        /// constructor sets this value and TabText to the same string.
        /// </summary>
        public override string Text { get; set; }

        public OptionsForm(Project targetProject)
        {
            // Must come before InitializeComponent so the provider exists during designer
            // initialization.
            errorProvider = new System.Windows.Forms.ErrorProvider();
            this.InitializeComponent();
            // With CheckOnClick the button flips its Checked state on every click, so it works as
            // a toggle rather than a push button.
            autoSaveButton.CheckOnClick = true;
            sessionManager = new OptionsDialog();

            // Both list editors are given the same search and delete images through chained
            // assignment.
            helpPanel.ShowAllImage = aboutPanel.ShowAllImage = ImageResources.Search;
            helpPanel.ClearMenuImage = aboutPanel.ClearMenuImage = ImageResources.DeleteIcon;
            // The null-conditional chain yields null if the project is null or if the first
            // computer is null; otherwise it picks the first process of the first computer.
            var targetProcess = targetProject?.TargetComputer[0]?.TargetProcess[0];
            // In attach mode the computer page is removed, and the attach options group box is
            // placed at (31, 33) inside the attach page. Adding a control to a new Controls
            // collection takes it out of its previous parent. In every other case the attach page
            // is dropped and the group box stays where the designer put it.
            if (!IsAttachedToProcess(targetProject))
            {
                mainTabControl.TabPages.Remove(attachTabPage);
            }
            else
            {
                mainTabControl.TabPages.Remove(computerTabPage);
                attachOptionsGroupBox.Location = new System.Drawing.Point(31, 33);
                attachTabPage.Controls.Add(attachOptionsGroupBox);
            }

            // With no memory capture option turned on, the advanced page is hidden and the filter
            // pages are regrouped depending on the process's performance type.
            if (!HasMemoryTracking(targetProject))
            {
                mainTabControl.TabPages.Remove(advancedTabPage);

                // Compares the performance type against a string taken from the resources; the two
                // branches below differ in which side panel receives the filter pages and which
                // main page is removed.
                if (targetProcess.Performance.PerformanceType == StringResources.DecodeString(3843))
                {
                    // Clearing first removes the panel's designer-assigned pages, so after the
                    // adds it holds only the list page and the options page, in that order.
                    rightFilterPanel.Controls.Clear();
                    rightFilterPanel.Controls.Add(filterListTabPage);
                    rightFilterPanel.Controls.Add(filterOptionsTabPage);
                    mainTabControl.TabPages.Remove(filterTabPage);
                }
                else
                {
                    // The left panel is cleared and refilled with the list, type and detail pages
                    // in that order, and the sync page is taken off the main tab control.
                    leftFilterPanel.Controls.Clear();
                    leftFilterPanel.Controls.Add(filterListTabPage);
                    leftFilterPanel.Controls.Add(filterTypeTabPage);
                    leftFilterPanel.Controls.Add(filterDetailTabPage);
                    mainTabControl.TabPages.Remove(syncTabPage);
                }
            }

            // Without a performance mode, both the sync page and the filter page are removed from
            // the main tab control.
            if (!HasPerformanceTracking(targetProject))
            {
                mainTabControl.TabPages.Remove(syncTabPage);
                mainTabControl.TabPages.Remove(filterTabPage);
            }

            // The timeline view starts disabled whatever the loaded settings are.
            timelineView.Enabled = false;
            showTimelineCheckBox.CheckedChanged += this.OnShowTimelineCheckedChanged;
            projectNameTextBox.TextChanged += this.OnNameChanged;
            // Stored only here, after the page pruning above, which reads the constructor
            // parameter directly rather than this field.
            project = targetProject;
            // ScaleTabItemSizes runs on Load, that is, when the form is first shown rather than
            // during construction.
            this.Load += this.ScaleTabItemSizes;
            memoryPanel = new ResourcePanel();
            gdiPanel = new ResourcePanel();
            handlePanel = new ResourcePanel();
            timelinePanel = new FontSetting();
            overviewPanel = new OverviewPanel();
            virtualTree = new TreeViewModel() { Dock = DockStyle.Fill };
            timelinePanel.Dock = DockStyle.Fill;
            memoryPanel.Dock = DockStyle.Fill;
            handlePanel.Dock = DockStyle.Fill;
            gdiPanel.Dock = DockStyle.Fill;
            overviewPanel.Dock = DockStyle.Fill;
            virtualTree.RefreshRequested += this.OnRefreshRequested;
            this.FindTextBoxes(null);
            AttachLeaveHandlers();
            this.AutoScroll = true;
            // A static event keeps a reference to this form for as long as this handler stays
            // attached.
            DiskspaceChecker.Error += this.OnDiskspaceError;
            HelpButton = true;
            // Both captions show only the file-name part of the project name; for example,
            // "C:\Traces\web.stp" becomes "web.stp".
            TabText = this.Text = Path.GetFileName(targetProject.Name);
            // With HideOnClose, closing the dock content hides it instead of disposing it, so the
            // same form instance can be shown again.
            HideOnClose = true;
            // Restricts this content to the dock panel's document area, so it cannot be docked as
            // a side tool window.
            DockAreas = DockAreas.Document;
            // The effective directory defaults to the configured output directory and is replaced
            // by the process's own storage directory only when that option is enabled.
            var outputDirectory = SpeedTraceConfiguration.OutputDir;
            if (targetProcess.TraceBuffer.OutputStorageDirectoryEnabled)
            {
                outputDirectory = targetProject.TargetComputer[0].TargetProcess[0].TraceBuffer.OutputStorageDirectory;
            }

            // The text box is enabled exactly when the custom directory option is on, and the
            // check box copies that state. The text box always shows the stored directory, even
            // while it is disabled.
            outputDirTextBox.Enabled = targetProject.TargetComputer[0].TargetProcess[0].TraceBuffer.OutputStorageDirectoryEnabled;
            customOutputDirCheck.Checked = outputDirTextBox.Enabled;
            outputDirTextBox.Text = targetProject.TargetComputer[0].TargetProcess[0].TraceBuffer.OutputStorageDirectory;
            // Receives the effective directory chosen above, not necessarily the text shown in the
            // box.
            this.RaiseStatusAsync(outputDirectory);
            timelineView.SettingsChanged += this.OnSettingsChanged;
            // Each handler is called here with a null sender and null event arguments, so these
            // handlers must not dereference either parameter.
            this.OnGeneralOptionChanged(null, null);
            this.OnMemoryOptionChanged(null, null);
            this.OnFilterOptionChanged(null, null);
            this.OnSyncOptionChanged(null, null);
            this.OnAlertOptionChanged(null, null);
            this.OnAttachOptionChanged(null, null);
            this.OnHelpOptionChanged(null, null);
        }

        /// <summary>
        /// Reads the project's AttachToProcess flag directly; the project is dereferenced without a
        /// null check.
        /// </summary>
        private bool IsAttachedToProcess(Project targetProject)
        {
            return targetProject.AttachToProcess;
        }

        /// <summary>
        /// Only the first computer's first process is inspected. With no memory settings the result
        /// is false; otherwise it is true when at least one of the five capture or tracking flags
        /// is set. For example, turning on only GDI resource tracking gives true.
        /// </summary>
        private static bool HasMemoryTracking(Project project)
        {
            var memory = project.TargetComputer[0].TargetProcess[0].Memory;
            if (memory == null)
            {
                return false;
            }

            return memory.CaptureMemoryOverview
                   || memory.CaptureMemoryHeapDetails
                   || memory.EnableGCRootTracking
                   || memory.EnableGDIResourceTracking
                   || memory.RecordManagedAllocStacks;
        }

        /// <summary>
        /// The result is false when there are no performance settings, when the type is null or
        /// empty, or when it equals a string taken from the resources; any other type value gives
        /// true.
        /// </summary>
        private static bool HasPerformanceTracking(Project project)
        {
            var performance = project.TargetComputer[0].TargetProcess[0].Performance;
            if (performance == null)
            {
                return false;
            }

            return !string.IsNullOrEmpty(performance.PerformanceType)
                   && performance.PerformanceType != StringResources.DecodeString(746);
        }
    }
}
