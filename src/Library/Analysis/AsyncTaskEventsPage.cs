/*
 * Shows async task start and stop events from a trace as rows of a virtual tree, with filtering,
 * sorting and a stack view for the selected row. SetSiteFilter parses the raw data into a list of
 * events, pairing each stop record with the open start record of the same task id. ClearFilters
 * then binds that list to the tree and sorts it by the current sort column. The tree's hidden root
 * row holds the whole list, and GetChildren builds the visible rows from it, resolving each
 * event's call stacks on first use and dropping rows outside the time range or filter text. Cell
 * data, the stack sorts and GetSelectedStackSite all read the stack sites that GetChildren fills
 * in on the shared event objects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using Infralution.Controls.VirtualTree;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Forms;
using System.Windows.Forms;
using Pelreza.SpeedTrace.TraceAnalyzer;
using Pelreza.Common;
using Pelreza.RuntimeAnalyzer.Controls;
using System.Threading;

namespace Analysis
{
    internal sealed class AsyncTaskEventsPage : TreeResultControl, ITimelineView
    {
        /// <summary>
        /// Open only while GetSortedAsyncEvents parses a file; it is closed and reset to null
        /// before that method returns.
        /// </summary>
        private FileStream isoStoreFile = null;
        /// <summary>
        /// Recreated on every filter keystroke, so only the last keystroke within the interval
        /// triggers a filter pass.
        /// </summary>
        private System.Windows.Forms.Timer filterUpdateTimer;
        /// <summary>
        /// Parsed events of the last load; this same list object is bound as the tree's DataSource
        /// and is sorted in place by the sort handler.
        /// </summary>
        private List<AsyncTasktEventInfo> aysncEventList = new List<AsyncTasktEventInfo>();
        private ToolStripContainer toolStripContainerAsyncEvents;
        private ToolStrip toolStripAsyncEvents;
        private ToolStripLabel toolStripLabel4;
        private ToolStripLabel toolStripLabel6;
        private ToolStripTextBox toolStripTextBoxFilterAsyncEvents;
        private ToolStripButton toolStripButtonDebugInstantFilter;
        private Column columnAsyncEventsOperationName;
        private Column columnAsyncEventsTaskId;
        private Column columnAsyncEventsTaskStatus;
        private Column columnAsyncEventsDuration;
        private Column columnAsyncEventsStartTime;
        private Column columnAsyncEventsStartAbsoluteTime;
        private Column columnAsyncEventsStartThread;
        private Column columnAsyncEventsStopTime;
        private Column columnAsyncEventsStopAbsoluteTime;
        private Column columnAsyncEventsStopThread;
        private Column columnAsyncEventsStartStack;
        private Column columnAsyncEventsStopStack;
        private VirtualTreeEx virtualTreeExAsyncEvents;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton toolStripButtonShowHexEditor;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Initialize must run first because it creates the tree through InitializeComponent; only
        /// then can the selection mode and the remaining event handlers be attached to it.
        /// </summary>
        internal AsyncTaskEventsPage(IAnalysisContext controller) : base(controller)
        {
            Initialize();

            virtualTreeExAsyncEvents.SelectionMode = Infralution.Controls.VirtualTree.SelectionMode.Extended;
            virtualTreeExAsyncEvents.CellDoubleClick +=
                new EventHandler(AsyncEventsControl_CellDoubleClick);

            virtualTreeExAsyncEvents.SelectionChanged += AsyncTaskEventsControl_SelectionChanged;
        }

        /// <summary>
        /// Alpha 0 makes the colour fully transparent, so only its RGB part differs from any other
        /// colour with alpha 0.
        /// </summary>
        protected override Color SelectionColor
        {
            get
            {
                return Color.FromArgb(0, Color.LawnGreen);
            }
        }

        /// <summary>
        /// UpdateRows makes the tree query its rows again, which runs GetChildren and so
        /// FilterDataRow against the new time range.
        /// </summary>
        public override void OnTimeRangeChanged(TimeRangeEventArgs e)
        {
            base.OnTimeRangeChanged(e);
            virtualTreeExAsyncEvents.UpdateRows();
        }

        /// <summary>
        /// Start times highlighted for the previous selection, kept so the next selection change
        /// can pass them back to HighlightRanges.
        /// </summary>
        private List<DateTime> highlightedTriggerStartTimes = new List<DateTime>();
        /// <summary>
        /// Runs under the chart's sync object so the removal of old highlights and the setting of
        /// new ones happen as one step for the chart. Afterwards the stack of the selected row is
        /// shown, start or stop stack depending on the selected column.
        /// </summary>
        private void AsyncTaskEventsControl_SelectionChanged(object sender, EventArgs e)
        {
            lock (host.ChartSyncObject)
            {
                // Removing highlight from triggers
                host.HighlightRanges(highlightedTriggerStartTimes, SelectionColor);
                // One entry per selected event, its start time; with three rows selected, three
                // times are highlighted.
                List<DateTime> x = new List<DateTime>(virtualTreeExAsyncEvents.SelectedItems.OfType<AsyncTasktEventInfo>().Select(delegate (AsyncTasktEventInfo item) { return item.StartInfo.AbsoluteTime; }).ToList());

                // Highlighting triggers of selected childs
                host.HighlightTimes(x, SelectionColor);
                highlightedTriggerStartTimes = x;
            }

            IStackInfo stackSite = GetSelectedStackSite();
            if (stackSite == null)
            {
                return;
            }

            host.JobDispatcher.ShowStackAndSource(stackSite, string.Empty, host.Options, "AsyncEvents - Trigger Stack", null);
        }

        /// <summary>
        /// This value is also used as the file extension of the async event data file in
        /// SetSiteFilter and GetSortedAsyncEvents.
        /// </summary>
        public override string StatusText
        {
            get
            {
                return ".rtaso";
            }
        }

        public override List<VirtualTreeEx> InnerTreeControls
        {
            get
            {
                // A new list is built on each call; it always holds just this page's one tree.
                return new List<VirtualTreeEx> { virtualTreeExAsyncEvents };
            }
        }

        public override void SetZoom(double factor)
        {
            // The tree list is taken before base.SetZoom runs, and the same trees then get their
            // row sizes adapted to the factor.
            List<VirtualTreeEx> treesToAdapt = InnerTreeControls.Where(x => x != null).ToList();

            base.SetZoom(factor);

            host.CommonTools.AdaptRowSizes(treesToAdapt, factor);
        }

        /// <summary>
        /// Copies the top frame's method name of the start or stop stack, depending on the selected
        /// column; nothing is copied when no event row is selected.
        /// </summary>
        protected override void CopyFunctionName(VirtualTreeEx sender)
        {
            IStackInfo stackSite = GetSelectedStackSite();
            if (stackSite == null)
            {
                return;
            }
            Clipboard.SetText(stackSite.Stack[0].MethodNameWithoutArgs);
        }

        protected override void CopyMultipleRows(VirtualTreeEx sender, List<Column> columnList,
            GetCellDataHandler getCellDataEventHandler)
        {
            CommonTools.ExportCompleteInfoToAscii<AsyncTasktEventInfo>(sender,
                columnList, getCellDataEventHandler);
        }

        protected override void CopySingleRow(VirtualTreeEx sender, List<Column> columnList,
            GetCellDataHandler getCellDataEventHandler)
        {
            CommonTools.ExportSelectedRowInfoToAscii<AsyncTasktEventInfo>(
                sender.SelectedRow, columnList, getCellDataEventHandler);
        }

        /// <summary>
        /// The extension is swapped for StatusText, so for a trace "run.dat" the events are read
        /// from "run.rtaso".
        /// </summary>
        void ITimelineView.SetSiteFilter(string fileName, int[] areaProgressCounter)
        {
            string changeName = Path.ChangeExtension(fileName, StatusText);
            LoadData(changeName, areaProgressCounter);
        }

        /// <summary>
        /// Binds the already parsed list to the tree; SetSiteFilter has to run first or an empty
        /// list is shown.
        /// </summary>
        void ITimelineView.ClearFilters()
        {
            LoadDataIntoGui();
        }

        void ITimelineView.ExportData()
        {
            aysncEventList = null;
        }

        /// <summary>
        /// Only unbinds the tree; the parsed list itself is kept.
        /// </summary>
        void ITimelineView.RefreshChart()
        {
            ClearLoadDataIntoGui();
        }

        /// <summary>
        /// With ShowRootRow off, the root row that holds the whole list is hidden and only the rows
        /// GetChildren returns for it are displayed.
        /// </summary>
        private void Initialize()
        {
            InitializeComponent();

            // Adding GetChildren event handler method to the element

            virtualTreeExAsyncEvents.ShowRootRow = false;

            virtualTreeExAsyncEvents.GetChildren += GetChildren;

            virtualTreeExAsyncEvents.CellDataHandler = VirtualTreeExAsyncEvents_GetCellData;

            virtualTreeExAsyncEvents.CellClick += new EventHandler(AsyncEventsControl_CellClick);

            virtualTreeExAsyncEvents.Dock = DockStyle.Fill;

            // Start time is the initial sort column, so LoadDataIntoGui sorts by it until the user
            // picks another column.
            virtualTreeExAsyncEvents.SortColumn = columnAsyncEventsStartTime;
            virtualTreeExAsyncEvents.Visible = true;
            virtualTreeExAsyncEvents.IndentOffset = -20;

            virtualTreeExAsyncEvents.SortColumnChanged += VirtualTreeAsyncEvents_SortColumnChanged;

            // The context menu is shared with the base class, whose copy actions call the
            // CopyFunctionName and CopyRow overrides here.
            virtualTreeExAsyncEvents.ContextMenuStrip = ResultActivityControlContextMenuStrip;

            toolStripContainerAsyncEvents.ContentPanel.Controls.Add(virtualTreeExAsyncEvents);

            // Setting default row size
            SetZoom(1);

            // After the clear, only the start thread, operation name and start stack columns are
            // registered as highlight columns.
            virtualTreeExAsyncEvents.HighlightColumns.Clear();
            virtualTreeExAsyncEvents.HighlightColumns.Add(columnAsyncEventsStartThread.Name);
            virtualTreeExAsyncEvents.HighlightColumns.Add(columnAsyncEventsOperationName.Name);
            virtualTreeExAsyncEvents.HighlightColumns.Add(columnAsyncEventsStartStack.Name);
        }

        /// <summary>
        /// Single clicks on a row also open the stack view, not only selection changes; clicks with
        /// no selected row do nothing.
        /// </summary>
        void AsyncEventsControl_CellClick(object sender, EventArgs e)
        {
            if (virtualTreeExAsyncEvents.SelectedItem == null)
            {
                return;
            }
            IStackInfo stackSite = GetSelectedStackSite();
            if (stackSite == null)
            {
                return;
            }

            host.JobDispatcher.ShowStackAndSource(stackSite, string.Empty, host.Options, "AsyncEvents - Trigger Stack", null);
        }

        /// <summary>
        /// Assigning DataSource makes the list the tree's root item, which GetChildren later
        /// receives as e.Row.Item.
        /// </summary>
        void LoadData(List<AsyncTasktEventInfo> theList)
        {
            virtualTreeExAsyncEvents.DataSource = theList;
        }

        /// <summary>
        /// Sorts the bound list in place and reassigns it so the tree rebuilds its rows. It is also
        /// called directly from LoadDataIntoGui with null arguments. Any exception is swallowed,
        /// leaving the list in whatever order it had reached.
        /// </summary>
        void VirtualTreeAsyncEvents_SortColumnChanged(object sender, EventArgs e)
        {
            try
            {
                List<AsyncTasktEventInfo> theList = virtualTreeExAsyncEvents.DataSource as List<AsyncTasktEventInfo>;
                if (theList == null)
                    return;


                // Comparisons are multiplied by this value, so +1 keeps ascending order and -1
                // flips it.
                int sortMod = virtualTreeExAsyncEvents.SortColumn.SortDirection == ListSortDirection.Ascending ? 1 : -1;

                switch (virtualTreeExAsyncEvents.SortColumn.Name)
                {
                    case "columnAsyncEventsTaskId":
                        // Math.Sign of the long difference turns it into -1, 0 or 1, so a
                        // difference of 500 compares as 1.
                        theList.Sort((x, y) => Math.Sign(x.TaskId - y.TaskId) * sortMod);
                        break;
                    case "columnAsyncEventsTaskStatus":
                        theList.Sort(delegate (AsyncTasktEventInfo x, AsyncTasktEventInfo y)
                        {
                            int res = Math.Sign(x.TaskStatus - y.TaskStatus) * sortMod;
                            if (res != 0)
                                return res;
                            // Ties in status are ordered by start time, always oldest first
                            // whatever the sort direction.
                            return DateTime.Compare(x.StartInfo.AbsoluteTime, y.StartInfo.AbsoluteTime);
                        });
                        break;
                    case "columnAsyncEventsDuration":
                        theList.Sort((x, y) => Math.Sign(x.Duration - y.Duration) * sortMod);
                        break;
                    case "columnAsyncEventsStartThread":
                        theList.Sort(delegate (AsyncTasktEventInfo x, AsyncTasktEventInfo y)
                        {
                            // Each comparison looks up both threads in host.ThreadList by id, so
                            // the thread order comes from each ThreadInfo's Rank, not from the id.
                            ThreadInfo infoX = host.ThreadList.FirstOrDefault(delegate (ThreadInfo z)
                            {
                                return z.ThreadId == x.StartInfo.ThreadId;
                            });
                            ThreadInfo infoY = host.ThreadList.FirstOrDefault(delegate (ThreadInfo z)
                            {
                                return z.ThreadId == y.StartInfo.ThreadId;
                            });
                            if (infoX == null)
                            {
                                if (infoY == null)
                                {
                                    // When neither thread is in the list, the raw ids are
                                    // compared, and equal ids fall back to start time.
                                    if (x.StartInfo.ThreadId == y.StartInfo.ThreadId)
                                        return DateTime.Compare(x.StartInfo.AbsoluteTime, y.StartInfo.AbsoluteTime) * sortMod;
                                    return Math.Sign(x.StartInfo.ThreadId - y.StartInfo.ThreadId) * sortMod;
                                }
                            }
                            // When only one thread is known, sortMod places the unknown one after
                            // it in ascending order and before it in descending order.
                            if (infoX == null)
                                return sortMod;
                            if (infoY == null)
                                return -sortMod;
                            // Equal ranks are ordered by start time in the chosen direction.
                            if (infoX.Rank == infoY.Rank)
                                return DateTime.Compare(x.StartInfo.AbsoluteTime, y.StartInfo.AbsoluteTime) * sortMod;
                            return Math.Sign(infoX.Rank - infoY.Rank) * sortMod;
                        });
                        break;
                    case "columnAsyncEventsStopThread":
                        theList.Sort(delegate (AsyncTasktEventInfo x, AsyncTasktEventInfo y)
                        {
                            // Same ranking rules as the start thread case, applied to the stop
                            // record's thread and time.
                            ThreadInfo infoX = host.ThreadList.FirstOrDefault(delegate (ThreadInfo z)
                            {
                                return z.ThreadId == x.StopInfo.ThreadId;
                            });
                            ThreadInfo infoY = host.ThreadList.FirstOrDefault(delegate (ThreadInfo z)
                            {
                                return z.ThreadId == y.StopInfo.ThreadId;
                            });
                            if (infoX == null)
                            {
                                if (infoY == null)
                                {
                                    if (x.StopInfo.ThreadId == y.StopInfo.ThreadId)
                                        return DateTime.Compare(x.StopInfo.AbsoluteTime, y.StopInfo.AbsoluteTime) * sortMod;
                                    return Math.Sign(x.StopInfo.ThreadId - y.StopInfo.ThreadId) * sortMod;
                                }
                            }
                            if (infoX == null)
                                return sortMod;
                            if (infoY == null)
                                return -sortMod;
                            if (infoX.Rank == infoY.Rank)
                                return DateTime.Compare(x.StopInfo.AbsoluteTime, y.StopInfo.AbsoluteTime) * sortMod;
                            return Math.Sign(infoX.Rank - infoY.Rank) * sortMod;
                        });
                        break;
                    case "columnAsyncEventsStartTime":
                        theList.Sort((x, y) => DateTime.Compare(x.StartInfo.AbsoluteTime, y.StartInfo.AbsoluteTime) * sortMod);
                        break;
                    case "columnAsyncEventsStartAbsoluteTime":
                        theList.Sort((x, y) => DateTime.Compare(x.StartInfo.AbsoluteTime, y.StartInfo.AbsoluteTime) * sortMod);
                        break;
                    case "columnAsyncEventsStopTime":
                    case "columnAsyncEventsStopAbsoluteTime":
                        theList.Sort((x, y) => DateTime.Compare(x.StartInfo.AbsoluteTime, y.StartInfo.AbsoluteTime) * sortMod);
                        break;
                    case "columnAsyncEventsOperationName":
                        theList.Sort(delegate (AsyncTasktEventInfo x, AsyncTasktEventInfo y)
                        {
                            // The name order follows the sort direction, while equal names fall
                            // back to start time in ascending order.
                            int sortState = String.Compare(x.OperationName, y.OperationName) * sortMod;
                            if (sortState != 0)
                                return sortState;
                            return DateTime.Compare(x.StartInfo.AbsoluteTime, y.StartInfo.AbsoluteTime);
                        });
                        break;
                    case "columnAsyncEventsStartStack":
                        theList.Sort(delegate (AsyncTasktEventInfo info1, AsyncTasktEventInfo info2)
                        {
                            // An event with no resolved stack, or with an empty IPStack, compares
                            // as an empty string, which String.Compare places before any non-empty
                            // name.
                            string callStackX = String.Empty, callStackY = String.Empty;
                            if (info1 != null)
                            {
                                if (info1.StartInfo.StackSite?.IPStack?.Count > 0)
                                {
                                    callStackX = info1.StartInfo.StackSite.IPStack[0].FunctionInfo?.FullQualifiedMethodName ?? string.Empty;
                                }
                            }
                            if (info2 != null)
                            {
                                if (info2.StartInfo.StackSite?.IPStack?.Count > 0)
                                {
                                    callStackY = info2.StartInfo.StackSite.IPStack[0].FunctionInfo?.FullQualifiedMethodName ?? string.Empty;
                                }
                            }
                            // Only the top frame's fully qualified method name is compared; equal
                            // names fall back to start time ascending without sortMod.
                            int sortState = String.Compare(callStackX, callStackY);
                            if (sortState == 0)
                                return DateTime.Compare(info1.StartInfo.AbsoluteTime, info2.StartInfo.AbsoluteTime);
                            return sortState * sortMod;
                        });
                        break;
                    case "columnAsyncEventsStopStack":
                        theList.Sort(delegate (AsyncTasktEventInfo info1, AsyncTasktEventInfo info2)
                        {
                            // Same comparison as the start stack case, made on the stop record's
                            // stack and stop time.
                            string callStackX = String.Empty, callStackY = String.Empty;
                            if (info1 != null)
                            {
                                if (info1.StopInfo.StackSite?.IPStack?.Count > 0)
                                {
                                    callStackX = info1.StopInfo.StackSite.IPStack[0].FunctionInfo?.FullQualifiedMethodName ?? string.Empty;
                                }
                            }
                            if (info2 != null)
                            {
                                if (info2.StopInfo.StackSite?.IPStack?.Count > 0)
                                {
                                    callStackY = info2.StopInfo.StackSite.IPStack[0].FunctionInfo?.FullQualifiedMethodName ?? string.Empty;
                                }
                            }
                            int sortState = String.Compare(callStackX, callStackY);
                            if (sortState == 0)
                                return DateTime.Compare(info1.StopInfo.AbsoluteTime, info2.StopInfo.AbsoluteTime);
                            return sortState * sortMod;
                        });
                        break;
                }
                virtualTreeExAsyncEvents.DataSource = theList;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fills one cell of an event row from the column name. Rows whose item is not an event are
        /// left blank, and any exception leaves the cell with whatever had been set so far.
        /// </summary>
        void VirtualTreeExAsyncEvents_GetCellData(object sender, GetCellDataEventArgs e)
        {
            try
            {
                e.CellData.OddStyle.CompatibleTextRendering = false;
                e.CellData.EvenStyle.CompatibleTextRendering = false;

                AsyncTasktEventInfo info = e.Row.Item as AsyncTasktEventInfo;

                if (info == null)
                {
                    return;
                }

                switch (e.Column.Name)
                {
                    case "columnAsyncEventsTaskId":
                        e.CellData.Value = info.TaskId;
                        break;
                    case "columnAsyncEventsTaskStatus":
                        e.CellData.Value = GetTaskName(info.TaskStatus);
                        break;
                    case "columnAsyncEventsDuration":
                        // Events with no matching stop record leave the duration cell empty.
                        if (info.StopInfo != null)
                        {
                            // Shown in milliseconds from the absolute times; a start at
                            // 10:00:00.100 and a stop at 10:00:00.350 give 250.00.
                            e.CellData.Value = (info.StopInfo.AbsoluteTime - info.StartInfo.AbsoluteTime).TotalMilliseconds;
                            e.CellData.Format = "{0:N2}";
                            break;
                        }
                        break;
                    case "columnAsyncEventsStartTime":
                        {
                            // Converts clock ticks to milliseconds; with Time 3,000,000 and
                            // ClockSpeed 1,000,000 the cell shows 3,000.00.
                            double dNewTime = info.StartInfo.Time / host.ClockSpeed * 1000.0;
                            e.CellData.Value = dNewTime;
                            e.CellData.Format = "{0:N2}";
                            break;
                        }
                    case "columnAsyncEventsStartAbsoluteTime":
                        e.CellData.Value = info.StartInfo.AbsoluteTime.ToString("HH:mm:ss.ffffff");
                        break;
                    case "columnAsyncEventsStartThread":
                        long newThread = info.StartInfo.ThreadId;
                        // The thread id is turned into display text by the host instead of being
                        // shown as a raw number.
                        e.CellData.Value = host.GetFunctionNameById(newThread);
                        break;
                    case "columnAsyncEventsStopTime":
                        {
                            double dNewTime = info.StopInfo.Time / host.ClockSpeed * 1000.0;
                            e.CellData.Value = dNewTime;
                            e.CellData.Format = "{0:N2}";
                            break;
                        }
                    case "columnAsyncEventsStopAbsoluteTime":
                        e.CellData.Value = info.StopInfo.AbsoluteTime.ToString("HH:mm:ss.ffffff");
                        break;
                    case "columnAsyncEventsStopThread":
                        long newThread2 = info.StopInfo.ThreadId;
                        e.CellData.Value = host.GetFunctionNameById(newThread2);
                        break;
                    case "columnAsyncEventsOperationName":
                        // The stack text is limited to 40 frames by the passed depth.
                        string stackTextStarted = host.CommonTools.GetStackText(info.StartInfo.StackSite, 40);
                        if (!string.IsNullOrEmpty(stackTextStarted))
                        {
                            e.CellData.Value = CommonTools.ShortenMethodName(stackTextStarted);
                            if (info.StartInfo.StackSite.Stack.Count > 0)
                            {
                                host.CommonTools.SetModuleLocation(e, info.StartInfo.StackSite.Stack[0]);
                            }
                            e.CellData.ToolTip = stackTextStarted;
                        }
                        // This final assignment replaces the shortened stack text, so the cell
                        // shows OperationName while the tooltip and module location taken from the
                        // stack remain.
                        e.CellData.Value = info.OperationName;
                        break;
                    case "columnAsyncEventsStartStack":
                        string stackTextStarted2 = host.CommonTools.GetStackText(info.StartInfo.StackSite, 40);
                        if (!string.IsNullOrEmpty(stackTextStarted2))
                        {
                            e.CellData.Value = CommonTools.ShortenMethodName(stackTextStarted2);
                            if (info.StartInfo.StackSite.Stack.Count > 0)
                            {
                                host.CommonTools.SetModuleLocation(e, info.StartInfo.StackSite.Stack[0]);
                            }
                            e.CellData.ToolTip = stackTextStarted2;
                        }
                        // The full stack text replaces the shortened value set above; the tooltip
                        // and module location remain from the stack.
                        e.CellData.Value = stackTextStarted2;
                        break;
                    case "columnAsyncEventsStopStack":
                        string stackTextStopped = host.CommonTools.GetStackText(info.StopInfo.StackSite, 40);
                        if (!string.IsNullOrEmpty(stackTextStopped))
                        {
                            e.CellData.Value = CommonTools.ShortenMethodName(stackTextStopped);
                            if (info.StopInfo.StackSite.Stack.Count > 0)
                            {
                                host.CommonTools.SetModuleLocation(e, info.StopInfo.StackSite.Stack[0]);
                            }
                            e.CellData.ToolTip = stackTextStopped;
                        }
                        e.CellData.Value = stackTextStopped;
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the name belonging to a task status (0, 1, 2, 3)
        /// </summary>
        private string GetTaskName(int status)
        {
            // Status codes come from the data field of stop records; any code outside 0 to 3 shows
            // as "Unknown".
            switch (status)
            {
                case 0:
                    return "Started";
                case 1:
                    return "Completed";
                case 2:
                    return "Canceled";
                case 3:
                    return "Error";
            }
            return "Unknown";
        }

        /// <summary>
        /// Returns only events that had a start record, each carrying its stop data if a matching
        /// stop record was read later. A missing file gives an empty list.
        /// </summary>
        private List<AsyncTasktEventInfo> GetSortedAsyncEvents(string fileName)
        {
            List<AsyncTasktEventInfo> asyncEventList = new List<AsyncTasktEventInfo>();

            if (!File.Exists(fileName))
                return asyncEventList;

            // The data file name already has this extension when coming from SetSiteFilter, so
            // this resolves to the same path.
            string performanceTracesPostfixedAsyncEvents = Path.ChangeExtension(fileName, StatusText);

            if (File.Exists(performanceTracesPostfixedAsyncEvents))
            {
                // Keeps the file open for reading with sharing and a 1 MiB buffer for the whole
                // parse; it is closed below.
                isoStoreFile = new FileStream(performanceTracesPostfixedAsyncEvents, FileMode.Open, FileAccess.Read,
                    FileShare.ReadWrite, 1048576);
            }

            string[] lines =
                host.CommonTools.GetSortedRawDataText(fileName, 0, 0).Split(new[] { '\n' });
            Dictionary<long, AsyncTasktEventInfo> eventDict = new Dictionary<long, AsyncTasktEventInfo>();
            foreach (string lineStr in lines)
            {
                try
                {
                    // Trailing carriage returns and NUL characters are stripped before splitting
                    // into tab separated fields.
                    string[] items = lineStr.TrimEnd('\r').TrimEnd('\0').Split('\t');
                    // Lines with fewer than four fields are skipped here. The parser reads up to
                    // seven fields, or eight for start records, so shorter lines throw there and
                    // are dropped by the catch below.
                    if (items.Length < 4)
                    {
                        continue;
                    }

                    // The dictionary is shared across all lines so a stop record can find the
                    // start record of the same task id.
                    AsyncTasktEventInfo temp = AddLineItemsToAsyncEvent(eventDict, items);
                    if (temp == null)
                    {
                        continue;
                    }
                    asyncEventList.Add(temp);

                }
                catch
                {
                }
            }

            // Freeing file handle
            isoStoreFile?.Close();
            isoStoreFile = null;
            return asyncEventList;
        }

        /// <summary>
        /// Parses one record: field 1 is the timestamp, 2 the thread, 3 the site, 4 the state, 5
        /// the task id and 6 the operation name or status code. State 1 is a start record and
        /// carries a context in field 7; every other state is handled as a stop record.
        /// </summary>
        private AsyncTasktEventInfo AddLineItemsToAsyncEvent(Dictionary<long, AsyncTasktEventInfo> eventDict, string[] items)
        {
            long startTicks = CommonTools.GetValueAsLong(items[0]);
            long loadTimestamp = CommonTools.GetValueAsLong(items[1]);
            long startThreadId = CommonTools.GetValueAsLong(items[2]);
            long startSiteId = CommonTools.GetValueAsLong(items[3]);
            long state = CommonTools.GetValueAsLong(items[4]);
            long taskId = CommonTools.GetValueAsLong(items[5]);
            String data = items[6]; //operation name or success code            
            long context = 0;
            if (state == 1)
            {
                context = CommonTools.GetValueAsLong(items[7]);
            }

            // Relative time against the load offset; a timestamp of 5,000,200 with an offset of
            // 5,000,000 gives Time 200.
            long now = loadTimestamp - host.LoadTimeOffset;

            AsyncTasktEventInfo ev = null;

            if (state == 1)
            {
                ev = new AsyncTasktEventInfo { TaskId = taskId, OperationName = data, Context = context };
                // A later start with the same task id replaces this entry, so following stop
                // records attach to the newest start; both starts stay in the result list.
                eventDict[taskId] = ev;

                ev.StartInfo = new EventInfo()
                {
                    Time = now,
                    AbsoluteTime = host.ToDateTime(loadTimestamp),
                    ThreadId = startThreadId,
                    SiteId = startSiteId
                };
            }
            else
            {
                // End event - match with start event
                if (!eventDict.TryGetValue(taskId, out ev))
                {
                    // A stop record with no earlier start for its task id is dropped.
                    return null;
                }
                // A second stop for the same task id overwrites this StopInfo.
                ev.StopInfo = new EventInfo()
                {
                    Time = now,
                    AbsoluteTime = host.ToDateTime(loadTimestamp),
                    ThreadId = startThreadId,
                    SiteId = startSiteId
                };

                int status;
                // A non-numeric data field leaves TaskStatus at its previous value.
                if (int.TryParse(data, out status))
                {
                    ev.TaskStatus = status;
                }

                // Stop records only update their start event, which is already in the list, so
                // they never add a row of their own.
                return null;
            }

            return ev;
        }

        /// <summary>
        /// Builds a stack from the call tree node stored for the site id, walking from the node up
        /// to the root. Frames with no locator, frames of AsyncCausalityTracer and EventSource
        /// frames from System.Diagnostics.Tracing are skipped. Returns null when the site id is not
        /// in the map.
        /// </summary>
        private SiteInfo GetSiteObject(uint siteId, string operationName)
        {
            SiteInfo siteInfo = new SiteInfo { SiteId = siteId };

            CallTreeNode2 selectedSite = GetSiteObjectBySiteId(siteId);
            if (selectedSite == null)
            {
                return null;
            }

            if (operationName != null)
            {
                // When an operation name is given, the walk starts at the frame matching that name
                // instead of at the recorded leaf.
                selectedSite = FilterSiteByMethod(operationName, selectedSite);
            }

            foreach (CallTreeNode2 site in selectedSite.PathToRoot)
            {
                if (site.LocatorInfo == null)
                {
                    continue;
                }

                FunctionInfo funcInfo = site.LocatorInfo.FunctionInfo;
                switch (funcInfo?.ClassName)
                {
                    case "AsyncCausalityTracer":
                        continue;
                    case "EventSource" when funcInfo.Namespace == "System.Diagnostics.Tracing":
                        continue;
                }
                siteInfo.IPStack.Add(site.LocatorInfo);
                siteInfo.Stack.Add(site.LocatorInfo.FunctionInfo);
            }

            return siteInfo;
        }

        private CallTreeNode2 GetSiteObjectBySiteId(uint siteId)
        {
            CallTreeNode2 fullSite = null;
            if (host.AsyncSiteMap.ContainsKey(siteId))
                fullSite = host.AsyncSiteMap[siteId];
            return fullSite;
        }

        /// <summary>
        /// Picks the frame the stack should start from. For an operation name "Async:
        /// &lt;Main&gt;d__0" the part after ':' is " &lt;Main&gt;d__0", and splitting it on '&lt;'
        /// and '&gt;' yields "Main" as an extra search text.
        /// </summary>
        public CallTreeNode2 FilterSiteByMethod(string operationName, CallTreeNode2 fullSite)
        {
            string[] operationDescription = operationName.Split(':');
            string method = operationDescription[0];
            if (operationDescription.Length > 1)
            {
                method = operationDescription[1];
            }
            string completeMethod = null;
            string[] triggerItem = method.Split('<', '>');
            // Only names with a full angle-bracket pair give three or more parts; with no bracket
            // the search uses the method text alone.
            if (triggerItem.Length > 2)
            {
                completeMethod = triggerItem[1];
            }

            foreach (CallTreeNode2 current in fullSite.PathToRoot)
            {
                String className = current.LocatorInfo?.FunctionInfo?.FullQualifiedMethodName;
                if (className != null)
                {
                    // The first frame whose full method name contains the search text becomes the
                    // site; its own PathToRoot is then used. With no match the full site is kept.
                    if (className.Contains(method) || (completeMethod != null && className.Contains(completeMethod)))
                    {
                        return current;
                    }
                }
            }
            return fullSite;
        }

        /// <summary>
        /// Highlighting follows each keystroke at once, while the row filter is delayed by the
        /// timer.
        /// </summary>
        private void textBoxFilterAsyncEvents_TextChanged(object sender, EventArgs e)
        {
            virtualTreeExAsyncEvents.HighlightText = toolStripTextBoxFilterAsyncEvents.Text;

            if (filterUpdateTimer != null)
            {
                filterUpdateTimer.Stop();
                filterUpdateTimer.Dispose();
            }

            filterUpdateTimer = new System.Windows.Forms.Timer()
            {
                Interval = (toolStripButtonDebugInstantFilter.Checked == false) ? 250 : 100
            };
            filterUpdateTimer.Tick += new EventHandler(filterUpdateTimer_Tick);
            filterUpdateTimer.Start();
        }

        /// <summary>
        /// Stopped first so the timer fires only once per keystroke series.
        /// </summary>
        void filterUpdateTimer_Tick(object sender, EventArgs e)
        {
            filterUpdateTimer.Stop();
            ApplyFilter(null, null);
        }

        /// <summary>
        /// Called with a null sender by the timer and with the button as sender on toggle. Only a
        /// timer call with the instant toggle checked refreshes cell data alone; every other call
        /// rebuilds the rows, which reruns GetChildren and its filter.
        /// </summary>
        void ApplyFilter(object sender, EventArgs e)
        {
            var progressindicator = host?.ProgressIndicator;
            try
            {
                // The wait is ended in finally so the progress indicator is released even if the
                // tree update throws.
                progressindicator?.BeginWait(this);
                if (toolStripButtonDebugInstantFilter.Checked == true && sender == null)
                {
                    virtualTreeExAsyncEvents.UpdateRowData();
                }
                else
                {
                    virtualTreeExAsyncEvents.UpdateRows();
                }
            }
            finally
            {
                host?.ProgressIndicator?.EndWait(this);
            }
        }

        /// <summary>
        /// Only the hidden root row, whose item is the whole event list, gets children; event rows
        /// have none.
        /// </summary>
        void GetChildren(object sender, GetChildrenEventArgs e)
        {
            if (e.Row.Level == 0)
            {
                List<AsyncTasktEventInfo> filteredList = new List<AsyncTasktEventInfo>();
                List<AsyncTasktEventInfo> wholeList = (e.Row.Item as List<AsyncTasktEventInfo>);
                if (wholeList == null)
                    return;

                // Works on a reversed copy, so the shared data source list that sorting also
                // works on keeps its order.
                wholeList = Enumerable.Reverse(wholeList).ToList();

                // Filter text is read once per rebuild and applied to every event.
                string filterText = host.CommonTools.FilterStringExtractor(toolStripTextBoxFilterAsyncEvents);

                double maxLoad = wholeList.Count;
                double actLoad = 0;
                var progress = host.UpdateProgressStart("Async event processing");
                foreach (AsyncTasktEventInfo info in wholeList)
                {
                    // Stack sites are resolved lazily here and stored on the event, so later
                    // rebuilds, cell rendering and sorting reuse them. The start stack is narrowed
                    // to the operation name, while the stop stack is not.
                    if (info.StartInfo.StackSite == null)
                    {

                        info.StartInfo.StackSite = GetSiteObject((uint)info.StartInfo.SiteId,
                            info.OperationName);
                    }
                    if (info.StopInfo != null)
                    {
                        if (info.StopInfo.StackSite == null)
                        {
                            info.StopInfo.StackSite = GetSiteObject((uint)info.StopInfo.SiteId,
                                null);
                        }
                    }

                    if (FilterDataRow(info, filterText))
                    {
                        filteredList.Add(info);
                    }

                    actLoad++;
                    // Progress is the fraction of events processed; after 50 of 200 events it is
                    // 0.25.
                    progress.SetProgress(actLoad / maxLoad);
                }
                progress.Finish();
                e.Children = filteredList;
            }
        }

        /// <summary>
        /// Returns whether an event row is shown. The time range applies first, then an empty
        /// filter passes every row.
        /// </summary>
        private bool FilterDataRow(AsyncTasktEventInfo info, string filter)
        {
            // Checking active time selection
            if (timeRange != null)
            {
                if (info.StartInfo.AbsoluteTime < timeRange.StartTime || info.StartInfo.AbsoluteTime > timeRange.EndTime)
                { return false; }
            }

            // While the instant toggle is checked, the filter text no longer removes rows; every
            // row within the time range passes.
            if (toolStripButtonDebugInstantFilter.Checked)
            {
                return true;
            }

            if (CommonTools.IsEmptyFilter(filter))
            {
                return true;
            }

            // The filter is wrapped in wildcards and lower-cased, so "read" matches an operation
            // named "FileReadAsync" regardless of case.
            string pattern = "*" + filter.ToLower() + "*";

            if (info.OperationName != null && Utility.IsMatch(pattern, info.OperationName.ToLower()))
            {
                return true;
            }

            // The start thread id is matched as decimal text.
            if (Utility.IsMatch(pattern, info.StartInfo.ThreadId.ToString()))
            {
                return true;
            }

            var callStackInfo = (string)host.CommonTools.GetStackText(info.StartInfo.StackSite, 40);
            // Unlike the checks above, the stack text is matched against the plain filter, without
            // added wildcards or lower-casing.
            return Utility.IsMatch(filter, callStackInfo);
        }

        /// <summary>
        /// Parses on the calling thread, then hands the parsed list to the host.
        /// </summary>
        void LoadData(string fileName, int[] areaProgressCounter)
        {
            aysncEventList = new List<AsyncTasktEventInfo>();

            aysncEventList = GetSortedAsyncEvents(fileName);
            host.AyncEvents = aysncEventList;

            // The status message is shown on a pool thread, and the shared progress counter is
            // decremented there with Interlocked even if showing the message throws.
            ThreadPool.QueueUserWorkItem(delegate (object state)
            {
                try
                {
                    host.ShowStatusMessage(fileName, true);
                }
                catch
                {
                }
                Interlocked.Decrement(ref areaProgressCounter[0]);
            });
        }

        /// <summary>
        /// The tree is updated between BeginInit and EndInit; EndInit runs even when binding or
        /// sorting throws because that exception is swallowed.
        /// </summary>
        void LoadDataIntoGui()
        {
            // Begin Update
            virtualTreeExAsyncEvents.BeginInit();

            // When performance capture is on, the start stack column is hidden; otherwise it is
            // shown.
            if (host.Options.CapturePerformance)
            {
                columnAsyncEventsStartStack.Active = false;
            }
            else
            {
                columnAsyncEventsStartStack.Active = true;
            }

            try
            {
                LoadData(aysncEventList);
                // Sorting right after binding makes the new rows follow the current sort column
                // and direction.
                VirtualTreeAsyncEvents_SortColumnChanged(null, null);
                virtualTreeExAsyncEvents.FocusRow = virtualTreeExAsyncEvents.SelectedRow;
            }
            catch
            {
            }

            virtualTreeExAsyncEvents.EndInit();
        }

        private void ClearLoadDataIntoGui()
        {
            // The selection is cleared before unbinding so no selected item refers to a row that
            // is gone.
            virtualTreeExAsyncEvents.SelectedItem = null;
            virtualTreeExAsyncEvents.DataSource = null;
        }

        /// <summary>
        /// Returns the stop stack when the stop stack column is selected, which is null for events
        /// with no stop record; for any other column it returns the start stack.
        /// </summary>
        private IStackInfo GetSelectedStackSite()
        {
            if (!(virtualTreeExAsyncEvents.SelectedItem is AsyncTasktEventInfo info))
            {
                return null;
            }
            return virtualTreeExAsyncEvents.SelectedColumn?.Name == "columnAsyncEventsStopStack" ? info.StopInfo?.StackSite :
                info.StartInfo.StackSite;
        }

        /// <summary>
        /// Passes the button as sender, so ApplyFilter always rebuilds the rows and rows hidden or
        /// kept by the toggle are updated at once.
        /// </summary>
        private void toolStripButtonDebugInstantFilter_CheckedChanged(object sender, EventArgs e)
        {
            ApplyFilter(sender, e);
        }

        private void AsyncEventsControl_CellDoubleClick(object sender, EventArgs e)
        {
            host.RefreshViews();
        }

        /// <summary>
        /// The tree reference is cleared only after base.Dispose has run.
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
            virtualTreeExAsyncEvents = null;
        }

        /// <summary>
        /// Designer layout: the duration column gets two Name assignments, and the later one,
        /// "columnAsyncEventsDuration", is the name the sort and cell switch statements match. The
        /// stop time, stop thread and stop stack columns start inactive, and the start stack column
        /// is shown or hidden later by LoadDataIntoGui.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AsyncTaskEventsPage));
            toolStripContainerAsyncEvents = new System.Windows.Forms.ToolStripContainer();
            toolStripAsyncEvents = new System.Windows.Forms.ToolStrip();
            toolStripLabel4 = new System.Windows.Forms.ToolStripLabel();
            toolStripLabel6 = new System.Windows.Forms.ToolStripLabel();
            toolStripTextBoxFilterAsyncEvents = new System.Windows.Forms.ToolStripTextBox();
            toolStripButtonDebugInstantFilter = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            toolStripButtonShowHexEditor = new System.Windows.Forms.ToolStripButton();
            virtualTreeExAsyncEvents = new Pelreza.SpeedTrace.TraceAnalyzer.VirtualTreeEx();
            columnAsyncEventsOperationName = new Infralution.Controls.VirtualTree.Column();
            columnAsyncEventsTaskId = new Infralution.Controls.VirtualTree.Column();
            columnAsyncEventsTaskStatus = new Infralution.Controls.VirtualTree.Column();
            columnAsyncEventsDuration = new Infralution.Controls.VirtualTree.Column();
            columnAsyncEventsStartTime = new Infralution.Controls.VirtualTree.Column();
            columnAsyncEventsStartAbsoluteTime = new Infralution.Controls.VirtualTree.Column();
            columnAsyncEventsStartThread = new Infralution.Controls.VirtualTree.Column();
            columnAsyncEventsStartStack = new Infralution.Controls.VirtualTree.Column();
            columnAsyncEventsStopTime = new Infralution.Controls.VirtualTree.Column();
            columnAsyncEventsStopAbsoluteTime = new Infralution.Controls.VirtualTree.Column();
            columnAsyncEventsStopThread = new Infralution.Controls.VirtualTree.Column();
            columnAsyncEventsStopStack = new Infralution.Controls.VirtualTree.Column();
            toolStripContainerAsyncEvents.TopToolStripPanel.SuspendLayout();
            toolStripContainerAsyncEvents.SuspendLayout();
            toolStripAsyncEvents.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)virtualTreeExAsyncEvents).BeginInit();
            this.SuspendLayout();
            // 
            // icons
            // 
            icons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            icons.Images.SetKeyName(0, "");
            icons.Images.SetKeyName(1, "");
            icons.Images.SetKeyName(2, "");
            icons.Images.SetKeyName(3, "");
            icons.Images.SetKeyName(4, "");
            icons.Images.SetKeyName(5, "");
            icons.Images.SetKeyName(6, "");
            icons.Images.SetKeyName(7, "");
            icons.Images.SetKeyName(8, "");
            icons.Images.SetKeyName(9, "");
            icons.Images.SetKeyName(10, "");
            icons.Images.SetKeyName(11, "");
            icons.Images.SetKeyName(12, "");
            icons.Images.SetKeyName(13, "");
            icons.Images.SetKeyName(14, "");
            icons.Images.SetKeyName(15, "");
            icons.Images.SetKeyName(16, "");
            icons.Images.SetKeyName(17, "");
            icons.Images.SetKeyName(18, "");
            // 
            // toolStripContainerAsyncEvents
            // 
            toolStripContainerAsyncEvents.ContentPanel.Margin = new System.Windows.Forms.Padding(4);
            toolStripContainerAsyncEvents.ContentPanel.Size = new System.Drawing.Size(500, 475);
            toolStripContainerAsyncEvents.Dock = System.Windows.Forms.DockStyle.Fill;
            toolStripContainerAsyncEvents.Location = new System.Drawing.Point(0, 0);
            toolStripContainerAsyncEvents.Margin = new System.Windows.Forms.Padding(4);
            toolStripContainerAsyncEvents.Name = "toolStripContainerAsyncEvents";
            toolStripContainerAsyncEvents.Size = new System.Drawing.Size(500, 500);
            toolStripContainerAsyncEvents.TabIndex = 1;
            toolStripContainerAsyncEvents.TopToolStripPanel.Controls.Add(toolStripAsyncEvents);
            // 
            // toolStripAsyncEvents
            // 
            toolStripAsyncEvents.Dock = System.Windows.Forms.DockStyle.None;
            toolStripAsyncEvents.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            toolStripAsyncEvents.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                toolStripLabel4,
                toolStripLabel6,
                toolStripTextBoxFilterAsyncEvents,
                toolStripButtonDebugInstantFilter,
                toolStripSeparator2,
                toolStripButtonShowHexEditor});
            toolStripAsyncEvents.Location = new System.Drawing.Point(3, 0);
            toolStripAsyncEvents.Name = "toolStripAsyncEvents";
            toolStripAsyncEvents.Size = new System.Drawing.Size(393, 25);
            toolStripAsyncEvents.TabIndex = 0;
            // 
            // toolStripLabel4
            // 
            toolStripLabel4.Name = "toolStripLabel4";
            toolStripLabel4.Size = new System.Drawing.Size(0, 22);
            // 
            // toolStripLabel6
            // 
            toolStripLabel6.Name = "toolStripLabel6";
            toolStripLabel6.Size = new System.Drawing.Size(36, 22);
            toolStripLabel6.Text = "Filter:";
            // 
            // toolStripTextBoxFilterAsyncEvents
            // 
            toolStripTextBoxFilterAsyncEvents.Name = "toolStripTextBoxFilterAsyncEvents";
            toolStripTextBoxFilterAsyncEvents.Size = new System.Drawing.Size(300, 25);
            toolStripTextBoxFilterAsyncEvents.TextChanged += new System.EventHandler(textBoxFilterAsyncEvents_TextChanged);
            // 
            // toolStripButtonDebugInstantFilter
            // 
            toolStripButtonDebugInstantFilter.AccessibleDescription = "e";
            toolStripButtonDebugInstantFilter.CheckOnClick = true;
            toolStripButtonDebugInstantFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            toolStripButtonDebugInstantFilter.Image = ImageResources.Search;
            toolStripButtonDebugInstantFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButtonDebugInstantFilter.Name = "toolStripButtonDebugInstantFilter";
            toolStripButtonDebugInstantFilter.Size = new System.Drawing.Size(23, 22);
            toolStripButtonDebugInstantFilter.Text = "Instant Search (Debug Output)";
            toolStripButtonDebugInstantFilter.CheckedChanged += new System.EventHandler(toolStripButtonDebugInstantFilter_CheckedChanged);
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonShowHexEditor
            // 
            toolStripButtonShowHexEditor.Name = "toolStripButtonShowHexEditor";
            toolStripButtonShowHexEditor.Size = new System.Drawing.Size(23, 22);
            // 
            // virtualTreeExAsyncEvents
            // 
            virtualTreeExAsyncEvents.AllowAutoScrollMainColumn = false;
            virtualTreeExAsyncEvents.CellDataHandler = null;
            virtualTreeExAsyncEvents.ColumnCustomizeFormTitle = "Customize Columns";
            virtualTreeExAsyncEvents.Columns.Add(columnAsyncEventsTaskId);
            virtualTreeExAsyncEvents.Columns.Add(columnAsyncEventsStartTime);
            virtualTreeExAsyncEvents.Columns.Add(columnAsyncEventsStartAbsoluteTime);
            virtualTreeExAsyncEvents.Columns.Add(columnAsyncEventsStartThread);
            virtualTreeExAsyncEvents.Columns.Add(columnAsyncEventsOperationName);
            virtualTreeExAsyncEvents.Columns.Add(columnAsyncEventsDuration);
            virtualTreeExAsyncEvents.Columns.Add(columnAsyncEventsTaskStatus);
            virtualTreeExAsyncEvents.Columns.Add(columnAsyncEventsStopTime);
            virtualTreeExAsyncEvents.Columns.Add(columnAsyncEventsStopAbsoluteTime);
            virtualTreeExAsyncEvents.Columns.Add(columnAsyncEventsStopThread);
            virtualTreeExAsyncEvents.Columns.Add(columnAsyncEventsStartStack);
            virtualTreeExAsyncEvents.Columns.Add(columnAsyncEventsStopStack);
            virtualTreeExAsyncEvents.ContextMenuResetToDefaultsEnabled = true;
            virtualTreeExAsyncEvents.DefaultRowStyle = null;
            virtualTreeExAsyncEvents.EnableIndentIndication = true;
            virtualTreeExAsyncEvents.ExpandOnDoubleClick = false;
            virtualTreeExAsyncEvents.HighlightText = null;
            virtualTreeExAsyncEvents.IsHighlightingActive = true;
            virtualTreeExAsyncEvents.KeepSelection = true;
            virtualTreeExAsyncEvents.Location = new System.Drawing.Point(0, 0);
            virtualTreeExAsyncEvents.MinLevel = 0;
            virtualTreeExAsyncEvents.Name = "virtualTreeExAsyncEvents";
            virtualTreeExAsyncEvents.RowEvenStyleBackup = null;
            virtualTreeExAsyncEvents.RowOddStyleBackup = null;
            virtualTreeExAsyncEvents.RowStyle.BackColor = System.Drawing.Color.White;
            virtualTreeExAsyncEvents.ShowIndentIndication = false;
            virtualTreeExAsyncEvents.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.Simple;
            virtualTreeExAsyncEvents.TabIndex = 0;
            virtualTreeExAsyncEvents.TurnOffIndentationIndication = false;
            virtualTreeExAsyncEvents.UseHierachicSelection = false;
            // 
            // columnAsyncEventsOperationName
            // 
            columnAsyncEventsOperationName.Caption = "Operation Name";
            columnAsyncEventsOperationName.Name = "columnAsyncEventsOperationName";
            columnAsyncEventsOperationName.Width = 400;
            // 
            // columnAsyncEventsTaskId
            // 
            columnAsyncEventsTaskId.Caption = "Task Id";
            columnAsyncEventsTaskId.Name = "columnAsyncEventsTaskId";
            columnAsyncEventsTaskId.Width = 100;
            columnAsyncEventsTaskId.SortDirection = System.ComponentModel.ListSortDirection.Ascending;
            columnAsyncEventsTaskId.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            // 
            // columnAsyncEventsTaskStatus
            // 
            columnAsyncEventsTaskStatus.Caption = "Status";
            columnAsyncEventsTaskStatus.Name = "columnAsyncEventsTaskStatus";
            columnAsyncEventsTaskStatus.Width = 100;
            columnAsyncEventsTaskStatus.SortDirection = System.ComponentModel.ListSortDirection.Ascending;
            columnAsyncEventsTaskStatus.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Near;
            // 
            // columnAsyncEventsDuration
            // 
            columnAsyncEventsDuration.Caption = "Duration [ms]";
            columnAsyncEventsDuration.Name = "columnAsyncEventsTaskDuration";
            columnAsyncEventsDuration.Width = 100;
            columnAsyncEventsDuration.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            columnAsyncEventsDuration.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            // 
            // columnAsyncEventsStartTime
            // 
            columnAsyncEventsStartTime.Caption = "Relative Start Time [ms]";
            columnAsyncEventsStartTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            columnAsyncEventsStartTime.Name = "columnAsyncEventsStartTime";
            columnAsyncEventsStartTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // columnAsyncEventsDuration
            // 
            columnAsyncEventsDuration.Caption = "Duration [ms]";
            columnAsyncEventsDuration.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            columnAsyncEventsDuration.Name = "columnAsyncEventsDuration";
            columnAsyncEventsDuration.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // columnAsyncEventsStartAbsoluteTime
            // 
            columnAsyncEventsStartAbsoluteTime.Caption = "Start Time";
            columnAsyncEventsStartAbsoluteTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            columnAsyncEventsStartAbsoluteTime.Name = "columnAsyncEventsStartAbsoluteTime";
            columnAsyncEventsStartAbsoluteTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // columnAsyncEventsStartThread
            // 
            columnAsyncEventsStartThread.Caption = "Start Thread";
            columnAsyncEventsStartThread.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            columnAsyncEventsStartThread.Name = "columnAsyncEventsStartThread";
            columnAsyncEventsStartThread.Active = true;
            // 
            // columnAsyncEventsStartStack
            // 
            columnAsyncEventsStartStack.Caption = "Start Stack";
            columnAsyncEventsStartStack.Name = "columnAsyncEventsStartStack";
            columnAsyncEventsStartStack.Width = 400;
            columnAsyncEventsStartStack.Active = true;
            // 
            // columnAsyncEventsStopTime
            // 
            columnAsyncEventsStopTime.Caption = "Relative End Time [ms]";
            columnAsyncEventsStopTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            columnAsyncEventsStopTime.Name = "columnAsyncEventsStopTime";
            columnAsyncEventsStopTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            columnAsyncEventsStopTime.Active = false;
            // 
            // columnAsyncEventsStopAbsoluteTime
            // 
            columnAsyncEventsStopAbsoluteTime.Caption = "End Time";
            columnAsyncEventsStopAbsoluteTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            columnAsyncEventsStopAbsoluteTime.Name = "columnAsyncEventsStopAbsoluteTime";
            columnAsyncEventsStopAbsoluteTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            columnAsyncEventsStopAbsoluteTime.Active = false;
            // 
            // columnAsyncEventsStopThread
            // 
            columnAsyncEventsStopThread.Caption = "Stop Thread";
            columnAsyncEventsStopThread.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            columnAsyncEventsStopThread.Name = "columnAsyncEventsStopThread";
            columnAsyncEventsStopThread.Active = false;
            // 
            // columnAsyncEventsStopStack
            // 
            columnAsyncEventsStopStack.Caption = "Stop Stack";
            columnAsyncEventsStopStack.Name = "columnAsyncEventsStopStack";
            columnAsyncEventsStopStack.Width = 400;
            columnAsyncEventsStopStack.Active = false;
            // 
            // AsyncTaskEventsPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(toolStripContainerAsyncEvents);
            this.Name = "AsyncTaskEventsControlPage";
            this.Size = new System.Drawing.Size(500, 500);
            toolStripContainerAsyncEvents.TopToolStripPanel.ResumeLayout(false);
            toolStripContainerAsyncEvents.TopToolStripPanel.PerformLayout();
            toolStripContainerAsyncEvents.ResumeLayout(false);
            toolStripContainerAsyncEvents.PerformLayout();
            toolStripAsyncEvents.ResumeLayout(false);
            toolStripAsyncEvents.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)virtualTreeExAsyncEvents).EndInit();
            this.ResumeLayout(false);
        }
    }
}
