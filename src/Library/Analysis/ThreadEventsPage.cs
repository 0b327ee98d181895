/*
 * Loads thread events from a binary trace file and shows them in a virtual tree, either as a flat
 * sortable list or aggregated into a call-stack tree. LoadEvents reads the records in order and
 * pairs each event flagged with bit 128 with the next closing event on the same native thread to
 * get its duration and CPU duration. Records with Operation 127 feed native-to-managed thread ID
 * maps, and stack sites and absolute times are attached as each record is read. The tree pulls
 * rows through OnGetChildren and cell values through OnGetCellData, and both branch on the Group
 * By Stack button. Text and time-range filtering happen inside those callbacks, and the grouped
 * tree is cached in groupedRoot until a load, filter tick or time-range change clears it.
 * Selection changes compute chart highlight times on a thread-pool thread, then apply them on the
 * UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using Infralution.Controls;
using Infralution.Controls.VirtualTree;

using Pelreza.Common;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Controls;
using Pelreza.RuntimeAnalyzer.Forms;
using Pelreza.SpeedTrace.TraceAnalyzer;

namespace Analysis
{
    /// <summary>
    /// Tab page that owns the event tree, its toolbar and the parsed events; host, timeRange and
    /// components are not declared here and come from TreeResultControl.
    /// </summary>
    internal sealed class ThreadEventsPage : TreeResultControl, ITimelineView, IDisposable
    {
        /// <summary>
        /// Cached root of the stack tree used in group-by-stack mode. LoadEvents, filter ticks and
        /// ResetGroupedCache set it to null, and the GroupedRoot getter rebuilds it on demand.
        /// </summary>
        private ThreadEventNode                 groupedRoot;
        /// <summary>
        /// lastFilterTextBox, lastFilterText and lastFilterTime together form a short-lived cache
        /// that GetFilterText uses to avoid rebuilding the wildcard on repeated calls.
        /// </summary>
        private ToolStripTextBox                lastFilterTextBox;
        private string                          lastFilterText;
        /// <summary>
        /// Bucket for events that have no stack site. BuildStackTree recreates it on every build,
        /// and OnGetGroupedCellData compares rows to it by reference to label them "&lt;not
        /// captured&gt;".
        /// </summary>
        private ThreadEventNode                 notCapturedNode;
        /// <summary>
        /// Debounce timer for the filter box; every keystroke replaces it with a new instance.
        /// </summary>
        private System.Windows.Forms.Timer      filterTimer;
        /// <summary>
        /// Full event list from the last load. ShowEvents makes it the tree's DataSource,
        /// OnSortColumnChanged sorts it in place, and GetThreadNameAt and the highlight worker read
        /// it.
        /// </summary>
        private List<ThreadEvent>               events;
        private ToolStripContainer              toolStripContainer;
        private ToolStrip                       toolStrip;
        private ToolStripLabel                  filterLabel;
        private ToolStripTextBox                filterTextBox;
        private ToolStripButton                 instantFilterButton;
        private ToolStripSeparator              filterSeparator;
        private ToolStripButton                 groupByStackButton;
        private ToolStripSeparator              mappingSeparator;
        private ToolStripButton                 showMappingButton;
        private Column                          columnPrefix;
        private Column                          columnTime;
        private Column                          columnAbsoluteTime;
        private Column                          columnOperation;
        private Column                          columnThreadId;
        private Column                          columnManagedThreadId;
        private Column                          columnStack;
        private Column                          columnParentThreadId;
        private Column                          columnParentManagedThreadId;
        private Column                          columnDuration;
        private Column                          columnCpuDuration;
        private Column                          columnCount;
        private Column                          columnStackId;
        private Column                          columnIsAlive;
        private VirtualTreeEx3                  threadEventsTree;

        /// <summary>
        /// The tree must exist before the SelectionChanged handler is attached, so InitializeTree
        /// runs first.
        /// </summary>
        internal ThreadEventsPage(IAnalysisContext context) : base(context)
        {
            InitializeTree();
            threadEventsTree.SelectionChanged += this.OnSelectionChanged;
        }

        /// <summary>
        /// Alpha 0 makes this SpringGreen fully transparent; the value is passed to the host's
        /// HighlightRanges and HighlightTimes calls.
        /// </summary>
        protected override Color SelectionColor
        {
            get { return Color.FromArgb(0, Color.SpringGreen); }
        }

        /// <summary>
        /// Filled from Operation 127 records and cleared per thread when that thread's closing
        /// event is read. LoadEvents never empties these fields, so entries survive across loads.
        /// </summary>
        readonly Dictionary<long, long>                                    managedToNativeThreadIds = new Dictionary<long, long>();
        readonly Dictionary<long, long>                                    nativeToManagedThreadIds = new Dictionary<long, long>();
        private DateTime lastFilterTime = DateTime.MinValue;
        /// <summary>
        /// Times currently handed to the chart. They are replaced only inside the ChartSyncObject
        /// lock on the UI thread.
        /// </summary>
        private List<DateTime>                                             highlightedTimes = new List<DateTime>();
        /// <summary>
        /// Every bit-128 event, keyed by native ThreadId, so that a later Operation 127 record can
        /// fill in its managed thread IDs. The field persists across loads.
        /// </summary>
        readonly Dictionary<long, ThreadEvent>                             createdEvents = new Dictionary<long, ThreadEvent>();

        /// <summary>
        /// A new time range changes which events pass MatchesFilter, so the grouped cache is
        /// dropped and the rows are re-queried.
        /// </summary>
        public override void OnTimeRangeChanged(TimeRangeEventArgs e)
        {
            base.OnTimeRangeChanged(e);
            this.ResetGroupedCache();
            threadEventsTree.UpdateRows();
        }

        /// <summary>
        /// Returns at once. UpdateSelectionHighlights does the filtering on a pool thread and
        /// marshals back to the UI thread itself.
        /// </summary>
        private void OnSelectionChanged(object sender, EventArgs e)
        {
            ThreadPool.QueueUserWorkItem(this.UpdateSelectionHighlights);
        }

        /// <summary>
        /// Opens the stack and source view for the current selection, passing the most specific
        /// locator available as the starting frame.
        /// </summary>
        private void ShowTriggerStacks()
        {
            IStackInfo stack = this.GetSelectedStack();
            if (stack == null)
            {
                return;
            }
            var threadEvent = threadEventsTree.SelectedItem as ThreadEvent;
            var node = threadEventsTree.SelectedItem as ThreadEventNode;
            LocatorInfo locator = null;
            if (threadEvent != null)
            {
                // A flat event uses frame 0 of its IPStack as the locator, or null when the stack
                // is empty.
                locator = threadEvent.StackSite.IPStack.Count > 0 ? threadEvent.StackSite.IPStack[0] : null;
            }
            else if (node != null)
            {
                // A grouped node already carries the locator of the frame it aggregates.
                locator = node.LocatorInfo;
            }
            host.JobDispatcher.ShowStackAndSource(stack, string.Empty, host.Options, "Thread Events - Trigger Stacks", locator);
        }

        /// <summary>
        /// Also used as the file extension in ITimelineView.SetSiteFilter.
        /// </summary>
        public override string StatusText
        {
            get { return ".drtte"; }
        }

        public override List<VirtualTreeEx> InnerTreeControls
        {
            get { return new List<VirtualTreeEx> {threadEventsTree}; }
        }

        public override void SetZoom(double zoom)
        {
            // Null trees are dropped before the host applies the zoom level.
            var trees = InnerTreeControls.Where(tree => tree != null).ToList();
            host.CommonTools.SetZoom(trees, zoom);
        }

        /// <summary>
        /// Copies the method name, without arguments, of frame 0 of the selected stack; nothing is
        /// copied when nothing is selected.
        /// </summary>
        protected override void CopyFunctionName(VirtualTreeEx tree)
        {
            var stack = this.GetSelectedStack();

            if (stack == null)
            {
                return;
            }

            Clipboard.SetText(stack.Stack[0].MethodNameWithoutArgs);
        }

        protected override void CopyMultipleRows(VirtualTreeEx tree, List<Column> columns, GetCellDataHandler handler)
        {
            CommonTools.ExportCompleteInfoToAscii<ThreadEvent>(tree, columns, handler);
        }

        protected override void CopySingleRow(VirtualTreeEx tree, List<Column> columns, GetCellDataHandler handler)
        {
            CommonTools.CopySingleRow<ThreadEvent>(tree.SelectedRow, columns, handler);
        }

        /// <summary>
        /// Swaps the extension of the given file for StatusText; for example "run.dat" becomes
        /// "run.drtte". It then loads that file and decrements pendingCount[0] when done.
        /// </summary>
        void ITimelineView.SetSiteFilter(string fileName, int[] pendingCount)
        {
            fileName = Path.ChangeExtension(fileName, StatusText);
            LoadEventsFromFile(fileName, pendingCount);
        }

        void ITimelineView.ClearFilters()
        {
            // Binds the loaded events to the tree and sorts them by time.
            ShowEvents();
        }

        void ITimelineView.ExportData()
        {
            // Drops only the grouped cache; the next GroupedRoot access rebuilds it.
            ResetGroupedCache();
        }

        void ITimelineView.RefreshChart()
        {
            // Empties the tree by clearing both the selection and the DataSource.
            ClearView();
        }

        /// <summary>
        /// Wires the designer-built tree into this page. InitializeComponent must run first because
        /// every statement below dereferences controls it creates.
        /// </summary>
        private void InitializeTree()
        {
            InitializeComponent();
            threadEventsTree.AllowAutoScrollMainColumn = true;
            threadEventsTree.ShowRootRow = false;
            threadEventsTree.GetChildren += OnGetChildren;
            threadEventsTree.CellDataHandler = OnGetCellData;
            threadEventsTree.Dock = DockStyle.Fill;
            threadEventsTree.Visible = true;
            // A negative indent offset shifts the rows left by 20.
            threadEventsTree.IndentOffset = -20;
            threadEventsTree.SortColumnChanged += this.OnSortColumnChanged;
            threadEventsTree.ContextMenuStrip = this.ResultActivityControlContextMenuStrip;
            threadEventsTree.CellDoubleClick += this.OnCellDoubleClick;
            // InitializeComponent does not place the tree in the container, so it is added to the
            // content panel here.
            toolStripContainer.ContentPanel.Controls.Add(threadEventsTree);
            threadEventsTree.GetBinding += host.CommonTools.OnGetBinding;
            this.SetZoom(1);
            // Only these five columns are registered for highlighting; the highlight text itself
            // is set in OnFilterTextChanged.
            threadEventsTree.HighlightColumns.Clear();
            threadEventsTree.HighlightColumns.Add(columnOperation.Name);
            threadEventsTree.HighlightColumns.Add(columnParentThreadId.Name);
            threadEventsTree.HighlightColumns.Add(columnThreadId.Name);
            threadEventsTree.HighlightColumns.Add(columnStack.Name);
            threadEventsTree.HighlightColumns.Add(columnIsAlive.Name);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        /// <summary>
        /// Returns the cached stack tree, rebuilding it from the current DataSource when it is null
        /// or has Count 0. An empty result therefore rebuilds on every access.
        /// </summary>
        ThreadEventNode GroupedRoot
        {
            get
            {
                if (this.groupedRoot != null)
                {
                    if (this.groupedRoot.Count > 0)
                    {
                        return this.groupedRoot;
                    }
                }

                // A null DataSource gives an empty root from BuildStackTree rather than null.
                var data = threadEventsTree.DataSource as List<ThreadEvent>;
                var cache = BuildStackTree(data);
                this.groupedRoot = cache;
                return this.groupedRoot;
            }
        }

        /// <summary>
        /// Supplies tree children. In grouped mode the work moves to GetGroupedChildren; otherwise
        /// only the hidden root row (level 0), whose Item is the DataSource list, gets children, so
        /// event rows are leaves.
        /// </summary>
        private void OnGetChildren(object sender, GetChildrenEventArgs e)
        {
            if (this.groupByStackButton.Checked)
            {
                this.GetGroupedChildren(sender, e);
                return;
            }

            if (e.Row.Level == 0)
            {
                var children = new List<ThreadEvent>();
                var data = e.Row.Item as List<ThreadEvent>;
                if (data == null)
                {
                    return;
                }

                // Fetched once before the loop so every row is tested against the same wildcard.
                var filterText = GetFilterText(filterTextBox);
                var noOfLines = data.Count;
                var index = 0.0;
                var task = host.UpdateProgressStart("Thread event processing...");
                var showPInvoke = this.showMappingButton.Checked;

                foreach (var item in data)
                {
                    index++;
                    // Progress runs from 1/n to 1; for example, with 4 events it reports 0.25,
                    // 0.5, 0.75 and 1.0.
                    task.Set(index / noOfLines);
                    // Events with Operation 127 are hidden unless the Show Mapping button is
                    // checked.
                    if (item.Operation == 127 && !showPInvoke)
                    {
                        continue;
                    }

                    if (this.MatchesFilter(item, filterText))
                    {
                        children.Add(item);
                    }
                }

                task.End();
                e.Children = children;
            }
        }

        /// <summary>
        /// Returns the wildcard for the box's text. When called again for the same box within 0.2
        /// s, it returns the cached wildcard without reading the text again.
        /// </summary>
        private string GetFilterText(ToolStripTextBox comboBox)
        {
            if (comboBox == this.lastFilterTextBox)
            {
                if ((DateTime.Now - this.lastFilterTime).TotalSeconds < 0.2)
                {
                    return this.lastFilterText;
                }
            }
            var filterText = ToWildcard(comboBox.Text);
            this.lastFilterText = filterText;
            this.lastFilterTextBox = comboBox;
            this.lastFilterTime = DateTime.Now;
            return filterText;
        }

        /// <summary>
        /// Wraps lower-cased text in stars; for example "Main" becomes "*main*". Null or empty text
        /// is returned unchanged, which IsEmptyFilter treats as no filter.
        /// </summary>
        private static string ToWildcard(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            return "*" + text.ToLower() + "*";
        }

        /// <summary>
        /// Accepts an event when it lies inside the time range and the filter text matches its
        /// operation name, thread ID, parent thread ID, managed flag or stack text, checked in that
        /// order.
        /// </summary>
        private bool MatchesFilter(ThreadEvent threadEvent, string filter)
        {
            // The range check is inclusive at both ends and runs even when instant mode or an
            // empty filter would accept everything else.
            if (this.timeRange != null)
            {
                if (threadEvent.AbsoluteTime < this.timeRange.StartTime || threadEvent.AbsoluteTime > this.timeRange.EndTime)
                {
                    return false;
                }
            }
            // In instant mode the text never removes rows; OnFilterTextChanged has already set it
            // as the tree's HighlightText.
            if (this.instantFilterButton.Checked)
            {
                return true;
            }
            if (IsEmptyFilter(filter))
            {
                return true;
            }

            // The argument usually already comes from ToWildcard, so "main" arrives as "*main*"
            // and is wrapped again here to give "**main**".
            var filterText = "*" + filter.ToLower() + "*";
            if (threadEvent.OperationName != null)
            {
                if (Utility.IsMatch(filterText, threadEvent.OperationName.ToLower()))
                {
                    return true;
                }
            }
            if (Utility.IsMatch(filterText, threadEvent.ThreadId.ToString()))
            {
                return true;
            }
            if (Utility.IsMatch(filterText, threadEvent.ParentThreadId.ToString()))
            {
                return true;
            }
            if (Utility.IsMatch(filterText, threadEvent.IsManaged.ToString()))
            {
                return true;
            }

            // Stack text is built with the same arguments as the Stack column, so the filter
            // matches what that column shows. The match uses the singly wrapped filter, and ?.
            // passes null on when no text is produced.
            var stackText = host.CommonTools.GetStackText(threadEvent.StackSite, 40, null);
            if (Utility.IsMatch(filter.ToLower(), stackText?.ToLower()))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Treats null, empty and all-star strings as no filter; for example "**" trims to "" and
        /// returns true.
        /// </summary>
        private static bool IsEmptyFilter(string filter)
        {
            if (string.IsNullOrEmpty(filter))
            {
                return true;
            }

            filter = filter.Trim('*');
            if (string.IsNullOrEmpty(filter))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds the grouped tree. The root totals every event that passes the filter, and each
        /// event then walks its IPStack frames, adding its count and durations to one node per kept
        /// frame. For example, stacks [A,B] and [A,C] give root 2, A 2, B 1 and C 1.
        /// </summary>
        private ThreadEventNode BuildStackTree(List<ThreadEvent> data)
        {
            // A fresh bucket is created on every build, so totals from an earlier build never
            // carry over.
            this.notCapturedNode = new ThreadEventNode();
            var cache = new ThreadEventNode();
            if (data == null)
            {
                return cache;
            }
            // Key under which the not-captured bucket hangs from the root.
            var info = new LocatorInfo(0L, null);

            var filterText = GetFilterText(filterTextBox);
            var noOfLines = data.Count;
            var index = 0.0;
            var task = host.UpdateProgressStart("Thread event processing...");
            var showPInvoke = this.showMappingButton.Checked;
            foreach (var item in data)
            {
                index++;
                task.Set(index / noOfLines);
                if (item.Operation == 127 && !showPInvoke)
                {
                    continue;
                }

                if (this.MatchesFilter(item, filterText))
                {
                    cache.Count += 1L;
                    cache.Duration += item.Duration;
                    cache.CpuDuration += item.CpuDuration;
                    // The root keeps the Operation of the last matching event, and child nodes
                    // copy their parent's Operation when they are created.
                    cache.Operation = (uint) item.Operation;
                    var site = item.StackSite;
                    // Events without a stack count toward the root and the bucket but add no frame
                    // nodes.
                    if (site == null)
                    {
                        this.notCapturedNode.Count += 1L;
                        this.notCapturedNode.Duration += item.Duration;
                        this.notCapturedNode.CpuDuration += item.CpuDuration;
                        continue;
                    }

                    var vtChild = cache;
                    // The path starts at the root; each kept frame descends one level, creating
                    // the child node on first use.
                    foreach (var locatorInfo in site.IPStack)
                    {
                        // Excluded or disallowed frames are skipped without ending the walk, so
                        // the next kept frame attaches to the last kept node.
                        if (CommonTools.IsExcludedMethod(locatorInfo.FunctionInfo?.FunctionName))
                        {
                            continue;
                        }

                        if (!CommonTools.IsLocatorInfoAllowed(null, locatorInfo))
                        {
                            continue;
                        }

                        // The child dictionary is reused across frames; a node found for the same
                        // LocatorInfo key accumulates the new event.
                        ThreadEventNode vtleaf;
                        if (vtChild.LocatorInfo2ChildNodes.ContainsKey(locatorInfo))
                        {
                            vtleaf = vtChild.LocatorInfo2ChildNodes[locatorInfo] as ThreadEventNode;
                        }
                        else
                        {
                            vtleaf = new ThreadEventNode();
                            vtChild.LocatorInfo2ChildNodes[locatorInfo] = vtleaf;
                            vtleaf.Operation = vtChild.Operation;
                        }

                        // A stored value that is not a ThreadEventNode casts to null and that
                        // frame is skipped.
                        if (vtleaf == null)
                        {
                            continue;
                        }

                        vtleaf.LocatorInfo = locatorInfo;
                        vtleaf.Count += 1L;
                        vtleaf.Duration += item.Duration;
                        vtleaf.CpuDuration += item.CpuDuration;
                        vtChild = vtleaf;
                    }
                }
            }
            task.End();
            // The bucket is attached only when at least one event lacked a stack, so an empty
            // "<not captured>" row never appears.
            if (this.notCapturedNode.Count > 0L)
            {
                cache.LocatorInfo2ChildNodes[info] = this.notCapturedNode;
            }
            return cache;
        }

        /// <summary>
        /// Grouped-mode children. Level 0 yields the single root row, level 1 is that root row and
        /// expands itself, and deeper rows list their frame children in the current sort order.
        /// </summary>
        private void GetGroupedChildren(object sender, GetChildrenEventArgs e)
        {
            // Hierarchic selection is switched on whenever grouped children are requested.
            threadEventsTree.UseHierachicSelection = true;

            if (e.Row.Level == 0)
            {
                // Reading GroupedRoot here builds the tree on first access after a reset.
                var rows = new List<ThreadEventNode> { this.GroupedRoot };
                e.Children = rows;
                return;
            }

            if (e.Row.Level == 1)
            {
                // Opens the root row automatically so the first frame level shows without a click.
                e.Row.Expand();
            }

            var node = e.Row.Item as ThreadEventNode;
            if (node == null)
            {
                return;
            }

            // The values are copied into a new list so sorting never reorders the node's own
            // dictionary.
            var childRows = new List<ThreadEventNode>(node.LocatorInfo2ChildNodes.Values.OfType<ThreadEventNode>());
            this.SortGroupedRows(childRows);
            e.Children = childRows;
        }

        /// <summary>
        /// Passes one of the row's thread IDs to the host, chosen by the column under the cursor.
        /// Grouped nodes are not ThreadEvent rows, so the handler does nothing in grouped mode.
        /// </summary>
        private void OnCellDoubleClick(object sender, EventArgs e)
        {
            var row = threadEventsTree.SelectedItem as ThreadEvent;
            if (row == null)
            {
                return;
            }

            // HotColumn is the column under the pointer; it is null when no column is under it.
            var column = threadEventsTree.HotColumn;
            if (column != null)
            {
                if (column == this.columnParentManagedThreadId)
                {
                    this.host.ReleaseLocator(row.ManagedParentThreadId);
                    return;
                }

                if (column == this.columnManagedThreadId)
                {
                    this.host.ReleaseLocator(row.ManagedThreadId);
                    return;
                }

                if (column == this.columnParentThreadId)
                {
                    this.host.ClearThreadState(row.ParentThreadId);
                    return;
                }

                if (column == this.columnThreadId)
                {
                    this.host.ClearThreadState(row.ThreadId);
                    return;
                }
            }
        }

        /// <summary>
        /// Sorts the flat event list in place for the current sort column and then reassigns it as
        /// DataSource. Columns without a case keep their current order, and any exception is
        /// swallowed, which leaves the list unchanged or partly sorted.
        /// </summary>
        private void OnSortColumnChanged(object sender, EventArgs e)
        {
            try
            {
                var items = threadEventsTree.DataSource as List<ThreadEvent>;
                if (items == null)
                {
                    return;
                }

                // multi flips the comparer sign; for example, a descending column gives -1, so
                // larger values come first.
                int multi = threadEventsTree.SortColumn.SortDirection == ListSortDirection.Ascending ? 1 : -1;

                switch (threadEventsTree.SortColumn.Name)
                {
                    case "columnThreadEvents_Time":
                    case "columnThreadEvents_AbsoluteTime":
                        {
                            // Both time columns sort by RelativeTime.
                            items.Sort((a, b) => Math.Sign(a.RelativeTime - b.RelativeTime) * multi);
                            break;
                        }
                    // Groups rows by the managed flag; ties within a group stay in ascending
                    // RelativeTime order whatever the direction.
                    case "columnThreadEvents_IsAlive":
                        {
                            items.Sort((a, b) =>
                            {
                                // In most cases below, equal keys fall back to ascending
                                // RelativeTime without multi, so ties stay oldest first in either
                                // direction.
                                if (a.IsManaged == b.IsManaged)
                                {
                                    return Math.Sign(a.RelativeTime - b.RelativeTime);
                                }
                                if (a.IsManaged)
                                {
                                    return multi;
                                }
                                return -multi;
                            });
                            break;
                        }
                    case "columnThreadEvents_Operation":
                        {
                            items.Sort((a, b) =>
                            {
                                if (a.OperationName == b.OperationName)
                                {
                                    return Math.Sign(a.RelativeTime - b.RelativeTime);
                                }
                                return string.Compare(a.OperationName, b.OperationName) * multi;
                            });
                            break;
                        }
                    case "columnThreadEvents_ThreadID":
                        {
                            items.Sort((a, b) =>
                            {
                                if (a.ThreadId == b.ThreadId)
                                {
                                    return Math.Sign(a.RelativeTime - b.RelativeTime);
                                }
                                return Math.Sign(a.ThreadId - b.ThreadId) * multi;
                            });
                            break;
                        }
                    case "columnThreadEvents_ParentThreadID":
                        {
                            items.Sort((a, b) =>
                            {
                                if (a.ParentThreadId == b.ParentThreadId)
                                {
                                    return Math.Sign(a.RelativeTime - b.RelativeTime);
                                }
                                return Math.Sign(a.ParentThreadId - b.ParentThreadId) * multi;
                            });
                            break;
                        }
                    // Orders rows by the Rank of the matching host thread. Events whose managed ID
                    // matches no thread fall back to native ThreadId, and in ascending order they
                    // sort after the matched ones.
                    case "columnThreadEvents_ManagedThreadId":
                        {
                            items.Sort((a, b) =>
                            {
                                var athread = this.host.ThreadList.FirstOrDefault(t => t.ThreadId == a.ManagedThreadId);
                                var bthread = this.host.ThreadList.FirstOrDefault(t => t.ThreadId == b.ManagedThreadId);

                                if (athread == null && bthread == null)
                                {
                                    if (a.ThreadId == b.ThreadId)
                                    {
                                        return Math.Sign(a.RelativeTime - b.RelativeTime) * multi;
                                    }
                                    return Math.Sign(a.ThreadId - b.ThreadId) * multi;
                                }
                                if (athread == null)
                                {
                                    return multi;
                                }
                                if (bthread == null)
                                {
                                    return -multi;
                                }
                                if (athread.Rank == bthread.Rank)
                                {
                                    return Math.Sign(a.RelativeTime - b.RelativeTime) * multi;
                                }
                                return Math.Sign(athread.Rank - bthread.Rank) * multi;
                            });
                            break;
                        }
                    case "columnThreadEvents_ParentManagedThreadID":
                        {
                            items.Sort((a, b) =>
                            {
                                var anativeThreadId = this.host.ThreadList.FirstOrDefault(t => t.ThreadId == a.ManagedParentThreadId);
                                var bnativeThreadId = this.host.ThreadList.FirstOrDefault(t => t.ThreadId == b.ManagedParentThreadId);

                                if (anativeThreadId == null && bnativeThreadId == null)
                                {
                                    if (a.ThreadId == b.ThreadId)
                                    {
                                        return Math.Sign(a.RelativeTime - b.RelativeTime) * multi;
                                    }
                                    return Math.Sign(a.ThreadId - b.ThreadId) * multi;
                                }
                                if (anativeThreadId == null)
                                {
                                    return multi;
                                }
                                if (bnativeThreadId == null)
                                {
                                    return -multi;
                                }
                                if (anativeThreadId.Rank == bnativeThreadId.Rank)
                                {
                                    return Math.Sign(a.RelativeTime - b.RelativeTime) * multi;
                                }
                                return Math.Sign(anativeThreadId.Rank - bnativeThreadId.Rank) * multi;
                            });
                            break;
                        }
                    case "columnThreadEvents_Duration":
                        {
                            items.Sort((a, b) =>
                            {
                                if (a.Duration == b.Duration)
                                {
                                    return Math.Sign(a.RelativeTime - b.RelativeTime);
                                }
                                return Math.Sign(a.Duration - b.Duration) * multi;
                            });
                            break;
                        }
                    case "columnThreadEvents_CPUDuration":
                        {
                            items.Sort((a, b) =>
                            {
                                if (a.CpuDuration == b.CpuDuration)
                                {
                                    return Math.Sign(a.RelativeTime - b.RelativeTime);
                                }
                                return Math.Sign(a.CpuDuration - b.CpuDuration) * multi;
                            });
                            break;
                        }
                    // A missing StackSite counts as site ID 0.
                    case "columnThreadEvents_StackID":
                        {
                            items.Sort((a, b) =>
                            {
                                var siteIdA = 0;
                                var siteIdB = 0;
                                if (a.StackSite != null)
                                {
                                    siteIdA = (int) a.StackSite.SiteId;
                                }
                                if (b.StackSite != null)
                                {
                                    siteIdB = (int) b.StackSite.SiteId;
                                }
                                return Math.Sign(siteIdA - siteIdB) * multi;
                            });
                            break;
                        }
                    // Compares the fully qualified method name of IPStack frame 0. A missing
                    // stack, frame or function gives an empty string, which sorts before named
                    // methods when ascending.
                    case "columnThreadEvents_Stack":
                        {
                            items.Sort((a, b) =>
                            {
                                var methodA = string.Empty;
                                var methodB = string.Empty;
                                if (a != null)
                                {
                                    var frameCount = a.StackSite?.IPStack?.Count;
                                    if (frameCount > 0)
                                    {
                                        methodA = a.StackSite.IPStack[0].FunctionInfo?.FullQualifiedMethodName ?? string.Empty;
                                    }
                                }
                                if (b != null)
                                {
                                    var frameCount = b.StackSite?.IPStack?.Count;
                                    if (frameCount > 0)
                                    {
                                        methodB = b.StackSite.IPStack[0].FunctionInfo?.FullQualifiedMethodName ?? string.Empty;
                                    }
                                }
                                var r = String.Compare(methodA, methodB);
                                if (r == 0)
                                {
                                    return Math.Sign(a.RelativeTime - b.RelativeTime);
                                }
                                return r * multi;
                            });
                            break;
                        }
                }

                // Assigning the list again makes the tree rebuild its rows in the new order.
                threadEventsTree.DataSource = items;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Fills one cell for the flat view, or hands off to OnGetGroupedCellData in grouped mode.
        /// Any exception leaves the cell empty.
        /// </summary>
        private void OnGetCellData(object sender, GetCellDataEventArgs e)
        {
            try
            {
                if (this.groupByStackButton.Checked)
                {
                    OnGetGroupedCellData(sender, e);
                    return;
                }

                // Applied to both row styles because alternate rows draw with different style
                // objects.
                e.CellData.OddStyle.CompatibleTextRendering = false;
                e.CellData.EvenStyle.CompatibleTextRendering = false;

                var row = e.Row.Item as ThreadEvent;
                if (row == null)
                {
                    return;
                }

                switch (e.Column.Name)
                {
                    case "columnThreadEvents_Time":
                        {
                            // Converts ticks to milliseconds; for example, RelativeTime 2,500,000
                            // with ClockSpeed 1,000,000 gives 2500 and shows as "2,500.00"
                            // (separator depends on culture).
                            var value = (row.RelativeTime / (double) host.ClockSpeed) * 1000.0;
                            e.CellData.Value = value;
                            e.CellData.Format = "{0:N2}";
                            break;
                        }
                    case "columnThreadEvents_AbsoluteTime":
                        {
                            // Six fractional digits show microseconds.
                            e.CellData.Value = row.AbsoluteTime.ToString("HH:mm:ss.ffffff");
                            break;
                        }
                    case "columnThreadEvents_IsAlive":
                        {
                            e.CellData.Value = row.IsManaged;
                            break;
                        }
                    // Rows with bit 128 clear show their stored Duration. Rows with bit 128 still
                    // set show a grey running value computed from the host's current time.
                    case "columnThreadEvents_Duration":
                        {
                            if ((row.Operation & 128) == 0)
                            {
                                if (row.Duration <= 0)
                                {
                                    break;
                                }

                                var value = (row.Duration / (double) host.ClockSpeed) * 1000.0;
                                e.CellData.Value = value;
                                e.CellData.Format = "{0:N2}";
                                break;
                            }
                            // A host with no current time shows nothing for bit-128 rows.
                            if (host.NowTime <= 0)
                            {
                                break;
                            }

                            // Running time since the event, with LastClearTime also subtracted;
                            // for example, NowTime 9000, LastClearTime 1000 and RelativeTime 3000
                            // give 5000 ticks.
                            var runtime = host.NowTime - host.LastClearTime - row.RelativeTime;
                            if (runtime <= 0)
                            {
                                break;
                            }

                            {
                                var value = (runtime / (double) host.ClockSpeed) * 1000.0;
                                e.CellData.Value = value;
                                e.CellData.Format = "{0:N2}";
                                // A new Style is assigned to both references, so setting ForeColor
                                // on one changes this cell alone and leaves the shared template
                                // styles untouched.
                                e.CellData.OddStyle = e.CellData.EvenStyle = new Style(e.CellData.EvenStyle);
                                e.CellData.OddStyle.ForeColor = Color.DarkGray;
                            }
                            break;
                        }
                    // CPU duration shows only when positive; bit-128 rows also turn grey because
                    // their value comes from the post-load CpuTime calculation in LoadEvents.
                    case "columnThreadEvents_CPUDuration":
                        {
                            if (row.CpuDuration <= 0 || row.CpuDuration <= 0)
                            {
                                break;
                            }

                            var value = (row.CpuDuration / (double) host.ClockSpeed) * 1000.0;
                            e.CellData.Value = value;
                            e.CellData.Format = "{0:N2}";
                            if ((row.Operation & 128) == 0)
                            {
                                break;
                            }

                            e.CellData.OddStyle = e.CellData.EvenStyle = new Style(e.CellData.EvenStyle);
                            e.CellData.OddStyle.ForeColor = Color.DarkGray;
                            break;
                        }
                    case "columnThreadEvents_Operation":
                        {
                            e.CellData.Value = row.OperationName;
                            break;
                        }
                    case "columnThreadEvents_ThreadID":
                        {
                            // The host turns the ID into display text; rows whose IsManaged flag
                            // is false are drawn red.
                            e.CellData.Value = this.host.GetFunctionNameById(row.ThreadId);
                            if (!row.IsManaged)
                            {
                                e.CellData.OddStyle = e.CellData.EvenStyle = new Style(e.CellData.EvenStyle);
                                e.CellData.OddStyle.ForeColor = Color.Red;
                            }
                            break;
                        }
                    case "columnThreadEvents_ManagedThreadId":
                        {
                            // A managed ID of 0 leaves the cell empty, but the red colouring still
                            // applies when IsManaged is false.
                            if (row.ManagedThreadId != 0)
                            {
                                e.CellData.Value = this.host.GetFunctionNameById(row.ManagedThreadId);
                            }
                            if (!row.IsManaged)
                            {
                                e.CellData.OddStyle = e.CellData.EvenStyle = new Style(e.CellData.EvenStyle);
                                e.CellData.OddStyle.ForeColor = Color.Red;
                            }
                            break;
                        }
                    case "columnThreadEvents_ParentThreadID":
                        {
                            // A parent ID of 0 leaves the cell empty.
                            if (row.ParentThreadId == 0)
                            {
                                break;
                            }
                            e.CellData.Value = this.host.GetFunctionNameById(row.ParentThreadId);
                            break;
                        }
                    case "columnThreadEvents_ParentManagedThreadID":
                        {
                            if (row.ManagedParentThreadId == 0)
                            {
                                break;
                            }
                            e.CellData.Value = this.host.GetFunctionNameById(row.ManagedParentThreadId);
                            break;
                        }
                    // Shows the formatted stack text and attaches tooltip and source for Stack
                    // frame 0. ToolTip is assigned last, so it always ends as the unformatted
                    // stack text.
                    case "columnThreadEvents_Stack":
                        {
                            var value = host.CommonTools.GetStackText(row.StackSite, 40, null);
                            if (string.IsNullOrEmpty(value))
                            {
                                break;
                            }

                            e.CellData.Value = CommonTools.FormatStackText(value);
                            if (row.StackSite.Stack.Count > 0)
                            {
                                host.CommonTools.AddTooltipAndSource(e, row.StackSite.Stack[0]);
                            }
                            e.CellData.ToolTip = value;
                            break;
                        }
                    case "columnThreadEvents_StackID":
                        {
                            var value = row.StackSite.SiteId;
                            e.CellData.Value = value;
                            break;
                        }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the stack info for the selected grouped node through CommonTools.
        /// </summary>
        private IStackInfo GetSelectedGroupedStack()
        {
            return CommonTools.GetStackInfo<ThreadEventNode>(threadEventsTree, false, true);
        }

        /// <summary>
        /// Fills one cell of the grouped view. Level 1 is the root and shows "&lt;All&gt;" in the
        /// Operation and Stack columns; deeper rows show their own totals and frame text.
        /// </summary>
        private void OnGetGroupedCellData(object sender, GetCellDataEventArgs e)
        {
            try
            {
                // The default style is set first so the text-rendering flags below apply to it.
                host.CommonTools.SetDefaultCellStyle(e);
                e.CellData.OddStyle.CompatibleTextRendering = false;
                e.CellData.EvenStyle.CompatibleTextRendering = false;
                var row = e.Row.Item as ThreadEventNode;
                if (row == null)
                {
                    return;
                }

                switch (e.Column.Name)
                {
                    case "columnThreadEvents_Prefix":
                        {
                            ApplyPrefixCell(e);
                            break;
                        }
                    case "columnThreadEvents_Count":
                        {
                            e.CellData.Value = row.Count;
                            e.CellData.Format = "{0:N0}";
                            break;
                        }
                    case "columnThreadEvents_Operation":
                        {
                            // Root-level rows show "<All>"; deeper rows show the operation
                            // inherited in BuildStackTree.
                            e.CellData.Value = e.Row.Level > 1 ? row.OperationName : "<All>";
                            break;
                        }
                    case "columnThreadEvents_Duration":
                        {
                            if (row.Duration <= 0)
                            {
                                break;
                            }

                            var value = (row.Duration / (double) host.ClockSpeed) * 1000.0;
                            e.CellData.Value = value;
                            e.CellData.Format = "{0:N2}";
                            break;
                        }
                    case "columnThreadEvents_CPUDuration":
                        {
                            if (row.CpuDuration <= 0)
                            {
                                break;
                            }

                            var value = (row.CpuDuration / (double) host.ClockSpeed) * 1000.0;
                            e.CellData.Value = value;
                            e.CellData.Format = "{0:N2}";
                            break;
                        }
                    case "columnThreadEvents_Stack":
                        {
                            try
                            {
                                var is64Bit = false;
                                if (e.Row.Level == 1)
                                {
                                    e.CellData.Value = "<All>";
                                }
                                else
                                {
                                    // Compared by reference with the bucket from the latest
                                    // BuildStackTree.
                                    if (row == this.notCapturedNode)
                                    {
                                        e.CellData.Value = "<not captured>";
                                    }
                                    else
                                    {
                                        // is64Bit is only an output slot for GetLocatorText; its
                                        // value is not used afterwards.
                                        var value = CommonTools.GetLocatorText(ref is64Bit, null, row.LocatorInfo, true);
                                        e.CellData.Value = value;

                                        if (row.LocatorInfo.FunctionInfo != null)
                                        {
                                            host.CommonTools.AddTooltipAndSource(e, row.LocatorInfo.FunctionInfo);
                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }
                            break;
                        }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Exposed as static internal so the prefix cell is filled through the same CommonTools
        /// call with the flag set to false.
        /// </summary>
        internal static void ApplyPrefixCell(GetCellDataEventArgs e)
        {
            CommonTools.SetPrefixCellData(e, false);
        }

        /// <summary>
        /// Sorts grouped child rows for the tree's sort column; other columns leave the dictionary
        /// order as it is.
        /// </summary>
        private void SortGroupedRows(List<ThreadEventNode> rows)
        {
            if (rows == null)
            {
                return;
            }
            int multi = threadEventsTree.SortColumn.SortDirection == ListSortDirection.Ascending ? 1 : -1;
            switch (threadEventsTree.SortColumn.Name)
            {
                case "columnThreadEvents_Count":
                    {
                        rows.Sort((a, b) => Math.Sign(a.Count - b.Count) * multi);
                        break;
                    }
                case "columnThreadEvents_Operation":
                    {
                        rows.Sort((a, b) => String.Compare(a.OperationName, b.OperationName) * multi);
                        break;
                    }
                case "columnThreadEvents_Duration":
                    {
                        rows.Sort((a, b) => Math.Sign(a.Duration - b.Duration) * multi);
                        break;
                    }
                case "columnThreadEvents_CPUDuration":
                    {
                        rows.Sort((a, b) => Math.Sign(a.CpuDuration - b.CpuDuration) * multi);
                        break;
                    }
                // Both stack columns sort by frame text, because grouped nodes carry a locator,
                // not a stack ID.
                case "columnThreadEvents_StackID":
                case "columnThreadEvents_Stack":
                    {
                        rows.Sort((a, b) =>
                        {
                            var is64Bit = false;
                            var locatorA = CommonTools.GetLocatorText(ref is64Bit, null, a.LocatorInfo, true);
                            var locatorB = CommonTools.GetLocatorText(ref is64Bit, null, b.LocatorInfo, true);

                            return String.Compare(locatorA, locatorB) * multi;
                        });
                        break;
                    }
            }
        }

        /// <summary>
        /// Switches the columns between the two modes. Count and the stack-centred layout belong to
        /// grouped mode; the time, operation, thread and IsAlive columns belong to the flat list.
        /// </summary>
        private void UpdateGroupingMode(object sender, EventArgs e)
        {
            columnCount.Active = this.groupByStackButton.Checked;

            columnTime.Active = !this.groupByStackButton.Checked;
            columnAbsoluteTime.Active = !this.groupByStackButton.Checked;
            columnOperation.Active = !this.groupByStackButton.Checked;
            columnThreadId.Active = !this.groupByStackButton.Checked;
            columnParentThreadId.Active = !this.groupByStackButton.Checked;
            columnManagedThreadId.Active = !this.groupByStackButton.Checked;
            columnParentManagedThreadId.Active = !this.groupByStackButton.Checked;
            columnIsAlive.Active = !this.groupByStackButton.Checked;

            // In grouped mode Stack becomes the main column and the sort starts on Count. The tree
            // is built at once through GroupedRoot, before UpdateRows queries it.
            if (this.groupByStackButton.Checked)
            {
                threadEventsTree.MainColumn = columnStack;
                threadEventsTree.SortColumn = columnCount;
                threadEventsTree.PrefixColumn = columnPrefix;
                this.groupedRoot = this.GroupedRoot;
                columnStack.Width = 600;
            }
            else
            {
                // The flat view has no main or prefix column and sorts by time again.
                threadEventsTree.MainColumn = null;
                threadEventsTree.PrefixColumn = null;
                columnStack.Width = 300;
                threadEventsTree.SortColumn = columnTime;
            }
            threadEventsTree.UpdateRows();
        }

        /// <summary>
        /// Reads every record, pairs bit-128 events with their closing events, applies thread
        /// mappings and stack sites, and converts times. Returns an empty list when the file is
        /// missing.
        /// </summary>
        private List<ThreadEvent> LoadEvents(string fileName)
        {
            // Cleared first so the grouped view is rebuilt from the new data.
            this.groupedRoot = null;

            // Holds the latest unmatched bit-128 event for each native ThreadId; a second flagged
            // event on the same thread replaces the first.
            var openThreadEvents = new Dictionary<long, ThreadEvent>();
            var eList = new List<ThreadEvent>();
            if (!File.Exists(fileName))
            {
                return eList;
            }

            // FileShare.ReadWrite lets the file open while another handle has it open for writing.
            using (var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                using (var reader = new BinaryReader(fileStream))
                {
                    while (true)
                    {
                        // A null return marks the end of the stream and stops the loop.
                        var rtte = ThreadEvent.ReadEvent(reader, true);
                        if (rtte == null)
                        {
                            break;
                        }

                        eList.Add(rtte);
                        // A bit-128 event stays open until a later non-127 event on the same
                        // thread. Its Duration is set for now from the host's current time and the
                        // raw RelativeTime.
                        if ((rtte.Operation & 128) > 0)
                        {
                            openThreadEvents[rtte.ThreadId] = rtte;
                            var offset = this.host.NowTime - rtte.RelativeTime;
                            rtte.Duration = offset;
                            this.createdEvents[rtte.ThreadId] = rtte;
                        }
                        else if (rtte.Operation != 127)
                        {
                            // A closing event needs an open event on the same thread; otherwise it
                            // is removed and skipped with continue, so it gets no stack,
                            // AbsoluteTime or offset.
                            if (openThreadEvents.ContainsKey(rtte.ThreadId))
                            {
                                var setAliveEvent = openThreadEvents[rtte.ThreadId];
                                // For any closing operation except 47, the open event leaves the
                                // list and the closing event carries the durations. Example: open
                                // at raw 1000 with LoadTimeOffset 200 is stored as 800, and a
                                // close at raw 1500 gives 1500 - 200 - 800 = 500.
                                if (rtte.Operation != 47)
                                {
                                    eList.Remove(setAliveEvent);
                                    // StackAddress is used here as a CPU counter: CPU duration is
                                    // its difference between the two events. rtte still holds raw
                                    // time while setAliveEvent has already been shifted by
                                    // LoadTimeOffset, so the offset is subtracted here as well.
                                    rtte.Duration = rtte.RelativeTime - this.host.LoadTimeOffset - setAliveEvent.RelativeTime;
                                    rtte.CpuDuration = rtte.StackAddress - setAliveEvent.StackAddress;
                                }
                                else
                                {
                                    // For Operation 47 the open event stays listed with bit 128
                                    // cleared, so display and the post-load pass treat it as
                                    // finished, and it takes the durations itself.
                                    setAliveEvent.Operation -= 128;
                                    var rtteend = rtte.RelativeTime - this.host.LoadTimeOffset;
                                    setAliveEvent.Duration = rtteend - setAliveEvent.RelativeTime;
                                    setAliveEvent.CpuDuration = rtte.StackAddress - setAliveEvent.StackAddress;
                                }
                                // The thread becomes closed, so a later closing event for it is
                                // discarded.
                                openThreadEvents.Remove(rtte.ThreadId);
                            }
                            else
                            {
                                eList.Remove(rtte);
                                continue;
                            }
                            // The closing event takes the managed IDs first, and only then is the
                            // thread's mapping dropped.
                            this.AssignManagedThreadIds(rtte);
                            if (this.nativeToManagedThreadIds.ContainsKey(rtte.ThreadId))
                            {
                                var managedThreadId = this.nativeToManagedThreadIds[rtte.ThreadId];
                                this.nativeToManagedThreadIds.Remove(rtte.ThreadId);
                                this.managedToNativeThreadIds.Remove(managedThreadId);
                            }
                        }
                        else
                        {
                            // Operation 127 records define the mapping in both directions and copy
                            // the managed IDs onto any earlier bit-128 event for the thread and
                            // for its parent.
                            this.nativeToManagedThreadIds[rtte.ThreadId] = rtte.ManagedThreadId;
                            this.managedToNativeThreadIds[rtte.ManagedThreadId] = rtte.ThreadId;

                            // These records carry no duration and no CPU counter value.
                            rtte.Duration = 0;
                            rtte.StackAddress = 0;

                            ThreadEvent createdEvent;
                            if (createdEvents.TryGetValue(rtte.ThreadId, out createdEvent))
                            {
                                createdEvent.ManagedThreadId = rtte.ManagedThreadId;
                            }
                            if (createdEvents.TryGetValue(rtte.ParentThreadId, out createdEvent))
                            {
                                createdEvent.ManagedParentThreadId = rtte.ManagedParentThreadId;
                            }
                        }

                        // ProcessorId serves as the key into the host's stack-site table; 0 or an
                        // unknown key leaves StackSite null.
                        if (rtte.ProcessorId != 0)
                        {
                            if (this.host.StackSiteId2SiteInfo.ContainsKey(rtte.ProcessorId))
                            {
                                rtte.StackSite = this.host.StackSiteId2SiteInfo[rtte.ProcessorId];
                                if (this.host.Options.CaptureNativeFunctions)
                                {
                                    // The shared site object is changed, so the new SkipLevel
                                    // applies to every event that references it.
                                    rtte.StackSite.SkipLevel = 2;
                                }
                            }
                        }
                        // AbsoluteTime must come from the raw value before the offset is
                        // subtracted; the pairing above also relies on stored events already being
                        // shifted.
                        rtte.AbsoluteTime = this.host.ToDateTime(rtte.RelativeTime);
                        rtte.RelativeTime -= this.host.LoadTimeOffset;
                    }
                }
            }

            // Events still flagged after the whole file was read get CPU time measured up to the
            // thread's current CpuTime.
            foreach (var item in eList)
            {
                var cpuTime = 0L;
                // A thread matches by either its native or its managed ID; without a match cpuTime
                // stays 0.
                var threadInfo = this.host.ThreadList.FirstOrDefault(t => t.ThreadId == item.ThreadId || t.ThreadId == item.ManagedThreadId);
                if (threadInfo != null)
                {
                    cpuTime = threadInfo.CpuTime;
                }

                if ((item.Operation & 128) > 0)
                {
                    item.CpuDuration = cpuTime - item.StackAddress;
                }
            }

            return eList;
        }

        /// <summary>
        /// Copies managed IDs for the thread and its parent from the native map; IDs with no entry
        /// are left unchanged.
        /// </summary>
        private void AssignManagedThreadIds(ThreadEvent threadEvent)
        {
            if (this.nativeToManagedThreadIds.ContainsKey(threadEvent.ThreadId))
            {
                threadEvent.ManagedThreadId = this.nativeToManagedThreadIds[threadEvent.ThreadId];
            }
            if (this.nativeToManagedThreadIds.ContainsKey(threadEvent.ParentThreadId))
            {
                threadEvent.ManagedParentThreadId = this.nativeToManagedThreadIds[threadEvent.ParentThreadId];
            }
        }

        /// <summary>
        /// Updates the highlight text at once and restarts the debounce; each keystroke discards
        /// the pending timer, so only the last change within the interval triggers a refresh.
        /// </summary>
        private void OnFilterTextChanged(object sender, EventArgs e)
        {
            var filtertext = this.filterTextBox.Text;
            threadEventsTree.HighlightText = filtertext;
            if (this.filterTimer != null)
            {
                this.filterTimer.Stop();
                this.filterTimer.Dispose();
            }

            // Instant mode waits 100 ms, normal mode 250 ms.
            this.filterTimer = new System.Windows.Forms.Timer { Interval = this.instantFilterButton.Checked ? 100 : 250 };
            this.filterTimer.Tick += this.OnFilterTimerTick;
            this.filterTimer.Start();
        }

        /// <summary>
        /// Runs once per debounce. The timer is stopped here and disposed on the next text change.
        /// </summary>
        private void OnFilterTimerTick(object sender, EventArgs e)
        {
            this.groupedRoot = null;
            this.filterTimer.Stop();
            this.ApplyFilter(null, null);
        }

        /// <summary>
        /// Refreshes the tree inside the host's wait indicator. The finally block ends the wait
        /// even on the early return or an exception.
        /// </summary>
        private void ApplyFilter(object sender, EventArgs e)
        {
            try
            {
                var data = host;
                if (data != null && data.ProgressIndicator != null)
                {
                    data.ProgressIndicator.BeginWait(this);
                }
                // A null sender marks a timer tick. In instant mode such a tick only redraws cell
                // data, because MatchesFilter does not change the row set there.
                if (instantFilterButton.Checked && sender == null)
                {
                    threadEventsTree.UpdateRowData();
                    return;
                }
                threadEventsTree.UpdateRows();
            }
            finally
            {
                host?.ProgressIndicator?.EndWait(this);
            }
        }

        /// <summary>
        /// Loads the site file into events. The decrement always runs, because the catch swallows
        /// load errors, so a caller waiting on pendingCount[0] is not blocked by a failed load.
        /// </summary>
        private void LoadEventsFromFile(string fileName, int[] pendingCount)
        {
            // Set first so a failed load leaves an empty list instead of the previous events.
            this.events = new List<ThreadEvent>();
            try
            {
                this.events = LoadEvents(fileName);
                this.host.ShowStatusMessage(fileName, true);
            }
            catch
            {
            }
            Interlocked.Decrement(ref pendingCount[0]);
        }

        private void ShowEvents()
        {
            // Sorting starts on the Time column; with its designer direction Descending, unless
            // the user changed it, the newest events come first.
            threadEventsTree.SortColumn = columnTime;
            threadEventsTree.BeginInit();
            try
            {
                this.SetDataSource(this.events);
                // Called directly because assigning DataSource does not sort the list.
                this.OnSortColumnChanged(null, null);
                threadEventsTree.FocusRow = threadEventsTree.SelectedRow;
            }
            catch
            {
            }
            // Runs after the catch, so initialisation is ended even when binding fails.
            threadEventsTree.EndInit();
        }

        private void SetDataSource(List<ThreadEvent> data)
        {
            threadEventsTree.DataSource = data;
        }

        /// <summary>
        /// In flat mode returns the selected event's stack site, or null; in grouped mode returns
        /// the node stack from CommonTools.
        /// </summary>
        private IStackInfo GetSelectedStack()
        {
            var item = threadEventsTree.SelectedItem as ThreadEvent;
            if (!this.groupByStackButton.Checked)
            {
                return item?.StackSite;
            }
            else
            {
                return this.GetSelectedGroupedStack();
            }
        }

        private void ClearView()
        {
            threadEventsTree.SelectedItem = null;
            threadEventsTree.DataSource = null;
            threadEventsTree.UpdateRows();
        }

        /// <summary>
        /// Drops the cached tree and gives the not-captured bucket a fresh instance.
        /// </summary>
        private void ResetGroupedCache()
        {
            this.groupedRoot = null;
            this.notCapturedNode = new ThreadEventNode();
        }

        private void RefreshRows(object sender, EventArgs e)
        {
            threadEventsTree.UpdateRows();
        }

        private void OnGroupByStackCheckedChanged(object sender, EventArgs e)
        {
            UpdateGroupingMode(sender, e);
        }

        private void OnShowMappingCheckedChanged(object sender, EventArgs e)
        {
            // Showing or hiding Operation 127 events changes the row set, so all rows are queried
            // again.
            RefreshRows(sender, e);
        }

        private void OnInstantFilterCheckedChanged(object sender, EventArgs e)
        {
            // The button is the sender here, so ApplyFilter takes the full UpdateRows path.
            ApplyFilter(sender, e);
        }

        /// <summary>
        /// Returns the name valid for a native thread at a given time. It walks the events in
        /// AbsoluteTime order up to that time, and the last event for the thread decides the name.
        /// </summary>
        public string GetThreadNameAt(int threadId, DateTime time)
        {
            // Fallback name in lowercase hex; for example, thread 255 gives "ff".
            var name = threadId.ToString("x");

            var lastName = name;

            // OrderBy sorts a copy, so the tree's own ordering of events is unaffected.
            foreach (var item in this.events.OrderBy(item => item.AbsoluteTime))
            {
                if (item.AbsoluteTime > time)
                {
                    break;
                }

                if (item.ThreadId == threadId)
                {
                    // Managed events name the thread through the host from the managed ID;
                    // unmanaged events return it to the hex form.
                    if (item.IsManaged)
                    {
                        lastName = this.host.GetFunctionNameById(item.ManagedThreadId);
                    }
                    else
                    {
                        lastName = name;
                    }
                }
            }
            return lastName;
        }

        /// <summary>
        /// Disposes the designer components, then the base, and releases the tree reference last.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
            threadEventsTree = null;
        }

        /// <summary>
        /// Designer setup: creates the toolbar with the filter box and the three toggle buttons,
        /// and adds all fourteen columns to the tree. The column Name strings set here are the keys
        /// the cell, sort and grouping code switch on.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(ThreadEventsPage));
            toolStripContainer = new ToolStripContainer();
            toolStrip = new ToolStrip();
            filterLabel = new ToolStripLabel();
            filterTextBox = new ToolStripTextBox();
            instantFilterButton = new ToolStripButton();
            filterSeparator = new ToolStripSeparator();
            groupByStackButton = new ToolStripButton();
            mappingSeparator = new ToolStripSeparator();
            showMappingButton = new ToolStripButton();
            threadEventsTree = new VirtualTreeEx3();
            columnPrefix = new Column();
            columnTime = new Column();
            columnAbsoluteTime = new Column();
            columnOperation = new Column();
            columnThreadId = new Column();
            columnManagedThreadId = new Column();
            columnStack = new Column();
            columnParentThreadId = new Column();
            columnParentManagedThreadId = new Column();
            columnDuration = new Column();
            columnCpuDuration = new Column();
            columnCount = new Column();
            columnStackId = new Column();
            columnIsAlive = new Column();
            toolStripContainer.TopToolStripPanel.SuspendLayout();
            toolStripContainer.SuspendLayout();
            toolStrip.SuspendLayout();
            ((ISupportInitialize) threadEventsTree).BeginInit();
            this.SuspendLayout();
            // 
            // toolStripContainer
            // 
            toolStripContainer.ContentPanel.Margin = new Padding(4);
            toolStripContainer.ContentPanel.Size = new Size(500, 475);
            toolStripContainer.Dock = DockStyle.Fill;
            toolStripContainer.Location = new Point(0, 0);
            toolStripContainer.Margin = new Padding(4);
            toolStripContainer.Name = "toolStripContainerThreadEvents";
            toolStripContainer.Size = new Size(500, 500);
            toolStripContainer.TabIndex = 18;
            toolStripContainer.Text = "toolStripContainer3";
            toolStripContainer.TopToolStripPanel.Controls.Add(toolStrip);
            // 
            // toolStrip
            // 
            toolStrip.Dock = DockStyle.None;
            toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip.Items.AddRange(new ToolStripItem[]
            {
                filterLabel,
                filterTextBox,
                instantFilterButton,
                filterSeparator,
                groupByStackButton,
                mappingSeparator,
                showMappingButton
            });
            toolStrip.Location = new Point(3, 0);
            toolStrip.Name = "toolStrip1";
            toolStrip.Size = new Size(489, 25);
            toolStrip.TabIndex = 0;
            toolStrip.Text = "Instant Search (Threads Events)";
            // 
            // filterLabel
            // 
            filterLabel.Name = "toolStripLabel9";
            filterLabel.Size = new Size(36, 22);
            filterLabel.Text = "Filter:";
            // 
            // filterTextBox
            // 
            filterTextBox.Name = "toolStripTextBoxFilterThreadEvents";
            filterTextBox.Size = new Size(200, 25);
            filterTextBox.TextChanged += OnFilterTextChanged;
            // 
            // instantFilterButton
            // 
            instantFilterButton.CheckOnClick = true;
            instantFilterButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            instantFilterButton.Image = ImageResources.Search;
            instantFilterButton.ImageTransparentColor = Color.Magenta;
            instantFilterButton.Name = "toolStripButtonThreadEventsInstantFilter";
            instantFilterButton.Size = new Size(23, 22);
            instantFilterButton.Text = "Instant Search (Threads Events)";
            instantFilterButton.CheckedChanged += OnInstantFilterCheckedChanged;
            // 
            // filterSeparator
            // 
            filterSeparator.Name = "toolStripSeparator12";
            filterSeparator.Size = new Size(6, 25);
            // 
            // groupByStackButton
            // 
            groupByStackButton.CheckOnClick = true;
            groupByStackButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
            groupByStackButton.Image = (Image) resources.GetObject("toolStripButtonThreadEvents_GroupByStack.Image");
            groupByStackButton.ImageTransparentColor = Color.Magenta;
            groupByStackButton.Name = "toolStripButtonThreadEvents_GroupByStack";
            groupByStackButton.Size = new Size(91, 22);
            groupByStackButton.Text = "Group By Stack";
            groupByStackButton.CheckedChanged += OnGroupByStackCheckedChanged;
            // 
            // mappingSeparator
            // 
            mappingSeparator.Name = "toolStripSeparator31";
            mappingSeparator.Size = new Size(6, 25);
            // 
            // showMappingButton
            // 
            showMappingButton.CheckOnClick = true;
            showMappingButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
            showMappingButton.Image = (Image) resources.GetObject("toolStripButtonThreadEventsShowThreadAssignment.Image");
            showMappingButton.ImageTransparentColor = Color.Magenta;
            showMappingButton.Name = "toolStripButtonThreadEventsShowThreadAssignment";
            showMappingButton.Size = new Size(91, 22);
            showMappingButton.Text = "Show Mapping";
            showMappingButton.ToolTipText = "Show Thread Mapping Events";
            showMappingButton.CheckedChanged += OnShowMappingCheckedChanged;
            // 
            // threadEventsTree
            // 
            threadEventsTree.AllowAutoScrollMainColumn = false;
            threadEventsTree.CellDataHandler = null;
            threadEventsTree.ColumnCustomizeFormTitle = "Customize Columns";
            threadEventsTree.Columns.Add(columnPrefix);
            threadEventsTree.Columns.Add(columnTime);
            threadEventsTree.Columns.Add(columnAbsoluteTime);
            threadEventsTree.Columns.Add(columnOperation);
            threadEventsTree.Columns.Add(columnThreadId);
            threadEventsTree.Columns.Add(columnManagedThreadId);
            threadEventsTree.Columns.Add(columnStack);
            threadEventsTree.Columns.Add(columnParentThreadId);
            threadEventsTree.Columns.Add(columnParentManagedThreadId);
            threadEventsTree.Columns.Add(columnDuration);
            threadEventsTree.Columns.Add(columnCpuDuration);
            threadEventsTree.Columns.Add(columnCount);
            threadEventsTree.Columns.Add(columnStackId);
            threadEventsTree.Columns.Add(columnIsAlive);
            threadEventsTree.ContextMenuResetToDefaultsEnabled = true;
            threadEventsTree.DefaultRowStyle = null;
            threadEventsTree.EnableIndentIndication = true;
            threadEventsTree.ExpandOnDoubleClick = false;
            threadEventsTree.HighlightText = null;
            threadEventsTree.IsHighlightingActive = true;
            threadEventsTree.KeepSelection = true;
            threadEventsTree.Location = new Point(0, 0);
            threadEventsTree.MinLevel = 0;
            threadEventsTree.Name = "virtualTreeExThreadEvents";
            threadEventsTree.RowEvenStyleBackup = null;
            threadEventsTree.RowOddStyleBackup = null;
            threadEventsTree.RowStyle.BackColor = Color.White;
            threadEventsTree.ShowIndentIndication = false;
            threadEventsTree.StyleTemplate = (StyleTemplate) 3;
            threadEventsTree.TabIndex = 0;
            threadEventsTree.UseHierachicSelection = false;
            // 
            // columnPrefix
            // 
            columnPrefix.Caption = null;
            columnPrefix.MaxAutoSizeWidth = 18;
            columnPrefix.MinWidth = 16;
            columnPrefix.Name = "columnThreadEvents_Prefix";
            columnPrefix.Width = 16;
            // 
            // columnTime
            // 
            columnTime.Caption = "Time";
            columnTime.CellStyle.HorzAlignment = StringAlignment.Far;
            columnTime.Name = "columnThreadEvents_Time";
            columnTime.SortDirection = ListSortDirection.Descending;
            // 
            // columnAbsoluteTime
            // 
            columnAbsoluteTime.Caption = "Time";
            columnAbsoluteTime.CellStyle.HorzAlignment = StringAlignment.Far;
            columnAbsoluteTime.Name = "columnThreadEvents_AbsoluteTime";
            columnAbsoluteTime.SortDirection = ListSortDirection.Descending;
            // 
            // columnOperation
            // 
            columnOperation.Caption = "Operation";
            columnOperation.Name = "columnThreadEvents_Operation";
            columnOperation.Width = 150;
            // 
            // columnThreadId
            // 
            columnThreadId.Caption = "Thread Id";
            columnThreadId.CellStyle.HorzAlignment = StringAlignment.Far;
            columnThreadId.Name = "columnThreadEvents_ThreadID";
            columnThreadId.Width = 80;
            // 
            // columnManagedThreadId
            // 
            columnManagedThreadId.Active = false;
            columnManagedThreadId.Caption = "Managed Thread Id";
            columnManagedThreadId.CellStyle.HorzAlignment = StringAlignment.Far;
            columnManagedThreadId.Name = "columnThreadEvents_ManagedThreadId";
            // 
            // columnStack
            // 
            columnStack.Caption = "Creation Stack";
            columnStack.Name = "columnThreadEvents_Stack";
            columnStack.Width = 400;
            // 
            // columnParentThreadId
            // 
            columnParentThreadId.Caption = "Parent Thread Id";
            columnParentThreadId.CellStyle.HorzAlignment = StringAlignment.Far;
            columnParentThreadId.Name = "columnThreadEvents_ParentThreadID";
            columnParentThreadId.Width = 80;
            // 
            // columnParentManagedThreadId
            // 
            columnParentManagedThreadId.Active = false;
            columnParentManagedThreadId.Caption = "Managed Parent Thread Id";
            columnParentManagedThreadId.CellStyle.HorzAlignment = StringAlignment.Far;
            columnParentManagedThreadId.Name = "columnThreadEvents_ParentManagedThreadID";
            // 
            // columnDuration
            // 
            columnDuration.Caption = "Duration [ms]";
            columnDuration.CellStyle.HorzAlignment = StringAlignment.Far;
            columnDuration.Name = "columnThreadEvents_Duration";
            columnDuration.SortDirection = ListSortDirection.Descending;
            // 
            // columnCpuDuration
            // 
            columnCpuDuration.Caption = "CPU Duration [ms]";
            columnCpuDuration.CellStyle.HorzAlignment = StringAlignment.Far;
            columnCpuDuration.Image = (Image) resources.GetObject("columnThreadEvents_CPUDuration.Image");
            columnCpuDuration.Name = "columnThreadEvents_CPUDuration";
            columnCpuDuration.SortDirection = ListSortDirection.Descending;
            // 
            // columnCount
            // 
            columnCount.Active = false;
            columnCount.Caption = "Count";
            columnCount.CellStyle.HorzAlignment = StringAlignment.Far;
            columnCount.Name = "columnThreadEvents_Count";
            columnCount.SortDirection = ListSortDirection.Descending;
            columnCount.Width = 60;
            // 
            // columnStackId
            // 
            columnStackId.Active = false;
            columnStackId.Caption = "Stack Id";
            columnStackId.CellStyle.HorzAlignment = StringAlignment.Far;
            columnStackId.Name = "columnThreadEvents_StackID";
            // 
            // columnIsAlive
            // 
            columnIsAlive.Caption = "Is Alive?";
            columnIsAlive.CellStyle.HorzAlignment = StringAlignment.Center;
            columnIsAlive.Name = "columnThreadEvents_IsAlive";
            columnIsAlive.Width = 80;
            // 
            // ThreadEventsPage
            // 
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(toolStripContainer);
            this.Name = "ThreadEventsControlPage";
            this.Size = new Size(500, 500);
            toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            toolStripContainer.TopToolStripPanel.PerformLayout();
            toolStripContainer.ResumeLayout(false);
            toolStripContainer.PerformLayout();
            toolStrip.ResumeLayout(false);
            toolStrip.PerformLayout();
            ((ISupportInitialize) threadEventsTree).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Runs on a pool thread. It collects the times of the selected events, or in grouped mode
        /// the filtered events whose site ID appears under the selected nodes, then applies them to
        /// the chart on the UI thread. Any exception is swallowed.
        /// </summary>
        private void UpdateSelectionHighlights(object state)
        {
            try
            {
                List<DateTime> highlightTimes;
                if (!groupByStackButton.Checked)
                {
                    // In flat mode each selected event contributes its AbsoluteTime.
                    highlightTimes = threadEventsTree.SelectedItems.OfType<ThreadEvent>().Select(item => item.AbsoluteTime).ToList();
                }
                else
                {
                    // Site IDs are gathered from the selected nodes with nulls removed; a matching
                    // event needs a stack site whose ID is in this list.
                    var siteIds = threadEventsTree.SelectedItems.OfType<ThreadEventNode>()
                        .SelectMany(node => CollectSiteStack(node))
                        .Where(site => site != null)
                        .Select(site => site.SiteId)
                        .ToList();
                    // Uses the host's filter helper rather than the page's cached GetFilterText.
                    var filterText = host.CommonTools.GetFilterText(filterTextBox);
                    highlightTimes = events
                        .Where(item => MatchesFilter(item, filterText))
                        .Where(item => item.StackSite != null && siteIds.Contains(item.StackSite.SiteId))
                        .Select(item => item.AbsoluteTime)
                        .ToList();
                }

                // Blocks the pool thread until the UI update is done, so the chart and the stack
                // view change together.
                UiHelper.InvokeSynchronously(this, () =>
                {
                    lock (host.ChartSyncObject)
                    {
                        // The previous list goes to HighlightRanges before the field is replaced
                        // and the new times are passed to HighlightTimes; the lock keeps this swap
                        // consistent with other chart work.
                        host.HighlightRanges(highlightedTimes, SelectionColor);
                        highlightedTimes = highlightTimes;
                        host.HighlightTimes(highlightTimes, SelectionColor);
                    }
                    // Runs on the UI thread after the highlights, so the stack view follows the
                    // same selection.
                    ShowTriggerStacks();
                });
            }
            catch
            {
            }
        }
    }
}
