/*
 * Shows CPU time events in a dockable virtual tree, either as a flat list or grouped by thread and
 * namespace through a CPUEventGroupingManager. The context hands in the filtered events through
 * UpdateTree, which stores them in filteredEvents. RefreshGrouping then drops events on filtered
 * threads and events that miss the filter text, regroups what is left and refreshes the rows. The
 * tree asks for its rows and cells through Tree_GetChildren and Tree_GetCellData. These read
 * filteredEvents in flat mode and the grouping manager's nodes in grouped mode, and they share the
 * comparer, unitMultiplicator and analyzedData. Selecting a row pushes its method to the source
 * view, and the context menu turns the selected rows into filter rules through the context's
 * CpuDataFilterControl.
 */
#region usings

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using Pelreza.Common;
using Pelreza.SpeedTrace.TraceAnalyzer;
using Pelreza.SpeedTrace.TraceProcessing;
using static Pelreza.SpeedTrace.TraceProcessing.Common.TraceProfilersInfo;
using Pelreza.SpeedTracePro.TraceAnalyzer.Properties;
using TAControlLibrary.TimeLineControls.CPU;
using WeifenLuo.WinFormsUI.Docking;

#endregion

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.CPUUsage
{

/// <summary>
/// Shows the in a timeline view generated for cpu events as a dock content window.
/// </summary>
public class CpuUsageDetailsView : DockContent, IAnalysisView
    {
        
        /// <summary>
        /// Holds the current debounce timer. It is null until the first keystroke in the filter
        /// box, and each new keystroke stops and disposes the previous instance before creating a
        /// new one.
        /// </summary>
        private System.Windows.Forms.Timer filterTimer;
        


        private CPUEventGroupingManager groupingManager = null;
        /// <summary>
        /// 0 until ProcessUnitChange receives a non-empty unit name.
        /// </summary>
        private double unitMultiplicator = 0;
        /// <summary>
        /// One comparer serves all three branches of Tree_GetChildren. Tree_SortColumnChanged sets
        /// its SortDirection, and each Tree_GetChildren call refreshes its SortColumn from the
        /// tree.
        /// </summary>
        private readonly CPUTimeEventComparer cpuTimeEventComparer = new CPUTimeEventComparer();
        /// <summary>
        /// Supplies the selected events, the thread filter, the clock speed, the filter rules and
        /// the profiler info. Child lists, cell values and filter creation all read from it.
        /// </summary>
        private readonly ICpuUsageContext context;
        /// <summary>
        /// Null until UpdateTree supplies a list; while null, no rows are produced.
        /// </summary>
        private List<CPUTimeEvent> filteredEvents;
        /// <summary>
        /// Read only to mark the start thread with the trigger-thread icon.
        /// </summary>
        private AnalyzedData analyzedData;

        /// <summary>
        /// Owns the context menu strip, which InitializeComponent creates with this container, and
        /// is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Infralution.Controls.VirtualTree.Column eventColumn;
        private Infralution.Controls.VirtualTree.Column intervalColumn;
        /// <summary>
        /// Icon column, filled only in grouped mode with thread, namespace or method images.
        /// </summary>
        private Infralution.Controls.VirtualTree.Column collapseColumn;
        private Infralution.Controls.VirtualTree.Column timeStampColumn;
        private Infralution.Controls.VirtualTree.Column sourceStartPositionColumn;
        private Infralution.Controls.VirtualTree.Column sourceEndPositionColumn;
        /// <summary>
        /// Main column that shows event or method names, and the only column whose auto-size policy
        /// ChangeColumnPolicy changes.
        /// </summary>
        private Infralution.Controls.VirtualTree.Column currentEventColumn;
        private Infralution.Controls.VirtualTree.Column nrOfTimeStampsColumn;
        private Infralution.Controls.VirtualTree.Column traceInfoColumn;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem cMenuFilter;
        private System.Windows.Forms.ToolStripMenuItem cMenuFilterCreateEclipseRule;
        private System.Windows.Forms.ToolStripMenuItem cMenuFilterCreateCpuRule;
        private System.Windows.Forms.ToolStripMenuItem cMenuFilterReset;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem cMenuCopyToClipboard;
        private System.Windows.Forms.ToolStripMenuItem cMenuNodeCopyToClipboard;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem cMenuGotoCte;
        /// <summary>
        /// The light gray row binding that Tree_GetBinding assigns to summary rows.
        /// </summary>
        private Infralution.Controls.VirtualTree.ObjectRowBinding cpuUsageHistoryRowBinding;
        private Infralution.Controls.VirtualTree.ObjectRowBinding cpuTimeVisibleRowBinding;
        private Infralution.Controls.VirtualTree.ObjectRowBinding cpuTimeCheckBoxBinding;
        private Infralution.Controls.VirtualTree.ObjectRowBinding cpuTimeHiddenRowBinding;
        private System.Windows.Forms.ToolStrip searchStatusbar;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        /// <summary>
        /// Starts checked in InitializeComponent, so a new view begins grouped by thread.
        /// </summary>
        private System.Windows.Forms.ToolStripButton cbGroupPerThread;
        private System.Windows.Forms.ToolStripButton cbGroupPerNamespace;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        /// <summary>
        /// Source of the wildcard text that both RefreshGrouping and Tree_GetChildren use to narrow
        /// the event list.
        /// </summary>
        private System.Windows.Forms.ToolStripTextBox filterTextBox;
        /// <summary>
        /// When checked, typed text only highlights matches and stops removing rows.
        /// </summary>
        private System.Windows.Forms.ToolStripButton applyFilterButton;

        #region Constructors & Initializer

        /// <summary>
        /// Many settings below repeat or override the values from InitializeComponent. The tree is
        /// placed in the content panel and given its data source only here.
        /// </summary>
        public CpuUsageDetailsView(ICpuUsageContext context)
        {
            // The field is readonly, so the constructor is the only place it can be set.
            this.context = context;

            // Creates the columns, bindings, menu and tool strips. Every control field used below
            // is null until this call returns.
            this.InitializeComponent();

            // Lets ContextMenuStrip_Opening show or hide the goto item based on the current
            // selection each time the menu opens.
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenuStrip_Opening);

            // Adds the event-name column by name to HighlightColumns. filterTextBox_TextChanged
            // supplies the HighlightText that goes with it.
            this.HistoryTree.HighlightColumns.Add(this.currentEventColumn.Name);

            // GetBinding, GetChildren and GetCellData make the tree virtual: the handlers below
            // produce rows and cells on demand.
            this.cpuUsageHistoryVirtualTree.GetBinding += new Infralution.Controls.VirtualTree.GetBindingHandler(this.Tree_GetBinding);
            this.cpuUsageHistoryVirtualTree.SelectionChanged += new System.EventHandler(this.Tree_SelectionChanged);
            // Double-click belongs to Tree_CellDoubleClick, which jumps to the source range, so it
            // must not also expand or collapse rows.
            this.cpuUsageHistoryVirtualTree.ExpandOnDoubleClick = false;
            this.cpuUsageHistoryVirtualTree.CellDoubleClick += new System.EventHandler(this.Tree_CellDoubleClick);
            this.cpuUsageHistoryVirtualTree.SortColumnChanged += new System.EventHandler(this.Tree_SortColumnChanged);
            this.cpuUsageHistoryVirtualTree.GetChildren += new Infralution.Controls.VirtualTree.GetChildrenHandler(this.Tree_GetChildren);
            this.cpuUsageHistoryVirtualTree.GetCellData += new Infralution.Controls.VirtualTree.GetCellDataHandler(this.Tree_GetCellData);

            this.cpuUsageHistoryVirtualTree.ContextMenuResetToDefaultsEnabled = false;
            this.cpuUsageHistoryVirtualTree.SelectionMode = Infralution.Controls.VirtualTree.SelectionMode.MainCellText;
            this.cpuUsageHistoryVirtualTree.ShowRootRow = false;
            this.cpuUsageHistoryVirtualTree.EnableIndentIndication = false;
            this.cpuUsageHistoryVirtualTree.EnableIndentIndication = false;
            // The event-name column carries the tree structure, so nodes indent under their
            // parents there.
            this.cpuUsageHistoryVirtualTree.MainColumn = this.currentEventColumn;
            this.cpuUsageHistoryVirtualTree.ContextMenuStrip = this.contextMenuStrip;
            this.cpuUsageHistoryVirtualTree.AllowAutoScrollMainColumn = false;
            this.cpuUsageHistoryVirtualTree.CellDataHandler = null;
            this.cpuUsageHistoryVirtualTree.ColumnCustomizeFormTitle = "Customize Columns";
            // Adds the nine columns in their initial order. GetEventCellData and GetNodeCellData
            // identify columns by reference, not by position, so reordering does not affect cell
            // values.
            this.cpuUsageHistoryVirtualTree.Columns.Add(this.timeStampColumn);
            this.cpuUsageHistoryVirtualTree.Columns.Add(this.eventColumn);
            this.cpuUsageHistoryVirtualTree.Columns.Add(this.currentEventColumn);
            this.cpuUsageHistoryVirtualTree.Columns.Add(this.collapseColumn);
            this.cpuUsageHistoryVirtualTree.Columns.Add(this.sourceStartPositionColumn);
            this.cpuUsageHistoryVirtualTree.Columns.Add(this.sourceEndPositionColumn);
            this.cpuUsageHistoryVirtualTree.Columns.Add(this.nrOfTimeStampsColumn);
            this.cpuUsageHistoryVirtualTree.Columns.Add(this.intervalColumn);
            this.cpuUsageHistoryVirtualTree.Columns.Add(this.traceInfoColumn);
            this.cpuUsageHistoryVirtualTree.ContextMenuResetToDefaultsEnabled = true;
            this.cpuUsageHistoryVirtualTree.DefaultRowStyle = null;
            this.cpuUsageHistoryVirtualTree.EnableIndentIndication = true;
            this.cpuUsageHistoryVirtualTree.ExpandOnDoubleClick = false;
            this.cpuUsageHistoryVirtualTree.HighlightText = null;
            this.cpuUsageHistoryVirtualTree.IsHighlightingActive = true;
            this.cpuUsageHistoryVirtualTree.KeepSelection = true;
            this.cpuUsageHistoryVirtualTree.Location = new System.Drawing.Point(0, 25);
            this.cpuUsageHistoryVirtualTree.MinLevel = 0;
            this.cpuUsageHistoryVirtualTree.Name = "cpuUsageHistoryVirtualTree";
            // Registers four row bindings. Tree_GetBinding picks one of them explicitly, and only
            // for summary nodes.
            this.cpuUsageHistoryVirtualTree.RowBindings.Add(this.cpuUsageHistoryRowBinding);
            this.cpuUsageHistoryVirtualTree.RowBindings.Add(this.cpuTimeVisibleRowBinding);
            this.cpuUsageHistoryVirtualTree.RowBindings.Add(this.cpuTimeCheckBoxBinding);
            this.cpuUsageHistoryVirtualTree.RowBindings.Add(this.cpuTimeHiddenRowBinding);
            this.cpuUsageHistoryVirtualTree.RowEvenStyleBackup = null;
            this.cpuUsageHistoryVirtualTree.RowOddStyleBackup = null;
            this.cpuUsageHistoryVirtualTree.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
            this.cpuUsageHistoryVirtualTree.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.cpuUsageHistoryVirtualTree.RowStyle.BackColor = System.Drawing.Color.White;
            this.cpuUsageHistoryVirtualTree.ShowIndentIndication = false;
            this.cpuUsageHistoryVirtualTree.ShowRootRow = false;
            this.cpuUsageHistoryVirtualTree.Size = new System.Drawing.Size(1027, 167);
            this.cpuUsageHistoryVirtualTree.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.Modern;
            this.cpuUsageHistoryVirtualTree.TabIndex = 1;
            this.cpuUsageHistoryVirtualTree.UseHierachicSelection = false;

            // -1 means descending. This matches the Descending direction of intervalColumn, which
            // becomes the sort column further down.
            this.cpuTimeEventComparer.SortDirection = -1;

            // Marks the icon column as a prefix column. GetNodeCellData fills it only with preview
            // images.
            this.collapseColumn.PrefixColumn = true;

            // Fill docking places the tree in the content panel below the filter and grouping
            // strip that sits in the top panel, and sizes it to that panel.
            this.cpuUsageHistoryVirtualTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.ContentPanel.Controls.Add(this.cpuUsageHistoryVirtualTree);
            this.cpuUsageHistoryVirtualTree.SortColumn = this.intervalColumn;
            // Starts with an empty ArrayList, so the DataSource property returns null until a
            // List<CPUTimeEvent> is assigned.
            this.cpuUsageHistoryVirtualTree.DataSource = new ArrayList();

            // Closing only hides the window, so the instance keeps its filter text, grouping and
            // layout.
            HideOnClose = true;
            // Attached in code rather than in InitializeComponent, like the tree handlers above.
            this.filterTextBox.TextChanged += new EventHandler(filterTextBox_TextChanged);


        }


        /// <summary>
        /// "Goto Selection" is shown only when a raw event row is selected, which matches what the
        /// double-click handler acts on.
        /// </summary>
        private void ContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // When grouped, the selected item is a CPUTimeEventNode, so this cast gives null and
            // the goto item is hidden.
            CPUTimeEvent cpuEvent = this.cpuUsageHistoryVirtualTree.SelectedItem as CPUTimeEvent;
            cMenuGotoCte.Visible = (cpuEvent != null);    
        }

        private HistoryVirtualTree cpuUsageHistoryVirtualTree;
        /// <summary>
        /// Alias for cpuUsageHistoryVirtualTree; both names refer to the same field, so assigning
        /// through this setter replaces the tree that every handler uses.
        /// </summary>
        private HistoryVirtualTree HistoryTree
        {
            get
            {
                return cpuUsageHistoryVirtualTree;
            }
            set
            {
                cpuUsageHistoryVirtualTree = value;
            }
        }

        #endregion
        
        #region Event Handling

        /// <summary>
        /// Created on first access. The initial grouping uses the context's selected events grouped
        /// by thread only, whatever the toolbar buttons show at that moment.
        /// </summary>
        public CPUEventGroupingManager GroupingThreadManager
        {
            get 
            {
                if (groupingThreadManager != null)
                {
                    return groupingThreadManager;
                }

                CPUEventGroupingManager cm = new CPUEventGroupingManager(this.HistoryTree);
                // The two flags are group-by-thread and group-by-namespace. RefreshGrouping and
                // UpdateGrouping later pass the live toggle states in this same order.
                cm.UpdateGrouping(this.context.SelectedCpuEvents, true, false);
                // Cached before returning, so later Tree_GetChildren calls reuse this root instead
                // of regrouping.
                groupingThreadManager = cm;

                return cm;
            }
            set
            {
                groupingThreadManager = value;
            }
        }
        /// <summary>
        /// Null until the getter first runs or the setter assigns it. Assigning null makes the next
        /// read rebuild the manager from context.SelectedCpuEvents.
        /// </summary>
        private CPUEventGroupingManager groupingThreadManager;




        /// <summary>
        /// Behind the "Create eclipse rule" menu item; filters are added with inverted set to
        /// false.
        /// </summary>
        internal void AddExcludeFilter(object sender, EventArgs e)
        {
            AddCpuDataFilters(false);
        }




        /// <summary>
        /// Behind the "Create inverted CPU rule" menu item; filters are added with inverted set to
        /// true.
        /// </summary>
        internal void AddIncludeFilter(object sender, EventArgs e)
        {
            AddCpuDataFilters(true);
        }


        /// <summary>
        /// Turns every selected row into a filter entry named after its event, with the given
        /// inverted flag. Once all entries are added, the whole filter list is applied through the
        /// main form.
        /// </summary>
        private void AddCpuDataFilters(bool inverted)
        {
            // BeginAdd and EndAdd bracket the batch, and the finally block makes sure EndAdd runs
            // even if adding a filter throws.
            this.context.CpuDataFilterControl.BeginAdd();
            try
            {
                // The selection holds raw events when ungrouped and nodes when grouped. A node
                // without an event adds no filter.
                foreach (object o in this.HistoryTree.SelectedItems)
                {   
                    CPUTimeEvent cte = o as CPUTimeEvent;  
                    CPUTimeEventNode ctm = o as CPUTimeEventNode; 

                    if (cte == null)
                    {
                        if (ctm != null)
                        {
                            cte = ctm.CTE;
                        }
                    }

                    if (cte != null)
                    {
                        // This loop does not check for duplicate names, so two selected rows with
                        // the same event name each call AddNewFilter.
                        this.context.CpuDataFilterControl.AddNewFilter(cte.Name, inverted);
                    }

                }
            }
            finally
            {
                this.context.CpuDataFilterControl.EndAdd();
            }

            // The filter list is pushed to the main form only after the batch is closed.
            FormMain.Instance.SetFilter(this.context.CpuDataFilterControl.ItemList, false, false, false, false, false, true);
        }




        /// <summary>
        /// Supplies the children of each expanded row. Ungrouped, the root gets the flat filtered
        /// event list. Grouped, the root gets the grouping manager's top nodes. Below the root,
        /// each node gets its own children minus those on filtered threads.
        /// </summary>
        private void Tree_GetChildren(object sender, Infralution.Controls.VirtualTree.GetChildrenEventArgs e)
        {
            // Leading underscores are stripped from the column name before it reaches the
            // comparer, so the comparer always receives the bare name.
            this.cpuTimeEventComparer.SortColumn = this.cpuUsageHistoryVirtualTree.SortColumn.Name.TrimStart('_');

            // Ungrouped mode is a flat list. Only the root level gets children, and only events
            // with a rule above 0 that pass the thread and text filters are listed.
            if ((this.cbGroupPerThread.Checked == false) && (this.cbGroupPerNamespace.Checked == false))
            {
                // Raw events have no children, so any row below the root stops here with
                // e.Children left unset.
                if (e.Row.Level != 0)
                {
                    return;
                }

                // Before the first UpdateTree call there is nothing to list, so the root stays
                // empty.
                if (filteredEvents == null)
                    return;

                ArrayList introOutroLessChildren = new ArrayList();
                // Uses the same wildcard and apply-button rule as RefreshGrouping, so flat and
                // grouped modes narrow by text in the same way.
                string text = "*" + filterTextBox.Text.ToLower() + "*";
                bool filter = !String.IsNullOrEmpty(text.Trim('*')) && !applyFilterButton.Checked;

                foreach (CPUTimeEvent cpuEvent in filteredEvents)
                {
                    // The thread test runs first, then the text test, then the rule test; an event
                    // must pass all three to be listed.
                    if (this.context.IsThreadFiltered(cpuEvent.threadID))
                        continue;
                    if (filter && !Utility.IsMatch(text, cpuEvent.Name.ToLower()))
                        continue;
                    // Events whose Rule is 0 or negative never appear in the flat list, while the
                    // grouped path in RefreshGrouping applies no rule test at all.
                    if (HasRule(cpuEvent))
                    {
                        introOutroLessChildren.Add(cpuEvent);
                    }
                }

                // Sorted on every call, because the list is rebuilt each time and the sort column
                // may have changed since the last call.
                introOutroLessChildren.Sort(this.cpuTimeEventComparer);
                e.Children = introOutroLessChildren;

                return;
            }

            if (e.Row.Level == 0)
            {
                // Grouped mode also stays empty before the first UpdateTree, even though the
                // manager may already hold groups built from context.SelectedCpuEvents.
                if (filteredEvents == null)
                    return;

                // The manager's child list is sorted in place, so its stored order follows the
                // current sort column.
                List<CPUTimeEventNode> children = ((CPUTimeEventNode)GroupingThreadManager.AllVisibleRoot).Children;
                children.Sort(this.cpuTimeEventComparer);
                // The manager's own list is handed to the tree, unlike the new lists built in the
                // other two branches.
                e.Children = children;

                return;
            }

            // Below the root in grouped mode, every row item is expected to be a CPUTimeEventNode.
            // Children on threads the context filters out are left out.
            CPUTimeEventNode row = e.Row.Item as CPUTimeEventNode;
            // A separate list is built so that dropping filtered threads does not change
            // row.Children itself.
            ArrayList hiddeThreadLessChildren = new ArrayList();
            // row.Children is read without a null check, so each grouped node below the root must
            // carry a list.
            foreach (CPUTimeEventNode child in row.Children)
            {
                // child.CTE is read directly, so each child needs an event. A child on a filtered
                // thread is dropped together with its whole subtree.
                if (!this.context.IsThreadFiltered(child.CTE.threadID))
                {
                    hiddeThreadLessChildren.Add(child);
                }
            }
            if (hiddeThreadLessChildren != null)
            {
                hiddeThreadLessChildren.Sort(this.cpuTimeEventComparer);
            }
            e.Children = hiddeThreadLessChildren;
      
        }


        /// <summary>
        /// A rule of 0 or below means the event has no rule. ApplyRuleStyle leaves rule 1 uncolored
        /// as well, so only rule 2 and higher get colors.
        /// </summary>
        private bool HasRule(CPUTimeEvent cpuEvent)
        {
            return (cpuEvent.Rule > 0);
        }


        /// <summary>
        /// Routes by grouping state: raw events in flat mode, nodes in grouped mode.
        /// CopyToClipboard reuses this same handler to produce the copied text, so copied rows
        /// match the display.
        /// </summary>
        private void Tree_GetCellData(object sender, Infralution.Controls.VirtualTree.GetCellDataEventArgs e)
        {
            if (!IsGrouped())
            {
                this.GetEventCellData(sender, e);
                return;
            }

            this.GetNodeCellData(sender, e);
        }

        /// <summary>
        /// Fills one cell of a flat-mode row. The column is matched by reference, and rule colors
        /// are applied after the value for every column.
        /// </summary>
        private void GetEventCellData(object sender, Infralution.Controls.VirtualTree.GetCellDataEventArgs e)
        {
            try
            {

                CPUTimeEvent cpuEvent = e.Row.Item as CPUTimeEvent;
                // A row item that is not a raw event produces an empty, unstyled cell.
                if (cpuEvent == null)
                    return;
 
                if (e.Column == this.timeStampColumn)
                {
                    long timeStamp = cpuEvent.timeStamp;
                    // The time stamp is turned into text by TraceData.GetTimeString with the
                    // context's clock speed.
                    e.CellData.Value = TraceData.GetTimeString(timeStamp, this.context.ClockSpeed);
                }
                else if (e.Column == this.sourceStartPositionColumn)
                {
                    long startPosition = cpuEvent.startPosition;
                    // Positions are shown as plain numbers in the current culture's number format.
                    e.CellData.Value = startPosition.ToString(CultureInfo.CurrentCulture);
                }
                else if (e.Column == this.sourceEndPositionColumn)
                {
                    long endPosition = cpuEvent.endPosition;
                    // The value is assigned twice; the cell keeps the string from the next line.
                    e.CellData.Value = endPosition;
                    e.CellData.Value = endPosition.ToString(CultureInfo.CurrentCulture);
                }
                else if (e.Column == this.eventColumn)
                {
                    // A non-zero thread ID is stored as a number, not as a string.
                    e.CellData.Value = cpuEvent.threadID;
                    // Thread ID 0 is shown as "N/A" instead of a number.
                    if (cpuEvent.threadID == 0)
                    {
                        e.CellData.Value = "N/A";
                    }
                }
                else if (e.Column == this.currentEventColumn)
                {
                    e.CellData.Value = cpuEvent.Name;
                    // Whether and how the name is styled depends on the event and the selected
                    // profiler info, and FormMain decides it.
                    FormMain.SetEventNameStyle(e, cpuEvent, this.context.SelectedTraceProfilerInfo);
                }
                else if (e.Column == this.traceInfoColumn)
                {
                    // Trace info is looked up by thread ID alone.
                    string traceInfo = FormMain.GetTraceInfo(cpuEvent.threadID);
                    e.CellData.Value = traceInfo;
                    FormMain.SetTraceInfoStyle(e);
                }
                else if (e.Column == this.intervalColumn)
                {
                    // Cycles are converted with the clock speed. A multiplier of 0 means no unit
                    // has been chosen through ProcessUnitChange.
                    string avgDriff = FormMain.GetTimeSpanValueByTicks(
                        (long)cpuEvent.cycles,
                        context.ClockSpeed,
                        unitMultiplicator);
                    e.CellData.Value = avgDriff;
                }
                else if (e.Column == this.nrOfTimeStampsColumn)
                {
                    // The count is shown as text in the current culture's number format.
                    e.CellData.Value = cpuEvent.numberOfCPUEvents.ToString(CultureInfo.CurrentCulture);
                }
                
                // Runs for every column, including those that got no value above, so a row with a
                // rule is colored across its whole width.
                ApplyRuleStyle(e, cpuEvent);

            }
            catch (Exception ex)
            {
                // Errors go to FormMain's handler instead of propagating out of the GetCellData
                // event.
                FormMain.HandleException(ex);
            }
        }



        /// <summary>
        /// Fills one cell of a grouped-mode row from the event in node.CTE. Summary rows then get
        /// bold, gray styling, and any rule color is applied last.
        /// </summary>
        private void GetNodeCellData(object sender, Infralution.Controls.VirtualTree.GetCellDataEventArgs e)
        {
            try
            {
                CPUTimeEventNode node = e.Row.Item as CPUTimeEventNode;
                if (node == null)
                    return;

                // This method only runs while grouping is on, so isAllVisible is true here. The
                // time-stamp cell stays empty, which matches RefreshGrouping deactivating that
                // column in grouped mode.
                bool isAllVisible = this.IsGrouped();

                // Non-null only for summary rows; it is used to leave their thread cell blank.
                CPUTimeSummaryNode summaryNode = node as CPUTimeSummaryNode;


                CPUTimeEvent cpuEvent = node.CTE;
                // A node without an event gets no value and no styling at all.
                if (cpuEvent == null)
                    return;

                // Summary nodes leave the thread cell empty.
                if (e.Column == this.eventColumn && summaryNode == null)
                {
                    e.CellData.Value = cpuEvent.threadID;
                    if (cpuEvent.threadID == 0)
                    {
                        e.CellData.Value = "N/A";
                    }
                }
                else if (e.Column == this.traceInfoColumn)
                {
                    string traceInfo = FormMain.GetTraceInfo(cpuEvent.threadID);
                    e.CellData.Value = traceInfo;
                    FormMain.SetTraceInfoStyle(e);
                }
                else if (e.Column == this.timeStampColumn && !isAllVisible)
                {
                    long timeStamp = cpuEvent.timeStamp;
                    e.CellData.Value = TraceData.GetTimeString(timeStamp, this.context.ClockSpeed);
                }
                else if (e.Column == this.currentEventColumn)
                {
                    // Leaf nodes show the event name with event styling. Nodes with children show
                    // the method name from the global method table, or nothing when there is no
                    // table.
                    if (node.Children == null || node.Children.Count == 0)
                    {
                        e.CellData.Value = cpuEvent.Name;

                        FormMain.SetEventNameStyle(e, cpuEvent, this.context.SelectedTraceProfilerInfo);
                    }
                    else
                    {
                        e.CellData.Value = InfoMain.MethodTable?.GetName(cpuEvent.methodID);
                    }
                }
                else if (e.Column == this.intervalColumn)
                {
                    // Uses the same cycle-to-time conversion and unit multiplier as the flat view.
                    string timeSpan = FormMain.GetTimeSpanValueByTicks(
                        (long)cpuEvent.cycles,
                        this.context.ClockSpeed,
                        this.unitMultiplicator);
                    e.CellData.Value = timeSpan;
                }
                else if (e.Column == this.sourceStartPositionColumn)
                {
                    long startPosition = cpuEvent.startPosition;
                    e.CellData.Value = startPosition.ToString(CultureInfo.CurrentCulture);
                }
                else if (e.Column == this.sourceEndPositionColumn)
                {
                    long endPosition = cpuEvent.endPosition;
                    e.CellData.Value = endPosition;
                    e.CellData.Value = endPosition.ToString(CultureInfo.CurrentCulture);
                }
                else if (e.Column == this.nrOfTimeStampsColumn)
                {
                    e.CellData.Value = cpuEvent.numberOfCPUEvents.ToString(CultureInfo.CurrentCulture);
                }
                else if (e.Column == this.collapseColumn)
                {
                    // Exact type comparison is used, so a subclass of these summary types falls
                    // through to the FunctionInfo branch.
                    Type type = node.GetType();
                    if (type == typeof(RootCPUTimeSummaryNode))
                    {
                        // ShowPreview is set to false here, but the shared lines after this chain
                        // set it back to true; with a null value there is no image to draw.
                        e.CellData.Value = null;
                        e.CellData.ShowPreview = false;
                    }
                    else if (type == typeof(ThreadCPUTimeSummaryNode))
                    {
                        // The trigger-thread icon is shown only for the thread matching
                        // StartThread of the analyzed data. With no analyzed data, every thread
                        // gets the plain icon.
                        if (this.analyzedData == null ||
                            cpuEvent.threadID != this.analyzedData.StartThread)
                        {
                            e.CellData.Value = (Resources.Thread);
                        }
                        else
                        {
                            e.CellData.Value = (Resources.TriggerThread);
                        }
                    }
                    else if (type == typeof(NamespaceCPUTimeSummaryNode))
                    {
                        // Namespace summaries all share one icon.
                        e.CellData.Value = Resources.Namespace2;
                    }
                    else if (node.FunctionInfo != null)
                    {
                        // Any method that is not public gets the protected-method icon. A node of
                        // another type without FunctionInfo gets no icon value.
                        if (node.FunctionInfo.IsPublic)
                            e.CellData.Value = (Resources.Method);
                        else
                            e.CellData.Value = (Resources.ProtectedMethod);
                    }

                    // The icon column shows only the preview image, never text.
                    e.CellData.ShowText = false;
                    e.CellData.ShowPreview = true;
                    e.CellData.DrawPreviewBorder = false;
                }

                
                // Summary styling runs first so that ApplyRuleStyle can still override its fore
                // and back colors for rows that have a rule.
                SetSummaryNodeStyle(e);

                ApplyRuleStyle(e, cpuEvent);
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        /// <summary>
        /// True when either grouping button is checked; both checked at once also counts as
        /// grouped.
        /// </summary>
        private bool IsGrouped()
        {
            return this.cbGroupPerThread.Checked || this.cbGroupPerNamespace.Checked;
        }

        /// <summary>
        /// Applies bold font and gray shading to summary rows only; other rows pass through
        /// unchanged.
        /// </summary>
        private void SetSummaryNodeStyle(Infralution.Controls.VirtualTree.GetCellDataEventArgs e)
        {
            if (e.Row.Item is CPUTimeSummaryNode)
            {
                CPUTimeSummaryNode item = e.Row.Item as CPUTimeSummaryNode;
                // Only the font and the colors set below go into the delta, and new Style objects
                // are built from the existing even and odd styles plus this delta.
                StyleDelta styleDelta = new StyleDelta();

                // BoldFont follows the main form's zoom, so summary text scales together with the
                // rest of the tree.
                styleDelta.Font = this.BoldFont;

                // Cells in the sort column of a summary row keep their normal background; all
                // other cells turn light gray. A summary with no children also gets dark gray
                // text.
                if ((e.Column != e.Row.Tree.SortColumn))
                {
                    if (item.Children.Count == 0)
                    {
                        styleDelta.ForeColor = System.Drawing.Color.DarkGray;
                    }
                    styleDelta.BackColor = System.Drawing.Color.LightGray;
                }

                // Both the even and the odd style get the delta, so alternating row colors do not
                // drop the summary styling.
                e.CellData.EvenStyle = new Style(e.CellData.EvenStyle, styleDelta);
                e.CellData.OddStyle = new Style(e.CellData.OddStyle, styleDelta);

            }
        }

        /// <summary>
        /// Buffers the boldeted font.
        /// </summary>
        private Font boldFont = null;
        /// <summary>
        /// The zoom the cached bold font was built for. SetZoomFactor also writes this field.
        /// </summary>
        private double fontZoom = 1;
        /// <summary>
        /// The bold font is cached per zoom and rebuilt when PercentageZoom changes. It is 9 pt
        /// scaled by the zoom; for example, zoom 1.5 gives 13.5 pt.
        /// </summary>
        private Font BoldFont
        {
            get
            {
                float zoom = (float)FormMain.Instance.PercentageZoom;

                if (boldFont != null)
                {
                    if (this.fontZoom == zoom)
                    {
                        return boldFont;
                    }
                }
                boldFont = new System.Drawing.Font("Microsoft Sans Serif", 9 * zoom, System.Drawing.FontStyle.Bold);
                this.fontZoom = zoom;
                return boldFont;
            }
        }

             
   
        #endregion

        #region Externals

        /// <summary>
        /// Gets or sets the CPU events shown in this detail view.
        /// </summary>
        public List<CPUTimeEvent> DataSource
        {
            get
            {
                return cpuUsageHistoryVirtualTree.DataSource as List<CPUTimeEvent>;
            }
            // The value must not be null, because Count is read directly. An empty list disables
            // the tree.
            set
            {
                // Tree_GetChildren lists filteredEvents, not this source, so rows only appear once
                // UpdateTree has also supplied a list.
                cpuUsageHistoryVirtualTree.DataSource = value;
                if (value.Count > 0)
                {
                    this.cpuUsageHistoryVirtualTree.Enabled = true;
                }
                else
                {
                    this.cpuUsageHistoryVirtualTree.Enabled = false;
                }
                
                // Rows are updated before grouping is rebuilt from the current toggles.
                this.groupingManager = new CPUEventGroupingManager(cpuUsageHistoryVirtualTree);

                cpuUsageHistoryVirtualTree.UpdateRows();
                this.RefreshGrouping();
            }
        }

        /// <summary>
        /// Colors a cell from the active filter entry that its event's rule points to. Both
        /// cell-data paths call it last, so it overrides any earlier styling.
        /// </summary>
        private void ApplyRuleStyle(Infralution.Controls.VirtualTree.GetCellDataEventArgs e, CPUTimeEvent cpuEvent)
        {
            // Filter rules are numbered from 2. Rule values below 2 get no color, and rule 2 maps
            // to active filter item 0. For example, rule 5 reads item 3.
            int ruleIndex = cpuEvent.Rule - 2;

            if (ruleIndex < 0)
            {
                return;
            }
                   
            // A missing entry, checked just below, leaves the cell uncolored.
            ProfileFilterEntry p = context.Filter.GetActiveItem(ruleIndex);
                    
            if (p != null)
            {
                // Both colors are parsed by ColorTranslator.FromHtml, for example "#FF0000" or a
                // named color. A string it cannot parse throws, and the caller's catch reports the
                // error.
                Color fc = System.Drawing.ColorTranslator.FromHtml(p.ColorDisplay);
                Color bc = System.Drawing.ColorTranslator.FromHtml(p.BackgroundColorDisplay);

                // New styles are built from the current ones before the colors are set, so the
                // color changes land on objects created for this cell only.
                e.CellData.OddStyle = new Style(e.CellData.OddStyle);
                e.CellData.EvenStyle = new Style(e.CellData.EvenStyle);

                e.CellData.OddStyle.ForeColor = fc;
                e.CellData.EvenStyle.ForeColor = fc;
                        
                // The background is only applied when the rule color is fully opaque (alpha 255).
                // A translucent or transparent rule color keeps the row's existing background
                // while still setting the text color.
                if (bc.A == 255)
                {
                    e.CellData.OddStyle.BackColor = bc;
                    e.CellData.EvenStyle.BackColor = bc;
                }

            }
        }

        /// <summary>
        /// Summary nodes get the gray summary row binding; all other rows keep the binding the tree
        /// picks.
        /// </summary>
        private void Tree_GetBinding(object sender, Infralution.Controls.VirtualTree.GetBindingEventArgs e)
        {
            // The row can be null, so it is checked before reading its item.
            if (e.Row != null)
            {
                if (e.Row.Item is CPUTimeSummaryNode)
                {
                    e.RowBinding = this.cpuUsageHistoryRowBinding;
                    return;
                }
            }
        }

        /// <summary>
        /// All exceptions from updating the source view are swallowed, so selecting a row never
        /// raises an error here.
        /// </summary>
        private void Tree_SelectionChanged(object sender, System.EventArgs e)
        {
            try
            {
                this.ShowSelectedMethod();
            }
            catch
            {
            }           
        }

        private void ShowSelectedMethod()
        {
            // The source view is only updated for exactly one selected row.
            if (this.cpuUsageHistoryVirtualTree.SelectedItem == null)
            {
                return;
            }
            if (this.cpuUsageHistoryVirtualTree.SelectedItems.Count != 1)
            {
                return;
            }
            // The state argument is passed as null; BeginShowSelectedMethod does not read it.
            this.BeginShowSelectedMethod(null);
        }

        /// <summary>
        /// The object parameter is not read; the method only queues ShowSelectedMethodSource.
        /// </summary>
        private void BeginShowSelectedMethod(object state)
        {
            // BeginInvoke posts the source lookup to the UI message queue, so it runs after the
            // selection change has finished.
            BeginInvoke(new System.EventHandler(this.ShowSelectedMethodSource));
        }

        /// <summary>
        /// Reads the selection again when the queued call runs, so it shows whatever is selected at
        /// that point, not at the time of the click.
        /// </summary>
        private void ShowSelectedMethodSource(object sender, EventArgs e)
        {
            try
            {
                CPUTimeEvent cte;
                // Node rows and raw event rows both resolve to an event; a node without an event
                // leaves the source view unchanged.
                CPUTimeEventNode cTEN = this.cpuUsageHistoryVirtualTree.SelectedItem as CPUTimeEventNode;
                if (cTEN != null)
                {
                    cte = cTEN.CTE;
                }
                else
                {
                    cte = this.cpuUsageHistoryVirtualTree.SelectedItem as CPUTimeEvent;
                }
                if (cte != null)
                {
                    // The method info comes from the selected profiler's method table by methodID,
                    // while the name cell of a node uses InfoMain.MethodTable.
                    FormMainInstance.FormMain.SourceView.Method = context.SelectedTraceProfilerInfo.MethodTable.GetInfo(cte.methodID);
                }
               
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        #endregion

        #region Grouping

        /// <summary>
        /// Regroups for the new toggle state and then refreshes the rows; GroupPerNamespaceChanged
        /// does the same for the namespace button.
        /// </summary>
        private void GroupPerThreadChanged(object sender, System.EventArgs e)
        {
            RefreshGrouping();
            this.cpuUsageHistoryVirtualTree.UpdateRows();
        }

        private void GroupPerNamespaceChanged(object sender, System.EventArgs e)
        {
            RefreshGrouping();
            this.cpuUsageHistoryVirtualTree.UpdateRows();
        }


        /// <summary>
        /// Has the EventHandler shape, so UpdateTree can pass RefreshGrouping to Control.Invoke.
        /// </summary>
        private void UpdateGroupingHandler(object sender, EventArgs e)
        {
            RefreshGrouping();
        }

        /// <summary>
        /// Rebuilds the visible event set from filteredEvents, the context's thread filter and the
        /// filter text. It hands that set to the grouping manager with the current toggles and
        /// refreshes the rows. The grouping step runs in flat mode too, with both flags false.
        /// </summary>
        private void RefreshGrouping()
        {
            // The time-stamp column is deactivated while grouping. If that leaves the sort column
            // inactive, sorting falls back to the interval column.
            if ((this.cbGroupPerThread.Checked) || (this.cbGroupPerNamespace.Checked))
            {
                this.timeStampColumn.Active = false;
            }
            else
            {
                this.timeStampColumn.Active = true;
            }

            if (this.cpuUsageHistoryVirtualTree.SortColumn.Active == false)
            {
                this.cpuUsageHistoryVirtualTree.SortColumn = this.intervalColumn;
            }

            // With no data yet, only the rows are refreshed and the grouping manager is left
            // untouched.
            if (filteredEvents == null)
            {
                this.cpuUsageHistoryVirtualTree.UpdateRows();
                return;
            }

            // The search text is lowercased and wrapped in '*' for a contains-style wildcard
            // match; "Foo" becomes "*foo*". Event names are lowercased too, so matching ignores
            // case.
            string text = "*" + filterTextBox.Text.ToLower() + "*";

            // Text made only of '*' counts as empty. While applyFilterButton is checked, the text
            // never shrinks the list; it is only highlighted through HighlightText.
            bool filter = !String.IsNullOrEmpty(text.Trim('*')) && !applyFilterButton.Checked;

            if (!filter)
            {
                text = String.Empty;
            }

            if (filteredEvents != null)
            {
                // A new list is built each time, so filtering never changes filteredEvents itself.
                List<CPUTimeEvent> cont = new List<CPUTimeEvent>();
                foreach (CPUTimeEvent m in filteredEvents)
                {
                    // Events on threads the context has filtered out are dropped before grouping,
                    // so neither grouped nor summary rows include them.
                    if (this.context.IsThreadFiltered(m.threadID))
                        continue;

                    if (filter)
                    {
                        if (!Utility.IsMatch(text, m.Name.ToLower()))
                        {
                            continue;
                        }
                    }

                    cont.Add(m);
                }
              
                // On first use, GroupingThreadManager builds the manager from
                // context.SelectedCpuEvents; this call then regroups it at once with cont.
                GroupingThreadManager.UpdateGrouping(cont, this.cbGroupPerThread.Checked, this.cbGroupPerNamespace.Checked);
                
            }
            this.cpuUsageHistoryVirtualTree.UpdateRows();
        }


        /// <summary>
        /// Copies the tree's new sort column and direction into the comparer, then asks the context
        /// to rebuild the view. Tree_GetChildren reads the comparer again when the rows are
        /// rebuilt.
        /// </summary>
        private void Tree_SortColumnChanged(object sender, System.EventArgs e)
        {
            try
            {
                Infralution.Controls.VirtualTree.Column sortColumn = this.cpuUsageHistoryVirtualTree.SortColumn;
                
                // Descending maps to -1 and anything else to 1, the convention the comparer uses.
                this.cpuTimeEventComparer.SortDirection = (this.cpuUsageHistoryVirtualTree.SortColumn.SortDirection == ListSortDirection.Descending) ? -1 : 1;
                // For example, a column named "_IntervalColumn" sorted ascending gives SortColumn
                // "IntervalColumn" and direction 1.
                this.cpuTimeEventComparer.SortColumn = sortColumn.Name.TrimStart('_');

                this.context.UpdateTree();
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        /// <summary>
        /// The list is stored before any checks, so a later refresh uses it even when this call
        /// returns early. Invoke marshals the regrouping synchronously onto the UI thread. Any
        /// exception is swallowed.
        /// </summary>
        public void UpdateTree(List<CPUTimeEvent> filteredList)
        {
            try
            {
                filteredEvents = filteredList;

                // WaitForCreated may pump messages, so other UI events can run before this call
                // continues.
                if (!this.WaitForCreated())
                {
                    return;
                }

                if (this.InvokeRequired)
                {
                    this.Invoke(new System.EventHandler(this.UpdateGroupingHandler));
                    return;
                }

                this.RefreshGrouping();
            }
            catch
            {
            }
        }


        /// <summary>
        /// A hidden window counts as ready at once. A visible one is given up to 10 tries of 50 ms
        /// (about 500 ms), pumping messages each time, to finish creating its handle.
        /// </summary>
        private bool WaitForCreated()
        {
            if (this.Visible == false)
            {
                return true;
            }

            for (int attempt = 0; attempt < 10; attempt++)
            {
                if (this.Created)
                {
                    return true;
                }

                // DoEvents processes pending window messages so that handle creation can finish
                // while this method waits.
                Application.DoEvents();
                Thread.Sleep(50);
            }

            // Reports whether the handle exists after the last wait.
            if (!this.Created)
            {
                return false;
            }

            return true;
        }

        #endregion

        #region GotoCTE

        /// <summary>
        /// Acts only on raw event rows. Double-clicking a grouped node does not navigate to the
        /// source.
        /// </summary>
        private void Tree_CellDoubleClick(object sender, System.EventArgs e)
        {
            try
            {
                CPUTimeEvent cpuEvent = this.cpuUsageHistoryVirtualTree.SelectedItem as CPUTimeEvent;
                if (cpuEvent == null)
                    return;
                
                // Opens the event's source range, from startPosition to endPosition, in the file
                // named by MainClass.FileName.
                FormMain.ShowSourceRange(
                    cpuEvent.startPosition,
                    cpuEvent.endPosition,
                    null,
                    Pelreza.SpeedTrace.TraceAnalyzer.MainClass.FileName);

            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        #endregion

        #region IAnalysisView methods

        /// <summary>
        /// The shared TraceOutput2TracePath map is only cleared when all is set and the tree has a
        /// data source.
        /// </summary>
        public void CleanUp(bool all)
        {
            // analyzedData is cleared on every call, so thread icons fall back to the plain icon
            // until SetOutputData runs again.
            analyzedData = null;

            if (cpuUsageHistoryVirtualTree.DataSource != null)
            {
                if (all)
                {
                    MainClass.TraceOutput2TracePath.Clear();
                }

                // The rows are rebuilt so the thread icons reflect the cleared analyzedData.
                cpuUsageHistoryVirtualTree.UpdateRows();
            }

        }

        

        /// <summary>
        /// Stores the analysis result that the thread icon cell reads; rows pick it up on their
        /// next refresh.
        /// </summary>
        public void SetOutputData(AnalyzedData data, bool doEverything)
        {
            analyzedData = data;
        }

        

        public void LoadUiUpdate(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// An empty unit name resets the multiplier to 0 and removes the caption suffix. Unit
        /// "cycle" turns caption "Time" into "Time [cycles]".
        /// </summary>
        public void ProcessUnitChange(double multiplicator, string unitName)
        {
            // Stays null for an empty unit name. Appending null to a string adds nothing, so the
            // caption then has no suffix.
            string unitSuffix = null;
            if (!string.IsNullOrEmpty(unitName))
            {
                unitSuffix = " [" + unitName + "s]";
                unitMultiplicator = multiplicator;
            }
            else
            {
                unitMultiplicator = 0;
            }

            // Refreshes cell values for the existing rows, so the time cells are reformatted with
            // the new multiplier without regrouping.
            cpuUsageHistoryVirtualTree.UpdateRowData();
            // StripUnit removes the previous suffix first, so repeated unit changes do not stack
            // suffixes.
            intervalColumn.Caption = StripUnit(intervalColumn.Caption) + unitSuffix;
        }

        /// <summary>
        /// Cuts at the first " [" that is not at position 0; "Time [cycles]" becomes "Time". A
        /// caption starting with " [" is only trimmed.
        /// </summary>
        private string StripUnit(string caption)
        {
            // Without " [" in the caption, IndexOf returns -1 and the caption is only trimmed.
            int index = caption.IndexOf(" [");
            if (index > 0)
            {
                caption = caption.Substring(0, index);
            }
            return caption.TrimEnd();
        }

        /// <summary>
        /// DTD processing is prohibited while reading the layout file. On failure, loading is
        /// retried once from the default config directory, but false is returned even if that retry
        /// succeeds.
        /// </summary>
        public bool LoadUiSettings(string appDir)
        {
            try
            {
                var historicXmlFile = Path.Combine(appDir, "CpuUsageView.xml");

                // With no saved layout, false is returned and the layout built in the constructor
                // stays.
                if (!File.Exists(historicXmlFile))
                    return false;

                XmlTextReader reader = new XmlTextReader(historicXmlFile);
                reader.DtdProcessing = DtdProcessing.Prohibit;
                // Reads the layout that SaveUiSettings writes to the same file name.
                cpuUsageHistoryVirtualTree.ReadXml(reader);
                reader.Close();

                return true;
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
                // Comparing with DefaultConfigDir stops the retry from recursing more than once.
                if (appDir != FormMain.DefaultConfigDir)
                {
                    this.LoadUiSettings(FormMain.DefaultConfigDir);
                }
                return false;
            }
        }

        /// <summary>
        /// Writes the tree layout to CpuUsageView.xml in appDir, the file LoadUiSettings reads.
        /// Errors are reported through FormMain and not thrown.
        /// </summary>
        public void SaveUiSettings(string appDir)
        {
            try
            {
                // The tree is reset to scale 1 before writing, so the stored layout is taken at
                // unit scale rather than at the zoom applied through SetZoomFactor. The file is
                // written in the system's default ANSI encoding.
                cpuUsageHistoryVirtualTree.ScaleTree(1f);
                XmlTextWriter writer = new XmlTextWriter(Path.Combine(appDir, "CpuUsageView.xml"), Encoding.Default);
                cpuUsageHistoryVirtualTree.WriteXml(writer, "HistoryView");
                writer.Close();
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        /// <summary>
        /// Only the event-name column follows the given policy; all other columns keep their own
        /// sizing.
        /// </summary>
        public void ChangeColumnPolicy(Infralution.Controls.VirtualTree.ColumnAutoSizePolicy policy)
        {
            currentEventColumn.AutoSizePolicy = policy;
        }

        /// <summary>
        /// Scales the tree by the factor, for example 1.25 for a quarter larger, and stores the
        /// factor in fontZoom.
        /// </summary>
        internal void SetZoomFactor(double zoomFactor)
        {
            cpuUsageHistoryVirtualTree.ScaleTree((float)zoomFactor);
            fontZoom = zoomFactor;
        }

        #endregion


        #region Loadstream deklaration

        /// <summary>
        /// Passed to TraceView.CopyRowsAsText, so subscribers here receive the progress of a copy.
        /// </summary>
        public event ProgressDelegate LoadProgress;

        /// <summary>
        /// Handed to CopyRowsAsText together with LoadProgress.
        /// </summary>
        public event WasCanceledDelegate WasCanceled;

        /// <summary>
        /// Regroups with whatever the thread and namespace buttons currently show.
        /// </summary>
        public void UpdateGrouping(List<CPUTimeEvent> selectedCpuEvents)
        {
            // Unlike RefreshGrouping, this applies no thread or text filter and does not refresh
            // the rows.
            GroupingThreadManager.UpdateGrouping(selectedCpuEvents, this.cbGroupPerThread.Checked, this.cbGroupPerNamespace.Checked);
        }
        #endregion


        #region Context menu

        private void cMenuCopyToClipboard_Click(object sender, System.EventArgs e)
        {
            this.CopyToClipboard(sender, e);
        }

        private void cMenuNodeCopyToClipboard_Click(object sender, System.EventArgs e)
        {
            this.CopyFunctionName(sender, e);
        }

        /// <summary>
        /// Goto from the menu reuses the double-click logic, which acts only on a selected raw
        /// event.
        /// </summary>
        private void cMenuGotoCte_Click(object sender, System.EventArgs e)
        {
            this.Tree_CellDoubleClick(sender, e);
        }

        /// <summary>
        /// Row items are nodes when grouped and raw events otherwise, so the generic type follows
        /// the grouping state. An empty column list is passed on to CopyRowsAsText.
        /// </summary>
        private void CopyToClipboard(object sender, System.EventArgs e)
        {
            // Typed as the base VirtualTree, which is what CopyRowsAsText takes.
            Infralution.Controls.VirtualTree.VirtualTree tree = this.cpuUsageHistoryVirtualTree;

            List<Infralution.Controls.VirtualTree.Column> col = new List<Column>();

            if (IsGrouped())
            {
                // Tree_GetCellData is handed over so the copied text is built by the same code
                // that fills the visible cells.
                TraceView.CopyRowsAsText<CPUTimeEventNode>(tree, col, LoadProgress, WasCanceled, this.Tree_GetCellData);
                return;
            }

            TraceView.CopyRowsAsText<CPUTimeEvent>(tree, col, LoadProgress, WasCanceled, this.Tree_GetCellData);
        }

        /// <summary>
        /// Only grouped rows (nodes) can be copied by name; with a raw event selected, nothing is
        /// copied.
        /// </summary>
        private void CopyFunctionName(object sender, System.EventArgs e)
        {
            CPUTimeEventNode node = this.cpuUsageHistoryVirtualTree.SelectedItem as CPUTimeEventNode;
            if (node == null)
            {
                return;
            }

            // The name is copied as it is. Clipboard.SetText throws on a null or empty string, and
            // this method has no catch around the call.
            System.Windows.Forms.Clipboard.SetText(node.Name);
        }


        #endregion

        /// <summary>
        /// The highlight updates on every keystroke. Each keystroke also replaces the timer, so
        /// filtering runs 100 ms after the last keystroke.
        /// </summary>
        private void filterTextBox_TextChanged(object sender, System.EventArgs e)
        {
            // The highlight is set at once, before any filtering, so matches are marked even while
            // applyFilterButton keeps the list unfiltered.
            this.HistoryTree.HighlightText = this.filterTextBox.Text;

            if (filterTimer != null)
            {
                // The previous timer is stopped and disposed so that only the newest one can fire.
                filterTimer.Stop();
                filterTimer.Dispose();
            }
            this.filterTimer = new System.Windows.Forms.Timer();
            this.filterTimer.Interval = 100;
            this.filterTimer.Tick += new System.EventHandler(this.filterTimer_Tick);
            filterTimer.Start();
        }

        /// <summary>
        /// The timer is stopped on its first tick, so each burst of typing filters exactly once.
        /// </summary>
        private void filterTimer_Tick(object sender, System.EventArgs e)
        {
            // The timer is null only if no keystroke has created one yet.
            if (filterTimer != null)
            {
                filterTimer.Stop();
            }
            // A Forms timer ticks through the message loop, so filtering runs on the UI thread.
            this.ApplyTextFilter(null, null);
        }

        /// <summary>
        /// Shows a wait cursor while the list is regrouped. A call with a non-null sender always
        /// regroups.
        /// </summary>
        private void ApplyTextFilter(object sender, System.EventArgs e)
        {
            try
            {
                Utility.BeginWait(this);

                // A call from the timer passes a null sender. With applyFilterButton checked, it
                // only repaints cell data for the highlight and does not regroup.
                if (sender == null)
                {
                    if (this.applyFilterButton.Checked)
                    {
                        this.HistoryTree.UpdateRowData();
                        return;
                    }
                }
                RefreshGrouping();
            }
            finally
            {
                // The wait cursor is ended in finally, so it is cleared even when regrouping
                // throws.
                Utility.EndWait(this);
            }
        }

        
        /// <summary>
        /// The thread button reports CheckStateChanged and the namespace button reports
        /// CheckedChanged; both lead to the same regroup path.
        /// </summary>
        private void cbGroupPerThread_CheckStateChanged(object sender, System.EventArgs e)
        {
            this.GroupPerThreadChanged(sender, e);
        }

        private void cbGroupPerNamespace_CheckedChanged(object sender, System.EventArgs e)
        {
            this.GroupPerNamespaceChanged(sender, e);
        }

        private void cMenuFilterReset_Click(object sender, System.EventArgs e)
        {
            // Only the context is told; this handler does not refresh the rows itself.
            this.context.ResetDataFilter();
        }

        private void cMenuFilterCreateCpuRule_Click(object sender, System.EventArgs e)
        {
            this.AddIncludeFilter(sender, e);
        }

        private void cMenuFilterCreateEclipseRule_Click(object sender, System.EventArgs e)
        {
            this.AddExcludeFilter(sender, e);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only explicit disposal releases the container and with it the context menu; the
            // finalizer path goes straight to the base class.
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infralution.Controls.VirtualTree.ObjectCellBinding cellBinding1 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding cellBinding2 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding cellBinding3 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding cellBinding4 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding cellBinding5 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding cellBinding6 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding cellBinding7 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding cellBinding9 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding cellBinding10 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding cellBinding11 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding cellBinding12 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding cellBinding13 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding cellBinding14 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding cellBinding15 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding cellBinding16 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding cellBinding17 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding cellBinding18 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding cellBinding19 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding cellBinding20 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding cellBinding21 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding cellBinding22 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding cellBinding23 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding cellBinding24 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CpuUsageDetailsView));
            this.eventColumn = new Infralution.Controls.VirtualTree.Column();
            this.intervalColumn = new Infralution.Controls.VirtualTree.Column();
            this.collapseColumn = new Infralution.Controls.VirtualTree.Column();
            this.timeStampColumn = new Infralution.Controls.VirtualTree.Column();
            this.sourceStartPositionColumn = new Infralution.Controls.VirtualTree.Column();
            this.sourceEndPositionColumn = new Infralution.Controls.VirtualTree.Column();
            this.currentEventColumn = new Infralution.Controls.VirtualTree.Column();
            this.nrOfTimeStampsColumn = new Infralution.Controls.VirtualTree.Column();
            this.traceInfoColumn = new Infralution.Controls.VirtualTree.Column();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cMenuFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.cMenuFilterCreateEclipseRule = new System.Windows.Forms.ToolStripMenuItem();
            this.cMenuFilterCreateCpuRule = new System.Windows.Forms.ToolStripMenuItem();
            this.cMenuFilterReset = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.cMenuCopyToClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.cMenuNodeCopyToClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.cMenuGotoCte = new System.Windows.Forms.ToolStripMenuItem();
            this.searchStatusbar = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.filterTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.applyFilterButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.cbGroupPerThread = new System.Windows.Forms.ToolStripButton();
            this.cbGroupPerNamespace = new System.Windows.Forms.ToolStripButton();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.cpuUsageHistoryVirtualTree = new Pelreza.SpeedTrace.TraceAnalyzer.HistoryVirtualTree();
            this.cpuUsageHistoryRowBinding = new Infralution.Controls.VirtualTree.ObjectRowBinding();
            this.cpuTimeVisibleRowBinding = new Infralution.Controls.VirtualTree.ObjectRowBinding();
            this.cpuTimeCheckBoxBinding = new Infralution.Controls.VirtualTree.ObjectRowBinding();
            this.cpuTimeHiddenRowBinding = new Infralution.Controls.VirtualTree.ObjectRowBinding();
            this.contextMenuStrip.SuspendLayout();
            this.searchStatusbar.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cpuUsageHistoryVirtualTree)).BeginInit();
            this.SuspendLayout();
            // 
            // eventColumn
            // 
            this.eventColumn.Caption = "Thread";
            this.eventColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.eventColumn.Name = "eventColumn";
            this.eventColumn.Width = 50;
            // 
            // IntervalColumn
            // 
            this.intervalColumn.Caption = "Time";
            this.intervalColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.intervalColumn.Name = "IntervalColumn";
            this.intervalColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.intervalColumn.Width = 80;
            // 
            // collapseColumn
            // 
            this.collapseColumn.Caption = "";
            this.collapseColumn.Name = "collapseColumn";
            this.collapseColumn.Width = 18;
            // 
            // TimeStampColumn
            // 
            this.timeStampColumn.Caption = "Time Stamp";
            this.timeStampColumn.Name = "TimeStampColumn";
            // 
            // sourceStartPositionColumn
            // 
            this.sourceStartPositionColumn.Active = false;
            this.sourceStartPositionColumn.Caption = "Start";
            this.sourceStartPositionColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.sourceStartPositionColumn.Name = "SourceStartPositionColumn";
            // 
            // sourceEndPositionColumn
            // 
            this.sourceEndPositionColumn.Active = false;
            this.sourceEndPositionColumn.Caption = "End";
            this.sourceEndPositionColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.sourceEndPositionColumn.Name = "SourceEndPositionColumn";
            // 
            // currentEventColumn
            // 
            this.currentEventColumn.Caption = "Current Event";
            this.currentEventColumn.Name = "currentEventColumn";
            this.currentEventColumn.Width = 400;
            // 
            // nrOfTimeStampsColumn
            // 
            this.nrOfTimeStampsColumn.Caption = "Count";
            this.nrOfTimeStampsColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.nrOfTimeStampsColumn.Name = "nrOfTimeStampsColumn";
            this.nrOfTimeStampsColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.nrOfTimeStampsColumn.Width = 80;
            // 
            // traceInfoColumn
            // 
            this.traceInfoColumn.Active = false;
            this.traceInfoColumn.Caption = "Time Item";
            this.traceInfoColumn.Name = "traceInfoColumn";
            this.traceInfoColumn.Sortable = false;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cMenuFilter,
            this.toolStripSeparator1,
            this.cMenuCopyToClipboard,
            this.cMenuNodeCopyToClipboard,
            this.toolStripSeparator2,
            this.cMenuGotoCte});
            this.contextMenuStrip.Name = "contextMenuStrip1";
            this.contextMenuStrip.Size = new System.Drawing.Size(271, 104);
            // 
            // cMenuFilter
            // 
            this.cMenuFilter.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cMenuFilterCreateEclipseRule,
            this.cMenuFilterCreateCpuRule,
            this.cMenuFilterReset});
            this.cMenuFilter.Name = "cMenuFilter";
            this.cMenuFilter.Size = new System.Drawing.Size(270, 22);
            this.cMenuFilter.Text = "Filter";
            // 
            // cMenuFilterCreateEclipseRule
            // 
            this.cMenuFilterCreateEclipseRule.Name = "cMenuFilterCreateEclipseRule";
            this.cMenuFilterCreateEclipseRule.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.E)));
            this.cMenuFilterCreateEclipseRule.Size = new System.Drawing.Size(218, 22);
            this.cMenuFilterCreateEclipseRule.Text = "Create eclipse rule...";
            this.cMenuFilterCreateEclipseRule.Click += new System.EventHandler(this.cMenuFilterCreateEclipseRule_Click);
            // 
            // cMenuFilterCreateCpuRule
            // 
            this.cMenuFilterCreateCpuRule.Name = "cMenuFilterCreateCpuRule";
            this.cMenuFilterCreateCpuRule.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.I)));
            this.cMenuFilterCreateCpuRule.Size = new System.Drawing.Size(218, 22);
            this.cMenuFilterCreateCpuRule.Text = "Create inverted CPU rule...";
            this.cMenuFilterCreateCpuRule.Click += new System.EventHandler(this.cMenuFilterCreateCpuRule_Click);
            // 
            // cMenuFilterReset
            // 
            this.cMenuFilterReset.Name = "cMenuFilterReset";
            this.cMenuFilterReset.Size = new System.Drawing.Size(218, 22);
            this.cMenuFilterReset.Text = "Reset all filters";
            this.cMenuFilterReset.Click += new System.EventHandler(this.cMenuFilterReset_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(267, 6);
            // 
            // cMenuCopyToClipboard
            // 
            this.cMenuCopyToClipboard.Name = "cMenuCopyToClipboard";
            this.cMenuCopyToClipboard.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.cMenuCopyToClipboard.Size = new System.Drawing.Size(270, 22);
            this.cMenuCopyToClipboard.Text = "Copy to Clipboard";
            this.cMenuCopyToClipboard.Click += new System.EventHandler(this.cMenuCopyToClipboard_Click);
            // 
            // cMenuNodeCopyToClipboard
            // 
            this.cMenuNodeCopyToClipboard.Name = "cMenuNodeCopyToClipboard";
            this.cMenuNodeCopyToClipboard.Size = new System.Drawing.Size(270, 22);
            this.cMenuNodeCopyToClipboard.Text = "Copy Function Name to Clipboard";
            this.cMenuNodeCopyToClipboard.Click += new System.EventHandler(this.cMenuNodeCopyToClipboard_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(267, 6);
            // 
            // cMenuGotoCte
            // 
            this.cMenuGotoCte.Name = "cMenuGotoCte";
            this.cMenuGotoCte.Size = new System.Drawing.Size(270, 22);
            this.cMenuGotoCte.Text = "Goto Selection";
            this.cMenuGotoCte.Click += new System.EventHandler(this.cMenuGotoCte_Click);
            // 
            // SearchStatusbar
            // 
            this.searchStatusbar.Dock = System.Windows.Forms.DockStyle.None;
            this.searchStatusbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.searchStatusbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.filterTextBox,
            this.applyFilterButton,
            this.toolStripSeparator3,
            this.toolStripLabel2,
            this.cbGroupPerThread,
            this.cbGroupPerNamespace});
            this.searchStatusbar.Location = new System.Drawing.Point(3, 0);
            this.searchStatusbar.Name = "SearchStatusbar";
            this.searchStatusbar.Size = new System.Drawing.Size(444, 25);
            this.searchStatusbar.TabIndex = 3;
            this.searchStatusbar.Text = "toolStrip1";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(36, 22);
            this.toolStripLabel1.Text = "Filter: ";
            this.toolStripLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // filterTextBox
            // 
            this.filterTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.filterTextBox.Margin = new System.Windows.Forms.Padding(0, 0, 1, 0);
            this.filterTextBox.Name = "cb5e9b4ab4557aa41bb16e1447b2fc220";
            this.filterTextBox.Size = new System.Drawing.Size(250, 25);
            // 
            // applyFilterButton
            // 
            this.applyFilterButton.CheckOnClick = true;
            this.applyFilterButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.applyFilterButton.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Search;
            this.applyFilterButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.applyFilterButton.Name = "cb0f3b51699902c69caac4b3a9b9666ed";
            this.applyFilterButton.Size = new System.Drawing.Size(23, 22);
            this.applyFilterButton.Text = "Apply filter";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Margin = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.toolStripSeparator3.Name = "toolStripSeparator8749805b79c897f978622e4fba2f4a3a5";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(59, 22);
            this.toolStripLabel2.Text = "Grouping:";
            // 
            // cbGroupPerThread
            // 
            this.cbGroupPerThread.Checked = true;
            this.cbGroupPerThread.CheckOnClick = true;
            this.cbGroupPerThread.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbGroupPerThread.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.cbGroupPerThread.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Thread;
            this.cbGroupPerThread.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cbGroupPerThread.Name = "cbGroupPerThread";
            this.cbGroupPerThread.Size = new System.Drawing.Size(23, 22);
            this.cbGroupPerThread.Text = "Group CPU-events by thread";
            this.cbGroupPerThread.CheckStateChanged += new System.EventHandler(this.cbGroupPerThread_CheckStateChanged);
            // 
            // cbGroupPerNamespace
            // 
            this.cbGroupPerNamespace.CheckOnClick = true;
            this.cbGroupPerNamespace.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.cbGroupPerNamespace.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Namespace2;
            this.cbGroupPerNamespace.ImageTransparentColor = System.Drawing.Color.White;
            this.cbGroupPerNamespace.Name = "cbGroupPerNamespace";
            this.cbGroupPerNamespace.Size = new System.Drawing.Size(23, 22);
            this.cbGroupPerNamespace.Text = "Group CPU-events by namespace";
            this.cbGroupPerNamespace.CheckedChanged += new System.EventHandler(this.cbGroupPerNamespace_CheckedChanged);
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(769, 447);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.Size = new System.Drawing.Size(769, 472);
            this.toolStripContainer1.TabIndex = 4;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.searchStatusbar);
            // 
            // cpuUsageHistoryVirtualTree
            // 
            this.cpuUsageHistoryVirtualTree.AllowAutoScrollMainColumn = false;
            this.cpuUsageHistoryVirtualTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cpuUsageHistoryVirtualTree.CellDataHandler = null;
            this.cpuUsageHistoryVirtualTree.ColumnCustomizeFormTitle = "Customize Columns";
            this.cpuUsageHistoryVirtualTree.ContextMenuResetToDefaultsEnabled = true;
            this.cpuUsageHistoryVirtualTree.DefaultRowStyle = null;
            this.cpuUsageHistoryVirtualTree.EnableIndentIndication = true;
            this.cpuUsageHistoryVirtualTree.ExpandOnDoubleClick = false;
            this.cpuUsageHistoryVirtualTree.HighlightText = null;
            this.cpuUsageHistoryVirtualTree.IsHighlightingActive = true;
            this.cpuUsageHistoryVirtualTree.KeepSelection = true;
            this.cpuUsageHistoryVirtualTree.Location = new System.Drawing.Point(0, 25);
            this.cpuUsageHistoryVirtualTree.MinLevel = 0;
            this.cpuUsageHistoryVirtualTree.Name = "cpuUsageHistoryVirtualTree";
            this.cpuUsageHistoryVirtualTree.RowBindings.Add(this.cpuUsageHistoryRowBinding);
            this.cpuUsageHistoryVirtualTree.RowBindings.Add(this.cpuTimeVisibleRowBinding);
            this.cpuUsageHistoryVirtualTree.RowBindings.Add(this.cpuTimeCheckBoxBinding);
            this.cpuUsageHistoryVirtualTree.RowBindings.Add(this.cpuTimeHiddenRowBinding);
            this.cpuUsageHistoryVirtualTree.RowEvenStyleBackup = null;
            this.cpuUsageHistoryVirtualTree.RowOddStyleBackup = null;
            this.cpuUsageHistoryVirtualTree.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
            this.cpuUsageHistoryVirtualTree.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.cpuUsageHistoryVirtualTree.RowStyle.BackColor = System.Drawing.Color.White;
            this.cpuUsageHistoryVirtualTree.ShowIndentIndication = false;
            this.cpuUsageHistoryVirtualTree.ShowRootRow = false;
            this.cpuUsageHistoryVirtualTree.Size = new System.Drawing.Size(1027, 167);
            this.cpuUsageHistoryVirtualTree.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.Modern;
            this.cpuUsageHistoryVirtualTree.TabIndex = 1;
            this.cpuUsageHistoryVirtualTree.UseHierachicSelection = false;
            // 
            // cpuUsageHistoryRowBinding
            // 
            this.cpuUsageHistoryRowBinding.Name = "cpuUsageHistoryRowBinding";
            this.cpuUsageHistoryRowBinding.Style.BackColor = System.Drawing.Color.LightGray;
            // 
            // cpuTimeVisibleRowBinding
            // 
            this.cpuTimeVisibleRowBinding.CellBindings.Add(cellBinding1);
            this.cpuTimeVisibleRowBinding.CellBindings.Add(cellBinding2);
            this.cpuTimeVisibleRowBinding.CellBindings.Add(cellBinding3);
            this.cpuTimeVisibleRowBinding.CellBindings.Add(cellBinding4);
            this.cpuTimeVisibleRowBinding.CellBindings.Add(cellBinding5);
            this.cpuTimeVisibleRowBinding.CellBindings.Add(cellBinding6);
            this.cpuTimeVisibleRowBinding.CellBindings.Add(cellBinding7);
            this.cpuTimeVisibleRowBinding.Name = "cpuTimeVisibleRowBinding";
            this.cpuTimeVisibleRowBinding.Style.BackColor = System.Drawing.Color.Yellow;
            this.cpuTimeVisibleRowBinding.Style.ForeColor = System.Drawing.Color.Blue;
            // 
            // cellBinding1
            // 
            cellBinding1.Style.BackColor = System.Drawing.Color.Yellow;
            cellBinding1.Style.ForeColor = System.Drawing.Color.Blue;
            // 
            // cellBinding2
            // 
            cellBinding2.Style.BackColor = System.Drawing.Color.Yellow;
            cellBinding2.Style.ForeColor = System.Drawing.Color.Blue;
            // 
            // cellBinding3
            // 
            cellBinding3.Style.BackColor = System.Drawing.Color.Yellow;
            cellBinding3.Style.ForeColor = System.Drawing.Color.Blue;
            // 
            // cellBinding4
            // 
            cellBinding4.Style.BackColor = System.Drawing.Color.Yellow;
            cellBinding4.Style.ForeColor = System.Drawing.Color.Blue;
            // 
            // cellBinding5
            // 
            cellBinding5.Style.BackColor = System.Drawing.Color.Yellow;
            cellBinding5.Style.ForeColor = System.Drawing.Color.Blue;
            // 
            // cellBinding6
            // 
            cellBinding6.Style.BackColor = System.Drawing.Color.Yellow;
            cellBinding6.Style.ForeColor = System.Drawing.Color.Blue;
            // 
            // cellBinding7
            // 
            cellBinding7.Style.BackColor = System.Drawing.Color.Yellow;
            cellBinding7.Style.ForeColor = System.Drawing.Color.Blue;
            // 
            // cpuTimeCheckBoxBinding
            // 
            this.cpuTimeCheckBoxBinding.CellBindings.Add(cellBinding9);
            this.cpuTimeCheckBoxBinding.CellBindings.Add(cellBinding10);
            this.cpuTimeCheckBoxBinding.CellBindings.Add(cellBinding11);
            this.cpuTimeCheckBoxBinding.CellBindings.Add(cellBinding12);
            this.cpuTimeCheckBoxBinding.CellBindings.Add(cellBinding13);
            this.cpuTimeCheckBoxBinding.CellBindings.Add(cellBinding14);
            this.cpuTimeCheckBoxBinding.CellBindings.Add(cellBinding15);
            this.cpuTimeCheckBoxBinding.CellBindings.Add(cellBinding16);
            this.cpuTimeCheckBoxBinding.Name = "cpuTimeCheckBoxBinding";
            // 
            // cellBinding9
            // 
            cellBinding9.Style.ForeColor = System.Drawing.SystemColors.ControlDark;
            // 
            // cellBinding10
            // 
            cellBinding10.Style.ForeColor = System.Drawing.SystemColors.ControlDark;
            // 
            // cellBinding11
            // 
            cellBinding11.Style.ForeColor = System.Drawing.SystemColors.ControlDark;
            // 
            // cellBinding12
            // 
            cellBinding12.Style.ForeColor = System.Drawing.SystemColors.ControlDark;
            // 
            // cellBinding13
            // 
            cellBinding13.Style.ForeColor = System.Drawing.SystemColors.ControlDark;
            // 
            // cellBinding14
            // 
            cellBinding14.Style.ForeColor = System.Drawing.SystemColors.ControlDark;
            // 
            // cellBinding15
            // 
            cellBinding15.Style.ForeColor = System.Drawing.SystemColors.ControlDark;
            // 
            // cellBinding16
            // 
            cellBinding16.Style.ForeColor = System.Drawing.SystemColors.ControlDark;
            // 
            // cpuTimeHiddenRowBinding
            // 
            this.cpuTimeHiddenRowBinding.CellBindings.Add(cellBinding17);
            this.cpuTimeHiddenRowBinding.CellBindings.Add(cellBinding18);
            this.cpuTimeHiddenRowBinding.CellBindings.Add(cellBinding19);
            this.cpuTimeHiddenRowBinding.CellBindings.Add(cellBinding20);
            this.cpuTimeHiddenRowBinding.CellBindings.Add(cellBinding21);
            this.cpuTimeHiddenRowBinding.CellBindings.Add(cellBinding22);
            this.cpuTimeHiddenRowBinding.CellBindings.Add(cellBinding23);
            this.cpuTimeHiddenRowBinding.CellBindings.Add(cellBinding24);
            this.cpuTimeHiddenRowBinding.Name = "cpuTimeHiddenRowBinding";
            // 
            // cellBinding22
            // 
            cellBinding22.Style.ForeColor = System.Drawing.Color.Gray;
            // 
            // CpuUsageDetailsView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(769, 472);
            this.Controls.Add(this.toolStripContainer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "CpuUsageDetailsView";
            this.Text = "CPU-Usage View";
            this.contextMenuStrip.ResumeLayout(false);
            this.searchStatusbar.ResumeLayout(false);
            this.searchStatusbar.PerformLayout();
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cpuUsageHistoryVirtualTree)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
