using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ChartDirector;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.SystemEvents;
using TAControlLibrary.FilterControls;
using TAControlLibrary.TimeLineControls.CPU;
using TAControlLibrary.TimeLineControls.Threads;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>
    /// The CPU usage of the trace over time: the CPU chart and the thread lanes (044's timeline
    /// controls) over the CPU events of the trace, summed per thread into intervals. It is the
    /// context (ICpuUsageContext) of the timelines and of the CPU usage details: the selected range,
    /// the thread filter, the function filter and the comments.
    /// </summary>
    public class CpuUsageView : DockContent, IAnalysisView, ICpuUsageContext
    {
        private const int Intervals = 200;
        private readonly CpuTimeLineControl chart = new CpuTimeLineControl { Dock = DockStyle.Top, Height = 220 };
        private readonly ThreadTimelineControl lanes = new ThreadTimelineControl { Dock = DockStyle.Fill };
        private readonly HashSet<uint> excludedThreads = new HashSet<uint>();
        private readonly List<CommentRange> comments = new List<CommentRange>();
        private readonly CallstackFilter dataFilter = new CallstackFilter();
        private readonly ToolStripComboBox profiles = new ToolStripComboBox();
        private AnalyzedData analyzedData;
        private List<CPUTimeEvent> events = new List<CPUTimeEvent>();
        private ArrayList selectedEvents = new ArrayList();
        private double civ = 1;

        public CpuUsageView()
        {
            chart.Context = this;
            lanes.Context = this;
            Controls.Add(lanes);
            Controls.Add(chart);
            HideOnClose = true;
            GroupingThreadManager = new CPUEventGroupingManager(null);
        }

        /// <summary>The CPU usage details view; the main window sets it.</summary>
        public Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.CPUUsage.CpuUsageDetailsView Details { get; set; }

        public event ProgressDelegate LoadProgress;
        public event WasCanceledDelegate WasCanceled;

        #region ICpuUsageContext

        public TraceProfileInfo SelectedTraceProfilerInfo
        {
            get { return analyzedData?.TraceProfilerInfo; }
        }

        public long ClockSpeed
        {
            get { return SelectedTraceProfilerInfo == null ? 0 : SelectedTraceProfilerInfo.ourClockSpeedLong; }
        }

        public ArrayList SelectedCpuEvents
        {
            get { return selectedEvents; }
        }

        public CPUEventGroupingManager GroupingThreadManager { get; private set; }

        public CallstackFilter CpuDataFilterControl
        {
            get { return dataFilter; }
        }

        public FilterList<ProfileFilterEntry> Filter
        {
            get { return CallerCalleeList.Filter; }
        }

        public ToolStripComboBox SelectedProfile
        {
            get { return profiles; }
        }

        public List<CommentRange> CurrentCommentRanges
        {
            get { return comments; }
        }

        public string CurrentTraceOutputFullPath
        {
            get { return MainClass.FileName; }
        }

        public bool IsThreadFiltered(uint threadId)
        {
            return excludedThreads.Contains(threadId);
        }

        public void IncludeThread(uint threadId)
        {
            excludedThreads.Remove(threadId);
        }

        public void ExcludeThread(uint threadId)
        {
            excludedThreads.Add(threadId);
        }

        public void ResetThreadFilter()
        {
            excludedThreads.Clear();
            AsyncUpdateDataTable(-1, -1);
        }

        public void ResetDataFilter()
        {
            dataFilter.ItemList.Clear();
            UpdateTree();
        }

        /// <summary>Shows the selected events in the CPU usage details.</summary>
        public void UpdateTree()
        {
            List<CPUTimeEvent> list = new List<CPUTimeEvent>();
            foreach (CPUTimeEvent cpuEvent in selectedEvents)
                list.Add(cpuEvent);
            Details?.UpdateTree(list);
        }

        /// <summary>Draws the CPU usage summed over intervals of the length (ms).</summary>
        public void ChangeCIV(double interval)
        {
            if (interval > 0)
                civ = interval;
            ShowEvents();
        }

        public DateTime GetAbsoluteStartTime(TraceOutput traceOutput)
        {
            TraceProfileInfo info = SelectedTraceProfilerInfo;
            return info == null ? DateTime.MinValue : info.GetAbsoluteTime(info.RelativeTraceStartTime);
        }

        /// <summary>Marks the comment ranges on the chart's time axis when they are shown.</summary>
        public void AddAllInfoMarks(XYChart chart, bool showAnnotation)
        {
            if (!showAnnotation || chart == null)
                return;
            foreach (CommentRange comment in comments)
                chart.xAxis().addZone(comment.StartTime, comment.StartTime + comment.Duration, comment.BackColor.ToArgb() & 0xffffff);
        }

        /// <summary>Asks for the comment's text and colours.</summary>
        public DialogResult EditComment(CommentRange comment, Point location)
        {
            using (TimeLineCommentDialog dialog = new TimeLineCommentDialog())
            {
                dialog.Location = location;
                DialogResult result = dialog.ShowDialog(this);
                if (result == DialogResult.OK)
                {
                    comment.Comment = dialog.Comment;
                    comment.ForeColor = dialog.ForeColor;
                    comment.BackColor = dialog.BackColor;
                }
                return result;
            }
        }

        /// <summary>Selects the CPU events of the range (ms from the trace start; -1 for all) of the threads not filtered out.</summary>
        public void AsyncUpdateDataTable(double startMs, double endMs)
        {
            selectedEvents = new ArrayList();
            foreach (CPUTimeEvent cpuEvent in events)
            {
                if (IsThreadFiltered(cpuEvent.threadID))
                    continue;
                double time = ToMs(cpuEvent.timeStamp);
                if (startMs >= 0 && (time < startMs || time > endMs))
                    continue;
                selectedEvents.Add(cpuEvent);
            }
            GroupingThreadManager.UpdateGrouping(selectedEvents, false, false);
            UpdateTree();
        }

        /// <summary>Moves both timelines to the range and tells the other timeline views.</summary>
        public void UpdateTimelineViewPorts(double startMs, double durationMs, bool selectPrevious)
        {
            chart.ShowTimeLine(startMs, startMs + durationMs, 0);
            lanes.ShowTimeLine(startMs, startMs + durationMs, 0);
            FormMain.Instance?.NotifyTimeRange(this, CurrentTraceOutputFullPath, startMs, durationMs, false);
        }

        /// <summary>
        /// Shades, in a chart whose x axis is ms from the trace start, the sections of the trace in which recording
        /// was suspended (the profile info's suspend entries). Written from the system events view's call.
        /// </summary>
        public static void DrawSections(XYChart chart, TraceProfileInfo tpi)
        {
            if (chart == null || tpi == null || tpi.ourClockSpeedLong <= 0)
                return;
            foreach (Pelreza.SpeedTrace.TraceProcessing.Tracing.Entry entry in tpi.GetSuspendEntries())
            {
                double from = TicksToMs(tpi, entry.SuspendStartTime);
                double till = TicksToMs(tpi, entry.SuspendEndTime);
                if (till > from)
                    chart.xAxis().addZone(from, till, Color.Gainsboro.ToArgb() & 0xffffff);
            }
        }

        /// <summary>
        /// Marks the time at which the trace's clock was synchronised with the wall clock (the synchro time pair).
        /// Written from the system events view's call (its markers button).
        /// </summary>
        public static void DrawMarkers(XYChart chart, TraceProfileInfo tpi)
        {
            if (chart == null || tpi == null || tpi.ourSynchroTimePair == null || tpi.ourClockSpeedLong <= 0)
                return;
            double syncMs = TicksToMs(tpi, tpi.ourSynchroTimePair.CPUTicks);
            if (syncMs >= 0)
                chart.xAxis().addMark(syncMs, Color.Green.ToArgb() & 0xffffff);
        }

        /// <summary>The user marks view's name for <see cref="DrawSections"/>.</summary>
        public static void AddTraceMarks(XYChart chart, TraceProfileInfo tpi)
        {
            DrawSections(chart, tpi);
        }

        /// <summary>The user marks view's name for <see cref="DrawMarkers"/> (with strict synchronisation on).</summary>
        public static void AddSyncMarks(XYChart chart, TraceProfileInfo tpi)
        {
            DrawMarkers(chart, tpi);
        }

        /// <summary>Clock ticks to ms from the trace start; ticks below the start are taken as relative already.</summary>
        private static double TicksToMs(TraceProfileInfo tpi, long ticks)
        {
            if (ticks >= tpi.ourTraceStartTime)
                ticks -= tpi.ourTraceStartTime;
            return ticks * 1000.0 / tpi.ourClockSpeedLong;
        }

        /// <summary>Shows the stacks of all threads at the time (ms from the trace start).</summary>
        public void MarkAndShowStack(double timeMs)
        {
            FormMain.Instance?.ShowStackAt(timeMs, SelectedTraceProfilerInfo);
        }

        public void AnalyzeCurrentTimeRange()
        {
            AsyncUpdateDataTable(chart.StartTimeMs, chart.StartTimeMs + chart.DurationMs);
        }

        public void EditThreadFilter()
        {
            ResetThreadFilter();
        }

        public void EditFunctionFilter()
        {
            ResetDataFilter();
        }

        public void SwitchChartType(bool next)
        {
            chart.DrawChart();
        }

        /// <summary>The CPU time (cycles) of the thread's events.</summary>
        public TAControlLibrary.TimeLineControls.CPU.ThreadStatInfo GetThreadInfo(uint threadId)
        {
            TAControlLibrary.TimeLineControls.CPU.ThreadStatInfo info = new TAControlLibrary.TimeLineControls.CPU.ThreadStatInfo { ThreadId = threadId, Name = threadId.ToString() };
            foreach (CPUTimeEvent cpuEvent in events)
                if (cpuEvent.threadID == threadId)
                    info.CPUTime += (long)cpuEvent.cycles;
            return info;
        }

        #endregion

        private double ToMs(long timeStamp)
        {
            TraceProfileInfo info = SelectedTraceProfilerInfo;
            if (info == null || info.ourClockSpeedLong == 0)
                return 0;
            return (timeStamp - info.ourTraceStartTime) / (info.ourClockSpeedLong / 1000.0);
        }

        /// <summary>Sums the cycles of the CPU events per thread and interval and draws them.</summary>
        private void ShowEvents()
        {
            if (events.Count == 0)
            {
                chart.ShowHasData(false);
                lanes.ShowHasData(false);
                return;
            }
            double end = 0;
            foreach (CPUTimeEvent cpuEvent in events)
                end = Math.Max(end, ToMs(cpuEvent.timeStamp));
            int count = Math.Max(1, (int)Math.Ceiling(end / civ) + 1);
            double[] timestamps = new double[count];
            for (int i = 0; i < count; i++)
                timestamps[i] = i * civ;
            Dictionary<uint, double[]> series = new Dictionary<uint, double[]>();
            foreach (CPUTimeEvent cpuEvent in events)
            {
                double[] values;
                if (!series.TryGetValue(cpuEvent.threadID, out values))
                    series[cpuEvent.threadID] = values = new double[count];
                int index = Math.Min(count - 1, Math.Max(0, (int)(ToMs(cpuEvent.timeStamp) / civ)));
                values[index] += cpuEvent.cycles;
            }
            foreach (ICpuTimelineProviderControl timeline in new ICpuTimelineProviderControl[] { chart, lanes })
            {
                timeline.Civ = civ;
                timeline.ThreadSeries2Values = series;
                timeline.StartTimeMs = 0;
                timeline.DurationMs = end;
                timeline.ShowHasData(true);
            }
            chart.SetFullRange(timestamps);
            chart.DrawChart();
            lanes.DrawChart();
        }

        #region IAnalysisView

        public void SetOutputData(AnalyzedData data, bool doEverything)
        {
            analyzedData = data;
            CPUTimeEvent.TraceProfilerInfo = data?.TraceProfilerInfo;
            events = new List<CPUTimeEvent>();
            CpuEventSet set = data?.CpuEvents;
            if (set != null)
                foreach (string file in set.FileNames)
                {
                    List<CPUTimeEvent> item = set.GetItem(file);
                    if (item != null)
                        events.AddRange(item);
                }
            if (events.Count > 0)
                civ = Math.Max(1, Math.Ceiling(Math.Max(1, ToMs(events[events.Count - 1].timeStamp)) / Intervals));
            ShowEvents();
            AsyncUpdateDataTable(-1, -1);
        }

        public void CleanUp(bool all)
        {
            analyzedData = null;
            events.Clear();
            selectedEvents.Clear();
            comments.Clear();
            chart.CleanUp(all);
            lanes.CleanUp(all);
        }

        public void LoadUiUpdate(object sender, EventArgs e)
        {
        }

        public void ProcessUnitChange(double multiplicator, string unitName)
        {
        }

        public bool LoadUiSettings(string appDir)
        {
            return true;
        }

        public void SaveUiSettings(string appDir)
        {
        }

        public void ChangeColumnPolicy(ColumnAutoSizePolicy policy)
        {
        }

        #endregion
    }
}
