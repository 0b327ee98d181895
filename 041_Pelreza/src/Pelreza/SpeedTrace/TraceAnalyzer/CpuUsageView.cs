/*
 * Shows per-thread CPU usage over time for the trace picked in a combo box, inside a dockable
 * document. SetOutputData fills the combo and resets per-trace state through PerformInternalReset.
 * UpdateSelectedItems then loads the trace's entries from the sample store and runs OnDataReceived
 * through LoadSamples. OnDataReceived applies the filter rules, groups entries per thread into
 * fixed-width time buckets and passes the x values and per-thread series to two timeline controls,
 * one of which is active at a time. Zoom changes queue ResetFilters on the thread pool, which
 * sends the visible window's entries to the detail view. Chart callbacks draw GC zones, function
 * zones, user marks and cursor marks, and user marks are saved and loaded as offsets from each
 * trace's start.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using Pelreza.SpeedTrace.TraceProcessing;
using ChartDirector;
using System.Diagnostics;
using Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.CPUUsage;
using System.Collections;
using WeifenLuo.WinFormsUI.Docking;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.Migration.AnnotationV1_0;
using TraceViewer;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>
    /// A docked document that acts as the session and controller of its two timeline controls: the
    /// constructor hands them this instance, and they call back for drawing, ranges and dialogs.
    /// </summary>
    public class CpuUsageView : DockContent,
        IAnalysisView,
        ITraceView,
        IClearable
    {
        #region Fields

        /// <summary>
        /// The full timeline control. SetShowLabels makes either it or the preview the active view
        /// and hides the other.
        /// </summary>
        private TimelineControl ourTrackView = null;
        /// <summary>
        /// The preview chart control. It shares the per-thread series dictionary with the full
        /// timeline control.
        /// </summary>
        private TimelineChartControl ourTrackViewPreview = null;
        /// <summary>
        /// Filled lazily by CpuOutput from Data. PerformInternalReset and CleanUp clear it so the
        /// next read looks up the current trace again.
        /// </summary>
        private TraceProcessInfo ourCachedCpuUsageOutput = null;
        /// <summary>
        /// Set by the Trace getter once a combo item is selected. PerformInternalReset and CleanUp
        /// clear it so the selection is resolved again.
        /// </summary>
        private TraceOutput ourCachedTrace = null;
        private string ourTitle;
        private ContextMenuStrip ourContextMenu;
        private ContextMenuStrip ourContextMenu2;
        /// <summary>
        /// Splitter distance saved before the summary panel is pinned to its fixed height, and
        /// restored when the summary view raises ShowingChanged with a null sender.
        /// </summary>
        private int ourDetailPreviewDistance;
        /// <summary>
        /// Trace start in milliseconds, set in PerformInternalReset and never negative.
        /// SetZoomRange adds it to requested times and ResetFilters compares entry times against
        /// it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double ourStartTimeOffsetMs = 0.0;

        List<FunctionEntry> ourExportCpuUsageList;
        /// <summary>
        /// One x value in milliseconds per bucket, shared by every thread series. It stays null
        /// until OnDataReceived produces at least one bucket, and SetShowLabels and ActiveView do
        /// nothing while it is null.
        /// </summary>
        double[] ourXAxisLabels;
        /// <summary>
        /// Set to 0 by OnDataReceived. SelectTrace subtracts it from the last x value to get the
        /// shown range.
        /// </summary>
        double ourXAxisStartMs;
        /// <summary>
        /// The range computed by SelectTrace (10 when it would be 0). MinimalTimeBase reads it to
        /// pick a time step.
        /// </summary>
        double ourXAxisRangeMs;
        /// <summary>
        /// CleanUp clears this flag. SetZoomRange asks MainForm for cached metrics only while it is
        /// true.
        /// </summary>
        bool ourIsFilenameSet;
        private ErrorProvider ourErrorProvider;
        private SplitContainer ourSplitContainer;
        /// <summary>
        /// The filter panel in the upper splitter half. Its FilterEntries are the filters that
        /// ApplyRules evaluates.
        /// </summary>
        private FilterState ourSummaryView;
        private ToolStrip ourToolbarStrip;
        private ToolStripComboBox ourTracesComboBox;
        private ToolTip ourLinkToolTip;
        private System.ComponentModel.IContainer ourComponents;
        /// <summary>
        /// Bucket width in trace ticks, equal to ticks per millisecond times the cumulation
        /// interval. OnDataReceived computes it and the parameterless ResetFilters reuses it.
        /// </summary>
        long ourBucketTicks;
        /// <summary>
        /// Set by SetOutputData. Its SampleStore supplies the entries for each trace path.
        /// </summary>
        TraceData ourCpuUsageData;
        /// <summary>
        /// The list last handled by UpdateSelectedItems. A reference comparison against it keeps
        /// the same list from being loaded twice.
        /// </summary>
        List<FunctionEntry> ourMainProfilerTraceEventList;
        SelectionDialog ourEditFilterForm;
        /// <summary>
        /// Backing field of ActiveView. It is null until SetShowLabels chooses a control, and
        /// CleanUp sets it back to null.
        /// </summary>
        ITimelineItem ourActiveView;
        /// <summary>
        /// Earliest tick time among entries of sufficient weight, recorded by GetMergedSamples.
        /// ResetFilters uses it as the origin when turning milliseconds into ticks.
        /// </summary>
        long ourTraceStart;
        long ourTraceEnd;

        /// <summary>
        /// GetMergedSamples replaces this start value, and OnDataReceived sets it to 0 before each
        /// rebuild.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double ourDurationMs = 31104000.0;

        /// <summary>
        /// Dialog built lazily by GetItemInfo. It is cleared on every reset so it is loaded again
        /// for the next trace.
        /// </summary>
        SelectionDialog2 ourFilterSelectionForm = null;
        /// <summary>
        /// Set by ProcessUnitChange, and 0 when no unit name is given.
        /// </summary>
        double ourUnitMultiplicator = 0.001f;
        /// <summary>
        /// Per-thread bucket values keyed by thread id. The same dictionary instance is given to
        /// both controls, and OnDataReceived clears and refills it in place.
        /// </summary>
        private readonly Dictionary<uint, double[]> ourThreadPercentages = new Dictionary<uint, double[]>();

        /// <summary>
        /// Static, so the body of OnLayout runs once per process rather than once per instance.
        /// </summary>
        private static bool ourFreezer = true;

        #endregion

        /// <summary>
        /// The order matters: InitializeComponent creates every control the later lines use, and
        /// the combo handler is attached only after the controls exist.
        /// </summary>
        public CpuUsageView()
        {
            // Registers the ChartDirector license before any chart is drawn.
            ChartDirector.Chart.setLicenseCode("CHARTDIRECTOR-LICENSE-CODE");

            InitializeComponent();
            // InitializeComponent leaves the track view hidden. Here it is shown and the preview
            // hidden, which is the same state SetShowLabels(false) produces.
            ourTrackView.Visible = true;
            ourTrackViewPreview.Visible = false;
            // Both controls call back into this view for drawing and range changes.
            ourTrackView.Session = this;
            ourTrackViewPreview.Controller = this;

            // SetOutputData detaches this handler while it selects the first trace itself.
            ourTracesComboBox.SelectedIndexChanged += new EventHandler(OnTracesComboxSelectedChanged);
            // Combo items are displayed through their DisplayName property.
            ourTracesComboBox.ComboBox.DisplayMember = "DisplayName";

            Layout += new LayoutEventHandler(OnLayout);
            // Cleared before the handlers are attached so the summary view starts in its unchanged
            // state.
            ourSummaryView.ShowingChanged = false;
            ourSummaryView.ShowingChangedEvent += new EventHandler(on_SummaryView_ShowingChangedEvent);
            ourSummaryView.FilterShownChangedEvent += new EventHandler(on_SummaryView_FilterShownChangedEvent);
            ourSummaryView.OnFilterChanged += new EventHandler(on_SummaryView_FilterSamplesEvent);
            ourSummaryView.SetCaption(StringTable.ReadString(115827));

            InitializeDockContent();
            // Sets the default title before any trace is loaded.
            OnTraceChanged();
            ourTrackView.InitializeTooltip();
            ourTrackViewPreview.Invalidate();
        }

        public ToolStripComboBox ToolbarComboBox
        {
            get { return ourTracesComboBox; }
        }

        private double StartTimeOffsetMs
        {
            get { return ourStartTimeOffsetMs; }
            set { ourStartTimeOffsetMs = value; }
        }

        private CpuUsageDetailsView OurDetailView
        {
            get
            {
                return MainForm.Instance.CpuUsageDetails;
            }
        }

        private RuleTreeBinder FilterModel
        {
            get
            {
                return OurDetailView.FilterModel;
            }
        }

        IDurationProvider IAnalysisView.ChartSettings
        {
            get
            {
                return this.FilterModel;
            }
        }

        /// <summary>
        /// Resolves the current trace in this order: the cache, then the selected combo item, then
        /// the first item. The first item is returned without caching, so a later selection is
        /// still picked up. An empty combo returns null.
        /// </summary>
        TraceOutput Trace
        {
            get
            {
                if (ourCachedTrace != null)
                {
                    return ourCachedTrace;
                }
                else if (ourTracesComboBox.Items.Count > 0)
                {
                    TracePathItem dsCB = ourTracesComboBox.SelectedItem as TracePathItem;
                    if (dsCB == null)
                    {
                        return (ourTracesComboBox.Items[0] as TracePathItem);
                    }
                    else
                    {
                        ourCachedTrace = dsCB.TraceOutput;
                        return dsCB.TraceOutput;
                    }
                }
                else
                {
                    ourCachedTrace = null;
                    return null;
                }
            }
        }

        /// <summary>
        /// Path of the current trace: FullPath when the trace is a TracePathItem, otherwise the
        /// path registered in Program.TraceOutput2TracePath. Lowercased, it is the sample-store key
        /// used by SelectedItems.
        /// </summary>
        public string ViewTitle
        {
            get
            {
                if (Trace == null)
                {
                    return null;
                }
                else
                {
                    TracePathItem tr = Trace as TracePathItem;
                    if (tr != null)
                    {
                        return tr.FullPath;
                    }
                    else
                    {
                        string path = Program.TraceOutput2TracePath[Trace];
                        return path;
                    }
                }
            }
        }

        /// <summary>
        /// Caches Data on first use. While Data is null, every read repeats the lookup.
        /// </summary>
        private TraceProcessInfo CpuOutput
        {
            get
            {
                if (ourCachedCpuUsageOutput == null)
                {
                    ourCachedCpuUsageOutput = Data;
                }
                return ourCachedCpuUsageOutput;
            }
            set
            {
                ourCachedCpuUsageOutput = value;
            }
        }

        // Beware: this can be null
        private TraceProcessInfo Data
        {
            get
            {
                if (Trace == null)
                {
                    return null;
                }
                else
                {
                    // Process info for the trace, looked up in the program-wide map.
                    return Program.TraceOutput2TPI[Trace];
                }
            }
        }

        public TraceProcessInfo ViewOptions
        {
            get
            {
                return this.CpuOutput;
            }
        }

        /// <summary>
        /// Falls back to 100 when there is no process info. The setter does nothing when the value
        /// is unchanged. Otherwise it writes the value to CpuOutput, so CpuOutput must exist, and
        /// pushes it to both controls' Position.
        /// </summary>
        private long CpuCummulationInterval
        {
            get
            {
                if (this.CpuOutput == null)
                {
                    return 100L; // initial CpuCummulationInterval
                }
                else
                    return (long)CpuOutput.CPUCummulationInterval;
            }
            set
            {
                if (CpuCummulationInterval == value)
                {
                    return;
                }
                this.CpuOutput.CPUCummulationInterval = (double)value;
                ourTrackView.Position = value;
                ourTrackViewPreview.Position = value;
            }
        }

        /// <summary>
        /// The getter copies the filter values into a new list, so callers can change the list
        /// without touching the stored filter. The setter builds a new FilterList, stores it
        /// through ProfileFilters and refreshes it.
        /// </summary>
        List<ProfileFilterEntry> CpuUsageFilterEntries
        {
            get
            {
                return new List<ProfileFilterEntry>(((SortedList<int, ProfileFilterEntry>)ViewOptions.ProfileFilter.ourCPUUsageFilter).Values);
            }
            set
            {
                ProfileFilters = FilterList<ProfileFilterEntry>.Create(value);
                ProfileFilters.Refresh();
            }
        }

        /// <summary>
        /// The setter stores a clone, so later changes to the list passed in do not reach the
        /// options. It then stamps the update time on the stored clone.
        /// </summary>
        public FilterList<ProfileFilterEntry> ProfileFilters
        {
            get
            {
                return ViewOptions.ProfileFilter.ourCPUUsageFilter;
            }
            set
            {
                ViewOptions.ProfileFilter.ourCPUUsageFilter = value.Clone();
                ProfileFilters.UpdateTime = DateTime.Now;
            }
        }

        public FilterState FilterOptions
        {
            get
            {
                return ourSummaryView;
            }
        }

        #region Methods

        /// <summary>
        /// Clears only the control that is currently active.
        /// </summary>
        public void Clear()
        {
            ITimelineItem view = ActiveView;
            if (view != null)
            {
                view.Clear();
            }
        }

        /// <summary>
        /// Activates the CPU details view only when it is docked in a different pane from this
        /// view.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);

            if (OurDetailView.Pane != this.Pane)
            {
                OurDetailView.Activate();
            }
        }

        /// <summary>
        /// Uses the bucket width from the last OnDataReceived run.
        /// </summary>
        public void ResetFilters()
        {
            ResetFilters(ourBucketTicks);
        }

        /// <summary>
        /// Switches the active control: true activates the preview and false the full timeline. The
        /// visible start and duration are copied from the control being left, and the other control
        /// is then hidden. Returns early before any samples exist.
        /// </summary>
        public void SetShowLabels(bool bShow)
        {
            if (ourXAxisLabels == null)
            {
                return;
            }

            Action<object> hide;
            if (bShow)
            { // Preview visible
                ourTrackViewPreview.StartTimeMs = ourTrackView.StartTimeMs;
                ourTrackViewPreview.DurationMs = ourTrackView.DurationMs;
                hide = new Action<object>(HideTrackView);
                // ourActiveView is assigned before ActiveView is read, which stops the ActiveView
                // getter from calling SetShowLabels again.
                ourActiveView = ourTrackViewPreview;
                ActiveView.StartTimeMs = ourTrackView.StartTimeMs;
                ActiveView.DurationMs = ourTrackView.DurationMs;
                ActiveView.SetSamples(ourXAxisLabels);
            }
            else
            { // Preview hidden
                // -1 is the start value InitializeComponent gives the preview, so it means the
                // preview window was never set. In that case the view starts at 0 and spans the
                // whole trace.
                if (ourTrackViewPreview.StartTimeMs != -1)
                {
                    ourTrackView.StartTimeMs = ourTrackViewPreview.StartTimeMs;
                }
                else
                { // First time opening
                    ourTrackView.StartTimeMs = 0;
                    ourTrackViewPreview.DurationMs = TraceDurationMs;
                }
                // A duration of 0, also the initial value, is replaced by the full trace duration.
                if (ourTrackViewPreview.DurationMs == 0)
                {
                    ourTrackViewPreview.DurationMs = TraceDurationMs;
                }

                ourTrackView.DurationMs = ourTrackViewPreview.DurationMs;
                hide = new Action<object>(HideTrackViewPreview);
                ourActiveView = ourTrackView;
                ActiveView.StartTimeMs = ourTrackViewPreview.StartTimeMs;
                ActiveView.DurationMs = ourTrackViewPreview.DurationMs;
                ActiveView.SetSamples(ourXAxisLabels);
            }
            // Runs the hide action through Invoke with a single null argument, so the visibility
            // change happens on the UI thread.
            Invoke(hide, new object[1]);
        }

        /// <summary>
        /// Replaces the summary filters with an empty list, then shows the CPU samples with only
        /// the last flag set.
        /// </summary>
        public void ApplyFilters()
        {
            ourSummaryView.FilterEntries = new FilterEntryList<ProfileFilterEntry>();
            ourSummaryView.Refresh();
            MainForm.Instance.ShowCpuSamples(FilterOptions.FilterEntries, false, false, false, false, false, true);
        }

        /// <summary>
        /// The interval is truncated to a whole number, so 2.5 is stored as 2. A change reruns the
        /// combo handler, which resets this view and hides the others.
        /// </summary>
        public void SetThreshold(double intervalMs)
        {
            if (intervalMs == CpuCummulationInterval)
            {
                return;
            }
            CpuCummulationInterval = (long)intervalMs;
            OnTracesComboxSelectedChanged(null, null);
        }

        // hand the entries of the visible time window to the detail view
        private void ResetFilters(long bucketTicks)
        {
            // The whole body sits in a try block. It runs on the thread pool from
            // ResetFiltersInBackground, and any exception leaves the detail view as it was.
            try
            {
                if (ActiveView == null)
                {
                    return;
                }

                // Converts the window bounds from milliseconds to ticks, truncating to whole
                // milliseconds before multiplying. Example: startMs 12.7, bucketTicks 1000 and
                // ourTraceStart 5000 give 12*1000+5000 = 17000.
                double startMs = ActiveView.StartTimeMs;

                FunctionEntry selectionStart = new FunctionEntry()
                {
                    Time = (long)startMs * bucketTicks + ourTraceStart
                };

                double durationMs = ActiveView.DurationMs;
                FunctionEntry selectionEnd = new FunctionEntry()
                {
                    Time = (long)(startMs + durationMs) * bucketTicks + ourTraceStart
                };

                List<FunctionEntry> profilerTraceEventList = OurDetailView.Entries;

                if (profilerTraceEventList == null)
                {
                    return;
                }

                List<FunctionEntry> updateEvents = new List<FunctionEntry>();
                // Keeps entries inside [start, end] whose thread IsItemVisible does not flag.
                // IsItemVisible returns true for threads saved as unchecked, so those threads are
                // dropped.
                foreach (FunctionEntry p in profilerTraceEventList)
                {
                    if (IsItemVisible(p.ThreadId))
                    {
                        continue;
                    }
                    if (p.Time < selectionStart.Time)
                    {
                        continue;
                    }
                    if (p.Time > selectionEnd.Time)
                    {
                        continue;
                    }
                    updateEvents.Add(p);
                }
                // An empty window clears the detail view by giving it an empty list.
                if (updateEvents.Count == 0)
                {
                    List<FunctionEntry> eventList = new List<FunctionEntry>();
                    OurDetailView.SetEntries(eventList);
                    return;
                }

                profilerTraceEventList = updateEvents;
                List<FunctionEntry> profilerTraceEventListForSummaryView = new List<FunctionEntry>(profilerTraceEventList.Count);
                // Second pass: also drops entries whose time is below StartTimeOffsetMs and
                // entries lighter than Program.SampleRate, the same weight cut-off that charting
                // uses.
                foreach (FunctionEntry p in profilerTraceEventList)
                {
                    if (IsItemVisible(p.ThreadId))
                    {
                        continue;
                    }

                    if (p.Time - StartTimeOffsetMs < 0.0)
                    {
                        continue;
                    }

                    if (p.Weight < Program.SampleRate)
                    {
                        continue;
                    }

                    profilerTraceEventListForSummaryView.Add(p);
                }
                OurDetailView.SetEntries(profilerTraceEventListForSummaryView);
            }
            catch
            {
            }
        }

        private double DurationMs
        {
            get { return this.ourDurationMs; }
            set { this.ourDurationMs = value; }
        }

        /// <summary>
        /// Pumps pending messages after ShowDockedView so the docked view is processed before the
        /// active control expands.
        /// </summary>
        private void JumpToPosition(long position)
        {
            MainForm.Instance.ShowDockedView(position, CpuOutput);
            Application.DoEvents();

            ActiveView.Expand();
        }

        /// <summary>
        /// Because of the static flag, this runs on the first layout only. When MainForm exists and
        /// CanClose allows it, the summary panel is pinned to its minimum height and the active
        /// view collapses if data is loaded. Otherwise both panel minimums and the splitter
        /// distance go to 0. Exceptions are ignored.
        /// </summary>
        private void OnLayout(object sender, LayoutEventArgs e)
        {
            try
            {
                if (ourFreezer)
                {
                    ourFreezer = false;
                    if (MainForm.Instance != null && MainForm.Instance.CanClose())
                    {
                        // remember size of container
                        ourDetailPreviewDistance = ourSplitContainer.SplitterDistance;

                        ourSummaryView.ResizeSummaryMessageLabel();
                        ourSplitContainer.Panel1MinSize = SummaryView.SummaryViewControlHeight;

                        ourSplitContainer.SplitterDistance = ourSplitContainer.Panel1MinSize;
                        ourSplitContainer.IsSplitterFixed = true;

                        if (ourCpuUsageData != null)
                        {
                            ActiveView.Collapse();
                        }
                    }
                    else
                    {
                        // hiding the summary view
                        ourSplitContainer.Panel1MinSize = 0;
                        ourSplitContainer.Panel2MinSize = 0;
                        ourSplitContainer.SplitterDistance = 0;
                        ourSplitContainer.IsSplitterFixed = true;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// A null sender restores the saved splitter distance and unlocks the splitter. Any other
        /// sender saves the current distance and pins the splitter at the summary control's height.
        /// </summary>
        void on_SummaryView_ShowingChangedEvent(object sender, EventArgs e)
        {
            if (sender == null)
            {
                ourSplitContainer.SplitterDistance = ourDetailPreviewDistance;
                ourSplitContainer.IsSplitterFixed = false;
            }
            else
            {
                ourDetailPreviewDistance = ourSplitContainer.SplitterDistance;

                ourSplitContainer.SplitterDistance = SummaryView.SummaryViewControlHeight;
                ourSplitContainer.IsSplitterFixed = true;
            }
        }

        private void on_SummaryView_FilterShownChangedEvent(object sender, EventArgs e)
        {
            MainForm.Instance.ShowFilteredView();
        }

        /// <summary>
        /// Cancelling the dialog changes nothing. The checkbox states are passed as first, second,
        /// fifth, fourth, sixth, third, and this order must match ShowCpuSamples' parameters.
        /// </summary>
        private void on_SummaryView_FilterSamplesEvent(object sender, EventArgs e)
        {
            if (DialogResult.Cancel == EditFilterForm.ShowDialog())
            {
                return;
            }

            bool first = EditFilterForm.FirstCheckBox.Checked;
            bool second = EditFilterForm.SecondCheckBox.Checked;
            bool fifth = EditFilterForm.FifthCheckBox.Checked;
            bool fourth = EditFilterForm.FourthCheckBox.Checked;
            bool sixth = EditFilterForm.SixthCheckBox.Checked;
            bool third = EditFilterForm.ThirdCheckBox.Checked;

            MainForm.Instance.ShowCpuSamples(ourSummaryView.FilterEntries, first, second,
                fifth,
                fourth,
                sixth,
                third);
        }

        // group the entries per thread into buckets of the given size
        private Dictionary<uint, List<MergedSample>> GetMergedSamples(List<FunctionEntry> entries, long bucketTicks, ref int length, bool spread)
        {
            // Records the bounds in ourTraceStart and ourTraceEnd. When no usable span exists it
            // returns the per-thread lists empty and leaves length untouched.
            Dictionary<uint, List<MergedSample>> merged = new Dictionary<uint, List<MergedSample>>();
            long maxTime = 0L;
            long minTime = 0L;
            FindTimeBounds(entries, merged, ref maxTime, ref minTime);
            ourTraceStart = minTime;
            ourTraceEnd = maxTime;
            long span = maxTime - minTime;
            if (span <= 0L)
            {
                return merged;
            }
            // Duration is the bucket count times the interval in milliseconds. Example: 1000 ticks
            // per ms with interval 100 gives bucketTicks 100000. A span of 250000 then gives
            // (1+2)*100 = 300 ms.
            DurationMs = (1L + span / bucketTicks) * CpuCummulationInterval;
            length = CreateBuckets(bucketTicks, merged, minTime, maxTime);
            FillBuckets(entries, bucketTicks, spread, merged, minTime);
            return merged;
        }

        /// <summary>
        /// maxTime is taken over all entries. minTime and the thread keys come only from entries of
        /// at least Program.SampleRate weight. If none qualifies, or the list is empty, minTime
        /// stays at long.MaxValue and the caller's span is negative.
        /// </summary>
        private void FindTimeBounds(List<FunctionEntry> entries, Dictionary<uint, List<MergedSample>> merged, ref long maxTime, ref long minTime)
        {
            maxTime = 0L;
            minTime = long.MaxValue;
            foreach (FunctionEntry entry in entries)
            {
                if (entry.Time > maxTime)
                {
                    maxTime = entry.Time;
                }
                if (entry.Weight < Program.SampleRate)
                {
                    continue;
                }
                if (entry.Time < minTime)
                {
                    minTime = entry.Time;
                }
                if (!merged.ContainsKey(entry.ThreadId))
                {
                    merged[entry.ThreadId] = new List<MergedSample>();
                }
            }
        }

        /// <summary>
        /// Gives every thread buckets at offsets 0, w, 2w and so on until an offset reaches the
        /// span, so the last bucket can lie past maxTime. Example: span 250 with w 100 gives 0,
        /// 100, 200 and 300, a count of 4. Span 200 gives 0, 100 and 200. A thread whose Capacity
        /// assignment throws keeps an empty list. Threads share span and width, so each filled list
        /// has the same count, which is returned.
        /// </summary>
        private static int CreateBuckets(long bucketTicks, Dictionary<uint, List<MergedSample>> merged, long minTime, long maxTime)
        {
            long span = maxTime - minTime;
            int count = 0;
            foreach (uint threadId in merged.Keys)
            {
                List<MergedSample> buckets = merged[threadId];
                long offset = 0L;
                try
                {
                    buckets.Capacity = (int)(span / bucketTicks);
                }
                catch
                {
                    continue;
                }
                count = 0;
                while (offset < span)
                {
                    offset = bucketTicks * count;
                    count++;
                    MergedSample sample = new MergedSample() { ThreadId = threadId, Time = offset + minTime, OwnCpu = 0d };
                    buckets.Add(sample);
                }
            }
            return count;
        }

        /// <summary>
        /// Skips entries with no rule and entries below the sample-rate weight. These are the same
        /// weight rule FindTimeBounds uses, so every remaining thread id has a list.
        /// </summary>
        private void FillBuckets(List<FunctionEntry> entries, long bucketTicks, bool spread, Dictionary<uint, List<MergedSample>> merged, long minTime)
        {
            foreach (FunctionEntry entry in entries)
            {
                if (!HasRule(entry))
                {
                    continue;
                }
                if (entry.Weight < Program.SampleRate)
                {
                    continue;
                }
                long index = (entry.Time - minTime) / bucketTicks;
                if (index < 0L)
                {
                    continue;
                }
                List<MergedSample> buckets = merged[entry.ThreadId];
                // Without spreading, the entry's OwnCpu is added to its own bucket.
                if (!spread)
                {
                    MergedSample sample = buckets[(int)index];
                    sample.OwnCpu += entry.OwnCpu;
                }
                else
                {
                    // bucketSpan is the number of whole buckets the entry's CPU time covers. Below
                    // one bucket, OwnCpu divided by the width is added to the entry's own bucket
                    // when that index exists. Otherwise the bucketSpan buckets before the entry's
                    // bucket are set to 1, capped so none falls below index 0. Example: OwnCpu
                    // 250, width 100 and index 5 set buckets 3 and 4, and bucket 5 is left alone.
                    long bucketSpan = (long)entry.OwnCpu / bucketTicks;
                    if (bucketSpan == 0L)
                    {
                        if (index < buckets.Count)
                        {
                            MergedSample sample = buckets[(int)index];
                            sample.OwnCpu += entry.OwnCpu / bucketTicks;
                        }
                    }
                    else
                    {
                        if (bucketSpan > index)
                        {
                            bucketSpan = index;
                        }
                        for (long i = -bucketSpan; i < 0L; i++)
                        {
                            int target = (int)(index + i);
                            if (target >= 0)
                            {
                                MergedSample sample = buckets[target];
                                sample.OwnCpu = 1d;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ApplyRules sets Rule to 0 for excluded entries and to at least 2 for included ones, so
        /// excluded entries drop out of the chart.
        /// </summary>
        private bool HasRule(FunctionEntry entry)
        {
            return entry.Rule > 0;
        }

        void OnTraceChanged()
        {
            Text = DefaultTitle;
        }

        /// <summary>
        /// HideOnClose keeps this instance alive when the tab is closed.
        /// </summary>
        private void InitializeDockContent()
        {
            DockAreas = DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom | DockAreas.Document;
            ShowHint = DockState.Document;
            HideOnClose = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && ourComponents != null)
            {
                ourComponents.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The title is the default title followed by the thread name between two table strings.
        /// The tab shows the same text.
        /// </summary>
        public void SetTraceTitle(uint threadId)
        {
            ourTitle = ViewOptions.FunctionTable.GetThreadName(threadId, true, false);
            Text = string.Concat(DefaultTitle, StringTable.ReadString(87846), ourTitle, StringTable.ReadString(23992));
            TabText = Text;
        }

        /// <summary>
        /// Runs OnDataReceived on a pool thread while this UI thread pumps messages every 10 ms
        /// until it finishes. OnDataReceived marshals itself back through Invoke, and that invoked
        /// call can run only because this loop keeps calling DoEvents.
        /// </summary>
        private void LoadSamples(List<FunctionEntry> entries)
        {
            RefreshState state = new RefreshState();
            state.view = this;
            Invalidate();
            TextMatcher.ShowWaitCursor(this);
            state.completed = false;
            ThreadPool.QueueUserWorkItem(new WaitCallback(state.Run));
            while (!state.completed)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            TextMatcher.HideWaitCursor(this);
        }

        /// <summary>
        /// Rebuilds the combo with one item per trace registered in Program.TraceOutput2TracePath.
        /// </summary>
        private void PopulateTracesComboBox()
        {
            ourTracesComboBox.Items.Clear();

            foreach (TraceOutput traceOutput in Program.TraceOutput2TracePath.Keys)
            {
                string traceName = Program.TraceOutput2TracePath[traceOutput];
                TracePathItem dde = new TracePathItem(traceOutput, traceName);
                ourTracesComboBox.Items.Add(dde);
            }
        }

        /// <summary>
        /// Defaults to the current trace. With no trace at all it returns the current local time.
        /// </summary>
        public DateTime GetStartTime(TraceOutput outputKey = null)
        {
            if (outputKey == null)
            {
                outputKey = Trace;
            }
            if (outputKey == null)
                return DateTime.Now;

            TraceProcessInfo cpuUsageOutputKey = Program.TraceOutput2TPI[outputKey];

            return cpuUsageOutputKey.GetTimeFromTTF(cpuUsageOutputKey.TraceStart);
        }

        /// <summary>
        /// Resets to the newly selected trace, then has MainForm hide the other views.
        /// </summary>
        private void OnTracesComboxSelectedChanged(object sender, EventArgs e)
        {
            PerformInternalReset(null);
            MainForm.Instance.HideViewsExcept(this);
        }

        /// <summary>
        /// The order matters. The process-info cache is cleared, then ourCachedTrace is set to the
        /// item (null from every caller shown) so Trace resolves the combo selection again. Only
        /// then is the path read and selected in the sample store. With no trace, the other state
        /// is left as it was.
        /// </summary>
        private void PerformInternalReset(TracePathItem item = null)
        {
            // Forget any cached value...
            ourCachedCpuUsageOutput = null;
            if (Trace == null)
            {
                return;
            }
            ourFilterSelectionForm = null;
            ourCachedTrace = item;
            string path = ViewTitle;
            ourCpuUsageData.SampleStore.Select(path);
            ourExportCpuUsageList = null;
            OurDetailView.FilterModel = null;
            GC.Collect();
            FunctionEntry.TraceProfilerInfo = CpuOutput;

            if (CpuOutput != null)
            {
                // Trace start ticks divided by ticks per millisecond, floored at 0. Example:
                // TraceStart 5000000 at 1000000 ticks per second gives 5000 ms.
                double ownCpuTimeFactor = CpuOutput.TraceStart / (CpuOutput.TraceFrequency / 1000d);
                this.StartTimeOffsetMs = ownCpuTimeFactor > 0 ? ownCpuTimeFactor : 0;
            }

            UpdateSelectedItems();
            OurDetailView.SetFilteredEntries(SelectedItems);
            try
            {
                // The settings file path is the trace path plus a table suffix. A missing or
                // unreadable file is ignored.
                TraceSettingsReader reader = new TraceSettingsReader(path + StringTable.ReadString(115373));
                CpuOutput?.ApplySettings(reader.Read());
                reader.Close();
            }
            catch
            {
            }
            ActiveView?.Collapse();
        }

        /// <summary>
        /// Stores the filters in the summary view, and applies them only when asked.
        /// </summary>
        internal void ApplyFilters(List<ProfileFilterEntry> filters, bool apply)
        {
            ourSummaryView.FilterEntries = filters;
            if (apply)
            {
                ApplyProfileFilters();
            }
        }

        /// <summary>
        /// Copies the summary filters into the profile filters. If MainForm's confirmation of
        /// unsaved filters declines, no recalculation happens. Otherwise the chart is rebuilt and
        /// the tab text shows the default title when no filter is active, or a formatted text with
        /// the current time. Errors are logged and reported to LoadProgress listeners as completed.
        /// </summary>
        private void ApplyProfileFilters()
        {
            try
            {
                CpuUsageFilterEntries = ourSummaryView.FilterEntries;
                if (!MainForm.ConfirmUnsavedFilter<ProfileFilterEntry>(ProfileFilters))
                {
                    return;
                }
                Recalculate();
                if (ProfileFilters.ActiveCount == 0)
                {
                    TabText = StringTable.ReadString(115396);
                }
                else
                {
                    TabText = string.Format(StringTable.ReadString(115437), DateTime.Now);
                }
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
                if (LoadProgress != null)
                {
                    LoadProgress(this, ProgressEventArgs.Completed);
                }
            }
        }

        internal void ShowFilter(bool show, bool apply)
        {
            ourSummaryView.ShowFilter(show);
            if (apply)
            {
                ApplyProfileFilters();
            }
        }

        /// <summary>
        /// Marks entries with the current rules, hands them to the detail view, rebuilds the chart,
        /// expands the active view, and then queues the background window filtering without
        /// requesting metrics.
        /// </summary>
        private void Recalculate()
        {
            ApplyRules();
            OurDetailView.SetFilteredEntries(SelectedItems);
            OnDataReceived();
            ExpandActiveView();
            SetZoomRange(-1d, -1d);
        }

        /// <summary>
        /// For each entry, the first matching filter that is included or excluded decides. Included
        /// gives Rule = priority + 2, so priority 3 gives 5. Excluded gives 0. A matching filter
        /// that is neither is passed over. Entries with no deciding filter keep their previous
        /// Rule, and a filter that throws is skipped.
        /// </summary>
        private void ApplyRules()
        {
            List<ProfileFilterEntry> filters = ourSummaryView.FilterEntries;
            foreach (FunctionEntry entry in SelectedItems)
            {
                foreach (ProfileFilterEntry filter in filters)
                {
                    try
                    {
                        if (FilterMatches(filter, entry))
                        {
                            if (filter.Included)
                            {
                                entry.Rule = (byte)(filter.Priority + 2);
                                break;
                            }
                            if (filter.Excluded)
                            {
                                entry.Rule = (byte)0;
                                break;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            OurDetailView.Entries = SelectedItems;
        }

        /// <summary>
        /// Thread -1 matches any thread. Own CPU is converted to seconds by dividing ticks by ticks
        /// per second; 2000000 ticks at 1000000 per second is 2 s. The minimum and maximum are
        /// checked only when set, and both are inclusive.
        /// </summary>
        private bool FilterMatches(ProfileFilterEntry filter, FunctionEntry entry)
        {
            if (filter.Thread != -1)
            {
                if (filter.Thread != (long)entry.ThreadId)
                {
                    return false;
                }
            }
            if (!TextMatcher.Matches(filter.FunctionPattern, entry.Title))
            {
                return false;
            }
            double ownCpuTime = entry.OwnCpu / ViewOptions.TraceFrequency;
            if (filter.OwnCPUTime.HasMinimum)
            {
                if (ownCpuTime < filter.OwnCPUTime.Minimum)
                {
                    return false;
                }
            }
            if (filter.OwnCPUTime.HasMaximum)
            {
                if (ownCpuTime > filter.OwnCPUTime.Maximum)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Passes the start offset so the active control can shift the range onto its own axis.
        /// </summary>
        internal void SetSelectionRange(double startMs, double endMs)
        {
            ActiveView.SetGeometry(startMs, endMs, StartTimeOffsetMs);
        }

        /// <summary>
        /// Keeps the summary view 10 px narrower and 4 px shorter than the split container.
        /// </summary>
        private void ourSplitContainer_Panel1_Resize(object sender, EventArgs e)
        {
            ourSummaryView.Width = ourSplitContainer.Width - 10;
            ourSummaryView.Height = ourSplitContainer.Height - 4;
        }

        internal void SetChartWidth(double width)
        {
            ourSummaryView.ApplyScale((float)width);
        }

        /// <summary>
        /// The offsets are stored on the process info and drawn in red by
        /// DrawAllProfileStackViewEntriesOnChart.
        /// </summary>
        internal void SetSelectedOffsets(List<double> offsets, bool expand = true)
        {
            SelectedStackViewerOffsets = offsets;
            if (expand)
            {
                ActiveView.Expand();
            }
        }

        /// <summary>
        /// Reuses the link handler, which switches the summary view's button text.
        /// </summary>
        public void ClearView()
        {
            ourLinkLabelPreview_LinkClicked(null, null);
        }

        /// <summary>
        /// The dialog's time step depends on the shown range. OK expands the active view and queues
        /// the window filtering again.
        /// </summary>
        public void RefreshView()
        {
            SelectionDialog2 dialog = new SelectionDialog2(MinimalTimeBase());
            dialog.Load(ViewOptions, FilterModel.GetMethodDurations());
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                ExpandActiveView();
                SetZoomRange(-1d, -1d);
            }
        }

        /// <summary>
        /// Sets every saved thread check to true, so IsItemVisible is false for all of them and no
        /// thread is filtered out. The keys are copied first so the loop does not enumerate the
        /// collection it writes to.
        /// </summary>
        public void ExportView()
        {
            ArrayList keys = new ArrayList(SelectionDialog2.SavedChecks.Keys);
            foreach (long key in keys)
            {
                SelectionDialog2.SavedChecks[key] = true;
            }
            ourSummaryView.RefreshThreads();
            MainForm.Instance.ShowCpuSamples(ourSummaryView.FilterEntries, false, false, false, false, false, true);
        }

        /// <summary>
        /// When MainForm gives no range, start becomes the smallest Offset of entries inside the
        /// window and end the smallest Offset of entries at or past its end. Either stays
        /// long.MaxValue when no entry qualifies.
        /// </summary>
        public void ResetZoom()
        {
            long start = long.MaxValue;
            long end = long.MaxValue;
            TextMatcher.ShowWaitCursor(this);
            double fromMs = ActiveView.StartTimeMs;
            double durationMs = ActiveView.DurationMs;
            double toMs = fromMs + durationMs;
            if (!MainForm.Instance.TryGetRange(fromMs, toMs, ref start, ref end))
            {
                foreach (FunctionEntry entry in SelectedItems)
                {
                    double timeMs = entry.TimeMs;
                    if (timeMs >= toMs)
                    {
                        end = Math.Min(end, entry.Offset);
                    }
                    if (timeMs >= fromMs && timeMs <= toMs)
                    {
                        start = Math.Min(start, entry.Offset);
                    }
                }
            }
            TextMatcher.HideWaitCursor(this);
            MainForm.OpenRange(start, end, null, ViewTitle);
        }

        /// <summary>
        /// True only for threads saved with a false check. Threads with no saved entry give false.
        /// </summary>
        public bool IsItemVisible(uint threadId)
        {
            if (SelectionDialog2.SavedChecks.ContainsKey((long)threadId))
            {
                if (!SelectionDialog2.SavedChecks[(long)threadId])
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Writes to the static SavedChecks, so the change is seen by every view that reads it.
        /// </summary>
        public void SetStartOffset(long threadId)
        {
            SelectionDialog2.SavedChecks[threadId] = true;
        }

        public void SetEndOffset(long threadId)
        {
            SelectionDialog2.SavedChecks[threadId] = false;
        }

        /// <summary>
        /// The dialog is built once per trace reset and reused for later lookups.
        /// </summary>
        public TraceHeader GetItemInfo(uint threadId)
        {
            if (ourFilterSelectionForm == null)
            {
                ourFilterSelectionForm = new SelectionDialog2(MinimalTimeBase());
                ourFilterSelectionForm.Load(ViewOptions, FilterModel.GetMethodDurations());
            }
            return ourFilterSelectionForm.FindItem(threadId);
        }

        /// <summary>
        /// The mark is updated in place only on OK. Any other result leaves it unchanged.
        /// </summary>
        public System.Windows.Forms.DialogResult ShowItemDialog(ChartPoint info, Point location)
        {
            ItemEditDialog form = new ItemEditDialog()
            {
                StartMs = info.StartMs,
                Duration = info.Duration,
                Comment = info.Comment,
                StartPosition = FormStartPosition.Manual,
                Location = location,
                MarkColor = info.MarkColor,
                FontColor = info.FontColor
            };

            System.Windows.Forms.DialogResult res = form.ShowDialog();

            if (res == System.Windows.Forms.DialogResult.OK)
            {
                info.StartMs = form.StartMs;
                info.Duration = form.Duration;
                info.Comment = form.Comment;
                info.MarkColor = form.MarkColor;
                info.FontColor = form.FontColor;
            }

            return res;
        }

        // add marks passed as parameter, update the ones already known
        internal void MergeUsermarks(List<ChartPoint> marksToAdd)
        {
            // Marks match on exactly equal StartMs and Duration, and the first match takes the new
            // colors and comment. Unmatched marks are appended after the scan, so they are never
            // compared against each other and duplicates among them are both added.
            List<ChartPoint> toAdd = new List<ChartPoint>();
            foreach (ChartPoint f in marksToAdd)
            {
                bool markIsKnown = false;
                foreach (ChartPoint g in ViewItems)
                {
                    if (f.StartMs == g.StartMs && f.Duration == g.Duration)
                    {
                        g.FontColor = f.FontColor;
                        g.MarkColor = f.MarkColor;
                        g.Comment = f.Comment;
                        markIsKnown = true;
                        break;
                    }
                }
                if (!markIsKnown)
                {
                    toAdd.Add(f);
                }
            }
            ViewItems.AddRange(toAdd);
            ActiveView.Expand();
        }

        /// <summary>
        /// An empty base text is replaced by a table string, so the tab never shows an empty
        /// caption.
        /// </summary>
        public override string Text
        {
            get
            {
                if (string.IsNullOrEmpty(base.Text))
                {
                    return StringTable.ReadString(115532);
                }
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        private string DefaultTitle
        {
            get { return StringTable.ReadString(115396); }
        }

        protected string ViewTitle2
        {
            get { return StringTable.ReadString(115567); }
        }

        /// <summary>
        /// In this class it is raised only when applying profile filters throws.
        /// </summary>
        public event LoadProgressHandler LoadProgress;

        public event WasCanceledHandler WasCanceled;

        #endregion

        private void ourLinkLabelPreview_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ourSummaryView.SwitchButtonString();
        }

        // build the per thread sample series from the selected entries
        private void OnDataReceived()
        {
            int length;
            List<FunctionEntry> mainProfilerTraceEventList;
            Dictionary<uint, List<MergedSample>> mergedSamples;

            // When called from the LoadSamples worker, the work is marshalled onto the UI thread,
            // while LoadSamples keeps pumping messages so the Invoke can complete.
            if (this.InvokeRequired)
            {
                EventHandler handler = delegate
                {
                    OnDataReceived();
                };
                this.Invoke(handler);
                return;
            }

            ourTrackView.Refresh(false);
            ourTrackViewPreview.Refresh(false);
            ApplyRules();

            DurationMs = 0;
            ourThreadPercentages.Clear();

            length = 0;

            // Bucket width in ticks: ticks per second over 1000 gives ticks per millisecond, and
            // multiplying by the interval gives the width. Example: 1000000 ticks per second and
            // interval 100 give 100000.
            ourBucketTicks = (long)(ViewSize / 1000d);
            mainProfilerTraceEventList = SelectedItems;

            if (mainProfilerTraceEventList == null)
            {
                mainProfilerTraceEventList = new List<FunctionEntry>();
            }

            SyncCummulationInterval();
            ourBucketTicks *= CpuCummulationInterval;

            mergedSamples = GetMergedSamples(mainProfilerTraceEventList, ourBucketTicks, ref length, true);
            ourXAxisStartMs = 0;

            // With no buckets, the previous x values are kept and the controls are not updated.
            if (length == 0)
            {
                return;
            }

            ourXAxisLabels = new double[length];

            foreach (uint owner in mergedSamples.Keys)
            {
                List<MergedSample> events = mergedSamples[owner];
                double[] samples = new double[events.Count];
                ourThreadPercentages[owner] = samples;
                int c1 = 0;
                // Each x value is the bucket time minus the trace start in milliseconds. Every
                // thread has the same bucket times, so each thread writes the same labels.
                // Negative values are clamped to 0.
                foreach (MergedSample e in events)
                {
                    double time_In_Ms = e.TimeMs;
                    ourXAxisLabels[c1] = time_In_Ms - CpuOutput.TraceStart / (CpuOutput.TraceFrequency / 1000d);
                    double yVal = e.OwnCpu;
                    if (yVal < 0)
                    {
                        yVal = 0;
                    }
                    samples[c1] = yVal;
                    c1++;
                }
            }

            // Both controls receive the shared series, but only a visible control receives new
            // samples.
            if (ourXAxisLabels.Length > 0)
            {
                ourTrackView.ThreadSeries2Values = ourThreadPercentages;
                if (ourTrackView.Visible)
                {
                    ourTrackView.FullSpanMs = TraceDurationMs;
                    ourTrackView.SetSamples(ourXAxisLabels);
                }

                ourTrackViewPreview.Series = ourThreadPercentages;
                if (ourTrackViewPreview.Visible)
                {
                    ourTrackView.FullSpanMs = TraceDurationMs;
                    ourTrackViewPreview.SetSamples(ourXAxisLabels);
                }
            }
        }

        /// <summary>
        /// Wall-clock span from StartTime to EndTime, or 0 without process info.
        /// </summary>
        private double TraceDurationMs
        {
            get
            {
                TraceProcessInfo info = CpuOutput;
                if (info == null)
                {
                    return 0d;
                }
                double durationMs = (info.EndTime - info.StartTime).TotalMilliseconds;
                return durationMs;
            }
        }

        /// <summary>
        /// Returns the trace frequency in ticks per second, or 0 without process info.
        /// </summary>
        public long ViewSize
        {
            get
            {
                if (CpuOutput == null)
                {
                    return 0L;
                }
                return CpuOutput.TraceFrequency;
            }
        }

        /// <summary>
        /// These values live on the current process info, so they follow each trace switch.
        /// </summary>
        private double StackViewerCursorPosition
        {
            get { return CpuOutput.StackViewerCursorPosition; }
            set { CpuOutput.StackViewerCursorPosition = value; }
        }

        private List<double> SelectedStackViewerOffsets
        {
            get { return CpuOutput.SelectedStackViewerOffsets; }
            set { CpuOutput.SelectedStackViewerOffsets = value; }
        }

        public List<ChartPoint> ViewItems
        {
            get { return CpuOutput.Usermarks; }
        }

        // used for go to when selecting/deselecting marks
        internal void SelectTrace(string traceName, double startTimeMs, double endTimeMs, bool setMark)
        {
            // Switching traces runs CleanUp(false), which keeps the combo items, and selecting the
            // matching item triggers the usual reset. An unknown path returns after the cleanup.
            bool traceChanged = false;
            if (ViewTitle != traceName)
            {
                traceChanged = true;
                CleanUp(false);
                bool found = false;
                int index = 0;
                for (; index < ourTracesComboBox.Items.Count; index++)
                {
                    TracePathItem item = ourTracesComboBox.Items[index] as TracePathItem;
                    if (item.FullPath == traceName)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    return;
                }
                ourTracesComboBox.SelectedIndex = index;
            }
            if (SelectedItems.Count == 0)
            {
                return;
            }
            // A zero range becomes 10. After a trace switch, the whole trace is shown and the
            // requested times are ignored.
            ourXAxisRangeMs = ourXAxisLabels[ourXAxisLabels.Length - 1] - ourXAxisStartMs;
            if (ourXAxisRangeMs == 0d)
            {
                ourXAxisRangeMs = 10d;
            }
            if (traceChanged)
            {
                ourXAxisRangeMs = TraceDurationMs;
                startTimeMs = 0d;
                endTimeMs = TraceDurationMs;
            }
            ActiveView?.SetRange(startTimeMs, endTimeMs, setMark);
        }

        /// <summary>
        /// Called by the timeline controls. GC zones are always drawn and function zones only when
        /// asked, followed by user marks and then the cursor marks.
        /// </summary>
        public void DrawChart(XYChart c, bool drawZones)
        {
            if (Trace == null)
            {
                return;
            }
            DrawGcZones(c, CpuOutput);
            if (drawZones)
            {
                DrawZones(c, CpuOutput);
            }
            DrawAllProfileStackViewerSelectionRanges(c);
            DrawAllProfileStackViewEntriesOnChart(c);
        }

        public void SetChartRange(double startTimeMs, double endTimeMs, bool setMark)
        {
            MainForm.Instance.RelayToOtherViews(this, ViewTitle, startTimeMs, endTimeMs, setMark);
        }

        /// <summary>
        /// Stores the cursor position and clears the selected offsets before MainForm scales and
        /// jumps. Failures are ignored, and the arrow cursor is restored either way.
        /// </summary>
        public void SetScale(double position)
        {
            this.Cursor = Cursors.WaitCursor;
            StackViewerCursorPosition = position;
            if (SelectedStackViewerOffsets.Count != 0)
            {
                SelectedStackViewerOffsets.Clear();
            }
            try
            {
                MainForm.Instance.SetScaleFactor(position);
                JumpToPosition((long)position);
            }
            catch
            {
            }
            this.Cursor = Cursors.Arrow;
        }

        private void ExpandActiveView()
        {
            ActiveView.Expand();
        }

        /// <summary>
        /// Always queues the window filtering. -1 means not given. A given start is shifted by the
        /// trace start offset, as is a given end, and both are turned into ticks for MainForm's
        /// metrics while a file name is set.
        /// </summary>
        public void SetZoomRange(double startMs = -1d, double endMs = -1d)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(ResetFiltersInBackground));
            if (startMs != -1d)
            {
                startMs += StartTimeOffsetMs;
                if (endMs != -1d)
                {
                    endMs += StartTimeOffsetMs;
                }
                if (ourIsFilenameSet)
                {
                    MainForm.Instance.GetCachedMetrics(ViewTitle, ConvertToCpuTimePosition(startMs), ConvertToCpuTimePosition(endMs));
                }
            }
        }

        /// <summary>
        /// Uses ticks per millisecond as the width, so window milliseconds map straight to ticks;
        /// 1000000 ticks per second gives 1000. Exceptions are ignored.
        /// </summary>
        private void ResetFiltersInBackground(object state)
        {
            try
            {
                long frequency = GetTraceFrequency();
                long ticksPerMs = (long)(frequency / 1000d);
                ResetFilters(ticksPerMs);
            }
            catch (Exception)
            {
            }
        }

        private long GetTraceFrequency()
        {
            return ViewSize;
        }

        // convert time in ms to timeline position
        private long ConvertToCpuTimePosition(double timeMs)
        {
            // Example: 1.5 ms at 1000000 ticks per second gives (long)1500000 / 1000 = 1500.
            return (long)(timeMs * CpuOutput.TraceFrequency) / 1000L;
        }

        #region Drawing

        /// <summary>
        /// Selected offsets are drawn in red, and the cursor position is always drawn in blue.
        /// </summary>
        private void DrawAllProfileStackViewEntriesOnChart(XYChart c)
        {
            Color usedB;
            if (SelectedStackViewerOffsets != null && SelectedStackViewerOffsets.Count > 0)
            {
                Color colorUnderscore = Color.Red;

                foreach (double b in SelectedStackViewerOffsets)
                    DrawXAxisMark(c, b, colorUnderscore);
            }

            usedB = Color.Blue;

            DrawXAxisMark(c, StackViewerCursorPosition, usedB);
        }

        /// <summary>
        /// Draws only while the active control is visible. Zero-length marks are skipped. The
        /// comment is shown as a label only when present and when IndexAt(Duration) is at least 10.
        /// Otherwise the label is dropped and the line takes the mark color. A failing mark is
        /// skipped.
        /// </summary>
        private void DrawAllProfileStackViewerSelectionRanges(XYChart c)
        {
            if (!ActiveView.IsVisible)
            {
                return;
            }

            foreach (ChartPoint item in ViewItems)
            {
                try
                {
                    if (item.Duration != 0d)
                    {
                        Color color = item.FontColor;
                        int ii = ActiveView.IndexAt(item.Duration);
                        string txt = item.Comment;

                        if (string.IsNullOrEmpty(item.Comment) || ii < 10)
                        {
                            color = item.MarkColor;
                            txt = null;
                        }

                        DrawXAxisRange(c, item.StartMs, item.StartMs + item.Duration, txt, item.MarkColor, color);
                    }
                }
                catch
                {
                }
            }
        }

        internal static void DrawGcZones(XYChart c, TraceProcessInfo info)
        {
            if (info == null) return;

            List<GcZone> ranges = info.GetGcZones();

            if (ranges.Count == 0) return;

            foreach (GcZone item in ranges)
            {
                long traceOffset = info.TraceOffset;
                long traceStart = info.TraceStart;
                // Tick bounds become milliseconds relative to TraceOffset plus TraceStart, using
                // integer division by ticks per millisecond. Example: From 5250000, offset 0 and
                // start 5000000 at 1000000 ticks per second give 250.
                double fromTimeMs = (item.From - traceOffset - traceStart) / (info.TraceFrequency / 1000L);
                double toTimeMs = (item.To - traceOffset - traceStart) / (info.TraceFrequency / 1000L);

                int from = (int)Math.Round(fromTimeMs);
                int to = (int)Math.Round(toTimeMs);

                c.xAxis().addZone(from, to, Color.FromArgb(0xff, 0xcc, 0x66).ToArgb() & 0xffffff);

                // The start line carries the label, rotated 90 degrees. The end line has none.
                Mark continuousLine = c.xAxis().addMark(from, Color.FromArgb(0x99, 0x55, 0x00).ToArgb() & 0xffffff, StringTable.ReadString(18750));
                continuousLine.setLineWidth(2);
                continuousLine.setAlignment(Chart.Right);
                continuousLine.setFontAngle(90);

                Mark endLine = c.xAxis().addMark(to, Color.FromArgb(0x99, 0x55, 0x00).ToArgb() & 0xffffff, "");
                endLine.setLineWidth(2);
                endLine.setAlignment(Chart.Left);
                endLine.setFontAngle(90);
            }
        }

        internal static void DrawZones(XYChart c, TraceProcessInfo info)
        {
            if (info == null) return;

            List<FunctionZone> ranges = info.GetZones();

            if (ranges.Count == 0) return;

            foreach (FunctionZone item in ranges)
            {
                // Both bounds are divided by ticks per millisecond to place them on the chart
                // axis.
                double fromD = item.StartMs / (info.TraceFrequency / 1000L);
                double toD = item.EndMs / (info.TraceFrequency / 1000L);

                double fromTimeMs = fromD;
                double toTimeMs = toD;

                FunctionDescriptor function = info.FunctionTable.GetFunction(item.FunctionId);
                // Angle brackets are stripped from the name, and names starting with
                // GroupContainer are not drawn.
                string s = function.FunctionName.TrimStart(new char[] { '<' }).TrimEnd(new char[] { '>' });

                if (s.StartsWith("GroupContainer")) continue;

                Color color = Color.FromArgb(0xff, 0xcc, 0x66);
                Color textColor = Color.FromArgb(0x99, 0x55, 0x00);

                DrawXAxisRange(c, fromTimeMs, toTimeMs, s, color, textColor);
            }
        }

        private static void DrawXAxisRange(XYChart c, double fromTimeMs, double toTimeMs, string text, Color color, Color textColor)
        {
            // Masking keeps only the RGB bits. This drops the alpha byte from ToArgb, which
            // ChartDirector would otherwise read as transparency.
            c.xAxis().addZone(fromTimeMs, toTimeMs, color.ToArgb() & 0xffffff);

            Mark continuousLine = c.xAxis().addMark(fromTimeMs, textColor.ToArgb() & 0xffffff, text);
            continuousLine.setLineWidth(1);
            continuousLine.setAlignment(Chart.Right);
            continuousLine.setFontAngle(90);

            Mark dashedLine = c.xAxis().addMark(toTimeMs, textColor.ToArgb() & 0xffffff, "");
            dashedLine.setLineWidth(1);
            dashedLine.setAlignment(Chart.Left);
            dashedLine.setFontAngle(90);
        }

        // draw one mark on the chart
        private void DrawXAxisMark(XYChart c, double offset, Color color)
        {
            if (CpuOutput == null)
            {
                return;
            }

            long cpuStart = CpuOutput.TraceStart;

            // Subtracts the trace start in milliseconds. Example: offset 5250, TraceStart 5000000
            // at 1000000 ticks per second give 250, drawn as a zone from 250 to 251.
            double absPos = offset - cpuStart / (CpuOutput.TraceFrequency / 1000d);

            // mark given time
            int p = (int)Math.Round(absPos);

            c.xAxis().addZone(p, p + 1, color.ToArgb() & 0xffffff);
        }
        #endregion Drawing

        /// <summary>
        /// smallest time step depending on the shown range
        /// </summary>
        private double MinimalTimeBase()
        {
            // Ranges under one minute use 1, ranges under one hour use 0.001, and longer ranges
            // use 1/60000. A range of 120000 ms gives 0.001.
            if (ourXAxisRangeMs < 60000)
            {
                return 1;
            }
            else if (ourXAxisRangeMs < 3600000)
            {
                return 0.001;
            }
            return 1.0 / (1000.0 * 60.0);
        }

        /// <summary>
        /// CleanUp(false) keeps the combo items, which SelectTrace needs when it switches traces.
        /// The caches are dropped so the next trace is looked up fresh.
        /// </summary>
        public void CleanUp(bool all = true)
        {
            this.ourFilterSelectionForm = null;
            ourIsFilenameSet = false;
            ourActiveView = null;
            ourTrackView.Refresh(all);
            ourTrackViewPreview.Refresh(all);
            ourCachedTrace = null;
            ourCachedCpuUsageOutput = null;
            this.ourFilterSelectionForm = null;
            OurDetailView.CleanUp(all);

            if (all)
            {
                this.ourTracesComboBox.Items.Clear();
            }

            if (ourCpuUsageData != null)
            {
                ourCpuUsageData.SampleStore.Reset();
            }
        }

        /// <summary>
        /// The data is always stored, but nothing else happens when it has no sample store. The
        /// combo handler is detached while the first item is selected, so the reset runs once here
        /// without hiding other views.
        /// </summary>
        public void SetOutputData(TraceData data, bool doEverything)
        {
            this.ourCpuUsageData = data;

            if (data.SampleStore == null)
            {
                return;
            }

            PopulateTracesComboBox();
            if (ourTracesComboBox.Items.Count > 0)
            {
                this.ourTracesComboBox.SelectedIndexChanged -= new EventHandler(OnTracesComboxSelectedChanged);
                ourTracesComboBox.SelectedIndex = 0;
                PerformInternalReset(null);
                this.ourTracesComboBox.SelectedIndexChanged += new EventHandler(OnTracesComboxSelectedChanged);
            }
            UpdateSelectedItems();

            SetUpUserMarks(data.Usermarks);
        }

        /// <summary>
        /// The reference check stops the same list from being reloaded. Samples are loaded and the
        /// controls marked hovered only when the list has entries.
        /// </summary>
        private void UpdateSelectedItems()
        {
            List<FunctionEntry> items = SelectedItems;
            if (ourMainProfilerTraceEventList == items)
            {
                return;
            }
            ourMainProfilerTraceEventList = items;
            ourExportCpuUsageList = items;
            OurDetailView.Entries = items;
            if (items != null && items.Count > 0)
            {
                LoadSamples(items);
                ourTrackView.SetHovered(true);
                ourTrackViewPreview.SetHovered(true);
            }
            else
            {
                ourTrackView.SetHovered(false);
                ourTrackViewPreview.SetHovered(false);
            }
        }

        /// <summary>
        /// Returns an empty list when nothing is selected. Otherwise the store is keyed by the
        /// lowercased path. When it has no entries, MainForm loads the trace file and the store is
        /// read again, which can still give null.
        /// </summary>
        public List<FunctionEntry> SelectedItems
        {
            get
            {
                if (GetSelectedItem() == null)
                {
                    return new List<FunctionEntry>();
                }
                string path = ViewTitle.ToLower();
                List<FunctionEntry> entries = ourCpuUsageData.SampleStore.GetEntries(path);
                if (entries == null)
                {
                    MainForm.Instance.LoadTraceFile(CpuOutput, ourCpuUsageData, path);
                }
                return ourCpuUsageData.SampleStore.GetEntries(path);
            }
        }

        /// <summary>
        /// Marshals the read onto the UI thread, because OnDataReceived and the background
        /// filtering reach this from pool threads.
        /// </summary>
        private object GetSelectedItem()
        {
            if (InvokeRequired)
            {
                return Invoke(new ObjectGetter(GetSelectedItem));
            }
            return ourTracesComboBox.SelectedItem;
        }

        /// <summary>
        /// Pushes the current interval to both controls on the UI thread. OnDataReceived ignores
        /// the returned value.
        /// </summary>
        private object SyncCummulationInterval()
        {
            if (InvokeRequired)
            {
                return Invoke(new ObjectGetter(SyncCummulationInterval));
            }
            if (CpuOutput != null)
            {
                ourTrackViewPreview.Position = CpuOutput.CPUCummulationInterval;
                ourTrackView.Position = CpuOutput.CPUCummulationInterval;
            }
            return ourTrackViewPreview.Position;
        }

        public void LoadUiUpdate(object sender, EventArgs e)
        {
        }

        public void ProcessUnitChange(double multiplicator, string unitName)
        {
            if (!string.IsNullOrEmpty(unitName))
            {
                ourUnitMultiplicator = multiplicator;
            }
            else
            {
                ourUnitMultiplicator = 0d;
            }
        }

        /// <summary>
        /// Created once and reused, so the checkbox states persist between uses of the filter
        /// dialog.
        /// </summary>
        private SelectionDialog EditFilterForm
        {
            get
            {
                if (ourEditFilterForm == null)
                {
                    ourEditFilterForm = new SelectionDialog() { Selection = SelectionDialog.Choice.Choice3 };
                }
                return ourEditFilterForm;
            }
        }

        private void SetUpUserMarks(Usermarks usermarks)
        {
            // The outer catch covers a missing mark list. The inner catch skips single marks whose
            // colors, trace or time cannot be resolved.
            try
            {
                foreach (TimelineUsermark entry in usermarks.TimelineUsermarks)
                {
                    try
                    {
                        ChartPoint p = new ChartPoint()
                        {
                            MarkColor = ColorTranslator.FromHtml(entry.BackColor),
                            FontColor = ColorTranslator.FromHtml(entry.ForeColor),
                            Duration = entry.Duration,
                            Comment = entry.Comment,
                        };
                        TraceOutput trace = Program.FindOutputByPath(entry.DataSource);
                        TraceProcessInfo c = Program.TraceOutput2TPI[trace];

                        // Marks are stored as ms since the trace StartTime. SaveUsermarks turns them
                        // back into absolute times. A bad entry is skipped.
                        double offsetMs = (entry.StartTime - c.StartTime).TotalMilliseconds;
                        // Example: a mark saved 5 seconds after the trace StartTime gets StartMs
                        // 5000.
                        p.StartMs = offsetMs;
                        c.Usermarks.Add(p);
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        // Store information about user marks of all timelines
        public void SaveUsermarks(Usermarks usermarks)
        {
            // Rebuilds the whole mark array from every known trace. Each mark's time is its
            // StartMs added to that trace's start time. On error the failure is logged and the
            // array is left unchanged.
            try
            {
                List<TimelineUsermark> timelineUsermarks = new List<TimelineUsermark>();
                foreach (TraceOutput t in Program.TraceOutput2TracePath.Keys)
                {
                    string path = Program.TraceOutput2TracePath[t];

                    TraceProcessInfo c = Program.TraceOutput2TPI[t];
                    foreach (ChartPoint p in c.Usermarks)
                    {
                        double milliSeconds = p.StartMs;
                        DateTime startTime = GetStartTime(t).AddMilliseconds(milliSeconds);

                        TimelineUsermark n = new TimelineUsermark()
                        {
                            BackColor = ColorTranslator.ToHtml(p.MarkColor),
                            ForeColor = ColorTranslator.ToHtml(p.FontColor),
                            StartTime = startTime,
                            StartTimeSpecified = true,
                            Duration = p.Duration,
                            DurationSpecified = true,
                            Comment = p.Comment,
                            DataSource = path
                        };
                        timelineUsermarks.Add(n);
                    }
                }
                usermarks.TimelineUsermarks = timelineUsermarks.ToArray();
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }

        /// <summary>
        /// Always reports success without reading anything.
        /// </summary>
        public bool LoadUiSettings(string appDir)
        {
            return true;
        }

        public void SaveUiSettings(string appDir)
        {
        }

        public void ChangeColumnPolicy(Infralution.Controls.VirtualTree.ColumnAutoSizePolicy policy)
        {
        }

        /// <summary>
        /// Before the first data, this returns null. Once x values exist, the first read activates
        /// the full timeline through SetShowLabels(false).
        /// </summary>
        private ITimelineItem ActiveView
        {
            get
            {
                if (ourActiveView == null)
                {
                    if (ourXAxisLabels != null)
                    {
                        SetShowLabels(false);
                    }
                }
                return ourActiveView;
            }
        }

        /// <summary>
        /// Invoked by SetShowLabels after the preview is made active.
        /// </summary>
        private void HideTrackView(object state)
        {
            ourTrackView.Visible = false;
        }

        private void HideTrackViewPreview(object state)
        {
            ourTrackViewPreview.Visible = false;
        }

        /// <summary>
        /// Both timelines fill the lower splitter panel. The start time of -1 set here is what
        /// SetShowLabels detects as a preview that was never positioned, and the toolbar starts
        /// hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.ourComponents = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CpuUsageView));
            this.ourErrorProvider = new System.Windows.Forms.ErrorProvider(this.ourComponents);
            this.ourSplitContainer = new System.Windows.Forms.SplitContainer();
            this.ourToolbarStrip = new System.Windows.Forms.ToolStrip();
            this.ourTracesComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.ourSummaryView = new FilterState();
            this.ourTrackView = new TimelineControl();
            this.ourTrackViewPreview = new TimelineChartControl();
            this.ourLinkToolTip = new System.Windows.Forms.ToolTip(this.ourComponents);
            this.ourContextMenu = new System.Windows.Forms.ContextMenuStrip(this.ourComponents);
            this.ourContextMenu2 = new System.Windows.Forms.ContextMenuStrip(this.ourComponents);
            ((System.ComponentModel.ISupportInitialize)(this.ourErrorProvider)).BeginInit();
            this.ourSplitContainer.Panel1.SuspendLayout();
            this.ourSplitContainer.Panel2.SuspendLayout();
            this.ourSplitContainer.SuspendLayout();
            this.ourToolbarStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // ourErrorProvider
            // 
            this.ourErrorProvider.ContainerControl = this;
            // 
            // ourSplitContainer
            // 
            this.ourSplitContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ourSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ourSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.ourSplitContainer.Name = "ourSplitContainer";
            this.ourSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // ourSplitContainer.Panel1
            // 
            this.ourSplitContainer.Panel1.Controls.Add(this.ourToolbarStrip);
            this.ourSplitContainer.Panel1.Controls.Add(this.ourSummaryView);
            this.ourSplitContainer.Panel1.Resize += new System.EventHandler(this.ourSplitContainer_Panel1_Resize);
            // 
            // ourSplitContainer.Panel2
            // 
            this.ourSplitContainer.Panel2.Controls.Add(this.ourTrackView);
            this.ourSplitContainer.Panel2.Controls.Add(this.ourTrackViewPreview);
            this.ourSplitContainer.Size = new System.Drawing.Size(1029, 753);
            this.ourSplitContainer.SplitterDistance = 300;
            this.ourSplitContainer.TabIndex = 37;
            // 
            // ourToolbarStrip
            // 
            this.ourToolbarStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.ourToolbarStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.ourToolbarStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.ourTracesComboBox });
            this.ourToolbarStrip.Location = new System.Drawing.Point(0, 271);
            this.ourToolbarStrip.Name = "ourToolbarStrip";
            this.ourToolbarStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.ourToolbarStrip.Size = new System.Drawing.Size(355, 25);
            this.ourToolbarStrip.TabIndex = 1;
            this.ourToolbarStrip.Text = "toolStrip2";
            this.ourToolbarStrip.Visible = false;
            // 
            // ourTracesComboBox
            // 
            this.ourTracesComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ourTracesComboBox.Name = "ourTracesComboBox";
            this.ourTracesComboBox.Size = new System.Drawing.Size(350, 25);
            // 
            // ourSummaryView
            // 
            this.ourSummaryView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ourSummaryView.Location = new System.Drawing.Point(0, 0);
            this.ourSummaryView.Name = "ourSummaryView";
            this.ourSummaryView.Size = new System.Drawing.Size(1027, 298);
            this.ourSummaryView.TabIndex = 0;
            // 
            // ourTrackView
            // 
            this.ourTrackView.Position = 0d;
            this.ourTrackView.Session = null;
            this.ourTrackView.FullSpanMs = 0d;
            this.ourTrackView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ourTrackView.DurationMs = 0d;
            this.ourTrackView.Location = new System.Drawing.Point(0, 0);
            this.ourTrackView.Margin = new System.Windows.Forms.Padding(0);
            this.ourTrackView.Name = "ourDetailSubview";
            this.ourTrackView.Padding = new System.Windows.Forms.Padding(3);
            this.ourTrackView.Size = new System.Drawing.Size(1027, 447);
            this.ourTrackView.StartTimeMs = -1d;
            this.ourTrackView.TabIndex = 0;
            this.ourTrackView.ThreadSeries2Values = null;
            this.ourTrackView.Visible = false;
            // 
            // ourTrackViewPreview
            // 
            this.ourTrackViewPreview.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ourTrackViewPreview.BackColor = System.Drawing.SystemColors.Control;
            this.ourTrackViewPreview.Position = 0d;
            this.ourTrackViewPreview.Controller = null;
            this.ourTrackViewPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ourTrackViewPreview.DurationMs = 0d;
            this.ourTrackViewPreview.LastCursorDownPosition = new System.Drawing.Point(0, 0);
            this.ourTrackViewPreview.Location = new System.Drawing.Point(0, 0);
            this.ourTrackViewPreview.Name = "ourTrackViewPreview";
            this.ourTrackViewPreview.Size = new System.Drawing.Size(1027, 447);
            this.ourTrackViewPreview.StartTimeMs = -1d;
            this.ourTrackViewPreview.TabIndex = 1;
            // 
            // ourContextMenu
            // 
            this.ourContextMenu.Name = "ourContextMenu";
            this.ourContextMenu.Size = new System.Drawing.Size(61, 4);
            // 
            // ourContextMenu2
            // 
            this.ourContextMenu2.Name = "ourContextMenu2";
            this.ourContextMenu2.Size = new System.Drawing.Size(61, 4);
            // 
            // CpuUsageView
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(1037, 753);
            this.Controls.Add(this.ourSplitContainer);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "CpuUsageView";
            this.Padding = new System.Windows.Forms.Padding(0, 0, 8, 0);
            this.Text = "";
            ((System.ComponentModel.ISupportInitialize)(this.ourErrorProvider)).EndInit();
            this.ourSplitContainer.Panel1.ResumeLayout(false);
            this.ourSplitContainer.Panel1.PerformLayout();
            this.ourSplitContainer.Panel2.ResumeLayout(false);
            this.ourSplitContainer.ResumeLayout(false);
            this.ourToolbarStrip.ResumeLayout(false);
            this.ourToolbarStrip.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Shared between LoadSamples and the pool thread: the worker sets completed after
        /// OnDataReceived returns, and LoadSamples polls it.
        /// </summary>
        private sealed class RefreshState
        {
            public CpuUsageView view;
            public bool completed;

            internal void Run(object state)
            {
                view.OnDataReceived();
                completed = true;
            }
        }

        /// <summary>
        /// Lets GetSelectedItem and SyncCummulationInterval pass themselves to Invoke.
        /// </summary>
        private delegate object ObjectGetter();
    }
}
