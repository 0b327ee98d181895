/*
 * Hosts one analysis session as a dockable document: a collapsible job panel at the top, then a
 * results tool strip, a collapsible timeline panel and the result viewer that holds the core
 * analysis control, stacked vertically. The constructor wires the job control, the timeline page
 * and the core control to one another. Most public members forward to the core control.
 * OnSizeChanged, which ResetLayout also runs after a panel expands or collapses, recomputes the
 * panel heights and positions from the screen DPI. Closing passes through WndProc and OnClosing,
 * where listeners and the core can cancel. Dispose unhooks the handlers attached by the
 * constructor and the Timeline setter.
 */
using MakarovDev.ExpandCollapsePanel;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Controls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace Analysis
{
    internal sealed partial class RtaSessionContent : DockContent, IMainWindow, IAnalyzerCommands, IToolStripHost
    {
        /// <summary>
        /// Created in the constructor, filled into jobExpandCollapsePanel and handed to the core
        /// control as its TraceJobControl.
        /// </summary>
        private readonly RtaTraceJobCreatorControl _jobControl;

        /// <summary>
        /// Backing field of Timeline. A non-null value is also a UserControl hosted in the timeline
        /// panel. It is disposed when replaced, and OnClosing clears it once a close goes ahead.
        /// </summary>
        private ITimelineControl _timeline;

        private AnalysisControl _coreControl;

        /// <summary>
        /// Read once from the core control's IAnalysisContext and added to the job control's top
        /// padding (8 + value).
        /// </summary>
        private int _paddingY;

        /// <summary>
        /// Designer container, disposed in Dispose when disposing is true.
        /// </summary>
        private IContainer components;

        private ExpandCollapsePanel jobExpandCollapsePanel;
        private Panel panelResultViewer;
        private ToolStrip toolStripResults;
        private ToolStripButton _buttonStartApplication;
        private ToolStripButton toolStripButtonCancelWaitForTargetProcess;
        private ToolStripButton _buttonWaitForStartup;
        private ToolStripButton toolStripButtonWaitForStartupCancel;
        private ToolStripButton _buttonAttachProcess;
        private ToolStripSeparator toolStripSeparator36;
        private ToolStripSplitButton toolStripButtonGetResults;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton toolStripButtonClearHistory;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripButton toolStripButtonDetach;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripButton toolStripButtonSettings;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripContainer toolStripContainerResults;
        private ExpandCollapsePanel timeLineExpandCollapsePanel1;

        internal RtaSessionContent(AnalysisControl coreControl)
        {
            // PaddingY is reached through the IAnalysisContext cast, not directly on
            // AnalysisControl.
            _paddingY = ((IAnalysisContext)coreControl).PaddingY;

            CoreControl = coreControl;

            var jobControl = new RtaTraceJobCreatorControl();
            jobControl.Context = this;
            jobControl.Padding = new Padding(3, 8 + _paddingY, 3, 3);
            jobControl.HistoryPath = System.IO.Path.Combine(PathUtils.HistoryDir, ProductName + ".history");
            _jobControl = jobControl;

            // The factory may return null. The code handles that: the timeline panel is then given
            // height 0 in OnLoad.
            Timeline = ApplicationViewFactory.CreatePage(coreControl.Options.ApplicationTypes, coreControl);

            // Runs after _jobControl is assigned, because JobControl reads that field.
            JobControl.CollapseTargetProcessPanel();
            // The core control now refers back to this window. Dispose sets this reference back to
            // null.
            coreControl.UiController = this;
            CoreControl.TimelineControl = Timeline;

            // Timeline was assigned before this call, so timeLineExpandCollapsePanel1 was still
            // null and the setter added nothing to it. OnLoad attaches the page later.
            InitializeComponent();
            SuspendLayout();

            // Provisional value only. OnSizeChanged later places the strip one pixel below the job
            // panel.
            toolStripContainerResults.Top = 176;
            jobExpandCollapsePanel.Width = Width;
            timeLineExpandCollapsePanel1.Width = Width;

            _jobControl.Dock = DockStyle.Fill;

            // The page fills the timeline panel once OnLoad adds it there.
            if (Timeline != null)
            {
                ((UserControl)Timeline).Dock = DockStyle.Fill;
            }

            jobExpandCollapsePanel.Controls.Add(_jobControl);

            timeLineExpandCollapsePanel1.ExpandCollapse += timeLineExpandCollapsePanel1_ExpandCollapse;

            CoreControl.Padding = new Padding(3, 3, 3, 3);
            CoreControl.Dock = DockStyle.Fill;
            CoreControl.TraceJobControl = _jobControl;
            CoreControl.TextChanged += CoreControl_TextChanged;

            panelResultViewer.Controls.Add(CoreControl);

            // The tab starts as "New (" plus the current time in 24-hour hours:minutes:seconds,
            // until the core control's Text changes and CoreControl_TextChanged copies it to
            // TabText.
            this.Text = "New (" + DateTime.Now.ToString("HH:mm:ss") + ")";

            Controls.Add(jobExpandCollapsePanel);
            Controls.Add(timeLineExpandCollapsePanel1);
            Controls.Add(panelResultViewer);

            ResumeLayout();
        }

        /// <summary>
        /// Attaches the timeline page created in the constructor, now that the designer panels
        /// exist. Without a page, the timeline panel collapses to zero height.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            try
            {
                if (Timeline != null)
                {
                    timeLineExpandCollapsePanel1?.Controls.Add((UserControl)Timeline);
                }
                else if (timeLineExpandCollapsePanel1 != null)
                {
                    timeLineExpandCollapsePanel1.Height = 0;
                }
            }
            catch
            {
            }
        }

        protected override void WndProc(ref Message m)
        {
            // 0x10 is the Win32 WM_CLOSE message. Listeners get a chance to veto the close before
            // the form handles it.
            if (m.Msg == 0x10)
            {
                var x = new BeforeCloseEventArgs();
                x.ContentsToClose.Add(this);

                FireBeforeClose(x);

                // A cancelled close returns without calling base.WndProc, so the window stays
                // open.
                if (x.Cancel) { return; }
                // Set before the base handling, so the core already knows it is shutting down when
                // OnClosing and Dispose run.
                CoreControl.IsShuttingDown = true;
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// Also reached through ResetLayout with empty args, which raises SizeChanged again through
        /// the base call. Heights are design values at 96 DPI scaled by the screen DPI. For
        /// example, at 144 DPI the scale is 1.5, so a collapsed panel is (int)(36 × 1.5) = 54 px
        /// high.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            float y = 96F;
            float x = 96F;

            // Documentation:
            // We know how to handle one monitor.
            // With 2 or more monitors it depends on the relationship between the monitors, and we need an application window handle to get that.
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
            {
                // Graphics.FromHwnd(IntPtr.Zero) reads the DPI of the whole screen, not of the
                // monitor that shows this window.
                y = g.DpiY;
                x = g.DpiX;
            }

            float scaleX = (x / 96);
            float scaleY = (y / 96);

            base.OnSizeChanged(e);

            // If the panels do not exist yet, only the base handling runs.
            if (jobExpandCollapsePanel == null || panelResultViewer == null) { return; }

            SuspendLayout();

            int center = Width / 2;

            if (RecordButton != null)
            {
                // Positions the start button by its left margin relative to the window centre.
                // With Width 1409 at 96 DPI: 704 − 177 = 527 px.
                RecordButton.Margin = new Padding(center - (int)(177 * scaleX), 1, 0, 2);
            }

            if (!jobExpandCollapsePanel.IsExpanded)
            {
                jobExpandCollapsePanel.Height = (int)(36 * scaleY);
            }
            else
            {
                // Expanded height is 241 design pixels, plus 100 while the job control's target
                // process panel is open. At 96 DPI that gives 241 or 341 px.
                int extra = JobControl.IsTargetProcessPanelExpanded ? 100 : 0;
                jobExpandCollapsePanel.Height = (int)((241 + extra) * scaleY);
            }

            if (toolStripContainerResults != null)
            {
                // Each section starts one pixel below the bottom of the section above it: job
                // panel, tool strip, timeline, result viewer.
                toolStripContainerResults.Top = 1 + jobExpandCollapsePanel.Bottom;
            }

            if (timeLineExpandCollapsePanel1 != null)
            {
                timeLineExpandCollapsePanel1.Top = 1 + toolStripContainerResults.Bottom;

                if (!timeLineExpandCollapsePanel1.IsExpanded)
                {
                    timeLineExpandCollapsePanel1.Height = (int)(36 * scaleY);
                }
                else
                {
                    timeLineExpandCollapsePanel1.Height = (int)(200 * scaleY);
                }
            }

            ResumeLayout();

            if (panelResultViewer != null)
            {
                if (timeLineExpandCollapsePanel1 != null)
                {
                    panelResultViewer.Top = 1 + timeLineExpandCollapsePanel1.Bottom;
                }

                // Without a parent there is no height to fill, so the result viewer keeps its
                // current size.
                if (Parent == null) { return; }

                int parentHeight = Parent.Height;

                // The result viewer takes the rest of the parent's height, leaving 31 design
                // pixels at the bottom. For example, parent 752, Top 400 at 96 DPI gives 752 − 400
                // − 31 = 321 px.
                panelResultViewer.Height = parentHeight - panelResultViewer.Top - (int)(31 * scaleY);
                panelResultViewer.Width = Width;
            }
        }

        /// <summary>
        /// Keeps the dock tab caption in step with the core control's Text.
        /// </summary>
        private void CoreControl_TextChanged(object sender, EventArgs e)
        {
            TabText = CoreControl.Text;
        }

        /// <summary>
        /// The timeline handler is detached and the field cleared once the core control and the
        /// Closing listeners have let the close go on. After this, Dispose finds no timeline to
        /// unhook; a cancelled close keeps the timeline hooked.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            // The core runs first, and base.OnClosing then raises Closing with the same args.
            // Listeners therefore see any Cancel the core set, and can set it themselves.
            CoreControl.HandleClosing(e);

            base.OnClosing(e);

            // Checked after both steps, so only a close that nobody cancelled releases the
            // timeline.
            if (_timeline != null && !e.Cancel)
            {
                _timeline.TimeRangeChanged -= OnTimeRangeSelected;
                _timeline = null;
            }
        }

        public void StartAnalysis(string application, string arguments, string workingDirectory, string sessionName, string outputPath, bool waitForStartup, int timeout)
        {
            CoreControl.StartAnalysis(application, arguments, workingDirectory, sessionName, outputPath, waitForStartup, timeout);
        }

        public void AddFilter(string name, string value, int kind)
        {
            CoreControl.AddFilter(name, value, kind);
        }

        public void ExportReport(string path)
        {
            CoreControl.ExportReport(path);
        }

        /// <summary>
        /// Clearing results here means cancelling tracing in the core control.
        /// </summary>
        public void ClearResults()
        {
            CoreControl.CancelTracing();
        }

        public void OpenSession(string fileName)
        {
            CoreControl.OpenSession(fileName);
        }

        internal AnalysisControl CoreControl
        {
            get { return _coreControl; }
            set { _coreControl = value; }
        }

        public Options Options
        {
            get { return CoreControl.Options; }
        }

        public RtaTraceJobCreatorControl JobControl
        {
            get { return _jobControl; }
        }

        /// <summary>
        /// The public button names map to the designer fields as written. OnSizeChanged moves the
        /// button returned here.
        /// </summary>
        public ToolStripButton RecordButton
        {
            get { return _buttonStartApplication; }
            private set { _buttonStartApplication = value; }
        }

        public ToolStripButton StopButton { get { return toolStripButtonCancelWaitForTargetProcess; } }

        public ToolStripButton OpenButton { get { return toolStripButtonWaitForStartupCancel; } }

        public ToolStripButton SaveButton
        {
            get { return _buttonWaitForStartup; }
            private set { _buttonWaitForStartup = value; }
        }

        public ToolStripButton ZoomInButton
        {
            get { return _buttonAttachProcess; }
            private set { _buttonAttachProcess = value; }
        }
        public ToolStripButton ExportButton { get { return toolStripButtonClearHistory; } }

        public ToolStripSplitButton AttachSplitButton { get { return toolStripButtonGetResults; } }

        public ToolStripButton ZoomOutButton { get { return toolStripButtonDetach; } }

        #region Event Handlers

        private void jobExpandCollapsePanel_ExpandCollapse(object sender, ExpandCollapseEventArgs e)
        {
            ResetLayout();
        }

        /// <summary>
        /// Collapsing queries the timeline's selection, while expanding saves its user marks. Both
        /// paths then rerun the layout so the new panel height takes effect.
        /// </summary>
        private void timeLineExpandCollapsePanel1_ExpandCollapse(object sender, ExpandCollapseEventArgs e)
        {
            if (!e.IsExpanded)
            {
                AnalysisControl core = CoreControl;

                if (core == null) { return; }

                ITimelineControl tl = core.TimelineControl;

                if (tl == null) { return; }

                tl.HasSelection();
            }
            else
            {
                // Null-conditional calls skip the save when there is no core control or no
                // timeline.
                CoreControl?.TimelineControl?.SaveUserMarks();
            }

            ResetLayout();
        }

        private void toolStripButtonGetResults_ButtonClick(object sender, EventArgs e)
        {
            // Collapses the job panel and expands the timeline before the core reloads and
            // switches to the result view.
            SetFullScreen();
            CoreControl.Reload(true /*switchResultView*/);
        }

        private void toolStripButtonClearHistory_Click(object sender, EventArgs e)
        {
            CoreControl.ClearTrace();
        }

        private void toolStripButtonDetach_Click(object sender, EventArgs e)
        {
            CoreControl.ResetSession();
        }

        private void toolStripButtonSettings_Click(object sender, EventArgs e)
        {
            CoreControl.RefreshOptions();
        }

        private void toolStripButtonWaitForStartupCancel_Click(object sender, EventArgs e)
        {
            CoreControl.CancelTracing();
        }

        private void toolStripButtonCancelWaitForTargetProcess_Click(object sender, EventArgs e)
        {
            CoreControl.CancelTracing();
        }
        #endregion


        /// <summary>
        /// Used before showing results. The job panel always collapses, and showTimeline chooses
        /// whether the timeline panel opens.
        /// </summary>
        public void SetFullScreen(bool showTimeline = true)
        {
            jobExpandCollapsePanel.IsExpanded = false;

            if (showTimeline)
            { timeLineExpandCollapsePanel1.IsExpanded = true; }
            else
            {
                timeLineExpandCollapsePanel1.IsExpanded = false;
            }
        }

        public ITimelineControl Timeline
        {
            get { return _timeline; }
            set
            {
                // Without this guard, assigning the current page again would remove and dispose
                // it.
                if (value == _timeline)
                {
                    return;
                }

                // The setter owns the previous page: it is taken out of the panel and disposed.
                if (_timeline is UserControl control)
                {
                    timeLineExpandCollapsePanel1?.Controls.Remove(control);
                    control.Dispose();
                }

                if (value != null)
                {
                    // A non-null value must derive from UserControl, or this cast throws
                    // InvalidCastException.
                    timeLineExpandCollapsePanel1?.Controls.Add((UserControl)value);

                    if (timeLineExpandCollapsePanel1 != null)
                    {
                        // Marks are saved only when the timeline is visible enough: the panel is
                        // expanded or taller than 100 px.
                        if (timeLineExpandCollapsePanel1.IsExpanded || timeLineExpandCollapsePanel1.Height > 100)
                        {
                            value.SaveUserMarks();
                        }
                    }
                }
                else if (timeLineExpandCollapsePanel1 != null)
                {
                    // With no page, the timeline panel shrinks to zero height.
                    timeLineExpandCollapsePanel1.Height = 0;
                }

                _timeline = value;

                if (_timeline != null)
                {
                    // The page gets the core's ZipFileName, or an empty string when there is no
                    // core or no name. It also starts forwarding its selected time ranges to the
                    // result control.
                    _timeline.SessionFileName = CoreControl?.ZipFileName ?? string.Empty;
                    _timeline.TimeRangeChanged += OnTimeRangeSelected;
                }
            }
        }

        public string StatusText
        {
            get { return JobControl.StatusText; }
        }

        /// <summary>
        /// Null-conditional chain: nothing happens if the core or its result control is missing.
        /// </summary>
        private void OnTimeRangeSelected(object sender, TimeRangeEventArgs e)
        {
            CoreControl?.ResultControl?.OnTimeRangeChanged(e);
        }

        /// <summary>
        /// Reruns OnSizeChanged so heights and positions match the current expand state.
        /// </summary>
        public void ResetLayout()
        {
            OnSizeChanged(EventArgs.Empty);
        }

        #region IDisposable Support

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            // The base dispose runs first. The unhooking after it sits in a try block whose catch
            // is empty, so exceptions raised there are discarded.
            base.Dispose(disposing);

            try
            {
                if (CoreControl != null)
                {
                    // Breaks the link set in the constructor, so the core control no longer refers
                    // to this window or updates its tab text.
                    CoreControl.UiController = null;
                    CoreControl.TextChanged -= CoreControl_TextChanged;
                }

                // Usually already null here, because OnClosing clears it after an uncancelled
                // close.
                if (_timeline != null)
                {
                    _timeline.TimeRangeChanged -= OnTimeRangeSelected;
                }

                timeLineExpandCollapsePanel1.ExpandCollapse -= timeLineExpandCollapsePanel1_ExpandCollapse;
            }
            catch
            {
            }
        }
        #endregion


        #region Windows Form Designer generated code

        /// <summary>
        /// Benötigte Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RtaSessionContent));
            jobExpandCollapsePanel = new ExpandCollapsePanel();
            panelResultViewer = new Panel();
            toolStripResults = new ToolStrip();
            _buttonStartApplication = new ToolStripButton();
            toolStripButtonCancelWaitForTargetProcess = new ToolStripButton();
            _buttonWaitForStartup = new ToolStripButton();
            toolStripButtonWaitForStartupCancel = new ToolStripButton();
            _buttonAttachProcess = new ToolStripButton();
            toolStripSeparator36 = new ToolStripSeparator();
            toolStripButtonGetResults = new ToolStripSplitButton();
            toolStripSeparator5 = new ToolStripSeparator();
            toolStripButtonClearHistory = new ToolStripButton();
            toolStripSeparator6 = new ToolStripSeparator();
            toolStripButtonDetach = new ToolStripButton();
            toolStripSeparator11 = new ToolStripSeparator();
            toolStripButtonSettings = new ToolStripButton();
            toolStripSeparator7 = new ToolStripSeparator();
            toolStripContainerResults = new ToolStripContainer();
            timeLineExpandCollapsePanel1 = new ExpandCollapsePanel();
            toolStripResults.SuspendLayout();
            toolStripContainerResults.ContentPanel.SuspendLayout();
            toolStripContainerResults.SuspendLayout();
            SuspendLayout();
            // 
            // jobExpandCollapsePanel
            // 
            jobExpandCollapsePanel.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            jobExpandCollapsePanel.BackColor = Color.White;
            jobExpandCollapsePanel.ButtonSize = ExpandCollapseButton.ExpandButtonSize.Small;
            jobExpandCollapsePanel.ButtonStyle = ExpandCollapseButton.ExpandButtonStyle.Triangle;
            jobExpandCollapsePanel.ExpandedHeight = 0;
            jobExpandCollapsePanel.IsExpanded = true;
            jobExpandCollapsePanel.Location = new Point(0, 0);
            jobExpandCollapsePanel.Margin = new Padding(4);
            jobExpandCollapsePanel.Name = "jobExpandCollapsePanel";
            jobExpandCollapsePanel.Size = new Size(1409, 246);
            jobExpandCollapsePanel.TabIndex = 0;
            jobExpandCollapsePanel.Text = "Application To Analyze";
            jobExpandCollapsePanel.UseAnimation = false;
            jobExpandCollapsePanel.ExpandCollapse += jobExpandCollapsePanel_ExpandCollapse;
            // 
            // panelResultViewer
            // 
            panelResultViewer.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                                                                         | AnchorStyles.Left)
                                                                        | AnchorStyles.Right)));
            panelResultViewer.BackColor = Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(60)))), ((int)(((byte)(89)))));
            panelResultViewer.Location = new Point(0, 382);
            panelResultViewer.Margin = new Padding(4);
            panelResultViewer.Name = "panelResultViewer";
            panelResultViewer.Padding = new Padding(1);
            panelResultViewer.Size = new Size(1409, 343);
            panelResultViewer.TabIndex = 1;
            panelResultViewer.Text = "Results";
            // 
            // toolStripResults
            // 
            toolStripResults.Dock = DockStyle.Fill;
            toolStripResults.GripStyle = ToolStripGripStyle.Hidden;
            toolStripResults.ImageScalingSize = new Size(16, 16);
            toolStripResults.Items.AddRange(new ToolStripItem[] {
            _buttonStartApplication,
            toolStripButtonCancelWaitForTargetProcess,
            _buttonWaitForStartup,
            toolStripButtonWaitForStartupCancel,
            _buttonAttachProcess,
            toolStripSeparator36,
            toolStripButtonGetResults,
            toolStripSeparator5,
            toolStripButtonClearHistory,
            toolStripSeparator6,
            toolStripButtonDetach,
            toolStripSeparator11,
            toolStripButtonSettings,
            toolStripSeparator7});
            toolStripResults.Location = new Point(0, 0);
            toolStripResults.Name = "toolStripResults";
            toolStripResults.Padding = new Padding(0);
            toolStripResults.Size = new Size(1409, 37);
            toolStripResults.Stretch = true;
            toolStripResults.TabIndex = 21;
            toolStripResults.Text = "Results";
            // 
            // toolStripButtonStartApplication
            // 
            _buttonStartApplication.Enabled = false;
            _buttonStartApplication.Image = ImageResources.STP_Start_Project;
            _buttonStartApplication.ImageTransparentColor = Color.Magenta;
            _buttonStartApplication.Margin = new Padding(300, 1, 0, 2);
            _buttonStartApplication.Name = "_buttonStartApplication";
            _buttonStartApplication.Size = new Size(96, 34);
            _buttonStartApplication.Text = "Start App";
            // 
            // toolStripButtonCancelWaitForTargetProcess
            // 
            toolStripButtonCancelWaitForTargetProcess.DoubleClickEnabled = true;
            toolStripButtonCancelWaitForTargetProcess.Enabled = false;
            toolStripButtonCancelWaitForTargetProcess.Image = ((Image)(resources.GetObject("toolStripButtonCancelWaitForTargetProcess.Image")));
            toolStripButtonCancelWaitForTargetProcess.ImageTransparentColor = Color.Magenta;
            toolStripButtonCancelWaitForTargetProcess.Name = "toolStripButtonCancelWaitForTargetProcess";
            toolStripButtonCancelWaitForTargetProcess.Size = new Size(112, 34);
            toolStripButtonCancelWaitForTargetProcess.Text = "Cancel Wait";
            toolStripButtonCancelWaitForTargetProcess.Click += toolStripButtonCancelWaitForTargetProcess_Click;
            // 
            // toolStripButtonWaitForStartup
            // 
            _buttonWaitForStartup.DoubleClickEnabled = true;
            _buttonWaitForStartup.Enabled = false;
            _buttonWaitForStartup.Image = ImageResources.STP_Start_Project;
            _buttonWaitForStartup.ImageTransparentColor = Color.Magenta;
            _buttonWaitForStartup.Name = "_buttonWaitForStartup";
            _buttonWaitForStartup.Size = new Size(143, 34);
            _buttonWaitForStartup.Text = "Wait for start-up";
            // 
            // toolStripButtonWaitForStartupCancel
            // 
            toolStripButtonWaitForStartupCancel.DoubleClickEnabled = true;
            toolStripButtonWaitForStartupCancel.Enabled = false;
            toolStripButtonWaitForStartupCancel.Image = ((Image)(resources.GetObject("toolStripButtonWaitForStartupCancel.Image")));
            toolStripButtonWaitForStartupCancel.ImageTransparentColor = Color.Magenta;
            toolStripButtonWaitForStartupCancel.Name = "toolStripButtonWaitForStartupCancel";
            toolStripButtonWaitForStartupCancel.Size = new Size(112, 34);
            toolStripButtonWaitForStartupCancel.Text = "Cancel Wait";
            toolStripButtonWaitForStartupCancel.Click += toolStripButtonWaitForStartupCancel_Click;
            // 
            // toolStripButtonAttachProcess
            // 
            _buttonAttachProcess.DoubleClickEnabled = true;
            _buttonAttachProcess.Enabled = false;
            _buttonAttachProcess.Image = ImageResources.STP_Start_Project;
            _buttonAttachProcess.ImageTransparentColor = Color.Magenta;
            _buttonAttachProcess.Name = "_buttonAttachProcess";
            _buttonAttachProcess.Size = new Size(76, 34);
            _buttonAttachProcess.Text = "Attach";
            // 
            // toolStripSeparator36
            // 
            toolStripSeparator36.Name = "toolStripSeparator36";
            toolStripSeparator36.Size = new Size(6, 37);
            // 
            // toolStripButtonGetResults
            // 
            toolStripButtonGetResults.DropDownButtonWidth = 0;
            toolStripButtonGetResults.Enabled = false;
            toolStripButtonGetResults.Image = ImageResources.getresults;
            toolStripButtonGetResults.ImageTransparentColor = Color.Magenta;
            toolStripButtonGetResults.Margin = new Padding(0);
            toolStripButtonGetResults.Name = "toolStripButtonGetResults";
            toolStripButtonGetResults.Size = new Size(107, 37);
            toolStripButtonGetResults.Text = "Get Results";
            toolStripButtonGetResults.ButtonClick += toolStripButtonGetResults_ButtonClick;
            // 
            // toolStripSeparator5
            // 
            toolStripSeparator5.Name = "toolStripSeparator5";
            toolStripSeparator5.Size = new Size(6, 37);
            // 
            // toolStripButtonClearHistory
            // 
            toolStripButtonClearHistory.Enabled = false;
            toolStripButtonClearHistory.Image = ImageResources.clear;
            toolStripButtonClearHistory.ImageTransparentColor = Color.Magenta;
            toolStripButtonClearHistory.Name = "toolStripButtonClearHistory";
            toolStripButtonClearHistory.Size = new Size(67, 34);
            toolStripButtonClearHistory.Text = "Clear";
            toolStripButtonClearHistory.Click += toolStripButtonClearHistory_Click;
            // 
            // toolStripSeparator6
            // 
            toolStripSeparator6.Name = "toolStripSeparator6";
            toolStripSeparator6.Size = new Size(6, 37);
            // 
            // toolStripButtonDetach
            // 
            toolStripButtonDetach.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripButtonDetach.Enabled = false;
            toolStripButtonDetach.Image = ((Image)(resources.GetObject("toolStripButtonDetach.Image")));
            toolStripButtonDetach.ImageTransparentColor = Color.Magenta;
            toolStripButtonDetach.Margin = new Padding(20, 1, 0, 2);
            toolStripButtonDetach.Name = "toolStripButtonDetach";
            toolStripButtonDetach.Size = new Size(60, 34);
            toolStripButtonDetach.Text = "Detach";
            toolStripButtonDetach.Click += toolStripButtonDetach_Click;
            // 
            // toolStripSeparator11
            // 
            toolStripSeparator11.Name = "toolStripSeparator11";
            toolStripSeparator11.Size = new Size(6, 37);
            // 
            // toolStripButtonSettings
            // 
            toolStripButtonSettings.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButtonSettings.Image = ((Image)(resources.GetObject("toolStripButtonSettings.Image")));
            toolStripButtonSettings.ImageTransparentColor = Color.White;
            toolStripButtonSettings.Margin = new Padding(30, 1, 0, 2);
            toolStripButtonSettings.Name = "toolStripButtonSettings";
            toolStripButtonSettings.Size = new Size(29, 34);
            toolStripButtonSettings.Text = "Settings";
            toolStripButtonSettings.Click += toolStripButtonSettings_Click;
            // 
            // toolStripSeparator7
            // 
            toolStripSeparator7.Name = "toolStripSeparator7";
            toolStripSeparator7.Size = new Size(6, 37);
            // 
            // toolStripContainerResults
            // 
            toolStripContainerResults.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            toolStripContainerResults.BottomToolStripPanelVisible = false;
            // 
            // toolStripContainerResults.ContentPanel
            // 
            toolStripContainerResults.ContentPanel.Controls.Add(toolStripResults);
            toolStripContainerResults.ContentPanel.Margin = new Padding(4, 4, 4, 4);
            toolStripContainerResults.ContentPanel.Size = new Size(1409, 37);
            toolStripContainerResults.LeftToolStripPanelVisible = false;
            toolStripContainerResults.Location = new Point(0, 298);
            toolStripContainerResults.Margin = new Padding(3, 3, 3, 3);
            toolStripContainerResults.Name = "toolStripContainerResults";
            toolStripContainerResults.RightToolStripPanelVisible = false;
            toolStripContainerResults.Size = new Size(1409, 37);
            toolStripContainerResults.TabIndex = 22;
            toolStripContainerResults.Text = "toolStripContainerResults";
            toolStripContainerResults.TopToolStripPanelVisible = false;
            // 
            // timeLineExpandCollapsePanel1
            // 
            timeLineExpandCollapsePanel1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            timeLineExpandCollapsePanel1.BackColor = Color.White;
            timeLineExpandCollapsePanel1.ButtonSize = ExpandCollapseButton.ExpandButtonSize.Small;
            timeLineExpandCollapsePanel1.ButtonStyle = ExpandCollapseButton.ExpandButtonStyle.Triangle;
            timeLineExpandCollapsePanel1.ExpandedHeight = 205;
            timeLineExpandCollapsePanel1.IsExpanded = false;
            timeLineExpandCollapsePanel1.Location = new Point(0, 336);
            timeLineExpandCollapsePanel1.Margin = new Padding(4);
            timeLineExpandCollapsePanel1.Name = "timeLineExpandCollapsePanel1";
            timeLineExpandCollapsePanel1.Size = new Size(1409, 36);
            timeLineExpandCollapsePanel1.TabIndex = 1;
            timeLineExpandCollapsePanel1.Text = "Timeline";
            timeLineExpandCollapsePanel1.UseAnimation = false;
            // 
            // RtaSessionContent
            // 
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(60)))), ((int)(((byte)(89)))));
            ClientSize = new Size(1411, 752);
            Controls.Add(toolStripContainerResults);
            Margin = new Padding(4);
            Name = "RtaSessionContent";
            toolStripResults.ResumeLayout(false);
            toolStripResults.PerformLayout();
            toolStripContainerResults.ContentPanel.ResumeLayout(false);
            toolStripContainerResults.ContentPanel.PerformLayout();
            toolStripContainerResults.ResumeLayout(false);
            toolStripContainerResults.PerformLayout();
            ResumeLayout(false);

        }
        #endregion
    }
}
