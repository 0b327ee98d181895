using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Localization;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>
    /// The main window's part in the timeline views (system events, user marks, CPU usage, layer
    /// breakdown): a range, marks or comments chosen in one of them reach the others, and the events
    /// of a range are read once for all of them (as 041 MainForm.8 RelayToOtherViews, UpdateCharts
    /// and GetCachedMetrics do).
    /// </summary>
    public partial class FormMain
    {
        /// <summary>The system events of one range of one trace, as the detail views read them.</summary>
        internal class SessionState
        {
            public List<IoTraceEvent> IoEvents;
            public List<TraceEvent> MessageEvents;
            public List<NetworkEvent> NetworkEvents;
            public List<RegistryTraceEvent> RegistryEvents;
            public List<TraceRecord> Samples;

            /// <summary>True while a detail view gave no list (its events could not be read).</summary>
            public bool IsIncomplete()
            {
                return IoEvents == null || MessageEvents == null || NetworkEvents == null
                    || RegistryEvents == null || Samples == null;
            }
        }

        /// <summary>The trace and range that m_sessionState was read for.</summary>
        private class LayoutState
        {
            public string TracePath;
            public long StartTicks;
            public long EndTicks;

            public override bool Equals(object obj)
            {
                LayoutState other = obj as LayoutState;
                return other != null && TracePath == other.TracePath && StartTicks == other.StartTicks && EndTicks == other.EndTicks;
            }

            public override int GetHashCode()
            {
                return (TracePath ?? "").GetHashCode() ^ StartTicks.GetHashCode() ^ EndTicks.GetHashCode();
            }
        }

        /// <summary>The system events of the range; read again only when the range changed.</summary>
        internal SessionState GetSessionState(string tracePath, long startTicks, long endTicks)
        {
            LayoutState key = new LayoutState { TracePath = tracePath, StartTicks = startTicks, EndTicks = endTicks };
            if (key.Equals(m_layoutState))
                return m_sessionState;
            SessionState state = new SessionState
            {
                IoEvents = m_ioEventsView.GetEventsInRange(tracePath, startTicks, endTicks),
                NetworkEvents = m_networkEventsView.GetEventsInRange(tracePath, startTicks, endTicks),
                RegistryEvents = m_registryEventsView.GetEventsInRange(tracePath, startTicks, endTicks),
                MessageEvents = m_debugOutputEventsView.GetEventsInRange(tracePath, startTicks, endTicks),
                Samples = m_userMarkEventsView.GetFilteredRecords(tracePath, startTicks, endTicks),
            };
            if (!state.IsIncomplete())
            {
                m_layoutState = key;
                m_sessionState = state;
            }
            return state;
        }

        /// <summary>Shows the range (in ms from the trace start) that the sender shows in the other timeline views.</summary>
        public void NotifyTimeRange(object sender, string tracePath, double start, double width, bool commentsChanged)
        {
            if (sender != m_systemEventsView)
                Try(() => m_systemEventsView.SetVisibleRange(start, start + width));
            if (sender != m_userMarksView)
                Try(() => m_userMarksView.SetViewRange(start, start + width));
            if (sender != m_cpuUsageView)
                Try(() => m_cpuUsageView.UpdateTimelineViewPorts(start, width, false));
            if (sender != m_layerBreakDownView)
                Try(() => m_layerBreakDownView.SetVisibleRange(start, width));
        }

        public void UpdateTimelineViewPorts(object sender, string tracePath, double start, double width, bool commentsChanged)
        {
            NotifyTimeRange(sender, tracePath, start, width, commentsChanged);
        }

        /// <summary>The sender's comments changed: the other timelines show them again.</summary>
        public void SaveComments(object sender, string tracePath, double start, double width, bool save)
        {
            NotifyTimeRange(sender, tracePath, start, width, true);
        }

        private static void Try(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                HandleException(e);
            }
        }

        /// <summary>Marks the times (ms from the trace start) in the timeline views.</summary>
        public void SetValues(List<double> times, string source, bool updateSourceView = false)
        {
            Try(() => m_systemEventsView.SetStackOffsets(times, true));
            Try(() => m_userMarksView.SetStackMarks(times, true));
        }

        public void SetTimeMarkers(List<double> times, string source, bool activate)
        {
            SetValues(times, source);
            if (activate)
                ShowContent(m_systemEventsView);
        }

        public void AddMarkers(List<double> times, string source, bool activate)
        {
            SetTimeMarkers(times, source, activate);
        }

        public void DoShowInTraceTimeline(List<double> offsets, string source, bool activate)
        {
            SetTimeMarkers(offsets, source, activate);
        }

        public void SelectCpuTreeData(List<double> times, string category, bool activate)
        {
            SetTimeMarkers(times, category, activate);
        }

        /// <summary>Shows the comment ranges in the timeline views.</summary>
        public void AddCommentRanges(List<CommentRange> ranges, string source)
        {
            Try(() => m_systemEventsView.SetCommentRanges(ranges));
            Try(() => m_userMarksView.RefreshCommentsView(ranges));
        }

        public void AddComments(List<CommentRange> ranges, string source)
        {
            AddCommentRanges(ranges, source);
        }

        public void InsertCommentEvents(List<CommentRange> ranges, string source)
        {
            AddCommentRanges(ranges, source);
        }

        public void SetMarkPosition(double time)
        {
            Try(() => m_systemEventsView.OnMarkPositionChanged(time));
        }

        internal void UpdateUserMarks(List<TraceRecord> records)
        {
            Try(() => m_userMarksView.SetSamples(records));
        }

        internal void SetCurrentLoadedRegisterTraceEventData(List<RegistryTraceEvent> events)
        {
            Try(() => m_systemEventsView.UpdateRegisterEvents(events));
        }

        /// <summary>Shows the debug output messages in the system events timeline (041 MainForm.SetEventList).</summary>
        internal void SetEventList(List<TraceEvent> events)
        {
            Try(() => m_systemEventsView.UpdateMessageEvents(events));
        }

        /// <summary>Marks the times of the network events in the timeline views.</summary>
        internal void PopulateAutoHighlights(List<NetworkEvent> records)
        {
            TraceProfileInfo info = TraceProfilersInfo.InfoMain;
            if (info == null || records == null || info.ourClockSpeedLong == 0)
                return;
            List<double> times = new List<double>();
            foreach (NetworkEvent record in records)
                times.Add((record.Time - info.ourTraceStartTime) / (info.ourClockSpeedLong / 1000d));
            SetValues(times, null);
        }
    }
}

namespace Localization
{
    /// <summary>The names of the sources of the times that the views mark in the timelines.</summary>
    public static class Main
    {
        public const string TimeFunctionStarted = nameof(TimeFunctionStarted);

        /// <summary>The number format of the async tasks view's count label: a hidden text, blank (the plain number).</summary>
        public const string ProcessViewNrFuncAccepted = "";
    }
}

namespace Pelreza.SpeedTrace.TraceAnalyzer.Commands
{
    /// <summary>The categories of the times that the CPU usage details mark in the timelines.</summary>
    public static class LoadCoreDataFromHit
    {
        public const string CategoryCPU = nameof(CategoryCPU);
    }
}
