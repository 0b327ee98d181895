/*
 * Shows a profiling session's memory results as a tabbed panel. Each tab hosts one child view, and
 * a few members pass calls on to those views. The constructor builds the views and places them in
 * their tabs. ApplyOptions then decides which tabs are visible, based on the capture flags, and
 * tries to keep the current selection. SetSiteFilter sends a filter to every view returned by
 * InnerControls. It first raises a shared pending counter by the number of views.
 */
namespace Analysis
{
    internal sealed class MemoryResultTypeControl : DefaultResultControl, IAnalyzerView2, ITimelineView
    {
        private readonly GcEventsPage gcEventsPage;
        private readonly NetworkEventsPage networkEventsPage;
        private readonly DebugOutputPage debugOutputPage;
        private readonly FileIoEventsPage fileIoEventsPage;
        private readonly MemoryOverviewPanel memoryOverviewPanel;
        private readonly AllocationStacksView allocationStacksView;
        private readonly Win32AllocationsControlPage win32AllocationsPage;
        private readonly GdiObjectsPage gdiObjectsPage;
        /// <summary>
        /// Holds a clone of the last options applied. It stays null until the first ApplyOptions
        /// call, and that null is what marks the first call.
        /// </summary>
        private Pelreza.RuntimeAnalyzer.Options currentOptions;
        private StyledTabControl tabControlResults;
        private System.Windows.Forms.TabPage tabPageManagedObjects;
        private System.Windows.Forms.TabPage tabPageMemoryOverview;
        private System.Windows.Forms.TabPage tabPageWin32Allocations;
        private System.Windows.Forms.TabPage tabPageActiveThreads;
        private System.Windows.Forms.TabPage tabPageGdiObjects;
        private System.Windows.Forms.TabPage tabPageFileIO;
        private System.Windows.Forms.TabPage tabPageNetwork;
        private System.Windows.Forms.TabPage tabPageDebugOutput;
        private System.Windows.Forms.TabPage tabPageExceptions;
        private System.Windows.Forms.TabPage tabPageModules;
        private System.Windows.Forms.TabPage tabPageGC;

        /// <summary>
        /// Four pages are built from the context argument. The file I/O, network, debug output and
        /// GC pages are built from the base class's host member. Options are applied only when a
        /// context is given, so without one, every tab added in InitializeComponent stays visible.
        /// </summary>
        internal MemoryResultTypeControl(IAnalysisContext context = null): base(context)
        {
            InitializeComponent();
            
            memoryOverviewPanel = new MemoryOverviewPanel(context)
            {
                Dock = System.Windows.Forms.DockStyle.Fill
            };
            allocationStacksView = new AllocationStacksView(context)
            {
                Dock = System.Windows.Forms.DockStyle.Fill
            };
            win32AllocationsPage = new Win32AllocationsControlPage(context)
            {
                Dock = System.Windows.Forms.DockStyle.Fill
            };
            gdiObjectsPage = new GdiObjectsPage(context)
            {
                Dock = System.Windows.Forms.DockStyle.Fill
            };
            
            // Page File I/O
            fileIoEventsPage = new FileIoEventsPage(host)
            {
                Dock = System.Windows.Forms.DockStyle.Fill
            };
            
            // Page Network
            networkEventsPage = new NetworkEventsPage(host)
            {
                Dock = System.Windows.Forms.DockStyle.Fill
            };
            
            // Page Debug Outputs
            debugOutputPage = new DebugOutputPage(host)
            {
                Dock = System.Windows.Forms.DockStyle.Fill
            };
            
            // Page GC
            gcEventsPage = new GcEventsPage(host)
            {
                Dock = System.Windows.Forms.DockStyle.Fill
            };
            
            // Add a set of images!
            tabControlResults.ImageList = icons;
            // These are positions in the icons image list. Several tabs share the same index.
            tabPageMemoryOverview.ImageIndex = 1;
            tabPageManagedObjects.ImageIndex = 1;
            tabPageWin32Allocations.ImageIndex = 1;
            tabPageGdiObjects.ImageIndex = 9;
            tabPageActiveThreads.ImageIndex = 3;
            tabPageExceptions.ImageIndex = 4;
            tabPageModules.ImageIndex = 5;
            tabPageGC.ImageIndex = 11;
            tabPageFileIO.ImageIndex = 14;
            tabPageNetwork.ImageIndex = 15;
            tabPageDebugOutput.ImageIndex = 18;

            // Add the user controls into the tab pages
            tabPageMemoryOverview.Controls.Add(memoryOverviewPanel);
            tabPageManagedObjects.Controls.Add(allocationStacksView);
            tabPageWin32Allocations.Controls.Add(win32AllocationsPage);
            tabPageGdiObjects.Controls.Add(gdiObjectsPage);
            // The thread, exception and module views come from the base class and are cast to
            // UserControl so they can be placed in a tab.
            tabPageActiveThreads.Controls.Add((System.Windows.Forms.UserControl)ThreadView);
            tabPageExceptions.Controls.Add((System.Windows.Forms.UserControl)Context);
            tabPageModules.Controls.Add((System.Windows.Forms.UserControl)ModuleView);
            tabPageGC.Controls.Add(gcEventsPage);
            tabPageFileIO.Controls.Add(fileIoEventsPage);
            tabPageNetwork.Controls.Add(networkEventsPage);
            tabPageDebugOutput.Controls.Add(debugOutputPage);

            if(context != null)
            {
                ApplyOptions(host.Options);
            }

        }
        

        /// <summary>
        /// Passes straight through to the managed heap view. No other page takes part in zooming.
        /// </summary>
        public int ZoomLevel
        {
            get => allocationStacksView.ZoomLevel;
            set => allocationStacksView.ZoomLevel = value;
        }

        /// <summary>
        /// Builds a new list on every read: the base class's views followed by the eight pages
        /// created here. Callers that read it twice get two separate lists with the same contents.
        /// </summary>
        protected override System.Collections.Generic.List<ITimelineView> InnerControls
        {
            get
            {
                return new System.Collections.Generic.List<ITimelineView>(base.InnerControls)
                         {
                             memoryOverviewPanel, 
                             allocationStacksView, 
                             win32AllocationsPage, 
                             gdiObjectsPage, 
                             debugOutputPage,
                             fileIoEventsPage,
                             networkEventsPage,
                             gcEventsPage,
                         };
            }
        }

        /// <summary>
        /// If the requested page is not currently in the tab control, the first tab is selected
        /// instead. After ApplyOptions there are always at least four tabs, so index 0 exists.
        /// </summary>
        public System.Windows.Forms.TabPage SelectedPage { get => tabControlResults.SelectedTab; private set
        {
            if (!tabControlResults.TabPages.Contains(value))
            {
                tabControlResults.SelectedTab = tabControlResults.TabPages[0];
            }
            else
            {
                tabControlResults.SelectedTab = value;
            }
        } }
        /// <summary>
        /// On the first call, this turns off CaptureManagedObjectInstances on the caller's own
        /// options object before cloning it. On later calls, an options object that Equals the
        /// stored clone returns early, so repeated identical calls do not rebuild the tabs.
        /// </summary>
        public void ApplyOptions(Pelreza.RuntimeAnalyzer.Options options)
        {
            if(currentOptions == null)
            {
                options.CaptureManagedObjectInstances = false;
            }
               
            if(currentOptions != null && currentOptions.Equals(options))
            {
                return;
            }

            // The clone keeps the stored options from changing when the caller later changes its
            // own object, which would break the Equals check above.
            currentOptions = options.Clone(true);

            allocationStacksView.ResetState();
            allocationStacksView.ApplyOptions(options);
            
            SetZoom(host.PercentageZoom);

            // The current selection is read only once the window handle exists. Before that there
            // is no selection to restore.
            var previousPage = IsHandleCreated ? this.SelectedPage : null;
            Pelreza.Common.ControlUtilities.Suspend(tabControlResults);
            tabControlResults.SuspendLayout();

            // Every tab is removed first, so the ShowTabPage calls below only ever add. The
            // visible order is the order of these calls, not the order used in
            // InitializeComponent.
            tabControlResults.TabPages.Clear();
            
            ShowTabPage(options.CaptureHeapDetailsFlag, tabPageMemoryOverview);
            ShowTabPage(options.CaptureMemoryTriggerStacks, tabPageWin32Allocations);
            // The managed heap, threads, exceptions and modules tabs are always shown, whatever
            // the options say.
            ShowTabPage(true, tabPageManagedObjects);
            ShowTabPage(options.CaptureGdi32APIs, tabPageGdiObjects);
            ShowTabPage(options.CaptureMemoryGC, tabPageGC);
            ShowTabPage(options.CaptureMemoryIo, tabPageFileIO);
            ShowTabPage(options.CaptureMemorySockets, tabPageNetwork);
            ShowTabPage(options.CaptureMemoryDebugOutput, tabPageDebugOutput);
            ShowTabPage(true, tabPageActiveThreads);
            ShowTabPage(true, tabPageExceptions);
            ShowTabPage(true, tabPageModules);

            tabControlResults.ResumeLayout();
            Pelreza.Common.ControlUtilities.Resume(tabControlResults);
            // If the previously selected page is now hidden, the SelectedPage setter falls back to
            // the first tab. For example, turning off CaptureMemoryGC while on the GC tab leaves
            // the Memory Overview tab selected if heap details are on, or the Win32 Allocations
            // tab if only trigger stacks are on, and otherwise the Managed Heap tab.
            if (previousPage != null)
            {
                SelectedPage = previousPage;
            }
        }

        /// <summary>
        /// Does nothing if the page is already in the requested state. Added pages go to the end of
        /// the collection.
        /// </summary>
        private void ShowTabPage(bool visible, System.Windows.Forms.TabPage page)
        {
            if (visible)
            {
                if (!tabControlResults.TabPages.Contains(page))
                {
                    tabControlResults.TabPages.Add(page);
                }
            }
            else
            {
                if (tabControlResults.TabPages.Contains(page))
                {
                    tabControlResults.TabPages.Remove(page);
                }
            }
        }

        /// <summary>
        /// pending[0] is raised atomically by the full view count before any view receives the
        /// filter. Each view is passed the same array.
        /// </summary>
        public override void SetSiteFilter(string fileName, int[] pending)
        {
            System.Threading.Interlocked.Add(ref pending[0], InnerControls.Count);
            InnerControls.ForEach(delegate (ITimelineView view)
            {
                view.SetSiteFilter(fileName, pending);
            });
        }

        public bool IsTracked(string typeName)
        {
            return allocationStacksView.IsTracked(typeName);
        }

        /// <summary>
        /// Switches to the threads tab before passing the call on, so the result is visible.
        /// RemoveThread does the same.
        /// </summary>
        public void SelectThread(long threadId)
        {
            tabControlResults.SelectedTab = tabPageActiveThreads;
            ThreadView.SelectThread(threadId);
        }

        public void RemoveThread(long threadId)
        {
            tabControlResults.SelectedTab = tabPageActiveThreads;
            ThreadView.RemoveThread(threadId);
        }

        /// <summary>
        /// Unknown names leave the selection unchanged. "GC" selects the Managed Heap tab, not the
        /// GC tab.
        /// </summary>
        public void OpenFile(string resultType)
        {
            switch (resultType)
            {
                case "ActiveThreads" :
                    tabControlResults.SelectedTab = tabPageActiveThreads;
                    break;
                case "MemoryOverview" :
                    tabControlResults.SelectedTab = tabPageMemoryOverview;
                    break;
                case "GC" :
                case "ManagedObjects" :
                    tabControlResults.SelectedTab = tabPageManagedObjects;
                    
                    break;
                case "Exceptions" :
                    tabControlResults.SelectedTab = tabPageExceptions;
                    break;
            }
        }

        /// <summary>
        /// Only the managed heap, Win32 allocations and overview pages react to live mode.
        /// </summary>
        public void SetLiveMode(bool live)
        {
            allocationStacksView.SetExportEnabled(live);
            win32AllocationsPage.SetLiveButtonsEnabled(live);
            memoryOverviewPanel.SetLiveMode(live);
        }

        public string FormatTime(uint threadId, System.DateTime time)
        {
            return host.GetFunctionNameById(threadId);
        }

        public void StartTrace(string path, string arguments, string name)
        {
        }

        /// <summary>
        /// The argument must be another MemoryResultTypeControl, or the cast throws. Only the
        /// managed heap and overview views are linked to their counterparts.
        /// </summary>
        public void Synchronize(IAnalyzerView2 view)
        {
            var other = (MemoryResultTypeControl)view;

            allocationStacksView.SetCompareView(other
                .allocationStacksView);
            memoryOverviewPanel.Synchronize(other
                .memoryOverviewPanel);
        }

        /// <summary>
        /// The cache file is released for both values of disposing, after the base class is
        /// disposed. The null check covers a view that was never assigned. Any failure while
        /// releasing is swallowed, so disposal finishes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);

            try
            {
                allocationStacksView?.ReleaseCacheFile();
            }
            catch
            {
                // Ignore any exceptions during dispose.
            }
        }

        /// <summary>
        /// Designer-style setup. It creates all eleven tabs and the tab control's styling. The
        /// visible set and order are later replaced by ApplyOptions whenever a context is supplied.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var component_resource_manager = new System.ComponentModel.ComponentResourceManager(typeof(MemoryResultTypeControl));
            tabControlResults = new StyledTabControl();
            tabPageMemoryOverview = new System.Windows.Forms.TabPage();
            tabPageManagedObjects = new System.Windows.Forms.TabPage();
            tabPageWin32Allocations = new System.Windows.Forms.TabPage();
            tabPageGdiObjects = new System.Windows.Forms.TabPage();
            tabPageDebugOutput = new System.Windows.Forms.TabPage();
            tabPageNetwork = new System.Windows.Forms.TabPage();
            tabPageFileIO = new System.Windows.Forms.TabPage();
            tabPageActiveThreads = new System.Windows.Forms.TabPage();
            tabPageExceptions = new System.Windows.Forms.TabPage();
            tabPageModules = new System.Windows.Forms.TabPage();
            tabPageGC = new System.Windows.Forms.TabPage();
            tabControlResults.SuspendLayout();
            SuspendLayout();
            // 
            // tabControlResults
            // 
            tabControlResults.Controls.Add(tabPageMemoryOverview);
            tabControlResults.Controls.Add(tabPageManagedObjects);
            tabControlResults.Controls.Add(tabPageWin32Allocations);
            tabControlResults.Controls.Add(tabPageGC);
            tabControlResults.Controls.Add(tabPageGdiObjects);
            tabControlResults.Controls.Add(tabPageFileIO);
            tabControlResults.Controls.Add(tabPageActiveThreads);
            tabControlResults.Controls.Add(tabPageNetwork);
            tabControlResults.Controls.Add(tabPageDebugOutput);
            tabControlResults.Controls.Add(tabPageExceptions);
            tabControlResults.Controls.Add(tabPageModules);
            tabControlResults.DisplayStyle = System.Windows.Forms.TabStyle.VS2010;
            tabControlResults.DisplayStyleProvider.BorderColor = System.Drawing.Color.Transparent;
            tabControlResults.DisplayStyleProvider.BorderColorHot = System.Drawing.Color.FromArgb(155, 167, 183);
            tabControlResults.DisplayStyleProvider.BorderColorSelected = System.Drawing.Color.FromArgb(127, 157, 185);
            tabControlResults.DisplayStyleProvider.CloserColor = System.Drawing.Color.DarkGray;
            tabControlResults.DisplayStyleProvider.CloserColorActive = System.Drawing.Color.White;
            tabControlResults.DisplayStyleProvider.FocusTrack = false;
            tabControlResults.DisplayStyleProvider.HotTrack = true;
            tabControlResults.DisplayStyleProvider.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            tabControlResults.DisplayStyleProvider.Opacity = 1F;
            tabControlResults.DisplayStyleProvider.Overlap = 0;
            tabControlResults.DisplayStyleProvider.Padding = new System.Drawing.Point(7, 5);
            tabControlResults.DisplayStyleProvider.Radius = 16;
            tabControlResults.DisplayStyleProvider.ShowTabCloser = false;
            tabControlResults.DisplayStyleProvider.TextColor = System.Drawing.Color.White;
            tabControlResults.DisplayStyleProvider.TextColorDisabled = System.Drawing.Color.WhiteSmoke;
            tabControlResults.DisplayStyleProvider.TextColorSelected = System.Drawing.SystemColors.ControlText;
            tabControlResults.Dock = System.Windows.Forms.DockStyle.Fill;
            tabControlResults.HotTrack = true;
            tabControlResults.Location = new System.Drawing.Point(0, 0);
            tabControlResults.Name = "tabControlResults";
            tabControlResults.SelectedIndex = 0;
            tabControlResults.Size = new System.Drawing.Size(800, 800);
            tabControlResults.TabIndex = 0;
            // 
            // tabPageMemoryOverview
            // 
            tabPageMemoryOverview.Location = new System.Drawing.Point(4, 27);
            tabPageMemoryOverview.Name = "tabPageMemoryOverview";
            tabPageMemoryOverview.Padding = new System.Windows.Forms.Padding(3);
            tabPageMemoryOverview.Size = new System.Drawing.Size(792, 769);
            tabPageMemoryOverview.TabIndex = 0;
            tabPageMemoryOverview.Text = "Memory Overview   ";
            tabPageMemoryOverview.UseVisualStyleBackColor = true;
            // 
            // tabPageManagedObjects
            // 
            tabPageManagedObjects.Location = new System.Drawing.Point(4, 27);
            tabPageManagedObjects.Name = "tabPageManagedObjects";
            tabPageManagedObjects.Padding = new System.Windows.Forms.Padding(3);
            tabPageManagedObjects.Size = new System.Drawing.Size(1562, 654);
            tabPageManagedObjects.TabIndex = 1;
            tabPageManagedObjects.Text = "Managed Heap   ";
            tabPageManagedObjects.UseVisualStyleBackColor = true;
            // 
            // tabPageWin32Allocations
            // 
            tabPageWin32Allocations.Location = new System.Drawing.Point(4, 27);
            tabPageWin32Allocations.Name = "tabPageWin32Allocations";
            tabPageWin32Allocations.Size = new System.Drawing.Size(1562, 654);
            tabPageWin32Allocations.TabIndex = 2;
            tabPageWin32Allocations.Text = "Win32 Allocations   ";
            tabPageWin32Allocations.UseVisualStyleBackColor = true;
            // 
            // tabPageGdiObjects
            // 
            tabPageGdiObjects.Location = new System.Drawing.Point(4, 27);
            tabPageGdiObjects.Name = "tabPageGdiObjects";
            tabPageGdiObjects.Size = new System.Drawing.Size(1562, 654);
            tabPageGdiObjects.TabIndex = 3;
            tabPageGdiObjects.Text = "GDI Objects   ";
            tabPageGdiObjects.UseVisualStyleBackColor = true;
            // 
            // tabPageFileIO
            // 
            tabPageFileIO.Location = new System.Drawing.Point(4, 27);
            tabPageFileIO.Name = "tabPageFileIO";
            tabPageFileIO.Size = new System.Drawing.Size(1562, 654);
            tabPageFileIO.TabIndex = 4;
            tabPageFileIO.Text = "File I/O   ";
            tabPageFileIO.UseVisualStyleBackColor = true;
            // 
            // tabPageNetwork
            // 
            tabPageNetwork.Location = new System.Drawing.Point(4, 27);
            tabPageNetwork.Name = "tabPageNetwork";
            tabPageNetwork.Size = new System.Drawing.Size(1562, 654);
            tabPageNetwork.TabIndex = 5;
            tabPageNetwork.Text = "Network   ";
            tabPageNetwork.UseVisualStyleBackColor = true;
            // 
            // tabPageDebugOutput
            // 
            tabPageDebugOutput.Location = new System.Drawing.Point(4, 27);
            tabPageDebugOutput.Name = "tabPageDebugOutput";
            tabPageDebugOutput.Size = new System.Drawing.Size(1562, 654);
            tabPageDebugOutput.TabIndex = 6;
            tabPageDebugOutput.Text = "Debug Outputs   ";
            tabPageDebugOutput.UseVisualStyleBackColor = true;
            // 
            // tabPageActiveThreads
            // 
            tabPageActiveThreads.Location = new System.Drawing.Point(4, 27);
            tabPageActiveThreads.Name = "tabPageActiveThreads";
            tabPageActiveThreads.Size = new System.Drawing.Size(1562, 654);
            tabPageActiveThreads.TabIndex = 7;
            tabPageActiveThreads.Text = "Active Threads   ";
            tabPageActiveThreads.UseVisualStyleBackColor = true;
            // 
            // tabPageExceptions
            // 
            tabPageExceptions.Location = new System.Drawing.Point(4, 27);
            tabPageExceptions.Name = "tabPageExceptions";
            tabPageExceptions.Size = new System.Drawing.Size(1562, 654);
            tabPageExceptions.TabIndex = 8;
            tabPageExceptions.Text = "Exceptions   ";
            tabPageExceptions.UseVisualStyleBackColor = true;
            // 
            // tabPageModules
            // 
            tabPageModules.Location = new System.Drawing.Point(4, 27);
            tabPageModules.Name = "tabPageModules";
            tabPageModules.Size = new System.Drawing.Size(1562, 654);
            tabPageModules.TabIndex = 9;
            tabPageModules.Text = "Modules   ";
            tabPageModules.UseVisualStyleBackColor = true;
            // 
            // tabPageGC
            // 
            tabPageGC.Location = new System.Drawing.Point(4, 27);
            tabPageGC.Name = "tabPageGC";
            tabPageGC.Size = new System.Drawing.Size(792, 769);
            tabPageGC.TabIndex = 8;
            tabPageGC.Text = "GC";
            tabPageGC.UseVisualStyleBackColor = true;
            // 
            // MemoryResultTypeControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(tabControlResults);
            Name = "MemoryResultTypeControl";
            Size = new System.Drawing.Size(800, 800);
            tabControlResults.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
