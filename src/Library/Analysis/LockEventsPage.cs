/*
 * Shows the lock events recorded beside a trace file in one tree view, either as a flat,
 * filterable list of events or as a call-stack tree that adds up counts and durations per frame.
 * ITimelineView.SetSiteFilter starts a thread-pool load in which LoadFile parses tab-separated
 * rows through LoadSingleLockInfo into m_CurrentListLockInfos. ClearFilters later binds that list
 * as the tree's DataSource and sorts it, so it binds whatever the last load has stored. The tree
 * then pulls rows through GetChildren and the cell handlers, both filtered by isMatchFilter; in
 * grouped mode it is served the ProfileNode tree that BuildGroupedTree builds and
 * CurrentTotalLockInfo caches. A selection change queues UpdateSelectedMarkings, which marks the
 * chosen events' start times on the host chart and opens their call stack.
 */
using Infralution.Controls.VirtualTree;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Controls;
using Pelreza.RuntimeAnalyzer.Forms;
using Pelreza.SpeedTrace.TraceAnalyzer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Analysis
{
    /// <summary>
    /// In this TabPage specific information about lock operations is presented
    /// </summary>
    sealed internal class LockEventsPage : TreeResultControl, ITimelineView, IDisposable
    {
        // root of the call-stack tree shown when grouped by stack
        private ProfileNode m_CurrentTotalLockInfo;

        // collects the locks without a captured stack
        private ProfileNode m_NotCapturedLockInfo;
        /// <summary>
        /// Debounce timer for the filter box. It is disposed and recreated on every keystroke, and
        /// stops itself in Timer1_Tick, so at most one refresh follows a pause in typing.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        /// <summary>
        /// Full event list from the last load. A thread-pool thread writes it in ThreadStartLoad;
        /// ThreadStartUpdateTask binds it and grouped-mode marking reads it. ClearTempInfos sets it
        /// to null.
        /// </summary>
        private List<LockEvent> m_CurrentListLockInfos;
        /// <summary>
        /// Chart times marked for the previous selection, kept so the next selection change can
        /// pass them back to the host before new ones are set. It is replaced only inside the lock
        /// on host.ChartSyncObject.
        /// </summary>
        private List<DateTime> m_Marks = new List<DateTime>();
       
        /// <summary>
        /// The controls must exist before the handler is attached, so InitializeControls runs
        /// first.
        /// </summary>
        internal LockEventsPage(IAnalysisContext context)
            : base(context)
        {
            this.InitializeControls();
            virtualTreeExLockEvents.SelectionChanged += VirtualTreeExLockEvents_SelectionChanged;
        }

        /// <summary>
        /// UpdateSelectedMarkings passes this colour both for the previous marks and for the new
        /// ones.
        /// </summary>
        protected override Color SelectionColor
        {
            get
            {
                // Alpha 0 makes the selection highlight fully transparent.
                return Color.FromArgb(0, Color.Black);
            }
        }

        /// <summary>
        /// The base call takes the new range first. Dropping the loaded list and calling UpdateRows
        /// makes GetChildren run again, so isMatchFilter applies the new time range to the rows.
        /// </summary>
        public override void OnTimeRangeChanged(TimeRangeEventArgs e)
        {
            base.OnTimeRangeChanged(e);
            ClearTempInfos();
            virtualTreeExLockEvents.UpdateRows();       // highlight selection
        }

        private void VirtualTreeExLockEvents_SelectionChanged(object sender, EventArgs e)
        {
            // The marks are computed on a thread-pool thread so large selections do not block the
            // UI. UpdateSelectedMarkings moves the chart work back to the UI thread.
            bool bret=ThreadPool.QueueUserWorkItem(new WaitCallback(UpdateSelectedMarkings));
        }

        /// <summary>
        /// Opens the stack and source view for the current selection. A flat event passes the first
        /// frame of its IPStack as the locator, or null for an empty stack; a grouped node passes
        /// its own LocatorInfo, and that frame is given to the dispatcher.
        /// </summary>
        private void ShowCallStack()
        {
            IStackInfo si = GetCurrentStackInfo();
            if (si == null)
                return;

            // Only one of these casts succeeds, depending on the grouping mode that filled the
            // tree.
            var ili = virtualTreeExLockEvents.SelectedItem as LockEvent;
            var ilid = virtualTreeExLockEvents.SelectedItem as ProfileNode;
            LocatorInfo info = null;
            if (ili != null)
                info = ili.StackSite.IPStack.Count > 0 ? ili.StackSite.IPStack[0] : null;
            else
                if (ilid != null)
                info = ilid.LocatorInfo;
            host.JobDispatcher.ShowStackAndSource(si, string.Empty, host.Options, "Lock Events - Trigger Stacks", info);
        }

        public override string StatusText
        {
            get
            {
                return ".drtlk";
            }
        }

        /// <summary>
        /// A new one-element list is built on each call, so callers may change it freely.
        /// </summary>
        public override List<VirtualTreeEx> InnerTreeControls
        {
            get
            {
                return new List<VirtualTreeEx>() { virtualTreeExLockEvents };
            }
        }

        /// <summary>
        /// The null filter matters after Dispose, which sets virtualTreeExLockEvents to null, so no
        /// null entry reaches AdjustReferenceWidthToWindowSize.
        /// </summary>
        public override void SetZoom(double columnReferenceWidth)
        {
            var vteList = InnerTreeControls.Where(e => e!=null).ToList();
            host.CommonTools.AdjustReferenceWidthToWindowSize(vteList, columnReferenceWidth);
        }

        /// <summary>
        /// Copies the method name without arguments from the first frame of the current stack, for
        /// either grouping mode. Nothing is copied when no stack is selected.
        /// </summary>
        protected override void CopyFunctionName(VirtualTreeEx tree)
        {
            IStackInfo lastStackInfo = GetCurrentStackInfo();
            if (lastStackInfo == null)
                return;

            Clipboard.SetText(lastStackInfo.Stack[0].MethodNameWithoutArgs);
        }

        /// <summary>
        /// The generic type follows the grouping mode, because the tree holds LockEvent rows when
        /// flat and ProfileNode rows when grouped.
        /// </summary>
        protected override void CopyMultipleRows(VirtualTreeEx e, List<Column> columns, GetCellDataHandler cellDataHandler)
        {
            if (!toolStripButtonLockEventsGroupByStack.Checked)
                CommonTools.ExportCompleteInfoToAscii<LockEvent>(e, new List<Column>(), cellDataHandler);
            else
                CommonTools.ExportCompleteInfoToAscii<ProfileNode>(e, new List<Column>(), cellDataHandler);
        }

        /// <summary>
        /// Same choice of row type as CopyMultipleRows, applied to the selected row only.
        /// </summary>
        protected override void CopySingleRow(VirtualTreeEx e, List<Column> columns, GetCellDataHandler cellDataHandler)
        {
            if (!toolStripButtonLockEventsGroupByStack.Checked)
                CommonTools.CopyTreeToAscii<LockEvent>(e.SelectedRow, new List<Column>(), cellDataHandler);
            else
                CommonTools.CopyTreeToAscii<ProfileNode>(e.SelectedRow, new List<Column>(), cellDataHandler);
        }

        void ITimelineView.SetSiteFilter(string fileName, int[] analyzeDataProgress)
        {
            // The lock data lives beside the trace file under the extension StatusText returns.
            fileName = Path.ChangeExtension(fileName, StatusText);
            // Returns at once. The load finishes on a pool thread and decrements
            // analyzeDataProgress[0] when done, so the caller can count outstanding loads.
            ThreadStartLoad(fileName, analyzeDataProgress);
        }

        /// <summary>
        /// Binds the most recently loaded list and re-sorts it on the calling thread.
        /// </summary>
        void ITimelineView.ClearFilters()
        {
            ThreadStartUpdateTask();
        }

        /// <summary>
        /// Only the loaded list is dropped. The tree keeps its own reference to the same list
        /// through DataSource, so the shown rows stay.
        /// </summary>
        void ITimelineView.ExportData()
        {
            ClearTempInfos();
        }

        /// <summary>
        /// Afterwards grouped-mode marking has no list to search until the next load stores one.
        /// </summary>
        private void ClearTempInfos()
        {
            m_CurrentListLockInfos = null;
        }

        /// <summary>
        /// Clears the tree completely; it has no rows until ClearFilters binds data again.
        /// </summary>
        void ITimelineView.RefreshChart()
        {
            ResetTree();
        }

        /// <summary>
        /// The order matters here: InitializeComponent creates every control used below, and the
        /// tree is moved into the container's content panel before it is configured.
        /// </summary>
        private void InitializeControls()
        {
            InitializeComponent();
            toolStripContainerLocks.ContentPanel.Controls.Add(virtualTreeExLockEvents);
            virtualTreeExLockEvents.AllowAutoScrollMainColumn = true;
            virtualTreeExLockEvents.ShowRootRow = false;
            virtualTreeExLockEvents.GetChildren += new GetChildrenHandler(VirtualTreeExLockEvents_GetChildren);
            virtualTreeExLockEvents.CellDataHandler = new GetCellDataHandler(virtualTreeExLockEvents_CellDataHandler);
            virtualTreeExLockEvents.Dock = DockStyle.Fill;
            // The default view sorts by relative start time, descending, so the newest events come
            // first.
            virtualTreeExLockEvents.SortColumn = columnLockRelativeTime;
            virtualTreeExLockEvents.SortColumn.SortDirection = ListSortDirection.Descending;
            virtualTreeExLockEvents.Visible = true;
            virtualTreeExLockEvents.IndentOffset = -20;
            // A user sort change re-sorts the bound list through
            // VirtualTreeExLockEvents_SortColumnChanged.
            virtualTreeExLockEvents.SortColumnChanged += VirtualTreeExLockEvents_SortColumnChanged;
            virtualTreeExLockEvents.ContextMenuStrip = ResultActivityControlContextMenuStrip;
            virtualTreeExLockEvents.CellDoubleClick += VirtualTreeExLockEvents_CellDoubleClick;
            // The group button starts unchecked, so this call applies the flat column layout and
            // sort.
            UpdateGroupingMode(null, null);
            virtualTreeExLockEvents.GetBinding += new GetBindingHandler(host.CommonTools.GetDefaultBinding);
            // Column widths are scaled once for a zoom factor of 1.
            SetZoom(1d);
            // The filter text is highlighted only in these four columns. The list is cleared first
            // so no designer default stays.
            virtualTreeExLockEvents.HighlightColumns.Clear();
            virtualTreeExLockEvents.HighlightColumns.Add(columnLockOperation.Name);
            virtualTreeExLockEvents.HighlightColumns.Add(columnLockHandle.Name);
            virtualTreeExLockEvents.HighlightColumns.Add(columnLockThreadId.Name);
            virtualTreeExLockEvents.HighlightColumns.Add(columnLockStackSite.Name);
        }

        private ProfileNode CurrentTotalLockInfo
        {
            get
            {
                if (m_CurrentTotalLockInfo != null)
                    return m_CurrentTotalLockInfo;

                List<LockEvent> lockEvents = virtualTreeExLockEvents.DataSource as List<LockEvent>;
                // Built lazily from the current DataSource and cached. Any code that changes the
                // data or the filter must set m_CurrentTotalLockInfo to null, as LoadFile and
                // Timer1_Tick do.
                m_CurrentTotalLockInfo = BuildGroupedTree(lockEvents);
                return m_CurrentTotalLockInfo;
            }
            set
            {
                m_CurrentTotalLockInfo = value;
            }
        }

        /// <summary>
        /// A double-click does something only on the thread column; there it clears the host thread
        /// state for the selected event's start thread. With no event selected, threadId stays 0
        /// and host.ClearThreadState(0) is still called.
        /// </summary>
        private void VirtualTreeExLockEvents_CellDoubleClick(object sender, EventArgs e)
        {
            LockEvent li = virtualTreeExLockEvents.SelectedItem as LockEvent;
            uint threadId = 0;
            if (li != null)
                threadId = li.LockStartThreadId;

            if (virtualTreeExLockEvents.HotColumn == columnLockThreadId)
                host.ClearThreadState((int)threadId);
        }

        /// <summary>
        /// Builds a fresh tree each time, from events that pass isMatchFilter. For example, three
        /// events with frames X then Y, X then Z, and no site give a root with Count 3. Under it is
        /// X with Count 2, whose children Y and Z have Count 1 each, plus "&lt;not captured&gt;"
        /// with Count 1. Progress is counted over every event, filtered or not.
        /// </summary>
        private ProfileNode BuildGroupedTree(List<LockEvent> lockEvents)
        {
            // Reset before the null check, so an empty tree never shows a stale not-captured node.
            // The cell handler identifies that node by reference to this field.
            m_NotCapturedLockInfo = new ProfileNode();
            ProfileNode root = new ProfileNode();
            if (lockEvents == null)
                return root;

            LocatorInfo notCapturedLocator = new LocatorInfo(0L, null);
            string tFilter = host.CommonTools.CheckProvideString(toolStripTextBoxFilterLockEvents);
            // With an empty list the loop body never runs, so the division for progress never
            // takes place.
            double lMax = lockEvents.Count;
            double laktProgress = 0;
            RtaProgressInfo acPrgr = host.UpdateProgressStart("Locks processing...");
            foreach (var entry in lockEvents)
            {
                laktProgress++;
                // Progress is the share of events seen so far, for example 250 of 1000 events
                // reports 0.25.
                acPrgr.Set(laktProgress / lMax);
                if (!isMatchFilter(entry, tFilter))
                    continue;

                root.Count++;
                root.Duration += entry.Duration;
                // Operation is a bit set with one bit per operation code, so a node can show every
                // operation that passed through it. Codes must stay below 64, or the shift wraps.
                root.Operation |= 1ul << (int)entry.Operation;

                SiteInfo site = entry.StackSite;
                // Events without a site are counted only in the "<not captured>" node. They still
                // add to the root totals, so root Count equals the sum of the top-level children.
                if (site == null)
                {
                    m_NotCapturedLockInfo.Count++;
                    m_NotCapturedLockInfo.Duration += entry.Duration;
                    continue;
                }

                ProfileNode parent = root;
                // Each kept frame becomes one level deeper in the tree. Excluded or irrelevant
                // frames are skipped, not cut off, so their callers merge with the next kept
                // frame. Two stacks that differ only in skipped frames share a path.
                foreach (LocatorInfo locator in site.IPStack)
                {
                    if (locator.FunctionInfo != null && CommonTools.ContainsExcludedMethodName(locator.FunctionInfo.FunctionName))
                        continue;
                    if (!CommonTools.IsRelevantLocator(null, locator))
                        continue;

                    ProfileNode child;
                    // Children are keyed by LocatorInfo, so equal locators at the same depth add
                    // their count and duration into one node.
                    if (parent.LocatorInfo2ChildNodes.ContainsKey(locator))
                    {
                        // The dictionary can hold other node types. If the cast gives null, this
                        // frame is not counted and deeper frames attach to the same parent.
                        child = parent.LocatorInfo2ChildNodes[locator] as ProfileNode;
                    }
                    else
                    {
                        child = new ProfileNode();
                        parent.LocatorInfo2ChildNodes[locator] = child;
                    }

                    if (child != null)
                    {
                        // The locator is written on every visit. An equal key replaces it, so the
                        // node shows the latest equal locator.
                        child.LocatorInfo = locator;
                        child.Count++;
                        child.Duration += entry.Duration;
                        child.Operation |= 1ul << (int)entry.Operation;
                        parent = child;
                    }
                }
            }
            // End is reached only when the loop completes. An exception in the loop leaves the
            // progress indicator open.
            acPrgr.End();

            // The not-captured node is attached only when non-empty, under a locator with address
            // 0. It would merge with any real frame that compares equal to that locator.
            if (m_NotCapturedLockInfo.Count > 0)
                root.LocatorInfo2ChildNodes[notCapturedLocator] = m_NotCapturedLockInfo;

            return root;
        }

        /// <summary>
        /// Delegates to CommonTools with the ProfileNode row type, because only grouped mode calls
        /// this.
        /// </summary>
        private IStackInfo GetGroupedStackInfo()
        {
            return CommonTools.GetSelectedStackInfo<ProfileNode>(virtualTreeExLockEvents, false, true);
        }

        /// <summary>
        /// Switches the column set and main column between the two views. Grouped mode shows Count
        /// and hides the per-event columns handle, times, threads and name; flat mode does the
        /// reverse and drops the prefix column.
        /// </summary>
        private void UpdateGroupingMode(object sender, EventArgs e)
        {
            bool grouped = toolStripButtonLockEventsGroupByStack.Checked;
            columnLockCount.Active = grouped;
            columnLockHandle.Active = !grouped;
            columnLockRelativeTime.Active = !grouped;
            columnLockThreadId.Active = !grouped;
            columnLockNativeThreadId.Active = !grouped;
            columnLockName.Active = !grouped;
            columnLockAbsoluteTime.Active = !grouped;

            if (grouped)
            {
                // In grouped mode the sort starts on duration. Its direction comes from the column
                // itself, which InitializeComponent sets to descending.
                virtualTreeExLockEvents.SortColumn = columnLockDuration;
                virtualTreeExLockEvents.PrefixColumn = columnLockPrefix;
                virtualTreeExLockEvents.PrefixColumn.Active = true;
                virtualTreeExLockEvents.MainColumn = columnLockStackSite;
                virtualTreeExLockEvents.ToolStripFunctionShift.Enabled = false;
                // Pinning and the wider 600 width keep the stack column visible while it carries
                // the tree indentation. Flat mode sets it back to 400.
                columnLockStackSite.Pinned = true;
                // Reading the property here forces the grouped tree to be built when grouping is
                // switched on.
                m_CurrentTotalLockInfo = CurrentTotalLockInfo;
                columnLockStackSite.Width = 600;
            }
            else
            {
                columnLockPrefix.Active = false;
                virtualTreeExLockEvents.PrefixColumn = null;
                columnLockStackSite.Pinned = false;
                virtualTreeExLockEvents.MainColumn = null;
                columnLockStackSite.Width = 400;
                virtualTreeExLockEvents.SortColumn = columnLockRelativeTime;
            }
            // UpdateRows makes the tree query GetChildren again, which now follows the new mode's
            // branch.
            virtualTreeExLockEvents.UpdateRows();
        }

        /// <summary>
        /// Creates every control, column and toolbar item and wires the filter box, instant-filter
        /// button and group button handlers. The column Name values set here are the strings the
        /// cell handlers and sort methods switch on, so renaming a column breaks its data and
        /// sorting. Columns Name and Stack Id start inactive.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolStripContainerLocks = new System.Windows.Forms.ToolStripContainer();
            this.toolStripButtonLocksGroupByStack = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel14 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripTextBoxFilterLockEvents = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripButtonLockEventsInstantFilter = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator19 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonLockEventsGroupByStack = new System.Windows.Forms.ToolStripButton();
            this.virtualTreeExLockEvents = new Pelreza.SpeedTrace.TraceAnalyzer.VirtualTreeEx();
            this.columnLockRelativeTime = new Infralution.Controls.VirtualTree.Column();
            this.columnLockAbsoluteTime = new Infralution.Controls.VirtualTree.Column();
            this.columnLockOperation = new Infralution.Controls.VirtualTree.Column();
            this.columnLockHandle = new Infralution.Controls.VirtualTree.Column();
            this.columnLockName = new Infralution.Controls.VirtualTree.Column();
            this.columnLockThreadId = new Infralution.Controls.VirtualTree.Column();
            this.columnLockNativeThreadId = new Infralution.Controls.VirtualTree.Column();
            this.columnLockDuration = new Infralution.Controls.VirtualTree.Column();
            this.columnLockCount = new Infralution.Controls.VirtualTree.Column();
            this.columnLockPrefix = new Infralution.Controls.VirtualTree.Column();
            this.columnLockStackSite = new Infralution.Controls.VirtualTree.Column();
            this.columnLockStackSiteID = new Infralution.Controls.VirtualTree.Column();
            this.toolStripContainerLocks.TopToolStripPanel.SuspendLayout();
            this.toolStripContainerLocks.SuspendLayout();
            this.toolStripButtonLocksGroupByStack.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.virtualTreeExLockEvents)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStripContainerLocks
            // 
            // 
            // toolStripContainerLocks.ContentPanel
            // 
            this.toolStripContainerLocks.ContentPanel.Margin = new System.Windows.Forms.Padding(4);
            this.toolStripContainerLocks.ContentPanel.Size = new System.Drawing.Size(500, 475);
            this.toolStripContainerLocks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainerLocks.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainerLocks.Margin = new System.Windows.Forms.Padding(4);
            this.toolStripContainerLocks.Name = "toolStripContainerLocks";
            this.toolStripContainerLocks.Size = new System.Drawing.Size(500, 500);
            this.toolStripContainerLocks.TabIndex = 2;
            this.toolStripContainerLocks.Text = "toolStripContainer1";
            // 
            // toolStripContainerLocks.TopToolStripPanel
            // 
            this.toolStripContainerLocks.TopToolStripPanel.Controls.Add(this.toolStripButtonLocksGroupByStack);
            // 
            // toolStripButtonLocksGroupByStack
            // 
            this.toolStripButtonLocksGroupByStack.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStripButtonLocksGroupByStack.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripButtonLocksGroupByStack.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel14,
            this.toolStripTextBoxFilterLockEvents,
            this.toolStripButtonLockEventsInstantFilter,
            this.toolStripSeparator19,
            this.toolStripButtonLockEventsGroupByStack});
            this.toolStripButtonLocksGroupByStack.Location = new System.Drawing.Point(3, 0);
            this.toolStripButtonLocksGroupByStack.Name = "toolStripButtonLocksGroupByStack";
            this.toolStripButtonLocksGroupByStack.Size = new System.Drawing.Size(442, 25);
            this.toolStripButtonLocksGroupByStack.TabIndex = 1;
            this.toolStripButtonLocksGroupByStack.Text = "con";
            // 
            // toolStripLabel14
            // 
            this.toolStripLabel14.Name = "toolStripLabel14";
            this.toolStripLabel14.Size = new System.Drawing.Size(36, 22);
            this.toolStripLabel14.Text = "Filter:";
            // 
            // toolStripTextBoxFilterLockEvents
            // 
            this.toolStripTextBoxFilterLockEvents.Name = "toolStripTextBoxFilterLockEvents";
            this.toolStripTextBoxFilterLockEvents.Size = new System.Drawing.Size(250, 25);
            this.toolStripTextBoxFilterLockEvents.TextChanged += new System.EventHandler(this.ToolStripTextBoxFilterMethod_TextChanged);
            // 
            // toolStripButtonLockEventsInstantFilter
            // 
            this.toolStripButtonLockEventsInstantFilter.CheckOnClick = true;
            this.toolStripButtonLockEventsInstantFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonLockEventsInstantFilter.Image = global::Analysis.ImageResources.Search;
            this.toolStripButtonLockEventsInstantFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonLockEventsInstantFilter.Name = "toolStripButtonLockEventsInstantFilter";
            this.toolStripButtonLockEventsInstantFilter.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonLockEventsInstantFilter.Text = "Instant Search (Exceptions)";
            this.toolStripButtonLockEventsInstantFilter.CheckedChanged += new System.EventHandler(this.toolStripButtonLockEventsInstantFilter_CheckedChanged);
            // 
            // toolStripSeparator19
            // 
            this.toolStripSeparator19.Name = "toolStripSeparator19";
            this.toolStripSeparator19.Size = new System.Drawing.Size(6, 25);
            this.toolStripSeparator19.Visible = false;
            // 
            // toolStripButtonLockEventsGroupByStack
            // 
            this.toolStripButtonLockEventsGroupByStack.CheckOnClick = true;
            this.toolStripButtonLockEventsGroupByStack.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonLockEventsGroupByStack.Name = "toolStripButtonLockEventsGroupByStack";
            this.toolStripButtonLockEventsGroupByStack.Size = new System.Drawing.Size(91, 22);
            this.toolStripButtonLockEventsGroupByStack.Text = "Group By Stack";
            this.toolStripButtonLockEventsGroupByStack.CheckedChanged += new System.EventHandler(this.toolStripButtonLockEventsGroupByStack_CheckedChanged);
            // 
            // virtualTreeExLockEvents
            // 
            this.virtualTreeExLockEvents.AllowAutoScrollMainColumn = false;
            this.virtualTreeExLockEvents.CellDataHandler = null;
            this.virtualTreeExLockEvents.ColumnCustomizeFormTitle = "Customize Columns";
            this.virtualTreeExLockEvents.Columns.Add(this.columnLockRelativeTime);
            this.virtualTreeExLockEvents.Columns.Add(this.columnLockAbsoluteTime);
            this.virtualTreeExLockEvents.Columns.Add(this.columnLockOperation);
            this.virtualTreeExLockEvents.Columns.Add(this.columnLockHandle);
            this.virtualTreeExLockEvents.Columns.Add(this.columnLockName);
            this.virtualTreeExLockEvents.Columns.Add(this.columnLockThreadId);
            this.virtualTreeExLockEvents.Columns.Add(this.columnLockNativeThreadId);
            this.virtualTreeExLockEvents.Columns.Add(this.columnLockDuration);
            this.virtualTreeExLockEvents.Columns.Add(this.columnLockCount);
            this.virtualTreeExLockEvents.Columns.Add(this.columnLockPrefix);
            this.virtualTreeExLockEvents.Columns.Add(this.columnLockStackSite);
            this.virtualTreeExLockEvents.Columns.Add(this.columnLockStackSiteID);
            this.virtualTreeExLockEvents.ContextMenuResetToDefaultsEnabled = true;
            this.virtualTreeExLockEvents.DefaultRowStyle = null;
            this.virtualTreeExLockEvents.EnableIndentIndication = true;
            this.virtualTreeExLockEvents.ExpandOnDoubleClick = false;
            this.virtualTreeExLockEvents.HighlightText = null;
            this.virtualTreeExLockEvents.IsHighlightingActive = true;
            this.virtualTreeExLockEvents.KeepSelection = true;
            this.virtualTreeExLockEvents.Location = new System.Drawing.Point(0, 0);
            this.virtualTreeExLockEvents.MinLevel = 0;
            this.virtualTreeExLockEvents.Name = "virtualTreeEx1";
            this.virtualTreeExLockEvents.RowEvenStyleBackup = null;
            this.virtualTreeExLockEvents.RowOddStyleBackup = null;
            this.virtualTreeExLockEvents.RowStyle.BackColor = System.Drawing.Color.White;
            this.virtualTreeExLockEvents.ShowIndentIndication = false;
            this.virtualTreeExLockEvents.StyleTemplate = (Infralution.Controls.VirtualTree.StyleTemplate)3;
            this.virtualTreeExLockEvents.TabIndex = 0;
            this.virtualTreeExLockEvents.UseHierachicSelection = false;
            // 
            // columnLockRelativeTime
            // 
            this.columnLockRelativeTime.Caption = "Relative Time [ms]";
            this.columnLockRelativeTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnLockRelativeTime.Name = "columnLockRelativeTime";
            // 
            // columnLockAbsoluteTime
            // 
            this.columnLockAbsoluteTime.Caption = "Time";
            this.columnLockAbsoluteTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnLockAbsoluteTime.Name = "columnLockAbsoluteTime";
            // 
            // columnLockOperation
            // 
            this.columnLockOperation.Caption = "Operation";
            this.columnLockOperation.Name = "columnLockOperation";
            // 
            // columnLockHandle
            // 
            this.columnLockHandle.Caption = "Handle";
            this.columnLockHandle.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnLockHandle.Name = "columnLockHandle";
            // 
            // columnLockName
            // 
            this.columnLockName.Active = false;
            this.columnLockName.Caption = "Name";
            this.columnLockName.Name = "columnLockName";
            this.columnLockName.Width = 150;
            // 
            // columnLockThreadId
            // 
            this.columnLockThreadId.Caption = "Thread";
            this.columnLockThreadId.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnLockThreadId.Name = "columnLockThreadId";
            this.columnLockThreadId.Width = 80;
            // 
            // columnLockNativeThreadId
            // 
            this.columnLockNativeThreadId.Caption = "Native Thread Id";
            this.columnLockNativeThreadId.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnLockNativeThreadId.Name = "columnLockNativeThreadId";
            this.columnLockNativeThreadId.Width = 80;
            // 
            // columnLockDuration
            // 
            this.columnLockDuration.Caption = "Lock Duration [ms]";
            this.columnLockDuration.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnLockDuration.Name = "columnLockDuration";
            this.columnLockDuration.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // columnLockCount
            // 
            this.columnLockCount.Caption = "Count";
            this.columnLockCount.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnLockCount.Name = "columnLockCount";
            this.columnLockCount.Width = 80;
            // 
            // columnLockPrefix
            // 
            this.columnLockPrefix.Caption = null;
            this.columnLockPrefix.MaxAutoSizeWidth = 18;
            this.columnLockPrefix.MinWidth = 16;
            this.columnLockPrefix.Name = "columnLockPrefix";
            this.columnLockPrefix.Width = 16;
            // 
            // columnLockStackSite
            //
            this.columnLockStackSite.Caption = "Stack";
            this.columnLockStackSite.Name = "columnLockStackSite";
            this.columnLockStackSite.Width = 400;
            // 
            // columnLockStackSiteID
            // 
            this.columnLockStackSiteID.Active = false;
            this.columnLockStackSiteID.Caption = "Stack Id";
            this.columnLockStackSiteID.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnLockStackSiteID.Name = "columnLockStackSiteID";
            // 
            // LockEventsPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainerLocks);
            this.Name = "LockEventsControlPage";
            this.Size = new System.Drawing.Size(500, 500);
            this.toolStripContainerLocks.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainerLocks.TopToolStripPanel.PerformLayout();
            this.toolStripContainerLocks.ResumeLayout(false);
            this.toolStripContainerLocks.PerformLayout();
            this.toolStripButtonLocksGroupByStack.ResumeLayout(false);
            this.toolStripButtonLocksGroupByStack.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.virtualTreeExLockEvents)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// This runs on a thread-pool thread. It reads the selection there and moves only the chart
        /// and stack updates to the UI thread; any exception, including a null event list, is
        /// swallowed.
        /// </summary>
        private void UpdateSelectedMarkings(object state)
        {
            try
            {
                List<DateTime> chartTimes;
                // Flat mode marks the start time of each selected event.
                if (!toolStripButtonLockEventsGroupByStack.Checked)
                {
                    chartTimes = virtualTreeExLockEvents.SelectedItems.OfType<LockEvent>().Select(tEntry => tEntry.LockStartAbsoluteTime).ToList();
                }
                else
                {
                    // Grouped mode first gathers the site ids of every site that CollectSiteStack
                    // returns for the selected nodes. Null sites are dropped before their ids are
                    // read.
                    List<uint> selectedSiteIds = virtualTreeExLockEvents.SelectedItems.OfType<ProfileNode>()
                        .SelectMany<ProfileNode, SiteInfo>(CollectSiteStack<ProfileNode>)
                        .Where(tSite => tSite != null)
                        .Select(tSite => tSite.SiteId)
                        .ToList();
                    // The filter is read again so the marked events match the rows the grouped
                    // tree counted.
                    string tFilter = host.CommonTools.CheckProvideString(toolStripTextBoxFilterLockEvents);
                    // In grouped mode, every filtered event whose site is under the selected nodes
                    // is marked, not just one per node.
                    chartTimes = m_CurrentListLockInfos
                        .Where(tEntry => isMatchFilter(tEntry, tFilter))
                        .Where(tEntry => tEntry.StackSite != null && selectedSiteIds.Contains(tEntry.StackSite.SiteId))
                        .Select(tEntry => tEntry.LockStartAbsoluteTime)
                        .ToList();
                }

                UiHelper.InvokeSynchronously(this, () =>
                {
                    // The previous marks are cleared and replaced under the chart lock, so a
                    // concurrent selection change cannot leave old marks behind.
                    lock (host.ChartSyncObject)
                    {
                        host.HighlightRanges(m_Marks, SelectionColor);
                        m_Marks = chartTimes;
                        host.HighlightTimes(chartTimes, SelectionColor);
                    }
                    // The stack view is updated on the UI thread after the marks, from the same
                    // selection.
                    ShowCallStack();
                });
            }
            catch { }
        }

        /// <summary>
        /// Returns a list in every case. A missing file gives an empty list, and so does a file
        /// whose lines all fail to parse. Unparseable lines are dropped one at a time by the empty
        /// catch.
        /// </summary>
        private List<LockEvent> LoadFile(string fileName)
        {
            List<LockEvent> ret = new List<LockEvent>();
            // The grouped tree is dropped here so that CurrentTotalLockInfo rebuilds it from the
            // new data on next access.
            m_CurrentTotalLockInfo = null;
            if (!File.Exists(fileName))
                return ret;

            // The whole mapped file is split on '\n'. The per-line TrimEnd calls strip '\r' and
            // trailing NUL padding, so the last field parses correctly.
            string[] lines = host.CommonTools.GetLinesFromMappedFile(fileName, 0, 0).Split('\n');
            // A later open record for the same handle replaces an earlier one, so at most one open
            // event per handle survives.
            Dictionary<long, LockEvent> tDictActiveLocks = new Dictionary<long, LockEvent>(); //all active lock (Enter only until Exit)
            // Example: a completed lock ending at 500 ticks sets this to 500. An open record for
            // another handle ending at 400 is then dropped in the final step, while one ending at
            // 700 is appended.
            long lastLockRelativeTime = 0; //latest relative time of the completed locks
            foreach (var line in lines)
            {
                try
                {
                    // Fields are separated by tabs. The layout is read in LoadSingleLockInfo.
                    string[] aline = line.TrimEnd('\r').TrimEnd('\0').Split('\t');
                    // Lines with fewer than six fields are ignored silently, for example an empty
                    // trailing line after the last '\n'.
                    if (aline.Length >= 6)
                    {
                        // A row with operation 0 is a code LoadSingleLockInfo does not parse (not
                        // 8, 9, 32, 48 or 50); such rows carry no times or handle and are skipped.
                        LockEvent lockInfo = LoadSingleLockInfo(aline);
                        if (lockInfo.Operation == 0)
                            continue;   //ignore unknow

                        if (lockInfo.StillActive)
                        {
                            // An open lock is kept only if its last known end time is less than
                            // 5000 ms before the current clock. For example, with ClockSpeed
                            // 10,000,000 ticks/s, a gap of 40,000,000 ticks is 4000 ms and is
                            // kept, while 60,000,000 ticks is 6000 ms and is dropped.
                            if ((host.NowTime - host.LoadTimeOffset - lockInfo.LockEndRelativeTime) / (double)host.ClockSpeed * 1000 < 5000)
                                tDictActiveLocks[lockInfo.LockHandle] = lockInfo;
                            continue;
                        }

                        // lastLockRelativeTime tracks the latest start or end of any completed
                        // lock. Open locks are appended at the end only if their end time lies
                        // beyond it; older open records are taken as superseded.
                        if (lockInfo.LockStartRelativeTime > lastLockRelativeTime)
                            lastLockRelativeTime = lockInfo.LockStartRelativeTime;
                        if (lockInfo.LockEndRelativeTime > lastLockRelativeTime)
                            lastLockRelativeTime = lockInfo.LockEndRelativeTime;

                        // A completed record for a handle removes any pending open record for it.
                        // This relies on file order: an open record that comes after the
                        // completion survives.
                        if (tDictActiveLocks.ContainsKey(lockInfo.LockHandle))
                            tDictActiveLocks.Remove(lockInfo.LockHandle);

                        ret.Add(lockInfo);
                    }

                }
                catch
                {
                }
            }

            //prepare list of active locks
            ret.AddRange(from tEntry in tDictActiveLocks.Values where tEntry.LockEndRelativeTime > lastLockRelativeTime select tEntry);

            // Completed events keep their file order, and the surviving open events follow them.
            // The tree order comes later from the sort handler.
            return ret;
        }

        /// <summary>
        /// Turns one split row into a LockEvent. Field 0 is the operation code. Recognised codes
        /// add the start ticks, start duration, start site id, start thread, end ticks, end site
        /// id, end thread and handle in fields 1 to 8, and an optional name in field 9.
        /// </summary>
        private LockEvent LoadSingleLockInfo(string[] data)
        {
            LockEvent ret = new LockEvent();

            ret.Operation = (uint)CommonTools.StringToLong(data[0]);
            // Bit 64 of the operation code flags an event that had no exit yet when the trace was
            // written. It is split off here, so later switches and OperationText see only the
            // plain code.
            ret.StillActive = ((ret.Operation & 64u) != 0);
            // Example: a code of 72 sets StillActive and leaves Operation 8. A code of exactly 64
            // leaves 0, which LoadFile then skips.
            ret.Operation &= ~64u;

            // Only these codes read fields 1 to 8, so a recognised row needs at least nine
            // tab-separated fields. Shorter rows throw on the index, and the empty catch in
            // LoadFile drops the whole line, even though LoadFile only demands six fields.
            switch (ret.Operation)
            {
                case 8:
                case 9:
                case 32:
                case 48:
                case 50:
                    // Ticks are kept raw here; the relative values below subtract
                    // host.LoadTimeOffset once, read into a local so both use the same offset.
                    long startTicks = CommonTools.StringToLong(data[1]);
                    long loadTimeOffset = host.LoadTimeOffset;

                    // Relative times are raw clock ticks minus the load offset. The absolute time
                    // is built from the raw value, so the two columns stay consistent only while
                    // LoadTimeOffset is unchanged.
                    ret.LockStartRelativeTime = startTicks - loadTimeOffset;

                    ret.LockStartAbsoluteTime = host.ToDateTime(startTicks);
                    ret.LockStartDuration = CommonTools.StringToLong(data[2]);
                    // Site ids are resolved at once through host.CommonTools.GetSiteInfo, so the
                    // event holds SiteInfo objects rather than ids.
                    uint siteId = (uint)CommonTools.StringToLong(data[3]);
                    SiteInfo site = host.CommonTools.GetSiteInfo(siteId);
                    ret.LockStartStackSite = site;
                    ret.LockStartThreadId = (uint)CommonTools.StringToLong(data[4]);
                    ret.LockEndRelativeTime = CommonTools.StringToLong(data[5]) - loadTimeOffset;
                    uint endSiteId = (uint)CommonTools.StringToLong(data[6]);
                    ret.LockEndThreadId = (uint)CommonTools.StringToLong(data[7]);
                    ret.LockHandle = CommonTools.StringToLong(data[8]);
                    // The name is optional. Ten or more fields set it, otherwise LockName keeps
                    // its default.
                    if (data.Length >= 10)
                        ret.LockName = data[9];
                    SiteInfo siteEnd = host.CommonTools.GetSiteInfo(endSiteId);//(lockee)
                    ret.LockEndStackSite = siteEnd;
                    break;

                // Other codes are returned with only Operation and StillActive set. LoadFile skips
                // only code 0, so a nonzero unknown code still becomes an event with zero times
                // and handle.
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// In flat mode only the root row has children, so the list has no deeper levels. Grouped
        /// mode is handed off completely.
        /// </summary>
        private void VirtualTreeExLockEvents_GetChildren(object sender, GetChildrenEventArgs e)
        {
            if (toolStripButtonLockEventsGroupByStack.Checked)
            {
                DataTreeBuildGroupedStacks(sender, e);
                return;
            }

            if (e.Row.Level == 0)
            {
                // The children are a filtered copy, so the bound list itself is never shrunk by
                // the filter.
                List<LockEvent> tList = new List<LockEvent>();
                List<LockEvent> rootList = e.Row.Item as List<LockEvent>;
                // A null DataSource leaves the root without children, which shows an empty tree.
                if (rootList == null)
                    return;

                string tFilter = host.CommonTools.CheckProvideString(toolStripTextBoxFilterLockEvents);
                double lMax = rootList.Count;
                double laktProgress = 0;
                RtaProgressInfo acPrgr = host.UpdateProgressStart("Locks processing...");
                foreach (var entry in rootList)
                {
                    laktProgress++;
                    acPrgr.Set(laktProgress / lMax);
                    if (isMatchFilter(entry, tFilter))
                        tList.Add(entry);
                }
                acPrgr.End();

                e.Children = tList;
            }
        }

        /// <summary>
        /// Levels are laid out as follows: root, then the single total node at level 1, then stack
        /// frames below. Every call turns on hierarchic selection, so selecting a node covers its
        /// subtree.
        /// </summary>
        private void DataTreeBuildGroupedStacks(object sender, GetChildrenEventArgs e)
        {
            virtualTreeExLockEvents.UseHierachicSelection = true;
            if (e.Row.Level == 0)
            {
                // The root row gets one child, the total node shown as "<All>". Its children are
                // the stack tree sorted by the current column.
                List<ProfileNode> totalNodes = new List<ProfileNode>() { CurrentTotalLockInfo };
                e.Children = totalNodes;
                return;
            }
            else if (e.Row.Level == 1)
            {
                // The total node is expanded as soon as it is queried, so the top stack level is
                // visible at once.
                e.Row.Expand();
            }

            ProfileNode lockInfo = e.Row.Item as ProfileNode;
            if (lockInfo == null)
                return;

            // Child nodes come out of the dictionary in no set order, so they are sorted here each
            // time a node is expanded.
            List<ProfileNode> tList = new List<ProfileNode>(lockInfo.LocatorInfo2ChildNodes.Values.OfType<ProfileNode>());
            SortLockInfoData(tList);

            e.Children = tList;
        }

        /// <summary>
        /// Fills one flat-mode cell from a LockEvent. Any exception is swallowed and leaves the
        /// cell as far as it was filled.
        /// </summary>
        private void virtualTreeExLockEvents_CellDataHandler(object sender, GetCellDataEventArgs e)
        {
            if (toolStripButtonLockEventsGroupByStack.Checked)
            {
                VirtualTreeExLockSingleEvents_CellDataHandler(sender, e);
                return;
            }

            try
            {
                // Both row styles are set, because the tree alternates even and odd styles.
                e.CellData.OddStyle.CompatibleTextRendering = false;
                e.CellData.EvenStyle.CompatibleTextRendering = false;

                LockEvent li = e.Row.Item as LockEvent;
                if (li == null)
                    return;

                switch (e.Column.Name)
                {
                    case "columnLockThreadId":
                        e.CellData.Value = host.FormatTimestamp(li.LockStartThreadId, li.LockStartAbsoluteTime);
                        break;

                    case "columnLockNativeThreadId":
                        e.CellData.Value = host.GetFunctionNameById(li.LockStartThreadId);
                        break;

                    case "columnLockAbsoluteTime":
                        e.CellData.Value = li.LockStartAbsoluteTime.ToString("HH:mm:ss.ffffff");
                        break;

                    case "columnLockRelativeTime":
                        // Ticks are converted to milliseconds, for example 25,000 ticks at
                        // 10,000,000 ticks/s gives 2.50.
                        var startMs = li.LockStartRelativeTime / (double)host.ClockSpeed * 1000;
                        e.CellData.Value = startMs;
                        e.CellData.Format = "{0:N2}";
                        break;

                    case "columnLockName":
                        e.CellData.Value = li.LockName;
                        break;

                    case "columnLockOperation":
                        e.CellData.Value = li.OperationName;
                        if (li.StillActive)
                        {
                            // A copied style is used so the red background marks only this cell,
                            // not every cell sharing the column style.
                            e.CellData.EvenStyle = new Infralution.Controls.Style(e.CellData.EvenStyle);
                            e.CellData.OddStyle = e.CellData.EvenStyle;
                            e.CellData.EvenStyle.BackColor = Color.Red;
                        }
                        break;

                    case "columnLockHandle":
                        // The handle is shown as at least 8 hex digits, for example 255 shows as
                        // 000000ff. The filter matches the same form.
                        e.CellData.Value = li.LockHandle.ToString("x8");
                        break;

                    case "columnLockDuration":
                        // Example: 1,500,000 ticks at 10,000,000 ticks/s shows as 150.00.
                        var durationMs = li.Duration / (double)host.ClockSpeed * 1000;
                        e.CellData.Value = durationMs;
                        e.CellData.Format = "{0:N2}";
                        break;

                    case "columnLockStackSiteID":
                        // The start stack is preferred; the end stack is used only when no start
                        // stack was captured.
                        SiteInfo stackSite = li.LockStartStackSite ?? li.LockEndStackSite;
                        if (stackSite != null)
                            e.CellData.Value = stackSite.SiteId;
                        break;

                    case "columnLockStackSite":
                        SiteInfo si = li.LockStartStackSite??li.LockEndStackSite;
                        // An empty stack text leaves the cell and its tooltip blank.
                        string textS = host.CommonTools.GetStackText(si, 40, null);
                        if (!string.IsNullOrEmpty(textS))
                        {
                            e.CellData.Value = CommonTools.CutKnownSuffix(textS);
                            if (si.Stack.Count > 0)
                                host.CommonTools.CheckAddToolTipUnknowSource(e, si.Stack[0]);
                            // The cell shows the text with its known suffix cut, while the tooltip
                            // keeps the full stack text.
                            e.CellData.ToolTip = textS;
                        }
                        break;
                }
            }
            catch { }
        }

        /// <summary>
        /// Fills one grouped-mode cell from a ProfileNode. Columns without a case stay empty, for
        /// example the times, handle and thread ids.
        /// </summary>
        private void VirtualTreeExLockSingleEvents_CellDataHandler(object sender, GetCellDataEventArgs e)
        {
            try
            {
                host.CommonTools.VirtualTreeCellDataHandlerPrepare(e);

                e.CellData.OddStyle.CompatibleTextRendering = false;
                e.CellData.EvenStyle.CompatibleTextRendering = false;

                ProfileNode raii = e.Row.Item as ProfileNode;
                if (raii == null)
                    return;

                switch (e.Column.Name)
                {
                    case "columnLockPrefix":
                        // The prefix column shows no text, only a colour bar drawn into the cell.
                        CommonTools.DrawColorBarAtCell(e, false);
                        break;

                    case "columnLockOperation":
                        // A node's operation text comes from the bit set built in
                        // BuildGroupedTree, so one node can show several operations.
                        e.CellData.Value = raii.OperationDescription;
                        break;

                    case "columnLockDuration":
                        var durationMs = raii.Duration / (double)host.ClockSpeed * 1000;
                        e.CellData.Value = durationMs;
                        e.CellData.Format = "{0:N2}";
                        break;

                    case "columnLockCount":
                        // Example: a count of 12345 is shown with group separators, such as 12,345
                        // in an English culture.
                        e.CellData.Value = raii.Count;
                        e.CellData.Format = "{0:N0}";
                        break;

                    case "columnLockStackSite":
                        try
                        {
                            bool msc = false;
                            // Level 1 is the single total node that DataTreeBuildGroupedStacks
                            // supplies, so it is labelled by its level.
                            if (e.Row.Level == 1)
                                e.CellData.Value = "<All>";
                            else if (raii == m_NotCapturedLockInfo)
                                e.CellData.Value = "<not captured>";
                            else
                            {
                                string text = CommonTools.GetSiteAsColoredStringHierachic(ref msc, null, raii.LocatorInfo, true);
                                e.CellData.Value = text;
                                // The tooltip for an unknown source is added only when the frame
                                // has function info.
                                if (raii.LocatorInfo.FunctionInfo != null)
                                    host.CommonTools.CheckAddToolTipUnknowSource(e, raii.LocatorInfo.FunctionInfo);
                            }
                        }
                        catch { }
                        break;
                }
            }
            catch { }
        }

        /// <summary>
        /// Sorts the bound flat list in place and binds it again. ThreadStartUpdateTask also calls
        /// it with null arguments after binding. Columns without a case, such as Count, leave the
        /// list as it is.
        /// </summary>
        private void VirtualTreeExLockEvents_SortColumnChanged(object sender, EventArgs e)
        {
            try
            {
                List<LockEvent> events = virtualTreeExLockEvents.DataSource as List<LockEvent>;
                if (events == null)
                    return;

                // The sign multiplies each comparison, so descending reverses the order. For
                // example a raw result of 1 becomes -1.
                int sortSign = virtualTreeExLockEvents.SortColumn.SortDirection == ListSortDirection.Ascending ? 1 : -1;

                switch (virtualTreeExLockEvents.SortColumn.Name)
                {
                    case "columnLockNativeThreadId":
                        events.Sort((a, b) =>
                        {
                            // The uint difference is cast to int before taking its sign, so ids
                            // that differ by more than int.MaxValue can compare the wrong way.
                            // Ties fall back to start time ascending, whatever the sort direction.
                            int result = Math.Sign((int)(a.LockStartThreadId - b.LockStartThreadId)) * sortSign;
                            if (result == 0)
                                return Math.Sign(a.LockStartRelativeTime - b.LockStartRelativeTime);
                            return result;
                        });
                        break;

                    case "columnLockThreadId":
                        events.Sort((a, b) =>
                        {
                            // Both sides are formatted as the column shows them, so the order
                            // matches the visible text. The formatting runs on every comparison.
                            string threadNameA = host.FormatTimestamp(a.LockStartThreadId, a.LockStartAbsoluteTime);
                            string threadNameB = host.FormatTimestamp(b.LockStartThreadId, b.LockStartAbsoluteTime);
                            if (threadNameA == threadNameB)
                                return Math.Sign(a.LockStartRelativeTime - b.LockStartRelativeTime);
                            else
                                return string.Compare(threadNameA, threadNameB) * sortSign;
                        });
                        break;

                    case "columnLockAbsoluteTime":
                    case "columnLockRelativeTime":
                        // The absolute and relative columns share one comparison, since both
                        // derive from the same start tick.
                        events.Sort((a, b) => Math.Sign(a.LockStartRelativeTime - b.LockStartRelativeTime) * sortSign);
                        break;

                    case "columnLockName":
                        events.Sort((a, b) => string.Compare(a.LockName, b.LockName) * sortSign);
                        break;

                    case "columnLockOperation":
                        events.Sort((a, b) => string.Compare(a.OperationName, b.OperationName) * sortSign);
                        break;

                    case "columnLockHandle":
                        // The sign of the long difference gives -1, 0 or 1.
                        events.Sort((a, b) => Math.Sign(a.LockHandle - b.LockHandle) * sortSign);
                        break;

                    case "columnLockDuration":
                        events.Sort((a, b) => Math.Sign(a.Duration - b.Duration) * sortSign);
                        break;

                    case "columnLockStackSite":
                        events.Sort((a, b) =>
                        {
                            // Events without a stack or first-frame function compare as empty
                            // names, so they all sort together.
                            string methodA = string.Empty;
                            string methodB = string.Empty;
                            if (a != null)
                            {
                                var frameCount = a.StackSite?.IPStack?.Count;
                                if (frameCount > 0)
                                    methodA = a.StackSite.IPStack[0].FunctionInfo?.FullQualifiedMethodName ?? string.Empty;
                            }
                            if (b != null)
                            {
                                var frameCount = b.StackSite?.IPStack?.Count;
                                if (frameCount > 0)
                                    methodB = b.StackSite.IPStack[0].FunctionInfo?.FullQualifiedMethodName ?? string.Empty;
                            }
                            int ll = string.Compare(methodA, methodB);
                            if (ll == 0)
                                return Math.Sign(a.LockStartRelativeTime - b.LockStartRelativeTime);
                            else
                                return ll * sortSign;
                        });
                        break;

                    case "columnLockStackSiteID":
                        events.Sort((eventA, eventB) =>
                        {
                            SiteInfo a = eventA.LockStartStackSite ?? eventA.LockEndStackSite;
                            SiteInfo b = eventB.LockStartStackSite ?? eventB.LockEndStackSite;
                            // Events with neither a start nor an end site take id 0.
                            int ia = 0;
                            int ib = 0;
                            if (a != null)
                                ia = (int)a.SiteId;
                            if (b != null)
                                ib = (int)b.SiteId;
                            return Math.Sign(ia - ib) * sortSign;
                        });
                        break;
                }

                // Re-assigning the sorted list makes the tree re-query its rows.
                virtualTreeExLockEvents.DataSource = events;
            }
            catch
            { }
        }

        /// <summary>
        /// Sorts one level of grouped nodes by the current sort column. Other columns, such as
        /// relative time, leave the dictionary order unchanged.
        /// </summary>
        private void SortLockInfoData(List<ProfileNode> list)
        {
            if (list == null)
                return;

            int sortSign = virtualTreeExLockEvents.SortColumn.SortDirection == ListSortDirection.Ascending ? 1 : -1;

            switch (virtualTreeExLockEvents.SortColumn.Name)
            {
                case "columnLockCount":
                    list.Sort((a, b) => Math.Sign(a.Count - b.Count) * sortSign);
                    break;

                case "columnLockOperation":
                    list.Sort((a, b) => string.Compare(a.OperationDescription, b.OperationDescription) * sortSign);
                    break;

                case "columnLockDuration":
                    list.Sort((a, b) => Math.Sign(a.Duration - b.Duration) * sortSign);
                    break;

                case "columnLockStackSite":
                    // The flag is shared by every comparison in this sort. The compared text is
                    // the same hierarchic text the stack cell shows.
                    bool tMangCtrl = false;
                    list.Sort((a, b) =>
                    {
                        string siteA = CommonTools.GetSiteAsColoredStringHierachic(ref tMangCtrl, null, a.LocatorInfo, true);
                        string siteB = CommonTools.GetSiteAsColoredStringHierachic(ref tMangCtrl, null, b.LocatorInfo, true);
                        return string.Compare(siteA, siteB) * sortSign;
                    });
                    break;
            }
        }

        /// <summary>
        /// Decides whether an event is shown and counted. The time range is checked first and is
        /// inclusive at both ends; then the text filter is matched against the operation name, the
        /// stack text and the hex handle, in that order.
        /// </summary>
        private bool isMatchFilter(LockEvent entry, string tFilter)
        {
            if (timeRange != null)
            {
                if (entry.LockStartAbsoluteTime < timeRange.StartTime || entry.LockStartAbsoluteTime > timeRange.EndTime)
                    return false;
            }

            // With instant filter on, the text only highlights matches and hides nothing; only the
            // time range still filters.
            if (toolStripButtonLockEventsInstantFilter.Checked)
                return true;
            if (CommonTools.IsEmptyFilterText(tFilter))
                return true;

            // The stack text, operation text and hex handle are each matched in lower case, so the
            // filter is effectively case-insensitive when Utility.IsMatch compares ordinally.
            string stackText = host.CommonTools.GetStackText(entry.StackSite, 40, null).ToLower();
            if (entry.OperationName != null && Pelreza.Common.Utility.IsMatch(tFilter, entry.OperationName.ToLower()))
                return true;
            else if (Pelreza.Common.Utility.IsMatch(tFilter, stackText))
                return true;
            else if (Pelreza.Common.Utility.IsMatch(tFilter, entry.LockHandle.ToString("x8").ToLower()))
                return true;
            else
                return false;
        }

        /// <summary>
        /// The highlight changes on every keystroke, while the row refresh waits for the timer.
        /// </summary>
        private void ToolStripTextBoxFilterMethod_TextChanged(object sender, EventArgs e)
        {
            virtualTreeExLockEvents.HighlightText = toolStripTextBoxFilterLockEvents.Text;
            // Every keystroke restarts a 100 ms one-shot timer, so the view refreshes only after
            // typing pauses. Tick stops the timer, which keeps it from firing again.
            if (timer1 != null)
            {
                timer1.Stop();
                timer1.Dispose();
            }
            timer1 = new System.Windows.Forms.Timer();
            timer1.Interval = 100;
            timer1.Tick += new EventHandler(Timer1_Tick);
            timer1.Start();
        }

        private void Timer1_Tick(object sender, EventArgs e)
        {
            // The filter text has changed, so the cached grouped tree no longer matches and must
            // be rebuilt.
            m_CurrentTotalLockInfo = null;
            // The timer is stopped before the refresh so a slow refresh cannot trigger another
            // tick.
            timer1.Stop();
            RefreshView(null, null);
        }

        /// <summary>
        /// Shows the wait indicator for the refresh. EndWait runs in finally, so the indicator is
        /// released even if the update throws.
        /// </summary>
        private void RefreshView(object sender, EventArgs e)
        {
            try
            {
                var pro = host;
                if (pro != null)
                {
                    pro.ProgressIndicator?.BeginWait(this);
                }

                // A null sender means the refresh came from the filter timer. In instant mode,
                // only cell data needs repainting because the row set is unchanged.
                if (toolStripButtonLockEventsInstantFilter.Checked && sender == null)
                    virtualTreeExLockEvents.UpdateRowData();
                else
                    virtualTreeExLockEvents.UpdateRows();
            }
            finally
            {
                host?.ProgressIndicator?.EndWait(this);
            }
        }

        /// <summary>
        /// Loads the lock events in the background
        /// </summary>
        private void ThreadStartLoad(string fileName, int[] analyzeDataProgress)
        {
            var tthr = ThreadPool.QueueUserWorkItem(new WaitCallback(op =>
            {
                try
                {
                    m_CurrentListLockInfos = LoadFile(fileName);
                    host.ShowStatusMessage(fileName, true);
                }
                catch { }
                finally
                {
                    // The counter is decremented in finally so the shared load progress count
                    // always drops, even on a failed load.
                    Interlocked.Decrement(ref analyzeDataProgress[0]);
                }
            }));
        }

        /// <summary>
        /// updates the data of VirtuelTree in passive(except filter!) mode
        /// </summary>
        private void ThreadStartUpdateTask()
        {
            // BeginInit and EndInit batch the data-source swap and the re-sort into one refresh.
            // EndInit runs even when either step throws.
            virtualTreeExLockEvents.BeginInit();
            try
            {
                SetVirtualTreeExDataSource(m_CurrentListLockInfos);
                VirtualTreeExLockEvents_SortColumnChanged(null, null);

                // Focus follows the kept selection after the rebind.
                virtualTreeExLockEvents.FocusRow = virtualTreeExLockEvents.SelectedRow;

            }
            catch { }
            virtualTreeExLockEvents.EndInit();
        }

        private void SetVirtualTreeExDataSource(List<LockEvent> list)
        {
            virtualTreeExLockEvents.DataSource = list;
        }

        /// <summary>
        /// In flat mode this is the selected event's stack site, or null with no event selected.
        /// Grouped mode uses the selection helper for ProfileNode rows.
        /// </summary>
        private IStackInfo GetCurrentStackInfo()
        {
            LockEvent li = virtualTreeExLockEvents.SelectedItem as LockEvent;
            if (!toolStripButtonLockEventsGroupByStack.Checked)
                return li?.StackSite;

            return GetGroupedStackInfo();
        }

        /// <summary>
        /// The selection is cleared before the data goes, so no selection refers to a row that is
        /// gone.
        /// </summary>
        private void ResetTree()
        {
            virtualTreeExLockEvents.SelectedItem = null;
            virtualTreeExLockEvents.DataSource = null;
            virtualTreeExLockEvents.UpdateRows();
        }

        /// <summary>
        /// Runs with a non-null sender, so the full row update in RefreshView applies.
        /// </summary>
        private void toolStripButtonLockEventsInstantFilter_CheckedChanged(object sender, EventArgs e)
        {
            RefreshView(sender, e);
        }

        /// <summary>
        /// Every check change re-lays the columns and reloads the rows for the new mode.
        /// </summary>
        private void toolStripButtonLockEventsGroupByStack_CheckedChanged(object sender, EventArgs e)
        {
            UpdateGroupingMode(sender, e);
        }

        /// <summary>
        /// The designer container is disposed only on explicit disposal, not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);

            // The field is nulled after base disposal, so no handler may touch the tree once
            // Dispose has run.
            virtualTreeExLockEvents = null;
        }

        private ToolStripContainer toolStripContainerLocks;
        private ToolStrip toolStripButtonLocksGroupByStack;
        private ToolStripLabel toolStripLabel14;
        private ToolStripTextBox toolStripTextBoxFilterLockEvents;
        private ToolStripButton toolStripButtonLockEventsInstantFilter;
        private ToolStripSeparator toolStripSeparator19;
        private ToolStripButton toolStripButtonLockEventsGroupByStack;
        /// <summary>
        /// The tree every handler in the class works on. Dispose sets it to null, and SetZoom
        /// filters nulls for that case.
        /// </summary>
        private VirtualTreeEx virtualTreeExLockEvents;
        private Column columnLockRelativeTime;
        private Column columnLockAbsoluteTime;
        private Column columnLockOperation;
        private Column columnLockHandle;
        private Column columnLockName;
        private Column columnLockThreadId;
        private Column columnLockNativeThreadId;
        private Column columnLockDuration;
        private Column columnLockCount;
        private Column columnLockPrefix;
        private Column columnLockStackSite;
        private Column columnLockStackSiteID;
    }
}
