/*
 * Shows one row per live thread of a profiled process, read from an exported tab-separated thread
 * file, in a virtual tree with a column per thread attribute. `ITimelineView.SetSiteFilter`
 * derives the file path and calls `LoadExported`. That goes through `LoadThreads` and
 * `InitThread`, which parse each line into a `ThreadInfo` and resolve its stack frames against the
 * shared function and locator maps on `host`. `ITimelineView.ClearFilters` then calls
 * `UpdateThreadTree`, which merges the loaded list into the displayed rows, sorts it and assigns
 * it as the tree's data source. The tree asks `virtualTreeThreads_GetChildren` for the rows that
 * pass the active-thread test and the filter text, and asks `virtualTreeThreads_GetCellData` for
 * each cell's text. Typing in the filter box is debounced by a short timer before rows are
 * refreshed or highlighted.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using Infralution.Controls.VirtualTree;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Controls;
using Pelreza.RuntimeAnalyzer.Forms;
using Pelreza.SpeedTrace.TraceAnalyzer;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.Common;

namespace Analysis
{
    internal sealed partial class ActiveThreadsPage : TreeResultControl, IThreadListView, ITimelineView, IDisposable
    {
        /// <summary>
        /// Replaced on every keystroke in the filter box, so at most one pending tick exists; see
        /// `toolStripTextBoxActiveThreadsInstantFilter_TextChanged`.
        /// </summary>
        private System.Windows.Forms.Timer instantFilterTimer;
        private ToolStripContainer toolStripContainerThreads;
        private ToolStrip toolStrip3;
        private ToolStripLabel toolStripLabel10;
        private ToolStripTextBox toolStripTextBoxActiveThreadsInstantFilter;
        private ToolStripButton toolStripButtonActiveThreadsInstantFilter;
        private ToolStripLabel toolStripLabel3;
        private ToolStripComboBox toolStripComboBoxThreadRefreshRate;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton toolStripButtonShowResolvedOnly;
        private Column columnThread;
        private Column columnThreadNodeCount;
        private Column columnThreadCalls;
        private Column columnThreadId;
        private Column columnThreadCPUTime;
        private Column columnThreadStartTime;
        private Column columnThreadEndTime;
        private Column columnThreadStack;
        private Column columnThreadStackSize;
        private Column columnThreadStackMaxSize;
        private Column columnThreadStackBaseAddress;
        private Column columnThreadLockCount;
        private Column columnThreadOwnedCriticalSections;
        private Column columnThreadAffinityMask;
        private Column columnThreadCurrentLocale;
        private Column columnThreadPriority;
        private Column columnThreadExitStatus;
        private Column columnThreadIsImpersonating;
        private Column columnThreadLastErrorValue;
        private Column columnThreadLastStatusValue;
        private Column columnThreadExceptionCode;
        private VirtualTreeEx virtualTreeThreads;
        /// <summary>
        /// Resource manager keyed to `AnalysisControl`, not to this page; `CreateThreadTree` reads
        /// the CPU Time column image from it.
        /// </summary>
        private ComponentResourceManager ImageResources = new ComponentResourceManager(typeof(AnalysisControl));

        /// <summary>
        /// The order matters. `InitializeComponent` builds the tool strip that the tree is later
        /// docked under. `EnsureThreadTree` then creates, configures and attaches the tree. Only
        /// after that can the highlight and event settings below reach `virtualTreeThreads`.
        /// </summary>
        internal ActiveThreadsPage(IAnalysisContext context = null) : base(context)
        {
            // Builds the tool strip only; the tree and its columns come from `CreateThreadTree`,
            // called through `EnsureThreadTree`.
            InitializeComponent();
            EnsureThreadTree();
            // Applies zoom factor 1 to the inner tree; when `host` or its `CommonTools` is null
            // the null-conditional calls in `SetZoom` make this a no-op.
            SetZoom(1d);
            virtualTreeThreads.HighlightColumns.Clear();
            // Only the Call Stack column gets the filter text highlighted, matching
            // `FilterThreadsWithFilterString`, which matches only against the stack text.
            virtualTreeThreads.HighlightColumns.Add(columnThreadStack.Name);
            virtualTreeThreads.HighlightText = toolStripTextBoxActiveThreadsInstantFilter.Text;
            virtualTreeThreads.SelectionChanged += virtualTreeThreads_SelectionChanged;
            // These two columns are not set inactive in `CreateThreadTree`, so they start hidden
            // only because of these lines.
            columnThreadNodeCount.Active = false;
            columnThreadCalls.Active = false;
        }

        /// <summary>
        /// Hides the start-time and CPU-time columns only; the thread data and the tree's data
        /// source are left as they are.
        /// </summary>
        public void ClearThreads()
        {
            columnThreadStartTime.Active = false;
            columnThreadCPUTime.Active = false;
        }

        private void virtualTreeThreads_SelectionChanged(object sender, EventArgs e)
        {
            ShowSelectedThreadStack();
        }

        /// <summary>
        /// Sends the selected thread's stack to the job dispatcher for the stack and source view;
        /// nothing happens when the selection is empty or not a `ThreadInfo`.
        /// </summary>
        private void ShowSelectedThreadStack()
        {
            ThreadInfo threadInformation = virtualTreeThreads.SelectedItem as ThreadInfo;
            if (threadInformation == null)
            {
                return;
            }
            host.JobDispatcher.ShowStackAndSource(threadInformation, string.Empty, host.Options, "Active Threads - Current Thread Stack", null);
        }

        public override string StatusText
        {
            // This value doubles as the file extension that `ITimelineView.SetSiteFilter` puts on
            // the incoming path before loading, so changing it changes which file is read.
            get { return ".drtt"; }
        }

        /// <summary>
        /// Same list that `LoadExported` replaces and `UpdateThreadTree` merges into the tree;
        /// setting it does not refresh the display until `UpdateThreadTree` runs.
        /// </summary>
        public List<ThreadInfo> ThreadItems
        {
            get { return currentThreadList; }
            set { currentThreadList = value; }
        }

        public List<ThreadInfo> ReferenceThreadList
        {
            get { return referenceThreadList; }
            set { referenceThreadList = value; }
        }

        public override List<VirtualTreeEx> InnerTreeControls
        {
            // A new list is built on each call; after `Dispose` it holds a null entry, which
            // `SetZoom` filters out.
            get { return new List<VirtualTreeEx> { virtualTreeThreads }; }
        }

        public override void SetZoom(double zoom)
        {
            List<VirtualTreeEx> trees = InnerTreeControls.Where(tree => tree != null).ToList();
            host?.CommonTools?.SetZoom(trees, zoom);
        }

        /// <summary>
        /// Copies the top frame (`Stack[0]`) of the selected thread as a method name without
        /// arguments; the `tree` argument is not consulted, and nothing is copied when there is no
        /// selection or the stack is empty.
        /// </summary>
        protected override void CopyFunctionName(VirtualTreeEx tree)
        {
            IStackInfo stackInfo = GetSelectedStack();
            if (stackInfo == null)
                return;
            FunctionInfo function = stackInfo.Stack.FirstOrDefault();
            if (function == null)
                return;
            Clipboard.SetText(function.MethodNameWithoutArgs);
        }

        protected override void CopyMultipleRows(VirtualTreeEx tree, List<Column> columns, GetCellDataHandler cellDataHandler)
        {
            CommonTools.ExportCompleteInfoToAscii<ThreadInfo>(tree, columns, cellDataHandler);
        }

        protected override void CopySingleRow(VirtualTreeEx tree, List<Column> columns, GetCellDataHandler cellDataHandler)
        {
            CommonTools.CopySingleRow<ThreadInfo>(tree.SelectedRow, columns, cellDataHandler);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        /// <summary>
        /// Idempotent: once the tree exists this returns at once, so repeated calls from the
        /// constructor and `ITimelineView.ClearFilters` do not create a second tree.
        /// </summary>
        private void EnsureThreadTree()
        {
            if (virtualTreeThreads != null)
                return;
            CreateThreadTree();
            // Makes CPU Time the initial sort column; its designer direction is descending, so the
            // busiest threads come first after the first `UpdateThreadTree`.
            virtualTreeThreads.SortColumn = columnThreadCPUTime;
            AttachThreadTree();
        }

        void ITimelineView.SetSiteFilter(string path, int[] count)
        {
            // Replaces any extension of `path` with `StatusText`, for example "run.xyz" becomes
            // "run" plus that extension. `count[0]` is decremented by `LoadExported` once loading
            // ends, whether or not it succeeded.
            path = Path.ChangeExtension(path, StatusText);
            LoadExported(path, count);
        }

        /// <summary>
        /// Rebuilds the tree if `Dispose` cleared it, then merges `currentThreadList` into the
        /// display through `UpdateThreadTree`.
        /// </summary>
        void ITimelineView.ClearFilters()
        {
            if (virtualTreeThreads == null)
                EnsureThreadTree();
            UpdateThreadTree();
        }

        /// <summary>
        /// Only resets the host's attach and last-clear times to 0, so the next `#times` line read
        /// by `LoadThreads` sets them again.
        /// </summary>
        void ITimelineView.ExportData()
        {
            if (host != null)
            {
                host.LastClearTime = 0L;
                host.AttachTime = 0L;
            }
        }

        /// <summary>
        /// Clears the selection and the data source, leaving an empty tree.
        /// </summary>
        void ITimelineView.RefreshChart()
        {
            RemoveAllData();
        }

        #region IStackInfo
        internal IStackInfo GetSelectedStack()
        {
            // Returns null when nothing is selected or the selected item does not implement
            // `IStackInfo`.
            return virtualTreeThreads.SelectedItem as IStackInfo;
        }
        #endregion

        #region Sort
        private List<ThreadInfo> referenceThreadList = new List<ThreadInfo>();
        private List<ThreadInfo> currentThreadList = new GenericEnumerator<ThreadInfo>();

        private List<ThreadInfo> SortThreads(List<ThreadInfo> list)
        {
            // `retval` flips every comparison: +1 keeps ascending order and -1 reverses it. For
            // example, with CPU times 500 and 200, Math.Sign(300) is 1, so ascending puts the 200
            // thread first and descending puts the 500 thread first.
            int retval = (virtualTreeThreads.SortColumn.SortDirection == ListSortDirection.Ascending) ? 1 : -1;
            // The case labels must equal the column `Name` values set in `CreateThreadTree`; a
            // column whose name matches no case leaves the list in its current order.
            switch (virtualTreeThreads.SortColumn.Name)
            {
                case "columnThreadCalls":
                    list.Sort(delegate(ThreadInfo t1, ThreadInfo t2)
                    {
                        // Ties on the sort key fall back to thread id in the same direction, so
                        // rows with equal values keep a stable visible order across refreshes.
                        if (t1.ThreadCalls == t2.ThreadCalls)
                            return Math.Sign(t1.ThreadId - t2.ThreadId) * retval;
                        return Math.Sign(t1.ThreadCalls - t2.ThreadCalls) * retval;
                    });
                    break;
                case "columnThreadNodeCount":
                    list.Sort(delegate(ThreadInfo t1, ThreadInfo t2)
                    {
                        if (t1.NodeCount == t2.NodeCount)
                            return Math.Sign(t1.ThreadId - t2.ThreadId) * retval;
                        return Math.Sign(t1.NodeCount - t2.NodeCount) * retval;
                    });
                    break;
                case "columnThread":
                    list.Sort(delegate(ThreadInfo t1, ThreadInfo t2)
                    {
                        if (t1.Rank == t2.Rank)
                            return Math.Sign(t1.ThreadId - t2.ThreadId) * retval;
                        return Math.Sign(t1.Rank - t2.Rank) * retval;
                    });
                    break;
                case "columnThreadId":
                    list.Sort(delegate(ThreadInfo t1, ThreadInfo t2)
                    {
                        return Math.Sign(t1.ThreadId - t2.ThreadId) * retval;
                    });
                    break;
                case "columnThreadStartTime":
                    list.Sort(delegate(ThreadInfo t1, ThreadInfo t2)
                    {
                        return Math.Sign(t1.RelativeStartTime - t2.RelativeStartTime) * retval;
                    });
                    break;
                case "columnThreadEndTime":
                    list.Sort(delegate(ThreadInfo t1, ThreadInfo t2)
                    {
                        // Equal stop times, which include all still-running threads with stop time
                        // 0, are ordered by start time in the chosen direction.
                        int result = Math.Sign(t1.RelativeStopTime - t2.RelativeStopTime);
                        if (result == 0)
                            return Math.Sign(t1.RelativeStartTime - t2.RelativeStartTime) * retval;
                        else
                            return result * retval;
                    });
                    break;
                case "columnThreadCPUTime":
                    list.Sort(delegate(ThreadInfo t1, ThreadInfo t2)
                    {
                        return Math.Sign(t1.CpuTime - t2.CpuTime) * retval;
                    });
                    break;
                case "columnThreadStack":
                    list.Sort(delegate(ThreadInfo t1, ThreadInfo t2)
                    {
                        // Threads are compared by the fully qualified name of their top frame. A
                        // missing thread, a null or empty stack, or a null name counts as an empty
                        // string, so such rows sort before named stacks in ascending order.
                        string name1 = string.Empty;
                        string name2 = string.Empty;
                        if (t1 != null)
                        {
                            if ((t1.Stack?.Count ?? 0) > 0)
                                name1 = t1.Stack[0].FullQualifiedMethodName ?? string.Empty;
                        }
                        if (t2 != null)
                        {
                            if ((t2.Stack?.Count ?? 0) > 0)
                                name2 = t2.Stack[0].FullQualifiedMethodName ?? string.Empty;
                        }
                        int result = string.Compare(name1, name2);
                        // On equal names the start-time tie-break is not multiplied by `retval`,
                        // so tied rows stay in ascending start order in both directions.
                        if (result == 0) return Math.Sign(t1.RelativeStartTime - t2.RelativeStartTime);
                        return result * retval;
                    });
                    break;
                case "columnThreadCurrentLocale":
                    list.Sort(delegate(ThreadInfo t1, ThreadInfo t2)
                    {
                        return Math.Sign(t1.CurrentLocale - t2.CurrentLocale) * retval;
                    });
                    break;
                case "columnThreadAffinityMask":
                    list.Sort(delegate(ThreadInfo t1, ThreadInfo t2)
                    {
                        return Math.Sign(t1.AffinityMask - t2.AffinityMask) * retval;
                    });
                    break;
                case "columnThreadExceptionCode":
                    list.Sort(delegate(ThreadInfo t1, ThreadInfo t2)
                    {
                        return Math.Sign(t1.ExceptionCode - t2.ExceptionCode) * retval;
                    });
                    break;
                case "columnThreadExitStatus":
                    list.Sort(delegate(ThreadInfo t1, ThreadInfo t2)
                    {
                        return Math.Sign(t1.ExitStatus - t2.ExitStatus) * retval;
                    });
                    break;
                case "columnThreadIsImpersonating":
                    list.Sort(delegate(ThreadInfo t1, ThreadInfo t2)
                    {
                        return Math.Sign(t1.IsImpersonating - t2.IsImpersonating) * retval;
                    });
                    break;
                case "columnThreadLastErrorValue":
                    list.Sort(delegate(ThreadInfo t1, ThreadInfo t2)
                    {
                        return Math.Sign(t1.LastErrorValue - t2.LastErrorValue) * retval;
                    });
                    break;
                case "columnThreadLockCount":
                    list.Sort(delegate(ThreadInfo t1, ThreadInfo t2)
                    {
                        return Math.Sign(t1.LockCount - t2.LockCount) * retval;
                    });
                    break;
                case "columnThreadOwnedCriticalSections":
                    list.Sort(delegate(ThreadInfo t1, ThreadInfo t2)
                    {
                        return Math.Sign(t1.CountOfOwnedCriticalSections - t2.CountOfOwnedCriticalSections) * retval;
                    });
                    break;
                case "columnThreadPriority":
                    list.Sort(delegate(ThreadInfo t1, ThreadInfo t2)
                    {
                        return Math.Sign(t1.Priority - t2.Priority) * retval;
                    });
                    break;
                case "columnThreadStackSize":
                    list.Sort(delegate(ThreadInfo t1, ThreadInfo t2)
                    {
                        return Math.Sign(t1.StackSize - t2.StackSize) * retval;
                    });
                    break;
                case "columnThreadLastStatusValue":
                    list.Sort(delegate(ThreadInfo t1, ThreadInfo t2)
                    {
                        return Math.Sign(t1.LastStatusValue - t2.LastStatusValue) * retval;
                    });
                    break;
                case "columnThreadStackMaxSize":
                    list.Sort(delegate(ThreadInfo t1, ThreadInfo t2)
                    {
                        return Math.Sign(t1.StackMaxSize - t2.StackMaxSize) * retval;
                    });
                    break;
                case "columnThreadStackBaseAddress":
                    list.Sort(delegate(ThreadInfo t1, ThreadInfo t2)
                    {
                        // Compared with explicit branches rather than a subtraction: the result is
                        // `retval` when t1's base is larger, -`retval` when smaller and 0 when
                        // equal.
                        if (t1.StackBase >= t2.StackBase)
                        {
                            if (t1.StackBase != t2.StackBase)
                                return retval;
                            return 0;
                        }
                        else
                            return -retval;
                    });
                    break;
            }
            // The list is sorted in place and the same instance is returned.
            return list;
        }
        #endregion

        /// <summary>
        /// The tree calls this for every visible cell, and the cell text is built from the row's
        /// `ThreadInfo` on each call. Any exception is swallowed, which leaves the cell with
        /// whatever had been set before the failure.
        /// </summary>
        private void virtualTreeThreads_GetCellData(object sender, GetCellDataEventArgs e)
        {
            try
            {
                e.CellData.OddStyle.CompatibleTextRendering = false;
                e.CellData.EvenStyle.CompatibleTextRendering = false;
                ThreadInfo threadInformation = e.Row.Item as ThreadInfo;
                if (threadInformation == null)
                {
                    return;
                }
                switch (e.Column.Name)
                {
                    case "columnThreadCalls":
                        e.CellData.Value = threadInformation.ThreadCalls.ToString("N0");
                        break;
                    case "columnThreadNodeCount":
                        e.CellData.Value = threadInformation.NodeCount.ToString("N0");
                        break;
                    case "columnThreadId":
                        // Shown as lowercase hexadecimal with the name appended when present; for
                        // example, id 4660 named "Worker" shows as "1234 - Worker".
                        e.CellData.Value = threadInformation.ThreadId.ToString("x");
                        if (!string.IsNullOrEmpty(threadInformation.ThreadName))
                            e.CellData.Value = e.CellData.Value?.ToString() + " - " + threadInformation.ThreadName;
                        break;
                    case "columnThread":
                        e.CellData.Value = host.GetFunctionNameById(threadInformation.ThreadId);
                        break;
                    case "columnThreadStartTime":
                        // The raw value is turned into milliseconds by dividing by
                        // `host.ClockSpeed` and multiplying by 1000. For example, 2,500,000 with a
                        // clock speed of 1,000,000 becomes 2500 and is displayed with two
                        // decimals.
                        double relativeStart = threadInformation.RelativeStartTime / (double)host.ClockSpeed * 1000.0;
                        e.CellData.Format = "{0:N2}";
                        e.CellData.Value = relativeStart;
                        break;
                    case "columnThreadEndTime":
                        // A negative result leaves the cell empty; a still-running thread has a
                        // stop time of 0 and so shows 0.00.
                        double relativeEnd = threadInformation.RelativeStopTime / (double)host.ClockSpeed * 1000.0;
                        if (relativeEnd >= 0)
                        {
                            e.CellData.Format = "{0:N2}";
                            e.CellData.Value = relativeEnd;
                            break;
                        }
                        else
                            break;
                    case "columnThreadCPUTime":
                        double cpuTime = (double)threadInformation.CpuTime / (double)host.ClockSpeed * 1000.0;
                        if (cpuTime >= 0)
                        {
                            e.CellData.Format = "{0:N2}";
                            e.CellData.Value = cpuTime;
                            break;
                        }
                        else
                            break;
                    case "columnThreadStack":
                        bool resolved = true;
                        // The same call and arguments are used by `GetStackAsString`, so the
                        // filter matches exactly the text this column shows.
                        string callStack = host.CommonTools.ThreadStackToString(threadInformation.Stack, threadInformation.IPStack, ref resolved, 0, false, 40, null);
                        if (string.IsNullOrEmpty(callStack))
                            break;
                        // The top frame is passed on so the shared tools can adjust the cell for
                        // that function; the full stack text goes into the tooltip.
                        e.CellData.Value = Pelreza.RuntimeAnalyzer.Controls.CommonTools.SupportVisualAssemblyMarker(callStack);
                        if (threadInformation.Stack.Count > 0)
                            host.CommonTools.SelectPelrezaCellIfNeccessary(e, threadInformation.Stack[0]);
                        e.CellData.ToolTip = callStack;
                        break;
                    case "columnThreadCurrentLocale":
                        e.CellData.Value = threadInformation.CurrentLocale.ToString();
                        break;
                    case "columnThreadAffinityMask":
                        // Uppercase hexadecimal with a "0x" prefix; a mask of 15 shows as "0xF".
                        e.CellData.Value = "0x" + threadInformation.AffinityMask.ToString("X");
                        break;
                    case "columnThreadExceptionCode":
                        e.CellData.Value = "0x" + threadInformation.ExceptionCode.ToString("X");
                        break;
                    case "columnThreadExitStatus":
                        e.CellData.Value = threadInformation.ExitStatus.ToString();
                        break;
                    case "columnThreadIsImpersonating":
                        e.CellData.Value = threadInformation.IsImpersonating.ToString();
                        break;
                    case "columnThreadLastErrorValue":
                        // Zero leaves the cell empty. Any other code is shown as the system
                        // message for it followed by the number in parentheses, for example the
                        // message for 5 followed by "(5)".
                        int lastErrorValue = (int)threadInformation.LastErrorValue;
                        if (lastErrorValue != 0)
                        {
                            string lastErrorString = new Win32Exception(lastErrorValue).Message +
                                string.Format("({0})", lastErrorValue);
                            e.CellData.ToolTip = lastErrorString ?? "";
                            e.CellData.Value = lastErrorString;
                        }
                        break;
                    case "columnThreadLockCount":
                        e.CellData.Value = threadInformation.LockCount.ToString("N0");
                        break;
                    case "columnThreadOwnedCriticalSections":
                        e.CellData.Value = threadInformation.CountOfOwnedCriticalSections.ToString();
                        break;
                    case "columnThreadPriority":
                        e.CellData.Value = threadInformation.Priority.ToString();
                        break;
                    case "columnThreadStackSize":
                        e.CellData.Value = threadInformation.StackSize.ToString("N0");
                        break;
                    case "columnThreadStackMaxSize":
                        e.CellData.Value = threadInformation.StackMaxSize.ToString("N0");
                        break;
                    case "columnThreadStackBaseAddress":
                        // Displays `StackDeallocationBase`, while `SortThreads` orders this column
                        // by `StackBase`.
                        e.CellData.Value = Pelreza.RuntimeAnalyzer.Controls.CommonTools.PtrToStr(threadInformation.StackDeallocationBase);
                        break;
                    case "columnThreadLastStatusValue":
                        // The stored value is passed to `Utility.NtStatusToString` as an unsigned
                        // status code.
                        uint lastStatusValue = (uint)threadInformation.LastStatusValue;
                        e.CellData.Value = Utility.NtStatusToString(lastStatusValue);
                        break;
                }
            }
            catch { }
        }

        /// <summary>
        /// Sorts the current data source in place, then assigns it back so the tree rebuilds its
        /// rows in the new order. A null or non-list data source, for example before any data has
        /// been loaded, does nothing.
        /// </summary>
        private void virtualTreeThreads_SortColumnChanged(object sender, EventArgs e)
        {
            try
            {
                List<ThreadInfo> threadInformationArray = virtualTreeThreads.DataSource as List<ThreadInfo>;

                if (threadInformationArray == null)
                    return;

                SortThreads(threadInformationArray);
                virtualTreeThreads.DataSource = threadInformationArray;
            }
            catch { }
        }

        #region ThreadData

        /// <summary>
        /// A missing file yields an empty list instead of an exception, and `LoadExported` then
        /// keeps the previously loaded threads.
        /// </summary>
        private List<ThreadInfo> LoadThreadsBackground(string schedulingEventTrace)
        {
            if (!File.Exists(schedulingEventTrace)) return new List<ThreadInfo>();

            return LoadThreads(schedulingEventTrace);
        }

        /// <summary>
        /// Reads the whole file at once and splits it on '\n'. Each line becomes at most one
        /// `ThreadInfo`, and bad lines are dropped silently by the nested catch blocks. The
        /// `#times` line also updates the host's attach, now and last-clear times as a side effect.
        /// </summary>
        private List<ThreadInfo> LoadThreads(string threadIp)
        {
            var result = new List<ThreadInfo>();
            var uniqueMap = new Dictionary<string, bool>();

            // Whole-file read through the shared tools' retry helper; the trailing '\r' of CRLF
            // lines is removed per line below.
            string[] tokenArray = host.CommonTools.GetTextFileContentWithRetry(threadIp, 0, 0).Split('\n');
            foreach (var line in tokenArray)
            {
                if (!string.IsNullOrEmpty(line))
                {
                    try
                    {
                        string[] words;
                        // The `#times` fields are hexadecimal: attach time, now time, and an
                        // optional last-clear time. When the last-clear time is missing or 0, it
                        // falls back to the attach time; without a fourth field this happens only
                        // if the host's value is still 0. The line is not skipped after this block
                        // and still reaches the field split below.
                        if (line.StartsWith("#times"))
                        {
                            string[] timesTokenArray = line.Split('\t');
                            if(timesTokenArray.Length < 3) continue;
                            host.AttachTime = Pelreza.RuntimeAnalyzer.Controls.CommonTools.HexstringToInt64(timesTokenArray[1]);
                            host.NowTime = Pelreza.RuntimeAnalyzer.Controls.CommonTools.HexstringToInt64(timesTokenArray[2]);
                            if(timesTokenArray.Length >= 4)
                            {
                                host.LastClearTime = Pelreza.RuntimeAnalyzer.Controls.CommonTools.HexstringToInt64(timesTokenArray[3]);
                                if (host.LastClearTime == 0)
                                    host.LastClearTime = host.AttachTime;
                            }
                            else if (host.LastClearTime == 0)
                                host.LastClearTime = host.AttachTime;
                        }
                        // Strips a trailing carriage return and NUL, and leading U+FFF5
                        // characters, before splitting on tabs. Lines with fewer than 5 fields
                        // cannot hold an id, name, start, stop and CPU time, and are skipped.
                        words = line.TrimEnd('\r').TrimEnd('\0').TrimStart('\uFFF5').Split('\t');
                        if(words.Length < 5) continue;
                        try
                        {
                            var tInfo = InitThread(words);
                            if (tInfo == null) continue;
                            var tName = tInfo.ThreadId.ToString();
                            // Keyed by the thread id's decimal text: the first entry for an id
                            // wins and later lines with the same id are ignored.
                            if (uniqueMap.ContainsKey(tName)) continue;
                            uniqueMap[tName] = true;
                            result.Add(tInfo);
                        }
                        catch { }
                    }
                    catch { }
                }
            }
            // Ranks are assigned only when some thread has rank 0. Threads are numbered 1..n by
            // start time, for example starts 50, 10, 30 get ranks 3, 1, 2. The sorted copy holds
            // the same objects, so the returned `result` stays in file order but carries these
            // ranks.
            var threadList = result.OrderBy(t => t.RelativeStartTime).ToList();
            if (threadList.Min(t => t.Rank) == 0)
            {
                for (int i = 0; i < threadList.Count; i++)
                    threadList[i].Rank = i + 1;
            }
            return result;
        }

        /// <summary>
        /// Handles two line layouts. Lines whose first field starts with '~' carry a block of
        /// hexadecimal header fields first, at indexes 1 to 22 plus version-dependent extras. Other
        /// lines begin directly with the thread id. Both end in the same tail: id, name, start
        /// time, stop time, CPU time, frame count, then address/offset pairs. The method returns
        /// null only for a header with bit 15 of `InternalVersion` set.
        /// </summary>
        private ThreadInfo InitThread(string[] words)
        {
            // compatibility with the old format
            string[] threadFields = words;
            ThreadInfo result = new ThreadInfo();

            // check the header signature of the thread entries
            if (words[0][0] == '~')
            {
                // Every header field is hexadecimal, and many are narrowed to int or uint from the
                // parsed 64-bit value. The three stack addresses go through `HexstringToPointer`
                // instead.
                result.InternalVersion = (int)CommonTools.HexstringToInt64(words[1]);
                result.AffinityMask = (int)CommonTools.HexstringToInt64(words[2]);
                result.BasePriority = (int)CommonTools.HexstringToInt64(words[3]);
                result.Priority = (int)CommonTools.HexstringToInt64(words[4]);
                result.ExitStatus = (int)CommonTools.HexstringToInt64(words[5]);
                result.ClonedThread = (int)CommonTools.HexstringToInt64(words[6]);
                result.CountOfOwnedCriticalSections = (int)CommonTools.HexstringToInt64(words[7]);
                result.CsrClientThread = (int)CommonTools.HexstringToInt64(words[8]);
                result.CurrentLocale = (int)CommonTools.HexstringToInt64(words[9]);
                result.CurrentTransactionHandle = (int)CommonTools.HexstringToInt64(words[10]);
                result.DeallocationStack = CommonTools.HexstringToInt64(words[11]);
                result.DisableUserStackWalk = (int)CommonTools.HexstringToInt64(words[12]);
                result.EnvironmentPointer = CommonTools.HexstringToInt64(words[13]);
                result.ExceptionCode = (uint)CommonTools.HexstringToInt64(words[14]);
                result.IsImpersonating = (int)CommonTools.HexstringToInt64(words[15]);
                result.LastErrorValue = (uint)CommonTools.HexstringToInt64(words[16]);
                result.LastStatusValue = (uint)CommonTools.HexstringToInt64(words[17]);
                result.LockCount = (int)CommonTools.HexstringToInt64(words[18]);
                result.SessionAware = (uint)CommonTools.HexstringToInt64(words[19]);
                result.StackBase = CommonTools.HexstringToPointer(words[20]);
                result.StackDeallocationBase = CommonTools.HexstringToPointer(words[21]);
                result.StackLimit = CommonTools.HexstringToPointer(words[22]);

                // Entries with bit 15 set, for example 0x8004, are discarded: `LoadThreads` skips
                // a null result.
                if ((result.InternalVersion & 32768) > 0)
                {
                    return null;
                }
                // The low 12 bits select the header layout; 0x0004 gives version 4.
                int version = result.InternalVersion & 4095;

                int exOffset = 0;
                // `exOffset` counts extra header fields after index 22. It is 2 for version 3, 4
                // for version 4 and above, and 5 when a rank field is also present. For example,
                // with version 4 and a rank, the thread id sits at index 28.
                if (version >= 3)
                {
                    result.StackBase64 = CommonTools.HexstringToPointer(words[23]);
                    result.StackDeallocationBase64 = CommonTools.HexstringToPointer(words[24]);
                    exOffset = 2;
                }

                if (version >= 4)
                {
                    result.ThreadCalls = CommonTools.HexstringToInt64(words[25]);
                    result.NodeCount = CommonTools.HexstringToInt64(words[26]);
                    exOffset = 4;

                    // For version 4 and above, any line with more than 27 fields has field 27 read
                    // as the rank, and the rank is copied into both `ThreadRank` and `Rank`.
                    if (words.Length > 27)
                    {
                        result.ThreadRank = (int)CommonTools.HexstringToInt64(words[27]); 
                        result.Rank = result.ThreadRank;
                        exOffset++;
                    }
                }

                // The rest of the line is rejoined and split again so that threadFields[0] is always the
                // thread id, whatever the header layout. Lines without the '~' signature keep the
                // original words unchanged.
                threadFields = string.Join("\t", words, 23 + exOffset, words.Length - (23 + exOffset)).Split('\t');

            }
            // Too short a tail returns the header-only entry with a default thread id, and
            // `LoadThreads` still adds it.
            if (threadFields.Length < 5)
            {
                return result;
            }
            long threadId = CommonTools.HexstringToInt64(threadFields[0]);
            string threadName = threadFields[1];
            long startTime = CommonTools.HexstringToInt64(threadFields[2]);
            // The first start time read after the offset is 0 becomes the shared
            // `host.LoadTimeOffset`, so all later times are relative to it. For example, with an
            // offset of 1000, a start of 1500 becomes 500, a stop of 1800 becomes 800, and a stop
            // of 0 (still running) stays 0.
            if (host.LoadTimeOffset == 0L)
            {
                host.LoadTimeOffset = startTime;
            }
            // A start time of 0 is kept as 0 rather than made negative.
            if (startTime != 0L)
            {
                startTime -= host.LoadTimeOffset;
            }
            long stopTime = CommonTools.HexstringToInt64(threadFields[3]);
            if (stopTime > 0L)
            {
                stopTime -= host.LoadTimeOffset;
            }
            long cpuTime = CommonTools.HexstringToInt64(threadFields[4]);
            result.ThreadId = threadId;
            result.ThreadName = threadName;
            result.RelativeStartTime = startTime;
            result.RelativeStopTime = stopTime;
            result.CpuTime = cpuTime;
            // Frame parsing needs the frame count at index 5; failures there are swallowed and
            // leave the thread with whatever frames were already added.
            if (threadFields.Length >= 6)
            {
                try
                {
                    InitThreadStack(threadFields, 0, result);
                }
                catch { }
            }
            return result;
        }

        /// <summary>
        /// Frames are read as pairs starting at `words[6]`: a hexadecimal address at `6 + i` and a
        /// file offset at `7 + i`, for `frameCount` pairs. `version` only moves the first pair
        /// read; the single caller passes 0. Resolved functions go into `tInfo.Stack` and locators
        /// into `tInfo.IPStack`, so the two lists are not index-aligned when a frame has a locator
        /// but no named function.
        /// </summary>
        private void InitThreadStack(string[] words, int version, ThreadInfo tInfo)
        {
            int frameCount = (int)CommonTools.HexstringToInt64(words[5]);
            for (int i = 2 * version; i < 2 * frameCount; i += 2)
            {
                try
                {
                    bool addFrame = false;
                    long addr = CommonTools.HexstringToInt64(words[6 + i]);
                    // Both maps are shared on `host`; a frame with neither entry fails both checks
                    // below and is dropped.
                    FunctionInfo fInfo = host.FunctionInfoMap.ContainsKey(addr) ? host.FunctionInfoMap[addr] : null;
                    LocatorInfo lInfo = host.LocatorInfoMap.ContainsKey(addr) ? host.LocatorInfoMap[addr] : null;

                    if (ValidateFrame(fInfo, lInfo))
                    {
                        addFrame = true;
                        // A frame can pass validation through its locator alone; then only its
                        // locator is recorded, not a function.
                        if (!string.IsNullOrEmpty(fInfo?.MethodNameWithoutArgs))
                            tInfo.Stack.Add(fInfo);
                    }
                    else if (ValidateFrameDoNotAdd(fInfo, lInfo))
                    {
                        // Frames whose function is marked `IsPelreza` are dropped together with
                        // the following pair, except within the last two pairs. For frameCount 5,
                        // i runs 0, 2, 4, 6, 8 and the limit is 6. A match at i=2 skips to i=4,
                        // and the loop step then moves on to 6, so the third frame is dropped too.
                        // A match at i=6 drops only that frame.
                        if (i < 2 * frameCount - 4) i += 2;
                        continue;
                    }
                    if (!addFrame)
                        continue;

                    // An empty offset adds nothing to `IPStack` for this frame.
                    string fileOffset = words[7 + i];
                    if (!string.IsNullOrEmpty(fileOffset))
                    {
                        long ip = CommonTools.HexstringToInt64(fileOffset);
                        if (host.LocatorInfoMap.ContainsKey(ip))
                        {
                            LocatorInfo ipInfo = host.LocatorInfoMap[ip];
                            tInfo.IPStack.Add(ipInfo);
                        }
                        else
                        {
                            // Unknown offsets get a new locator that is stored in the shared
                            // `host.LocatorInfoMap`. Later frames and threads with the same offset
                            // reuse it, along with the function linked to it here.
                            var ipInfo = new LocatorInfo(ip, "0");
                            host.LocatorInfoMap[ip] = ipInfo;
                            tInfo.IPStack.Add(ipInfo);
                            ipInfo.FunctionInfo = fInfo;
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// A frame is rejected when neither a function nor a locator was found, when the function
        /// is hidden, or when the locator's function is hidden or from an unknown module. Only
        /// frames passing this check are added to the stack.
        /// </summary>
        private static bool ValidateFrame(FunctionInfo fInfo, LocatorInfo lInfo)
        {
            if (fInfo == null && lInfo == null)
                return false;
            if (fInfo != null && fInfo.MustHide)
                return false;
            if (lInfo?.FunctionInfo != null && (lInfo.FunctionInfo.MustHide || lInfo.FunctionInfo.IsUnknownModule))
                return false;
            return true;
        }

        /// <summary>
        /// True only for frames whose function, reached directly or through the locator, is marked
        /// IsPelreza. Such frames are left out of the stack.
        /// </summary>
        private static bool ValidateFrameDoNotAdd(FunctionInfo fInfo, LocatorInfo lInfo)
        {
            // `InitThreadStack` consults this only after `ValidateFrame` has failed, and uses the
            // result to skip frames rather than add them.
            if (fInfo == null && lInfo == null)
                return false;
            if (lInfo?.FunctionInfo != null && lInfo.FunctionInfo.IsPelreza)
                return true;
            if (fInfo != null && fInfo.IsPelreza)
                return true;
            return false;
        }

        #endregion

        #region VirtualTreeEventHandlers

        /// <summary>
        /// With `ShowRootRow` false, only the children returned here become visible rows. The root
        /// row's item is expected to be the thread list set as `DataSource`; anything else leaves
        /// the tree empty.
        /// </summary>
        private void virtualTreeThreads_GetChildren(object sender, GetChildrenEventArgs e)
        {
            if (e.Row.Level == 0)
            {
                List<ThreadInfo> threadInformationArray = e.Row.Item as List<ThreadInfo>;
                if (threadInformationArray == null)
                {
                    return;
                }
                List<ThreadInfo> active = new List<ThreadInfo>();

                // A thread counts as active when its stop time is 0 or equals its start time.
                // `InternalVersion` must also be below 32768, so any value with bit 15 or a higher
                // bit set is excluded.
                active.AddRange(threadInformationArray.Where(ti => (ti.RelativeStopTime == 0L || ti.RelativeStartTime == ti.RelativeStopTime) && ti.InternalVersion < 32768));
                e.Children = FilterThreadsWithFilterString(active);
            }
        }

        #endregion

        #region switching to threads

        /// <summary>
        /// Looks the id up among the displayed threads, retrying with the mapped OS id from
        /// `host.ManagedThread2OsThread` when there is no direct match, and then selects the match
        /// through `EnsureThreadIsVisible`. Nothing is removed from the data source.
        /// </summary>
        public void RemoveThread(long threadID)
        {
            long thId = threadID;
            var dataSource = virtualTreeThreads.DataSource as List<ThreadInfo>;
            if (dataSource == null)
                return;
            // Searches the full data source, not only the active and filtered rows returned by
            // `virtualTreeThreads_GetChildren`.
            var query = dataSource.Where(th => th.ThreadId == thId).ToList();
            if (!query.Any())
            {
                if (host.ManagedThread2OsThread.ContainsKey(thId))
                {
                    thId = host.ManagedThread2OsThread[thId];
                    query = dataSource.Where(th => th.ThreadId == thId).ToList();
                }
            }
            EnsureThreadIsVisible(thId, query);
        }

        /// <summary>
        /// Mirrors `RemoveThread` but retries through `host.OsThread2ManagedThread`, so an OS id
        /// can find a thread stored under its managed id.
        /// </summary>
        public void SelectThread(long osThreadId)
        {
            long thId = osThreadId;
            var dataSource = virtualTreeThreads.DataSource as List<ThreadInfo>;
            if (dataSource == null)
                return;
            var query = dataSource.Where(th => th.ThreadId == thId).ToList();
            if (!query.Any())
            {
                if (host.OsThread2ManagedThread.ContainsKey(thId))
                {
                    thId = host.OsThread2ManagedThread[thId];
                    query = dataSource.Where(th => th.ThreadId == thId).ToList();
                }
            }
            EnsureThreadIsVisible(thId, query);
        }

        /// <summary>
        /// Shows a warning naming the id that was searched last when there is no match; otherwise
        /// selects the first matching thread, which raises `SelectionChanged` and shows its stack.
        /// </summary>
        private void EnsureThreadIsVisible(long threadID, IEnumerable<ThreadInfo> list)
        {
            IList<ThreadInfo> formattedList = list as IList<ThreadInfo>;
            // Materializes the sequence only when it is not already a list, so the checks below do
            // not enumerate a lazy query twice.
            if (!(list is IList<ThreadInfo>))
                formattedList = list.ToList();
            if (!formattedList.Any())
            {
                MessageBox.Show($"Thread {threadID} not found (native thread?)", "Switch to thread failed", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            virtualTreeThreads.SelectedItem = formattedList.FirstOrDefault();
        }

        #endregion

        #region Clipboard & Export

        /// <summary>
        /// Wraps the lowercased filter text in wildcards, for example "Alloc" becomes "*alloc*",
        /// and keeps the threads whose lowercased stack text matches. Empty or all-asterisk text
        /// returns the input list unchanged.
        /// </summary>
        private List<ThreadInfo> FilterThreadsWithFilterString(List<ThreadInfo> threadInformationArray)
        {
            string filter = "*" + toolStripTextBoxActiveThreadsInstantFilter.Text.ToLower() + "*";
            if (string.IsNullOrEmpty(filter.Trim('*')))
                return threadInformationArray;

            // When the instant-search button is checked, rows are not removed; the typed text is
            // only highlighted, see `toolStripButtonActiveThreadsInstantFilter_Click`.
            if (toolStripButtonActiveThreadsInstantFilter.Checked)
                return threadInformationArray;

            return new List<ThreadInfo>(threadInformationArray.Where((ThreadInfo t) =>
            {
                string stackContent = GetStackAsString(t);
                return Utility.IsMatch(filter, stackContent);
            }));
        }

        /// <summary>
        /// Returns the same stack text the Call Stack column shows, lowercased so that matching
        /// against the lowercased filter ignores case; an empty result becomes an empty string.
        /// </summary>
        private string GetStackAsString(IStackInfo stack)
        {
            bool resolved = true;
            string stackResult = host.CommonTools.ThreadStackToString(stack.Stack, stack.IPStack, ref resolved, 0, false, 40, null);
            if (!string.IsNullOrEmpty(stackResult))
                return stackResult.ToLower();
            return string.Empty;
        }

        #endregion

        private void toolStripTextBoxActiveThreadsInstantFilter_TextChanged(object sender, EventArgs e)
        {
            // Highlighting follows each keystroke immediately, while the row refresh waits for the
            // timer.
            virtualTreeThreads.HighlightText = toolStripTextBoxActiveThreadsInstantFilter.Text;

            // Debounce: each keystroke discards the pending timer and starts a fresh 100 ms one,
            // so a burst of typing, for example five keys 50 ms apart, causes one refresh 100 ms
            // after the last key.
            if (instantFilterTimer != null)
            {
                instantFilterTimer.Stop();
                instantFilterTimer.Dispose();
            }
            instantFilterTimer = new System.Windows.Forms.Timer { Interval = 100 };
            instantFilterTimer.Tick += instantFilterTimer_Tick;
            instantFilterTimer.Start();
        }

        private void instantFilterTimer_Tick(object sender, EventArgs e)
        {
            // Stopped first so the refresh runs once per pause in typing, not every 100 ms.
            instantFilterTimer.Stop();
            // A null `EventArgs` marks the call as timer-driven, which the click handler uses to
            // choose highlighting over row filtering.
            toolStripButtonActiveThreadsInstantFilter_Click(null, null);
        }

        /// <summary>
        /// Called directly by the filter timer with null arguments. In that case, with the button
        /// checked, only cell data is refreshed and highlighting is turned on. In every other case,
        /// including a timer tick with the button unchecked, all rows are rebuilt, which reruns
        /// `virtualTreeThreads_GetChildren` and thus the filter.
        /// </summary>
        private void toolStripButtonActiveThreadsInstantFilter_Click(object sender, EventArgs e)
        {
            try
            {
                // The wait indicator is released in `finally`, so a failing refresh does not leave
                // it shown.
                host?.ProgressIndicator?.BeginWait(this);
                if (toolStripButtonActiveThreadsInstantFilter.Checked && e == null)
                {
                    virtualTreeThreads.UpdateRowData();
                    virtualTreeThreads.IsHighlightingActive = true;
                }
                else
                    virtualTreeThreads.UpdateRows();

            }
            finally
            {
                host?.ProgressIndicator?.EndWait(this);
            }
        }

        /// <summary>
        /// Replaces `currentThreadList` only when the file yielded at least one thread, and does
        /// not update the tree itself; `ITimelineView.ClearFilters` does that.
        /// </summary>
        private void LoadExported(string writePath, int[] count)
        {
            List<ThreadInfo> sTlist = new List<ThreadInfo>();
            try
            {
                sTlist = LoadThreadsBackground(writePath);
                if (sTlist.Count > 0)
                {
                    currentThreadList = sTlist;
                    host.ShowStatusMessage(writePath, true);
                }
            }
            catch
            {
            }
            // Runs even after a failed load, so a caller waiting for `count[0]` to drop still sees
            // this loader finish; the atomic decrement allows several loaders to share the
            // counter.
            Interlocked.Decrement(ref count[0]);
        }

        /// <summary>
        /// `BeginInit` and `EndInit` bracket the merge, sort and refocus so the tree rebuilds once;
        /// `EndInit` is outside the try so it still runs after a swallowed failure.
        /// </summary>
        private void UpdateThreadTree()
        {
            virtualTreeThreads.BeginInit();
            try
            {
                GatherLiveData(currentThreadList);
                // Sorts the new data source in the current sort column's order and reassigns it.
                virtualTreeThreads_SortColumnChanged(null, null);
                // Keeps keyboard focus on the selected row, which survives the merge when
                // `GatherLiveData` reuses its object.
                virtualTreeThreads.FocusRow = virtualTreeThreads.SelectedRow;
            }
            catch { }
            virtualTreeThreads.EndInit();
        }

        /// <summary>
        /// Merges freshly loaded threads into the objects already displayed, matched by thread id.
        /// Only threads in `threads` end up in the new data source, so rows for ids missing from
        /// the new list disappear.
        /// </summary>
        private void GatherLiveData(IEnumerable<ThreadInfo> threads)
        {
            var liveThreadDictionary = new Dictionary<long, ThreadInfo>();
            var dataSource = virtualTreeThreads.DataSource as List<ThreadInfo>;
            if (dataSource != null)
            {
                foreach (ThreadInfo liveThread in dataSource)
                {
                    liveThreadDictionary[liveThread.ThreadId] = liveThread;
                }
            }
            var drawList = new List<ThreadInfo>();
            foreach (var newThread in threads)
            {
                // filter out empty threads
                if (newThread.Stack.Count <= 0 && toolStripButtonShowResolvedOnly.Checked)
                {
                    // preserve name
                    if (liveThreadDictionary.ContainsKey(newThread.ThreadId))
                    {
                        // With resolved-only on, a thread with an empty stack stays only if it is
                        // already shown with the same start time, and then only its name is
                        // updated.
                        var liveThread = liveThreadDictionary[newThread.ThreadId];
                        if (newThread.RelativeStartTime == liveThread.RelativeStartTime)
                        {
                            liveThread.ThreadName = newThread.ThreadName;
                            drawList.Add(liveThread);
                        }
                    }
                    continue;
                }

                // When the id and start time match, the existing object is updated through
                // `CopyFrom` and kept, so the tree's selection and focus stay on the same item. A
                // different start time means the id was reused by a new thread, and the new object
                // replaces the old one.
                if (liveThreadDictionary.ContainsKey(newThread.ThreadId))
                {
                    var liveThread = liveThreadDictionary[newThread.ThreadId];
                    // check threadId reuse - exclude all live data before thread creation
                    if (newThread.RelativeStartTime == liveThread.RelativeStartTime)
                    {
                        liveThread.CopyFrom(newThread);
                        drawList.Add(liveThread);
                    }
                    else
                        drawList.Add(newThread);
                }
                else
                    drawList.Add(newThread);
            }
            // Assigning the data source makes the tree request its root children again through
            // `virtualTreeThreads_GetChildren`.
            virtualTreeThreads.DataSource = drawList;
        }

        private void RemoveAllData()
        {
            // The selection is cleared before the data source so no stale selected item refers to
            // a removed thread.
            virtualTreeThreads.SelectedItem = null;
            virtualTreeThreads.DataSource = null;
            virtualTreeThreads.UpdateRows();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
            // Nulled after base disposal; `ITimelineView.ClearFilters` checks this field and
            // re-creates the tree through `EnsureThreadTree`.
            virtualTreeThreads = null;
        }

        #region Component Designer generated code

        /// <summary>
        /// Builds only the filter tool strip and its hidden refresh-rate and resolved-only items;
        /// the thread tree is created separately by `CreateThreadTree` and attached by
        /// `AttachThreadTree`.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ActiveThreadsPage));
            this.toolStripContainerThreads = new ToolStripContainer();
            this.toolStrip3 = new ToolStrip();
            this.toolStripLabel10 = new ToolStripLabel();
            this.toolStripTextBoxActiveThreadsInstantFilter = new ToolStripTextBox();
            this.toolStripButtonActiveThreadsInstantFilter = new ToolStripButton();
            this.toolStripLabel3 = new ToolStripLabel();
            this.toolStripComboBoxThreadRefreshRate = new ToolStripComboBox();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.toolStripButtonShowResolvedOnly = new ToolStripButton();
            this.toolStripContainerThreads.TopToolStripPanel.SuspendLayout();
            this.toolStripContainerThreads.SuspendLayout();
            this.toolStrip3.SuspendLayout();
            this.SuspendLayout();
            // 
            // icons
            // 
            this.icons.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
            this.icons.Images.SetKeyName(0, "");
            this.icons.Images.SetKeyName(1, "");
            this.icons.Images.SetKeyName(2, "");
            this.icons.Images.SetKeyName(3, "");
            this.icons.Images.SetKeyName(4, "");
            this.icons.Images.SetKeyName(5, "");
            this.icons.Images.SetKeyName(6, "");
            this.icons.Images.SetKeyName(7, "");
            this.icons.Images.SetKeyName(8, "");
            this.icons.Images.SetKeyName(9, "");
            this.icons.Images.SetKeyName(10, "");
            this.icons.Images.SetKeyName(11, "");
            this.icons.Images.SetKeyName(12, "");
            this.icons.Images.SetKeyName(13, "");
            this.icons.Images.SetKeyName(14, "");
            this.icons.Images.SetKeyName(15, "");
            this.icons.Images.SetKeyName(16, "");
            this.icons.Images.SetKeyName(17, "");
            this.icons.Images.SetKeyName(18, "");
            // 
            // toolStripContainerThreads
            // 
            this.toolStripContainerThreads.ContentPanel.Margin = new Padding(4);
            this.toolStripContainerThreads.ContentPanel.Size = new Size(801, 530);
            this.toolStripContainerThreads.Dock = DockStyle.Fill;
            this.toolStripContainerThreads.Location = new Point(0, 0);
            this.toolStripContainerThreads.Margin = new Padding(0);
            this.toolStripContainerThreads.Name = "toolStripContainerThreads";
            this.toolStripContainerThreads.Size = new Size(801, 555);
            this.toolStripContainerThreads.TabIndex = 1;
            this.toolStripContainerThreads.Text = "toolStripContainer1";
            this.toolStripContainerThreads.TopToolStripPanel.Controls.Add(this.toolStrip3);
            // 
            // toolStrip3
            // 
            this.toolStrip3.Dock = DockStyle.None;
            this.toolStrip3.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip3.Items.AddRange(new ToolStripItem[] {
                this.toolStripLabel10,
                this.toolStripTextBoxActiveThreadsInstantFilter,
                this.toolStripButtonActiveThreadsInstantFilter,
                this.toolStripLabel3,
                this.toolStripComboBoxThreadRefreshRate,
                this.toolStripSeparator3,
                this.toolStripButtonShowResolvedOnly});
            this.toolStrip3.Location = new Point(3, 0);
            this.toolStrip3.Name = "toolStrip3";
            this.toolStrip3.Size = new Size(264, 25);
            this.toolStrip3.TabIndex = 0;
            // 
            // toolStripLabel10
            // 
            this.toolStripLabel10.Name = "toolStripLabel10";
            this.toolStripLabel10.Size = new Size(36, 22);
            this.toolStripLabel10.Text = "Filter:";
            // 
            // toolStripTextBoxActiveThreadsInstantFilter
            // 
            this.toolStripTextBoxActiveThreadsInstantFilter.Name = "toolStripTextBoxActiveThreadsInstantFilter";
            this.toolStripTextBoxActiveThreadsInstantFilter.Size = new Size(200, 25);
            this.toolStripTextBoxActiveThreadsInstantFilter.TextChanged += new EventHandler(this.toolStripTextBoxActiveThreadsInstantFilter_TextChanged);
            // 
            // toolStripButtonActiveThreadsInstantFilter
            // 
            this.toolStripButtonActiveThreadsInstantFilter.CheckOnClick = true;
            this.toolStripButtonActiveThreadsInstantFilter.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonActiveThreadsInstantFilter.Image = global::Analysis.ImageResources.Search;
            this.toolStripButtonActiveThreadsInstantFilter.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonActiveThreadsInstantFilter.Name = "toolStripButtonActiveThreadsInstantFilter";
            this.toolStripButtonActiveThreadsInstantFilter.Size = new Size(23, 22);
            this.toolStripButtonActiveThreadsInstantFilter.Text = "Instant Search (Active Threads)";
            // 
            // toolStripLabel3
            // 
            this.toolStripLabel3.Name = "toolStripLabel3";
            this.toolStripLabel3.Size = new Size(104, 22);
            this.toolStripLabel3.Text = "Refresh-Rate [ms]:";
            this.toolStripLabel3.Visible = false;
            // 
            // toolStripComboBoxThreadRefreshRate
            // 
            this.toolStripComboBoxThreadRefreshRate.Items.AddRange(new object[] {
                "Manual",
                "500",
                "1000",
                "2000",
                "5000"});
            this.toolStripComboBoxThreadRefreshRate.Name = "toolStripComboBoxThreadRefreshRate";
            this.toolStripComboBoxThreadRefreshRate.Size = new Size(121, 25);
            this.toolStripComboBoxThreadRefreshRate.Text = "Manual";
            this.toolStripComboBoxThreadRefreshRate.Visible = false;
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new Size(6, 25);
            this.toolStripSeparator3.Visible = false;
            // 
            // toolStripButtonShowResolvedOnly
            // 
            this.toolStripButtonShowResolvedOnly.CheckOnClick = true;
            this.toolStripButtonShowResolvedOnly.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.toolStripButtonShowResolvedOnly.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonShowResolvedOnly.Name = "toolStripButtonShowResolvedOnly";
            this.toolStripButtonShowResolvedOnly.Size = new Size(118, 22);
            this.toolStripButtonShowResolvedOnly.Text = "Show Resolved Only";
            this.toolStripButtonShowResolvedOnly.Visible = false;
            // 
            // ActiveThreadsPage
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainerThreads);
            this.Margin = new Padding(0);
            this.Name = "ActiveThreadsControlPage";
            this.Size = new Size(801, 555);
            this.toolStripContainerThreads.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainerThreads.TopToolStripPanel.PerformLayout();
            this.toolStripContainerThreads.ResumeLayout(false);
            this.toolStripContainerThreads.PerformLayout();
            this.toolStrip3.ResumeLayout(false);
            this.toolStrip3.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Creates the tree and every column and sets their captions, alignment, default sort
        /// directions and whether they start active. Event wiring and docking are left to
        /// `AttachThreadTree`.
        /// </summary>
        private void CreateThreadTree()
        {
            this.virtualTreeThreads = new VirtualTreeEx();
            this.columnThread = new Column();
            this.columnThreadCalls = new Column();
            this.columnThreadNodeCount = new Column();
            this.columnThreadId = new Column();
            this.columnThreadCPUTime = new Column();
            this.columnThreadStartTime = new Column();
            this.columnThreadEndTime = new Column();
            this.columnThreadStack = new Column();
            this.columnThreadStackSize = new Column();
            this.columnThreadStackMaxSize = new Column();
            this.columnThreadStackBaseAddress = new Column();
            this.columnThreadLockCount = new Column();
            this.columnThreadOwnedCriticalSections = new Column();
            this.columnThreadAffinityMask = new Column();
            this.columnThreadCurrentLocale = new Column();
            this.columnThreadPriority = new Column();
            this.columnThreadExitStatus = new Column();
            this.columnThreadIsImpersonating = new Column();
            this.columnThreadLastErrorValue = new Column();
            this.columnThreadLastStatusValue = new Column();
            this.columnThreadExceptionCode = new Column();
            // 
            // virtualTreeThreads
            // 
            this.virtualTreeThreads.AllowAutoScrollMainColumn = false;
            this.virtualTreeThreads.ColumnCustomizeFormTitle = "Customize Columns";
            // Columns are added in their initial left-to-right display order.
            this.virtualTreeThreads.Columns.Add(this.columnThread);
            this.virtualTreeThreads.Columns.Add(this.columnThreadId);
            this.virtualTreeThreads.Columns.Add(this.columnThreadNodeCount);
            this.virtualTreeThreads.Columns.Add(this.columnThreadCalls);
            this.virtualTreeThreads.Columns.Add(this.columnThreadCPUTime);
            this.virtualTreeThreads.Columns.Add(this.columnThreadStartTime);
            this.virtualTreeThreads.Columns.Add(this.columnThreadEndTime);
            this.virtualTreeThreads.Columns.Add(this.columnThreadStack);
            this.virtualTreeThreads.Columns.Add(this.columnThreadStackSize);
            this.virtualTreeThreads.Columns.Add(this.columnThreadStackMaxSize);
            this.virtualTreeThreads.Columns.Add(this.columnThreadStackBaseAddress);
            this.virtualTreeThreads.Columns.Add(this.columnThreadLockCount);
            this.virtualTreeThreads.Columns.Add(this.columnThreadOwnedCriticalSections);
            this.virtualTreeThreads.Columns.Add(this.columnThreadAffinityMask);
            this.virtualTreeThreads.Columns.Add(this.columnThreadCurrentLocale);
            this.virtualTreeThreads.Columns.Add(this.columnThreadPriority);
            this.virtualTreeThreads.Columns.Add(this.columnThreadExitStatus);
            this.virtualTreeThreads.Columns.Add(this.columnThreadIsImpersonating);
            this.virtualTreeThreads.Columns.Add(this.columnThreadLastErrorValue);
            this.virtualTreeThreads.Columns.Add(this.columnThreadLastStatusValue);
            this.virtualTreeThreads.Columns.Add(this.columnThreadExceptionCode);
            this.virtualTreeThreads.ContextMenuResetToDefaultsEnabled = true;
            this.virtualTreeThreads.DefaultRowStyle = null;
            this.virtualTreeThreads.EnableIndentIndication = true;
            this.virtualTreeThreads.ExpandOnDoubleClick = false;
            this.virtualTreeThreads.HighlightText = null;
            this.virtualTreeThreads.KeepSelection = true;
            this.virtualTreeThreads.Location = new Point(0, 0);
            this.virtualTreeThreads.MinLevel = 0;
            this.virtualTreeThreads.Name = "virtualTreeThreads";
            this.virtualTreeThreads.RowEvenStyleBackup = null;
            this.virtualTreeThreads.RowOddStyleBackup = null;
            this.virtualTreeThreads.RowStyle.BackColor = Color.White;
            this.virtualTreeThreads.ShowIndentIndication = false;
            this.virtualTreeThreads.StyleTemplate = (StyleTemplate)3;
            this.virtualTreeThreads.TabIndex = 0;
            this.virtualTreeThreads.UseHierachicSelection = false;
            // 
            // columnThread
            // 
            this.columnThread.Caption = "Thread";
            this.columnThread.CellStyle.HorzAlignment = StringAlignment.Far;
            // This name is the key that `SortThreads` and `virtualTreeThreads_GetCellData` switch
            // on. Renaming a column without changing both sets of case labels leaves its cells
            // empty and its sort a no-op.
            this.columnThread.Name = "columnThread";
            this.columnThread.Width = 150;
            // 
            // columnThreadId
            // 
            this.columnThreadId.Active = false;
            this.columnThreadId.Caption = "Thread Id - Name";
            this.columnThreadId.CellStyle.HorzAlignment = StringAlignment.Center;
            this.columnThreadId.Name = "columnThreadId";
            this.columnThreadId.Width = 150;
            // 
            // columnThreadCPUTime
            // 
            this.columnThreadCPUTime.Caption = "CPU Time";
            this.columnThreadCPUTime.CellStyle.HorzAlignment = StringAlignment.Far;
            this.columnThreadCPUTime.Image = (Image)ImageResources.GetObject("columnThreadCPUTime.Image");
            this.columnThreadCPUTime.Name = "columnThreadCPUTime";
            // Because `EnsureThreadTree` makes this the sort column, this direction is the first
            // sort order users see.
            this.columnThreadCPUTime.SortDirection = ListSortDirection.Descending;
            // 
            // columnThreadNodeCount
            // 
            this.columnThreadNodeCount.Caption = "Node Count";
            this.columnThreadNodeCount.CellStyle.HorzAlignment = StringAlignment.Far;
            this.columnThreadNodeCount.Name = "columnThreadNodeCount";
            this.columnThreadNodeCount.SortDirection = ListSortDirection.Descending;
            // 
            // columnThreadCalls
            // 
            this.columnThreadCalls.Caption = "# Calls";
            this.columnThreadCalls.CellStyle.HorzAlignment = StringAlignment.Far;
            this.columnThreadCalls.Name = "columnThreadCalls";
            this.columnThreadCalls.SortDirection = ListSortDirection.Descending;
            // 
            // columnThreadStartTime
            // 
            this.columnThreadStartTime.Caption = "Rel. Start Time";
            this.columnThreadStartTime.CellStyle.HorzAlignment = StringAlignment.Far;
            this.columnThreadStartTime.Name = "columnThreadStartTime";
            // 
            // columnThreadEndTime
            // 
            this.columnThreadEndTime.Active = false;
            this.columnThreadEndTime.Caption = "Rel. End Time";
            this.columnThreadEndTime.CellStyle.HorzAlignment = StringAlignment.Far;
            this.columnThreadEndTime.Name = "columnThreadEndTime";
            // 
            // columnThreadStack
            // 
            this.columnThreadStack.Caption = "Call Stack";
            this.columnThreadStack.Name = "columnThreadStack";
            this.columnThreadStack.Width = 750;
            // 
            // columnThreadStackSize
            // 
            this.columnThreadStackSize.Caption = "Stack Size In Use [bytes]";
            this.columnThreadStackSize.CellStyle.HorzAlignment = StringAlignment.Far;
            this.columnThreadStackSize.Name = "columnThreadStackSize";
            this.columnThreadStackSize.SortDirection = ListSortDirection.Descending;
            // 
            // columnThreadStackMaxSize
            // 
            this.columnThreadStackMaxSize.Caption = "Stack Size Maximum [bytes]";
            this.columnThreadStackMaxSize.CellStyle.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.columnThreadStackMaxSize.CellStyle.HorzAlignment = StringAlignment.Far;
            this.columnThreadStackMaxSize.Name = "columnThreadStackMaxSize";
            this.columnThreadStackMaxSize.SortDirection = ListSortDirection.Descending;
            // 
            // columnThreadStackBaseAddress
            // 
            this.columnThreadStackBaseAddress.Active = false;
            this.columnThreadStackBaseAddress.Caption = "Stack Base Address";
            this.columnThreadStackBaseAddress.CellStyle.HorzAlignment = StringAlignment.Far;
            this.columnThreadStackBaseAddress.Name = "columnThreadStackBaseAddress";
            // 
            // columnThreadLockCount
            // 
            this.columnThreadLockCount.Active = false;
            this.columnThreadLockCount.Caption = "Lock Count";
            this.columnThreadLockCount.CellStyle.HorzAlignment = StringAlignment.Far;
            this.columnThreadLockCount.Name = "columnThreadLockCount";
            this.columnThreadLockCount.SortDirection = ListSortDirection.Descending;
            // 
            // columnThreadOwnedCriticalSections
            // 
            this.columnThreadOwnedCriticalSections.Active = false;
            this.columnThreadOwnedCriticalSections.Caption = "# of Owned Critical Sections";
            this.columnThreadOwnedCriticalSections.CellStyle.HorzAlignment = StringAlignment.Far;
            this.columnThreadOwnedCriticalSections.Name = "columnThreadOwnedCriticalSections";
            this.columnThreadOwnedCriticalSections.SortDirection = ListSortDirection.Descending;
            // 
            // columnThreadAffinityMask
            // 
            this.columnThreadAffinityMask.Caption = "Affinity Mask";
            this.columnThreadAffinityMask.CellStyle.HorzAlignment = StringAlignment.Far;
            this.columnThreadAffinityMask.Name = "columnThreadAffinityMask";
            // 
            // columnThreadCurrentLocale
            // 
            this.columnThreadCurrentLocale.Caption = "Current Locale";
            this.columnThreadCurrentLocale.CellStyle.HorzAlignment = StringAlignment.Far;
            this.columnThreadCurrentLocale.Name = "columnThreadCurrentLocale";
            // 
            // columnThreadPriority
            // 
            this.columnThreadPriority.Caption = "Priority";
            this.columnThreadPriority.CellStyle.HorzAlignment = StringAlignment.Far;
            this.columnThreadPriority.Name = "columnThreadPriority";
            // 
            // columnThreadExitStatus
            // 
            this.columnThreadExitStatus.Active = false;
            this.columnThreadExitStatus.Caption = "Exit Status";
            this.columnThreadExitStatus.CellStyle.HorzAlignment = StringAlignment.Far;
            this.columnThreadExitStatus.Name = "columnThreadExitStatus";
            // 
            // columnThreadIsImpersonating
            // 
            this.columnThreadIsImpersonating.Active = false;
            this.columnThreadIsImpersonating.Caption = "Is Impersonating?";
            this.columnThreadIsImpersonating.CellStyle.HorzAlignment = StringAlignment.Far;
            this.columnThreadIsImpersonating.Name = "columnThreadIsImpersonating";
            // 
            // columnThreadLastErrorValue
            // 
            this.columnThreadLastErrorValue.Caption = "Last Error";
            this.columnThreadLastErrorValue.CellStyle.HorzAlignment = StringAlignment.Far;
            this.columnThreadLastErrorValue.Name = "columnThreadLastErrorValue";
            // 
            // columnThreadLastStatusValue
            // 
            this.columnThreadLastStatusValue.Caption = "Last Status";
            this.columnThreadLastStatusValue.CellStyle.HorzAlignment = StringAlignment.Near;
            this.columnThreadLastStatusValue.Name = "columnThreadLastStatusValue";
            // 
            // columnThreadExceptionCode
            // 
            this.columnThreadExceptionCode.Active = false;
            this.columnThreadExceptionCode.Caption = "Exception Code";
            this.columnThreadExceptionCode.CellStyle.HorzAlignment = StringAlignment.Far;
            this.columnThreadExceptionCode.Name = "columnThreadExceptionCode";
        }

        private void AttachThreadTree()
        {
            // The root row holds the thread list itself and stays hidden, so the visible rows are
            // its children.
            this.virtualTreeThreads.ShowRootRow = false;
            // Rows come from `virtualTreeThreads_GetChildren` and cell text from
            // `virtualTreeThreads_GetCellData`; without both the tree shows nothing.
            this.virtualTreeThreads.GetChildren += new GetChildrenHandler(this.virtualTreeThreads_GetChildren);
            this.virtualTreeThreads.CellDataHandler = new GetCellDataHandler(this.virtualTreeThreads_GetCellData);
            this.virtualTreeThreads.Dock = DockStyle.Fill;
            this.virtualTreeThreads.Visible = true;
            this.virtualTreeThreads.IndentOffset = -20;
            this.virtualTreeThreads.SortColumnChanged += new EventHandler(this.virtualTreeThreads_SortColumnChanged);
            // Uses the context menu provided by the base class, whose copy actions call this
            // page's `CopyFunctionName`, `CopySingleRow` and `CopyMultipleRows` overrides.
            this.virtualTreeThreads.ContextMenuStrip = ResultActivityControlContextMenuStrip;
            this.toolStripContainerThreads.ContentPanel.Controls.Add(this.virtualTreeThreads);
        }

        #endregion
    }
}
