using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ChartDirector;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using TAControlLibrary.FilterControls;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>
    /// What the CPU usage view offers its detail view and its timelines: the selected trace, its
    /// clock, the thread and function filters, the comments and the selected range.
    /// </summary>
    public interface ICpuUsageContext
    {
        TraceProfileInfo SelectedTraceProfilerInfo { get; }
        long ClockSpeed { get; }
        ArrayList SelectedCpuEvents { get; }
        CPUEventGroupingManager GroupingThreadManager { get; }
        CallstackFilter CpuDataFilterControl { get; }
        FilterList<ProfileFilterEntry> Filter { get; }
        ToolStripComboBox SelectedProfile { get; }
        List<CommentRange> CurrentCommentRanges { get; }
        string CurrentTraceOutputFullPath { get; }
        bool IsThreadFiltered(uint threadId);
        void IncludeThread(uint threadId);
        void ExcludeThread(uint threadId);
        void ResetThreadFilter();
        void ResetDataFilter();
        void UpdateTree();
        void ChangeCIV(double civ);
        DateTime GetAbsoluteStartTime(TraceOutput traceOutput);
        void AddAllInfoMarks(XYChart chart, bool showAnnotation);
        DialogResult EditComment(CommentRange comment, Point location);
        void AsyncUpdateDataTable(double startMs, double endMs);
        void UpdateTimelineViewPorts(double startMs, double durationMs, bool selectPrevious);
        void MarkAndShowStack(double timeMs);
        void AnalyzeCurrentTimeRange();
        void EditThreadFilter();
        void EditFunctionFilter();
        void SwitchChartType(bool next);
        TAControlLibrary.TimeLineControls.CPU.ThreadStatInfo GetThreadInfo(uint threadId);
    }
}
