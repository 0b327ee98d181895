/*
 * Builds a tabbed results view that puts nine event pages, created here, and four views taken from
 * the base control into thirteen tab pages, and shows only the tabs that the capture options
 * enable. The constructor builds the designer layout, creates and parents the pages and, when a
 * context is given, applies the host's options at once. After construction, ApplyOptions decides
 * which tabs are visible and in what order: it clears the tab list, re-adds the enabled pages
 * through ShowTabPage and restores the earlier selection. OpenFile, SelectThread and RemoveThread
 * only switch tabs, while site filtering is passed to every view listed in InnerControls.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using Pelreza.Common;
using Pelreza.RuntimeAnalyzer;
using TabPage = System.Windows.Forms.TabPage;
using TabControl = System.Windows.Forms.TabControl;

namespace Analysis
{
    /// <summary>
    /// Hosts the per-category event pages in one tab control and shows only the tabs that the
    /// current capture options enable.
    /// </summary>
    internal sealed class SystemEventsResultTypeControl : DefaultResultControl, IAnalyzerView2, ITimelineView, IDisposable
    {
        /// <summary>
        /// Each page is created once in the constructor and stays a child of its tab page, so a tab
        /// that ApplyOptions removes and later re-adds comes back with the same page and content.
        /// </summary>
        private readonly DebugOutputPage debugOutputPage;
        private readonly FileIoEventsPage fileIoEventsPage;
        private readonly GcEventsPage gcEventsPage;
        private readonly JitView jitView;
        private readonly LockEventsPage lockEventsPage;
        private readonly NetworkEventsPage networkEventsPage;
        private readonly RegistryEventsPage registryEventsPage;
        private readonly ThreadEventsPage threadEventsPage;
        private readonly WindowEventsPage windowEventsPage;
        /// <summary>
        /// The clone of the last applied options, or null until ApplyOptions first runs; it is the
        /// value that repeated calls are compared against.
        /// </summary>
        private Options currentOptions;
        /// <summary>
        /// Holds the visible tabs; the tab page fields below keep every page alive even while it is
        /// detached from this control.
        /// </summary>
        private StyledTabControl tabControlResults;
        private TabPage tabPageThreadEvents;
        private TabPage tabPageActiveThreads;
        private TabPage tabPageGC;
        private TabPage tabPageExceptions;
        private TabPage tabPageLocks;
        private TabPage tabPageJitCompilation;
        private TabPage tabPageFileIO;
        private TabPage tabPageNetwork;
        private TabPage tabPageRegistry;
        private TabPage tabPageWindowEvents;
        private TabPage tabPageDebugOutput;
        private TabPage tabPageModules;
        private TabPage tabPageProcesses;

        internal SystemEventsResultTypeControl(IAnalysisContext context = null) : base(context)
        {
            InitializeComponent();

            // The pages can be created only after InitializeComponent, because they are parented
            // into the tab pages that it creates.
            threadEventsPage = new ThreadEventsPage(host) { Dock = DockStyle.Fill };
            gcEventsPage = new GcEventsPage(host) { Dock = DockStyle.Fill };
            lockEventsPage = new LockEventsPage(host) { Dock = DockStyle.Fill };
            jitView = new JitView(host) { Dock = DockStyle.Fill };
            fileIoEventsPage = new FileIoEventsPage(host) { Dock = DockStyle.Fill };
            networkEventsPage = new NetworkEventsPage(host) { Dock = DockStyle.Fill };
            registryEventsPage = new RegistryEventsPage(host) { Dock = DockStyle.Fill };
            windowEventsPage = new WindowEventsPage(host) { Dock = DockStyle.Fill };
            debugOutputPage = new DebugOutputPage(host) { Dock = DockStyle.Fill };

            // Add icons
            tabControlResults.ImageList = icons;
            // These indexes point into the icon list loaded in InitializeComponent, which holds
            // entries 0 to 18.
            tabPageThreadEvents.ImageIndex = 10;
            tabPageGC.ImageIndex = 11;
            tabPageLocks.ImageIndex = 12;
            tabPageJitCompilation.ImageIndex = 13;
            tabPageFileIO.ImageIndex = 14;
            tabPageNetwork.ImageIndex = 15;
            tabPageRegistry.ImageIndex = 16;
            tabPageWindowEvents.ImageIndex = 17;
            tabPageDebugOutput.ImageIndex = 18;

            // The Started Processes tab is given no image index here, so it keeps whatever the
            // designer set.
            tabPageActiveThreads.ImageIndex = 3;
            tabPageExceptions.ImageIndex = 4;
            tabPageModules.ImageIndex = 5;

            // Add controls to tab pages
            tabPageThreadEvents.Controls.Add((Control)threadEventsPage);
            tabPageGC.Controls.Add((Control)gcEventsPage);
            tabPageLocks.Controls.Add((Control)lockEventsPage);
            tabPageJitCompilation.Controls.Add((Control)jitView);
            tabPageFileIO.Controls.Add((Control)fileIoEventsPage);
            tabPageNetwork.Controls.Add((Control)networkEventsPage);
            tabPageRegistry.Controls.Add((Control)registryEventsPage);
            tabPageWindowEvents.Controls.Add((Control)windowEventsPage);
            tabPageDebugOutput.Controls.Add((Control)debugOutputPage);

            // The active threads, processes, exceptions and modules views come from the base
            // control; only the event pages are created here.
            tabPageActiveThreads.Controls.Add((Control)ThreadView);
            tabPageProcesses.Controls.Add((Control)ProcessesView);

            tabPageExceptions.Controls.Add((Control)Context);
            tabPageModules.Controls.Add((Control)ModuleView);

            // With no context the tabs stay as the designer built them, and no options are applied
            // until ApplyOptions is called.
            if (context != null)
            {
                // A control built without a context shows all thirteen designer tabs until a
                // caller applies options.
                ApplyOptions(host.Options);
            }
        }

        /// <summary>
        /// A new list is built on every read, so changes to the returned list have no effect; it
        /// holds the base views plus the nine event pages.
        /// </summary>
        protected override List<ITimelineView> InnerControls => new List<ITimelineView>(base.InnerControls) { debugOutputPage, fileIoEventsPage, gcEventsPage, jitView, lockEventsPage, registryEventsPage, threadEventsPage, windowEventsPage, networkEventsPage };

        /// <summary>
        /// Reads the selected tab, which is null while no tab is shown; the private setter is used
        /// only inside this class.
        /// </summary>
        public TabPage SelectedPage
        {
            get => tabControlResults.SelectedTab;
            private set
            {
                // A null or detached page falls back to the first tab; this throws if no tab is
                // currently shown, though ApplyOptions always re-adds the four fixed tabs.
                if (value == null || !tabControlResults.TabPages.Contains(value))
                {
                    // Can't select a non-existent tab
                    tabControlResults.SelectedTab = tabControlResults.TabPages[0];
                }
                else
                {
                    tabControlResults.SelectedTab = value;
                }
            }
        }

        /// <summary>
        /// Zoom is not tracked here: reads always give 0 and writes are ignored, while ApplyOptions
        /// takes the zoom from host.PercentageZoom instead.
        /// </summary>
        public int ZoomLevel { get => 0; set { } }

        /// <summary>
        /// Rebuilds the visible tab set from the options and keeps the current selection where it
        /// can.
        /// </summary>
        public void ApplyOptions(Options options)
        {
            // The first call always applies; after that, options equal to the last applied set
            // return early, leaving the tabs and the selection as they are.
            if (currentOptions != null)
            {
                if (currentOptions.Equals(options))
                {
                    return;
                }
            }
            // The options are cloned, so later changes made by the caller to its own object are
            // not mistaken for the state already applied.
            currentOptions = options.Clone(true);
            // Zoom is reapplied on every call that gets past the equality check, even when the tab
            // set stays the same.
            SetZoom(host.PercentageZoom);

            // The selection is read only once a handle exists; it is put back after the tab list
            // is cleared and rebuilt, so the user's tab survives an options change as long as that
            // tab is still enabled.
            var selectedPage = IsHandleCreated ? tabControlResults.SelectedTab : null;
            // Drawing and layout are both held off while tabs are removed and re-added, and the
            // pair is undone in reverse order at the end of the method.
            ControlUtilities.Suspend(tabControlResults);
            tabControlResults.SuspendLayout();
            // Every page is removed first, so the add order below, not the designer order, sets
            // the tab order on screen.
            tabControlResults.TabPages.Clear();

            // For example, with only CaptureIo and CaptureGc set, the tabs end up as File I/O, GC,
            // Active Threads, Started Processes, Exceptions, Modules; a previously selected
            // Network tab is then detached, so the selection falls back to File I/O.
            ShowTabPage(options.CaptureIo, tabPageFileIO);
            ShowTabPage(options.CaptureSockets, tabPageNetwork);
            ShowTabPage(options.CaptureRegistry, tabPageRegistry);
            ShowTabPage(options.CaptureDebugOutput, tabPageDebugOutput);
            ShowTabPage(options.CaptureWindowApIs, tabPageWindowEvents);
            ShowTabPage(options.CaptureJitInfo, tabPageJitCompilation);
            ShowTabPage(options.CaptureGc, tabPageGC);
            ShowTabPage(options.CaptureLocks, tabPageLocks);
            ShowTabPage(options.CaptureThreadEvents, tabPageThreadEvents);
            // Active threads, processes, exceptions and modules are shown whatever the capture
            // options are.
            ShowTabPage(true, tabPageActiveThreads);
            ShowTabPage(true, tabPageProcesses);
            ShowTabPage(true, tabPageExceptions);
            ShowTabPage(true, tabPageModules);
            if (selectedPage != null)
            {
                // The saved page may now be detached; the setter then moves the selection to the
                // first tab.
                SelectedPage = selectedPage;
            }
            tabControlResults.ResumeLayout();
            ControlUtilities.Resume(tabControlResults);
        }

        /// <summary>
        /// Adds or removes one page so that its presence matches the visible flag; adding a page
        /// already present, or removing one that is absent, changes nothing.
        /// </summary>
        private void ShowTabPage(bool visible, TabPage page)
        {
            // Because ApplyOptions clears the list first, its calls always find the page absent,
            // so a true flag adds the page and a false flag leaves it out.
            if (visible)
            {
                if (!tabControlResults.TabPages.Contains(page))
                {
                    tabControlResults.TabPages.Add(page);
                }
            }
            else if (!visible)
            {
                if (tabControlResults.TabPages.Contains(page))
                {
                    tabControlResults.TabPages.Remove(page);
                }
            }
        }

        public override void SetSiteFilter(string source, int[] counters)
        {
            // Every inner control gets the same counters array, so they all update one shared
            // Counters[0].
            var context = new
            {
                Source = source,
                Counters = counters
            };
            // Counters[0] is raised by the number of inner controls before any of them is called;
            // a null or empty counters array throws here before any control is filtered.
            int total = Interlocked.Add(ref context.Counters[0], InnerControls.Count);
            // If the base holds b views, Counters[0] rises by b + 9 before the first control runs.
            InnerControls.ForEach(control => control.SetSiteFilter(context.Source, context.Counters));
        }

        public void SelectThread(long threadId)
        {
            // The Active Threads tab is selected directly, without the existence check in
            // SelectedPage; that tab is always added by ApplyOptions.
            tabControlResults.SelectedTab = tabPageActiveThreads;
            ThreadView.SelectThread(threadId);
        }

        public void RemoveThread(long threadId)
        {
            // Like SelectThread, this switches to the Active Threads tab first, so the removal
            // takes place in the view the user is shown.
            tabControlResults.SelectedTab = tabPageActiveThreads;
            ThreadView.RemoveThread(threadId);
        }

        /// <summary>
        /// Maps a category name to its tab and selects that tab; names are case-sensitive.
        /// </summary>
        public void OpenFile(string name)
        {
            TabPage page = null;
            // Window events, thread events, modules and started processes have no name here, so
            // they cannot be opened this way.
            switch (name)
            {
                case "GC":
                    page = tabPageGC;
                    break;
                case "IO":
                    page = tabPageFileIO;
                    break;
                case "Debug":
                    page = tabPageDebugOutput;
                    break;
                case "Locks":
                    page = tabPageLocks;
                    break;
                case "ActiveThreads":
                    page = tabPageActiveThreads;
                    break;
                case "Exceptions":
                    page = tabPageExceptions;
                    break;
                case "JIT":
                    page = tabPageJitCompilation;
                    break;
                case "Network":
                    page = tabPageNetwork;
                    break;
                case "Registry":
                    page = tabPageRegistry;
                    break;
            }
            // An unknown name leaves page null, and SelectedPage then falls back to the first tab.
            if (page != SelectedPage)
            {
                // Only select if necessary
                SelectedPage = page;
            }
        }

        /// <summary>
        /// Live mode, tracing and view synchronization change nothing in this control.
        /// </summary>
        public void SetLiveMode(bool live)
        {
        }

        /// <summary>
        /// threadEventsPage is set in the constructor and is never null afterwards, so thread names
        /// come from the thread events page.
        /// </summary>
        public string FormatTime(uint threadId, DateTime time) => threadEventsPage != null ? threadEventsPage.GetThreadNameAt((int)threadId, time) : host.GetFunctionNameById(threadId);

        /// <summary>
        /// All three arguments are ignored.
        /// </summary>
        public void StartTrace(string first, string second, string third)
        {
        }

        public void Synchronize(IAnalyzerView2 other)
        {
        }

        /// <summary>
        /// Designer components are disposed only on an explicit Dispose, not from a finalizer; the
        /// base cleanup runs in both cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Builds all thirteen tab pages in designer order, which ApplyOptions later replaces with
        /// its own order; layout is suspended while the tab control is filled and resumed at the
        /// end.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SystemEventsResultTypeControl));
            this.tabControlResults = new StyledTabControl();
            this.tabPageActiveThreads = new System.Windows.Forms.TabPage();
            this.tabPageThreadEvents = new System.Windows.Forms.TabPage();
            this.tabPageGC = new System.Windows.Forms.TabPage();
            this.tabPageExceptions = new System.Windows.Forms.TabPage();
            this.tabPageLocks = new System.Windows.Forms.TabPage();
            this.tabPageJitCompilation = new System.Windows.Forms.TabPage();
            this.tabPageFileIO = new System.Windows.Forms.TabPage();
            this.tabPageNetwork = new System.Windows.Forms.TabPage();
            this.tabPageRegistry = new System.Windows.Forms.TabPage();
            this.tabPageWindowEvents = new System.Windows.Forms.TabPage();
            this.tabPageDebugOutput = new System.Windows.Forms.TabPage();
            this.tabPageModules = new System.Windows.Forms.TabPage();
            this.tabPageProcesses = new System.Windows.Forms.TabPage();
            this.tabControlResults.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.icons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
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
            // 
            // tabControl1
            // 
            this.tabControlResults.Controls.Add(this.tabPageActiveThreads);
            this.tabControlResults.Controls.Add(this.tabPageThreadEvents);
            this.tabControlResults.Controls.Add(this.tabPageProcesses);
            this.tabControlResults.Controls.Add(this.tabPageGC);
            this.tabControlResults.Controls.Add(this.tabPageExceptions);
            this.tabControlResults.Controls.Add(this.tabPageLocks);
            this.tabControlResults.Controls.Add(this.tabPageJitCompilation);
            this.tabControlResults.Controls.Add(this.tabPageFileIO);
            this.tabControlResults.Controls.Add(this.tabPageNetwork);
            this.tabControlResults.Controls.Add(this.tabPageRegistry);
            this.tabControlResults.Controls.Add(this.tabPageWindowEvents);
            this.tabControlResults.Controls.Add(this.tabPageDebugOutput);
            this.tabControlResults.Controls.Add(this.tabPageModules);
            this.tabControlResults.DisplayStyle = System.Windows.Forms.TabStyle.VS2010;
            this.tabControlResults.DisplayStyleProvider.BorderColor = System.Drawing.Color.Transparent;
            this.tabControlResults.DisplayStyleProvider.BorderColorHot = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(167)))), ((int)(((byte)(183)))));
            this.tabControlResults.DisplayStyleProvider.BorderColorSelected = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.tabControlResults.DisplayStyleProvider.CloserColor = System.Drawing.Color.DarkGray;
            this.tabControlResults.DisplayStyleProvider.CloserColorActive = System.Drawing.Color.White;
            this.tabControlResults.DisplayStyleProvider.FocusTrack = false;
            this.tabControlResults.DisplayStyleProvider.HotTrack = true;
            this.tabControlResults.DisplayStyleProvider.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.tabControlResults.DisplayStyleProvider.Opacity = 1F;
            this.tabControlResults.DisplayStyleProvider.Overlap = 0;
            this.tabControlResults.DisplayStyleProvider.Padding = new System.Drawing.Point(7, 5);
            this.tabControlResults.DisplayStyleProvider.Radius = 16;
            this.tabControlResults.DisplayStyleProvider.ShowTabCloser = false;
            this.tabControlResults.DisplayStyleProvider.TextColor = System.Drawing.Color.White;
            this.tabControlResults.DisplayStyleProvider.TextColorDisabled = System.Drawing.Color.WhiteSmoke;
            this.tabControlResults.DisplayStyleProvider.TextColorSelected = System.Drawing.SystemColors.ControlText;
            this.tabControlResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlResults.HotTrack = true;
            this.tabControlResults.Location = new System.Drawing.Point(0, 0);
            this.tabControlResults.Name = "tabControlResults";
            this.tabControlResults.SelectedIndex = 0;
            this.tabControlResults.Size = new System.Drawing.Size(800, 800);
            this.tabControlResults.TabIndex = 0;
            // 
            // tabPageActiveThreads
            // 
            this.tabPageActiveThreads.Location = new System.Drawing.Point(4, 27);
            this.tabPageActiveThreads.Name = "tabPageActiveThreads";
            this.tabPageActiveThreads.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageActiveThreads.Size = new System.Drawing.Size(792, 769);
            this.tabPageActiveThreads.TabIndex = 0;
            this.tabPageActiveThreads.Text = "Active Threads   ";
            this.tabPageActiveThreads.UseVisualStyleBackColor = true;
            // 
            // tabPageThreadEvents
            // 
            this.tabPageThreadEvents.Location = new System.Drawing.Point(4, 27);
            this.tabPageThreadEvents.Name = "tabPageThreadEvents";
            this.tabPageThreadEvents.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageThreadEvents.Size = new System.Drawing.Size(792, 769);
            this.tabPageThreadEvents.TabIndex = 1;
            this.tabPageThreadEvents.Text = "Thread Events   ";
            this.tabPageThreadEvents.UseVisualStyleBackColor = true;
            // 
            // tabPageGC
            // 
            this.tabPageGC.Location = new System.Drawing.Point(4, 27);
            this.tabPageGC.Name = "tabPageGC";
            this.tabPageGC.Size = new System.Drawing.Size(792, 769);
            this.tabPageGC.TabIndex = 2;
            this.tabPageGC.Text = "GC";
            this.tabPageGC.UseVisualStyleBackColor = true;
            // 
            // tabPageExceptions
            // 
            this.tabPageExceptions.Location = new System.Drawing.Point(4, 27);
            this.tabPageExceptions.Name = "tabPageExceptions";
            this.tabPageExceptions.Size = new System.Drawing.Size(792, 769);
            this.tabPageExceptions.TabIndex = 3;
            this.tabPageExceptions.Text = "Exceptions   ";
            this.tabPageExceptions.UseVisualStyleBackColor = true;
            // 
            // tabPageLocks
            // 
            this.tabPageLocks.Location = new System.Drawing.Point(4, 27);
            this.tabPageLocks.Name = "tabPageLocks";
            this.tabPageLocks.Size = new System.Drawing.Size(792, 769);
            this.tabPageLocks.TabIndex = 4;
            this.tabPageLocks.Text = "Locks   ";
            this.tabPageLocks.UseVisualStyleBackColor = true;
            // 
            // tabPageJitCompilation
            // 
            this.tabPageJitCompilation.Location = new System.Drawing.Point(4, 27);
            this.tabPageJitCompilation.Name = "tabPageJitCompilation";
            this.tabPageJitCompilation.Size = new System.Drawing.Size(792, 769);
            this.tabPageJitCompilation.TabIndex = 5;
            this.tabPageJitCompilation.Text = "JIT Compilation   ";
            this.tabPageJitCompilation.UseVisualStyleBackColor = true;
            // 
            // tabPageFileIO
            // 
            this.tabPageFileIO.Location = new System.Drawing.Point(4, 27);
            this.tabPageFileIO.Name = "tabPageFileIO";
            this.tabPageFileIO.Size = new System.Drawing.Size(792, 769);
            this.tabPageFileIO.TabIndex = 6;
            this.tabPageFileIO.Text = "File I/O   ";
            this.tabPageFileIO.UseVisualStyleBackColor = true;
            // 
            // tabPageNetwork
            // 
            this.tabPageNetwork.Location = new System.Drawing.Point(4, 27);
            this.tabPageNetwork.Name = "tabPageNetwork";
            this.tabPageNetwork.Size = new System.Drawing.Size(792, 769);
            this.tabPageNetwork.TabIndex = 7;
            this.tabPageNetwork.Text = "Network   ";
            this.tabPageNetwork.UseVisualStyleBackColor = true;
            // 
            // tabPageRegistry
            // 
            this.tabPageRegistry.Location = new System.Drawing.Point(4, 27);
            this.tabPageRegistry.Name = "tabPageRegistry";
            this.tabPageRegistry.Size = new System.Drawing.Size(792, 769);
            this.tabPageRegistry.TabIndex = 8;
            this.tabPageRegistry.Text = "Registry   ";
            this.tabPageRegistry.UseVisualStyleBackColor = true;
            // 
            // tabPageWindowEvents
            // 
            this.tabPageWindowEvents.Location = new System.Drawing.Point(4, 27);
            this.tabPageWindowEvents.Name = "tabPageWindowEvents";
            this.tabPageWindowEvents.Size = new System.Drawing.Size(792, 769);
            this.tabPageWindowEvents.TabIndex = 9;
            this.tabPageWindowEvents.Text = "Window Events   ";
            this.tabPageWindowEvents.UseVisualStyleBackColor = true;
            // 
            // tabPageDebugOutput
            // 
            this.tabPageDebugOutput.Location = new System.Drawing.Point(4, 27);
            this.tabPageDebugOutput.Name = "tabPageDebugOutput";
            this.tabPageDebugOutput.Size = new System.Drawing.Size(792, 769);
            this.tabPageDebugOutput.TabIndex = 10;
            this.tabPageDebugOutput.Text = "Debug Outputs   ";
            this.tabPageDebugOutput.UseVisualStyleBackColor = true;
            // 
            // tabPageModules
            // 
            this.tabPageModules.Location = new System.Drawing.Point(4, 27);
            this.tabPageModules.Name = "tabPageModules";
            this.tabPageModules.Size = new System.Drawing.Size(792, 769);
            this.tabPageModules.TabIndex = 11;
            this.tabPageModules.Text = "Modules   ";
            this.tabPageModules.UseVisualStyleBackColor = true;
            // 
            // tabPageProcesses
            // 
            this.tabPageProcesses.Location = new System.Drawing.Point(4, 27);
            this.tabPageProcesses.Name = "tabPageProcesses";
            this.tabPageProcesses.Size = new System.Drawing.Size(792, 769);
            this.tabPageProcesses.TabIndex = 12;
            this.tabPageProcesses.Text = "Started Processes    ";
            this.tabPageProcesses.UseVisualStyleBackColor = true;
            // 
            // Results
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControlResults);
            this.Name = "SystemEventsResultTypeControl";
            this.Size = new System.Drawing.Size(800, 800);
            this.tabControlResults.ResumeLayout(false);
            this.ResumeLayout(false);

        }


        #endregion
    }
}
