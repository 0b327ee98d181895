/*
 * Holds the state of a dockable WinForms panel: a sealed DockContent subclass that also implements
 * several application interfaces and ISupportInitialize. It declares a byte-to-megabyte constant,
 * status flags, paths, a project reference, a per-control bool map, a large set of controls, menu
 * items and toolbar buttons, and delegate fields for project events. Readonly fields are fixed
 * once construction ends. Other fields begin at their defaults (false, null, zero) until code
 * assigns them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using WeifenLuo.WinFormsUI.Docking;

namespace App.Options
{
	[Guid("4CB2C5AE-EA96-47a7-A738-8930C9EDE887")]
	internal sealed partial class TraceSettingsPanel : DockContent, IProjectDockContent, IDockContent, IContextMenuStripHost, ISupportInitialize, IShutdownGuard
	{
		/// <summary>
		/// Equals 1024 × 1024. For example, 5242880 bytes divided by it gives 5 megabytes, and 3 ×
		/// it gives 3145728 bytes. Because it is an int, 2048 × it is 2147483648, one past
		/// int.MaxValue. In unchecked int arithmetic that product wraps to a negative number, so a
		/// cast to long is needed first.
		/// </summary>
		private const int BytesPerMegabyte = 1048576;

		/// <summary>
		/// Like every non-readonly field here, starts as false, null or zero until assigned.
		/// </summary>
		private bool connectionVerified;
		private bool isConfigSaved;
		/// <summary>
		/// Readonly, so it can only be set in its initializer or a constructor and stays fixed for
		/// the life of the panel.
		/// </summary>
		private readonly bool skipBackgroundCheck;
		private Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Project project;
		private ToggleMode optionsModel;
		/// <summary>
		/// Holds DateTime.MinValue until the first assignment, so a comparison made before any save
		/// sees the earliest possible value.
		/// </summary>
		private DateTime lastSaveTime;
		private string projectPath;
		private ProjectNode tabState;
		/// <summary>
		/// Keyed by Control instance with one bool per control. Dictionary keys are unique, so Add
		/// with a control already present throws, while the indexer overwrites its entry.
		/// </summary>
		private readonly Dictionary<Control, bool> enabledStates;
		private bool running;
		private string samplesDir;
		private bool hasOutputFiles;
		private readonly string placeholder;

		private Button okButton;
		private Button cancelButton;
		private Button applyButton;
		private Button browseButton;
		private Button resetButton;
		private Button addButton;
		private Button browseButton2;
		private CheckBox checkBox01;
		private CheckBox outputFileCheckBox;
		private CheckBox checkBox03;
		private CheckBox checkBox04;
		private CheckBox outputDirCheckBox;
		private CheckBox enableTargetCheckBox;
		private CheckBox checkBox07;
		private CheckBox checkBox08;
		private CheckBox checkBox09;
		private CheckBox checkBox10;
		private CheckBox checkBox11;
		private CheckBox checkBox12;
		private CheckBox checkBox13;
		private CheckBox checkBox14;
		private CheckBox checkBox15;
		private CheckBox checkBox16;
		private CheckBox checkBox17;
		private CheckBox checkBox18;
		private CheckBox confirmCheckBox;
		private CheckBox cacheSizeCheckBox;
		private CheckBox checkBox21;
		private CheckBox checkBox22;
		private CheckBox advancedCheck;
		private RadioButton fullModeRadio;
		private RadioButton useFileRadioButton;
		private NumericUpDown minInput;
		private NumericUpDown cacheSizeNumeric;
		private GroupBox groupBox01;
		private GroupBox groupBox02;
		private GroupBox groupBox03;
		private GroupBox groupBox04;
		private GroupBox groupBox05;
		private GroupBox groupBox06;
		private GroupBox groupBox07;
		private GroupBox groupBox08;
		private GroupBox groupBox09;
		private GroupBox groupBox10;
		private GroupBox formatGroup;
		private GroupBox groupBox12;
		private Label label01;
		private Label label02;
		private Label label03;
		private Label label04;
		private Label label05;
		private Label label06;
		private Label label07;
		private Label label08;
		private Label label09;
		private Label label10;
		private Label label11;
		private Label label12;
		private Label label13;
		private Label label14;
		private Label label15;
		private Label label16;
		private Label label17;
		private Label label18;
		private Label label19;
		private Label label20;
		private Label label21;
		private IisWebSiteSelectorForm optionsPresenter;
		private Pelreza.SpeedTrace.UserInterface.ServiceSelector.ServiceSelector serviceSelector;
		private Pelreza.SpeedTrace.UserInterface.IISWebSiteSelector.IISWebSiteSelector siteSelector;
		private NumericUpDown numericUpDown01;
		private NumericUpDown numericUpDown02;
		private NumericUpDown numericUpDown03;
		private NumericUpDown numericUpDown04;
		private NumericUpDown storageMultiplierNumeric;
		private Panel outputHost;
		private Panel logHost;
		private Panel statsHost;
		private Panel traceHost;
		private Panel summaryHost;
		/// <summary>
		/// These radio buttons are public fields, unlike the other controls, so code outside the
		/// class can read and change them directly.
		/// </summary>
		public RadioButton PrimaryRadio;
		public RadioButton SecondaryRadio;
		private RadioButton tertiaryRadio;
		public RadioButton RemoteRadioButton;
		private TabPage tabPage01;
		private TabPage tabPage02;
		private TextBox nameBox;
		private NumericUpDown numericUpDown06;
		private TextBox outputDirBox;
		private TextBox outputFileTextBox;
		private TextBox serviceNameTextBox;
		private TextBox targetTextBox;
		private TextBox computerNameTextBox;
		private TextBox siteTextBox;
		private NumericUpDown limitInput;
		private TraceViewerProxy session;
		private NumericUpDown cacheLimitNumeric;
		private Label cacheSizeLabel;
		private NumericUpDown limitNumeric;
		private Label limitLabel;
		private GroupBox groupBox13;
		private CheckBox checkBox24;
		private CheckBox checkBox25;
		private CheckBox checkBox26;
		private TabPage tabPage03;
		private CheckBox checkBox27;
		private TabPage tabPage04;
		private CheckBox checkBox28;
		private CheckBox checkBox29;
		private CheckBox checkBox30;
		private CheckBox checkBox31;
		private CheckBox checkBox32;
		private TabPage tabPage05;
		/// <summary>
		/// Readonly fixes which object this field refers to, but the referenced object itself can
		/// still change.
		/// </summary>
		private readonly PerformanceCounterCollection progressPanel;
		private Infralution.Controls.VirtualTree.Column column01;
		private Infralution.Controls.VirtualTree.Column column02;
		private TabPage tabPage06;
		private TabControl tabControl01;
		private TabPage tabPage07;
		private CheckBox autoSaveCheck;
		private Infralution.Controls.VirtualTree.CellEditor cellEditor;
		private NumericUpDown numericUpDown10;
		private Label label24;
		private Panel progressHost;
		private CheckBox checkBox34;
		private CheckBox checkBox35;
		private CheckBox checkBox36;
		private Label label25;
		private Label label26;
		private Label label27;
		private NumericUpDown numericUpDown11;
		private NumericUpDown numericUpDown12;
		private NumericUpDown numericUpDown13;
		private ActionButton actionButton;
		/// <summary>
		/// MainMenu, MenuItem and ToolBarButton come from the older WinForms menu and toolbar
		/// model. They are declared alongside the ToolStrip controls further down.
		/// </summary>
		private MainMenu mainMenu;
		private ImageList imageList;
		private ToolBarButton toolBarButton;
		/// <summary>
		/// IContainer extends IDisposable, and disposing the container disposes every component
		/// added to it. Components placed here therefore share one cleanup call.
		/// </summary>
		private IContainer components;
		private MenuItem menuItem01;
		private RadioButton radioButton01;
		private RadioButton radioButton02;
		/// <summary>
		/// An ErrorProvider shows an icon with a message beside a control, once that control's
		/// error text is set to a non-empty string.
		/// </summary>
		private readonly ErrorProvider errorHints;
		private MenuItem menuItem02;
		private MenuItem menuItem03;
		private MenuItem menuItem04;
		private MenuItem menuItem05;
		private MenuItem menuItem06;
		private MenuItem menuItem07;
		private MenuItem menuItem08;
		private MenuItem menuItem09;
		private TabControl optionsTabControl;
		private TabPage tabPage08;
		private TabPage tabPage09;
		private RadioButton firstRadio;
		private RadioButton secondRadio;
		private TabPage tabPage10;
		private TabControl tabControl03;
		private TabControl tabControl04;
		private TabPage tabPage11;
		private GroupBox groupBox14;
		private GroupBox groupBox15;
		private Button button08;
		private Button button09;
		private NumericUpDown numericUpDown14;
		private CheckBox checkBox37;
		private Label label28;
		private TextBox textBox08;
		private Label label29;
		private TextBox textBox09;
		private Label label30;
		private Label label31;
		private NumericUpDown numericUpDown15;
		private ComboBox comboBox01;
		private ComboBox comboBox02;
		private NumericUpDown numericUpDown16;
		private Label label32;
		private TabPage tabPage12;
		private CheckBox checkBox38;
		private CheckBox checkBox39;
		private GroupBox groupBox16;
		private Button button10;
		private NumericUpDown numericUpDown17;
		private CheckBox checkBox40;
		private Label label33;
		private TextBox textBox10;
		private Label label34;
		private TextBox textBox11;
		private Label label35;
		private Button button11;
		private ComboBox comboBox03;
		private Label label36;
		private NumericUpDown numericUpDown18;
		private TabPage tabPage13;
		private TabControl tabControl05;
		private TabPage tabPage14;
		private CheckBox checkBox41;
		private CheckBox checkBox42;
		private CheckBox checkBox43;
		private TabPage tabPage15;
		private GroupBox groupBox17;
		private CheckBox checkBox44;
		private Button button12;
		private TextBox textBox12;
		private CheckBox checkBox45;
		private Button button13;
		private TextBox textBox13;
		private GroupBox groupBox18;
		private CheckBox checkBox46;
		private Button button14;
		private TextBox textBox14;
		private CheckBox checkBox47;
		private Button button15;
		private TextBox textBox15;
		private GroupBox groupBox19;
		private Button button16;
		private TextBox textBox16;
		private GroupBox groupBox20;
		private CheckBox checkBox48;
		private Button button17;
		private TextBox textBox17;
		private CheckBox checkBox49;
		private Button button18;
		private TextBox textBox18;
		private TabPage outputTabPage;
		private CheckBox checkBox50;
		private TabPage tabPage17;
		private Button button19;
		private TabPage tabPage18;
		private CheckBox checkBox51;
		private CheckBox checkBox52;
		private ToolTip toolTip;
		private Label label37;
		private CheckBox confirmCheck;
		private CheckBox checkBox54;
		private GroupBox groupBox21;
		private TextBox serviceFilterTextBox;
		private GroupBox groupBox22;
		private CheckBox serviceCheckBox;
		private Label label38;
		private CheckBox checkBox56;
		/// <summary>
		/// These four editor controls are readonly, so each reference is set once during
		/// construction and is never replaced afterwards.
		/// </summary>
		private readonly FilterEditorControl tracePanel;
		private readonly FilterEditorControl statsPanel;
		private readonly FilterEditorControl logPanel;
		private readonly ThreadFilterEditorControl summaryPanel;
		private GroupBox contentGroupBox;
		private GroupBox groupBox24;
		private Label label39;
		private Label label40;
		private Label label41;
		private Label label42;
		private TabPage tabPage19;
		private CheckBox fullCaptureCheckBox;
		private CheckBox verboseCheckBox;
		private CheckBox checkBox59;
		private CheckBox autoSaveCheckBox;
		private CheckBox continuousCheckBox;
		private TabPage tabPage20;
		private Label label43;
		private readonly BlackboxFilterEditorControl settingsHolder;
		private Label label44;
		private TextBox fileNameTextBox;
		/// <summary>
		/// Separate from the MainMenu above: ToolStrip buttons and separators are laid out in the
		/// order they appear in the strip's Items collection.
		/// </summary>
		private ToolStrip toolStrip;
		private ToolStripButton saveButton;
		private ToolStripSeparator toolStripSeparator01;
		private ToolStripButton previousButton;
		private ToolStripButton nextButton;
		private ToolStripButton pauseButton;
		private ToolStripSeparator toolStripSeparator02;
		private Label label45;
		private NumericUpDown stepInput;
		private TabControl tabControl06;
		private TabPage tabPage21;
		private TabPage tabPage22;
		private Button button20;
		private Label label46;
		private TextBox pathTextBox;
		/// <summary>
		/// A ToolStripContainer has edge panels that hold tool strips around a central content
		/// panel, so the tool strip can be docked at any side.
		/// </summary>
		private ToolStripContainer toolStripContainer;

		/// <summary>
		/// Delegate fields hold null until a handler is combined in. Invoking one while it is null
		/// throws NullReferenceException, so each call needs a null check first.
		/// </summary>
		private Pelreza.SpeedTrace.TraceAgent.RemoteObject.AnimatorCallbackHandler animatorCallback;
		/// <summary>
		/// Multicast delegate: combining handlers with += runs them in the order they were added,
		/// and -= removes the most recently added matching entry.
		/// </summary>
		private ModifiedEventHandler projectRenamed;
		private ProjectEventHandler projectChangedHandler;
		private ProjectEventHandler traceStopped;
		private ProjectEventHandler selectionChangedHandler;
		private ProjectEventHandler applyRequestedHandler;
		private ProjectMessageHandler errorRaised;
	}
}
