/*
 * A tabbed view over crash-dump results: the constructor builds two inner views, places them and
 * three other views exposed as properties into five tab pages, and tags each page with an icon by
 * its position in the image list. InnerControls gathers the base list plus four of these views, so
 * filter calls can be broadcast to all of them. The navigation methods switch the visible tab and
 * forward the selection to the view on the Active Threads page. WriteDump applies a site filter,
 * then clears every inner view's filters on the control's UI thread.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Analysis
{
    internal sealed partial class CrashDumpResultView : DefaultResultControl, IAnalyzerView2, ITimelineView
    {
        readonly AllocationStacksView _threadResultViewControl;
        readonly GdiObjectsPage _exceptionsViewControl;

        public CrashDumpResultView(IAnalysisContext form = null)
            : base(form)
        {
            this.InitializeComponent();

            this._threadResultViewControl = new AllocationStacksView(form)
            {
                Dock = System.Windows.Forms.DockStyle.Fill
            };

            this._exceptionsViewControl = new GdiObjectsPage(form)
            {
                Dock = System.Windows.Forms.DockStyle.Fill
            };

            // The image indices below are positions in the icons list filled in
            // InitializeComponent (0 memory, 1 GDI, 2 thread, 3 error, 4 module), so reordering
            // those images changes which icon each tab shows.
            this.tabControlResults.ImageList = this.icons;

            tabPageManagedObjects.ImageIndex = 0;
            tabPageManagedObjects.Controls.Add(this._threadResultViewControl);

            tabPageGdiObjects.ImageIndex = 1;
            tabPageGdiObjects.Controls.Add(this._exceptionsViewControl);

            tabPageActiveThreads.ImageIndex = 2;
            tabPageActiveThreads.Controls.Add(this.FileInformationResultViewControl);

            tabPageExceptions.ImageIndex = 3;
            tabPageExceptions.Controls.Add(this.GCHeapInformationResultViewControl);

            tabPageModules.ImageIndex = 4;
            tabPageModules.Controls.Add(this.ProcessInformationResultViewControl);

            // Options are applied only when a context was supplied; with the default null
            // argument, host is never touched here.
            if (form != null)
                this.ApplyOptions(this.host.Options);

            if (form != null)
                this.ApplyOptions(this.host.Options);
        }

        protected override List<ITimelineView> InnerControls
        {
            get
            {
                // A fresh list is built on every read: the base entries come first, then the four
                // views. Edits a caller makes to the returned list do not persist, and each access
                // allocates a new list.
                return new List<ITimelineView>(base.InnerControls)
                {
                    this._threadResultViewControl,
                    this._exceptionsViewControl,
                    this.FileInformationResultViewControl,
                    this.ProcessInformationResultViewControl
                };
            }
        }
        public string StatusText
        {
            get { return ".dmp"; }

        }

        public int ZoomLevel
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public void ApplyOptions(Pelreza.RuntimeAnalyzer.Options options)
        {
            this.SetZoom(this.host.PercentageZoom);

            this._threadResultViewControl.MarkClosing();
            this._exceptionsViewControl.RefreshView();
            this.FileInformationResultViewControl.RefreshView();
        }

        #region IAnalyzerView2 Interface

        public override void SetSiteFilter(string name, int[] countAlert)
        {
            // The first slot of the shared counter array grows by the number of inner views before
            // forwarding; with two base entries it gains 6. The same array goes to every view, so
            // each view can add to that one counter.
            countAlert[0] += this.InnerControls.Count;
            InnerControls.ForEach(message => message.SetSiteFilter(name, countAlert));
        }

        public void SelectThread(long startTime)
        {
            // The tab is switched before forwarding, so the thread view is already visible when it
            // receives the selection.
            this.tabControlResults.SelectedTab = this.tabPageActiveThreads;
            this.FileInformationResultViewControl.SelectThread(startTime);
        }

        public void RemoveThread(long startTime)
        {
            this.tabControlResults.SelectedTab = this.tabPageActiveThreads;
            this.FileInformationResultViewControl.RemoveThread(startTime);
        }

        public void OpenFile(string name)
        {
            // Any other name, including "Modules", leaves the current tab selected.
            switch (name)
            {
                case "ManagedObjects":
                    this.tabControlResults.SelectedTab = tabPageManagedObjects;
                    break;

                case "GDI":
                    this.tabControlResults.SelectedTab = tabPageGdiObjects;
                    break;

                case "ActiveThreads":
                    this.tabControlResults.SelectedTab = tabPageActiveThreads;
                    break;

                case "Exceptions":
                    this.tabControlResults.SelectedTab = tabPageExceptions;
                    break;
            }
        }

        public void SetLiveMode(bool range)
        {
        }

        public String FormatTime(uint sl, DateTime dt)
        {
            // Only sl is used: it is resolved to a function name through the host, and dt is
            // ignored.
            return this.host.GetFunctionNameById(sl);
        }

        public void StartTrace(string operationName, string operationTag, string operationCaller)
        {
        }


        public void Synchronize(IAnalyzerView2 dispatcher)
        {
        }

        #endregion IAnalyzerView2 Interface

        internal void WriteDump(string name, int[] count)
        {
            this.SetSiteFilter(name, count);

            Action OnActualProcessing = () =>
            {
                foreach (ITimelineView control in InnerControls)
                {
                    control.ClearFilters();
                }
            };

            // The filter and counter updates above still run on a disposed view; only the
            // cross-thread clear is skipped, because Invoke on a disposed control throws.
            if (IsDisposed)
            {
                return;
            }

            // Invoke blocks until every inner view has cleared its filters on the thread that owns
            // this control.
            object syncResult = this.Invoke(OnActualProcessing);
        }

    }
}
