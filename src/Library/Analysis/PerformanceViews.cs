using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Controls;

namespace Analysis
{
    /// <summary>
    /// What the Performance tab asks of the view it shows (PerformanceResultTypeControl): options, a reset,
    /// the recording filter (RefreshLayout: optimize it into the options; LoadLayout: export it to SpeedTrace)
    /// and the view of a compared session (AttachView).
    /// </summary>
    internal interface IAnalyzerView
    {
        void ApplyOptions(Options options);

        void ResetView();

        void RefreshLayout();

        void LoadLayout(string layout);

        void AttachView(IAnalyzerView other);
    }

    /// <summary>The Performance tab's pages as a tab control; each page's view fills it.</summary>
    internal abstract class PerformanceViewBase : UserControl, ITimelineView
    {
        protected readonly IAnalysisContext host;
        private readonly TabControl pages = new TabControl { Dock = DockStyle.Fill };

        protected PerformanceViewBase(IAnalysisContext context)
        {
            host = context;
            Controls.Add(pages);
        }

        protected abstract IEnumerable<ITimelineView> Views { get; }

        protected void AddPage(string caption, Control view)
        {
            view.Dock = DockStyle.Fill;
            var page = new TabPage(caption);
            page.Controls.Add(view);
            pages.TabPages.Add(page);
        }

        public void OnTimeRangeChanged(TimeRangeEventArgs args)
        {
            foreach (ITimelineView view in Views)
            {
                view.OnTimeRangeChanged(args);
            }
        }

        public void SetZoom(double zoom)
        {
            foreach (ITimelineView view in Views)
            {
                view.SetZoom(zoom);
            }
        }

        /// <summary>Each page loads its data from the session's files (the pending counter counts them).</summary>
        public void SetSiteFilter(string fileName, int[] siteIds)
        {
            foreach (ITimelineView view in Views)
            {
                view.SetSiteFilter(fileName, siteIds);
            }
        }

        public void ClearFilters()
        {
            foreach (ITimelineView view in Views)
            {
                view.ClearFilters();
            }
        }

        public void ExportData()
        {
            foreach (ITimelineView view in Views)
            {
                view.ExportData();
            }
        }

        public void RefreshChart()
        {
            foreach (ITimelineView view in Views)
            {
                view.RefreshChart();
            }
        }
    }

    /// <summary>The sampling profiler's pages: the call tree (with its contributors) and the hot spots.</summary>
    internal sealed class SamplingPerformanceView : PerformanceViewBase, IAnalyzerView
    {
        private readonly PerformanceCallTreeControl callTree;
        private readonly PerformanceHotspotsControl hotSpots;

        public SamplingPerformanceView(IAnalysisContext context)
            : base(context)
        {
            callTree = new PerformanceCallTreeControl(context);
            hotSpots = new PerformanceHotspotsControl(context);
            AddPage("Call Tree", callTree);
            AddPage("Hot Spots", hotSpots);
            hotSpots.InitializeFromHost(null, callTree);
        }

        protected override IEnumerable<ITimelineView> Views => new ITimelineView[] { callTree, hotSpots };

        public void ApplyOptions(Options options)
        {
            callTree.ApplyOptions(options);
            hotSpots.ApplyOptions(options);
            hotSpots.UpdateTimelineTab(options);
        }

        public void ResetView()
        {
            callTree.ResetState();
            hotSpots.ResetState();
        }

        /// <summary>Samples have no recording filter to optimize: the pages are read again.</summary>
        public void RefreshLayout()
        {
            callTree.RefreshData();
            hotSpots.RefreshData();
        }

        /// <summary>Samples have no recording filter to export.</summary>
        public void LoadLayout(string layout)
        {
        }

        public void AttachView(IAnalyzerView other)
        {
            var compared = other as SamplingPerformanceView;
            callTree.SetOwner(compared?.callTree);
            hotSpots.InitializeFromHost(compared?.hotSpots, callTree);
        }
    }

    /// <summary>The instrumenting profiler's pages: the call tree (with its contributors) and the focus view.</summary>
    internal sealed class InstrumentedPerformanceView : PerformanceViewBase, IAnalyzerView
    {
        private readonly PerformanceCallTreeControl2 callTree;
        private readonly FocusedTraceControl focus;

        public InstrumentedPerformanceView(IAnalysisContext context)
            : base(context)
        {
            callTree = new PerformanceCallTreeControl2(context);
            focus = new FocusedTraceControl(context);
            AddPage("Call Tree", callTree);
            AddPage("Focus", focus);
        }

        protected override IEnumerable<ITimelineView> Views => new ITimelineView[] { callTree, focus };

        public void ApplyOptions(Options options)
        {
            callTree.ApplyOptions(options);
            focus.ApplyOptions(options);
        }

        public void ResetView()
        {
            callTree.ExportData();
            callTree.RefreshChart();
            focus.SetParentView(null);
        }

        /// <summary>The functions above the focus view's threshold become the recording filter of the options.</summary>
        public void RefreshLayout()
        {
            focus.OptimizeRecordingFilter();
        }

        /// <summary>The optimized recording filter goes to SpeedTrace (through its remoting server).</summary>
        public void LoadLayout(string layout)
        {
            focus.ExportRecordingFilter(true);
        }

        public void AttachView(IAnalyzerView other)
        {
            var compared = other as InstrumentedPerformanceView;
            callTree.SetParentControl(compared?.callTree);
            focus.SetParentView(compared?.focus);
        }
    }
}
