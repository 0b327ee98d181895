using System;
using Pelreza.RuntimeAnalyzer.Controls;

namespace Analysis
{
    /// <summary>The timeline chart of a session (RealTimeChartControl): user marks, selection and legend.</summary>
    internal interface ITimelineControl
    {
        event EventHandler<TimeRangeEventArgs> TimeRangeChanged;
        string SessionFileName { get; set; }
        bool HasModifiedUserMarks { get; }
        UserMark AddUserMark(string comment, DateTime dateTime, double duration = 800.0);
        void SaveUserMarks();
        bool HasSelection();
        void ResetChart();
        void SetLegendVisible(bool blockChartUpdate);
        Pelreza.RuntimeAnalyzer.Forms.ApplicationTypes ApplicationType { get; set; }
        System.Diagnostics.Process AttachedProcess { get; set; }
        bool HasData { get; }
        bool IsLiveSession { get; }
        void SetWait(bool wait);
        void SetGridVisible(bool enabled);
        void SetMarksVisible(bool doUpdateChart = false);
        void SetYAxisTitle(string fileName);
        void SetChartTitle(string fileName);
        void AddTimeZones(System.Collections.Generic.IList<DateTime> dates, System.Drawing.Color color);
        void RemoveTimeZones(System.Collections.Generic.IList<DateTime> dates, System.Drawing.Color color);
    }

    /// <summary>Takes the stack of a sample selected in another view (the call tree shows it).</summary>
    internal interface IStackSampleSink
    {
        void OnStackSample(long threadId, Pelreza.RuntimeAnalyzer.IStackInfo stackInfo);
    }

    /// <summary>Marks the session control as a view that can be refreshed as a whole.</summary>
    internal interface IRefreshable
    {
    }

    /// <summary>Marks the tree nodes that carry a FunctionInfo (through their LocatorInfo).</summary>
    internal interface IFunctionInfoSink
    {
    }
}
