using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Controls;
using Pelreza.RuntimeAnalyzer.Forms;
using Pelreza.SpeedTrace.TraceAnalyzer;

namespace Analysis
{
    /// <summary>
    /// The base of the sampling profiler's views (call tree, hot spots, callers, callees, contributors,
    /// activity): it turns the stack samples of each thread (DataSource) into a tree of CallTreeNode4
    /// (CachedPerformanceEvents) - a call tree along the stacks where UseCallTreeStackGrouping says so, else
    /// the flat list of functions with their own and total times (hot spots) - per thread or for all threads
    /// together (isInitialized: by thread), per function or per source line (UseLineLevel), narrowed to
    /// the stacks that pass a function of the focus. It owns the tree control (callTree, made by
    /// CreateColumns) and the columns that all these views show.
    /// </summary>
    internal class CallTreeControlBase : ProfileTreeBase, ITimelineView
    {
        protected VirtualTreeEx callTree;
        /// <summary>The views show one branch per thread.</summary>
        protected bool isInitialized;
        protected ImageList imageList1;
        protected IDisposable ownedResource;
        protected HotSpotTrees cachedItems;
        protected HotSpotTrees cachedStackInfo;
        protected object cachedParent;
        protected CallTreeControlBase owner;
        protected TimeRangeEventArgs CurrentTimeRestriction;
        private Dictionary<long, List<StackSample>> dataSource;
        /// <summary>The nodes a view shows at its top instead of the tree built from the samples (callers, callees).</summary>
        protected IList RootNodes;

        protected Column columnPerformancePrefix = NewColumn("columnPerformancePrefix", null, 16);
        /// <summary>The thread column, shown in the by-thread views.</summary>
        protected Column stickyHeader = NewColumn("columnPerformanceThreadId", "Thread", 120);
        /// <summary>The function column.</summary>
        protected Column mainColumn = NewColumn("columnPerformanceNameFunction", "Function", 720);
        protected Column columnPerformanceClockTime = NewColumn("columnPerformanceClockTime", "Own Clock Time [ms]", 100);
        protected Column columnPerformanceCPUTime = NewColumn("columnPerformanceCPUTime", "Own CPU Time [ms]", 100);
        protected Column columnPerformanceClockTimeTotal = NewColumn("columnPerformanceClockTimeTotal", "Total Clock Time [ms]", 100);
        protected Column columnPerformanceCPUTimeTotal = NewColumn("columnPerformanceCPUTimeTotal", "Total CPU Time [ms]", 100);
        protected Column columnPerformanceClockTime2Runtime = NewColumn("columnPerformanceClockTime2Runtime", "Own Clock Time [%]", 80);
        protected Column columnPerformanceCPUTime2Runtime = NewColumn("columnPerformanceCPUTime2Runtime", "Own CPU Time [%]", 80);
        protected Column columnPerformanceClockTotalTime2Runtime = NewColumn("columnPerformanceClockTotalTime2Runtime", "Total Clock Time [%]", 80);
        protected Column columnPerformanceCPUTotalTime2Runtime = NewColumn("columnPerformanceCPUTotalTime2Runtime", "Total CPU Time [%]", 80);
        protected Column columnPerformanceDeltaClockTime = NewColumn("columnPerformanceDeltaClockTime", "Delta Clock Time [ms]", 100);
        protected Column columnPerformanceDeltaCPUTime = NewColumn("columnPerformanceDeltaCPUTime", "Delta CPU Time [ms]", 100);
        protected Column columnPerformanceDeltaClockTimeOwn = NewColumn("columnPerformanceDeltaClockTimeOwn", "Delta Own Clock Time [ms]", 100);
        protected Column columnPerformanceDeltaClockTimeOwnPercent = NewColumn("columnPerformanceDeltaClockTimeOwnPercent", "Delta % - Own Time", 80);
        protected Column columnPerformanceDeltaClockTimeTotal = NewColumn("columnPerformanceDeltaClockTimeTotal", "Delta Total Clock Time [ms]", 100);
        protected Column columnPerformanceDeltaClockTimeTotalPercent = NewColumn("columnPerformanceDeltaClockTimeTotalPercent", "Delta % - Total Time", 80);
        protected Column columnPerformanceDeltaCPUTimeOwn = NewColumn("columnPerformanceDeltaCPUTimeOwn", "Delta Own CPU Time [ms]", 100);
        protected Column columnPerformanceDeltaCPUTimeOwnPercent = NewColumn("columnPerformanceDeltaCPUTimeOwnPercent", "Delta % - Own CPU Time", 80);
        protected Column columnPerformanceDeltaCPUTimeTotal = NewColumn("columnPerformanceDeltaCPUTimeTotal", "Delta Total CPU Time [ms]", 100);
        protected Column columnPerformanceDeltaCPUTimeTotalPercent = NewColumn("columnPerformanceDeltaCPUTimeTotalPercent", "Delta % - Total CPU Time", 80);
        protected Column columnPerformanceDeltaClockTime2Runtime = NewColumn("columnPerformanceDeltaClockTime2Runtime", "Delta Clock Time [%]", 80);
        protected Column columnPerformanceDeltaCPUTime2Runtime = NewColumn("columnPerformanceDeltaCPUTime2Runtime", "Delta CPU Time [%]", 80);
        protected Column columnPerformanceDeltaClockTotalTime2Runtime = NewColumn("columnPerformanceDeltaClockTotalTime2Runtime", "Delta Total Clock Time [%]", 80);
        protected Column columnPerformanceDeltaCPUTotalTime2Runtime = NewColumn("columnPerformanceDeltaCPUTotalTime2Runtime", "Delta Total CPU Time [%]", 80);
        protected Column columnPerformanceSampleCount = NewColumn("columnPerformanceSampleCount", "Samples", 70);
        protected Column columnPerformanceThreadTimeQClockTimeNextThread = NewColumn("columnPerformanceThreadTimeQClockTimeNextThread", "Clock Time to Next Thread [ms]", 100);
        protected Column columnPerformanceThreadTimeQCPUTimeNextThread = NewColumn("columnPerformanceThreadTimeQCPUTimeNextThread", "CPU Time to Next Thread [ms]", 100);

        public CallTreeControlBase()
        {
        }

        public CallTreeControlBase(IAnalysisContext context)
            : base(context)
        {
            imageList1 = new ImageList(components);
        }

        private static Column NewColumn(string name, string caption, int width)
        {
            Column column = new Column { Name = name, Caption = caption, Width = width };
            if (caption != null && caption != "Function" && caption != "Thread")
            {
                column.CellStyle.HorzAlignment = StringAlignment.Far;
                column.SortDirection = ListSortDirection.Descending;
            }
            return column;
        }

        protected IAnalysisContext TraceSession => host;

        protected IJobDispatcher MainDataContext => host?.JobDispatcher;

        protected List<ThreadInfo> ThreadInfos => host?.ThreadList ?? new List<ThreadInfo>();

        /// <summary>Processor ticks per second of the samples' times.</summary>
        protected double CpuFrequency => host == null || host.ClockSpeed <= 0 ? 1d : host.ClockSpeed;

        protected double ZoomFactor => host?.PercentageZoom ?? 1d;

        /// <summary>The samples per thread.</summary>
        public new virtual Dictionary<long, List<StackSample>> DataSource
        {
            get { return dataSource; }
            internal set { dataSource = value; }
        }

        /// <summary>The tree (or function list) built from DataSource.</summary>
        protected CallTreeNode4 CachedPerformanceEvents { get; set; }

        public virtual string PerformanceFocus { get; internal set; } = "*";

        public virtual ToolStripTextBox PerformanceEventsFilter => null;

        public virtual ToolStripTextBox ToolStripTextBoxPerformanceFocus => null;

        public virtual bool IsInstantFilterEnabled { get; set; }

        /// <summary>The view follows the stacks (a call tree); otherwise it lists the functions (hot spots).</summary>
        protected virtual bool UseCallTreeStackGrouping { get; set; } = true;

        public bool UseLineLevel { get; private set; }

        public virtual long RootClockTimeTotal => CachedPerformanceEvents?.Children.Sum(c => c.ClockTotalTime) ?? 0L;

        public virtual long RootCpuTimeTotal => CachedPerformanceEvents?.Children.Sum(c => c.CpuTotalTime) ?? 0L;

        protected void NotifyPropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }

        public override void OnTimeRangeChanged(TimeRangeEventArgs args)
        {
            CurrentTimeRestriction = args;
            base.OnTimeRangeChanged(args);
        }

        /// <summary>
        /// Loads nothing from the session's files: the views' samples come from the session (CachedPerformanceEvents),
        /// as ContributorsControl's do.
        /// </summary>
        public virtual void SetSiteFilter(string fileName, int[] siteIds)
        {
        }

        #region building the tree

        private static bool MatchesFocus(FunctionInfo function, string focus)
        {
            return function != null && Pelreza.Common.Utility.IsMatch(focus, function.FullQualifiedMethodName.ToLower());
        }

        private object KeyOf(long threadId, LocatorInfo locator)
        {
            if (UseLineLevel)
            {
                return new ThreadLocatorInfo(threadId, locator);
            }
            FunctionInfo function = locator.FunctionInfo;
            return new ThreadLocatorInfo(threadId, function == null ? (object)locator.FunctionID : function.FullQualifiedMethodName + "|" + function.FullModulePath);
        }

        private CallTreeNode4 ChildOf(CallTreeNode4 parent, object key, LocatorInfo locator, long threadId)
        {
            IParentTreeNode existing;
            if (parent.LocatorInfo2ChildNodes.TryGetValue(key, out existing))
            {
                return (CallTreeNode4)existing;
            }
            CallTreeNode4 node = parent.CreateNode();
            node.LocatorInfo = locator;
            node.ThreadId = threadId;
            node.SetParentNode(parent);
            parent.LocatorInfo2ChildNodes[key] = node;
            return node;
        }

        private static void AddTimes(CallTreeNode4 node, StackSample sample, bool own)
        {
            node.CpuTotalTime += sample.CPUTime;
            node.ClockTotalTime += sample.ClockTime;
            node.SampleCount += sample.SampleCount;
            if (own)
            {
                node.CpuTime += sample.CPUTime;
                node.ClockTime += sample.ClockTime;
                node.OwnCpuTime += sample.CPUTime;
                node.OwnClockTime += sample.ClockTime;
            }
        }

        /// <summary>Builds CachedPerformanceEvents again from DataSource.</summary>
        protected void RebuildCallTree(bool keepSelection)
        {
            object selected = keepSelection ? callTree?.SelectedItem : null;
            CachedPerformanceEvents = BuildRoot(UseCallTreeStackGrouping, isInitialized);
            if (callTree != null)
            {
                callTree.UpdateRows();
                if (selected != null)
                {
                    callTree.SelectedItem = selected;
                }
            }
        }

        /// <summary>
        /// The trees the detail pages (callers, callees, contributors: CallTreeBuilder) start from, for the merged
        /// view (cachedItems) and per thread (cachedStackInfo): the call tree along the stacks (CompareRoot) and the
        /// hot-spot list (HotSpotRoot). Each rebuild also adds one slice to TimeSliceBreakdown.
        /// </summary>
        protected void RebuildCachedRoots()
        {
            cachedItems = new HotSpotTrees { CompareRoot = BuildRoot(true, false), HotSpotRoot = BuildRoot(false, false) };
            cachedStackInfo = new HotSpotTrees { CompareRoot = BuildRoot(true, true), HotSpotRoot = BuildRoot(false, true) };
            CachedPerformanceEventsRoots = isInitialized ? cachedStackInfo : cachedItems;
            AddTimeSlice(cachedStackInfo.HotSpotRoot);
        }

        /// <summary>The detail pages' start trees of the current mode (RebuildCachedRoots).</summary>
        protected HotSpotTrees CachedPerformanceEventsRoots { get; set; }

        /// <summary>Maps threads and locations of a compared session onto this one; null unless two sessions are compared.</summary>
        protected ThreadMatcher CachedPerformanceEventsCallStackDictionary { get; set; }

        /// <summary>
        /// The samples in slices, one per rebuild of the cached roots (each a refresh of the session's data): per thread
        /// and function the times added since the slice before, stamped with the session's time. The timeline tab shows them.
        /// </summary>
        protected List<Dictionary<ThreadFunctionInfo, ProfilerSample>> TimeSliceBreakdown { get; } = new List<Dictionary<ThreadFunctionInfo, ProfilerSample>>();

        private Dictionary<ThreadFunctionInfo, ProfilerSample> lastTotals = new Dictionary<ThreadFunctionInfo, ProfilerSample>();

        private void AddTimeSlice(CallTreeNode4 byThreadHotSpots)
        {
            ulong stamp = (ulong)Math.Max(0L, host?.NowTime ?? 0L);
            var totals = new Dictionary<ThreadFunctionInfo, ProfilerSample>();
            var slice = new Dictionary<ThreadFunctionInfo, ProfilerSample>();
            foreach (CallTreeNode4 thread in byThreadHotSpots.Children)
            {
                foreach (CallTreeNode4 function in thread.Children)
                {
                    if (function.LocatorInfo?.FunctionInfo == null)
                    {
                        continue;
                    }
                    var key = new ThreadFunctionInfo(thread.ThreadId, function.LocatorInfo.FunctionInfo);
                    var total = new ProfilerSample
                    {
                        CpuTotalTime = function.CpuTotalTime,
                        ClockTotalTime = function.ClockTotalTime,
                        CpuOwnTime = function.OwnCpuTime,
                        ClockOwnTime = function.OwnClockTime,
                        SampleCount = (int)function.SampleCount,
                        Timestamp = stamp
                    };
                    totals[key] = total;
                    ProfilerSample before;
                    lastTotals.TryGetValue(key, out before);
                    var added = new ProfilerSample
                    {
                        CpuTotalTime = total.CpuTotalTime - (before?.CpuTotalTime ?? 0L),
                        ClockTotalTime = total.ClockTotalTime - (before?.ClockTotalTime ?? 0L),
                        CpuOwnTime = total.CpuOwnTime - (before?.CpuOwnTime ?? 0L),
                        ClockOwnTime = total.ClockOwnTime - (before?.ClockOwnTime ?? 0L),
                        SampleCount = total.SampleCount - (before?.SampleCount ?? 0),
                        Timestamp = stamp
                    };
                    if (added.SampleCount != 0 || added.ClockTotalTime != 0 || added.CpuTotalTime != 0)
                    {
                        slice[key] = added;
                    }
                }
            }
            lastTotals = totals;
            TimeSliceBreakdown.Add(slice);
        }

        /// <summary>Whether the node's function holds the filter text (an empty filter takes every node).</summary>
        protected bool MatchesFilter(CallTreeNode4 node, string text, bool ignoreCase)
        {
            if (CommonTools.IsEmptyFilter(text))
            {
                return true;
            }
            FunctionInfo function = node?.LocatorInfo?.FunctionInfo;
            return function != null && Pelreza.Common.Utility.IsMatch(text.ToLower(), function.MethodNameWithoutArgs.ToLower());
        }

        /// <summary>The call tree or hot-spot list (stackGrouping) of DataSource, per thread when byThread.</summary>
        private CallTreeNode4 BuildRoot(bool stackGrouping, bool byThread)
        {
            CallTreeNode4 root = new CallTreeNode4();
            string focus = string.IsNullOrEmpty(PerformanceFocus) || PerformanceFocus.Trim('*').Length == 0 ? null : PerformanceFocus.ToLower();
            foreach (KeyValuePair<long, List<StackSample>> thread in DataSource ?? new Dictionary<long, List<StackSample>>())
            {
                CallTreeNode4 top = root;
                if (byThread)
                {
                    top = ChildOf(root, "thread:" + thread.Key, null, thread.Key);
                    if (!(top is ThreadSummaryNode))
                    {
                        ThreadSummaryNode threadNode = new ThreadSummaryNode(thread.Key);
                        threadNode.SetParentNode(root);
                        root.LocatorInfo2ChildNodes["thread:" + thread.Key] = threadNode;
                        top = threadNode;
                    }
                }
                foreach (StackSample sample in thread.Value ?? new List<StackSample>())
                {
                    List<LocatorInfo> frames = (sample.StackSite?.IPStack ?? new List<LocatorInfo>()).Where(f => f != null).ToList();
                    if (focus != null && !frames.Any(f => MatchesFocus(f.FunctionInfo, focus)))
                    {
                        continue;
                    }
                    if (top != root)
                    {
                        AddTimes(top, sample, false);
                    }
                    long threadId = byThread ? thread.Key : 0L;
                    if (stackGrouping)
                    {
                        // The stack is held innermost frame first; the tree grows from the outermost.
                        CallTreeNode4 parent = top;
                        for (int i = frames.Count - 1; i >= 0; i--)
                        {
                            CallTreeNode4 node = ChildOf(parent, KeyOf(threadId, frames[i]), frames[i], threadId);
                            AddTimes(node, sample, i == 0);
                            parent = node;
                        }
                    }
                    else
                    {
                        HashSet<object> counted = new HashSet<object>();
                        for (int i = 0; i < frames.Count; i++)
                        {
                            object key = KeyOf(threadId, frames[i]);
                            CallTreeNode4 node = ChildOf(top, key, frames[i], threadId);
                            if (counted.Add(key))
                            {
                                AddTimes(node, sample, i == 0);
                            }
                        }
                    }
                }
            }
            CallTreeNode4.IsDirty = true;
            return root;
        }

        /// <summary>Selects the first row where nothing is selected yet.</summary>
        protected void UpdateSelection(object sender, EventArgs e)
        {
            if (callTree?.RootRow == null || callTree.SelectedRow != null)
            {
                return;
            }
            if (callTree.RootRow.NumChildren > 0)
            {
                callTree.SelectedRow = callTree.RootRow.ChildRowByIndex(0);
            }
        }

        /// <summary>Marks the rows that hold the filter text.</summary>
        protected void ApplyFilter(object sender, EventArgs e)
        {
            if (callTree == null)
            {
                return;
            }
            string filter = host?.CommonTools?.GetFilterText(PerformanceEventsFilter) ?? string.Empty;
            callTree.HighlightText = CommonTools.IsEmptyFilter(filter) ? null : filter;
            callTree.IsHighlightingActive = !CommonTools.IsEmptyFilter(filter);
            callTree.UpdateRowData();
        }

        protected void OnFilterTextChanged(object sender, EventArgs e)
        {
            if (IsInstantFilterEnabled)
            {
                ApplyFilter(sender, e);
            }
        }

        protected void ApplyPerformanceFocus()
        {
            OnPerformanceFocusChanged(PerformanceFocus);
            NotifyPropertyChanged("PerformanceFocus");
        }

        protected virtual void OnPerformanceFocusChanged(string value)
        {
        }

        #endregion

        #region the tree control

        /// <summary>Makes the tree control with the views' columns (once).</summary>
        protected void CreateColumns()
        {
            if (callTree != null)
            {
                return;
            }
            callTree = new VirtualTreeEx { Dock = DockStyle.Fill, ShowRootRow = false, DataSource = new ArrayList() };
            callTree.BeginInit();
            foreach (Column column in AllColumns)
            {
                callTree.Columns.Add(column);
            }
            callTree.MainColumn = mainColumn;
            callTree.PrefixColumn = columnPerformancePrefix;
            callTree.SortColumn = columnPerformanceCPUTimeTotal;
            callTree.GetChildren += OnGetChildren;
            callTree.CellDataHandler = OnGetCellData;
            callTree.SortColumnChanged += (s, e) => callTree.UpdateRows();
            callTree.ContextMenuStrip = ResultActivityControlContextMenuStrip;
            callTree.EndInit();
        }

        private IEnumerable<Column> AllColumns => new[]
        {
            columnPerformancePrefix, stickyHeader, mainColumn, columnPerformanceClockTime, columnPerformanceCPUTime,
            columnPerformanceClockTimeTotal, columnPerformanceCPUTimeTotal, columnPerformanceClockTime2Runtime,
            columnPerformanceCPUTime2Runtime, columnPerformanceClockTotalTime2Runtime, columnPerformanceCPUTotalTime2Runtime,
            columnPerformanceDeltaClockTimeOwn, columnPerformanceDeltaClockTimeOwnPercent, columnPerformanceDeltaClockTimeTotal,
            columnPerformanceDeltaClockTimeTotalPercent, columnPerformanceDeltaCPUTimeOwn, columnPerformanceDeltaCPUTimeOwnPercent,
            columnPerformanceDeltaCPUTimeTotal, columnPerformanceDeltaCPUTimeTotalPercent, columnPerformanceSampleCount
        };

        /// <summary>The deltas show only while a snapshot is compared; the thread column only by thread.</summary>
        protected void InitializeTreeColumns()
        {
            bool compare = CachedPerformanceEvents?.ReferenceNode != null;
            foreach (Column column in AllColumns.Where(c => c.Name.Contains("Delta")))
            {
                column.Active = compare;
            }
            stickyHeader.Active = isInitialized;
            columnPerformanceSampleCount.Active = false;
        }

        protected virtual void OnGetChildren(object sender, GetChildrenEventArgs e)
        {
            if (e.Row.Item is CallTreeNode2 instrumented)
            {
                e.Children = instrumented.Children;
                return;
            }
            if (!(e.Row.Item is CallTreeNode4) && RootNodes != null)
            {
                List<CallTreeNode4> roots = RootNodes.OfType<CallTreeNode4>().ToList();
                SortNodes(roots);
                e.Children = roots.Count == RootNodes.Count ? (IList)roots : RootNodes;
                return;
            }
            List<CallTreeNode4> children = (e.Row.Item as CallTreeNode4)?.Children ?? CachedPerformanceEvents?.Children;
            if (children == null)
            {
                return;
            }
            children = children.Where(c => c != null).ToList();
            SortNodes(children);
            e.Children = children;
        }

        private static double Percent(long part, long whole) => whole == 0 ? 0d : Math.Round(100d * part / whole, 0);

        protected virtual void OnGetCellData(object sender, GetCellDataEventArgs e)
        {
            double ms = CpuFrequency / 1000d;
            if (e.Row.Item is CallTreeNode2 instrumented && e.Column != null)
            {
                switch (e.Column.Name)
                {
                    case "columnPerformanceThreadId":
                        e.CellData.Value = host?.GetFunctionNameById(instrumented.ThreadId);
                        break;
                    case "columnPerformanceNameFunction":
                        bool native = false;
                        e.CellData.Value = CommonTools.GetLocatorText(ref native, null, instrumented.LocatorInfo, UseLineLevel);
                        break;
                    case "columnPerformanceClockTime":
                        e.CellData.Value = (instrumented.ownTime / ms).ToString("N2");
                        break;
                    case "columnPerformanceClockTimeTotal":
                        e.CellData.Value = (instrumented.totalTime / ms).ToString("N2");
                        break;
                    case "columnPerformanceSampleCount":
                        e.CellData.Value = instrumented.numberOfCalls;
                        break;
                }
                return;
            }
            CallTreeNode4 node = e.Row.Item as CallTreeNode4;
            if (node == null || e.Column == null)
            {
                return;
            }
            switch (e.Column.Name)
            {
                case "columnPerformancePrefix":
                    CommonTools.SetPrefixCellData(e, false);
                    break;
                case "columnPerformanceThreadId":
                    if (node.ThreadId != 0)
                    {
                        e.CellData.Value = host?.GetFunctionNameById(node.ThreadId);
                    }
                    break;
                case "columnPerformanceNameFunction":
                    if (node is ThreadSummaryNode)
                    {
                        e.CellData.Value = "<Thread " + host?.GetFunctionNameById(node.ThreadId) + ">";
                    }
                    else if (node is FunctionRowItem group)
                    {
                        e.CellData.Value = group.Name;
                    }
                    else
                    {
                        bool isNative = false;
                        e.CellData.Value = CommonTools.GetLocatorText(ref isNative, null, node.LocatorInfo, UseLineLevel);
                        host?.CommonTools?.AddTooltipAndSource(e, node.LocatorInfo?.FunctionInfo);
                    }
                    break;
                case "columnPerformanceClockTime":
                    e.CellData.Value = (node.ClockTime / ms).ToString("N2");
                    break;
                case "columnPerformanceCPUTime":
                    e.CellData.Value = (node.CpuTime / ms).ToString("N2");
                    break;
                case "columnPerformanceClockTimeTotal":
                    e.CellData.Value = (node.ClockTotalTime / ms).ToString("N2");
                    break;
                case "columnPerformanceCPUTimeTotal":
                    e.CellData.Value = (node.CpuTotalTime / ms).ToString("N2");
                    break;
                case "columnPerformanceClockTime2Runtime":
                    e.CellData.Value = Percent(node.ClockTime, RootClockTimeTotal);
                    break;
                case "columnPerformanceCPUTime2Runtime":
                    e.CellData.Value = Percent(node.CpuTime, RootCpuTimeTotal);
                    break;
                case "columnPerformanceClockTotalTime2Runtime":
                    e.CellData.Value = Percent(node.ClockTotalTime, RootClockTimeTotal);
                    break;
                case "columnPerformanceCPUTotalTime2Runtime":
                    e.CellData.Value = Percent(node.CpuTotalTime, RootCpuTimeTotal);
                    break;
                case "columnPerformanceDeltaClockTimeOwn":
                    e.CellData.Value = node.ClockTimeDifference / ms;
                    ApplyDeltaStyle(e.CellData, node.ClockTimeDifference);
                    break;
                case "columnPerformanceDeltaClockTimeTotal":
                    e.CellData.Value = node.ClockTotalTimeDifference / ms;
                    ApplyDeltaStyle(e.CellData, node.ClockTotalTimeDifference);
                    break;
                case "columnPerformanceDeltaCPUTimeOwn":
                    e.CellData.Value = node.CpuTimeDifference / ms;
                    ApplyDeltaStyle(e.CellData, node.CpuTimeDifference);
                    break;
                case "columnPerformanceDeltaCPUTimeTotal":
                    e.CellData.Value = node.CpuTotalTimeDifference / ms;
                    ApplyDeltaStyle(e.CellData, node.CpuTotalTimeDifference);
                    break;
                case "columnPerformanceDeltaClockTimeOwnPercent":
                    e.CellData.Value = node.ClockTimeDiffPercent;
                    ApplyDeltaStyle(e.CellData, node.ClockTimeDiffPercent);
                    break;
                case "columnPerformanceDeltaClockTimeTotalPercent":
                    e.CellData.Value = node.ClockTotalTimeDiffPercent;
                    ApplyDeltaStyle(e.CellData, node.ClockTotalTimeDiffPercent);
                    break;
                case "columnPerformanceDeltaCPUTimeOwnPercent":
                    e.CellData.Value = node.CpuTimeDiffPercent;
                    ApplyDeltaStyle(e.CellData, node.CpuTimeDiffPercent);
                    break;
                case "columnPerformanceDeltaCPUTimeTotalPercent":
                    e.CellData.Value = node.CpuTotalTimeDiffPercent;
                    ApplyDeltaStyle(e.CellData, node.CpuTotalTimeDiffPercent);
                    break;
                case "columnPerformanceSampleCount":
                    e.CellData.Value = node.SampleCount;
                    break;
            }
        }

        /// <summary>Sorts by the tree's sort column.</summary>
        protected void SortNodes(List<CallTreeNode4> nodes)
        {
            if (nodes == null || callTree?.SortColumn == null)
            {
                return;
            }
            int direction = callTree.SortColumn.SortDirection == ListSortDirection.Ascending ? 1 : -1;
            Func<CallTreeNode4, long> value;
            switch (callTree.SortColumn.Name.TrimEnd('0'))
            {
                case "columnPerformanceClockTime":
                case "columnPerformanceClockTime2Runtime":
                    value = n => n.ClockTime;
                    break;
                case "columnPerformanceCPUTime":
                case "columnPerformanceCPUTime2Runtime":
                    value = n => n.CpuTime;
                    break;
                case "columnPerformanceClockTimeTotal":
                case "columnPerformanceClockTotalTime2Runtime":
                    value = n => n.ClockTotalTime;
                    break;
                case "columnPerformanceDeltaClockTimeOwn":
                    value = n => n.ClockTimeDifference;
                    break;
                case "columnPerformanceDeltaClockTimeTotal":
                    value = n => n.ClockTotalTimeDifference;
                    break;
                case "columnPerformanceDeltaCPUTimeOwn":
                    value = n => n.CpuTimeDifference;
                    break;
                case "columnPerformanceDeltaCPUTimeTotal":
                    value = n => n.CpuTotalTimeDifference;
                    break;
                case "columnPerformanceSampleCount":
                    value = n => n.SampleCount;
                    break;
                case "columnPerformanceThreadId":
                    value = n => n.ThreadId;
                    break;
                case "columnPerformanceNameFunction":
                    nodes.Sort((a, b) => direction * string.Compare(a.LocatorInfo?.FunctionInfo?.FullQualifiedMethodName, b.LocatorInfo?.FunctionInfo?.FullQualifiedMethodName, StringComparison.Ordinal));
                    return;
                default:
                    value = n => n.CpuTotalTime;
                    break;
            }
            nodes.Sort((a, b) => direction * value(a).CompareTo(value(b)));
        }

        /// <summary>A growth red with a plus sign, a shrinkage green.</summary>
        protected void ApplyDeltaStyle(CellData cellData, double delta)
        {
            if (delta == 0 || double.IsNaN(delta) || double.IsInfinity(delta))
            {
                cellData.Format = "{0:n2}";
                return;
            }
            StyleDelta style = new StyleDelta { ForeColor = delta > 0 ? Color.Red : Color.Green };
            cellData.Format = delta > 0 ? "+{0:n2}" : "{0:n2}";
            cellData.EvenStyle = new Style(cellData.EvenStyle, style);
            cellData.OddStyle = new Style(cellData.OddStyle, style);
        }

        /// <summary>A progress column's value: a share of 0..100 drawn as a bar.</summary>
        protected void FormatProgressColumn(CellData cellData, double value)
        {
            cellData.Value = double.IsNaN(value) || double.IsInfinity(value) ? 0d : Math.Round(value, 2);
            cellData.Format = "{0:N2}";
        }

        protected void SetBusyCursor()
        {
            UiHelper.InvokeAsync(this, () => Cursor = Cursors.WaitCursor);
        }

        /// <summary>Empties the view's tree; the message shows where the rows would be.</summary>
        protected void EmptyTreeWithMessage(string message)
        {
            VirtualTreeEx tree = InnerTreeControls.FirstOrDefault(t => t != null);
            if (tree == null)
            {
                return;
            }
            tree.DataSource = string.IsNullOrEmpty(message) ? new ArrayList() : new ArrayList { message };
            tree.UpdateRows();
            Cursor = Cursors.Default;
        }

        /// <summary>The trees draw each row's text inside its cell.</summary>
        protected void SetupRowRectangleClipped()
        {
            foreach (VirtualTreeEx tree in InnerTreeControls.Where(t => t != null))
            {
                tree.ShowIndentIndication = false;
            }
        }

        /// <summary>Shows the processor-time columns in CPU mode and the clock-time ones otherwise.</summary>
        protected void ChangeModeThreadCPUContextSwitchOnTree(bool cpuMode, VirtualTreeEx tree, Column[] columns)
        {
            foreach (Column column in columns.Where(c => c != null))
            {
                column.Active = column.Name.Contains("CPU") == cpuMode;
            }
            tree?.UpdateRows();
        }

        #endregion

        #region the views' commands

        public virtual void ApplyColumnSettings(bool cpuMode = true)
        {
            ChangeModeThreadCPUContextSwitchOnTree(cpuMode, callTree, new[]
            {
                columnPerformanceCPUTime, columnPerformanceCPUTimeTotal, columnPerformanceClockTime, columnPerformanceClockTimeTotal
            });
        }

        public virtual void ApplyDisplayOptions(string filterString, bool simpleClassNameOnly)
        {
            callTree?.UpdateRowData();
        }

        public virtual void ApplyPercentageZoom(double percentageScale)
        {
            ApplyZoom(percentageScale);
        }

        public virtual void ApplySortOrder(string sortColumnName, bool recalculateTotal)
        {
            if (recalculateTotal)
            {
                RebuildCallTree(true);
            }
            callTree?.UpdateRows();
        }

        public virtual void ClearCachedData()
        {
            cachedItems = null;
            cachedStackInfo = null;
            cachedParent = null;
        }

        public virtual void ClearData()
        {
            CachedPerformanceEvents = null;
            ClearCachedData();
        }

        public virtual void ClearState()
        {
            ClearCachedData();
            CurrentTimeRestriction = null;
        }

        public virtual void ResetState()
        {
            ClearCachedData();
        }

        public virtual void RefreshChildren()
        {
            callTree?.UpdateRows();
        }

        public virtual void RefreshContent()
        {
            callTree?.UpdateRows();
        }

        public virtual void RefreshData()
        {
            RebuildCallTree(true);
        }

        public override void RefreshDataViewAfterFilteringDataSource()
        {
            RefreshContent();
        }

        public override void RefreshDataAfterFilteringDataSource()
        {
            RefreshData();
        }

        /// <summary>By thread (one branch per thread) or for all threads together.</summary>
        public virtual void SetCallerMode(bool byThread)
        {
            SetThreadColumnActive(byThread);
        }

        public virtual void SetThreadColumnActive(bool byThread)
        {
            isInitialized = byThread;
            cachedParent = null;
        }

        /// <summary>Per source line or per function.</summary>
        public virtual void SetLineLevel(bool useLineLevel)
        {
            UseLineLevel = useLineLevel;
            cachedParent = null;
        }

        internal virtual void UpdateTimelineTab(Options options)
        {
        }

        #endregion

        #region copy and export: the names the subclasses give the tree commands

        protected override void CopyFunctionName(VirtualTreeEx virtualTree) => CopySelectedFunctionName(virtualTree);

        protected override void CopyStackToClipboard(VirtualTreeEx virtualTree) => CopyLocatorToClipboard(virtualTree);

        protected override void CopySingleRow(VirtualTreeEx virtualTree, List<Column> columns, GetCellDataHandler getCellData)
            => CopySelectedRow(virtualTree, columns, getCellData);

        protected override void CopyMultipleRows(VirtualTreeEx virtualTree, List<Column> columns, GetCellDataHandler getCellData)
            => ExportRowsToAscii(virtualTree, columns, getCellData);

        protected override void ExportTreeToAscii(VirtualTreeEx virtualTree, List<Column> columns, GetCellDataHandler getCellData)
            => ExportCompleteInfo(virtualTree, columns, getCellData);

        protected virtual void CopySelectedFunctionName(VirtualTreeEx virtualTree) => base.CopyFunctionName(virtualTree);

        protected virtual void CopyLocatorToClipboard(VirtualTreeEx virtualTree) => base.CopyStackToClipboard(virtualTree);

        protected virtual void CopySelectedRow(VirtualTreeEx virtualTree, List<Column> columns, GetCellDataHandler getCellData)
            => base.CopySingleRow(virtualTree, columns, getCellData);

        protected virtual void ExportRowsToAscii(VirtualTreeEx virtualTree, List<Column> columns, GetCellDataHandler getCellData)
            => base.CopyMultipleRows(virtualTree, columns, getCellData);

        protected virtual void ExportCompleteInfo(VirtualTreeEx virtualTree, List<Column> columns, GetCellDataHandler getCellData)
            => base.ExportTreeToAscii(virtualTree, columns, getCellData);

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ownedResource?.Dispose();
                ownedResource = null;
            }
            base.Dispose(disposing);
        }
    }
}
