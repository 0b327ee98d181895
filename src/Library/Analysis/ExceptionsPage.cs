/*
 * Shows recorded exception events from a tab-separated text file in a virtual tree, and marks the
 * selected events' times on the host chart. SetSiteFilter starts a thread-pool load that fills
 * m_Exceptions and decrements a shared counter; ResetView later binds that list to the tree and
 * restores the earlier selection. The tree requests rows through TreeControl_GetChildren, which
 * builds one of three views from the current grouping buttons: a flat list, type groups headed by
 * EventSnapshot copies, or a call-stack tree of LocatorNode4 nodes cached in m_RootExceptionGroup.
 * Every view passes records through CouldLocatorInfo, which applies the host time range and the
 * filter text. Filter edits are debounced by a timer that drops the cached stack tree before the
 * rows are refreshed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Pelreza.Common;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Controls;
using Pelreza.RuntimeAnalyzer.Forms;
using Pelreza.SpeedTrace.TraceAnalyzer;
using Color = System.Drawing.Color;

namespace Analysis
{
    /// <summary>
    /// A results page hosted by the analyzer; host and timeRange come from TreeResultControl, and
    /// the timeline calls ClearFilters, ExportData and RefreshChart through ITimelineView.
    /// </summary>
    internal sealed class ExceptionsPage : TreeResultControl, ITimelineView, IDisposable
    {
        /// <summary>
        /// Cached root of the call-stack tree, built lazily by the Root getter. Setting it to null
        /// (ResetGroups, ClearView, a file load, the filter timer) makes the next stack-mode row
        /// request rebuild it from the current DataSource and filter.
        /// </summary>
        private LocatorNode4 m_RootExceptionGroup;
        /// <summary>
        /// Counts filtered events that have no StackSite. CreateExceptionTreeFromStackView replaces
        /// it on each build and hangs it under the root only when its count is above zero;
        /// SetNoGroupCellValue finds it by reference to label its row.
        /// </summary>
        private LocatorNode4 m_NonCapturedExceptions;
        /// <summary>
        /// Debounce timer for the filter box; a new one replaces the old one on every text change.
        /// </summary>
        private System.Windows.Forms.Timer m_Timer;
        /// <summary>
        /// Written from a thread-pool thread by LoadExceptionFile; read by ResetView and by the
        /// selection highlighter.
        /// </summary>
        private List<EventBase> m_Exceptions;
        /// <summary>
        /// The event selected before a reload, matched again by SortTime in ResetView because a
        /// reload creates new EventBase objects.
        /// </summary>
        private EventBase m_SelectedItem;
        /// <summary>
        /// Set by the flat view to a text holding the unfiltered record count.
        /// </summary>
        private string m_CategoriesText;

        private VirtualTreeEx treeControl;
        private ToolStripContainer toolStripContainerExceptions;
        private ToolStrip toolStripExceptions;
        private ToolStripLabel toolStripLabel2;
        private ToolStripComboBox toolStripTextBoxExceptionFilter;
        private ToolStripButton toolStripButtonExceptionsInstantFilter;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton toolStripButtonExceptionsShowFileNotFound;
        private ToolStripButton toolStripButtonExceptionsShowOther;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton toolStripButtonExceptionGroupByType;
        private ToolStripButton toolStripButtonExceptionGroupByStack;
        private Infralution.Controls.VirtualTree.Column ExceptionCallTimeColumn;
        private Infralution.Controls.VirtualTree.Column ThreadColumn;
        private Infralution.Controls.VirtualTree.Column AbsoluteTimeColumn;
        private Infralution.Controls.VirtualTree.Column ExceptionTypeColumn;
        private Infralution.Controls.VirtualTree.Column CountColumn;
        private Infralution.Controls.VirtualTree.Column MessageColumn;
        private Infralution.Controls.VirtualTree.Column CallStackColumn;
        private Infralution.Controls.VirtualTree.Column ExceptionPrefixColumn;

        /// <summary>
        /// Times currently marked on the chart. SelectionChanging hands them to HighlightRanges and
        /// clears them; UpdateSelectionHighlight replaces the list. Both happen under
        /// host.ChartSyncObject.
        /// </summary>
        private List<DateTime> m_selectedTimeStamps = new List<DateTime>();

        #region Construction and Destruction

        /// <summary>
        /// Order matters: InitializeComponent creates the toolbar buttons, which
        /// InitializeFilterControl and UpdateGroupingColumns read, and InitializeFilterControl
        /// creates the tree that the highlight setup below uses. Any exception is swallowed, which
        /// can leave the page partly built.
        /// </summary>
        internal ExceptionsPage(IAnalysisContext context = null) : base(context)
        {
            try
            {
                InitializeComponent();
                InitializeFilterControl();
                UpdateGroupingColumns();
                // SetZoom tolerates a missing host and drops null tree entries, so it can run
                // before a context is attached.
                SetZoom(1);

                // These columns get the filter-text highlight that
                // toolStripTextBoxExceptionFilter_TextChanged sets through HighlightText.
                treeControl.HighlightColumns.Clear();
                treeControl.HighlightColumns.Add(ExceptionTypeColumn.Name);
                treeControl.HighlightColumns.Add(MessageColumn.Name);
                treeControl.HighlightColumns.Add(CallStackColumn.Name);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The tree reference is dropped after base disposal. ClearFilters checks treeControl for
        /// null and rebuilds the tree through InitializeFilterControl.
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
            treeControl = null;
        }

        #endregion

        #region External Events

        /// <summary>
        /// Red with alpha 0. It is passed to both HighlightRanges and HighlightTimes.
        /// </summary>
        protected override Color SelectionColor => Color.FromArgb(0, Color.Red);

        /// <summary>
        /// The base call updates timeRange, which CouldLocatorInfo checks. The cached stack tree is
        /// then dropped so that UpdateRows rebuilds every view for the new range.
        /// </summary>
        public override void OnTimeRangeChanged(TimeRangeEventArgs e)
        {
            base.OnTimeRangeChanged(e);

            ResetGroups();
            treeControl.UpdateRows();
        }

        /// <summary>
        /// Recreates the tree if it was dropped, then rebinds m_Exceptions through ResetView.
        /// Failures are ignored.
        /// </summary>
        void ITimelineView.ClearFilters()
        {
            try
            {
                if (treeControl == null)
                {
                    InitializeFilterControl();
                }

                ResetView();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only drops the cached stack tree and resets the not-captured node; the next row request
        /// rebuilds them.
        /// </summary>
        void ITimelineView.ExportData()
        {
            ResetGroups();
        }

        /// <summary>
        /// Empties the tree and the cached stack tree; the data stays in m_Exceptions until
        /// ResetView binds it again.
        /// </summary>
        void ITimelineView.RefreshChart()
        {
            ClearView();
        }

        #endregion

        #region Internal Events

        /// <summary>
        /// Runs before the selection changes. It hands the old timestamps to HighlightRanges and
        /// empties the list while holding the chart lock, before the new set is computed on a
        /// worker thread.
        /// </summary>
        private void virtualTree3_SelectionChanging(object sender, Infralution.Controls.VirtualTree.SelectionChangingEventArgs e)
        {
            if (m_selectedTimeStamps == null)
            {
                return;
            }

            lock (host.ChartSyncObject)
            {
                host.HighlightRanges(m_selectedTimeStamps, SelectionColor);
                m_selectedTimeStamps.Clear();
            }
        }

        /// <summary>
        /// The search over m_Exceptions can be long, so it runs on the thread pool;
        /// UpdateSelectionHighlight marshals the chart update back with InvokeSynchronously.
        /// </summary>
        private void TreeControl_SelectionChanged(object sender, EventArgs e)
        {
            ThreadPool.QueueUserWorkItem(UpdateSelectionHighlight);
        }

        /// <summary>
        /// Works out which event times to mark. Type groups mark every filtered record of the
        /// selected types, stack groups mark every filtered record whose SiteId belongs to the
        /// selected nodes, and otherwise the selected records' own times are marked. Any exception
        /// drops the update silently.
        /// </summary>
        private void UpdateSelectionHighlight(object state)
        {
            try
            {
                List<DateTime> times = null;

                if (toolStripButtonExceptionGroupByType.Checked)
                {
                    // Only EventSnapshot group heads add a type. For example, selecting the
                    // System.IO.IOException head marks the AbsoluteTime of every IOException
                    // record that passes the filter and time range.
                    var exceptionTypes = treeControl.SelectedItems.OfType<EventSnapshot>().Select(e => e.ExceptionType).ToList();
                    string textFilter = CommonTools.GetCleanedFilterText(toolStripTextBoxExceptionFilter);
                    times = m_Exceptions
                        .Where(e => CouldLocatorInfo(e, textFilter) && exceptionTypes.Contains(e.ExceptionType))
                        .Select(e => e.AbsoluteTime)
                        .ToList();
                }

                if (toolStripButtonExceptionGroupByStack.Checked)
                {
                    // CollectSiteStack yields the sites under each selected node; null sites are
                    // dropped before their SiteIds are collected for the match below.
                    var siteIds = treeControl.SelectedItems.OfType<LocatorNode4>()
                        .SelectMany(node => CollectSiteStack<LocatorNode4>(node))
                        .Where(site => site != null)
                        .Select(site => site.SiteId)
                        .ToList();
                    string textFilter = CommonTools.GetCleanedFilterText(toolStripTextBoxExceptionFilter);
                    times = m_Exceptions
                        .Where(e => CouldLocatorInfo(e, textFilter))
                        .Where(e => siteIds.Contains(e.SiteId))
                        .Select(e => e.AbsoluteTime)
                        .ToList();
                }
                else if (times == null || times.Count == 0)
                {
                    times = treeControl.SelectedItems.OfType<EventBase>().Select(e => e.AbsoluteTime).ToList();
                }

                // Chart calls must run on the UI thread. The old set goes to HighlightRanges and
                // the new set to HighlightTimes inside one lock, so m_selectedTimeStamps and the
                // chart marks change together.
                UiHelper.InvokeSynchronously(this, () =>
                {
                    lock (host.ChartSyncObject)
                    {
                        host.HighlightRanges(m_selectedTimeStamps, SelectionColor);
                        m_selectedTimeStamps = times;
                        host.HighlightTimes(times, SelectionColor);
                    }

                    // Runs after the highlight so that the stack window follows the same
                    // selection.
                    ShowCallStackOfCurrentThread();
                });
            }
            catch
            {
            }
        }

        #endregion

        #region Stack

        /// <summary>
        /// Picks the stack to show: the selected event's StackSite, or else the stack captured for
        /// the selected group. It returns quietly when neither exists.
        /// </summary>
        private void ShowCallStackOfCurrentThread()
        {
            SiteInfo stackSite = treeControl.SelectedItem is EventBase eMode ? eMode.StackSite : null;

            if (stackSite == null)
            {
                stackSite = GetGroupSelectedStack() as SiteInfo;
            }

            if (stackSite == null)
            {
                return;
            }

            var exceptionMode = treeControl.SelectedItem as EventBase;
            var exModeGroup = treeControl.SelectedItem as LocatorNode4;
            LocatorInfo locatorInfo = null;

            // For an event, the first IPStack entry is the locator (null when the list is empty);
            // for a stack node, the node's own LocatorInfo is used.
            if (exceptionMode != null)
            {
                locatorInfo = exceptionMode.StackSite.IPStack.Count > 0 ? exceptionMode.StackSite.IPStack[0] : null;
            }
            else if (exModeGroup != null)
            {
                locatorInfo = exModeGroup.LocatorInfo;
            }

            // The stack and its source are shown in the host's window under a fixed title.
            host.JobDispatcher.ShowStackAndSource(stackSite, string.Empty, host.Options, "Exceptions - Current Thread Stack", locatorInfo);
        }

        /// <summary>
        /// Reads the stack for the selected LocatorNode4 rows of the tree.
        /// </summary>
        private IStackInfo GetGroupSelectedStack()
        {
            return CommonTools.GetCaptureStack<LocatorNode4>(treeControl, false, true);
        }

        #endregion

        /// <summary>
        /// This text also serves as the file extension that SetSiteFilter swaps in.
        /// </summary>
        public override string StatusText => ".drte";

        #region Exception Group <-> Control

        /// <summary>
        /// Can be called more than once: it returns at once if the tree exists. Otherwise it
        /// creates the tree, wires the data and selection handlers, and docks the tree into the
        /// toolbar container's content panel.
        /// </summary>
        private void InitializeFilterControl()
        {
            if (treeControl != null)
            {
                return;
            }

            CreateTreeControl();

            // The designer checks Group By Type. Clearing it here raises CheckedChanged, which
            // runs UpdateGroupingColumns, so the page starts in the flat view.
            toolStripButtonExceptionGroupByType.Checked = false;

            treeControl.MainColumn = ExceptionTypeColumn;
            treeControl.AllowAutoScrollMainColumn = true;

            treeControl.ShowRootRow = false;
            treeControl.GetChildren += TreeControl_GetChildren;
            treeControl.CellDataHandler = treeControl_GetCellData;
            treeControl.Dock = DockStyle.Fill;
            treeControl.Visible = true;
            treeControl.ContextMenuStrip = ResultActivityControlContextMenuStrip;
            // The sort handler is hooked before SortColumn is set. It returns early while
            // DataSource is not a List<EventBase>, so this initial sort column does nothing until
            // data is bound.
            treeControl.SortColumnChanged += VirtualTree_SortedColumnChanged;
            toolStripContainerExceptions.ContentPanel.Controls.Add(treeControl);
            treeControl.SortColumn = ExceptionCallTimeColumn;
            // Binding is wired only when a host is available.
            if (host != null)
            {
                treeControl.GetBinding += host.CommonTools.VirtualTree_GetBinding;
            }

            treeControl.SelectionChanged += TreeControl_SelectionChanged;
            treeControl.SelectionChanging += virtualTree3_SelectionChanging;
        }

        /// <summary>
        /// Builds a new list on each call; the entry is null until InitializeFilterControl has run,
        /// which SetZoom filters out.
        /// </summary>
        public override List<VirtualTreeEx> InnerTreeControls => new List<VirtualTreeEx> { treeControl };

        public override void SetZoom(double scaleFactor)
        {
            var virtualTreeEx = InnerTreeControls.Where(e => e != null).ToList();
            host?.CommonTools?.SetZoom(virtualTreeEx, scaleFactor);
        }

        /// <summary>
        /// Copies the first frame's method name from the selected event's stack, or from the group
        /// stack in stack mode. Nothing is copied when there is no stack.
        /// </summary>
        protected override void CopyFunctionName(VirtualTreeEx virtualTreeEx)
        {
            var value = GetNoGroupSelectedStack();
            if (value == null)
            {
                return;
            }

            Clipboard.SetText(value.Stack[0].MethodNameWithoutArgs);
        }

        /// <summary>
        /// The row type given to the export follows the grouping: LocatorNode4 in stack mode,
        /// EventBase otherwise, which also covers the type-group snapshot heads.
        /// </summary>
        protected override void CopyMultipleRows(VirtualTreeEx vte, List<Infralution.Controls.VirtualTree.Column> columnList,
            Infralution.Controls.VirtualTree.GetCellDataHandler getCellData)
        {
            if (!toolStripButtonExceptionGroupByStack.Checked)
            {
                CommonTools.ExportCompleteInfoToAscii<EventBase>(vte, new List<Infralution.Controls.VirtualTree.Column>(), getCellData);
            }
            else
            {
                CommonTools.ExportCompleteInfoToAscii<LocatorNode4>(vte, new List<Infralution.Controls.VirtualTree.Column>(), getCellData);
            }
        }

        /// <summary>
        /// Uses the same row-type choice as CopyMultipleRows, for the single selected row.
        /// </summary>
        protected override void CopySingleRow(VirtualTreeEx virtualTreeEx,
             List<Infralution.Controls.VirtualTree.Column> columnList,
             Infralution.Controls.VirtualTree.GetCellDataHandler getCellData)
        {
            if (!toolStripButtonExceptionGroupByStack.Checked)
            {
                CommonTools.CopySingleRow<EventBase>(virtualTreeEx.SelectedRow, new List<Infralution.Controls.VirtualTree.Column>(), getCellData);
            }
            else
            {
                CommonTools.CopySingleRow<LocatorNode4>(virtualTreeEx.SelectedRow, new List<Infralution.Controls.VirtualTree.Column>(), getCellData);
            }
        }

        /// <summary>
        /// Built on first use from the tree's DataSource with the current filter and time range,
        /// and kept until m_RootExceptionGroup is cleared. A DataSource that is not a
        /// List&lt;EventBase&gt; yields an empty root.
        /// </summary>
        private LocatorNode4 Root
        {
            get
            {
                if (m_RootExceptionGroup != null)
                {
                    return m_RootExceptionGroup;
                }

                var data = treeControl.DataSource as List<EventBase>;
                var group = CreateExceptionTreeFromStackView(data);
                m_RootExceptionGroup = group;

                return m_RootExceptionGroup;
            }
            set { m_RootExceptionGroup = value; }
        }

        /// <summary>
        /// Replaces the file's extension with StatusText, so "trace.dat" becomes "trace.drte", then
        /// loads it. counter[0] is decremented when the load ends, so a caller can wait for it to
        /// reach zero.
        /// </summary>
        public void SetSiteFilter(string fileName, int[] counter)
        {
            fileName = Path.ChangeExtension(fileName, StatusText);
            LoadExceptionFile(fileName, counter);
        }

        /// <summary>
        /// The selection is captured on the calling thread before queuing. The worker only assigns
        /// m_Exceptions and reports status; binding to the tree happens later in ResetView.
        /// </summary>
        private void LoadExceptionFile(string fileName, int[] counter)
        {
            m_SelectedItem = treeControl?.SelectedItem as EventBase;

            ThreadPool.QueueUserWorkItem(o =>
            {
                try
                {
                    m_Exceptions = LoadExceptionTreeFromStackView(fileName);
                    host.ShowStatusMessage(fileName, true);
                }
                catch
                {
                    //ignore
                }

                // Runs after both success and failure, because the catch swallows errors.
                // Interlocked keeps concurrent loads sharing one counter consistent.
                Interlocked.Decrement(ref counter[0]);
            });
        }

        /// <summary>
        /// Sorts the bound list in place by the current sort column, then reassigns it so the tree
        /// refreshes. ResetView also calls it directly with null arguments.
        /// </summary>
        private void VirtualTree_SortedColumnChanged(object sender, EventArgs e)
        {
            var data = treeControl.DataSource as List<EventBase>;
            if (data == null)
            {
                return;
            }

            SortRecords(data);
            treeControl.DataSource = data;
        }

        /// <summary>
        /// Rebinds m_Exceptions, sorts it, and reselects the event that was selected before the
        /// load. EndInit sits outside the try, so it runs even when a step throws.
        /// </summary>
        private void ResetView()
        {
            treeControl.BeginInit();
            try
            {
                treeControl.DataSource = m_Exceptions;

                VirtualTree_SortedColumnChanged(null, null);

                if (m_SelectedItem != null)
                {
                    // Matched by SortTime because the reloaded records are new objects. If several
                    // records share a SortTime, the first is chosen; if none match, Find returns
                    // null and the selection clears.
                    var selectedElement = m_Exceptions.Find(e => e.SortTime == m_SelectedItem.SortTime);
                    treeControl.SelectedItem = selectedElement;
                    treeControl.FocusRow = treeControl.SelectedRow;
                }
            }
            catch
            {
                // ignore
            }

            treeControl.EndInit();
        }

        /// <summary>
        /// The cached stack tree is cleared as well, so it cannot outlive the data it was built
        /// from.
        /// </summary>
        private void ClearView()
        {
            treeControl.SelectedItem = null;
            treeControl.DataSource = null;
            treeControl.UpdateRows();
            m_RootExceptionGroup = null;
        }

        /// <summary>
        /// Gives an empty not-captured node rather than null; the next
        /// CreateExceptionTreeFromStackView replaces it anyway.
        /// </summary>
        private void ResetGroups()
        {
            m_RootExceptionGroup = null;
            m_NonCapturedExceptions = new LocatorNode4();
        }

        /// <summary>
        /// In stack mode this returns the group stack; otherwise it returns the selected event's
        /// StackSite. The result is null when the site or its Stack is missing, which
        /// CopyFunctionName treats as nothing to copy.
        /// </summary>
        private IStackInfo GetNoGroupSelectedStack()
        {
            EventBase excItem = treeControl.SelectedItem as EventBase;

            IStackInfo site = toolStripButtonExceptionGroupByStack.Checked ? GetGroupSelectedStack() : excItem?.StackSite;

            if (site?.Stack == null)
            {
                return null;
            }

            return site;
        }

        #endregion

        #region Grouping

        /// <summary>
        /// The two grouping buttons exclude each other. Unchecking the other button raises its own
        /// CheckedChanged, so UpdateGroupingColumns runs twice; unchecking the active button leaves
        /// both off, which is the flat view.
        /// </summary>
        private void toolStripButtonExceptionGroupByType_CheckedChanged(object sender, EventArgs e)
        {
            if (toolStripButtonExceptionGroupByType.Checked)
            {
                toolStripButtonExceptionGroupByStack.Checked = false;
            }

            UpdateGroupingColumns();
        }

        private void toolStripButtonExceptionGroupByStack_CheckedChanged(object sender, EventArgs e)
        {
            if (toolStripButtonExceptionGroupByStack.Checked)
            {
                toolStripButtonExceptionGroupByType.Checked = false;
            }

            UpdateGroupingColumns();
        }

        /// <summary>
        /// Sets the column layout for the mode. Stack mode roots the tree at the call-stack column,
        /// shows the prefix column and sorts by count. Type mode roots the tree at the type column
        /// and also sorts by count. The flat view shows the thread and time columns and has no main
        /// column.
        /// </summary>
        private void UpdateGroupingColumns()
        {
            // Message follows the stack button alone, so it stays visible in type mode; the
            // call-time column set here is switched off again below for both grouped modes.
            ExceptionCallTimeColumn.Active = !toolStripButtonExceptionGroupByStack.Checked;
            MessageColumn.Active = !toolStripButtonExceptionGroupByStack.Checked;

            if (toolStripButtonExceptionGroupByStack.Checked || toolStripButtonExceptionGroupByType.Checked)
            {
                treeControl.IndentOffset = 0;

                if (toolStripButtonExceptionGroupByStack.Checked)
                {
                    CallStackColumn.Width = 600;
                    treeControl.SortColumn = CountColumn;
                    treeControl.MainColumn = CallStackColumn;
                    treeControl.PrefixColumn = ExceptionPrefixColumn;
                    ExceptionPrefixColumn.Active = true;
                }
                else
                {
                    CallStackColumn.Width = 600;
                    treeControl.MainColumn = ExceptionTypeColumn;
                    treeControl.SortColumn = CountColumn;
                    treeControl.PrefixColumn = ExceptionPrefixColumn;
                    ExceptionPrefixColumn.Active = false;
                }

                CountColumn.Active = true;
                ThreadColumn.Active = false;
                ExceptionCallTimeColumn.Active = false;
                AbsoluteTimeColumn.Active = false;
            }
            else
            {
                // The flat list has no hierarchy, so it uses a negative indent and no main column,
                // and it hides the function-shift toolbar item.
                treeControl.IndentOffset = -20;
                treeControl.SortColumn = ExceptionCallTimeColumn;
                treeControl.PrefixColumn = ExceptionPrefixColumn;
                treeControl.MainColumn = null;
                treeControl.ToolStripFunctionShift.Visible = false;
                ExceptionPrefixColumn.Active = false;
                CountColumn.Active = false;
                ThreadColumn.Active = true;
                ExceptionCallTimeColumn.Active = true;
                AbsoluteTimeColumn.Active = true;
            }

            // Applying the saved column settings before UpdateRows makes the rows load under the
            // new layout, and TreeControl_GetChildren then picks the view that matches the mode.
            host?.CommonTools?.ApplyColumnSettings(new List<VirtualTreeEx> { treeControl });
            treeControl.UpdateRows();
        }

        #endregion

        #region Exception Data

        /// <summary>
        /// Builds a prefix tree of the filtered events' stack frames, where each node counts the
        /// events that pass through it. For example, events with stacks [f,g] and [f,h] give root
        /// count 2 with child f (count 2), and f has children g and h (count 1 each). Events
        /// without a stack go to the not-captured node.
        /// </summary>
        private LocatorNode4 CreateExceptionTreeFromStackView(List<EventBase> data)
        {
            m_NonCapturedExceptions = new LocatorNode4();
            var exceptionModeGroup = new LocatorNode4();

            if (data == null)
            {
                return exceptionModeGroup;
            }

            // Key for the not-captured node; it is attached under the root only at the end, and
            // only if that node counted something.
            LocatorInfo noExceptionLocatorInfo = new LocatorInfo(0, null);

            string textFilter = CommonTools.GetCleanedFilterText(toolStripTextBoxExceptionFilter);
            double totalCount = data.Count;
            double processedCount = 0;

            // The progress scale uses the full input count, including records that the filter
            // skips.
            var prg = host.UpdateProgressStart("Exception processing...");

            foreach (var exception in data)
            {
                if (!CouldLocatorInfo(exception, textFilter))
                {
                    continue;
                }

                // The root counts every event that passes the filter, with or without a stack.
                exceptionModeGroup.Count += 1;
                if (exceptionModeGroup.ExceptionType != null)
                {
                    // The root collects distinct types joined by spaces. The check is a substring
                    // test, so a type name already contained in the joined text is not appended
                    // again.
                    if (!exceptionModeGroup.ExceptionType.Contains(exception.ExceptionType))
                    {
                        exceptionModeGroup.ExceptionType = exceptionModeGroup.ExceptionType + " " + exception.ExceptionType;
                    }
                }
                else
                {
                    exceptionModeGroup.ExceptionType = exception.ExceptionType;
                }

                var stack = exception.StackSite;
                if (stack == null)
                {
                    // Events with no stack still count on the root but add no path; they are
                    // tallied in the not-captured node.
                    if (m_NonCapturedExceptions != null)
                    {
                        m_NonCapturedExceptions.Count += 1;
                    }

                    continue;
                }

                var w = exceptionModeGroup;
                // Walks the frames in IPStack order, descending one level per kept frame, so
                // events that share leading frames share nodes.
                foreach (var ip in stack.IPStack)
                {
                    // Frames whose function name starts with a wait prefix (see IsWaitFrame) are
                    // left out of the path.
                    if (IsWaitFrame(ip.FunctionInfo?.FunctionName))
                    {
                        continue;
                    }

                    // Frames for which CommonTools.ShouldFilter returns false are skipped, and the
                    // walk stays at the same parent.
                    if (!CommonTools.ShouldFilter(null, ip))
                    {
                        continue;
                    }

                    LocatorNode4 child;
                    if (w.LocatorInfo2ChildNodes.ContainsKey(ip))
                    {
                        // If the stored child is not a LocatorNode4, the cast gives null; that
                        // frame is then skipped and the walk stays at the current parent.
                        child = w.LocatorInfo2ChildNodes[ip] as LocatorNode4;
                        if (child != null)
                        {
                            child.Parent = w;
                        }
                    }
                    else
                    {
                        child = new LocatorNode4();
                        w.LocatorInfo2ChildNodes[ip] = child;
                        child.Parent = w;
                    }

                    if (child == null)
                    {
                        continue;
                    }

                    child.LocatorInfo = ip;
                    child.Count += 1;

                    // The first event sets the node's type text. Later events split their type on
                    // spaces and append any part not already contained, so a node reached by both
                    // IOException and TimeoutException shows both names.
                    if (child.ExceptionType != null)
                    {
                        string[] typeSplit = exception.ExceptionType.Split(' ');
                        foreach (string res in typeSplit)
                        {
                            if (res.Trim().Length == 0)
                            {
                                continue;
                            }

                            if (!child.ExceptionType.Contains(res))
                            {
                                child.ExceptionType = child.ExceptionType + " " + res;
                            }
                        }
                    }
                    else
                    {
                        child.ExceptionType = exception.ExceptionType;
                    }

                    // The next frame becomes a child of this node.
                    w = child;
                }

                ++processedCount;
                prg.DrawProgress(processedCount / totalCount);
            }

            prg.EndProgress();

            if (m_NonCapturedExceptions != null && m_NonCapturedExceptions.Count > 0)
            {
                exceptionModeGroup.LocatorInfo2ChildNodes[noExceptionLocatorInfo] = m_NonCapturedExceptions;
            }

            return exceptionModeGroup;
        }

        /// <summary>
        /// Creates a list of all exceptions from an exported ascii file
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private List<EventBase> LoadExceptionTreeFromStackView(string fileName)
        {
            // New data makes the cached stack tree stale; it is rebuilt on the next stack-mode
            // request.
            m_RootExceptionGroup = null;

            // A missing file yields an empty list rather than null, so ResetView binds an empty
            // tree.
            if (!File.Exists(fileName))
            {
                return new List<EventBase>();
            }

            var data = new List<EventBase>();

            // Records are separated by '~' and fields by tabs. For example,
            // "5000\tSystem.IO.IOException\tdisk full\t7\t42" gives time 5000, the type, the
            // message, stack site 7 and thread 42.
            var stringData = host.CommonTools.GetFileContent(fileName, 0, 0).Split('~');
            foreach (var line in stringData)
            {
                try
                {
                    // Leading and trailing CR/LF left by the '~' split are trimmed. Records with
                    // fewer than three fields are skipped, and a record that fails to parse is
                    // dropped without stopping the loop.
                    var dataRow = line.Trim("\r\n".ToCharArray()).Split(new char[] { '\t' });
                    if (dataRow.Length < 3)
                    {
                        continue;
                    }

                    ParseRowFromAsciiTreeFile(data, dataRow);
                }
                catch
                {
                    // ignore
                }
            }

            return data;
        }

        private void ParseRowFromAsciiTreeFile(List<EventBase> data, IList<string> dataRow)
        {
            var element = new EventBase();

            // AbsoluteTime
            long absoluteTime = CommonTools.String2Long(dataRow[0]);
            // SortTime is the raw time minus host.LoadTimeOffset; with raw 5000 and offset 1000 it
            // is 4000. The relative-time column and every sort use this value.
            long relativeTime = absoluteTime - host.LoadTimeOffset;
            element.SortTime = relativeTime;
            element.AbsoluteTime = host.ToDateTime(absoluteTime);

            // ExceptionName
            element.ExceptionType = dataRow[1];

            // ExceptionMessage
            element.ExceptionDescription = dataRow[2].Replace("<TAB/>", "\t");

            // StackSite
            if (dataRow.Count >= 4)
            {
                // A known id reuses the host's SiteInfo. An unknown non-zero id gets a bare
                // SiteInfo carrying only the id. Id 0 without an entry leaves StackSite null, so
                // the event counts as not captured.
                uint stackId = (uint)CommonTools.String2Long(dataRow[3]);
                SiteInfo siteInfo = null;

                if (host.StackSiteId2SiteInfo.ContainsKey(stackId))
                {
                    siteInfo = host.StackSiteId2SiteInfo[stackId];
                }
                else if (stackId != 0)
                {
                    siteInfo = new SiteInfo { SiteId = stackId };
                }

                element.StackSite = siteInfo;

                if (siteInfo != null)
                {
                    // SkipLevel is written onto the SiteInfo object itself, which can be the
                    // instance stored in host.StackSiteId2SiteInfo.
                    siteInfo.SkipLevel = host.Options.CaptureNativeFunctions ? 2 : 0;
                }
            }

            // Thread ID
            if (dataRow.Count >= 5)
            {
                // A bad thread field leaves ThreadId at its default instead of dropping the
                // record.
                try
                {
                    long tId = CommonTools.String2Long(dataRow[4]);
                    element.ThreadId = tId;
                }
                catch
                {
                    // ignore;
                }
            }

            data.Add(element);
        }

        #endregion

        #region Exception Tree Control

        /// <summary>
        /// Chooses the row source from the grouping buttons: flat when neither is checked, the
        /// stack tree for Group By Stack, and type groups for Group By Type.
        /// </summary>
        private void TreeControl_GetChildren(object sender, Infralution.Controls.VirtualTree.GetChildrenEventArgs e)
        {
            if (!toolStripButtonExceptionGroupByType.Checked && !toolStripButtonExceptionGroupByStack.Checked)
            {
                TreeControl_GetChildsFlat(sender, e);
                return;
            }

            // The grouped views use hierarchic selection.
            treeControl.UseHierachicSelection = true;

            if (toolStripButtonExceptionGroupByStack.Checked)
            {
                TreeControl_GetChildsByTypeGroupByStack(sender, e);
                return;
            }

            TreeControl_GetChildsByStackGroupByType(e);
        }

        /// <summary>
        /// Stack view: level 0 yields the single Root node, and deeper levels yield a node's
        /// LocatorNode4 children, sorted by the current column.
        /// </summary>
        private void TreeControl_GetChildsByTypeGroupByStack(object sender, Infralution.Controls.VirtualTree.GetChildrenEventArgs e)
        {
            if (e.Row.Level == 0)
            {
                var root = new List<LocatorNode4>
                {
                    Root
                };

                e.Children = root;
                return;
            }

            if (e.Row.Level == 1)
            {
                // The root row (level 1) expands itself so the top frames appear without a click.
                e.Row.Expand();
            }

            LocatorNode4 group = e.Row.Item as LocatorNode4;
            if (group == null)
            {
                return;
            }

            // Copies the child dictionary values, keeping only LocatorNode4 entries, which
            // includes the not-captured node under the root.
            var list = new List<LocatorNode4>(new List<IParentTreeNode>(group.LocatorInfo2ChildNodes.Values).OfType<LocatorNode4>());
            SortMigratedExceptionList(list);
            e.Children = list;
        }

        /// <summary>
        /// Anything other than Ascending counts as descending (-1).
        /// </summary>
        private int GetSortDirection()
        {
            return treeControl.SortColumn.SortDirection != ListSortDirection.Ascending ? -1 : 1;
        }

        /// <summary>
        /// Sorts stack nodes by type, locator text or count. Other sort columns leave the
        /// dictionary order. Math.Sign keeps the long difference within an int; for counts 5 and 2
        /// sorted descending, Sign(3) * -1 = -1, so 5 comes first.
        /// </summary>
        private void SortMigratedExceptionList(List<LocatorNode4> list)
        {
            int direction = GetSortDirection();

            switch (treeControl.SortColumn.Name)
            {
                case "columnExceptionType":
                    list.Sort((e,
                        m) =>
                        string.Compare(e.ExceptionType, m.ExceptionType) * direction);
                    break;
                case "columnExceptionStack":
                    list.Sort((e,
                        m) =>
                    {
                        bool processed = false;
                        var ex = CommonTools.GetLocatorText(ref processed, null, e.LocatorInfo, true);
                        var em = CommonTools.GetLocatorText(ref processed, null, m.LocatorInfo, true);
                        return string.Compare(ex, em) * direction;
                    });
                    break;
                case "columnExceptionCount":
                    list.Sort((e,
                        m) =>
                    {
                        // A null node counts as 1.
                        long count1 = e != null ? e.Count : 1;
                        long count2 = m != null ? m.Count : 1;

                        return Math.Sign(count1 - count2) * direction;
                    });
                    break;
            }
        }

        /// <summary>
        /// Sorts records in place by the current column. For type, message, stack and count, equal
        /// keys fall back to SortTime in the same direction, so rows with the same type stay in
        /// time order.
        /// </summary>
        private void SortRecords(List<EventBase> list)
        {
            int direction = GetSortDirection();

            switch (treeControl.SortColumn.Name)
            {
                case "columnThreadId":
                    list.Sort((e, m) => CompareThreads(e, m, direction));
                    break;
                case "columnExceptionTime":
                case "columnExceptionAbsoluteTime":
                    // SortTime values are longs, so their difference goes through Math.Sign. With
                    // 4000 and 2500 sorted descending, Sign(1500) * -1 = -1, so the later event
                    // comes first.
                    list.Sort((e, m) => Math.Sign(e.SortTime - m.SortTime) * direction);
                    break;
                case "columnExceptionType":
                    list.Sort((e, m) =>
                    {
                        int result = string.Compare(e.ExceptionType, m.ExceptionType);
                        if (result == 0)
                        {
                            return Math.Sign(e.SortTime - m.SortTime) * direction;
                        }

                        return result * direction;
                    });
                    break;
                case "columnExceptionMessage":
                    list.Sort((e, m) =>
                    {
                        int result = string.Compare(e.ExceptionDescription, m.ExceptionDescription);
                        if (result == 0)
                        {
                            return Math.Sign(e.SortTime - m.SortTime) * direction;
                        }

                        return result * direction;
                    });
                    break;
                case "columnExceptionStack":
                    list.Sort((e, m) =>
                    {
                        // Records with no stack frames sort after those with frames in both
                        // directions, because 1 and -1 are not multiplied by direction.
                        if (e.Stack.Count == 0)
                        {
                            return m.Stack.Count == 0 ? Math.Sign(e.SortTime - m.SortTime) * direction : 1;
                        }

                        if (m.Stack.Count == 0)
                        {
                            return -1;
                        }

                        int result = string.Compare(e.Stack[0].MethodNameWithoutArgs, m.Stack[0].MethodNameWithoutArgs);
                        if (result == 0)
                        {
                            return Math.Sign(e.SortTime - m.SortTime) * direction;
                        }

                        return result * direction;
                    });
                    break;
                case "columnExceptionCount":
                    // Type-group heads sort by their record count in sequence; plain records count
                    // as 1.
                    list.Sort((e, m) =>
                    {
                        var expInfo1 = e as EventSnapshot;
                        var expInfo2 = m as EventSnapshot;
                        long count1 = expInfo1 != null ? expInfo1.sequence : 1;
                        long count2 = expInfo2 != null ? expInfo2.sequence : 1;

                        int result = Math.Sign(count1 - count2) * direction;
                        if (result == 0)
                        {
                            result = Math.Sign(e.SortTime - m.SortTime) * direction;
                        }

                        return result;
                    });
                    break;
            }
        }

        /// <summary>
        /// Threads found in host.ThreadList order by Rank, then by id. A record whose thread is not
        /// listed goes after listed ones when ascending and before them when descending. Two
        /// unlisted threads compare by id, then by SortTime.
        /// </summary>
        private int CompareThreads(EventBase first, EventBase second, int direction)
        {
            ThreadInfo firstThread = host.ThreadList.FirstOrDefault(t => t.ThreadId == first.ThreadId);
            ThreadInfo secondThread = host.ThreadList.FirstOrDefault(t => t.ThreadId == second.ThreadId);

            if (firstThread == null && secondThread == null)
            {
                if (first.ThreadId == second.ThreadId)
                {
                    return Math.Sign(first.SortTime - second.SortTime) * direction;
                }

                return Math.Sign(first.ThreadId - second.ThreadId) * direction;
            }

            if (firstThread == null)
            {
                return direction;
            }

            if (secondThread == null)
            {
                return -direction;
            }

            if (firstThread.Rank == secondThread.Rank)
            {
                return Math.Sign(first.ThreadId - second.ThreadId) * direction;
            }

            return Math.Sign(firstThread.Rank - secondThread.Rank) * direction;
        }

        /// <summary>
        /// Maps the two grouping buttons to a mode; both checked gives ByTypeAndStack.
        /// </summary>
        private GroupMode GetGroupMode()
        {
            if (toolStripButtonExceptionGroupByType.Checked &&
                toolStripButtonExceptionGroupByStack.Checked)
            {
                return GroupMode.ByTypeAndStack;
            }

            if (toolStripButtonExceptionGroupByType.Checked)
            {
                return GroupMode.ByType;
            }

            if (toolStripButtonExceptionGroupByStack.Checked)
            {
                return GroupMode.ByStack;
            }

            return GroupMode.None;
        }

        /// <summary>
        /// Builds the grouping key and fills in missing data as a side effect: a null type becomes
        /// "Unknown", and ByStack gives a stackless record an empty SiteInfo after reading id 0.
        /// Type "System.IO.IOException" with site 17 gives "System.IO.IOException_17" in
        /// ByTypeAndStack. With no grouping it throws.
        /// </summary>
        private string GetExceptionGroupKey(EventBase element)
        {
            GroupMode mode = GetGroupMode();

            switch (mode)
            {
                case GroupMode.ByType:
                    return element.ExceptionType ?? (element.ExceptionType = "Unknown");
                case GroupMode.ByStack:
                    {
                        uint siteId = 0;
                        if (element.StackSite != null)
                        {
                            siteId = element.StackSite.SiteId;
                        }

                        if (element.StackSite == null)
                        {
                            element.StackSite = new SiteInfo();
                        }

                        return siteId.ToString();
                    }
                case GroupMode.ByTypeAndStack:
                    {
                        if (element.ExceptionType == null)
                        {
                            element.ExceptionType = "Unknown";
                        }

                        uint siteId = 0;
                        if (element.StackSite != null)
                        {
                            siteId = element.StackSite.SiteId;
                        }

                        return element.ExceptionType + "_" + siteId;
                    }
                default:
                    throw new ArgumentException("GetExceptionGroupKey");
            }
        }

        /// <summary>
        /// Type view. Level 0 makes one EventSnapshot head per key; level 1 lists that key's
        /// filtered records. Each head copies the group's latest record and carries the group size
        /// in sequence.
        /// </summary>
        private void TreeControl_GetChildsByStackGroupByType(Infralution.Controls.VirtualTree.GetChildrenEventArgs e)
        {
            var exceptionModeGroup = new Dictionary<string, EventSnapshot>();
            if (e.Row.Level == 0)
            {
                // At level 0 the row item is the DataSource list itself.
                var groupedRootData = e.Row.Item as List<EventBase>;
                if (groupedRootData == null)
                {
                    return;
                }

                var prg = host.UpdateProgressStart("Exception processing...");

                // groups of exception types count
                var groups = new Dictionary<string, long>();
                exceptionModeGroup.Clear();
                var modeGroupDictionary = new Dictionary<string, long>();
                string textFilter = CommonTools.GetCleanedFilterText(toolStripTextBoxExceptionFilter);
                double totalCount = groupedRootData.Count;
                double processedCount = 0;
                foreach (var me in groupedRootData)
                {
                    // Filtered-out records still advance the progress bar.
                    if (!CouldLocatorInfo(me, textFilter))
                    {
                        ++processedCount;
                        prg.DrawProgress(processedCount / totalCount);
                        continue;
                    }

                    var groupKey = GetExceptionGroupKey(me);

                    if (!groups.ContainsKey(groupKey))
                    {
                        groups[groupKey] = 1;
                    }
                    else
                    {
                        ++groups[groupKey];
                    }

                    long m = 0;
                    if (modeGroupDictionary.ContainsKey(groupKey))
                    {
                        m = modeGroupDictionary[groupKey];
                    }

                    EventSnapshot n;
                    // Keeps the copy of the latest record per key. The stored time starts at 0, so
                    // a record with SortTime at or below 0 cannot replace it and creates a head
                    // only if none exists. Records of one type at 10, 30 and 20 give a head copied
                    // from 30 with sequence 3.
                    if (me.SortTime > m)
                    {
                        n = new EventSnapshot(me);
                        exceptionModeGroup[groupKey] = n;
                        modeGroupDictionary[groupKey] = me.SortTime;
                    }
                    else
                    {
                        if (exceptionModeGroup.ContainsKey(groupKey))
                        {
                            n = exceptionModeGroup[groupKey];
                        }
                        else
                        {
                            n = new EventSnapshot(me);
                            exceptionModeGroup[groupKey] = n;
                        }
                    }

                    // The running count is written to the head on each hit, so after the loop it
                    // holds the group's full size.
                    n.sequence = groups[groupKey];

                    ++processedCount;
                    prg.DrawProgress(processedCount / totalCount);
                }

                prg.EndProgress();

                var exceptionGroups = exceptionModeGroup.Values.Cast<EventBase>().ToList();
                SortRecords(exceptionGroups);
                e.Children = exceptionGroups;
                return;
            }

            if (e.Row.Level == 1)
            {
                var groupedData = new List<EventBase>();
                var group = e.Row.Item as EventBase;
                string textFilter = CommonTools.GetCleanedFilterText(toolStripTextBoxExceptionFilter);
                var totalData = treeControl.DataSource as List<EventBase>;
                if (totalData == null)
                {
                    return;
                }

                foreach (var me in totalData)
                {
                    var matches = CouldLocatorInfo(me, textFilter);
                    // A record joins a group when it passes the filter and yields the same key as
                    // the head.
                    string groupKey = GetExceptionGroupKey(group);
                    string groupKeyTotalData = GetExceptionGroupKey(me);

                    if (matches && groupKey == groupKeyTotalData)
                    {
                        groupedData.Add(me);
                    }
                }

                // A group of one gets no children, so no expander is shown; the head row already
                // stands for that record.
                if (groupedData.Count <= 1)
                {
                    return;
                }

                SortRecords(groupedData);
                e.Children = groupedData;
            }
        }

        /// <summary>
        /// Flat view: level 0 returns the DataSource records that pass CouldLocatorInfo, and deeper
        /// levels get no children.
        /// </summary>
        private void TreeControl_GetChildsFlat(object sender, Infralution.Controls.VirtualTree.GetChildrenEventArgs e)
        {
            if (e.Row.Level == 0)
            {
                var groupedDataTemp = new List<EventBase>();
                var totalData = e.Row.Item as List<EventBase>;
                if (totalData == null)
                {
                    return;
                }

                m_CategoriesText = $"NoG {totalData.Count}";

                string textFilter = CommonTools.GetCleanedFilterText(toolStripTextBoxExceptionFilter);
                double totalCount = totalData.Count;
                double processedCount = 0;

                var prg = host.UpdateProgressStart("Exception processing...");

                foreach (var me in totalData)
                {
                    if (CouldLocatorInfo(me, textFilter))
                    {
                        groupedDataTemp.Add(me);
                    }

                    ++processedCount;
                    prg.DrawProgress(processedCount / totalCount);
                }

                prg.EndProgress();

                e.Children = groupedDataTemp;
            }
        }

        /// <summary>
        /// Returns whether a record is shown. Records outside the host time range fail first. When
        /// the instant-search button is checked, every in-range record passes, and the filter text
        /// then only drives the tree's highlighting. Otherwise the record matches on type, then
        /// message, then stack text, each lowercased.
        /// </summary>
        private bool CouldLocatorInfo(EventBase record, string textFilter)
        {
            if (timeRange != null && (record.AbsoluteTime < timeRange.StartTime || record.AbsoluteTime > timeRange.EndTime))
            {
                return false;
            }

            if (toolStripButtonExceptionsInstantFilter.Checked)
            {
                return true;
            }

            if (CommonTools.IsEmptyFilter(textFilter))
            {
                return true;
            }

            bool matches;

            if (record.ExceptionType != null && Utility.IsMatch(textFilter, record.ExceptionType.ToLower()))
            {
                matches = true;
            }
            else if (record.ExceptionDescription != null && Utility.IsMatch(textFilter, record.ExceptionDescription.ToLower()))
            {
                matches = true;
            }
            else
            {
                // Stack text is built only when type and message both fail to match; a null text
                // goes to IsMatch as null.
                string completeSiteInfo = host.CommonTools.GetStackText(record.StackSite, 40, null);
                matches = Utility.IsMatch(textFilter, completeSiteInfo?.ToLower());
            }

            return matches;
        }

        /// <summary>
        /// Supplies cell values; stack-mode rows are handled by SetNoGroupCellValue. In the flat
        /// view a row without a record stays empty; in type view the switch still runs, and each
        /// case checks for a missing record. Errors leave the cell blank.
        /// </summary>
        private void treeControl_GetCellData(object sender, Infralution.Controls.VirtualTree.GetCellDataEventArgs e)
        {
            try
            {
                host.CommonTools.GetTableCellData_ForRecentWpfFramework(e);

                if (toolStripButtonExceptionGroupByStack.Checked)
                {
                    SetNoGroupCellValue(sender, e);
                    return;
                }

                e.CellData.OddStyle.CompatibleTextRendering = false;
                e.CellData.EvenStyle.CompatibleTextRendering = false;

                EventBase element = e.Row.Item as EventBase;
                if (element == null)
                {
                    if (!toolStripButtonExceptionGroupByType.Checked)
                    {
                        return;
                    }
                }

                switch (e.Column.Name)
                {
                    case "columnThreadId":
                        {
                            if (element == null)
                            {
                                break;
                            }

                            long tId = element.ThreadId;
                            e.CellData.Value = host.GetFunctionNameById(tId);
                            break;
                        }
                    case "columnExceptionTime":
                        {
                            if (element == null)
                            {
                                break;
                            }

                            // Converts ticks to milliseconds: 3,000,000 ticks at a ClockSpeed of
                            // 10,000,000 give 300, shown as "300.00".
                            double ms = element.SortTime / (double)host.ClockSpeed * 1000;
                            e.CellData.Format = "{0:N2}";
                            e.CellData.Value = ms;
                            break;
                        }
                    case "columnExceptionAbsoluteTime":
                        {
                            if (element == null)
                            {
                                break;
                            }

                            DateTime time = element.AbsoluteTime;
                            e.CellData.Value = time.ToString("HH:mm:ss.ffffff");
                            break;
                        }
                    case "columnExceptionType":
                        {
                            if (element == null)
                            {
                                break;
                            }

                            e.CellData.Value = element.ExceptionType;
                            break;
                        }
                    case "columnExceptionMessage":
                        {
                            if (element == null)
                            {
                                break;
                            }

                            e.CellData.Value = element.ExceptionDescription;
                            break;
                        }
                    case "columnExceptionStack":
                        {
                            if (element == null)
                            {
                                break;
                            }

                            // The cell shows only the first line of the stack text, and the
                            // tooltip carries the full text. The first frame also supplies extra
                            // cell info.
                            string text = host.CommonTools.GetStackText(element.StackSite, 40, null);
                            if (string.IsNullOrEmpty(text))
                            {
                                break;
                            }
                            e.CellData.Value = FilterText(text);
                            if (element.Stack.Count > 0)
                            {
                                host.CommonTools.SetTreeCellDataInfo(e, element.Stack[0]);
                            }

                            e.CellData.ToolTip = text;
                            break;
                        }
                    case "columnExceptionCount":
                        {
                            // Only type-group heads show a count.
                            var t = element as EventSnapshot;
                            if (t != null)
                            {
                                e.CellData.Value = t.sequence;
                            }

                            break;
                        }
                }
            }
            catch
            {
                // ignore
            }
        }

        /// <summary>
        /// Cell values for stack-tree rows. Level 1 is the Root and shows "&lt;All&gt;" for type
        /// and stack. The not-captured node shows "&lt;All&gt;" as its type and "&lt;not
        /// captured&gt;" as its stack. Other nodes show their joined types, locator text and count.
        /// </summary>
        private void SetNoGroupCellValue(object sender, Infralution.Controls.VirtualTree.GetCellDataEventArgs e)
        {
            try
            {
                e.CellData.OddStyle.CompatibleTextRendering = false;
                e.CellData.EvenStyle.CompatibleTextRendering = false;

                LocatorNode4 element = e.Row.Item as LocatorNode4;

                if (element == null)
                {
                    return;
                }

                switch (e.Column.Name)
                {
                    case "columnExceptionPrefix":
                        CommonTools.Create3WayStackCellData(e, false);
                        break;
                    case "columnExceptionType":
                        if (e.Row.Level == 1)
                        {
                            e.CellData.Value = "<All>";
                        }
                        else
                        {
                            e.CellData.Value = element == m_NonCapturedExceptions ? "<All>" : element.ExceptionType;
                        }

                        break;
                    case "columnExceptionStack":
                        try
                        {
                            bool processed = false;

                            if (e.Row.Level == 1)
                            {
                                e.CellData.Value = "<All>";
                            }
                            else
                            {
                                if (element == m_NonCapturedExceptions)
                                {
                                    e.CellData.Value = "<not captured>";
                                }
                                else
                                {
                                    var stackText =
                                        CommonTools.GetLocatorText(ref processed, null, element.LocatorInfo, true);

                                    e.CellData.Value = stackText;

                                    // The inner try keeps a failed locator lookup from blanking
                                    // the other columns of the row.
                                    if (element.LocatorInfo.FunctionInfo != null)
                                    {
                                        host.CommonTools
                                            .SetTreeCellDataInfo(e, element.LocatorInfo.FunctionInfo);
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }

                        break;

                    case "columnExceptionCount":
                        e.CellData.Value = element.Count;
                        break;
                }
            }
            catch
            {
                // ignore
            }
        }

        /// <summary>
        /// Prefix test on three wait-function names; null or empty never matches. It receives bare
        /// function names from the tree builder and raw stack lines from FilterTopFunction.
        /// </summary>
        internal static bool IsWaitFrame(string nameWithArgs)
        {
            if (string.IsNullOrEmpty(nameWithArgs))
            {
                return false;
            }
            if (nameWithArgs.StartsWith("WaitForSingle"))
            {
                return true;
            }
            if (nameWithArgs.StartsWith("NtWaitForSingle"))
            {
                return true;
            }
            if (nameWithArgs.StartsWith("ZwWaitForSingle"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// For stacks of more than two lines, returns the first line that is neither a wait frame
        /// nor one of the listed allocation frames; otherwise it returns the first line.
        /// "WaitForSingleObject\nFoo\nBar" gives "Foo".
        /// </summary>
        private static string FilterTopFunction(string text)
        {
            string txt = null;
            var stackParts = text.Split('\n');
            if (stackParts.Length > 2)
            {
                for (int i = 0; i < stackParts.Length; i++)
                {
                    string part = stackParts[i];
                    if (IsWaitFrame(part))
                    {
                        continue;
                    }
                    if (part.StartsWith("EEHeapAlloc")) continue;
                    if (part.StartsWith("EEVirtualAlloc")) continue;
                    if (part.StartsWith("CExecutionEngine::ClrVirtualAlloc")) continue;
                    if (part.StartsWith("ClrVirtualAlloc")) continue;
                    txt = part;
                    break;
                }
            }
            return txt ?? stackParts[0];
        }
        /// <summary>
        /// Text up to the first newline, or the whole text if there is none.
        /// </summary>
        private string FilterText(string text)
        {
            return text.Split('\n')[0];
        }

        #endregion

        #region Filtering

        /// <summary>
        /// This button does not check on click, so the handler toggles Checked itself and then
        /// requests the rows again.
        /// </summary>
        private void toolStripButtonExceptionsShowOther_Click(object sender, EventArgs e)
        {
            toolStripButtonExceptionsShowOther.Checked = !toolStripButtonExceptionsShowOther.Checked;
            treeControl.UpdateRows();
        }

        private void toolStripButtonExceptionsShowFileNotFound_Click(object sender, EventArgs e)
        {
            toolStripButtonExceptionsShowFileNotFound.Checked = !toolStripButtonExceptionsShowFileNotFound.Checked;
            treeControl.UpdateRows();
        }

        #endregion

        #region Events

        private void SelectAllToolStripMenuItemOnClick(object sender, EventArgs e)
        {
            var vt = treeControl;

            vt?.SelectAllRows();
        }

        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var vt = treeControl;

            if (vt != null)
            {
                CopySelection(vt);
            }
        }

        /// <summary>
        /// Copies one row directly and exports several together; stack mode uses LocatorNode4 rows
        /// and the other modes use EventBase rows. An empty selection copies nothing.
        /// </summary>
        private void CopySelection(VirtualTreeEx vt)
        {
            if (vt.SelectedItems == null || vt.SelectedItems.Count == 0)
            {
                return;
            }

            if (!toolStripButtonExceptionGroupByStack.Checked)
            {
                if (vt.SelectedItems.Count == 1)
                {
                    CommonTools.CopySingleRow<EventBase>(vt.SelectedRow, new List<Infralution.Controls.VirtualTree.Column>(), treeControl_GetCellData);
                    return;
                }

                CommonTools.ExportCompleteInfoToAscii<EventBase>(vt, new List<Infralution.Controls.VirtualTree.Column>(), treeControl_GetCellData);
                return;
            }

            if (vt.SelectedItems.Count == 1)
            {
                CommonTools.CopySingleRow<LocatorNode4>(vt.SelectedRow, new List<Infralution.Controls.VirtualTree.Column>(), treeControl_GetCellData);
                return;
            }

            CommonTools.ExportCompleteInfoToAscii<LocatorNode4>(vt, new List<Infralution.Controls.VirtualTree.Column>(), treeControl_GetCellData);
        }

        /// <summary>
        /// Highlighting follows each keystroke at once, but rebuilding waits: every change disposes
        /// the previous timer and starts a new one, so typing "abc" within the interval fires only
        /// once. The wait is 100 ms in instant mode and 500 ms otherwise.
        /// </summary>
        private void toolStripTextBoxExceptionFilter_TextChanged(object sender, EventArgs e)
        {
            treeControl.HighlightText = toolStripTextBoxExceptionFilter.Text;

            if (m_Timer != null)
            {
                m_Timer.Stop();
                m_Timer.Dispose();
            }

            m_Timer = new System.Windows.Forms.Timer
            {
                Interval = toolStripButtonExceptionsInstantFilter.Checked ? 100 : 500
            };

            // The tick drops the cached stack tree before refreshing so the stack view is rebuilt
            // with the new text, and stops the timer so it fires only once.
            m_Timer.Tick += (sender1, e1) =>
            {
                m_RootExceptionGroup = null;
                m_Timer.Stop();

                toolStripButtonExceptionsInstantFilter_Click(null, null);
            };
            m_Timer.Start();
        }

        /// <summary>
        /// Also the instant-search button's CheckedChanged handler; a null EventArgs marks a call
        /// from the filter timer. In instant mode the timer path only refreshes row data and turns
        /// on highlighting, since CouldLocatorInfo lets every in-range record through. Other calls
        /// rebuild the rows.
        /// </summary>
        private void toolStripButtonExceptionsInstantFilter_Click(object sender, EventArgs e)
        {
            try
            {
                host?.ProgressIndicator?.BeginWait(this);
                if (toolStripButtonExceptionsInstantFilter.Checked && e == null)
                {
                    treeControl.UpdateRowData();
                    treeControl.IsHighlightingActive = true;

                    return;
                }

                treeControl.UpdateRows();
            }
            finally
            {
                // EndWait sits in finally so that it always pairs with BeginWait, even when an
                // update throws.
                host?.ProgressIndicator?.EndWait(this);
            }
        }

        /// <summary>
        /// Grouping modes returned by GetGroupMode and used to build keys in GetExceptionGroupKey.
        /// </summary>
        private enum GroupMode
        {
            None = 0,
            ByType = 1,
            ByStack = 2,
            ByTypeAndStack = 3
        }

        #endregion

        #region Designer

        /// <summary>
        /// Builds the toolbar and container only. The tree is created separately by
        /// CreateTreeControl and added to the content panel in InitializeFilterControl. The Group
        /// By Type default set here is cleared again when the tree is set up.
        /// </summary>
        private void InitializeComponent()
        {
            toolStripContainerExceptions = new ToolStripContainer();
            toolStripExceptions = new ToolStrip();
            toolStripLabel2 = new ToolStripLabel();
            toolStripTextBoxExceptionFilter = new ToolStripComboBox();
            toolStripButtonExceptionsInstantFilter = new ToolStripButton();
            toolStripSeparator2 = new ToolStripSeparator();
            toolStripButtonExceptionsShowFileNotFound = new ToolStripButton();
            toolStripButtonExceptionsShowOther = new ToolStripButton();
            toolStripSeparator4 = new ToolStripSeparator();
            toolStripButtonExceptionGroupByType = new ToolStripButton();
            toolStripButtonExceptionGroupByStack = new ToolStripButton();
            toolStripContainerExceptions.TopToolStripPanel.SuspendLayout();
            toolStripContainerExceptions.SuspendLayout();
            toolStripExceptions.SuspendLayout();
            SuspendLayout();
            //
            // toolStripContainerExceptions
            //
            toolStripContainerExceptions.ContentPanel.Margin = new Padding(4);
            toolStripContainerExceptions.ContentPanel.Size = new System.Drawing.Size(905, 518);
            toolStripContainerExceptions.Dock = DockStyle.Fill;
            toolStripContainerExceptions.Location = new System.Drawing.Point(0, 0);
            toolStripContainerExceptions.Margin = new Padding(4);
            toolStripContainerExceptions.Name = "toolStripContainerExceptions";
            toolStripContainerExceptions.Size = new System.Drawing.Size(905, 543);
            toolStripContainerExceptions.TabIndex = 1;
            toolStripContainerExceptions.Text = "toolStripContainer1";
            toolStripContainerExceptions.TopToolStripPanel.Controls.Add(toolStripExceptions);
            //
            // toolStripExceptions
            //
            toolStripExceptions.Dock = DockStyle.None;
            toolStripExceptions.GripStyle = ToolStripGripStyle.Hidden;
            toolStripExceptions.Items.AddRange(new ToolStripItem[]
            {
                toolStripLabel2,
                toolStripTextBoxExceptionFilter,
                toolStripButtonExceptionsInstantFilter,
                toolStripSeparator2,
                toolStripButtonExceptionsShowFileNotFound,
                toolStripButtonExceptionsShowOther,
                toolStripSeparator4,
                toolStripButtonExceptionGroupByType,
                toolStripButtonExceptionGroupByStack
            });
            toolStripExceptions.Location = new System.Drawing.Point(3, 0);
            toolStripExceptions.Name = "toolStripExceptions";
            toolStripExceptions.Size = new System.Drawing.Size(550, 25);
            toolStripExceptions.TabIndex = 0;
            toolStripExceptions.Text = "Instant Search (Exceptions)";
            //
            // toolStripLabel2
            //
            toolStripLabel2.Name = "toolStripLabel2";
            toolStripLabel2.Size = new System.Drawing.Size(36, 22);
            toolStripLabel2.Text = "Filter:";
            //
            // toolStripTextBoxExceptionFilter
            //
            toolStripTextBoxExceptionFilter.Items.AddRange(new object[] { "System.IO.FileNotFoundException" });
            toolStripTextBoxExceptionFilter.Name = "toolStripTextBoxExceptionFilter";
            toolStripTextBoxExceptionFilter.Size = new System.Drawing.Size(300, 25);
            toolStripTextBoxExceptionFilter.TextChanged += toolStripTextBoxExceptionFilter_TextChanged;
            //
            // toolStripButtonExceptionsInstantFilter
            //
            toolStripButtonExceptionsInstantFilter.CheckOnClick = true;
            toolStripButtonExceptionsInstantFilter.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButtonExceptionsInstantFilter.Image = ImageResources.Search;
            toolStripButtonExceptionsInstantFilter.ImageTransparentColor = Color.Magenta;
            toolStripButtonExceptionsInstantFilter.Name = "toolStripButtonExceptionsInstantFilter";
            toolStripButtonExceptionsInstantFilter.Size = new System.Drawing.Size(23, 22);
            toolStripButtonExceptionsInstantFilter.Text = "Instant Search (Exceptions)";
            toolStripButtonExceptionsInstantFilter.CheckedChanged += toolStripButtonExceptionsInstantFilter_Click;
            //
            // toolStripSeparator2
            //
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            toolStripSeparator2.Visible = false;
            //
            // toolStripButtonExceptionsShowFileNotFound
            //
            toolStripButtonExceptionsShowFileNotFound.Checked = true;
            toolStripButtonExceptionsShowFileNotFound.CheckState = CheckState.Checked;
            toolStripButtonExceptionsShowFileNotFound.ImageTransparentColor = Color.Magenta;
            toolStripButtonExceptionsShowFileNotFound.Name = "toolStripButtonExceptionsShowFileNotFound";
            toolStripButtonExceptionsShowFileNotFound.Size = new System.Drawing.Size(89, 22);
            toolStripButtonExceptionsShowFileNotFound.Text = "File Not Found";
            toolStripButtonExceptionsShowFileNotFound.Visible = false;
            //
            // toolStripButtonExceptionsShowOther
            //
            toolStripButtonExceptionsShowOther.Checked = true;
            toolStripButtonExceptionsShowOther.CheckState = CheckState.Checked;
            toolStripButtonExceptionsShowOther.ImageTransparentColor = Color.Magenta;
            toolStripButtonExceptionsShowOther.Name = "toolStripButtonExceptionsShowOther";
            toolStripButtonExceptionsShowOther.Size = new System.Drawing.Size(41, 22);
            toolStripButtonExceptionsShowOther.Text = "Other";
            toolStripButtonExceptionsShowOther.Visible = false;
            //
            // toolStripSeparator4
            //
            toolStripSeparator4.Name = "toolStripSeparator4";
            toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            //
            // toolStripButtonExceptionGroupByType
            //
            toolStripButtonExceptionGroupByType.Checked = true;
            toolStripButtonExceptionGroupByType.CheckOnClick = true;
            toolStripButtonExceptionGroupByType.CheckState = CheckState.Checked;
            toolStripButtonExceptionGroupByType.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripButtonExceptionGroupByType.ImageTransparentColor = Color.Magenta;
            toolStripButtonExceptionGroupByType.Name = "toolStripButtonExceptionGroupByType";
            toolStripButtonExceptionGroupByType.Size = new System.Drawing.Size(89, 22);
            toolStripButtonExceptionGroupByType.Text = "Group By Type";
            toolStripButtonExceptionGroupByType.CheckedChanged += toolStripButtonExceptionGroupByType_CheckedChanged;
            //
            // toolStripButtonExceptionGroupByStack
            //
            toolStripButtonExceptionGroupByStack.CheckOnClick = true;
            toolStripButtonExceptionGroupByStack.ImageTransparentColor = Color.Magenta;
            toolStripButtonExceptionGroupByStack.Name = "toolStripButtonExceptionGroupByStack";
            toolStripButtonExceptionGroupByStack.Size = new System.Drawing.Size(91, 22);
            toolStripButtonExceptionGroupByStack.Text = "Group By Stack";
            toolStripButtonExceptionGroupByStack.CheckedChanged += toolStripButtonExceptionGroupByStack_CheckedChanged;
            //
            // ExceptionsPage
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(toolStripContainerExceptions);
            Name = "ExceptionsControlPage";
            Size = new System.Drawing.Size(905, 543);
            toolStripContainerExceptions.TopToolStripPanel.ResumeLayout(false);
            toolStripContainerExceptions.TopToolStripPanel.PerformLayout();
            toolStripContainerExceptions.ResumeLayout(false);
            toolStripContainerExceptions.PerformLayout();
            toolStripExceptions.ResumeLayout(false);
            toolStripExceptions.PerformLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// Creates the tree and its columns. The column Name strings are the keys matched in
        /// SortRecords, SortMigratedExceptionList and both cell-data handlers, so renaming a column
        /// breaks sorting and cell values for it.
        /// </summary>
        private void CreateTreeControl()
        {
            treeControl = new VirtualTreeEx();
            AbsoluteTimeColumn = new Infralution.Controls.VirtualTree.Column();
            ExceptionCallTimeColumn = new Infralution.Controls.VirtualTree.Column();
            ThreadColumn = new Infralution.Controls.VirtualTree.Column();
            ExceptionTypeColumn = new Infralution.Controls.VirtualTree.Column();
            CountColumn = new Infralution.Controls.VirtualTree.Column();
            MessageColumn = new Infralution.Controls.VirtualTree.Column();
            CallStackColumn = new Infralution.Controls.VirtualTree.Column();
            ExceptionPrefixColumn = new Infralution.Controls.VirtualTree.Column();
            //
            // treeControl
            //
            treeControl.AllowAutoScrollMainColumn = false;
            treeControl.ColumnCustomizeFormTitle = "Customize Columns";
            // The order added here sets the default column order on screen.
            treeControl.Columns.Add(ExceptionCallTimeColumn);
            treeControl.Columns.Add(AbsoluteTimeColumn);
            treeControl.Columns.Add(ThreadColumn);
            treeControl.Columns.Add(ExceptionTypeColumn);
            treeControl.Columns.Add(CountColumn);
            treeControl.Columns.Add(MessageColumn);
            treeControl.Columns.Add(CallStackColumn);
            treeControl.Columns.Add(ExceptionPrefixColumn);
            treeControl.ContextMenuResetToDefaultsEnabled = true;
            treeControl.DefaultRowStyle = null;
            treeControl.EnableIndentIndication = true;
            treeControl.ExpandOnDoubleClick = false;
            treeControl.HighlightText = null;
            treeControl.KeepSelection = true;
            treeControl.Location = new System.Drawing.Point(0, 0);
            treeControl.MinLevel = 0;
            treeControl.Name = "virtualTree3";
            treeControl.RowEvenStyleBackup = null;
            treeControl.RowOddStyleBackup = null;
            treeControl.RowStyle.BackColor = Color.White;
            treeControl.ShowIndentIndication = false;
            treeControl.StyleTemplate = (Infralution.Controls.VirtualTree.StyleTemplate)3;
            treeControl.TabIndex = 0;
            treeControl.UseHierachicSelection = false;
            //
            // ThreadColumn
            //
            ThreadColumn.Caption = "Thread";
            ThreadColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            ThreadColumn.Name = "columnThreadId";
            ThreadColumn.SortDirection = ListSortDirection.Ascending;
            //
            // ExceptionCallTimeColumn
            //
            ExceptionCallTimeColumn.Caption = "Relative Time [ms]";
            ExceptionCallTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            ExceptionCallTimeColumn.Name = "columnExceptionTime";
            // The time and count columns start out descending, so the latest or most frequent rows
            // come first; the thread column starts out ascending.
            ExceptionCallTimeColumn.SortDirection = ListSortDirection.Descending;
            //
            // AbsoluteTimeColumn
            //
            AbsoluteTimeColumn.Caption = "Time";
            AbsoluteTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            AbsoluteTimeColumn.Name = "columnExceptionAbsoluteTime";
            AbsoluteTimeColumn.SortDirection = ListSortDirection.Descending;
            //
            // ExceptionTypeColumn
            //
            ExceptionTypeColumn.Caption = "Exception Type";
            ExceptionTypeColumn.Name = "columnExceptionType";
            ExceptionTypeColumn.Width = 240;
            //
            // CountColumn
            //
            CountColumn.Caption = "Count";
            CountColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            CountColumn.Name = "columnExceptionCount";
            CountColumn.SortDirection = ListSortDirection.Descending;
            CountColumn.Width = 75;
            //
            // MessageColumn
            //
            MessageColumn.Caption = "Message";
            MessageColumn.Name = "columnExceptionMessage";
            MessageColumn.Width = 300;
            //
            // CallStackColumn
            //
            CallStackColumn.Caption = "Call Stack";
            CallStackColumn.Name = "columnExceptionStack";
            CallStackColumn.Width = 600;
            //
            // ExceptionPrefixColumn
            //
            ExceptionPrefixColumn.Caption = null;
            // The narrow prefix column holds the stack-tree glyphs drawn by
            // Create3WayStackCellData.
            ExceptionPrefixColumn.MaxAutoSizeWidth = 18;
            ExceptionPrefixColumn.Name = "columnExceptionPrefix";
            ExceptionPrefixColumn.Width = 18;
        }

        #endregion
    }
}
