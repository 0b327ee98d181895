using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Controls;
using Pelreza.RuntimeAnalyzer.Forms;

namespace Analysis
{
    /// <summary>
    /// What a result page asks of the analysis session that hosts it (AnalysisControl): the loaded
    /// session's maps (functions, locators, stack sites, threads, modules), its clock (attach, now and
    /// last-clear times in processor ticks, converted with ToDateTime/ToTicks), the timeline's marks,
    /// progress and status reporting, and the commands sent to the profiled process.
    /// </summary>
    internal interface IAnalysisContext : IProgressContext, INotifyPropertyChanged
    {
        Options Options { get; }
        CommonTools CommonTools { get; }
        ProgressIndicatorSupport ProgressIndicator { get; }
        ITimelineControl TimelineControl { get; }
        IJobDispatcher JobDispatcher { get; }
        UserEventMarksProvider UserEventMarksProvider { get; }
        Process Process { get; }
        object ChartSyncObject { get; }
        int PaddingY { get; }
        double PercentageZoom { get; }
        bool WasDisposed { get; }
        bool IsHeapDetailsReady { get; }
        string MainModule { get; }

        /// <summary>Processor ticks per second of the session's time stamps.</summary>
        double ClockSpeed { get; }
        long AttachTime { get; set; }
        long NowTime { get; set; }
        long LastClearTime { get; set; }
        long LoadTimeOffset { get; set; }
        DateTime ToDateTime(long ticks);
        long ToTicks(DateTime time);
        string FormatTimestamp(uint threadId, DateTime time);

        Dictionary<long, FunctionInfo> FunctionInfoMap { get; }
        Dictionary<string, FunctionInfo> FunctionString2FunctionInfo { get; }
        Dictionary<long, LocatorInfo> LocatorInfoMap { get; }
        Dictionary<long, LocatorInfo> FunctionId2LocatorInfo { get; }
        Dictionary<uint, SiteInfo> StackSiteId2SiteInfo { get; set; }
        Dictionary<long, CallTreeNode2> AsyncSiteMap { get; }
        HashSet<long> InstrumentationAsyncSiteIds { get; }
        Dictionary<int, ThreadTraceLoader.InstrumentationSite> InstrumentationSiteNodeInfo { get; }
        IList<AsyncTasktEventInfo> AyncEvents { get; set; }
        List<ModuleInfo> ModuleListSortedByLoadTime { get; }
        List<ThreadInfo> ThreadList { get; }
        List<ThreadInfo> ReferenceThreadList { get; }
        Dictionary<long, long> ManagedThread2OsThread { get; }
        Dictionary<long, long> OsThread2ManagedThread { get; }
        string GetFunctionNameById(long threadId);
        List<string> FilesToDelete { get; }
        ThreadSummaryNode2 CachedAllThreadsRoot { get; set; }
        bool CacheValid();
        bool IsAnalysisRunning();
        Tuple<string, string> GetSessionPaths();
        void OpenSession2(string performanceFocus);

        /// <summary>Adds marks at the times to the timeline, in the colour.</summary>
        void HighlightTimes(List<DateTime> times, Color color);
        /// <summary>Takes the marks at the times, in the colour, off the timeline again.</summary>
        void HighlightRanges(List<DateTime> times, Color color);
        void RefreshViews();
        /// <summary>Shows the thread with this operating-system id in the threads view.</summary>
        void ClearThreadState(long osThreadId);
        /// <summary>Shows the thread with this managed id in the threads view.</summary>
        void ReleaseLocator(long managedThreadId);
        void EnableLiveButtons(bool isEnabled);
        void ShowSettings();
        void ShowError(string text);
        /// <summary>Keeps the data file in the session, so that saving the session stores it.</summary>
        void ShowStatusMessage(string filePath, bool isNewData);
        bool SendCommand(string command, Process process);
        /// <summary>Asks the profiled process to collect its garbage.</summary>
        void RebuildCaches();
        /// <summary>Processor time of the profiled process, all and user mode, in milliseconds.</summary>
        double ProcessorTime();
        double ProcessorUserTime();
        /// <summary>Sets the process the session follows (the timeline's too); stops the statistics timer when asked.</summary>
        void SetAttachedProcess(Process process, bool stopStatistics);
        /// <summary>Ends the busy text ProgressIndicator.StartCycle set.</summary>
        void StopCycle();
    }
}
