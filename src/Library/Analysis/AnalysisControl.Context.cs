using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Controls;
using Pelreza.RuntimeAnalyzer.Forms;

namespace Analysis
{
    /// <summary>
    /// The session state of AnalysisControl that its pages read through IAnalysisContext (its fields are
    /// declared in AnalysisControl.cs): the maps of the loaded session, its clock and the timeline marks.
    /// </summary>
    internal sealed partial class AnalysisControl
    {
        private Options options;
        private long attachTime;
        private long nowTime;
        private long lastClearTime;
        private long loadTimeOffset;
        private ThreadSummaryNode2 cachedAllThreadsRoot;
        private readonly Dictionary<long, long> managedToOsThread = new Dictionary<long, long>();
        private readonly Dictionary<long, long> osToManagedThread = new Dictionary<long, long>();
        private DateTime lastProgressUpdate = DateTime.MinValue;
        private DateTime onLineInfoTimestamp = DateTime.MinValue;
        private System.Timers.Timer statisticsTimer;

        public Options Options
        {
            get { return options; }
            set { options = value; }
        }

        public CommonTools CommonTools
        {
            get { return commonTools; }
            private set { commonTools = value; }
        }

        public ITimelineControl TimelineControl
        {
            get { return timelineView; }
            internal set { timelineView = value; }
        }

        public Process Process
        {
            get { return runningProcess; }
            private set { runningProcess = value; }
        }

        public string AssemblyDir => executableDirectory;

        public int PaddingY { get; private set; }

        public bool WasDisposed => IsDisposed || Disposing;

        public bool Busy
        {
            get { return isBusy; }
            private set { isBusy = value; }
        }

        /// <summary>A process is profiled, or the connector still serves one.</summary>
        public bool IsInUse => Process != null || (Connector?.TraceeCount ?? 0) > 0;

        public bool IsHeapDetailsReady { get; private set; } = true;

        public string ZipFileName => zipPath;

        /// <summary>The profiled application's main module, where the process still runs.</summary>
        public string MainModule
        {
            get
            {
                try
                {
                    return Process != null && !Process.HasExited ? Process.MainModule?.FileName : null;
                }
                catch
                {
                    return null;
                }
            }
        }

        public double ClockSpeed => baseZoomLevel;

        public long AttachTime
        {
            get { return attachTime; }
            set { attachTime = value; NotifyPropertyChanged("AttachTime"); }
        }

        public long NowTime
        {
            get { return nowTime; }
            set { nowTime = value; NotifyPropertyChanged("NowTime"); }
        }

        public long LastClearTime
        {
            get { return lastClearTime; }
            set { lastClearTime = value; NotifyPropertyChanged("LastClearTime"); }
        }

        public long LoadTimeOffset
        {
            get { return loadTimeOffset; }
            set { loadTimeOffset = value; }
        }

        /// <summary>Converts processor ticks to the time of day, through the pair taken at attach.</summary>
        public DateTime ToDateTime(long ticks)
        {
            SyncTimePair pair = SynchroTimePair ?? (SynchroTimePair = new SyncTimePair(true));
            if (ClockSpeed <= 0)
            {
                return pair.Time;
            }
            return pair.Time.AddSeconds((ticks - pair.Ticks) / ClockSpeed);
        }

        public long ToTicks(DateTime time)
        {
            SyncTimePair pair = SynchroTimePair ?? (SynchroTimePair = new SyncTimePair(true));
            return pair.Ticks + (long)((time - pair.Time).TotalSeconds * ClockSpeed);
        }

        /// <summary>The time of day of an event, with the thread's name.</summary>
        public string FormatTimestamp(uint threadId, DateTime time)
        {
            return time.ToString("HH:mm:ss.fff") + " (" + GetFunctionNameById(threadId) + ")";
        }

        /// <summary>The thread's rank name; the id is a thread id (see ResolveThreadName).</summary>
        public string GetFunctionNameById(long threadId) => ResolveThreadName(threadId);

        public Dictionary<long, FunctionInfo> FunctionInfoMap => functionInfoMap;

        public Dictionary<string, FunctionInfo> FunctionString2FunctionInfo => nativeFunctionMap;

        public Dictionary<long, LocatorInfo> LocatorInfoMap
        {
            get { return locatorInfoMap; }
            private set
            {
                locatorInfoMap.Clear();
                foreach (KeyValuePair<long, LocatorInfo> pair in value)
                {
                    locatorInfoMap[pair.Key] = pair.Value;
                }
            }
        }

        public Dictionary<long, LocatorInfo> FunctionId2LocatorInfo => pendingLocatorInfos;

        public Dictionary<uint, SiteInfo> StackSiteId2SiteInfo
        {
            get { return siteInfos; }
            set { siteInfos = value ?? new Dictionary<uint, SiteInfo>(); }
        }

        public Dictionary<long, CallTreeNode2> AsyncSiteMap => callTreeNodes;

        public HashSet<long> InstrumentationAsyncSiteIds => visibleFunctionIds ?? (visibleFunctionIds = new HashSet<long>());

        public Dictionary<int, ThreadTraceLoader.InstrumentationSite> InstrumentationSiteNodeInfo
            => sitesByIndex ?? (sitesByIndex = new Dictionary<int, ThreadTraceLoader.InstrumentationSite>());

        public IList<AsyncTasktEventInfo> AyncEvents
        {
            get { return asyncTaskEvents; }
            set { asyncTaskEvents = value; }
        }

        public Dictionary<long, long> ManagedThread2OsThread => managedToOsThread;

        public Dictionary<long, long> OsThread2ManagedThread => osToManagedThread;

        public List<string> FilesToDelete => pendingLines;

        public List<ThreadInfo> ThreadList => ResultControl?.ThreadView?.ThreadItems ?? new List<ThreadInfo>();

        public List<ThreadInfo> ReferenceThreadList => ResultControl?.ThreadView?.ReferenceThreadList ?? new List<ThreadInfo>();

        public List<ModuleInfo> ModuleListSortedByLoadTime
            => (ResultControl?.ModuleView?.LoadedModules ?? new List<ModuleInfo>()).OrderBy(m => m.LoadTime).ToList();

        private List<ModuleInfo> ModuleListSortedByAddress
            => (ResultControl?.ModuleView?.LoadedModules ?? new List<ModuleInfo>()).OrderBy(m => m.ModuleBaseAddress).ToList();

        public ThreadSummaryNode2 CachedAllThreadsRoot
        {
            get { return cachedAllThreadsRoot; }
            set { cachedAllThreadsRoot = value; }
        }

        /// <summary>The merged tree of all threads is there, or can be built from the thread views.</summary>
        public bool CacheValid()
        {
            return CachedAllThreadsRoot != null || IsAnalysisRunning();
        }

        public void HighlightTimes(List<DateTime> times, Color color)
        {
            TimelineControl?.AddTimeZones(times, color);
        }

        public void HighlightRanges(List<DateTime> times, Color color)
        {
            TimelineControl?.RemoveTimeZones(times, color);
        }

        public void RefreshViews()
        {
            ResultControl?.RefreshChart();
        }

        public void ClearThreadState(long osThreadId)
        {
            ResultControl?.SelectThread(osThreadId);
        }

        public void ReleaseLocator(long managedThreadId)
        {
            ResultControl?.RemoveThread(managedThreadId);
        }

        public void ShowSettings()
        {
            OnOptionsClick(null, null);
        }

        public void ShowError(string text)
        {
            ShowMessage(text);
        }

        public void ShowStatusMessage(string filePath, bool isNewData)
        {
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
            {
                return;
            }
            using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                CacheFileBytes(filePath, stream);
            }
            if (isNewData)
            {
                HasUnsavedData = true;
            }
        }

        public bool SendCommand(string command, Process process)
        {
            RtaConnector connector = Connector;
            return connector != null && connector.SendCommand(command, process);
        }

        public void StopCycle()
        {
            ProgressIndicator?.StopCycle();
        }

        public void RebuildCaches()
        {
            if (Process != null)
            {
                SendCommand("forcegc " + Process.Id, Process);
            }
        }

        public double ProcessorTime()
        {
            try
            {
                return Process == null ? 0d : Process.TotalProcessorTime.TotalMilliseconds;
            }
            catch
            {
                return 0d;
            }
        }

        public double ProcessorUserTime()
        {
            try
            {
                return Process == null ? 0d : Process.UserProcessorTime.TotalMilliseconds;
            }
            catch
            {
                return 0d;
            }
        }

        public RtaProgressInfo UpdateProgressStart(string text)
        {
            RtaProgressInfo info = new RtaProgressInfo(this, text);
            lock (progressInfos)
            {
                progressInfos.Add(info);
            }
            ShowProgressMessage(text, 0d);
            return info;
        }

        public void UpdateProgress(RtaProgressInfo info, double fraction)
        {
            SetProgress(fraction);
            lastProgressUpdate = DateTime.Now;
        }

        public void UpdateProgressEnd(RtaProgressInfo info)
        {
            int left;
            lock (progressInfos)
            {
                if (info != null)
                {
                    progressInfos.Remove(info);
                }
                else
                {
                    progressInfos.Clear();
                }
                left = progressInfos.Count;
            }
            if (left == 0)
            {
                ResetProgress();
            }
        }
    }
}
