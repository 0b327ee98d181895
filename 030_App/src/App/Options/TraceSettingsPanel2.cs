/*
 * A docking document panel that edits the trace settings of one project, reading the first target
 * computer's first target process to decide which settings tabs stay, which output directory is
 * shown and how several controls start. The constructor builds the designer controls and drops the
 * memory and performance tabs when the project turns on none of their options. It then creates the
 * filter editors and the performance counter list, and wires handlers for load, reload, detail
 * toggling, computer name edits and disk space errors. The five public events keep their
 * subscribers in private delegate fields, added and removed through lock-free compare-and-swap
 * loops so that subscription works from any thread.
 */
#pragma warning disable 108
#pragma warning disable 114
namespace App.Options {
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.IO;
    using System.Runtime.Remoting;
    using System.Runtime.Remoting.Channels;
    using System.Runtime.Remoting.Channels.Http;
    using System.Runtime.Serialization.Formatters;
    using System.Runtime.Serialization.Formatters.Soap;
    
    
    internal sealed partial class TraceSettingsPanel2 : WeifenLuo.WinFormsUI.Docking.DockContent, IProjectDockContent, WeifenLuo.WinFormsUI.Docking.IDockContent, WeifenLuo.WinFormsUI.Docking.IContextMenuStripHost, System.ComponentModel.ISupportInitialize, IShutdownGuard {

        private bool initializing = false;

        private bool modified = false;

        private readonly bool readOnlyMode = false;

        private Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Project project = null;

        private TargetMode targetMode;

        private System.DateTime lastUpdate = System.DateTime.MinValue;

        private string lastMessage = null;

        private ProjectNode projectNode;

        /// <summary>
        /// Keyed by control, so each control has at most one stored flag. The readonly modifier
        /// fixes only which dictionary instance is used, not its contents.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<System.Windows.Forms.Control, bool> controlStates = new System.Collections.Generic.Dictionary<System.Windows.Forms.Control, bool>();

        private bool controlsVisited = false;

        /// <summary>
        /// Read from the configuration once, when the panel is created. A later configuration
        /// change does not reach this field unless the field is reassigned.
        /// </summary>
        private string samplesDirectory = Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.SamplesDir;

        private bool closing = false;

        private System.Windows.Forms.Button button1;

        private System.Windows.Forms.Button button2;

        private System.Windows.Forms.Button button3;

        private System.Windows.Forms.Button button4;

        private System.Windows.Forms.Button button5;

        private System.Windows.Forms.Button button6;

        private System.Windows.Forms.CheckBox checkBox1;

        private System.Windows.Forms.CheckBox checkBox2;

        private System.Windows.Forms.RadioButton radioButton1;

        private System.Windows.Forms.GroupBox groupBox1;

        private System.Windows.Forms.GroupBox groupBox2;

        private System.Windows.Forms.GroupBox groupBox3;

        private System.Windows.Forms.Label selectionLabel;

        private System.Windows.Forms.Label label1;

        private System.Windows.Forms.Label label2;

        private System.Windows.Forms.Label label3;

        private System.Windows.Forms.Label label4;

        private System.Windows.Forms.Label label5;

        private IisWebSiteSelectorForm iisWebSiteSelectorForm;

        private Pelreza.SpeedTrace.UserInterface.ServiceSelector.ServiceSelector serviceSelector;

        private Pelreza.SpeedTrace.UserInterface.IISWebSiteSelector.IISWebSiteSelector iisWebSiteSelector;

        public System.Windows.Forms.RadioButton AttachRadio;

        private System.Windows.Forms.TextBox computerNameTextBox;

        private System.Windows.Forms.TextBox textBox1;

        private System.Windows.Forms.TextBox textBox2;

        private System.Windows.Forms.TextBox textBox3;

        private System.Windows.Forms.TextBox textBox4;

        private System.Windows.Forms.TextBox textBox5;

        private TraceViewerProxy traceViewerProxy;

        private readonly PerformanceCounterCollection performanceCounters;

        private Infralution.Controls.VirtualTree.Column column1;

        private Infralution.Controls.VirtualTree.Column column2;

        private System.Windows.Forms.TabPage tabPage1;

        private Infralution.Controls.VirtualTree.CellEditor cellEditor;

        private System.Windows.Forms.ToolBarButton toolBarButton;

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.MenuItem menuItem1;

        private System.Windows.Forms.RadioButton radioButton2;

        private System.Windows.Forms.RadioButton radioButton3;

        private readonly System.Windows.Forms.ErrorProvider errorProvider = new System.Windows.Forms.ErrorProvider();

        private System.Windows.Forms.MenuItem menuItem2;

        private System.Windows.Forms.MenuItem menuItem3;

        private System.Windows.Forms.MenuItem menuItem4;

        private System.Windows.Forms.MenuItem menuItem5;

        private System.Windows.Forms.MenuItem menuItem6;

        private System.Windows.Forms.MenuItem menuItem7;

        private System.Windows.Forms.MenuItem menuItem8;

        private System.Windows.Forms.MenuItem menuItem9;

        private System.Windows.Forms.TabControl settingsTabControl;

        private System.Windows.Forms.TabPage tabPage2;

        private System.Windows.Forms.TabPage tabPage3;

        private System.Windows.Forms.RadioButton radioButton4;

        private System.Windows.Forms.RadioButton radioButton5;

        private System.Windows.Forms.TabPage tabPage4;

        private System.Windows.Forms.TabControl tabControl1;

        private System.Windows.Forms.CheckBox checkBox3;

        private System.Windows.Forms.CheckBox checkBox4;

        private System.Windows.Forms.TabPage tabPage5;

        private System.Windows.Forms.TabPage tabPage6;

        private System.Windows.Forms.ToolTip toolTip;

        private System.Windows.Forms.TextBox textBox6;

        private System.Windows.Forms.GroupBox groupBox4;

        private System.Windows.Forms.CheckBox checkBox5;

        private System.Windows.Forms.Label label6;

        private System.Windows.Forms.CheckBox checkBox6;

        private readonly FilterEditorControl filterEditorControl1;

        private readonly FilterEditorControl filterEditorControl2;

        private readonly FilterEditorControl filterEditorControl3;

        private readonly ThreadFilterEditorControl threadFilterEditorControl;

        private System.Windows.Forms.GroupBox groupBox5;

        private System.Windows.Forms.Label label7;

        private System.Windows.Forms.TabPage tabPage7;

        private System.Windows.Forms.CheckBox checkBox7;

        private System.Windows.Forms.CheckBox checkBox8;

        private System.Windows.Forms.CheckBox checkBox9;

        private System.Windows.Forms.CheckBox checkBox10;

        private readonly BlackboxFilterEditorControl blackboxFilterEditorControl;

        private System.Windows.Forms.Label label8;

        private System.Windows.Forms.TextBox textBox7;

        private System.Windows.Forms.ToolStrip toolStrip;

        private System.Windows.Forms.ToolStripButton toolStripButton1;

        private System.Windows.Forms.ToolStripSeparator addItemSeparator3;

        private System.Windows.Forms.ToolStripButton toolStripButton2;

        private System.Windows.Forms.ToolStripButton toolStripButton3;

        private System.Windows.Forms.ToolStripButton toolStripButton4;

        private System.Windows.Forms.ToolStripSeparator helpSeparator3;

        private System.Windows.Forms.Label label9;

        private System.Windows.Forms.NumericUpDown numericUpDown1;

        private TraceBufferModel traceBufferModel;

        private System.Windows.Forms.TabControl tabControl2;

        private System.Windows.Forms.TabPage tabPage8;

        private ActionButton reloadButton;

        private System.Windows.Forms.CheckBox detailCheckBox;

        private System.Windows.Forms.TabControl tabControl3;

        private System.Windows.Forms.TabPage tabPage9;

        private System.Windows.Forms.GroupBox outputGroupBox;

        private System.Windows.Forms.Button button7;

        private System.Windows.Forms.TextBox outputDirectoryTextBox;

        private System.Windows.Forms.Label label10;

        private System.Windows.Forms.CheckBox outputDirectoryCheckBox;

        private System.Windows.Forms.TabPage memoryTabPage;

        private System.Windows.Forms.CheckBox checkBox11;

        private System.Windows.Forms.CheckBox checkBox12;

        private System.Windows.Forms.Button button8;

        private System.Windows.Forms.Label label11;

        private System.Windows.Forms.TextBox textBox8;

        private System.Windows.Forms.TabPage performanceTabPage;

        private System.Windows.Forms.GroupBox groupBox6;

        private System.Windows.Forms.Label label12;

        private System.Windows.Forms.NumericUpDown numericUpDown2;

        private System.Windows.Forms.CheckBox checkBox13;

        private System.Windows.Forms.CheckBox checkBox14;

        private System.Windows.Forms.Label label13;

        private System.Windows.Forms.NumericUpDown numericUpDown3;

        private System.Windows.Forms.CheckBox checkBox15;

        private System.Windows.Forms.CheckBox checkBox16;

        private System.Windows.Forms.CheckBox checkBox17;

        private System.Windows.Forms.GroupBox groupBox7;

        private System.Windows.Forms.Label label14;

        private System.Windows.Forms.NumericUpDown numericUpDown4;

        private System.Windows.Forms.CheckBox checkBox18;

        private System.Windows.Forms.Label label15;

        private System.Windows.Forms.NumericUpDown numericUpDown5;

        private System.Windows.Forms.GroupBox groupBox8;

        private System.Windows.Forms.Label label16;

        private System.Windows.Forms.NumericUpDown numericUpDown6;

        private System.Windows.Forms.CheckBox checkBox19;

        private System.Windows.Forms.CheckBox checkBox20;

        private System.Windows.Forms.Label label17;

        private System.Windows.Forms.NumericUpDown numericUpDown7;

        private System.Windows.Forms.CheckBox checkBox21;

        private System.Windows.Forms.CheckBox checkBox22;

        private System.Windows.Forms.CheckBox checkBox23;

        private System.Windows.Forms.GroupBox groupBox9;

        private System.Windows.Forms.LinkLabel linkLabel1;

        private System.Windows.Forms.CheckBox checkBox24;

        private System.Windows.Forms.CheckBox checkBox25;

        private System.Windows.Forms.CheckBox checkBox26;

        private System.Windows.Forms.CheckBox checkBox27;

        private System.Windows.Forms.NumericUpDown numericUpDown8;

        private System.Windows.Forms.ToolStripContainer toolStripContainer;

        private Pelreza.SpeedTrace.TraceAgent.RemoteObject.AnimatorCallbackHandler animatorCallback;

        /// <summary>
        /// Backing delegate for the ModifiedChanged event below. It is null while nobody is
        /// subscribed, because it starts at default and Delegate.Remove of the last handler yields
        /// null.
        /// </summary>
        private ModifiedEventHandler modifiedChanged;

        /// <summary>
        /// Backing delegate for ProjectOpened. It follows the same null-when-empty rule as the
        /// other event fields.
        /// </summary>
        private ProjectEventHandler projectOpened;

        private ProjectEventHandler projectClosed;

        private ProjectEventHandler projectRecordingStarted;

        private ProjectEventHandler projectEventHandler;

        private ProjectMessageHandler projectMessageHandler;

        public TraceSettingsPanel2(Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Project project) {
            // This must come first: the tab removals, reload button and text box hookups below
            // dereference designer fields, which are null until this call creates them.
            this.InitializeComponent();
            // The project argument is used here before it is stored in the field. A null project,
            // or one with no target computer or process, therefore fails inside this check before
            // anything else is set up.
            if ((!HasMemorySettings(project))) {
                // Removal only detaches the page from the tab control. The memoryTabPage field
                // still refers to it, so it could be added back later.
                this.settingsTabControl.TabPages.Remove(this.memoryTabPage);
            }
            if ((!HasPerformanceSettings(project))) {
                // The performance tab follows the same rule as the memory tab, using
                // HasPerformanceSettings, whose test also includes a sampling-rate threshold.
                this.settingsTabControl.TabPages.Remove(this.performanceTabPage);
            }
            // Reload starts disabled no matter what the project contains. Its click handler is
            // attached at the end of the constructor.
            this.reloadButton.Enabled = false;
            // These two handlers are attached only after InitializeComponent. Any text or checked
            // state the designer set during setup therefore does not raise them.
            this.detailCheckBox.CheckedChanged += new System.EventHandler(this.ApplyDetailEnable);
            this.computerNameTextBox.TextChanged += new System.EventHandler(this.SyncComputerNameText);
            this.project = project;
            // Form.Load fires once, before the panel is first shown, so OnIdleClick runs after
            // construction has fully finished, not during it.
            this.Load += new System.EventHandler(this.OnIdleClick);
            // The editor controls are created after the designer setup, which is allowed because
            // readonly fields may be assigned anywhere in a constructor.
            this.filterEditorControl1 = new FilterEditorControl();
            this.filterEditorControl2 = new FilterEditorControl();
            this.filterEditorControl3 = new FilterEditorControl();
            this.blackboxFilterEditorControl = new BlackboxFilterEditorControl();
            this.threadFilterEditorControl = new ThreadFilterEditorControl();
            // The object initializer sets Dock to Fill as part of construction, matching the
            // explicit Dock assignments made on the filter editors just below.
            this.performanceCounters = new PerformanceCounterCollection() { Dock = System.Windows.Forms.DockStyle.Fill };
            ((System.Windows.Forms.Control)this.blackboxFilterEditorControl).Dock = System.Windows.Forms.DockStyle.Fill;
            ((System.Windows.Forms.Control)this.filterEditorControl1).Dock = System.Windows.Forms.DockStyle.Fill;
            ((System.Windows.Forms.Control)this.filterEditorControl3).Dock = System.Windows.Forms.DockStyle.Fill;
            ((System.Windows.Forms.Control)this.filterEditorControl2).Dock = System.Windows.Forms.DockStyle.Fill;
            ((System.Windows.Forms.Control)this.threadFilterEditorControl).Dock = System.Windows.Forms.DockStyle.Fill;
            // The reset handler is attached before the control visits that follow, so the counter
            // list is fully wired by the time they run.
            this.performanceCounters.ResetClicked += new System.EventHandler(this.OnResetClicked);
            this.VisitControlTree(null);
            this.VisitChildControls();
            this.AutoScroll = true;
            // This is a static event, so it holds a reference to this panel. The panel stays
            // reachable for as long as this handler remains subscribed, even after the panel is
            // hidden.
            Pelreza.SpeedTrace.Migration.DiskspaceChecker.Error += new System.EventHandler<Pelreza.SpeedTrace.Migration.DiskspaceChecker.StringErrorArgs>(this.HandleDiskspaceError);
            this.HelpButton = true;
            // Only the last path segment of the project name becomes the window and tab caption.
            // For example, a name of projects\web.stp shows as web.stp.
            this.TabText = this.Text = System.IO.Path.GetFileName(project.Name);
            // With HideOnClose set, closing the tab hides the panel instead of disposing it, so
            // its fields and subscriptions survive a close.
            this.HideOnClose = true;
            // Restricting docking to the document area keeps the panel in the central tab strip
            // rather than in side or floating panes.
            this.DockAreas = WeifenLuo.WinFormsUI.Docking.DockAreas.Document;
            // The effective output directory defaults to the configured one and switches to the
            // project's own directory only when the project enables it.
            string outputDirectory = Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.OutputDir;
            if (project.TargetComputer[0].TargetProcess[0].TraceBuffer.OutputStorageDirectoryEnabled) {
                // For example, with the flag true and a stored directory of out\run1,
                // outputDirectory becomes out\run1. With the flag false, it stays at the
                // configured value even though a stored directory exists.
                outputDirectory = project.TargetComputer[0].TargetProcess[0].TraceBuffer.OutputStorageDirectory;
            }
            // The text box is enabled only when the project's directory override is on, and the
            // check box mirrors that same state.
            this.outputDirectoryTextBox.Enabled = project.TargetComputer[0].TargetProcess[0].TraceBuffer.OutputStorageDirectoryEnabled;
            this.outputDirectoryCheckBox.Checked = this.outputDirectoryTextBox.Enabled;
            // The stored directory is shown even when the override is off, so the disabled box
            // still shows what would apply if the check box were ticked.
            this.outputDirectoryTextBox.Text = project.TargetComputer[0].TargetProcess[0].TraceBuffer.OutputStorageDirectory;
            // The notification receives the effective directory computed above, not necessarily
            // the text shown in the box.
            this.PostNotification(outputDirectory);
            // Reload clicks are wired last, after every control and the project field have been
            // set.
            this.reloadButton.ActionClicked += new System.EventHandler(this.OnReloadClicked);
        }

        /// <summary>
        /// Decides whether the memory tab is kept. A null memory section counts as no memory
        /// settings, so the tab is removed.
        /// </summary>
        private static bool HasMemorySettings(Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Project project) {
            Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessMemory memory = project.TargetComputer[0].TargetProcess[0].Memory;
            if ((memory != null)) {
                // Any one of the five memory flags being true is enough to keep the tab. The
                // result is false only when all five are false.
                return ((((memory.CaptureMemoryOverview || memory.CaptureMemoryHeapDetails) 
                            || (memory.EnableGCRootTracking || memory.EnableGDIResourceTracking)) 
                            || memory.RecordManagedAllocStacks));
            }
            return false;
        }

        /// <summary>
        /// Decides whether the performance tab is kept. A null performance section yields false,
        /// the same as having every option off.
        /// </summary>
        private static bool HasPerformanceSettings(Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Project project) {
            Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessPerformance performance = project.TargetComputer[0].TargetProcess[0].Performance;
            if ((performance != null)) {
                return ((((performance.EnableDebugEvents || (performance.EnableFileIoEvents || performance.EnableNetworkEvents)) 
                            || performance.EnablePerformanceTimeline) 
                            || (performance.ProfilerSamplingRateMs > 1D)));
            }
            return false;
        }

        /// <summary>
        /// The add and remove accessors replace the field's delegate without a lock. Each
        /// subscriber therefore changes an immutable delegate list atomically, and concurrent
        /// subscriptions are not lost.
        /// </summary>
        public event Pelreza.SpeedTrace.TraceAgent.RemoteObject.AnimatorCallbackHandler AnimatorCallback {
            add {
                // Start from a snapshot of the field. If another thread changes the field after
                // this read, the compare-exchange below detects it.
                Pelreza.SpeedTrace.TraceAgent.RemoteObject.AnimatorCallbackHandler current = this.animatorCallback;
                Pelreza.SpeedTrace.TraceAgent.RemoteObject.AnimatorCallbackHandler previous;
                do {
                    previous = current;
                    // Combine returns a new delegate and leaves previous unchanged. When previous
                    // is null, the result is just value.
                    Pelreza.SpeedTrace.TraceAgent.RemoteObject.AnimatorCallbackHandler combined = ((Pelreza.SpeedTrace.TraceAgent.RemoteObject.AnimatorCallbackHandler)(System.Delegate.Combine(previous, value)));
                    // The field is written only if it still equals previous. CompareExchange
                    // returns what the field actually held, so a mismatch means another thread won
                    // the race, and the loop retries from that newer value.
                    current = System.Threading.Interlocked.CompareExchange<Pelreza.SpeedTrace.TraceAgent.RemoteObject.AnimatorCallbackHandler>(ref this.animatorCallback, combined, previous);
                }
                while ((current != previous));
            }
            // Removal mirrors the add loop. Removing a handler that was never added returns the
            // same list, so the compare-exchange succeeds without changing anything.
            remove {
                Pelreza.SpeedTrace.TraceAgent.RemoteObject.AnimatorCallbackHandler current = this.animatorCallback;
                Pelreza.SpeedTrace.TraceAgent.RemoteObject.AnimatorCallbackHandler previous;
                do {
                    previous = current;
                    // If value was the only handler, Remove returns null and the event goes back
                    // to having no subscribers.
                    Pelreza.SpeedTrace.TraceAgent.RemoteObject.AnimatorCallbackHandler combined = ((Pelreza.SpeedTrace.TraceAgent.RemoteObject.AnimatorCallbackHandler)(System.Delegate.Remove(previous, value)));
                    current = System.Threading.Interlocked.CompareExchange<Pelreza.SpeedTrace.TraceAgent.RemoteObject.AnimatorCallbackHandler>(ref this.animatorCallback, combined, previous);
                }
                while ((current != previous));
            }
        }

        /// <summary>
        /// This uses the same lock-free add and remove pattern as AnimatorCallback, applied to the
        /// modifiedChanged field.
        /// </summary>
        public event ModifiedEventHandler ModifiedChanged {
            add {
                ModifiedEventHandler current = this.modifiedChanged;
                ModifiedEventHandler previous;
                do {
                    previous = current;
                    ModifiedEventHandler combined = ((ModifiedEventHandler)(System.Delegate.Combine(previous, value)));
                    current = System.Threading.Interlocked.CompareExchange<ModifiedEventHandler>(ref this.modifiedChanged, combined, previous);
                }
                while ((current != previous));
            }
            remove {
                ModifiedEventHandler current = this.modifiedChanged;
                ModifiedEventHandler previous;
                do {
                    previous = current;
                    ModifiedEventHandler combined = ((ModifiedEventHandler)(System.Delegate.Remove(previous, value)));
                    current = System.Threading.Interlocked.CompareExchange<ModifiedEventHandler>(ref this.modifiedChanged, combined, previous);
                }
                while ((current != previous));
            }
        }

        /// <summary>
        /// This uses the same compare-and-swap subscription loop, storing handlers in
        /// projectOpened.
        /// </summary>
        public event ProjectEventHandler ProjectOpened {
            add {
                ProjectEventHandler current = this.projectOpened;
                ProjectEventHandler previous;
                do {
                    previous = current;
                    ProjectEventHandler combined = ((ProjectEventHandler)(System.Delegate.Combine(previous, value)));
                    current = System.Threading.Interlocked.CompareExchange<ProjectEventHandler>(ref this.projectOpened, combined, previous);
                }
                while ((current != previous));
            }
            remove {
                ProjectEventHandler current = this.projectOpened;
                ProjectEventHandler previous;
                do {
                    previous = current;
                    ProjectEventHandler combined = ((ProjectEventHandler)(System.Delegate.Remove(previous, value)));
                    current = System.Threading.Interlocked.CompareExchange<ProjectEventHandler>(ref this.projectOpened, combined, previous);
                }
                while ((current != previous));
            }
        }

        /// <summary>
        /// This uses the same compare-and-swap subscription loop, storing handlers in
        /// projectClosed.
        /// </summary>
        public event ProjectEventHandler ProjectClosed {
            add {
                ProjectEventHandler current = this.projectClosed;
                ProjectEventHandler previous;
                do {
                    previous = current;
                    ProjectEventHandler combined = ((ProjectEventHandler)(System.Delegate.Combine(previous, value)));
                    current = System.Threading.Interlocked.CompareExchange<ProjectEventHandler>(ref this.projectClosed, combined, previous);
                }
                while ((current != previous));
            }
            remove {
                ProjectEventHandler current = this.projectClosed;
                ProjectEventHandler previous;
                do {
                    previous = current;
                    ProjectEventHandler combined = ((ProjectEventHandler)(System.Delegate.Remove(previous, value)));
                    current = System.Threading.Interlocked.CompareExchange<ProjectEventHandler>(ref this.projectClosed, combined, previous);
                }
                while ((current != previous));
            }
        }

        /// <summary>
        /// This uses the same compare-and-swap subscription loop, storing handlers in
        /// projectRecordingStarted. Each event has its own backing field, so subscribing to one
        /// never affects the others.
        /// </summary>
        public event ProjectEventHandler ProjectRecordingStarted {
            add {
                ProjectEventHandler current = this.projectRecordingStarted;
                ProjectEventHandler previous;
                do {
                    previous = current;
                    ProjectEventHandler combined = ((ProjectEventHandler)(System.Delegate.Combine(previous, value)));
                    current = System.Threading.Interlocked.CompareExchange<ProjectEventHandler>(ref this.projectRecordingStarted, combined, previous);
                }
                while ((current != previous));
            }
            remove {
                ProjectEventHandler current = this.projectRecordingStarted;
                ProjectEventHandler previous;
                do {
                    previous = current;
                    ProjectEventHandler combined = ((ProjectEventHandler)(System.Delegate.Remove(previous, value)));
                    current = System.Threading.Interlocked.CompareExchange<ProjectEventHandler>(ref this.projectRecordingStarted, combined, previous);
                }
                while ((current != previous));
            }
        }
    }
}
