using System.Windows.Forms;
using Pelreza.RuntimeAnalyzer.Forms;

namespace Analysis
{
    /// <summary>
    /// Makes a session's result view and its timeline for the kind of analysis the options name:
    /// performance (also for exceptions, whose view leaves the other pages out), system events, memory,
    /// crash dump; the timeline charts processor use, or the managed heap for memory.
    /// </summary>
    internal static class ApplicationViewFactory
    {
        public static UserControl CreateView(ApplicationTypes types, IAnalysisContext context)
        {
            if ((types & ApplicationTypes.CrashDump) != 0)
            {
                return new CrashDumpResultView(context);
            }
            if ((types & ApplicationTypes.Memory) != 0)
            {
                return new MemoryResultTypeControl(context);
            }
            if ((types & ApplicationTypes.System) != 0)
            {
                return new SystemEventsResultTypeControl(context);
            }
            return new PerformanceResultTypeControl(context);
        }

        public static ITimelineControl CreatePage(ApplicationTypes types, IAnalysisContext context)
        {
            RealTimeChartControl chart = (types & ApplicationTypes.Memory) != 0
                ? (RealTimeChartControl)new GcMemoryTimelineControl()
                : new CpuUsageTimelineControl();
            chart.Context = context;
            chart.ApplicationType = types;
            return chart;
        }
    }
}
