/*
 * Declares the state and control fields of a sealed, internal form derived from DockContent in the
 * WeifenLuo docking library, so the form can be hosted as a dockable panel. It also implements
 * several application interfaces, among them ISupportInitialize and IShutdownPolicy. The fields
 * fall into three groups: bookkeeping state (flags, the loaded project, its file path and last
 * save time), a large set of Windows Forms controls arranged in tab pages, group boxes and panels,
 * and handler references held by the form. These declarations carry no logic, so they set no call
 * order or data path of their own.
 */
using System;
using System.ComponentModel;

using WeifenLuo.WinFormsUI.Docking;

namespace App
{
	[System.Runtime.InteropServices.Guid("4CB2C5AE-EA96-47a7-A738-8930C9EDE887")]
	internal sealed partial class TraceConfigurationForm : DockContent, IProjectDocument, IDockContent, IContextMenuStripHost, ISupportInitialize, IShutdownPolicy
	{
		/// <summary>
		/// Equals 1024 × 1024, so megabytes times this constant gives bytes: 4 MB becomes 4 ×
		/// 1048576 = 4194304. Multiplied in int arithmetic it fits only up to 2047 MB (2146435072
		/// bytes); 2048 × 1048576 is 2^31 and exceeds int.MaxValue, so larger sizes need long
		/// arithmetic.
		/// </summary>
		private const int MegabyteInBytes = 1048576;

		/// <summary>
		/// Like the other bool fields, this and the next flag start as false until assigned.
		/// </summary>
		private bool isUpdating;
		private bool isDirty;
		/// <summary>
		/// Being readonly, this can be set only in a field initializer or constructor, so its value
		/// is fixed for the whole lifetime of one form instance.
		/// </summary>
		private readonly bool isReadOnly;
		/// <summary>
		/// A reference field, so it is null until a project is assigned; code that reads it before
		/// then must allow for null.
		/// </summary>
		private Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Project project;
		private ConfigurationState currentState;
		/// <summary>
		/// Until assigned, this holds default(DateTime), which is DateTime.MinValue, so it cannot
		/// be confused with a real save time.
		/// </summary>
		private DateTime lastSavedAt;
		private string filePath;
		private ProjectNode treeModel;
		/// <summary>
		/// Readonly fixes only the dictionary reference after construction; entries can still be
		/// added, changed or removed. Each control maps to exactly one flag: Add with a control
		/// that is already a key throws ArgumentException, while assigning through the indexer
		/// overwrites the old flag.
		/// </summary>
		private readonly System.Collections.Generic.Dictionary<System.Windows.Forms.Control, bool> controlEnabledStates;
		private bool isLoadingServices;
		private string selectedServiceName;
		private bool hasPendingChanges;
		/// <summary>
		/// Readonly, so this path is fixed once construction finishes.
		/// </summary>
		private readonly string defaultPagePath;

		private System.Windows.Forms.Button browseServiceButton;
		private System.Windows.Forms.Button browseProcessButton;
		private System.Windows.Forms.Button removeRuleButton;
		private System.Windows.Forms.Button selectServiceButton;
		private System.Windows.Forms.Button moveDownButton;
		private System.Windows.Forms.Button selectIisSiteButton;
		private System.Windows.Forms.Button browseButton;
		private System.Windows.Forms.CheckBox enableTracingCheckBox;
		private System.Windows.Forms.CheckBox enableSamplingCheckBox;
		private System.Windows.Forms.CheckBox logRequestsCheckBox;
		private System.Windows.Forms.CheckBox logResponsesCheckBox;
		private System.Windows.Forms.CheckBox includeStackTracesCheckBox;
		private System.Windows.Forms.CheckBox autoStartCheckBox;
		private System.Windows.Forms.CheckBox minimizeToTrayCheckBox;
		private System.Windows.Forms.CheckBox showTooltipsCheckBox;
		private System.Windows.Forms.CheckBox compressOutputCheckBox;
		private System.Windows.Forms.CheckBox verboseLoggingCheckBox;
		private System.Windows.Forms.CheckBox dailyRotationCheckBox;
		private System.Windows.Forms.CheckBox encryptCredentialsCheckBox;
		private System.Windows.Forms.CheckBox alertOnErrorCheckBox;
		private System.Windows.Forms.CheckBox alertOnWarningCheckBox;
		private System.Windows.Forms.CheckBox showTimestampsCheckBox;
		private System.Windows.Forms.CheckBox showThreadIdsCheckBox;
		private System.Windows.Forms.CheckBox showProcessNamesCheckBox;
		private System.Windows.Forms.CheckBox groupByServiceCheckBox;
		private System.Windows.Forms.CheckBox confirmCheckBox;
		private System.Windows.Forms.CheckBox captureArgumentsCheckBox;
		private System.Windows.Forms.CheckBox captureReturnValuesCheckBox;
		private System.Windows.Forms.CheckBox captureExceptionsCheckBox;
		private System.Windows.Forms.CheckBox captureSqlCheckBox;
		private System.Windows.Forms.RadioButton fullModeRadioButton;
		private System.Windows.Forms.RadioButton attachRadioButton;
		private System.Windows.Forms.NumericUpDown maxDepthNumeric;
		private System.Windows.Forms.NumericUpDown maxEntriesNumeric;
		private System.Windows.Forms.GroupBox generalGroupBox;
		private System.Windows.Forms.GroupBox samplingGroupBox;
		private System.Windows.Forms.GroupBox loggingGroupBox;
		private System.Windows.Forms.GroupBox displayGroupBox;
		private System.Windows.Forms.GroupBox alertsGroupBox;
		private System.Windows.Forms.GroupBox storageGroupBox;
		private System.Windows.Forms.GroupBox iisGroupBox;
		private System.Windows.Forms.GroupBox networkGroupBox;
		private System.Windows.Forms.GroupBox serviceGroupBox;
		private System.Windows.Forms.GroupBox filterGroupBox;
		private System.Windows.Forms.GroupBox reportGroupBox;
		private System.Windows.Forms.GroupBox exportGroupBox;
		private System.Windows.Forms.Label generalLabel;
		private System.Windows.Forms.Label samplingRateLabel;
		private System.Windows.Forms.Label loggingLevelLabel;
		private System.Windows.Forms.Label displayLabel;
		private System.Windows.Forms.Label statusLabel;
		private System.Windows.Forms.Label storagePathLabel;
		private System.Windows.Forms.Label securityLabel;
		private System.Windows.Forms.Label networkLabel;
		private System.Windows.Forms.Label serviceLabel;
		private System.Windows.Forms.Label filterLabel;
		private System.Windows.Forms.Label reportLabel;
		private System.Windows.Forms.Label exportLabel;
		private System.Windows.Forms.Label timeoutLabel;
		private System.Windows.Forms.Label portLabel;
		private System.Windows.Forms.Label hostLabel;
		private System.Windows.Forms.Label userNameLabel;
		private System.Windows.Forms.Label passwordLabel;
		private System.Windows.Forms.Label bufferSizeLabel;
		private System.Windows.Forms.Label retentionLabel;
		private System.Windows.Forms.Label intervalLabel;
		private System.Windows.Forms.Label pathLabel;
		private AppPoolPickerForm filterModelBinding;
		private Pelreza.SpeedTrace.UserInterface.ServiceSelector.ServiceSelector serviceChooser;
		private Pelreza.SpeedTrace.UserInterface.IISWebSiteSelector.IISWebSiteSelector iisSiteChooser;
		private System.Windows.Forms.NumericUpDown retryCountNumeric;
		private System.Windows.Forms.NumericUpDown retryDelayNumeric;
		private System.Windows.Forms.NumericUpDown bufferCountNumeric;
		private System.Windows.Forms.NumericUpDown flushIntervalNumeric;
		private System.Windows.Forms.NumericUpDown portNumeric;
		private System.Windows.Forms.Panel generalPanel;
		private System.Windows.Forms.Panel samplingPanel;
		private System.Windows.Forms.Panel loggingPanel;
		private System.Windows.Forms.Panel displayPanel;
		private System.Windows.Forms.Panel storagePanel;
		/// <summary>
		/// Unlike almost every other control field, this one and the next, plus iisRadioButton, are
		/// public, so other code in the same assembly can read or change them directly. Because the
		/// class is internal, code outside the assembly still cannot reach them.
		/// </summary>
		public System.Windows.Forms.RadioButton summaryOptionRadioButton;
		public System.Windows.Forms.RadioButton detailedOptionRadioButton;
		private System.Windows.Forms.RadioButton compactOptionRadioButton;
		public System.Windows.Forms.RadioButton iisRadioButton;
		private System.Windows.Forms.TabPage generalTab;
		private System.Windows.Forms.TabPage samplingTab;
		private System.Windows.Forms.TextBox hostTextBox;
		private System.Windows.Forms.NumericUpDown timeoutNumeric;
		private System.Windows.Forms.TextBox userNameTextBox;
		private System.Windows.Forms.TextBox pathTextBox;
		private System.Windows.Forms.TextBox storagePathTextBox;
		private System.Windows.Forms.TextBox reportPathTextBox;
		private System.Windows.Forms.TextBox exportPathTextBox;
		private System.Windows.Forms.TextBox filterExpressionTextBox;
		private System.Windows.Forms.NumericUpDown sampleRateNumeric;
		private ReflectionTreeHost sinkSettings;
		private System.Windows.Forms.NumericUpDown thresholdNumeric;
		private System.Windows.Forms.Label thresholdLabel;
		private System.Windows.Forms.NumericUpDown limitNumeric;
		private System.Windows.Forms.Label limitLabel;
		private System.Windows.Forms.GroupBox thresholdGroupBox;
		private System.Windows.Forms.CheckBox alertEmailCheckBox;
		private System.Windows.Forms.CheckBox alertSoundCheckBox;
		private System.Windows.Forms.CheckBox alertPopupCheckBox;
		private System.Windows.Forms.TabPage alertsTab;
		private System.Windows.Forms.CheckBox autoRefreshCheckBox;
		private System.Windows.Forms.TabPage advancedTab;
		private System.Windows.Forms.CheckBox showHiddenCheckBox;
		private System.Windows.Forms.CheckBox useDarkThemeCheckBox;
		private System.Windows.Forms.CheckBox compactRowsCheckBox;
		private System.Windows.Forms.CheckBox expandAllCheckBox;
		private System.Windows.Forms.CheckBox confirmDeleteCheckBox;
		private System.Windows.Forms.TabPage columnsTab;
		/// <summary>
		/// The reference is fixed after construction; the model it points to can still change.
		/// </summary>
		private readonly TreeViewModel columnsViewModel;
		/// <summary>
		/// Columns of an Infralution VirtualTree control; the cell editor declared further down
		/// comes from the same library.
		/// </summary>
		private Infralution.Controls.VirtualTree.Column nameColumn;
		private Infralution.Controls.VirtualTree.Column valueColumn;
		private System.Windows.Forms.TabPage mappingTab;
		private System.Windows.Forms.TabControl mappingTabControl;
		private System.Windows.Forms.TabPage mappingEditorTab;
		private System.Windows.Forms.CheckBox mappingEnabledCheckBox;
		private Infralution.Controls.VirtualTree.CellEditor mappingCellEditor;
		private System.Windows.Forms.NumericUpDown mappingPriorityNumeric;
		private System.Windows.Forms.Label mappingPriorityLabel;
		private System.Windows.Forms.Panel mappingPanel;
		private System.Windows.Forms.CheckBox mappingCaseSensitiveCheckBox;
		private System.Windows.Forms.CheckBox mappingRegexCheckBox;
		private System.Windows.Forms.CheckBox mappingInvertCheckBox;
		private System.Windows.Forms.Label mappingSourceLabel;
		private System.Windows.Forms.Label mappingTargetLabel;
		private System.Windows.Forms.Label mappingPatternLabel;
		private System.Windows.Forms.NumericUpDown mappingOffsetNumeric;
		private System.Windows.Forms.NumericUpDown mappingWidthNumeric;
		private System.Windows.Forms.NumericUpDown mappingHeightNumeric;
		private DisplaySettings displaySettings;
		/// <summary>
		/// MainMenu and MenuItem belong to the older Windows Forms menu API. The ToolStrip declared
		/// further down belongs to the newer one, so this form declares fields of both menu
		/// families.
		/// </summary>
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.ImageList toolImageList;
		/// <summary>
		/// ToolBarButton is the button type of the older ToolBar control, distinct from the
		/// ToolStripButton fields below.
		/// </summary>
		private System.Windows.Forms.ToolBarButton toolBarButton;
		/// <summary>
		/// In the usual Windows Forms pattern, an IContainer gathers non-visual components so they
		/// can be disposed together when the form is disposed.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MenuItem fileMenuItem;
		private System.Windows.Forms.RadioButton exportRadioButton;
		private System.Windows.Forms.RadioButton importRadioButton;
		/// <summary>
		/// Readonly, so the ErrorProvider instance is fixed after construction; errors set on
		/// individual controls through it can still change.
		/// </summary>
		private readonly System.Windows.Forms.ErrorProvider validationErrorProvider;
		private System.Windows.Forms.MenuItem saveMenuItem;
		private System.Windows.Forms.MenuItem openMenuItem;
		private System.Windows.Forms.MenuItem resetMenuItem;
		private System.Windows.Forms.MenuItem helpMenuItem;
		private System.Windows.Forms.MenuItem aboutMenuItem;
		private System.Windows.Forms.MenuItem exitMenuItem;
		private System.Windows.Forms.MenuItem editMenuItem;
		private System.Windows.Forms.MenuItem viewMenuItem;
		private System.Windows.Forms.TabControl mainTabControl;
		private System.Windows.Forms.TabPage connectionTab;
		private System.Windows.Forms.TabPage modeTab;
		private System.Windows.Forms.RadioButton lightModeRadioButton;
		private System.Windows.Forms.RadioButton darkModeRadioButton;
		private System.Windows.Forms.TabPage reportTab;
		private System.Windows.Forms.TabControl reportTabControl;
		private System.Windows.Forms.TabControl serviceTabControl;
		private System.Windows.Forms.TabPage serviceTab;
		private System.Windows.Forms.GroupBox serviceListGroupBox;
		private System.Windows.Forms.GroupBox serviceDetailsGroupBox;
		private System.Windows.Forms.Button connectButton;
		private System.Windows.Forms.Button disconnectButton;
		private System.Windows.Forms.NumericUpDown serviceIntervalNumeric;
		private System.Windows.Forms.CheckBox serviceEnabledCheckBox;
		private System.Windows.Forms.Label serviceNameLabel;
		private System.Windows.Forms.TextBox serviceNameTextBox;
		private System.Windows.Forms.Label serviceUrlLabel;
		private System.Windows.Forms.TextBox serviceUrlTextBox;
		private System.Windows.Forms.Label serviceOwnerLabel;
		private System.Windows.Forms.Label serviceTimeoutLabel;
		private System.Windows.Forms.NumericUpDown serviceTimeoutNumeric;
		private System.Windows.Forms.ComboBox serviceTypeComboBox;
		private System.Windows.Forms.ComboBox serviceProtocolComboBox;
		private System.Windows.Forms.NumericUpDown serviceRetriesNumeric;
		private System.Windows.Forms.Label serviceRetriesLabel;
		private System.Windows.Forms.TabPage iisTab;
		private System.Windows.Forms.CheckBox iisEnabledCheckBox;
		private System.Windows.Forms.CheckBox iisSecureCheckBox;
		private System.Windows.Forms.GroupBox iisSiteGroupBox;
		private System.Windows.Forms.Button iisRefreshButton;
		private System.Windows.Forms.NumericUpDown iisPortNumeric;
		private System.Windows.Forms.CheckBox iisAutoStartCheckBox;
		private System.Windows.Forms.Label iisAppPoolLabel;
		private System.Windows.Forms.TextBox iisAppPoolTextBox;
		private System.Windows.Forms.Label iisPhysicalPathLabel;
		private System.Windows.Forms.TextBox iisPhysicalPathTextBox;
		private System.Windows.Forms.Label iisBindingLabel;
		private System.Windows.Forms.Button iisBrowseButton;
		private System.Windows.Forms.ComboBox iisBindingComboBox;
		private System.Windows.Forms.Label iisTimeoutLabel;
		private System.Windows.Forms.NumericUpDown iisTimeoutNumeric;
		private System.Windows.Forms.TabPage routingTab;
		private System.Windows.Forms.TabControl routingTabControl;
		private System.Windows.Forms.TabPage routeEditorTab;
		private System.Windows.Forms.CheckBox routeEnabledCheckBox;
		private System.Windows.Forms.CheckBox routeSecureCheckBox;
		private System.Windows.Forms.CheckBox routeLoggingCheckBox;
		private System.Windows.Forms.TabPage routeListTab;
		private System.Windows.Forms.GroupBox routeGroupBox;
		private System.Windows.Forms.CheckBox routeActiveCheckBox;
		private System.Windows.Forms.Button routeAddButton;
		private System.Windows.Forms.TextBox routeNameTextBox;
		private System.Windows.Forms.CheckBox routeMatchCheckBox;
		private System.Windows.Forms.Button routeRemoveButton;
		private System.Windows.Forms.TextBox routePathTextBox;
		private System.Windows.Forms.GroupBox routeTargetGroupBox;
		private System.Windows.Forms.CheckBox routeTargetEnabledCheckBox;
		private System.Windows.Forms.Button routeTargetBrowseButton;
		private System.Windows.Forms.TextBox routeTargetTextBox;
		private System.Windows.Forms.CheckBox routeTargetSecureCheckBox;
		private System.Windows.Forms.Button routeTargetTestButton;
		private System.Windows.Forms.TextBox routeTargetHostTextBox;
		private System.Windows.Forms.GroupBox routeHeaderGroupBox;
		private System.Windows.Forms.Button routeHeaderAddButton;
		private System.Windows.Forms.TextBox routeHeaderValueTextBox;
		private System.Windows.Forms.GroupBox routeQueryGroupBox;
		private System.Windows.Forms.CheckBox routeQueryEnabledCheckBox;
		private System.Windows.Forms.Button routeQueryRemoveButton;
		private System.Windows.Forms.TextBox routeQueryValueTextBox;
		private System.Windows.Forms.CheckBox routeQueryRequiredCheckBox;
		private System.Windows.Forms.Button routeQueryAddButton;
		private System.Windows.Forms.TextBox routeQueryNameTextBox;
		private System.Windows.Forms.TabPage routeAuthTab;
		private System.Windows.Forms.CheckBox routeAuthEnabledCheckBox;
		private System.Windows.Forms.TabPage routeCacheTab;
		private System.Windows.Forms.TabPage routeRewriteTab;
		private System.Windows.Forms.CheckBox routeRewriteEnabledCheckBox;
		private System.Windows.Forms.CheckBox routeRewriteAnchoredCheckBox;
		/// <summary>
		/// A ToolTip component; it shows hint text for controls that are registered with it.
		/// </summary>
		private System.Windows.Forms.ToolTip hintToolTip;
		private System.Windows.Forms.Label hintLabel;
		private System.Windows.Forms.CheckBox hintShowCheckBox;
		private System.Windows.Forms.CheckBox hintDelayCheckBox;
		private System.Windows.Forms.GroupBox hintGroupBox;
		private System.Windows.Forms.TextBox nameTextBox;
		private System.Windows.Forms.GroupBox targetGroupBox;
		private System.Windows.Forms.CheckBox defaultCheckBox;
		private System.Windows.Forms.Label hintOptionLabel;
		private System.Windows.Forms.CheckBox hintOptionEnabledCheckBox;
		/// <summary>
		/// These three colour panels and the severity table below are readonly, so each keeps the
		/// instance it was given during construction.
		/// </summary>
		private readonly ResourcePanel primaryColorSpinner;
		private readonly ResourcePanel secondaryColorSpinner;
		private readonly ResourcePanel accentColorSpinner;
		private readonly OverviewPanel severityTable;
		private System.Windows.Forms.GroupBox optionsGroupBox;
		private System.Windows.Forms.GroupBox fontGroupBox;
		private System.Windows.Forms.Label fontNameLabel;
		private System.Windows.Forms.Label fontSizeLabel;
		private System.Windows.Forms.Label colorLabel;
		private System.Windows.Forms.Label opacityLabel;
		private System.Windows.Forms.TabPage appearanceTab;
		private System.Windows.Forms.CheckBox boldCheckBox;
		private System.Windows.Forms.CheckBox italicCheckBox;
		private System.Windows.Forms.CheckBox underlineCheckBox;
		private System.Windows.Forms.CheckBox strikeoutCheckBox;
		private System.Windows.Forms.CheckBox antialiasCheckBox;
		private System.Windows.Forms.TabPage fontTab;
		private System.Windows.Forms.Label fontPreviewLabel;
		/// <summary>
		/// Readonly like the panels above; the FontSetting instance cannot be swapped after
		/// construction.
		/// </summary>
		private readonly FontSetting fontSetting;
		private System.Windows.Forms.Label fontSizeCaptionLabel;
		private System.Windows.Forms.TextBox fontNameTextBox;
		private System.Windows.Forms.ToolStrip toolStrip;
		private System.Windows.Forms.ToolStripButton newToolButton;
		private System.Windows.Forms.ToolStripSeparator firstSeparator;
		private System.Windows.Forms.ToolStripButton openToolButton;
		private System.Windows.Forms.ToolStripButton saveToolButton;
		private System.Windows.Forms.ToolStripButton refreshToolButton;
		private System.Windows.Forms.ToolStripSeparator secondSeparator;
		private System.Windows.Forms.Label toolStripCaptionLabel;
		private System.Windows.Forms.NumericUpDown toolStripCountNumeric;
		private System.Windows.Forms.TabControl profileTabControl;
		private System.Windows.Forms.TabPage profileTab;
		private System.Windows.Forms.TabPage profileDetailsTab;
		private System.Windows.Forms.Button profileApplyButton;
		private System.Windows.Forms.Label profileNameLabel;
		private System.Windows.Forms.TextBox directoryTextBox;
		private System.Windows.Forms.RadioButton profileDefaultRadioButton;
		private System.Windows.Forms.Label profileTypeLabel;
		private System.Windows.Forms.RadioButton profileCustomRadioButton;
		private System.Windows.Forms.TextBox profileDescriptionTextBox;
		private System.Windows.Forms.ContextMenuStrip profileContextMenu;
		private System.Windows.Forms.CheckBox profileAutoSaveCheckBox;
		/// <summary>
		/// A ToolStripContainer provides panels on each edge where tool strips can be docked around
		/// a central content area.
		/// </summary>
		private System.Windows.Forms.ToolStripContainer profileToolStripContainer;

		private Pelreza.SpeedTrace.TraceAgent.RemoteObject.AnimatorCallbackHandler callbackHandler;
		private ModifiedEventHandler callbackSinkHandle;
		private ProjectEventHandler primaryValueBinding;
		private ProjectEventHandler secondaryValueBinding;
		private ProjectEventHandler tertiaryValueBinding;
		private ProjectEventHandler quaternaryValueBinding;
		private LogEventHandler contextSource;
		/// <summary>
		/// An int field, so it starts at 0 until assigned.
		/// </summary>
		private int pendingCount;
	}
}
