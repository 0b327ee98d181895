/*
 * Shows garbage-collection events from a trace in a tree, either flat (one row per collection) or
 * grouped into a call tree of trigger stacks, and links the selection to a timeline chart. A
 * background load parses tab-separated start and end lines into paired GcEvent records kept in
 * gcData, and ClearFilters then hands that list to the tree as its data source. The tree pulls
 * rows through GetChildren and cell values through CellData, each branching on the Group By Stack
 * button, and both modes pass events through ApproveGcEntry for time range and filter text.
 * Grouped mode builds its stack tree lazily and caches it in defaultStackData, so a change to
 * data, range or filter must clear that cache before UpdateRows. Selection changes work out the
 * chart highlight times on a pool thread, then apply them and open the stack view on the UI
 * thread.
 */
namespace Analysis
{
    using System.Linq;
    using System.Threading;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Drawing;
    using System.IO;
    using System;
    using Pelreza.Common;
    using Pelreza.RuntimeAnalyzer;
    using Infralution.Controls.VirtualTree;
    using Pelreza.SpeedTrace.TraceAnalyzer;
    using Pelreza.RuntimeAnalyzer.Forms;
    using Pelreza.RuntimeAnalyzer.Controls;

    /// <summary>
    /// Implements ITimelineView: SetSiteFilter starts a load, ClearFilters shows the loaded data,
    /// ExportData drops the cached stack tree and RefreshChart detaches the data source; one tree
    /// serves both modes by switching columns and row shape.
    /// </summary>
    internal sealed class GcEventsPage : TreeResultControl, ITimelineView
    {
        /// <summary>
        /// Node that collects events with no stack site; it is recreated on every CalcGcStackData,
        /// and the grouped cell handler finds it by reference to show "&lt;not captured&gt;".
        /// </summary>
        private LocatorNode2 notCapturedStackData = null;
        /// <summary>
        /// Debounce timer for filter typing; each keystroke replaces it with a fresh timer.
        /// </summary>
        private System.Windows.Forms.Timer filterTimer;
        /// <summary>
        /// Cache behind DefaultStackData; null means the grouped tree is rebuilt on the next
        /// access.
        /// </summary>
        private LocatorNode2 defaultStackData = null;
        /// <summary>
        /// Events from the last background load; written on a pool thread and read by UpdateGcView
        /// and by grouped chart selection.
        /// </summary>
        private List<GcEvent> gcData;

        private ToolStripContainer toolStripContainerGC;
        private ToolStrip toolStripGC;
        private ToolStripLabel toolStripLabel12;
        private ToolStripTextBox toolStripTextBoxFilterGCEvents;
        private ToolStripButton toolStripButtonGCInstantFilter;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripButton toolStripButtonGCGroupByStack;
        private ToolStripSeparator toolStripSeparator17;
        private ToolStripButton toolStripButtonForceGC;

        private VirtualTreeEx virtualTreeExGC;
        private Column columnGCTime;
        private Column columnGCAbsoluteTime;
        private Column columnGCThreadId;
        private Column columnGCGenerations;
        private Column columnGCDuration;
        private Column columnGCCount;
        private Column columnGCInducedCount;
        private Column columnGCPrefix;
        private Column columnGCStack;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Times currently highlighted on the chart, kept so the next selection change can first
        /// restore them to the default colour.
        /// </summary>
        private List<DateTime> selectedGcDateTimePoints = new List<DateTime>();

        /// <summary>
        /// Alpha 0: the chart reads the top byte as transparency (0 = opaque), so the marks show
        /// in full colour; it is passed to both the restore and the highlight calls.
        /// </summary>
        protected override Color SelectionColor
        {
            get
            {
                return Color.FromArgb(0, Color.SaddleBrown);
            }
        }

        internal GcEventsPage(IAnalysisContext context) : base(context)
        {
            InitializeComponent();
            // With performance-counter GC capture, the stack, induced and generation columns are
            // all hidden; otherwise each follows its own capture option. These settings run after
            // InitializeComponent, so they override the column states the grouping handler set
            // there.
            if (this.host.Options.CapturePerformanceGC == true)
            {
                this.columnGCStack.Active = false;
                this.columnGCInducedCount.Active = false;
                this.columnGCGenerations.Active = false;
            }
            else
            {
                this.columnGCStack.Active = this.host.Options.CaptureGcTriggerStacks;
                this.columnGCInducedCount.Active = this.host.Options.CaptureGcDetails;
                this.columnGCGenerations.Active = this.host.Options.CaptureGcDetails;
            }

            // Each selection change feeds both the chart highlight and the stack view through
            // UpdateChartSelection.
            virtualTreeExGC.SelectionChanged += virtualTreeExGC_SelectionChanged;
        }

        public override void OnTimeRangeChanged(TimeRangeEventArgs e)
        {
            base.OnTimeRangeChanged(e);
            // The cached stack tree was filtered by the old range, so it is dropped; UpdateRows
            // then asks for children again, and ApproveGcEntry applies the new range.
            ClearDefaultStack();
            virtualTreeExGC.UpdateRows();
        }


        private void virtualTreeExGC_SelectionChanged(object sender, System.EventArgs e)
        {
            // The chart selection is worked out on a pool thread; UpdateChartSelection marshals
            // the chart update and the stack view back to the UI thread.
            bool ret = ThreadPool.QueueUserWorkItem(UpdateChartSelection);
        }

        /// <summary>
        /// Opens the stack-and-source view for the current selection with one frame preselected. It
        /// is called from UpdateChartSelection on the UI thread after the chart highlight has
        /// changed.
        /// </summary>
        private void UpdateStackAndSource()
        {
            var stackInfo = GetStackInfo();

            // With no selection, or no site found in grouped mode, the stack view is left as it
            // is.
            if (stackInfo == null) return;

            GcEvent gcDataVar = this.virtualTreeExGC.SelectedItem as GcEvent;
            LocatorNode2 stackData = this.virtualTreeExGC.SelectedItem as LocatorNode2;

            LocatorInfo selectedLi = null;
            if (gcDataVar != null)
            {
                // For an event, the preselected frame is the first entry of its IP stack, or none
                // when that stack is empty; a grouped node preselects its own frame.
                selectedLi = gcDataVar.StackSite.IPStack.Count > 0 ? gcDataVar.StackSite.IPStack[0] : null;
            }
            else if (stackData != null)
            {
                selectedLi = stackData.LocatorInfo;
            }

            this.host.JobDispatcher.ShowStackAndSource(stackInfo, String.Empty, this.host.Options, "GC - Trigger Stack", selectedLi);
        }

        /// <summary>
        /// In flat mode this returns the selected event's site, which is null when nothing or a
        /// non-event row is selected; in grouped mode CommonTools returns the first site it finds
        /// in the tree.
        /// </summary>
        private IStackInfo GetStackInfo()
        {
            GcEvent gcData = this.virtualTreeExGC?.SelectedItem as GcEvent;

            if (this.toolStripButtonGCGroupByStack.Checked == false)
            {
                return gcData?.StackSite;
            }
            else
            {
                return CommonTools.GetFirstSiteInfoInTree<LocatorNode2>(this.virtualTreeExGC, false /*incrementalSearch*/, true /*skipOddRows*/);
            }
        }

        /// <summary>
        /// Extension of this page's data file; SetSiteFilter uses it to derive the file to load, so
        /// changing it changes which file is read.
        /// </summary>
        public override string StatusText { get { return ".drtgc"; } }

        /// <summary>
        /// Runs the designer setup first, then overrides some of its values (auto-scroll, the cell
        /// handler) and wires the tree to this page's handlers. Calling the grouping handler with
        /// null arguments applies the column layout for the button's initial state before any data
        /// is loaded. The highlight columns are the ones where matches of the filter text are
        /// marked.
        /// </summary>
        void InitializeComponent()
        {
            this.InitializeComponent_grub();
            this.toolStripContainerGC.ContentPanel.Controls.Add(virtualTreeExGC);
            this.virtualTreeExGC.AllowAutoScrollMainColumn = true;

            this.virtualTreeExGC.ShowRootRow = false;
            this.virtualTreeExGC.GetChildren += virtualTreeExGC_GetChildren;
            this.virtualTreeExGC.CellDataHandler = this.treeVirtualTreeGC_CellData;

            virtualTreeExGC.Dock = DockStyle.Fill;
            virtualTreeExGC.Visible = true;

            virtualTreeExGC.IndentOffset = -20;
            virtualTreeExGC.SortColumnChanged += virtualTreeGC_SortColumnChanged;

            virtualTreeExGC.ContextMenuStrip = this.ResultActivityControlContextMenuStrip;

            toolStripButtonGCGroupByStack_CheckedChanged(null, null);

            this.SetZoom(1);

            this.virtualTreeExGC.HighlightColumns.Clear();
            this.virtualTreeExGC.HighlightColumns.Add(columnGCCount.Name);
            this.virtualTreeExGC.HighlightColumns.Add(columnGCGenerations.Name);
            this.virtualTreeExGC.HighlightColumns.Add(columnGCInducedCount.Name);
            this.virtualTreeExGC.HighlightColumns.Add(columnGCStack.Name);
        }


        /// <summary>
        /// Builds a new one-element list on each access; after Dispose the element is null.
        /// </summary>
        public override List<VirtualTreeEx> InnerTreeControls
        {
            get
            {
                return new List<VirtualTreeEx> { virtualTreeExGC };
            }
        }


        public override void SetZoom(double zoomFactor)
        {
            // Null entries are removed before the list reaches the zoom routine, because the tree
            // field is set to null in Dispose.
            List<VirtualTreeEx> list = this.InnerTreeControls.Where(e => e != null).ToList<VirtualTreeEx>();
            
            this.host.CommonTools.VisualDebuggingComboBox_SelectedIndexChanged(list, zoomFactor);
        }

        /// <summary>
        /// Both copy actions delegate to CommonTools with GcEvent as the row item type.
        /// </summary>
        protected override void CopyMultipleRows(VirtualTreeEx tree, List<Column> columns, GetCellDataHandler getCellDataHandler)
        {
            CommonTools.ExportCompleteInfoToAscii<GcEvent>(tree, columns, getCellDataHandler);
        }

        protected override void CopySingleRow(VirtualTreeEx tree, List<Column> columns, GetCellDataHandler getCellDataHandler)
        {
            CommonTools.ExportSelectedInfoToAscii<GcEvent>(tree.SelectedRow, columns, getCellDataHandler);
        }

        /// <summary>
        /// Derives the page's own file from the given trace file by swapping its extension, for
        /// example "trace.dat" becomes "trace.drtgc", and loads it in the background; the tree is
        /// not updated until ClearFilters.
        /// </summary>
        void ITimelineView.SetSiteFilter(string file, int[] semaphore)
        {
            // Switch the file's extension to the one of this page
            string fullFileName = Path.ChangeExtension(file, this.StatusText);

            // The semaphore array is passed on so the pool thread can decrement its first element
            // when it finishes.
            this.LoadInBackground(fullFileName, semaphore);
        }

        void ITimelineView.ClearFilters()
        {
            // Puts the last loaded events into the tree, sorts them and reapplies the grouping
            // layout.
            this.UpdateGcView();
        }

        void ITimelineView.ExportData()
        {
            // Only drops the cached stack tree; nothing is written here.
            this.ClearDefaultStack();
        }

        /// <summary>
        /// Clears the selection and the data source, then redraws an empty tree; gcData is kept, so
        /// ClearFilters can show it again.
        /// </summary>
        void ITimelineView.RefreshChart()
        {
            this.virtualTreeExGC.SelectedItem = null;
            this.virtualTreeExGC.DataSource = null;
            this.virtualTreeExGC.UpdateRows();
        }

        /// <summary>
        /// The list becomes the root item: flat GetChildren reads it back from the level-0 row, and
        /// DefaultStackData reads it from DataSource.
        /// </summary>
        private void UpdateThreadControl(List<GcEvent> gcData)
        {
            this.virtualTreeExGC.DataSource = gcData;
        }

        /// <summary>
        /// Flat mode: the hidden root row carries the whole event list, and its children are the
        /// events that pass ApproveGcEntry. Grouped mode is handed to a separate method.
        /// </summary>
        private void virtualTreeExGC_GetChildren(object sender, GetChildrenEventArgs e)
        {
            if (this.toolStripButtonGCGroupByStack.Checked == true)
            {
                virtualTreeExGCPerGroup_GetChildren(sender, e);
                return;
            }

            // Only the root row has children in flat mode, so event rows are leaves.
            if (e.Row.Level != 0)
            {
                return;
            }

            List<GcEvent> children = new List<GcEvent>();
            List<GcEvent> gcData = e.Row.Item as List<GcEvent>;
            if (gcData == null)
            {
                return;
            }

            // The filter text is read once per rebuild, not once per event.
            string filter = this.host.CommonTools.GetCompareText(this.toolStripTextBoxFilterGCEvents);

            double numberItems = gcData.Count;
            double itemCounter = 0;
            // Progress is reported as a fraction, for example 0.25 after 250 of 1,000 events; for
            // an empty list the loop body never runs, so nothing is divided.
            RtaProgressInfo progressInfo = this.host.UpdateProgressStart("GC processing...");

            foreach (GcEvent data in gcData)
            {
                if (ApproveGcEntry(data, filter))
                {
                    children.Add(data);
                }

                itemCounter++;
                progressInfo.UpdateProgress(itemCounter / numberItems);
            }

            progressInfo.UpdateProgressEnd();

            e.Children = children;
        }

        /// <summary>
        /// Decides whether an event is shown. Events outside the current time range are rejected,
        /// and events exactly at either end are kept. With Instant Search on, every event in range
        /// is accepted and the filter text only highlights matches. Otherwise an empty filter
        /// accepts all, and a non-empty filter is tried in turn against the thread's display name,
        /// the lowercased induced flag, the lowercased generation text and last the lowercased
        /// stack text; the first match accepts the event.
        /// </summary>
        private bool ApproveGcEntry(GcEvent gd, string filter)
        {
            bool approved = false;
            // A null timeRange means there is no range restriction.
            if (timeRange != null)
            {
                if (gd.AbsoluteTime < timeRange.StartTime || gd.AbsoluteTime > timeRange.EndTime)
                    return false;
            }

            if (this.toolStripButtonGCInstantFilter.Checked == true)
            {
                // Show all matching entries -> show all entries
                return true;
            }

            if (CommonTools.IsNullOrEmpty(filter))
            {
                approved = true;
            }
            else if (Utility.IsMatch(filter, this.host.GetFunctionNameById(gd.ThreadId)))
            {
                approved = true;
            }
            else if (Utility.IsMatch(filter, gd.IsInduced.ToString().ToLower()))
            {
                approved = true;
            }
            else if (gd.GenerationsText != null && Utility.IsMatch(filter, gd.GenerationsText.ToLower()))
            {
                approved = true;
            }
            else
            {
                // The stack text is built only when none of the cheaper fields matched, because it
                // is the last branch.
                string stackText = this.host.CommonTools.GetStackText(gd.StackSite, 40, null);
                approved = Utility.IsMatch(filter, stackText?.ToLower());
            }
            return approved;
        }

        /// <summary>
        /// Grouped children. The hidden level-0 row gets one child, the cached stack tree root,
        /// which is shown as "&lt;All&gt;"; level-1 rows are expanded as they are reached so the
        /// first stack level appears at once. Deeper rows list the child nodes of their
        /// LocatorNode2, sorted by the current sort column.
        /// </summary>
        private void virtualTreeExGCPerGroup_GetChildren(object sender, GetChildrenEventArgs e)
        {
            // Hierarchic selection is switched on each time grouped children are fetched.
            virtualTreeExGC.UseHierachicSelection = true;
            List<LocatorNode2> children;
            if (e.Row.Level == 0)
            {
                // Top level collects all GCs
                children = new List<LocatorNode2> { DefaultStackData };
                e.Children = children;
                return;
            }
            else if (e.Row.Level == 1) e.Row.Expand();

            LocatorNode2 hierarchyStackData = e.Row.Item as LocatorNode2;

            if (hierarchyStackData == null)
            {
                return;
            }

            // OfType drops any child values that are not LocatorNode2, including nulls.
            IEnumerable<LocatorNode2> stackDataChildren = hierarchyStackData.LocatorInfo2ChildNodes.Values.OfType<LocatorNode2>();
            List<LocatorNode2> l = new List<LocatorNode2>(stackDataChildren);

            // The copy is sorted in place, so the order in the node's dictionary is left as it
            // was.
            virtualTreeExGCPerGroup_SortColumnChanged(l);

            e.Children = l;
        }


        /// <summary>
        /// Cell values for flat mode, filled per event row for the column being drawn; grouped mode
        /// goes to the per-group handler. Any exception is swallowed, leaving the cell filled only
        /// as far as it got.
        /// </summary>
        private void treeVirtualTreeGC_CellData(object sender, GetCellDataEventArgs e)
        {
            if (toolStripButtonGCGroupByStack.Checked == true)
            {
                treeVirtualTreeGC_CellDataPerGroupStack(sender, e);
                return;
            }
            try
            {
                e.CellData.OddStyle.CompatibleTextRendering = false;
                e.CellData.EvenStyle.CompatibleTextRendering = false;

                GcEvent d = e.Row.Item as GcEvent;

                if (d == null)
                {
                    return;
                }

                switch (e.Column.Name)
                {
                    case "columnGCAbsoluteTime":
                        e.CellData.Value = d.AbsoluteTime.ToString("HH:mm:ss.ffffff");
                        break;

                    case "columnGCTime":
                        // Ticks to milliseconds: RelativeTime / ClockSpeed gives seconds and times
                        // 1000 gives ms; for example 2,500,000 ticks at a ClockSpeed of 10,000,000
                        // gives 250.00 with the N2 format.
                        double tSpan0 = (double)d.RelativeTime / (double)this.host.ClockSpeed * 1000.0;

                        e.CellData.Value = tSpan0;
                        e.CellData.Format = "{0:N2}";
                        break;

                    case "columnGCDuration":
                        // Same conversion for the duration, so 45,000 ticks at 10,000,000 per
                        // second shows as 4.50.
                        double tSpan1 = (double)d.Duration / (double)this.host.ClockSpeed * 1000.0;
                        e.CellData.Value = tSpan1;
                        e.CellData.Format = "{0:N2}";
                        break;

                    case "columnGCThreadId":
                        e.CellData.Value = this.host.GetFunctionNameById(d.ThreadId);
                        break;

                    case "columnGCInducedCount":
                        e.CellData.Value = d.Induced;
                        break;

                    case "columnGCGenerations":
                        e.CellData.Value = d.GenerationsText;
                        break;

                    case "columnGCStack":
                        // The cell shows only the last part of the stack text, as returned by
                        // GetLastDotNetPart, and the tooltip carries the full text; an empty stack
                        // text leaves the cell empty with no tooltip.
                        string stackText = this.host.CommonTools.GetStackText(d.StackSite, 40, null);
                        if (String.IsNullOrEmpty(stackText)) break;
                        e.CellData.Value = CommonTools.GetLastDotNetPart(stackText);

                        // A source link is added only when the site has at least one frame in
                        // Stack.
                        if (d.StackSite.Stack.Count > 0)
                        {
                            this.host.CommonTools.AddTooltipAndSource(e, d.StackSite.Stack[0]);
                        }
                        e.CellData.ToolTip = stackText;
                        break;
                }

            }
            catch
            {
            }
        }


        /// <summary>
        /// Cell values for grouped mode. Each LocatorNode2 carries the totals from CalcGcStackData:
        /// StartTicks is the event count, ElapsedTicks the sum of Induced values and EndTicks the
        /// sum of durations, and the Count, Induced Count and Duration columns show these totals.
        /// </summary>
        private void treeVirtualTreeGC_CellDataPerGroupStack(object sender, GetCellDataEventArgs e)
        {
            try
            {
                // The default context menu is attached before the row type is checked, so non-node
                // rows get it too.
                this.host.CommonTools.SetDefaultContextMenuAsTagForTheReferencedCellDataText(e);
                e.CellData.OddStyle.CompatibleTextRendering = false;
                e.CellData.EvenStyle.CompatibleTextRendering = false;

                LocatorNode2 stackData = e.Row.Item as LocatorNode2;

                if (stackData == null)
                {
                    return;
                }

                switch (e.Column.Name)
                {
                    case "columnGCPrefix":
                        CommonTools.SetPrefixColumnData(e, false);
                        break;

                    case "columnGCDuration":
                        // The summed duration in ticks is converted to milliseconds, for example
                        // three collections of 20,000 ticks each at 10,000,000 per second show
                        // 6.00.
                        double tSpan1 = (double)stackData.EndTicks / (double)this.host.ClockSpeed * 1000.0;
                        e.CellData.Value = tSpan1;
                        e.CellData.Format = "{0:N2}"; // display milli-seconds
                        break;

                    case "columnGCInducedCount":
                        e.CellData.Value = stackData.ElapsedTicks;
                        e.CellData.Format = "{0:N0}";
                        break;

                    case "columnGCCount":
                        e.CellData.Value = stackData.StartTicks;
                        e.CellData.Format = "{0:N0}";
                        break;

                    case "columnGCStack":
                        try
                        {
                            bool replaceLocatorText = false;
                            if (e.Row.Level == 1)
                            {
                                // Level 1 is the tree root, which collects every approved event.
                                e.CellData.Value = "<All>";
                            }
                            else if (stackData == notCapturedStackData)
                            {
                                // The comparison is by reference to the node made in the last
                                // CalcGcStackData, which is the one in the cached tree.
                                e.CellData.Value = "<not captured>";
                            }
                            else
                            {
                                // The call also sets replaceLocatorText by reference; its value is
                                // not used here.
                                string locatorDetailsText = CommonTools.GetLocatorDetails(ref replaceLocatorText, null, stackData.LocatorInfo, true);
                                e.CellData.Value = locatorDetailsText;
                                if (stackData.LocatorInfo.FunctionInfo != null)
                                    this.host.CommonTools.AddTooltipAndSource(e, stackData.LocatorInfo.FunctionInfo);
                            }
                        }
                        catch
                        {
                        }
                        break;
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Sorts the flat event list in place for the current sort column and assigns it again as
        /// data source. Ascending gives a sign of 1 and descending -1, which multiplies each
        /// comparison. An exception skips the reassignment.
        /// </summary>
        private void virtualTreeGC_SortColumnChanged(object sender, EventArgs e)
        {
            try
            {
                List<GcEvent> gcData = this.virtualTreeExGC.DataSource as List<GcEvent>;
                // A missing or empty list, or no sort column, leaves the tree untouched.
                // UpdateGcView calls this with null arguments, which works because the arguments
                // are not read.
                if (gcData == null || (gcData.Count == 0) || virtualTreeExGC.SortColumn == null) return;

                int sortSign = (virtualTreeExGC.SortColumn.SortDirection == ListSortDirection.Ascending) ? 1
                                                                            : -1;
                switch (virtualTreeExGC.SortColumn.Name)
                {
                    case "columnGCAbsoluteTime":
                    case "columnGCTime":
                        gcData.Sort(delegate (GcEvent a, GcEvent b)
                        {
                            // Math.Sign turns the long difference into -1, 0 or 1 without
                            // truncating to int, so 5,000,000,000 minus 1 still gives 1; both time
                            // columns share this order.
                            return sortSign * Math.Sign(a.RelativeTime - b.RelativeTime);
                        });
                        break;

                    case "columnGCDuration":
                        gcData.Sort(delegate (GcEvent a, GcEvent b)
                        {
                            return sortSign * Math.Sign(a.Duration - b.Duration);
                        });
                        break;

                    case "columnGCInducedCount":
                        gcData.Sort(delegate (GcEvent a, GcEvent b)
                        {
                            return sortSign * Math.Sign(a.Induced - b.Induced);
                        });
                        break;
                    case "columnGCGenerations":
                        gcData.Sort(delegate (GcEvent a, GcEvent b)
                        {
                            return sortSign * string.Compare(a.GenerationsText, b.GenerationsText);
                        });
                        break;
                    case "columnGCStack":
                        gcData.Sort(delegate (GcEvent a, GcEvent b)
                        {
                            // The sort key is the full method name of the first IP frame; events
                            // without a site, a frame or function info use the empty string and
                            // come first when ascending.
                            string aFunction = string.Empty;
                            string bFunction = string.Empty;
                            if (a != null && a.StackSite?.IPStack?.Count > 0)
                                aFunction = a.StackSite.IPStack[0].FunctionInfo?.FullQualifiedMethodName ?? string.Empty;
                            if (b != null && b.StackSite?.IPStack?.Count > 0)
                                bFunction = b.StackSite.IPStack[0].FunctionInfo?.FullQualifiedMethodName ?? string.Empty;

                            int ret = string.Compare(aFunction, bFunction);
                            // Ties fall back to relative time without the sign, so events with
                            // equal stacks stay oldest first in either direction.
                            if (ret == 0) return Math.Sign(a.RelativeTime - b.RelativeTime);
                            return sortSign * ret;
                        });
                        break;
                    case "columnGCStackID":
                        gcData.Sort(delegate (GcEvent a, GcEvent b)
                        {
                            uint a_stackSiteId = 0;
                            uint b_stackSiteId = 0;
                            if (a.StackSite != null) a_stackSiteId = a.StackSite.SiteId;
                            if (b.StackSite != null) b_stackSiteId = b.StackSite.SiteId;

                            return sortSign * Math.Sign((int)a_stackSiteId - (int)b_stackSiteId);
                        });
                        break;
                    case "columnGCThreadId":
                        gcData.Sort(delegate (GcEvent a, GcEvent b)
                        {
                            // Each comparison searches ThreadList for both threads. Threads
                            // missing from the list come after listed ones when ascending, ordered
                            // among themselves by thread id and then by time for the same thread;
                            // listed threads are ordered by Rank, then by time.
                            ThreadInfo ti_a = this.host.ThreadList.FirstOrDefault(t => t.ThreadId == a.ThreadId);
                            ThreadInfo ti_b = this.host.ThreadList.FirstOrDefault(t => t.ThreadId == b.ThreadId);

                            // Both are null
                            if (ti_a == null && ti_b == null)
                            {
                                if (a.ThreadId == b.ThreadId)
                                {
                                    return sortSign * Math.Sign(a.RelativeTime - b.RelativeTime);
                                }
                                else
                                {
                                    return sortSign * Math.Sign(a.ThreadId - b.ThreadId);
                                }
                            }
                            else if (ti_a == null)
                            {
                                return sortSign * (1);
                            }
                            else if (ti_b == null)
                            {
                                return sortSign * (-1);
                            }
                            else if (ti_a.Rank == ti_b.Rank)
                            {
                                return sortSign * Math.Sign(a.RelativeTime - b.RelativeTime);
                            }
                            else
                            {
                                return sortSign * Math.Sign(ti_a.Rank - ti_b.Rank);
                            }
                        });
                        break;
                }

                // Assigning the sorted list again makes the tree pick up the new order.
                this.virtualTreeExGC.DataSource = gcData;

            }
            catch
            {
            }
        }

        /// <summary>
        /// Sorts sibling nodes in place by the total shown in the sort column; columns with no case
        /// here keep the dictionary order. It is called for every node whose children are fetched
        /// in grouped mode.
        /// </summary>
        private void virtualTreeExGCPerGroup_SortColumnChanged(List<LocatorNode2> stackDataList)
        {
            if (stackDataList == null) return;

            // A sort column must be set; the grouping handler sets Duration as the sort column
            // when grouped mode is switched on.
            int sortSign = (virtualTreeExGC.SortColumn.SortDirection == ListSortDirection.Ascending) ? 1 : -1;
            switch (virtualTreeExGC.SortColumn.Name)
            {
                case "columnGCCount":
                    stackDataList.Sort(delegate (LocatorNode2 a, LocatorNode2 b)
                    {
                        return sortSign * Math.Sign(a.StartTicks - b.StartTicks);
                    });
                    break;
                case "columnGCInducedCount":
                    stackDataList.Sort(delegate (LocatorNode2 a, LocatorNode2 b)
                    {
                        // Ties on the induced total are broken by the summed duration, in the same
                        // direction.
                        int ret = sortSign * Math.Sign(a.ElapsedTicks - b.ElapsedTicks);
                        if (ret == 0) return sortSign * Math.Sign(a.EndTicks - b.EndTicks);
                        else return ret;
                    });
                    break;
                case "columnGCDuration":
                    stackDataList.Sort(delegate (LocatorNode2 a, LocatorNode2 b)
                    {
                        return sortSign * Math.Sign(a.EndTicks - b.EndTicks);
                    });
                    break;
                case "columnGCStack":
                    // Compares the locator texts the Stack column displays, so the order matches
                    // what the user sees.
                    stackDataList.Sort(delegate (LocatorNode2 a, LocatorNode2 b)
                    {
                        bool replaceLocatorText = false;
                        string al = CommonTools.GetLocatorDetails(ref replaceLocatorText, null, a.LocatorInfo, true);
                        string bl = CommonTools.GetLocatorDetails(ref replaceLocatorText, null, b.LocatorInfo, true);
                        return sortSign * string.Compare(al, bl);
                    });
                    break;
            }
        }


        /// <summary>
        /// Reads the page's data file and pairs GC start and end lines per thread into events,
        /// after dropping the cached stack tree. A missing file gives an empty list.
        /// </summary>
        List<GcEvent> GetGcData(string filePath)
        {
            defaultStackData = null;

            List<GcEvent> gcData = new List<GcEvent>();

            if (!File.Exists(filePath))
            {
                return gcData;
            }

            string content = this.host.CommonTools.GetDrtFileData(filePath, 0L, 0L);

            // The file is split on newlines only; the carriage return and trailing NUL characters
            // are trimmed per line below, so both line-ending styles parse.
            string[] lines = content.Split('\n');
            // Holds at most one open start per thread. A second start on a thread replaces the
            // first, which is lost; an end with no open start is ignored, and starts still open at
            // the end of the file are never added. Example: a start on thread 7 at 100 and an end
            // on thread 7 at 180 give one event with RelativeTime 100 and RelativeEndTime 180,
            // both after the load offset is subtracted.
            Dictionary<long, GcEvent> threadId2SuspendedGcStart = new Dictionary<long, GcEvent>();

            foreach (string line in lines)
            {
                try
                {
                    string[] fields = line.TrimEnd('\r').TrimEnd('\0').Split('\t');
                    // Lines with fewer than four tab fields, such as the empty piece after a final
                    // newline, are skipped; the catch below skips any line that throws while it is
                    // parsed.
                    if (fields.Length < 4) continue;

                    GcEvent newGcData = getGcDataFromLine(fields);

                    //Start = 1, End = 2
                    if (newGcData.Operation == 1)
                    {
                        threadId2SuspendedGcStart[newGcData.ThreadId] = newGcData;
                    }
                    else if (newGcData.Operation == 2)
                    {
                        if (threadId2SuspendedGcStart.ContainsKey(newGcData.ThreadId))
                        {
                            GcEvent startData = threadId2SuspendedGcStart[newGcData.ThreadId];

                            // The end line contributes only its time; the start record is the one
                            // kept in the list.
                            startData.RelativeEndTime = newGcData.RelativeTime;

                            gcData.Add(startData);
                            threadId2SuspendedGcStart.Remove(newGcData.ThreadId);
                        }
                    }
                }
                catch
                {
                }
            }

            return gcData;
        }

        /// <summary>
        /// Builds an event from one line's tab fields: raw time, operation, thread id, generations,
        /// induced flag and, on start lines only, an optional stack site id in field 5. Every
        /// number is read through CalcTicks.
        /// </summary>
        private GcEvent getGcDataFromLine(string[] fields)
        {
            long relativeTime = CommonTools.CalcTicks(fields[0]);

            // AbsoluteTime comes from the raw time, while RelativeTime has the load offset
            // subtracted, so a raw 1,200 with an offset of 200 gives 1,000.
            GcEvent newGcData = new GcEvent()
            {
                AbsoluteTime = this.host.ToDateTime(relativeTime),
                RelativeTime = relativeTime - this.host.LoadTimeOffset,
                Operation = CommonTools.CalcTicks(fields[1]),
                ThreadId = CommonTools.CalcTicks(fields[2]),
                Generations = CommonTools.CalcTicks(fields[3]),
                IsInduced = CommonTools.CalcTicks(fields[4]),
            };

            if (newGcData.Operation == 1)
            {
                // The stack site ID is only there if there is stack information available
                if (fields.Length <= 5) return newGcData;

                // A known id uses the host's SiteInfo; an unknown non-zero id gets a bare SiteInfo
                // holding only the id; id 0 leaves the event without a site, which grouped mode
                // counts as "<not captured>".
                uint id = (uint)CommonTools.CalcTicks(fields[5]);
                SiteInfo site = null;
                // Site not found because it was maybe filtered by the module
                if (this.host.StackSiteId2SiteInfo.ContainsKey(id))
                {
                    site = this.host.StackSiteId2SiteInfo[id];
                }
                else if (id != 0)
                {
                    site = new SiteInfo
                    {
                        SiteId = id,
                    };
                }

                // if enough info -> adapt skip level 
                if (site != null)
                {
                    // When the site came from the host map, the skip level is set on that shared
                    // SiteInfo object, so every user of that site sees the change.
                    if (this.host.Options.CaptureNativeFunctions)
                        site.SkipLevel = 3;
                }

                newGcData.StackSite = site;
            }
            return newGcData;
        }


        /// <summary>
        /// Fires once after typing pauses; it is stopped first so it cannot fire again. The null
        /// sender tells RefreshGcPage that the call came from the timer.
        /// </summary>
        private void TimerFilterTimer_Tick(object sender, EventArgs e)
        {
            filterTimer.Stop();
            RefreshGcPage(null, null);
        }


        /// <summary>
        /// Rebuilds the tree after a filter or button change, with the wait indicator shown
        /// meanwhile. With Instant Search on, a call from the timer only refreshes cell data, so
        /// the highlights follow the new text while the rows stay; any other call drops the cached
        /// stack tree and rebuilds all rows.
        /// </summary>
        private void RefreshGcPage(object sender, EventArgs e)
        {
            try
            {
                this.host?.ProgressIndicator?.BeginWait(this);

                if (this.toolStripButtonGCInstantFilter.Checked == true)
                {
                    if (sender == null)
                    {
                        this.virtualTreeExGC.UpdateRowData();
                        // The return still runs the finally block, so the wait indicator is ended
                        // on this path too.
                        return;
                    }
                }

                // Force full tree update
                ClearDefaultStack();
                this.virtualTreeExGC.UpdateRows();
            }
            finally
            {
                this.host?.ProgressIndicator?.EndWait(this);
            }
        }

        /// <summary>
        /// Highlights the typed text at once and restarts the debounce: the old timer is stopped
        /// and disposed and a new one started, so a refresh follows only after a pause of 100 ms
        /// with Instant Search on, or 500 ms otherwise.
        /// </summary>
        private void toolStripTextBoxFilterGCEvents_TextChanged(object sender, EventArgs e)
        {
            this.virtualTreeExGC.HighlightText = this.toolStripTextBoxFilterGCEvents.Text;
            if (filterTimer != null)
            {
                filterTimer.Stop();
                filterTimer.Dispose();
            }
            filterTimer = new System.Windows.Forms.Timer
            {
                Interval = (this.toolStripButtonGCInstantFilter.Checked == true) ? 100 : 500,
            };
            filterTimer.Tick += TimerFilterTimer_Tick;
            filterTimer.Start();
        }

        /// <summary>
        /// Switches between the flat and grouped layouts. Grouped: Count is shown, the time,
        /// absolute time and thread columns are hidden, Duration becomes the sort column, and the
        /// prefix and Stack columns become the prefix and pinned main column. Flat: those roles are
        /// removed and rows sort by relative time. A full row update follows in both cases.
        /// </summary>
        private void toolStripButtonGCGroupByStack_CheckedChanged(object sender, EventArgs e)
        {

            this.columnGCCount.Active = toolStripButtonGCGroupByStack.Checked;


            // Generations stays hidden under performance-counter GC capture; a null host or
            // options counts as not set, so the column then follows the grouping state.
            this.columnGCGenerations.Active = (this.host?.Options?.CapturePerformanceGC == true) ? false
                                            : !toolStripButtonGCGroupByStack.Checked;
            this.columnGCTime.Active = !toolStripButtonGCGroupByStack.Checked;
            this.columnGCAbsoluteTime.Active = !toolStripButtonGCGroupByStack.Checked;
            this.columnGCThreadId.Active = !toolStripButtonGCGroupByStack.Checked;

            if (this.toolStripButtonGCGroupByStack.Checked == true)
            {
                this.virtualTreeExGC.SortColumn = this.columnGCDuration;

                this.virtualTreeExGC.PrefixColumn = this.columnGCPrefix;
                this.virtualTreeExGC.PrefixColumn.Active = true;

                this.virtualTreeExGC.MainColumn = this.columnGCStack;
                this.virtualTreeExGC.ToolStripFunctionShift.Enabled = false;
                this.columnGCStack.Pinned = true;
                // Reading DefaultStackData builds and caches the stack tree from the current data
                // source if it is not cached yet.
                this.defaultStackData = DefaultStackData;
                this.columnGCStack.Width = 600; // Width in grouped mode
            }
            else
            {
                this.columnGCPrefix.Active = false;
                this.virtualTreeExGC.PrefixColumn = null;
                this.columnGCStack.Pinned = false;
                this.virtualTreeExGC.MainColumn = null;

                this.columnGCStack.Width = 400; // Width in flat mode
                this.virtualTreeExGC.SortColumn = this.columnGCTime;
            }

            this.virtualTreeExGC.UpdateRows();
        }

        /// <summary>
        /// The tree is built lazily from the current data source and cached. It is rebuilt only
        /// after the cache is cleared, which happens on a new load, a time-range change, a filter
        /// refresh or ExportData.
        /// </summary>
        LocatorNode2 DefaultStackData
        {
            get
            {
                // Read by grouped GetChildren for the level-0 row and by the grouping handler. A
                // null or non-list data source still gives an empty root node, which is cached
                // like any other.
                if (defaultStackData != null) return defaultStackData;
                List<GcEvent> gcData = this.virtualTreeExGC.DataSource as List<GcEvent>;
                LocatorNode2 sd = CalcGcStackData(gcData);

                defaultStackData = sd;
                return defaultStackData;
            }

            set
            {
                defaultStackData = value;
            }
        }

        /// <summary>
        /// Builds a call tree of trigger stacks from the approved events. The root and each node
        /// count events in StartTicks, add up Induced in ElapsedTicks and add up Duration in
        /// EndTicks. Each stack is walked from IPStack[0] onward, one level per approved frame,
        /// reusing a child keyed by the same LocatorInfo; events without a site go into a separate
        /// not-captured node. Example: stacks [A,B] and [A,C] give root count 2 and A count 2, with
        /// children B and C at count 1 each.
        /// </summary>
        LocatorNode2 CalcGcStackData(List<GcEvent> gcData)
        {
            // A fresh not-captured node on every build keeps the reference check in the grouped
            // cell handler tied to this tree.
            notCapturedStackData = new LocatorNode2();

            LocatorNode2 gcStackRoot = new LocatorNode2();

            if (gcData == null) return gcStackRoot;


            // Dictionary key under which the not-captured node is attached to the root.
            LocatorInfo li = new LocatorInfo(0, null);

            string filter = this.host.CommonTools.GetCompareText(this.toolStripTextBoxFilterGCEvents);
            
            foreach (GcEvent item in gcData)
            {
                if (!ApproveGcEntry(item, filter)) continue;

                gcStackRoot.ElapsedTicks += item.Induced;
                gcStackRoot.StartTicks++;
                gcStackRoot.EndTicks += item.Duration;
                SiteInfo site = item.StackSite;
                if (site == null)
                {
                    notCapturedStackData.StartTicks++;
                    notCapturedStackData.ElapsedTicks += item.Induced;
                    notCapturedStackData.EndTicks += item.Duration;
                }
                else
                {
                    LocatorNode2 currentStackData = gcStackRoot;

                    foreach (LocatorInfo locatorInfo in site.IPStack)
                    {
                        // Frames in a stopped function, or not approved for the cell, are skipped
                        // without moving down a level, so the next approved frame attaches to the
                        // last approved one.
                        if (locatorInfo.FunctionInfo != null && CommonTools.IsModuleStoppedFunction(locatorInfo.FunctionInfo.FunctionName)) continue;

                        if (CommonTools.ApprovedLocatorInfoForThatCell(null, locatorInfo))
                        {
                            LocatorNode2 childStackData = null;

                            // Children are keyed by LocatorInfo, so frames that are equal as keys
                            // merge into one node.
                            if (currentStackData.LocatorInfo2ChildNodes.ContainsKey(locatorInfo))
                            {
                                childStackData = currentStackData.LocatorInfo2ChildNodes[locatorInfo] as LocatorNode2;
                            }
                            else
                            {
                                childStackData = new LocatorNode2();
                                currentStackData.LocatorInfo2ChildNodes[locatorInfo] = childStackData;
                            }

                            // An existing entry that is not a LocatorNode2 casts to null, and its
                            // frame is skipped.
                            if (childStackData == null) continue;

                            childStackData.LocatorInfo = locatorInfo;
                            childStackData.StartTicks++;
                            childStackData.ElapsedTicks += item.Induced;
                            childStackData.EndTicks += item.Duration;


                            currentStackData = childStackData;
                        }
                    }
                }

            }

            // The not-captured node is attached only when at least one event had no site.
            if (notCapturedStackData.StartTicks > 0)
                gcStackRoot.LocatorInfo2ChildNodes[li] = notCapturedStackData;

            return gcStackRoot;
        }


        /// <summary>
        /// Shows gcData in the tree between BeginInit and EndInit, sorts it for the current sort
        /// column and keeps focus on the selected row; a failure is swallowed and EndInit still
        /// runs. The grouping handler then reapplies the layout and updates all rows.
        /// </summary>
        private void UpdateGcView()
        {
            this.virtualTreeExGC.BeginInit();
            try
            {
                UpdateThreadControl(gcData);
                virtualTreeGC_SortColumnChanged(null, null);

                virtualTreeExGC.FocusRow = this.virtualTreeExGC.SelectedRow;
            }
            catch { }

            this.virtualTreeExGC.EndInit();
            toolStripButtonGCGroupByStack_CheckedChanged(null, null);
        }


        /// <summary>
        /// Returns at once; ThreadPoolLoadFile does the parsing on a pool thread.
        /// </summary>
        private void LoadInBackground(string file, int[] semaphore)
        {
            // Start as a background process
            ThreadPool.QueueUserWorkItem(e => ThreadPoolLoadFile(file, semaphore));
        }


        private void ThreadPoolLoadFile(string file, int[] semaphore)
        {
            try
            {
                // Replaces gcData with the newly parsed list; the tree is not touched here.
                this.gcData = GetGcData(file);
                this.host.ShowStatusMessage(file, true);
            }
            catch
            {
            }
            // The decrement comes after the try/catch, so semaphore[0] drops by exactly one per
            // load, even when parsing throws.
            System.Threading.Interlocked.Decrement(ref semaphore[0]);
        }


        /// <summary>
        /// Runs on a pool thread. Flat mode highlights the absolute times of the selected events.
        /// Grouped mode collects the site ids under the selected nodes and highlights every
        /// approved event whose site id is among them. The chart and the stack view are then
        /// updated on the UI thread through InvokeSynchronously, and any exception drops the
        /// update.
        /// </summary>
        private void UpdateChartSelection(object state)
        {
            try
            {
                List<DateTime> selection;
                if (this.toolStripButtonGCGroupByStack.Checked == false)
                {
                    selection = this.virtualTreeExGC.SelectedItems.OfType<GcEvent>()
                        .Select(gd => gd.AbsoluteTime).ToList();
                }
                else
                {
                    List<uint> selectedStackSiteIds = this.virtualTreeExGC.SelectedItems.OfType<LocatorNode2>()
                            .SelectMany(node => this.CollectSiteStack<LocatorNode2>(node)).Where(site => site != null).Select(site => site.SiteId).ToList();
                    string filter = this.host.CommonTools.GetCompareText(this.toolStripTextBoxFilterGCEvents);

                    selection = this.gcData.Where(gd => ApproveGcEntry(gd, filter))
                        .Where(gd => gd.StackSite != null && selectedStackSiteIds.Contains(gd.StackSite.SiteId))
                        .Select(gd => gd.AbsoluteTime).ToList();
                }

                Action action = delegate
                    {
                        // Under the host's chart lock, the previous points are restored first,
                        // then replaced and highlighted, so old marks are cleared before new ones
                        // are drawn.
                        lock (this.host.ChartSyncObject)
                        {
                            // Restore default color
                            this.host.HighlightRanges(selectedGcDateTimePoints, this.SelectionColor);

                            // Clear list and add new selected points
                            selectedGcDateTimePoints = selection;

                            // Set highlight color
                            this.host.HighlightTimes(selection, this.SelectionColor);
                        }

                        // Opens the stack view after the lock is released.
                        UpdateStackAndSource();
                    };

                // Jump back to UI thread
                UiHelper.InvokeSynchronously(this, action);
            }
            catch
            {
            }
        }


        /// <summary>
        /// Makes the next DefaultStackData read rebuild the grouped tree.
        /// </summary>
        private void ClearDefaultStack()
        {
            defaultStackData = null;
        }

        /// <summary>
        /// Also wired to the Instant Search button's CheckedChanged; the non-null sender makes
        /// RefreshGcPage rebuild all rows.
        /// </summary>
        private void toolStripButtonRefreshGCInfo_Click(object sender, EventArgs e)
        {
            RefreshGcPage(sender, e);
        }

        /// <summary>
        /// Wired to the Group By Stack button's CheckedChanged and passed on to the grouping
        /// handler.
        /// </summary>
        private void toolStrip64Bit_CheckedChanged(object sender, EventArgs e)
        {
            toolStripButtonGCGroupByStack_CheckedChanged(sender, e);
        }

        /// <summary>
        /// The Force GC button only asks the host to rebuild its caches.
        /// </summary>
        private void toolStripButtonForceGC_Click(object sender, EventArgs e)
        {
            this.host.RebuildCaches();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
            // The tree field is cleared after the base dispose, so InnerTreeControls then returns
            // a null entry.
            virtualTreeExGC = null;
        }

        /// <summary>
        /// Designer-style setup of the toolbar and tree; InitializeComponent runs it first and then
        /// replaces some values, such as the cell handler that is set to null here.
        /// </summary>
        private void InitializeComponent_grub()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GcEventsPage));
            this.toolStripContainerGC = new ToolStripContainer();
            this.toolStripGC = new ToolStrip();
            this.toolStripLabel12 = new ToolStripLabel();
            this.toolStripTextBoxFilterGCEvents = new ToolStripTextBox();
            this.toolStripButtonGCInstantFilter = new ToolStripButton();
            this.toolStripSeparator8 = new ToolStripSeparator();
            this.toolStripButtonGCGroupByStack = new ToolStripButton();
            this.toolStripSeparator17 = new ToolStripSeparator();
            this.toolStripButtonForceGC = new ToolStripButton();
            this.virtualTreeExGC = new VirtualTreeEx();
            this.columnGCTime = new Column();
            this.columnGCAbsoluteTime = new Column();
            this.columnGCThreadId = new Column();
            this.columnGCGenerations = new Column();
            this.columnGCDuration = new Column();
            this.columnGCCount = new Column();
            this.columnGCInducedCount = new Column();
            this.columnGCPrefix = new Column();
            this.columnGCStack = new Column();
            this.toolStripContainerGC.TopToolStripPanel.SuspendLayout();
            this.toolStripContainerGC.SuspendLayout();
            this.toolStripGC.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.virtualTreeExGC)).BeginInit();
            this.SuspendLayout();
            // 
            // icons
            // 
            this.icons.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            // Every image key in the icon list is set to an empty string.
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
            // toolStripContainerGC
            // 
            this.toolStripContainerGC.ContentPanel.Margin = new Padding(4);
            this.toolStripContainerGC.ContentPanel.Size = new Size(500, 475);
            this.toolStripContainerGC.Dock = DockStyle.Fill;
            this.toolStripContainerGC.Location = new Point(0, 0);
            this.toolStripContainerGC.Margin = new Padding(4);
            this.toolStripContainerGC.Name = "toolStripContainerGC";
            this.toolStripContainerGC.Size = new Size(500, 500);
            this.toolStripContainerGC.TabIndex = 1;
            this.toolStripContainerGC.Text = "toolStripContainer1";
            this.toolStripContainerGC.TopToolStripPanel.Controls.Add(this.toolStripGC);
            // 
            // toolStripGC
            // 
            this.toolStripGC.Dock = DockStyle.None;
            this.toolStripGC.GripStyle = ToolStripGripStyle.Hidden;
            // Toolbar order: label, filter box, Instant Search, separator, Group By Stack,
            // separator, Force GC.
            this.toolStripGC.Items.AddRange(new ToolStripItem[] {
                this.toolStripLabel12,
                this.toolStripTextBoxFilterGCEvents,
                this.toolStripButtonGCInstantFilter,
                this.toolStripSeparator8,
                this.toolStripButtonGCGroupByStack,
                this.toolStripSeparator17,
                this.toolStripButtonForceGC});
            this.toolStripGC.Location = new Point(3, 0);
            this.toolStripGC.Name = "toolStripGC";
            this.toolStripGC.Size = new Size(457, 25);
            this.toolStripGC.TabIndex = 0;
            // 
            // toolStripLabel12
            // 
            this.toolStripLabel12.Name = "toolStripLabel12";
            this.toolStripLabel12.Size = new Size(36, 22);
            this.toolStripLabel12.Text = "Filter:";
            // 
            // toolStripTextBoxFilterGCEvents
            // 
            this.toolStripTextBoxFilterGCEvents.Name = "toolStripTextBoxFilterGCEvents";
            this.toolStripTextBoxFilterGCEvents.Size = new Size(200, 25);
            this.toolStripTextBoxFilterGCEvents.TextChanged += new EventHandler(this.toolStripTextBoxFilterGCEvents_TextChanged);
            // 
            // toolStripButtonGCInstantFilter
            // 
            this.toolStripButtonGCInstantFilter.CheckOnClick = true;
            this.toolStripButtonGCInstantFilter.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonGCInstantFilter.Image = ImageResources.Search;
            this.toolStripButtonGCInstantFilter.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonGCInstantFilter.Name = "toolStripButtonGCInstantFilter";
            this.toolStripButtonGCInstantFilter.Size = new Size(23, 22);
            this.toolStripButtonGCInstantFilter.Text = "Instant Search";
            // Toggling Instant Search triggers a full refresh through the refresh click handler.
            this.toolStripButtonGCInstantFilter.CheckedChanged += new EventHandler(this.toolStripButtonRefreshGCInfo_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new Size(6, 25);
            // 
            // toolStripButtonGCGroupByStack
            // 
            this.toolStripButtonGCGroupByStack.CheckOnClick = true;
            this.toolStripButtonGCGroupByStack.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.toolStripButtonGCGroupByStack.Image = ((Image)(resources.GetObject("toolStripButtonGCGroupByStack.Image")));
            this.toolStripButtonGCGroupByStack.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonGCGroupByStack.Name = "toolStripButtonGCGroupByStack";
            this.toolStripButtonGCGroupByStack.Size = new Size(91, 22);
            this.toolStripButtonGCGroupByStack.Text = "Group By Stack";
            // Group By Stack toggles reach the grouping handler through
            // toolStrip64Bit_CheckedChanged.
            this.toolStripButtonGCGroupByStack.CheckedChanged += new EventHandler(this.toolStrip64Bit_CheckedChanged);
            // 
            // toolStripSeparator17
            // 
            this.toolStripSeparator17.Name = "toolStripSeparator17";
            this.toolStripSeparator17.Size = new Size(6, 25);
            // 
            // toolStripButtonForceGC
            // 
            this.toolStripButtonForceGC.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.toolStripButtonForceGC.Image = ((Image)(resources.GetObject("toolStripButtonForceGC.Image")));
            this.toolStripButtonForceGC.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonForceGC.Name = "toolStripButtonForceGC";
            this.toolStripButtonForceGC.Size = new Size(59, 22);
            this.toolStripButtonForceGC.Text = "Force GC";
            this.toolStripButtonForceGC.Click += new EventHandler(this.toolStripButtonForceGC_Click);
            // 
            // virtualTreeExGC
            // 
            this.virtualTreeExGC.AllowAutoScrollMainColumn = false;
            this.virtualTreeExGC.CellDataHandler = null;
            this.virtualTreeExGC.ColumnCustomizeFormTitle = "Customize Columns";
            // Columns are added in display order; the Active flags set later decide which of them
            // are shown.
            this.virtualTreeExGC.Columns.Add(this.columnGCTime);
            this.virtualTreeExGC.Columns.Add(this.columnGCAbsoluteTime);
            this.virtualTreeExGC.Columns.Add(this.columnGCThreadId);
            this.virtualTreeExGC.Columns.Add(this.columnGCGenerations);
            this.virtualTreeExGC.Columns.Add(this.columnGCDuration);
            this.virtualTreeExGC.Columns.Add(this.columnGCCount);
            this.virtualTreeExGC.Columns.Add(this.columnGCInducedCount);
            this.virtualTreeExGC.Columns.Add(this.columnGCPrefix);
            this.virtualTreeExGC.Columns.Add(this.columnGCStack);
            this.virtualTreeExGC.ContextMenuResetToDefaultsEnabled = true;
            this.virtualTreeExGC.DefaultRowStyle = null;
            this.virtualTreeExGC.EnableIndentIndication = true;
            this.virtualTreeExGC.ExpandOnDoubleClick = false;
            this.virtualTreeExGC.HighlightText = null;
            this.virtualTreeExGC.IsHighlightingActive = true;
            this.virtualTreeExGC.KeepSelection = true;
            this.virtualTreeExGC.Location = new Point(0, 0);
            this.virtualTreeExGC.MinLevel = 0;
            this.virtualTreeExGC.Name = "virtualTreeExGC";
            this.virtualTreeExGC.RowEvenStyleBackup = null;
            this.virtualTreeExGC.RowOddStyleBackup = null;
            this.virtualTreeExGC.RowStyle.BackColor = Color.White;
            this.virtualTreeExGC.ShowIndentIndication = false;
            this.virtualTreeExGC.StyleTemplate = (StyleTemplate)3;
            this.virtualTreeExGC.TabIndex = 0;
            this.virtualTreeExGC.TurnOffIndentationIndication = false;
            this.virtualTreeExGC.UseHierachicSelection = false;
            // 
            // columnGCTime
            // 
            this.columnGCTime.Caption = "Relative Time [ms]";
            this.columnGCTime.CellStyle.HorzAlignment = StringAlignment.Center;
            this.columnGCTime.Name = "columnGCTime";
            // The time, Duration, Count and Induced Count columns start descending, which becomes
            // a sortSign of -1 when sorting.
            this.columnGCTime.SortDirection = ListSortDirection.Descending;
            // 
            // columnGCAbsoluteTime
            // 
            this.columnGCAbsoluteTime.Caption = "Time";
            this.columnGCAbsoluteTime.CellStyle.HorzAlignment = StringAlignment.Center;
            this.columnGCAbsoluteTime.Name = "columnGCAbsoluteTime";
            this.columnGCAbsoluteTime.SortDirection = ListSortDirection.Descending;
            // 
            // columnGCThreadId
            // 
            this.columnGCThreadId.Caption = "Thread";
            this.columnGCThreadId.CellStyle.HorzAlignment = StringAlignment.Far;
            this.columnGCThreadId.Name = "columnGCThreadId";
            // 
            // columnGCGenerations
            // 
            this.columnGCGenerations.Caption = "Generations";
            this.columnGCGenerations.Name = "columnGCGenerations";
            // 
            // columnGCDuration
            // 
            this.columnGCDuration.Caption = "Duration [ms]";
            this.columnGCDuration.CellStyle.HorzAlignment = StringAlignment.Far;
            this.columnGCDuration.Name = "columnGCDuration";
            this.columnGCDuration.SortDirection = ListSortDirection.Descending;
            // 
            // columnGCCount
            // 
            this.columnGCCount.Caption = "Count";
            this.columnGCCount.CellStyle.HorzAlignment = StringAlignment.Far;
            this.columnGCCount.Name = "columnGCCount";
            this.columnGCCount.SortDirection = ListSortDirection.Descending;
            // 
            // columnGCInducedCount
            // 
            this.columnGCInducedCount.Caption = "Induced Count";
            this.columnGCInducedCount.CellStyle.HorzAlignment = StringAlignment.Far;
            this.columnGCInducedCount.Name = "columnGCInducedCount";
            this.columnGCInducedCount.SortDirection = ListSortDirection.Descending;
            // 
            // columnGCPrefix
            // 
            this.columnGCPrefix.Active = false;
            this.columnGCPrefix.Caption = null;
            // A narrow column that is made active only in grouped mode, where it serves as the
            // tree's prefix column.
            this.columnGCPrefix.MaxAutoSizeWidth = 18;
            this.columnGCPrefix.Name = "columnGCPrefix";
            this.columnGCPrefix.Width = 16;
            // 
            // columnGCStack
            // 
            this.columnGCStack.Caption = "Stack";
            this.columnGCStack.Name = "columnGCStack";
            this.columnGCStack.Width = 400;
            // 
            // GcEventsPage
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainerGC);
            this.Name = "GcEventsControlPage";
            this.Size = new Size(500, 500);
            this.toolStripContainerGC.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainerGC.TopToolStripPanel.PerformLayout();
            this.toolStripContainerGC.ResumeLayout(false);
            this.toolStripContainerGC.PerformLayout();
            this.toolStripGC.ResumeLayout(false);
            this.toolStripGC.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.virtualTreeExGC)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
