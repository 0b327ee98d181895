using System.Collections.Generic;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>
    /// A timeline of the CPU usage view (the CPU chart or the thread lanes): the range it shows and
    /// the calls that move it, made by the view that holds it.
    /// </summary>
    public interface ICpuTimelineProviderControl
    {
        ICpuUsageContext Context { get; set; }
        bool Visible { get; set; }
        double StartTimeMs { get; set; }
        double DurationMs { get; set; }
        double FromMs { get; }
        double TillMs { get; }
        double Civ { get; set; }
        bool CommentsVisible { get; }
        Dictionary<uint, double[]> ThreadSeries2Values { get; set; }
        void ShowTimeLine(double fromMs, double tillMs, double startTimeOffsetMs);
        void ShowHasData(bool hasData);
        void UpdateView();
        void DrawChart();
        void OnResize();
        int GetPixelWidthFromDuration(double msValue);
        void UpdateViewportInternal(double startTime, double duration, bool doComment);
    }
}
