using System.Windows.Forms;
using System.Collections.Generic;

namespace Pelreza.RuntimeAnalyzer {
    public partial class Options : Form {
        /// <summary>
        /// Static, so this flag is shared by every Options instance in the process rather than
        /// tracked per dialog.
        /// </summary>
        private static bool isInitialized;
        private static readonly string DefaultFontText;
        /// <summary>
        /// Shared by all Options instances. Dictionary is not thread-safe, so access to it has to
        /// stay on one thread, such as the UI thread. The default comparer is case-sensitive, so
        /// names differing only in case are counted separately.
        /// </summary>
        private static readonly Dictionary<string, int> countsByName = new Dictionary<string, int>();

        /// <summary>
        /// Per-instance store. The default string comparer is case-sensitive. Assigning through the
        /// indexer overwrites an existing key, while Add throws on a duplicate key.
        /// </summary>
        private readonly Dictionary<string, string> settings = new Dictionary<string, string>();
        /// <summary>
        /// Starts at NONE and keeps that value until something assigns a real type.
        /// </summary>
        private Forms.ApplicationTypes applicationType = Forms.ApplicationTypes.NONE;
        /// <summary>
        /// Per-instance, starting false for each newly constructed dialog.
        /// </summary>
        private bool isLoading = false;

        /// <summary>
        /// These flags are static, unlike isChanged below. Setting one while a dialog is open also
        /// affects any other Options dialog open at the same time, and the value outlives the
        /// dialog.
        /// </summary>
        private static bool skipChangeEvents;
        private static bool updatingUi;
        private static bool isDirty;
        private static bool isBusy;
        private static bool isRefreshing;
        /// <summary>
        /// Per-instance change flag, kept separate from the static isDirty, which is shared across
        /// instances.
        /// </summary>
        private bool isChanged;

        /// <summary>
        /// Container used by the Windows Forms designer convention; components added to it are
        /// disposed along with it when the form is disposed.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private TabControl mainTabs;
        private TabPage generalTab;
        private TabPage displayTab;
        private TextBox pathTextBox;
        private Button browseButton;
        private Label pathLabel;
        private Button clearButton;
        private Button applyButton;
        private TextBox nameTextBox;
        private Label nameLabel;
        private GroupBox pathGroup;
        private Label sizeLabel;
        private CheckBox enableLoggingCheck;
        private Button resetButton;
        private CheckBox restrictToOneCoreCheckBox;
        private GroupBox limitsGroup;
        private Button addButton;
        private TextBox debugHelpDllPathTextBox;
        private Label limitLabel;
        private Button removeButton;
        private TextBox filterTextBox;
        private Label filterLabel;
        private CheckBox autoStartCheck;
        private CheckBox loadSymbolsOnModuleLoadCheckBox;
        private CheckBox topmostCheck;
        private TextBox intervalTextBox;
        private TabPage performanceTab;
        private TabPage memoryTab;
        private TabPage outputTab;
        private GroupBox samplingGroup;
        private Label intervalLabel;
        private NumericUpDown getLockDurationLowerLimitNumeric;
        private Label depthLabel;
        private CheckBox getLockTriggerStacksCheckBox;
        private CheckBox getLockApisCheckBox;
        private Label maxItemsLabel;
        private NumericUpDown getRegistryDataLimitNumeric;
        private CheckBox getRegistryIncludeDataCheckBox;
        private CheckBox getWindowTriggerStacksCheckBox;
        private CheckBox getWindowApisCheckBox;
        private Label threadLabel;
        private NumericUpDown getIoDataLimitNumeric;
        private CheckBox getIoIncludeDataCheckBox;
        private CheckBox getGcDetailsCheckBox;
        private CheckBox getGcEventsTriggerStacksCheckBox;
        private CheckBox captureSqlCheck;
        private CheckBox captureHttpCheck;
        private CheckBox captureFileCheck;
        private Label timeoutLabel;
        private NumericUpDown getSocketsDataLimitNumeric;
        private CheckBox alertOnSlowCheck;
        private CheckBox alertOnErrorCheck;
        private CheckBox alertOnLeakCheck;
        private CheckBox colorRowsCheck;
        private CheckBox getSocketApisCheckBox;
        private CheckBox getJitEventsTriggerStacksCheckBox;
        private CheckBox getModuleLoadApisCheckBox;
        private CheckBox getModuleLoadTriggerStacksCheckBox;
        private CheckBox getJitEventsCheckBox;
        private CheckBox autoScrollCheck;
        private CheckBox compactViewCheck;
        private CheckBox getDebugTriggerStacksCheckBox;
        private CheckBox exportCsvCheck;
        private CheckBox exportJsonCheck;
        private CheckBox exportXmlCheck;
        private ToolStripContainer toolStripHost;
        private ToolStrip toolBar;
        private ToolStripButton startToolButton;
        private ToolStripButton stopToolButton;
        private FontDialog fontPicker;
        private TabPage legacyTab;
        private CustomTabControl innerTabs;
        private TabPage advancedTab;
        private Label advancedLabel;
        private GroupBox advancedGroup;
        private Label retentionLabel;
        private NumericUpDown performanceInternalSnapshotRateNumeric;
        private CheckBox compressCheck;
        private Label bufferLabel;
        private NumericUpDown bufferUpDown;
        private GroupBox bufferGroup;
        private CheckBox flushOnExitCheck;
        private TabPage scheduleTab;
        private GroupBox scheduleGroup;
        private CheckBox performanceGetGcEventsCheckBox;
        private CheckBox performanceGetJitEventsCheckBox;
        private Label startHourLabel;
        private NumericUpDown performanceGetSocketsDataLimitNumeric;
        private CheckBox performanceGetSocketsIncludeDataCheckBox;
        private CheckBox performanceGetSocketApisCheckBox;
        private Label maxRunsLabel;
        private NumericUpDown maxRunsUpDown;
        private CheckBox notifyByMailCheck;
        private CheckBox notifyBySoundCheck;
        private CheckBox notifyOnFailCheck;
        /// <summary>
        /// Radio buttons are mutually exclusive only among siblings in the same parent container,
        /// so grouping depends on which control each one is placed in.
        /// </summary>
        private RadioButton modeFullRadio;
        private GroupBox modeGroup;
        private CheckBox modeSafeCheck;
        private RadioButton modeQuickRadio;
        private CustomTabControl detailTabs;
        private TabPage detailGeneralTab;
        private CheckBox getMappedImageDetailsCheckBox;
        private CheckBox getHeapDetailsCheckBox;
        private GroupBox exportGroup;
        private CheckBox enableDisposeTrackingCheckBox;
        private LinkLabel helpLink;
        private CheckBox exportFooterCheck;
        private CheckBox exportDelimCheck;
        private CheckBox enableMaxRootPathDepthLimitCheckBox;
        private CheckBox exportEscapeCheck;
        private NumericUpDown exportRowsUpDown;
        private GroupBox columnsGroup;
        private CheckBox getNativeMemoryTriggerStacksCheckBox;
        private Label widthLabel;
        private Label heightLabel;
        private NumericUpDown getNativeMemoryTriggerStacksLowerLimitNumeric;
        private CheckBox getManagedObjectInstancesCheckBox;
        private TabPage columnsTab;
        private GroupBox fontGroup;
        private CheckBox boldCheck;
        private CheckBox italicCheck;
        private Label fontSizeLabel;
        private NumericUpDown fontSizeUpDown;
        private CheckBox memoryGetIoTriggerStacksCheckBox;
        private CheckBox memoryGetSocketsIncludeDataCheckBox;
        private CheckBox fontAntiAliasCheck;
        private Label opacityLabel;
        private NumericUpDown memoryGetIoDataLimitNumeric;
        private CheckBox memoryGetIoIncludeDataCheckBox;
        private CheckBox memoryGetIoApisCheckBox;
        private CheckBox memoryGetDebugApisCheckBox;
        private CheckBox hideTitleCheck;
        private CheckBox lockSizeCheck;
        private RadioButton alignLeftRadio;
        private RadioButton alignRightRadio;
        private Label alignLabel;
        private ToolTip hintTips;
        private Label speedLabel;
        private NumericUpDown performanceThresholdCyclesNumeric;
        private Label sampleLabel;
        private NumericUpDown performanceThresholdOptimizationWarningNumeric;
        private CheckBox autoResizeCheck;
        private CheckBox autoSaveCheck;
        private GroupBox filtersGroup;
        private GroupBox outputGroup;
        private Button refreshButton;
        private CheckBox showNamesCheck;
        private CheckBox hasWsaAsyncSupportCheckBox;
        private CheckBox hasIoAsyncSupportCheckBox;
        private GroupBox linesGroup;
        private CheckBox showLegendCheck;
        private TabPage legendTab;
        private TabControl rootTabs;
        private TabPage rootGeneralTab;
        private CheckBox performanceInstrumentationMyFocusEnabledCheckBox;
        private TabPage miscTab;
        private CustomTabControl miscTabs;
        private TabPage filterTab;
        private Controls.InstrumentationFilter.InstrumentationFilterControl includeEntriesControl;
        private TabPage excludeTab;
        private Controls.InstrumentationFilter.InstrumentationFilterControl excludeEntriesControl;
        private CheckBox selectiveInstrumentationCheckBox;
        /// <summary>
        /// Same sibling rule: these radio buttons exclude each other only when they share a parent
        /// container.
        /// </summary>
        private RadioButton scopeAllRadio;
        private RadioButton performanceMyFocusTypeRadioButton;
        private TextBox mySimplifyTextBox;
        private TextBox myFocusTextBox;
        private CustomTabControl secondaryTabs;
        private TabPage previewTab;
        private GroupBox previewGroup;
        private PictureBox previewImage;
        private LinkLabel docsLink;
        private RadioButton performanceInstrumentationRadioButton;
        private RadioButton memoryRadio;
        private RadioButton systemEventsRadioButton;
        private LinkLabel memoryLink;
        private LinkLabel supportLink;
        private TabPage aboutTab;
        private TabPage licenseTab;
        private GroupBox licenseGroup;
        private Label licenseLabel;
        private ComboBox languageCombo;
        private LinkLabel privacyLink;
        private GroupBox languageGroup;
        private ComboBox namespaceDisplayComboBox;
        private Label timeZoneLabel;
        private CheckBox showTreeIndentCheckBox;
        private Infralution.Controls.UniversalEditBox fontEditBox;
        private Label notesLabel;
        private RadioButton sortDescRadio;
    }
}
