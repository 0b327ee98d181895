/*
 * Hosts the result tabs of one analysis session: performance, async events, JIT, GC, file I/O,
 * network, debug output, threads, processes, exceptions and modules. The constructor builds the
 * event pages, skipping all but debug output in exceptions-only mode, and docks each into its tab.
 * ApplyOptions then rebuilds the visible tab set from the capture flags in a cloned Options that
 * this control owns. The performance tab holds either a sampling or an instrumented view, created
 * lazily from host.Options.PerformanceType. Timeline calls such as SetSiteFilter are fanned out to
 * every page gathered by InnerControls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Pelreza.Common;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Forms;

namespace Analysis
{
    internal sealed class PerformanceResultTypeControl : DefaultResultControl, IAnalyzerView2, ITimelineView, IDisposable
    {
        private readonly GcEventsPage _ctlGc;
        private readonly JitView _ctlJit;
        private readonly NetworkEventsPage _ctlNetwork;
        private readonly DebugOutputPage _ctlDebugOutput;
        private readonly AsyncTaskEventsPage _ctlAsyncEventFilter;
        private readonly FileIoEventsPage _ctlFileIo;

        private SamplingPerformanceView _ctlPerformance;
        private InstrumentedPerformanceView _ctlInstrumentedPerformance;

        private Options _options;

        private StyledTabControl tabControlResults;
        private TabPage tabPageActiveThreads;
        private TabPage tabPagePerformance;
        private TabPage tabPageExceptions;
        private TabPage tabPageModules;
        private TabPage tabPageFileIO;
        private TabPage tabPageNetwork;
        private TabPage tabPageDebugOutput;
        private TabPage tabPageJitCompilation;
        private TabPage tabPageGC;
        private TabPage tabPageProcesses;
        private TabPage tabPageAsyncEvents;

        public PerformanceResultTypeControl(IAnalysisContext parentAnalyzer = null)
            : base(parentAnalyzer)
        {
            InitializeComponent();

            // In exceptions-only mode these five pages stay null; AddControlTo and InnerControls
            // both skip null pages.
            if (host.Options.ApplicationTypes != ApplicationTypes.Exceptions)
            {
                _ctlFileIo = new FileIoEventsPage(host) { Dock = DockStyle.Fill };
                _ctlAsyncEventFilter = new AsyncTaskEventsPage(host) { Dock = DockStyle.Fill };
                _ctlNetwork = new NetworkEventsPage(host) { Dock = DockStyle.Fill };
                _ctlJit = new JitView(host) { Dock = DockStyle.Fill };
                _ctlGc = new GcEventsPage(host) { Dock = DockStyle.Fill };
            }

            _ctlDebugOutput = new DebugOutputPage(host) { Dock = DockStyle.Fill };
            tabControlResults.ImageList = icons;
            tabPagePerformance.BackColor = SystemColors.Control;

            tabPagePerformance.ImageIndex = 0;
            tabPageActiveThreads.ImageIndex = 3;
            tabPageExceptions.ImageIndex = 4;
            tabPageModules.ImageIndex = 5;
            tabPageNetwork.ImageIndex = 15;
            tabPageDebugOutput.ImageIndex = 18;
            tabPageGC.ImageIndex = 11;
            tabPageJitCompilation.ImageIndex = 13;
            tabPageFileIO.ImageIndex = 14;
            tabPageProcesses.ImageIndex = 19;
            tabPageAsyncEvents.ImageIndex = 20;

            // Appended after the images loaded from the resource stream in InitializeComponent.
            icons.Images.Add(ImageResources.Async);

            AddControlTo(tabPagePerformance, PerformanceFilterControl);
            AddControlTo(tabPageAsyncEvents, _ctlAsyncEventFilter);
            AddControlTo(tabPageActiveThreads, (UserControl)ThreadView);
            AddControlTo(tabPageExceptions, (UserControl)Context);
            AddControlTo(tabPageModules, (UserControl)ModuleView);
            AddControlTo(tabPageNetwork, _ctlNetwork);
            AddControlTo(tabPageDebugOutput, _ctlDebugOutput);
            AddControlTo(tabPageJitCompilation, _ctlJit);
            AddControlTo(tabPageGC, _ctlGc);
            AddControlTo(tabPageFileIO, _ctlFileIo);
            AddControlTo(tabPageProcesses, ProcessesView);

            // Options are applied only when an analysis context was passed; any exception thrown
            // while applying them is discarded, so construction still completes.
            if (parentAnalyzer != null)
            {
                try
                {
                    ApplyOptions(host.Options);
                }
                catch { }
            }
        }

        private void AddControlTo(TabPage page, UserControl userControl)
        {
            if (userControl == null) return;

            page.Controls.Add(userControl);
        }

        public string StatusText
        {
            get
            {
                return ".drtp";
            }
        }

        public TabPage SelectedTab
        {
            get { return tabControlResults.SelectedTab; }
            // A page that is not currently in the tab collection (hidden by the last ApplyOptions)
            // falls back to the first visible tab instead of being selected.
            private set
            {
                if (!tabControlResults.TabPages.Contains(value))
                {
                    tabControlResults.SelectedTab = tabControlResults.TabPages[0];
                    return;
                }

                tabControlResults.SelectedTab = value;
            }
        }

        /// <summary>
        /// The performance view receives the options before the equality check, so it is updated
        /// even when the rest of the layout is left alone.
        /// </summary>
        public void ApplyOptions(Options options)
        {
            ((IAnalyzerView)PerformanceFilterControl)?.ApplyOptions(options);

            // Equal options skip the rebuild and only re-select the Exceptions tab in
            // exceptions-only mode.
            if (_options != null)
            {
                if (_options.Equals(options))
                {
                    if (options.ApplicationTypes == ApplicationTypes.Exceptions)
                        this.SelectedTab = tabPageExceptions;

                    return;
                }
            }

            var createPerformance = false;

            if (_options != null)
            {
                // A change of performance type empties the performance page; the view for the new
                // type is added further down.
                if(_options.PerformanceType != options.PerformanceType)
                {
                    this.tabPagePerformance.Controls.Clear();
                    createPerformance = true;
                }
            }

            if (_options != null) _options.Dispose();

            // The previous clone is disposed and replaced by a fresh clone, so this control owns
            // exactly one Options copy at a time.
            _options = options.Clone(true);

            SetZoom(host.PercentageZoom);

            var fontFamily = host.Options.PresentationFont.FontFamily;
            // The tab font is the host's presentation font scaled by PercentageZoom.
            var size  = (float)(host.Options.PresentationFont.Size * host.PercentageZoom);
            this.tabControlResults.Font = new System.Drawing.Font(fontFamily, size);

            // The selection is read only once a window handle exists, so it can be restored after
            // the tab collection is cleared.
            var selectedTab = this.IsHandleCreated ? tabControlResults.SelectedTab : null;
            ControlUtilities.Suspend(tabControlResults);
            tabControlResults.SuspendLayout();
            tabControlResults.TabPages.Clear();

            // PerformanceFilterControl reads host.Options rather than the options argument, so the
            // view chosen follows the host's current PerformanceType.
            if (createPerformance) this.tabPagePerformance.Controls.Add(PerformanceFilterControl);

            // Because TabPages was just cleared, only calls with a true condition change anything,
            // and the tabs appear in the order they are added here, followed by threads,
            // processes, exceptions and modules.
            if (options.ApplicationTypes != ApplicationTypes.Exceptions)
            {
                AddOrRemoveTabPageConditional(true, tabPagePerformance);

                AddOrRemoveTabPageConditional(options.CaptureAsyncOperations, tabPageAsyncEvents);

                AddOrRemoveTabPageConditional(options.CapturePerformanceJIT, tabPageJitCompilation);
                AddOrRemoveTabPageConditional(options.CapturePerformanceGC, tabPageGC);
                AddOrRemoveTabPageConditional(options.CapturePerformanceIo, tabPageFileIO);
                AddOrRemoveTabPageConditional(options.CapturePerformanceSockets, tabPageNetwork);

                AddOrRemoveTabPageConditional(options.CapturePerformanceDebugOutput, tabPageDebugOutput);
            }
            else
            {
                AddOrRemoveTabPageConditional(false, tabPagePerformance);
                AddOrRemoveTabPageConditional(false, tabPageAsyncEvents);
                AddOrRemoveTabPageConditional(false, tabPageJitCompilation);
                AddOrRemoveTabPageConditional(false, tabPageGC);
                AddOrRemoveTabPageConditional(false, tabPageFileIO);
                AddOrRemoveTabPageConditional(false, tabPageNetwork);
                AddOrRemoveTabPageConditional(true, tabPageDebugOutput);
            }

            AddOrRemoveTabPageConditional(true, tabPageActiveThreads);
            AddOrRemoveTabPageConditional(true, tabPageProcesses);
            AddOrRemoveTabPageConditional(true, tabPageExceptions);
            AddOrRemoveTabPageConditional(true, tabPageModules);

            // The restored selection goes through the SelectedTab setter, so a page that is no
            // longer visible falls back to the first tab.
            if (selectedTab != null)
            {
                this.SelectedTab = selectedTab;
            }

            if(options.ApplicationTypes == ApplicationTypes.Exceptions)
            {
                this.SelectedTab = tabPageExceptions;
            }

            tabControlResults.ResumeLayout();
            ControlUtilities.Resume(tabControlResults);
        }

        /// <summary>
        /// Adds or removes the page only when needed, so repeated calls with the same condition
        /// change nothing; any exception from the tab collection is discarded.
        /// </summary>
        private void AddOrRemoveTabPageConditional(bool condition, TabPage tabpage)
        {
            try
            {
                if (condition)
                {
                    if (!tabControlResults.TabPages.Contains(tabpage)) tabControlResults.TabPages.Add(tabpage);
                }
                
                if (!condition)
                {
                    if (tabControlResults.TabPages.Contains(tabpage)) tabControlResults.TabPages.Remove(tabpage);
                }
            } catch { }
        }

        protected override List<ITimelineView> InnerControls
        {
            get
            {
                // Starts from the base pages, adds the six event pages and drops the ones left
                // null in exceptions-only mode.
                var controls = new List<ITimelineView>(base.InnerControls);

                controls.Add((ITimelineView)_ctlDebugOutput);
                controls.Add((ITimelineView)_ctlAsyncEventFilter);
                controls.Add((ITimelineView)_ctlFileIo);
                controls.Add((ITimelineView)_ctlNetwork);
                controls.Add((ITimelineView)_ctlJit);
                controls.Add((ITimelineView)_ctlGc);

                // remove nulls
                var result = controls.Where(e => e != null).ToList();

                // Reading this property creates the performance view if it does not exist yet; it
                // stays null when the host is missing or in exceptions-only mode.
                if (PerformanceFilterControl != null) result.Add((ITimelineView)PerformanceFilterControl);

                return result;
            }
        }

        public int ZoomLevel
        {
            // Always reports zero and discards assigned values.
            get { return 0; }
            set { }
        }

        private UserControl PerformanceFilterControl
        {
            get
            {
                if (host == null) return null;

                if (host.Options.ApplicationTypes == ApplicationTypes.Exceptions) return null;


                // PerformanceType 1 selects the sampling view; any other value selects the
                // instrumented view. Each view is cached once created, so switching back reuses
                // the earlier instance.
                if (host.Options.PerformanceType == 1)
                {
                    if (_ctlPerformance == null)
                        _ctlPerformance = new SamplingPerformanceView(host) { Dock = DockStyle.Fill };

                    return _ctlPerformance;
                }
                
                if (_ctlInstrumentedPerformance == null)
                    _ctlInstrumentedPerformance = new InstrumentedPerformanceView(host) { Dock = DockStyle.Fill };

                return _ctlInstrumentedPerformance;
            }
        }

        public override void SetSiteFilter(string controlName, int[] newRatios)
        {
            var newRatio = new { ctrlName = controlName, ratios = newRatios };

            // Adds the number of inner controls to the first ratio in place; the anonymous object
            // holds the caller's array reference, so the caller sees the change, and an empty or
            // null array throws before anything is forwarded.
            Interlocked.Add(ref newRatio.ratios[0], InnerControls.Count);

            // InnerControls builds a new list on each read; every page receives the same name and
            // adjusted array.
            InnerControls.ForEach(e => e.SetSiteFilter(newRatio.ctrlName, newRatio.ratios));
        }

        public void SelectThread(long threadId)
        {
            // Assigns the tab directly, bypassing the SelectedTab fallback used for hidden pages.
            this.tabControlResults.SelectedTab = tabPageActiveThreads;

            ThreadView.SelectThread(threadId);
        }

        public void RemoveThread(long threadId)
        {
            this.tabControlResults.SelectedTab = tabPageActiveThreads;

            ThreadView.RemoveThread(threadId);
        }

        public void OpenFile(string resultType)
        {
            // Unknown result types are ignored. GC and JIT go through the SelectedTab setter, so a
            // hidden page selects the first tab instead; the other cases assign the tab directly.
            switch(resultType)
            {
                case "Performance.CallTree":
                    ((IAnalyzerView)PerformanceFilterControl)?.ResetView();
                    return;
                case "Performance":
                    this.tabControlResults.SelectedTab = tabPagePerformance;
                    return;
                case "ActiveThreads":
                    this.tabControlResults.SelectedTab = tabPageActiveThreads;
                    return;
                case "Exceptions":
                    this.tabControlResults.SelectedTab = tabPageExceptions;
                    return;
                case "GC":
                   SelectedTab = tabPageGC;
                   return;
                case "JIT":
                   SelectedTab = tabPageJitCompilation;
                   return;
            }
        }

        public void SetLiveMode(bool start)
        {
        }


        /// <summary>
        /// The time argument is ignored; the value is looked up as a function id on the host.
        /// </summary>
        public string FormatTime(uint value, DateTime time)
        {
            return host.GetFunctionNameById(value);
        }

        public void StartTrace(string resultFilePath, string actionType, string xdocumentString = null)
        {
            // Both actions cast the performance view without a null check, so they need a host
            // that is not in exceptions-only mode; resultFilePath is not used.
            switch (actionType)
            {
                case "OptimizeRecordingFilter":
                    ((IAnalyzerView)PerformanceFilterControl).RefreshLayout();
                    // Marking the options dirty follows the layout refresh for this action only.
                    host.Options.IsDirty = true;
                    break;
                case "OptimizeRecordingFilter.ExportToSpeedTrace":
                    ((IAnalyzerView)PerformanceFilterControl).LoadLayout(xdocumentString);
                    break;
            }
        }

        public void Synchronize(IAnalyzerView2 activeView)
        {
            // The active view must itself be a PerformanceResultTypeControl; its performance view
            // is attached to this control's performance view.
            var otherView = ((PerformanceResultTypeControl)activeView).PerformanceFilterControl;
            ((IAnalyzerView)PerformanceFilterControl).AttachView((IAnalyzerView)otherView);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }

            // The Options clone made in ApplyOptions is owned here and is disposed whether or not
            // disposing is true.
            if (_options != null) _options.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the tab order added here is only the initial one, because ApplyOptions
        /// clears the collection and re-adds pages by the capture flags.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(PerformanceResultTypeControl));
            this.tabControlResults = new StyledTabControl();
            this.tabPagePerformance = new TabPage();
            this.tabPageJitCompilation = new TabPage();
            this.tabPageGC = new TabPage();
            this.tabPageFileIO = new TabPage();
            this.tabPageNetwork = new TabPage();
            this.tabPageDebugOutput = new TabPage();
            this.tabPageExceptions = new TabPage();
            this.tabPageProcesses = new TabPage();
            this.tabPageActiveThreads = new TabPage();
            this.tabPageModules = new TabPage();
            this.tabPageAsyncEvents = new TabPage();
            this.tabControlResults.SuspendLayout();
            this.SuspendLayout();
            // 
            // icons
            // 
            this.icons.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
            this.icons.Images.SetKeyName(0, "");
            this.icons.Images.SetKeyName(1, "");
            this.icons.Images.SetKeyName(2, "");
            this.icons.Images.SetKeyName(3, "");
            this.icons.Images.SetKeyName(4, "");
            this.icons.Images.SetKeyName(5, "");
            this.icons.Images.SetKeyName(6, "");
            this.icons.Images.SetKeyName(7, "");
            this.icons.Images.SetKeyName(8, "");
            this.icons.Images.SetKeyName(9, "");
            this.icons.Images.SetKeyName(10, "");
            this.icons.Images.SetKeyName(11, "");
            this.icons.Images.SetKeyName(12, "");
            this.icons.Images.SetKeyName(13, "");
            this.icons.Images.SetKeyName(14, "");
            this.icons.Images.SetKeyName(15, "");
            this.icons.Images.SetKeyName(16, "");
            this.icons.Images.SetKeyName(17, "");
            this.icons.Images.SetKeyName(18, "");
            this.icons.Images.SetKeyName(19, "");
            // 
            // tabControlResults
            // 
            this.tabControlResults.Controls.Add(this.tabPagePerformance);
            this.tabControlResults.Controls.Add(this.tabPageAsyncEvents);
            this.tabControlResults.Controls.Add(this.tabPageJitCompilation);
            this.tabControlResults.Controls.Add(this.tabPageGC);
            this.tabControlResults.Controls.Add(this.tabPageFileIO);
            this.tabControlResults.Controls.Add(this.tabPageNetwork);
            this.tabControlResults.Controls.Add(this.tabPageDebugOutput);
            this.tabControlResults.Controls.Add(this.tabPageExceptions);
            this.tabControlResults.Controls.Add(this.tabPageProcesses);
            this.tabControlResults.Controls.Add(this.tabPageActiveThreads);
            this.tabControlResults.Controls.Add(this.tabPageModules);
            this.tabControlResults.DisplayStyle = TabStyle.VS2010;
            this.tabControlResults.DisplayStyleProvider.BorderColor = Color.Transparent;
            this.tabControlResults.DisplayStyleProvider.BorderColorHot = Color.FromArgb(155, 167, 183);
            this.tabControlResults.DisplayStyleProvider.BorderColorSelected = Color.FromArgb(127, 157, 185);
            this.tabControlResults.DisplayStyleProvider.CloserColor = Color.DarkGray;
            this.tabControlResults.DisplayStyleProvider.CloserColorActive = Color.White;
            this.tabControlResults.DisplayStyleProvider.FocusTrack = false;
            this.tabControlResults.DisplayStyleProvider.HotTrack = true;
            this.tabControlResults.DisplayStyleProvider.ImageAlign = ContentAlignment.MiddleLeft;
            this.tabControlResults.DisplayStyleProvider.Opacity = 1F;
            this.tabControlResults.DisplayStyleProvider.Overlap = 0;
            this.tabControlResults.DisplayStyleProvider.Padding = new Point(7, 5);
            this.tabControlResults.DisplayStyleProvider.Radius = 16;
            this.tabControlResults.DisplayStyleProvider.ShowTabCloser = false;
            this.tabControlResults.DisplayStyleProvider.TextColor = Color.White;
            this.tabControlResults.DisplayStyleProvider.TextColorDisabled = Color.WhiteSmoke;
            this.tabControlResults.DisplayStyleProvider.TextColorSelected = SystemColors.ControlText;
            this.tabControlResults.Dock = DockStyle.Fill;
            this.tabControlResults.Font = new Font("Microsoft Sans Serif", 8F);
            this.tabControlResults.HotTrack = true;
            this.tabControlResults.Location = new Point(0, 0);
            this.tabControlResults.Name = "tabControlResults";
            this.tabControlResults.SelectedIndex = 0;
            this.tabControlResults.Size = new Size(800, 800);
            this.tabControlResults.TabIndex = 0;
            // 
            // tabPagePerformance
            // 
            this.tabPagePerformance.Font = new Font("Microsoft Sans Serif", 8F);
            this.tabPagePerformance.Location = new Point(4, 27);
            this.tabPagePerformance.Name = "tabPagePerformance";
            this.tabPagePerformance.Padding = new Padding(3);
            this.tabPagePerformance.Size = new Size(792, 769);
            this.tabPagePerformance.TabIndex = 0;
            this.tabPagePerformance.Text = "Performance   ";
            this.tabPagePerformance.UseVisualStyleBackColor = true;
            // 
            // tabPageJitCompilation
            // 
            this.tabPageJitCompilation.Location = new Point(4, 27);
            this.tabPageJitCompilation.Name = "tabPageJitCompilation";
            this.tabPageJitCompilation.Size = new Size(792, 769);
            this.tabPageJitCompilation.TabIndex = 7;
            this.tabPageJitCompilation.Text = "JIT Compilation      ";
            this.tabPageJitCompilation.UseVisualStyleBackColor = true;
            // 
            // tabPageGC
            // 
            this.tabPageGC.Location = new Point(4, 27);
            this.tabPageGC.Name = "tabPageGC";
            this.tabPageGC.Size = new Size(792, 769);
            this.tabPageGC.TabIndex = 8;
            this.tabPageGC.Text = "GC   ";
            this.tabPageGC.UseVisualStyleBackColor = true;
            // 
            // tabPageFileIO
            // 
            this.tabPageFileIO.Location = new Point(4, 27);
            this.tabPageFileIO.Name = "tabPageFileIO";
            this.tabPageFileIO.Size = new Size(792, 769);
            this.tabPageFileIO.TabIndex = 4;
            this.tabPageFileIO.Text = "File I/O   ";
            this.tabPageFileIO.UseVisualStyleBackColor = true;
            // 
            // tabPageNetwork
            // 
            this.tabPageNetwork.Location = new Point(4, 27);
            this.tabPageNetwork.Name = "tabPageNetwork";
            this.tabPageNetwork.Size = new Size(792, 769);
            this.tabPageNetwork.TabIndex = 5;
            this.tabPageNetwork.Text = "Network   ";
            this.tabPageNetwork.UseVisualStyleBackColor = true;
            // 
            // tabPageDebugOutput
            // 
            this.tabPageDebugOutput.Location = new Point(4, 27);
            this.tabPageDebugOutput.Name = "tabPageDebugOutput";
            this.tabPageDebugOutput.Size = new Size(792, 769);
            this.tabPageDebugOutput.TabIndex = 6;
            this.tabPageDebugOutput.Text = "Debug Outputs    ";
            this.tabPageDebugOutput.UseVisualStyleBackColor = true;
            // 
            // tabPageExceptions
            // 
            this.tabPageExceptions.Location = new Point(4, 27);
            this.tabPageExceptions.Name = "tabPageExceptions";
            this.tabPageExceptions.Size = new Size(792, 769);
            this.tabPageExceptions.TabIndex = 2;
            this.tabPageExceptions.Text = "Exceptions   ";
            this.tabPageExceptions.UseVisualStyleBackColor = true;
            // 
            // tabPageProcesses
            // 
            this.tabPageProcesses.Location = new Point(4, 27);
            this.tabPageProcesses.Name = "tabPageProcesses";
            this.tabPageProcesses.Size = new Size(792, 769);
            this.tabPageProcesses.TabIndex = 9;
            this.tabPageProcesses.Text = "Started Processes    ";
            this.tabPageProcesses.UseVisualStyleBackColor = true;
            // 
            // tabPageActiveThreads
            // 
            this.tabPageActiveThreads.Location = new Point(4, 27);
            this.tabPageActiveThreads.Name = "tabPageActiveThreads";
            this.tabPageActiveThreads.Padding = new Padding(3);
            this.tabPageActiveThreads.Size = new Size(792, 769);
            this.tabPageActiveThreads.TabIndex = 1;
            this.tabPageActiveThreads.Text = "Active Threads   ";
            this.tabPageActiveThreads.UseVisualStyleBackColor = true;
            // 
            // tabPageModules
            // 
            this.tabPageModules.Location = new Point(4, 27);
            this.tabPageModules.Name = "tabPageModules";
            this.tabPageModules.Size = new Size(792, 769);
            this.tabPageModules.TabIndex = 3;
            this.tabPageModules.Text = "Modules   ";
            this.tabPageModules.UseVisualStyleBackColor = true;
            // 
            // tabPageAsyncEvents
            // 
            this.tabPageAsyncEvents.Location = new Point(4, 27);
            this.tabPageAsyncEvents.Name = "tabPageAsyncEvents";
            this.tabPageAsyncEvents.Size = new Size(792, 769);
            this.tabPageAsyncEvents.TabIndex = 10;
            this.tabPageAsyncEvents.Text = "Async Events";
            this.tabPageAsyncEvents.UseVisualStyleBackColor = true;
            // 
            // PerformanceResultTypeControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tabControlResults);
            this.Name = "PerformanceResultTypeControl";
            this.Size = new Size(800, 800);
            this.tabControlResults.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
