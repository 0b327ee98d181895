/*
 * Shows the asynchronous task entries of one trace output in a flat, sortable and filterable grid,
 * and links each row to the call tree, trace view, source view and timeline. SetOutputData stores
 * the analysis data and refills the output combo. Selecting a combo item reads that output's
 * ".AsyncTasks" file and resolves each entry's start and end stack text to call tree nodes in
 * m_data.CallTree. It then hands the full list to the virtual tree, which pulls rows through
 * OnGetChildren (where the text filter applies) and cell values through OnGetCellData, converting
 * clock ticks to milliseconds or absolute times. SetOutputData must come before any combo
 * selection, because loading searches m_data.CallTree. Filter typing is debounced by a short
 * WinForms timer, and LoadTasksInRange lets other views restrict the list to a tick range.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using Pelreza.Common;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.TraceAnalyzer;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using WeifenLuo.WinFormsUI.Docking;
using TraceOutput = Pelreza.SpeedTrace.Migration.TraceOutputV1_3.TraceOutput;

#endregion

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews
{
    /// <summary>
    /// Docks as a document or on any edge. The IAnalysisView members below are how the main form
    /// feeds it data, clears it, and syncs selection by time.
    /// </summary>
    public class AsyncTasksView : DockContent, IAnalysisView
    {
        /// <summary>
        /// Recreated on every filter keystroke, with the previous one stopped and disposed, so only
        /// the timer from the last keystroke ever fires.
        /// </summary>
        private System.Windows.Forms.Timer m_FilterTimer;
        /// <summary>
        /// Full, unfiltered entry list of the selected output, replaced each time a combo selection
        /// finds a task file. The range filter, sorting sources and SelectNearestTime all start
        /// from it.
        /// </summary>
        private List<AsyncTaskEntry> m_asyncTaskEntries;

        /// <summary>
        /// Backing field of CurrentTPICache. It is reset to null on every output switch so the next
        /// read picks up the new output's profile info.
        /// </summary>
        private TraceProfileInfo m_TPI;

        #region UI

        /// <summary>
        /// Start and end of the last range given to LoadTasksInRange. A repeat call with the same
        /// range and path only refilters, without reselecting the output.
        /// </summary>
        private long m_LastFilterStart;
        private long m_LastFilterEnd;

        /// <summary>
        /// Holds the tree's selected items as of the last selection change that happened while the
        /// tree had focus.
        /// </summary>
        private IList m_prevSelection;

        #endregion

        /// <summary>
        /// Analysis data whose CallTree resolves the stack texts of loaded entries; set by
        /// SetOutputData and cleared by CleanUp.
        /// </summary>
        private AnalyzedData m_data;
        /// <summary>
        /// Invocation lists behind the LoadProgress and WasCanceled events, updated only through
        /// the lock-free accessors near the end of the class.
        /// </summary>
        private ProgressDelegate m_LoadProgress;
        private WasCanceledDelegate m_WasCanceled;

        private IContainer components;
        private VirtualTreeEx m_VirtualTree;
        private ToolStripContainer m_TreeListEx;
        private ToolStrip m_ToolStripFilterBar;
        private Column m_VirtualTreeColumnStart;
        private Column m_VirtualTreeColumnGoodFunction;
        private Column m_VirtualTreeColumnDuration;
        private Column m_VirtualTreeColumnTaskId;
        private Column m_VirtualTreeColumnEnd;
        private Column m_VirtualTreeColumnThreadEnd;
        private Column m_VirtualTreeColumnStartSync;
        private Column m_VirtualTreeColumnThreadStart;
        private ToolStripComboBox m_ToolStripFilterCombo;
        private ToolStripTextBox m_ToolStripFilter;
        private ToolStripButton m_ShowEverything;
        private ContextMenuStrip m_ContextMenuStripList;
        private ToolStripMenuItem m_MenuItemSelectAll;
        private ToolStripMenuItem m_MenuItemCopy;
        private ToolStripSeparator m_MenuSeparator1;
        private ToolStripMenuItem m_MenuItemGoToStackEnd;
        private ToolStripSeparator m_MenuSeparator2;
        private ToolStripMenuItem m_MenuItemAddComment;
        private ToolStrip m_ToolStripInfo;
        private ToolStripLabel m_ToolStripLabelCountCaption;
        private ToolStripLabel m_ToolStripLabelCount;
        private ToolStripSeparator m_ToolStripSeparatorInfo;
        private ToolStripSeparator m_ToolStripSeparatorFilter;
        private Column m_VirtualTreeColumnEndSync;
        private Column m_VirtualTreeColumnStartFunction;
        private Column m_VirtualTreeColumnEndFunction;
        private ToolStripMenuItem m_MenuItemGoToStackStart;
        private ToolStripButton m_ToolStripFunctionButton;
        private Column m_VirtualTreeColumnStatus;

        #region Contructors

        public AsyncTasksView()
        {
            InitializeComponent();

            // The combo shows each TraceOutputEx by its FullOutputPath property. Changing the
            // selection is what loads an output's tasks.
            m_ToolStripFilterCombo.ComboBox.DisplayMember = "FullOutputPath";
            m_ToolStripFilterCombo.SelectedIndexChanged += new EventHandler( OnToolStripProcessorSelectedIndexChanged );

            DockAreas = DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom | DockAreas.Document;
            ShowHint = DockState.Document;
            HideOnClose = true;

            // InitializeComponent creates the tree but never places it in a container, so it is
            // put into the tool strip container's content panel here and made to fill it.
            m_TreeListEx.ContentPanel.Controls.Add( this.m_VirtualTree );
            this.m_VirtualTree.Dock = DockStyle.Fill;
            // The virtual tree keeps no rows of its own: it asks OnGetChildren for the row list
            // and OnGetCellData for each visible cell whenever it needs them.
            this.m_VirtualTree.GetChildren += new GetChildrenHandler( OnGetChildren );
            this.m_VirtualTree.GetCellData += new GetCellDataHandler( OnGetCellData );
            this.m_VirtualTree.CellDoubleClick += new EventHandler( OnCellDoubleClick );
            this.m_VirtualTree.SortColumnChanged += new EventHandler( OnVirtualTreeSortColumnChanged );
            // With the root row hidden and every item's parent reported as the root, the task
            // entries appear as a flat list.
            this.m_VirtualTree.ShowRootRow = false;
            this.m_ToolStripFilter.TextChanged += OnToolStripFilterTextChanged;

            // Start is the initial sort column, and OnVirtualTreeSortColumnChanged reads it
            // whenever data is loaded or re-sorted.
            this.m_VirtualTree.SortColumn = this.m_VirtualTreeColumnStart;
            this.m_VirtualTree.ContextMenuStrip = this.m_ContextMenuStripList;
            this.m_VirtualTree.SelectionChanged += OnVirtualTreeSelectionChanged;
            this.m_VirtualTree.DeepSearchForFindRow = false;
            this.m_VirtualTree.GetParent += new GetParentHandler( OnVirtualTreeGetParent );

        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Opens the trace view at the selected entry's trace node. A missing row or node does
        /// nothing, and any exception goes to the main form's exception handler.
        /// </summary>
        private void OnCellDoubleClick( object sender, EventArgs e )
        {
            try
            {
                AsyncTaskEntry item = m_VirtualTree.SelectedItem as AsyncTaskEntry;
                if( item == null )
                    return;

                TraceNode tn = item.TraceNode;
                if( tn == null )
                    return;

                MainClass.FormMain.ShowTraceView( tn );
            }
            catch( Exception ex )
            {
                Pelreza.SpeedTrace.TraceAnalyzer.FormMain.HandleException( ex );
            }
        }
        /// <summary>
        /// The root row's item is the DataSource list itself, so only it yields children. Task
        /// entries are not lists and return early, which keeps them leaves. The text filter runs
        /// here on every row rebuild, and the count label shows how many entries passed.
        /// </summary>
        private void OnGetChildren( object sender, GetChildrenEventArgs e )
        {
            List<AsyncTaskEntry> items = e.Row.Item as List<AsyncTaskEntry>;
            if( items == null )
                return;

            if( e.Row.Level == 0 )
            {
                List<AsyncTaskEntry> filteredItems = new List<AsyncTaskEntry>();
                long total = 0;

                string filter = m_ToolStripFilter.Text;
                foreach( AsyncTaskEntry item in items )
                {
                    if( ShouldElementBeDisplayed( item, filter ) )
                    {
                        filteredItems.Add( item );
                        total += item.TraceNode.TotalTime;
                    }
                }

                // The count is written with a format string taken from the localized resources.
                m_ToolStripLabelCount.Text = filteredItems.Count.ToString( Localization.Main.ProcessViewNrFuncAccepted );
                e.Children = filteredItems;
            }
        }

        /// <summary>
        /// The show-everything toggle overrides the filter completely. Otherwise an empty filter,
        /// as judged by IsEmptyFilter, shows every entry, and a non-empty one must match the
        /// function name or the task id.
        /// </summary>
        private bool ShouldElementBeDisplayed( AsyncTaskEntry item, string filter )
        {
            if( m_ShowEverything.Checked )
                return true;

            bool shouldBeDisplayed = true;
            if( shouldBeDisplayed )
            {
                if( SystemEvents.Helper.Utility.IsEmptyFilter( filter ) )
                    return true;

                // The filter must sit on word boundaries or the ends of the text on both sides.
                // Filter "run" matches "run task" but not "rerun", and "42" matches task id 42 but
                // not 421. Function names are compared in lower case; the filter text is taken
                // literally, so "run(" or "[x]" are matched as typed.
                string localFilter = @"(\A|\z|\b)" + Regex.Escape( filter.ToLower() ) + @"(\A|\z|\b)";
                if( Regex.IsMatch( item.FunctionName.ToLower(), localFilter ) )
                {
                    shouldBeDisplayed = true;
                }
                else if( Regex.IsMatch( item.TaskId.ToString(), localFilter ) )
                {
                    shouldBeDisplayed = true;
                }
                else
                {
                    shouldBeDisplayed = false;
                }
            }
            return shouldBeDisplayed;
        }

        /// <summary>
        /// Each cell is filled by matching the column's name in a guarded switch. The names are
        /// assigned at run time from the string pool, so they cannot serve as constant case labels.
        /// Tick values become milliseconds as ticks / ourClockSpeedLong * 1000. Any exception
        /// leaves that one cell with whatever had been set before the throw.
        /// </summary>
        private void OnGetCellData( object sender, GetCellDataEventArgs e )
        {
            try
            {
                // Set for every cell, before the item check, on both the odd and even styles so
                // alternating rows render text the same way.
                e.CellData.OddStyle.CompatibleTextRendering = false;
                e.CellData.EvenStyle.CompatibleTextRendering = false;

                AsyncTaskEntry item = e.Row.Item as AsyncTaskEntry;
                if( item == null )
                    return;

                string columnName = e.Column.Name;
                switch( columnName )
                {
                    case string _ when columnName == m_VirtualTreeColumnTaskId.Name:
                        {
                            int taskId = item.TaskId;

                            e.CellData.Value = taskId;
                            e.CellData.Format = "0";

                        }
                        break;
                    case string _ when columnName == m_VirtualTreeColumnStart.Name:
                        {
                            // Absolute clock time from the selected output's profile info, looked
                            // up fresh on each call, shown to a ten-thousandth of a second.
                            DateTime start = CurrentTraceOutputTPICache.GetAbsoluteTime( item.TraceNode.RawData.RelativeStartTimeStamp );
                            e.CellData.Value = start;
                            e.CellData.Format = "yyyy-MM-dd HH:mm:ss.ffff";

                        }
                        break;
                    case string _ when columnName == m_VirtualTreeColumnEnd.Name:
                        {
                            DateTime end = CurrentTraceOutputTPICache.GetAbsoluteTime( item.TraceNode.RawData.RelativeEndTimeStamp );
                            e.CellData.Value = end;
                            e.CellData.Format = "yyyy-MM-dd HH:mm:ss.ffff";
                        }
                        break;
                    case string _ when columnName == m_VirtualTreeColumnStartSync.Name:
                        {
                            // Uses the raw relative stamp without subtracting TraceStartTime. For
                            // example, a stamp of 5,000,000 with a clock speed of 10,000,000 gives
                            // 500.00 ms.
                            double relativeTime = ( (double)( item.TraceNode.RawData.RelativeStartTimeStamp ) ) / CurrentTPICache.ourClockSpeedLong * 1000;
                            e.CellData.Value = relativeTime;
                            e.CellData.Format = "#0.00 ms";
                        }
                        break;
                    case string _ when columnName == m_VirtualTreeColumnEndSync.Name:
                        {
                            double relativeTime = ( (double)( item.TraceNode.RawData.RelativeEndTimeStamp ) ) / CurrentTPICache.ourClockSpeedLong * 1000;
                            e.CellData.Value = relativeTime;
                            e.CellData.Format = "#0.00 ms";
                        }
                        break;
                    case string _ when columnName == m_VirtualTreeColumnThreadStart.Name:
                        e.CellData.Value = item.ThreadStart;
                        break;
                    case string _ when columnName == m_VirtualTreeColumnThreadEnd.Name:
                        e.CellData.Value = item.ThreadEnd;
                        break;
                    case string _ when columnName == m_VirtualTreeColumnGoodFunction.Name:
                        // A resolved call tree node gives the name with rich formatting. Without
                        // one, the plain stored GoodFunctionName text is shown.
                        CallTreeNode startNode = item.GoodFunctionCallTreeNode;
                        if( startNode != null )
                        {
                            e.CellData.Value = startNode.Name;
                            FormMain.SetRichFormatText( e, startNode );
                        }
                        else
                        {
                            e.CellData.Value = item.GoodFunctionName;
                        }

                        break;
                    case string _ when columnName == m_VirtualTreeColumnDuration.Name:
                        {
                            // TotalTime is in ticks; for example, 25,000 ticks at 1,000,000 per
                            // second shows as 25.00 ms.
                            double duration = (double)item.TraceNode.TotalTime / (double)CurrentTPICache.ourClockSpeedLong * 1000;
                            e.CellData.Value = duration;
                            e.CellData.Format = "#0.00 ms";
                        }
                        break;
                    case string _ when columnName == m_VirtualTreeColumnStatus.Name:
                        // Status is shown as text, but sorting on this column uses the numeric
                        // value.
                        e.CellData.Value = StatusToString( item.Status );
                        break;
                    case string _ when columnName == m_VirtualTreeColumnStartFunction.Name:
                        // The caller of the good function node is preferred. Next comes the
                        // resolved start node, whose tooltip shows its full path. Last comes the
                        // unresolved stack text. Each break leaves the whole switch once a value
                        // is set.
                        CallTreeNode stackstartNode = item.GoodFunctionCallTreeNode?.Parent;
                        if( stackstartNode != null )
                        {
                            e.CellData.Value = stackstartNode.FullName;
                            FormMain.SetRichFormatText( e, stackstartNode );
                            break;
                        }
                        stackstartNode = item.StartCallTreeNode;
                        if( stackstartNode != null )
                        {
                            e.CellData.Value = stackstartNode.FullName;
                            e.CellData.ToolTip = stackstartNode.PathCR;
                            FormMain.SetRichFormatText( e, stackstartNode );
                            break;
                        }
                        e.CellData.ToolTip = item.StackStartText;
                        e.CellData.Value = item.StackStartText;
                        break;
                    case string _ when columnName == m_VirtualTreeColumnEndFunction.Name:
                        // Same fallback as the start column, without the caller step: resolved end
                        // node with its path as tooltip, otherwise the stored end stack text.
                        CallTreeNode stackEndNode = item.EndCallTreeNode;
                        if( stackEndNode != null )
                        {
                            e.CellData.Value = stackEndNode.FullName;
                            e.CellData.ToolTip = stackEndNode.PathCR;
                            FormMain.SetRichFormatText( e, stackEndNode );
                        }
                        else
                        {
                            e.CellData.ToolTip = item.StackEndText;
                            e.CellData.Value = item.StackEndText;
                        }
                        break;
                }
            }
            catch
            {
                //swallow it. We don't care
            }
        }

        /// <summary>
        /// Maps codes 0 to 3 to fixed English labels and any other value to "Unknown". It returns
        /// object because the result goes straight into CellData.Value.
        /// </summary>
        private object StatusToString( int status )
        {
            switch( status )
            {
                case 0:
                    return "Error";
                case 1:
                    return "Lingering";
                case 2:
                    return "Issue";
                case 3:
                    return "Finished";
                default:
                    return "Unknown";
            }
        }

        /// <summary>
        /// Sorts the current DataSource list in place by the active column and direction, then
        /// assigns it back so the tree shows the new order. Load paths call it with null arguments
        /// to apply the current sort to new data. Any exception ends the method before that
        /// reassignment.
        /// </summary>
        private void OnVirtualTreeSortColumnChanged( object sender, EventArgs e )
        {
            try
            {
                List<AsyncTaskEntry> items = m_VirtualTree.DataSource as List<AsyncTaskEntry>;
                if( items == null )
                    return;

                // Each comparer multiplies its natural result by dir, so +1 keeps ascending order
                // and -1 reverses it. List.Sort is not stable, so entries with equal keys can
                // change places.
                int dir = m_VirtualTree.SortColumn.SortDirection == ListSortDirection.Ascending ? 1 : -1;
                string sortName = m_VirtualTree.SortColumn.Name;
                switch( sortName )
                {
                    case string _ when sortName == m_VirtualTreeColumnTaskId.Name:
                        items.Sort( ( item1, item2 ) =>
                                        {
                                            return Math.Sign( item1.TaskId - item2.TaskId ) * dir;
                                        }
                            );
                        break;
                    case string _ when sortName == m_VirtualTreeColumnStatus.Name:
                        items.Sort( ( item1, item2 ) =>
                                        {
                                            return Math.Sign( item1.Status - item2.Status ) * dir;
                                        }
                            );
                        break;
                    case string _ when sortName == m_VirtualTreeColumnStart.Name:
                    // Both start columns derive from the same start stamp, so they share one
                    // comparer. The end columns below do the same with the end stamp.
                    case string _ when sortName == m_VirtualTreeColumnStartSync.Name:
                        items.Sort( ( item1, item2 ) =>
                                        {
                                            return Math.Sign( item1.TraceNode.RawData.RelativeStartTimeStamp - item2.TraceNode.RawData.RelativeStartTimeStamp ) * dir;
                                        }
                            );
                        break;
                    case string _ when sortName == m_VirtualTreeColumnEnd.Name:
                    case string _ when sortName == m_VirtualTreeColumnEndSync.Name:
                        items.Sort( ( item1, item2 ) =>
                                        {
                                            return Math.Sign( item1.TraceNode.RawData.RelativeEndTimeStamp - item2.TraceNode.RawData.RelativeEndTimeStamp ) * dir;
                                        }
                            );
                        break;
                    case string _ when sortName == m_VirtualTreeColumnThreadStart.Name:
                        items.Sort( ( item1, item2 ) =>
                                        {
                                            return Math.Sign( item1.ThreadStart - item2.ThreadStart ) * dir;
                                        }
                            );
                        break;
                    case string _ when sortName == m_VirtualTreeColumnThreadEnd.Name:
                        items.Sort( ( item1, item2 ) =>
                                        {
                                            return Math.Sign( item1.ThreadEnd - item2.ThreadEnd ) * dir;
                                        }
                            );
                        break;
                    case string _ when sortName == m_VirtualTreeColumnGoodFunction.Name:
                        // The function column is ordered by FunctionName, which can differ from
                        // the call tree node name the cell displays.
                        items.Sort( ( item1, item2 ) =>
                                        {
                                            return String.Compare( item1.FunctionName, item2.FunctionName ) * dir;
                                        }
                            );
                        break;
                    case string _ when sortName == m_VirtualTreeColumnDuration.Name:
                        items.Sort( ( item1, item2 ) =>
                                        {
                                            return Math.Sign( item1.TraceNode.TotalTime - item2.TraceNode.TotalTime ) * dir;
                                        }
                            );
                        break;
                    case string _ when sortName == m_VirtualTreeColumnStartFunction.Name:
                        {
                        items.Sort( ( item1, item2 ) =>
                                        {
                            // Orders by the first node of each stored start stack, that is the
                            // first element produced by the node's Path.
                            return string.Compare( item1.StackStart[ 0 ].FullName, item2.StackStart[ 0 ].FullName ) * dir;
                                        }
                            );
                        }
                        break;
                    case string _ when sortName == m_VirtualTreeColumnEndFunction.Name:
                        {
                        items.Sort( ( item1, item2 ) =>
                                        {
                            return string.Compare( item1.StackEnd[ 0 ].FullName, item2.StackEnd[ 0 ].FullName ) * dir;
                                        }
                            );
                        }
                        break;
                }

                m_VirtualTree.DataSource = items;

            }
            catch
            {
                //no sorting for you.
            }
        }

        /// <summary>
        /// Pushes the start times of all selected entries to the main form and schedules a source
        /// view update for the single selected entry. If the tree had focus before SetValues, focus
        /// is given back to it afterwards. The call-stack button is enabled only for exactly one
        /// selected row.
        /// </summary>
        private void OnVirtualTreeSelectionChanged( object sender, EventArgs e )
        {
            try
            {
                VirtualTreeEx treeView = m_VirtualTree;
                bool focused = treeView.Focused;
                if( treeView.Focused )
                {
                    m_prevSelection = treeView.SelectedItems;
                }
                List<double> times = new List<double>();

                foreach( AsyncTaskEntry item in treeView.SelectedItems )
                {
                    // Milliseconds from the trace's absolute start; for example, a start at
                    // 10:00:00.000 and an entry at 10:00:01.250 give 1250.
                    double relativeTime = ( CurrentTraceOutputTPICache.GetAbsoluteTime( item.TraceNode.RawData.RelativeStartTimeStamp ) - CurrentTraceOutputTPICache.AbsoluteStartTime ).TotalMilliseconds;

                    times.Add( relativeTime );
                }

                // The hop through the thread pool followed by BeginInvoke in UpdateTreeView makes
                // the source update run later on the UI thread, after this handler has returned.
                ThreadPool.QueueUserWorkItem( new WaitCallback( UpdateTreeView ) );

                FormMain.Instance.SetValues( times, Localization.Main.TimeFunctionStarted, updateSourceView: true );
                if( focused )
                {
                    treeView.Focus();
                }

                m_ToolStripFunctionButton.Enabled = ( m_VirtualTree.SelectedItems.Count == 1 );
            }
            catch( Exception )
            {
                //ignore
            }
        }
        /// <summary>
        /// Runs on a thread-pool thread and only queues DoSourceStuff onto the control's thread.
        /// The async result is not waited on.
        /// </summary>
        private void UpdateTreeView( object state )
        {
            IAsyncResult iar = BeginInvoke( new EventHandler( DoSourceStuff ) );
        }
        /// <summary>
        /// Points the main source view at the method of the good function node, or of the start
        /// node when there is none. The method is looked up by MethodId in the global method table.
        /// With no single selected entry, or no node, nothing changes.
        /// </summary>
        private void DoSourceStuff( object sender, EventArgs args )
        {
            try
            {
                AsyncTaskEntry asyncEntry = m_VirtualTree.SelectedItem as AsyncTaskEntry;
                if( asyncEntry == null )
                    return;

                CallTreeNode node = asyncEntry.GoodFunctionCallTreeNode ?? asyncEntry.StartCallTreeNode;
                if( node == null )
                    return;


                Pelreza.SpeedTrace.TraceAnalyzer.FormMainInstance.FormMain.SourceView.Method = TraceProfilersInfo.InfoMain.MethodTable.GetInfo( node.RawData.MethodId );
            }
            catch( Exception ex )
            {
                Pelreza.SpeedTrace.TraceAnalyzer.FormMain.HandleException( ex );
            }

        }

        /// <summary>
        /// Every item reports the root as its parent, matching the flat list built in
        /// OnGetChildren.
        /// </summary>
        private void OnVirtualTreeGetParent( object sender, GetParentEventArgs e )
        {
            e.Parent = m_VirtualTree.RootItem;
        }

        #endregion

        #region IAnalysisView Members

        /// <summary>
        /// Linear scan for the entry whose start is nearest timeToSelect in ms. The start is (stamp
        /// - TraceStartTime) / (clock / 1000). For example, at 1,000,000 ticks per second, a stamp
        /// 250,000 ticks after TraceStartTime is 250 ms, which is 10 ms from a target of 240. Ties
        /// keep the earlier entry. Expects entries to have been loaded.
        /// </summary>
        public void SelectNearestTime( double timeToSelect )
        {
            AsyncTaskEntry bestItem = null;
            double bestTimeDiff = double.MaxValue;
            foreach( AsyncTaskEntry item in m_asyncTaskEntries )
            {
                double relativeTime = Math.Abs( ( item.TraceNode.RawData.RelativeStartTimeStamp - CurrentTPICache.TraceStartTime ) / ( CurrentTPICache.ourClockSpeedLong / 1000d ) - timeToSelect );
                if( relativeTime < bestTimeDiff )
                {
                    bestTimeDiff = relativeTime;
                    bestItem = item;
                }
            }
            VirtualTreeEx treeView = m_VirtualTree;
            // The handler is detached while selecting so that a selection made on behalf of
            // another view does not push times back to the main form.
            treeView.SelectionChanged -= OnVirtualTreeSelectionChanged;
            treeView.SelectedItem = bestItem;
            treeView.SelectionChanged += OnVirtualTreeSelectionChanged;
        }

        /// <summary>
        /// Clears the selection, highlights the filter text in the function and end columns, and
        /// restarts the debounce timer. Rows are only rebuilt when the timer fires, 100 ms after
        /// the last keystroke.
        /// </summary>
        private void OnToolStripFilterTextChanged( object sender, EventArgs e )
        {
            m_VirtualTree.SelectedItem = null;

            m_VirtualTree.HighlightColumns = new List<string>();
            m_VirtualTree.HighlightColumns.Clear();
            m_VirtualTree.HighlightColumns.Add( m_VirtualTreeColumnGoodFunction.Name );
            m_VirtualTree.HighlightColumns.Add( m_VirtualTreeColumnEnd.Name );

            m_VirtualTree.HighlightText = m_ToolStripFilter.Text;
            if( m_FilterTimer != null )
            {
                m_FilterTimer.Stop();
                m_FilterTimer.Dispose();
            }

            m_FilterTimer = new System.Windows.Forms.Timer();
            m_FilterTimer.Interval = ( m_ShowEverything.Checked ? 100 : 100 );
            m_FilterTimer.Tick += OnFilterTimerTick;
            m_FilterTimer.Start();
        }

        /// <summary>
        /// Stopped first so each timer fires at most once.
        /// </summary>
        private void OnFilterTimerTick( object sender, EventArgs e )
        {
            m_FilterTimer.Stop();
            OnToolStripFilterTextChanged_Update( null, null );
        }

        /// <summary>
        /// The timer always passes a null sender. With show-everything on, the filter cannot change
        /// which rows exist, so only the row data is refreshed. Otherwise UpdateRows rebuilds the
        /// rows, and OnGetChildren applies the new filter.
        /// </summary>
        private void OnToolStripFilterTextChanged_Update( object sender, EventArgs e )
        {
            try
            {
                // The wait cursor is ended in finally, so it is cleared even when the update
                // throws.
                Utility.BeginWait( this );
                if( m_ShowEverything.Checked && sender == null ) //don't update if called from inside function
                {
                    m_VirtualTree.UpdateRowData();
                }
                else
                {
                    m_VirtualTree.UpdateRows();
                }
            }
            finally
            {
                Utility.EndWait( this );
            }
        }

        /// <summary>
        /// Detaches and refreshes the tree only if it has a data source. With all set, the output
        /// combo is emptied too. The loaded entry list itself is kept.
        /// </summary>
        public void CleanUp( bool all )
        {
            if( m_VirtualTree.DataSource != null )
            {
                m_VirtualTree.DataSource = null;
                m_VirtualTree.UpdateRows();
            }
            if( all )
            {
                m_ToolStripFilterCombo.Items.Clear();
            }

            m_data = null;
        }

        /// <summary>
        /// The data is stored before UpdateContent because selecting the first combo item there
        /// immediately loads and resolves entries against m_data.CallTree.
        /// </summary>
        public void SetOutputData( AnalyzedData data, bool doEverything )
        {

            m_data = data;
            UpdateContent();

        }

        #endregion

        #region Private methods

        /// <summary>
        /// Loads the selected output's task file and resolves the stack texts of its entries. When
        /// the file is missing it returns early, so the previous entries and tree contents stay as
        /// they were.
        /// </summary>
        private void OnToolStripProcessorSelectedIndexChanged( object sender, EventArgs e )
        {
            m_TPI = null;
            string dir = TracePath;

            // Was @"\UI\" + DbFileNames.ASYNCTASKENTRIES (a trace folder layout nothing writes): the engine (045 TraceData)
            // writes the tasks to the trace's ".AsyncTasks" side file.
            const string fileName = ".AsyncTasks";
            // The file name is appended directly to the trace path with no separator.
            if( File.Exists( dir + fileName ) == false )
                return;

            // FileShare.ReadWrite lets the file be read while another process still has it open
            // for writing; the buffer is 1 MB.
            using( FileStream fs = new FileStream( dir + fileName, FileMode.Open, FileAccess.Read,
                FileShare.ReadWrite, 1024 * 1024 ) )
            using( StreamReader sr = new StreamReader( fs ) )
            {
                    List<AsyncTaskEntry> asyncTaskEntry = AsyncEventManager.ReadItems( sr );
                    m_asyncTaskEntries = asyncTaskEntry;
            }


            //Update Start/End function
            foreach( AsyncTaskEntry item in m_asyncTaskEntries )
            {
                // The same results enumerator is passed by ref to both searches of an entry.
                Enumerator<CallTreeNode> results = new Enumerator<CallTreeNode>();
                CallTreeNode.ShowProgress = false;

                // When several nodes match the start stack text, the one recorded on the entry's
                // start thread is preferred; otherwise the first match is used. The end stack
                // below follows the same rule with the end thread.
                if( m_data.CallTree.SearchCallstack( item.StackStartText, true, -1, ref results ) )
                {
                    CallTreeNode tempNode = results.Find( o => o.RawData.ThreadID == item.ThreadStart );
                    if( tempNode != null )
                    {
                        UpdateStackStart( item, tempNode );
                    }
                    else
                    {
                        UpdateStackStart( item, results[ 0 ] );
                    }
                }

                if( m_data.CallTree.SearchCallstack( item.StackEndText, true, -1, ref results ) )
                {
                    CallTreeNode tempNode = results.Find( o => o.RawData.ThreadID == item.ThreadEnd );
                    if( tempNode != null )
                    {
                        UpdateStackEnd( item, tempNode );
                    }
                    else
                    {
                        UpdateStackEnd( item, results[ 0 ] );
                    }
                }

                //Reenable this, otherwise the normal progress dialog will not be visible
                CallTreeNode.ShowProgress = true;
            }

			//layouting could take a while
			m_VirtualTree.SuspendLayout();
            // Bounds of long.MinValue and long.MaxValue let every entry through. The list is then
            // sorted by the current sort column before layout resumes.
            m_VirtualTree.DataSource = getFilteredEntries( m_asyncTaskEntries, long.MinValue, long.MaxValue );
            OnVirtualTreeSortColumnChanged( null, null );

            m_VirtualTree.FocusRow = m_VirtualTree.SelectedRow;
			m_VirtualTree.ResumeLayout();
        }

        /// <summary>
        /// Stores the whole path to the matched node rather than the node alone. A null node leaves
        /// StackStart unchanged.
        /// </summary>
        private void UpdateStackStart( AsyncTaskEntry item, CallTreeNode node )
        {

            if( node == null )
                return;

            //To Get the Complete StackTrace not only the 2 ends
            item.StackStart = GetCallStackAsList( node );
        }

        /// <summary>
        /// Same as UpdateStackStart but for the end stack: a null node leaves StackEnd unchanged.
        /// </summary>
        private void UpdateStackEnd( AsyncTaskEntry item, CallTreeNode node )
        {
            if( node == null )
                return;

            item.StackEnd = GetCallStackAsList( node );

        }

        /// <summary>
        /// Copies node.Path into a new list in enumeration order. The start and end function sorts
        /// compare element 0 of this list.
        /// </summary>
        private List<CallTreeNode> GetCallStackAsList( CallTreeNode node )
        {
            List<CallTreeNode> result = new List<CallTreeNode>();
            foreach( CallTreeNode n in node.Path )
            {
                result.Add( n );
            }
            return result;
        }

        #endregion

        #region Filtered Datasource

        /// <summary>
        /// Lazily caches the selected output's profile info. A value assigned through the setter is
        /// used until the next output switch resets the cache.
        /// </summary>
        public TraceProfileInfo CurrentTPICache
        {
            get
            {
                if( m_TPI == null )
                    m_TPI = CurrentTraceOutputTPICache;
                return m_TPI;
            }
            set
            {
                m_TPI = value;
            }
        }

        /// <summary>
        /// Converts the trace's relative start from ticks to ms, or gives 0 without profile info.
        /// For example, 2,000,000 ticks at 1,000,000 per second gives 2000 ms.
        /// </summary>
        private double RelativeToAbsoluteStartTraceTime
        {
            get
            {
                if( CurrentTPICache == null )
                    return 0;
                return CurrentTPICache.RelativeTraceStartTime / ( CurrentTPICache.ourClockSpeedLong / 1000d ); //in ms
            }
        }

        //Method to filter the data
        private List<AsyncTaskEntry> getFilteredEntries( List<AsyncTaskEntry> getAsyncEntries, Int64 startTime, Int64 endTime )
        {


            Int64 absoluteStartTime = (Int64)RelativeToAbsoluteStartTraceTime; //in ms



            // Keeps entries whose start, counted in ticks from TraceStartTime, lies within
            // startTime and endTime inclusive, so the bounds are ticks as well. A null list gives
            // an empty result, never null.
            List<AsyncTaskEntry> filteredList = new List<AsyncTaskEntry>();
            if( getAsyncEntries == null ) return filteredList;

            foreach( AsyncTaskEntry entry in getAsyncEntries )
            {
                Int64 time = (Int64)( entry.TraceNode.RawData.RelativeStartTimeStamp - CurrentTPICache.TraceStartTime ); //in clocktimebase

                // For example, with TraceStartTime 1000 and a stamp of 1500, the offset is 500 and
                // is kept for the range 0 to 600.
                if( time >= startTime && time <= endTime )
                {
                    filteredList.Add( entry );
                }
            }
            return filteredList;
        }
        #endregion


        #region AsyncEntry connection to TPI

        /// <summary>
        /// A range and path equal to the previous ones only refilter. Otherwise
        /// the range is remembered and, for a different profiler path, the matching combo item is
        /// selected. That selection reloads the entries through SelectedIndexChanged before the
        /// filtering below. Returns null with no output selected, and an empty list when the path
        /// is not in the combo.
        /// </summary>
        internal List<AsyncTaskEntry> LoadTasksInRange( string profilerPath, Int64 startTime, Int64 endTime )
        {

            // Without a selected output there is nothing to filter, which is different from an
            // empty result.
            if( TracePath == null ) { return null; }
            if( m_LastFilterStart == startTime )
            {
                if( m_LastFilterEnd == endTime && TracePath == profilerPath )
                {
                    return getFilteredEntries( m_asyncTaskEntries, startTime, endTime );
                }
            }
            m_LastFilterStart = startTime;
            m_LastFilterEnd = endTime;
            List<AsyncTaskEntry> filtered = new List<AsyncTaskEntry>();
            if( TracePath != profilerPath )
            {
                bool found = false;
                int i;
                for( i = 0; i < m_ToolStripFilterCombo.Items.Count; i++ )
                {

                    // Items are TraceOutputEx objects added by UpdateContent and are matched on
                    // FullPath against the requested profiler path.
                    if( ( m_ToolStripFilterCombo.Items[ i ] as TraceOutputEx ).FullPath == profilerPath )
                    {
                        found = true;
                        break;
                    }
                }
                if( !( found ) )
                    return filtered;
                else
                {
                    //--and display it
                    m_ToolStripFilterCombo.SelectedIndex = i;
                }
            }

            filtered = getFilteredEntries( m_asyncTaskEntries, startTime, endTime );

            // Selection and data updates are suspended while the data source is swapped and
            // sorted, and resumed afterwards, with selection keeping off for the new rows.
            m_VirtualTree.KeepSelection = false;
            m_VirtualTree.SuspendSelectionUpdates();
            m_VirtualTree.SuspendDataUpdate();
            //also update the datasource of our filtered
            m_VirtualTree.DataSource = filtered;
            //and sor it accordingly
            OnVirtualTreeSortColumnChanged( null, null );
            m_VirtualTree.ResumeDataUpdate();
            m_VirtualTree.ResumeSelectionUpdates();

            m_VirtualTree.FocusRow = m_VirtualTree.SelectedRow;

            return filtered;
        }

#endregion
		#region display settings management

		/// <summary>
		/// These interface members have no per-view work. LoadUiSettings reports success without
		/// reading anything, and unit changes are ignored because durations are always shown in ms.
		/// </summary>
		public void LoadUiUpdate( object sender, EventArgs e )
		{
		}

		public void ProcessUnitChange( double multiplicator, string unitName )
		{
			//not needed
		}

		public bool LoadUiSettings( string AppDir )
		{
            return true;
		}

		public void SaveUiSettings( string AppDir )
		{
		}

        public void ChangeColumnPolicy( ColumnAutoSizePolicy policy )
        {
        }

		#endregion
		/// <summary>
		/// Adds one combo item per entry of the global output-to-path map, pairing each output with
		/// its path. When at least one exists, selecting index 0 loads its tasks.
		/// </summary>
		private void UpdateContent()
		{
            m_ToolStripFilterCombo.Items.Clear();

            var attributes = MainClass.TraceOutput2TracePath.Keys;
            foreach (var output in attributes)
            {
                string processpath = MainClass.TraceOutput2TracePath[output];
                TraceOutputEx newOutput = new TraceOutputEx(output, processpath);

                int index = m_ToolStripFilterCombo.Items.Add(newOutput);
            }

            if (m_ToolStripFilterCombo.Items.Count > 0)
                m_ToolStripFilterCombo.SelectedIndex = 0;
		}

        /// <summary>
        /// Gives the TraceOutput of the selected combo item, or null when the combo is empty or its
        /// selection is not a TraceOutputEx.
        /// </summary>
        private TraceOutput CurrentTraceOutput
        {
            get
            {
                if (m_ToolStripFilterCombo.Items.Count > 0)
                {
                    var temp = m_ToolStripFilterCombo.SelectedItem as TraceOutputEx;
                    return temp?.TraceOutput;
                }
                return null;
            }

        }

        /// <summary>
        /// Resolves the selected output's trace folder through the same global map that filled the
        /// combo, or null with no output selected.
        /// </summary>
        private string TracePath
        {
            get
            {
                return CurrentTraceOutput == null ? null : MainClass.TraceOutput2TracePath[CurrentTraceOutput];
            }
        }

        /// <summary>
        /// Looked up in the global map on every call, unlike CurrentTPICache, which caches the
        /// result until the next output switch.
        /// </summary>
        private TraceProfileInfo CurrentTraceOutputTPICache
        {
            get
            {
                return MainClass.TraceOutput2TPI[CurrentTraceOutput];
            }
        }

        /// <summary>
        /// The tree takes a float, so the scale is narrowed from double.
        /// </summary>
        internal void SetTreeScale( double scale )
        {
            m_VirtualTree.ScaleTree( (float)scale );
        }

        private void OnMenuItemSelectAll( object sender, EventArgs e )
        {
            m_VirtualTree.SelectAllRows();
        }

        /// <summary>
        /// A single selection copies just that row; otherwise every selected row is copied. Both
        /// paths use OnGetCellData, so copied text matches the displayed cells.
        /// </summary>
        private void OnMenuItemCopy( object sender, EventArgs e )
        {
            VirtualTreeEx treeView = m_VirtualTree;
            if( treeView.SelectedItems.Count == 1 )
            {
                TraceView.CopyRowAsText<AsyncTaskEntry>( treeView.SelectedRow, new List<Column>(), new GetCellDataHandler( OnGetCellData ) );
                return;
            }
            TraceView.CopyRowsAsText<AsyncTaskEntry>( treeView, new List<Column>(), null, null, new GetCellDataHandler( OnGetCellData ) );
        }

        /// <summary>
        /// Adds one timeline comment per selected entry using the dialog's text and colours. Start
        /// is the ms offset from the trace's absolute start, and duration is TotalTime in ms,
        /// raised to at least 1 ms; for example, 300 ticks at 1,000,000 per second is 0.3 ms and
        /// becomes 1 ms.
        /// </summary>
        private void OnMenuItemAddComment( object sender, EventArgs e )
        {
            SystemEvents.TimeLineMultipleCommentDialog dialog = new SystemEvents.TimeLineMultipleCommentDialog() { ForeColor = Color.Black };
            if( dialog.ShowDialog() == DialogResult.OK )
            {
                VirtualTreeEx treeView = m_VirtualTree;
                List<CommentRange> ranges = new List<CommentRange>();
                foreach( AsyncTaskEntry item in treeView.SelectedItems )
                {
                    double startTime = ( CurrentTraceOutputTPICache.GetAbsoluteTime( item.TraceNode.RawData.RelativeStartTimeStamp ) - CurrentTraceOutputTPICache.AbsoluteStartTime ).TotalMilliseconds;
                    double duration = item.TraceNode.TotalTime / ( CurrentTPICache.ourClockSpeedLong / 1000d );
                    duration = Math.Max( 1d, duration );
                    CommentRange range = new CommentRange() { StartTime = startTime, Duration = duration, ForeColor = dialog.ForeColor, BackColor = dialog.BackColor, Comment = dialog.Comment };
                    ranges.Add( range );
                }
                FormMain.Instance.AddCommentRanges( ranges, null );
            }
        }

        /// <summary>
        /// Selects the combo item holding the given output, which reloads that output's entries
        /// through SelectedIndexChanged. It does nothing when that output is already current or is
        /// not in the combo.
        /// </summary>
        internal void SelectTraceOutput( TraceOutput output )
        {
            if( CurrentTraceOutput == output )
                return;

            for( int i = 0; i < m_ToolStripFilterCombo.Items.Count; i++ )
            {
                if( ( m_ToolStripFilterCombo.Items[ i ] as TraceOutputEx )?.TraceOutput == output )
                {
                    m_ToolStripFilterCombo.SelectedIndex = i;
                    return;
                }
            }
        }

		#region IAnalysisView Members

		/// <summary>
		/// The accessors update the backing delegate without a lock. Each reads the field, builds
		/// the combined or reduced list, and retries if CompareExchange finds that another thread
		/// replaced the field in between.
		/// </summary>
		public event ProgressDelegate LoadProgress
		{
			add
			{
				ProgressDelegate loadProgress;
				ProgressDelegate combined;
				do
				{
					loadProgress = m_LoadProgress;
					combined = (ProgressDelegate)Delegate.Combine( loadProgress, value );
				} while( Interlocked.CompareExchange( ref m_LoadProgress, combined, loadProgress ) != loadProgress );
			}
			remove
			{
				ProgressDelegate loadProgress;
				ProgressDelegate combined;
				do
				{
					loadProgress = m_LoadProgress;
					combined = (ProgressDelegate)Delegate.Remove( loadProgress, value );
				} while( Interlocked.CompareExchange( ref m_LoadProgress, combined, loadProgress ) != loadProgress );
			}
		}

		public event WasCanceledDelegate WasCanceled
		{
			add
			{
				WasCanceledDelegate wasCanceled;
				WasCanceledDelegate combined;
				do
				{
					wasCanceled = m_WasCanceled;
					combined = (WasCanceledDelegate)Delegate.Combine( wasCanceled, value );
				} while( Interlocked.CompareExchange( ref m_WasCanceled, combined, wasCanceled ) != wasCanceled );
			}
			remove
			{
				WasCanceledDelegate wasCanceled;
				WasCanceledDelegate combined;
				do
				{
					wasCanceled = m_WasCanceled;
					combined = (WasCanceledDelegate)Delegate.Remove( wasCanceled, value );
				} while( Interlocked.CompareExchange( ref m_WasCanceled, combined, wasCanceled ) != wasCanceled );
			}
		}

		#endregion

		/// <summary>
		/// Opens the call stack view at the good function node, falling back to the start node when
		/// there is none. With no selected entry it does nothing.
		/// </summary>
		private void OnMenuItemGoToStackStart( object sender, EventArgs e )
		{
			AsyncTaskEntry asyncentry = m_VirtualTree.SelectedItem as AsyncTaskEntry;
			if( asyncentry == null )
				return;
			FormMain fm = FormMain.Instance;

		    CallTreeNode goodNode = asyncentry.GoodFunctionCallTreeNode;
            if (goodNode == null)
                goodNode = asyncentry.StartCallTreeNode;

			fm.ShowCallstackView( goodNode );

		}

		/// <summary>
		/// Opens the call stack view at the selected entry's end node; with no selected entry it
		/// does nothing.
		/// </summary>
		private void ShowStackEnd( object sender, EventArgs e )
		{
			AsyncTaskEntry asyncentry = m_VirtualTree.SelectedItem as AsyncTaskEntry;
			if( asyncentry == null )
				return;
			
			FormMain.Instance.ShowCallstackView( asyncentry.EndCallTreeNode );

		}

		/// <summary>
		/// Wired to the toolbar function button, which OnVirtualTreeSelectionChanged enables only
		/// when exactly one row is selected.
		/// </summary>
		private void CellDoubleClicked(object sender, EventArgs e)
		{
			OnMenuItemGoToStackStart(sender, e);
		}

        /// <summary>
        /// Disposing the components container also disposes the context menu created with it.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Builds the tool strips, context menu and twelve columns, with names and captions taken
        /// from the string pool by id. The End, EndSync, ThreadEnd, StartFunction and EndFunction
        /// columns start inactive, and Duration starts with a descending sort direction. The tree
        /// itself is placed into the layout by the constructor afterwards.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager( typeof( AsyncTasksView ) );
            this.m_TreeListEx = new ToolStripContainer();
            this.m_ToolStripFilterBar = new ToolStrip();
            this.m_ToolStripFilter = new ToolStripTextBox();
            this.m_ShowEverything = new ToolStripButton();
            this.m_ToolStripSeparatorFilter = new ToolStripSeparator();
            this.m_ToolStripFilterCombo = new ToolStripComboBox();
            this.m_ToolStripInfo = new ToolStrip();
            this.m_ToolStripLabelCountCaption = new ToolStripLabel();
            this.m_ToolStripLabelCount = new ToolStripLabel();
            this.m_ToolStripSeparatorInfo = new ToolStripSeparator();
            this.m_ToolStripFunctionButton = new ToolStripButton();
            this.m_ContextMenuStripList = new ContextMenuStrip( this.components );
            this.m_MenuItemSelectAll = new ToolStripMenuItem();
            this.m_MenuItemCopy = new ToolStripMenuItem();
            this.m_MenuSeparator1 = new ToolStripSeparator();
            this.m_MenuItemGoToStackStart = new ToolStripMenuItem();
            this.m_MenuItemGoToStackEnd = new ToolStripMenuItem();
            this.m_MenuSeparator2 = new ToolStripSeparator();
            this.m_MenuItemAddComment = new ToolStripMenuItem();
            this.m_VirtualTree = new VirtualTreeEx();
            this.m_VirtualTreeColumnTaskId = new Column();
            this.m_VirtualTreeColumnStart = new Column();
            this.m_VirtualTreeColumnEnd = new Column();
            this.m_VirtualTreeColumnStartSync = new Column();
            this.m_VirtualTreeColumnEndSync = new Column();
            this.m_VirtualTreeColumnThreadStart = new Column();
            this.m_VirtualTreeColumnThreadEnd = new Column();
            this.m_VirtualTreeColumnGoodFunction = new Column();
            this.m_VirtualTreeColumnDuration = new Column();
            this.m_VirtualTreeColumnStatus = new Column();
            this.m_VirtualTreeColumnStartFunction = new Column();
            this.m_VirtualTreeColumnEndFunction = new Column();
            this.m_TreeListEx.TopToolStripPanel.SuspendLayout();
            this.m_TreeListEx.SuspendLayout();
            this.m_ToolStripFilterBar.SuspendLayout();
            this.m_ToolStripInfo.SuspendLayout();
            this.m_ContextMenuStripList.SuspendLayout();
            ( (ISupportInitialize)this.m_VirtualTree ).BeginInit();
            this.SuspendLayout();
            // 
            // m_TreeListEx
            // 
            this.m_TreeListEx.ContentPanel.Size = new Size( 1032, 315 );
            this.m_TreeListEx.Dock = DockStyle.Fill;
            this.m_TreeListEx.Location = new Point( 0, 0 );
            this.m_TreeListEx.Name = Localization.StringPool.GetString( 3340 );
            this.m_TreeListEx.Size = new Size( 1032, 365 );
            this.m_TreeListEx.TabIndex = 0;
            this.m_TreeListEx.Text = Localization.StringPool.GetString( 3340 );
            this.m_TreeListEx.TopToolStripPanel.Controls.Add( this.m_ToolStripFilterBar );
            this.m_TreeListEx.TopToolStripPanel.Controls.Add( this.m_ToolStripInfo );
            // 
            // m_ToolStripFilterBar
            // 
            this.m_ToolStripFilterBar.Dock = DockStyle.None;
            this.m_ToolStripFilterBar.Items.AddRange( new ToolStripItem[] { this.m_ToolStripFilter, this.m_ShowEverything, this.m_ToolStripSeparatorFilter, this.m_ToolStripFilterCombo } );
            this.m_ToolStripFilterBar.Location = new Point( 3, 0 );
            this.m_ToolStripFilterBar.Name = Localization.StringPool.GetString( 3379 );
            this.m_ToolStripFilterBar.Size = new Size( 559, 25 );
            this.m_ToolStripFilterBar.TabIndex = 0;
            // 
            // m_ToolStripFilter
            // 
            this.m_ToolStripFilter.Name = Localization.StringPool.GetString( 20553 );
            this.m_ToolStripFilter.Size = new Size( 200, 25 );
            // 
            // m_ShowEverything
            // 
            this.m_ShowEverything.CheckOnClick = true;
            this.m_ShowEverything.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_ShowEverything.Image = Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Search;
            this.m_ShowEverything.ImageTransparentColor = Color.Magenta;
            this.m_ShowEverything.Name = Localization.StringPool.GetString( 20628 );
            this.m_ShowEverything.Size = new Size( 23, 22 );
            // 
            // m_ToolStripSeparatorFilter
            // 
            this.m_ToolStripSeparatorFilter.Name = Localization.StringPool.GetString( 4955 );
            this.m_ToolStripSeparatorFilter.Size = new Size( 6, 25 );
            // 
            // m_ToolStripFilterCombo
            // 
            this.m_ToolStripFilterCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_ToolStripFilterCombo.Margin = new Padding( 15, 0, 1, 0 );
            this.m_ToolStripFilterCombo.Name = Localization.StringPool.GetString( 20689 );
            this.m_ToolStripFilterCombo.Size = new Size( 300, 25 );
            // 
            // m_ToolStripInfo
            // 
            this.m_ToolStripInfo.Dock = DockStyle.None;
            this.m_ToolStripInfo.Items.AddRange( new ToolStripItem[] { this.m_ToolStripLabelCountCaption, this.m_ToolStripLabelCount, this.m_ToolStripSeparatorInfo, this.m_ToolStripFunctionButton } );
            this.m_ToolStripInfo.Location = new Point( 3, 25 );
            this.m_ToolStripInfo.Name = Localization.StringPool.GetString( 20754 );
            this.m_ToolStripInfo.Size = new Size( 133, 25 );
            this.m_ToolStripInfo.TabIndex = 1;
            // 
            // m_ToolStripLabelCountCaption
            // 
            this.m_ToolStripLabelCountCaption.Name = Localization.StringPool.GetString( 20775 );
            this.m_ToolStripLabelCountCaption.Size = new Size( 43, 22 );
            this.m_ToolStripLabelCountCaption.Text = Localization.StringPool.GetString( 20806 );
            // 
            // m_ToolStripLabelCount
            // 
            this.m_ToolStripLabelCount.Name = Localization.StringPool.GetString( 20819 );
            this.m_ToolStripLabelCount.Size = new Size( 29, 22 );
            this.m_ToolStripLabelCount.Text = Localization.StringPool.GetString( 20858 );
            // 
            // m_ToolStripSeparatorInfo
            // 
            this.m_ToolStripSeparatorInfo.Margin = new Padding( 10, 0, 0, 0 );
            this.m_ToolStripSeparatorInfo.Name = Localization.StringPool.GetString( 3865 );
            this.m_ToolStripSeparatorInfo.Size = new Size( 6, 25 );
            // 
            // m_ToolStripFunctionButton
            // 
            this.m_ToolStripFunctionButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_ToolStripFunctionButton.Image = Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.CallStackView;
            this.m_ToolStripFunctionButton.ImageTransparentColor = Color.Magenta;
            this.m_ToolStripFunctionButton.Margin = new Padding( 10, 1, 0, 2 );
            this.m_ToolStripFunctionButton.Name = Localization.StringPool.GetString( 20865 );
            this.m_ToolStripFunctionButton.Size = new Size( 23, 22 );
            this.m_ToolStripFunctionButton.Text = Localization.StringPool.GetString( 20928 );
            this.m_ToolStripFunctionButton.Click += new EventHandler( this.CellDoubleClicked );
            // 
            // m_ContextMenuStripList
            // 
            this.m_ContextMenuStripList.Items.AddRange( new ToolStripItem[] { this.m_MenuItemSelectAll, this.m_MenuItemCopy, this.m_MenuSeparator1, this.m_MenuItemGoToStackStart, this.m_MenuItemGoToStackEnd, this.m_MenuSeparator2, this.m_MenuItemAddComment } );
            this.m_ContextMenuStripList.Name = Localization.StringPool.GetString( 1719 );
            this.m_ContextMenuStripList.Size = new Size( 224, 126 );
            // 
            // m_MenuItemSelectAll
            // 
            this.m_MenuItemSelectAll.Name = Localization.StringPool.GetString( 20965 );
            this.m_MenuItemSelectAll.ShortcutKeys = Keys.Control | Keys.A;
            this.m_MenuItemSelectAll.Size = new Size( 223, 22 );
            this.m_MenuItemSelectAll.Text = Localization.StringPool.GetString( 21018 );
            this.m_MenuItemSelectAll.Click += new EventHandler( this.OnMenuItemSelectAll );
            // 
            // m_MenuItemCopy
            // 
            this.m_MenuItemCopy.Name = Localization.StringPool.GetString( 21039 );
            this.m_MenuItemCopy.ShortcutKeys = Keys.Control | Keys.C;
            this.m_MenuItemCopy.Size = new Size( 223, 22 );
            this.m_MenuItemCopy.Text = Localization.StringPool.GetString( 21082 );
            this.m_MenuItemCopy.Click += new EventHandler( this.OnMenuItemCopy );
            // 
            // m_MenuSeparator1
            // 
            this.m_MenuSeparator1.Name = Localization.StringPool.GetString( 2584 );
            this.m_MenuSeparator1.Size = new Size( 220, 6 );
            // 
            // m_MenuItemGoToStackStart
            // 
            this.m_MenuItemGoToStackStart.Name = Localization.StringPool.GetString( 21091 );
            this.m_MenuItemGoToStackStart.Size = new Size( 223, 22 );
            this.m_MenuItemGoToStackStart.Text = Localization.StringPool.GetString( 21142 );
            this.m_MenuItemGoToStackStart.Click += new EventHandler( this.OnMenuItemGoToStackStart );
            // 
            // m_MenuItemGoToStackEnd
            // 
            this.m_MenuItemGoToStackEnd.Name = Localization.StringPool.GetString( 21199 );
            this.m_MenuItemGoToStackEnd.Size = new Size( 223, 22 );
            this.m_MenuItemGoToStackEnd.Text = Localization.StringPool.GetString( 21246 );
            this.m_MenuItemGoToStackEnd.Click += new EventHandler( this.ShowStackEnd );
            // 
            // m_MenuSeparator2
            // 
            this.m_MenuSeparator2.Name = Localization.StringPool.GetString( 3956 );
            this.m_MenuSeparator2.Size = new Size( 220, 6 );
            // 
            // m_MenuItemAddComment
            // 
            this.m_MenuItemAddComment.Name = Localization.StringPool.GetString( 21299 );
            this.m_MenuItemAddComment.Size = new Size( 223, 22 );
            this.m_MenuItemAddComment.Text = Localization.StringPool.GetString( 21376 );
            this.m_MenuItemAddComment.Click += new EventHandler( this.OnMenuItemAddComment );
            // 
            // m_VirtualTree
            // 
            this.m_VirtualTree.AllowAutoScrollMainColumn = false;
            this.m_VirtualTree.CellDataHandler = null;
            this.m_VirtualTree.ColumnCustomizeFormTitle = Localization.StringPool.GetString( 16669 );
            this.m_VirtualTree.Columns.Add( this.m_VirtualTreeColumnTaskId );
            this.m_VirtualTree.Columns.Add( this.m_VirtualTreeColumnStart );
            this.m_VirtualTree.Columns.Add( this.m_VirtualTreeColumnEnd );
            this.m_VirtualTree.Columns.Add( this.m_VirtualTreeColumnStartSync );
            this.m_VirtualTree.Columns.Add( this.m_VirtualTreeColumnEndSync );
            this.m_VirtualTree.Columns.Add( this.m_VirtualTreeColumnThreadStart );
            this.m_VirtualTree.Columns.Add( this.m_VirtualTreeColumnThreadEnd );
            this.m_VirtualTree.Columns.Add( this.m_VirtualTreeColumnGoodFunction );
            this.m_VirtualTree.Columns.Add( this.m_VirtualTreeColumnDuration );
            this.m_VirtualTree.Columns.Add( this.m_VirtualTreeColumnStatus );
            this.m_VirtualTree.Columns.Add( this.m_VirtualTreeColumnStartFunction );
            this.m_VirtualTree.Columns.Add( this.m_VirtualTreeColumnEndFunction );
            this.m_VirtualTree.ContextMenuResetToDefaultsEnabled = true;
            this.m_VirtualTree.DefaultRowStyle = null;
            this.m_VirtualTree.Dock = DockStyle.Fill;
            this.m_VirtualTree.EnableIndentIndication = true;
            this.m_VirtualTree.ExpandOnDoubleClick = false;
            this.m_VirtualTree.HighlightText = null;
            this.m_VirtualTree.IsHighlightingActive = true;
            this.m_VirtualTree.KeepSelection = true;
            this.m_VirtualTree.Location = new Point( 0, 0 );
            this.m_VirtualTree.MinLevel = 0;
            this.m_VirtualTree.Name = Localization.StringPool.GetString( 21413 );
            this.m_VirtualTree.RowEvenStyleBackup = null;
            this.m_VirtualTree.RowOddStyleBackup = null;
            this.m_VirtualTree.RowSelectedUnfocusedStyle.BackColor = Color.DimGray;
            this.m_VirtualTree.RowSelectedUnfocusedStyle.ForeColor = SystemColors.ControlLightLight;
            this.m_VirtualTree.RowStyle.BackColor = Color.White;
            this.m_VirtualTree.ShowIndentIndication = false;
            this.m_VirtualTree.StyleTemplate = StyleTemplate.Classic;
            this.m_VirtualTree.TabIndex = 0;
            this.m_VirtualTree.TurnOffIndentationIndication = false;
            this.m_VirtualTree.UseHierachicSelection = false;
            // 
            // m_VirtualTreeColumnTaskId
            // 
            this.m_VirtualTreeColumnTaskId.Caption = Localization.StringPool.GetString( 21444 );
            this.m_VirtualTreeColumnTaskId.CellStyle.HorzAlignment = StringAlignment.Far;
            this.m_VirtualTreeColumnTaskId.Name = Localization.StringPool.GetString( 19560 );
            this.m_VirtualTreeColumnTaskId.Width = 60;
            // 
            // m_VirtualTreeColumnStart
            // 
            this.m_VirtualTreeColumnStart.Caption = Localization.StringPool.GetString( 21459 );
            this.m_VirtualTreeColumnStart.Name = Localization.StringPool.GetString( 19674 );
            // 
            // m_VirtualTreeColumnEnd
            // 
            this.m_VirtualTreeColumnEnd.Active = false;
            this.m_VirtualTreeColumnEnd.Caption = Localization.StringPool.GetString( 21480 );
            this.m_VirtualTreeColumnEnd.Name = Localization.StringPool.GetString( 19832 );
            // 
            // m_VirtualTreeColumnStartSync
            // 
            this.m_VirtualTreeColumnStartSync.Caption = Localization.StringPool.GetString( 21497 );
            this.m_VirtualTreeColumnStartSync.CellStyle.HorzAlignment = StringAlignment.Far;
            this.m_VirtualTreeColumnStartSync.Name = Localization.StringPool.GetString( 19753 );
            this.m_VirtualTreeColumnStartSync.Width = 80;
            // 
            // m_VirtualTreeColumnEndSync
            // 
            this.m_VirtualTreeColumnEndSync.Active = false;
            this.m_VirtualTreeColumnEndSync.Caption = Localization.StringPool.GetString( 21546 );
            this.m_VirtualTreeColumnEndSync.CellStyle.HorzAlignment = StringAlignment.Far;
            this.m_VirtualTreeColumnEndSync.Name = Localization.StringPool.GetString( 19907 );
            this.m_VirtualTreeColumnEndSync.Width = 80;
            // 
            // m_VirtualTreeColumnThreadStart
            // 
            this.m_VirtualTreeColumnThreadStart.Caption = Localization.StringPool.GetString( 21591 );
            this.m_VirtualTreeColumnThreadStart.CellStyle.HorzAlignment = StringAlignment.Center;
            this.m_VirtualTreeColumnThreadStart.Name = Localization.StringPool.GetString( 19982 );
            this.m_VirtualTreeColumnThreadStart.Width = 80;
            // 
            // m_VirtualTreeColumnThreadEnd
            // 
            this.m_VirtualTreeColumnThreadEnd.Active = false;
            this.m_VirtualTreeColumnThreadEnd.Caption = Localization.StringPool.GetString( 21616 );
            this.m_VirtualTreeColumnThreadEnd.CellStyle.HorzAlignment = StringAlignment.Center;
            this.m_VirtualTreeColumnThreadEnd.Name = Localization.StringPool.GetString( 20049 );
            this.m_VirtualTreeColumnThreadEnd.Width = 80;
            // 
            // m_VirtualTreeColumnGoodFunction
            // 
            this.m_VirtualTreeColumnGoodFunction.Caption = Localization.StringPool.GetString( 21637 );
            this.m_VirtualTreeColumnGoodFunction.Name = Localization.StringPool.GetString( 20112 );
            this.m_VirtualTreeColumnGoodFunction.Width = 400;
            // 
            // m_VirtualTreeColumnDuration
            // 
            this.m_VirtualTreeColumnDuration.Caption = Localization.StringPool.GetString( 21656 );
            this.m_VirtualTreeColumnDuration.CellStyle.HorzAlignment = StringAlignment.Far;
            this.m_VirtualTreeColumnDuration.Name = Localization.StringPool.GetString( 20175 );
            this.m_VirtualTreeColumnDuration.SortDirection = ListSortDirection.Descending;
            this.m_VirtualTreeColumnDuration.Width = 80;
            // 
            // m_VirtualTreeColumnStatus
            // 
            this.m_VirtualTreeColumnStatus.Caption = Localization.StringPool.GetString( 21683 );
            this.m_VirtualTreeColumnStatus.Name = Localization.StringPool.GetString( 19617 );
            // 
            // m_VirtualTreeColumnStartFunction
            // 
            this.m_VirtualTreeColumnStartFunction.Active = false;
            this.m_VirtualTreeColumnStartFunction.Caption = Localization.StringPool.GetString( 21696 );
            this.m_VirtualTreeColumnStartFunction.Name = Localization.StringPool.GetString( 20297 );
            this.m_VirtualTreeColumnStartFunction.Width = 400;
            // 
            // m_VirtualTreeColumnEndFunction
            // 
            this.m_VirtualTreeColumnEndFunction.Active = false;
            this.m_VirtualTreeColumnEndFunction.Caption = Localization.StringPool.GetString( 21719 );
            this.m_VirtualTreeColumnEndFunction.Name = Localization.StringPool.GetString( 20236 );
            this.m_VirtualTreeColumnEndFunction.Width = 400;
            // 
            // AsyncTasksView
            // 
            this.AutoScaleDimensions = new SizeF( 6F, 13F );
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size( 1032, 365 );
            this.Controls.Add( this.m_TreeListEx );
            this.Icon = (Icon)resources.GetObject( Localization.StringPool.GetString( 533 ) );
            this.Name = Localization.StringPool.GetString( 21738 );
            this.TabText = Localization.StringPool.GetString( 21767 );
            this.Text = Localization.StringPool.GetString( 21767 );
            this.m_TreeListEx.TopToolStripPanel.ResumeLayout( false );
            this.m_TreeListEx.TopToolStripPanel.PerformLayout();
            this.m_TreeListEx.ResumeLayout( false );
            this.m_TreeListEx.PerformLayout();
            this.m_ToolStripFilterBar.ResumeLayout( false );
            this.m_ToolStripFilterBar.PerformLayout();
            this.m_ToolStripInfo.ResumeLayout( false );
            this.m_ToolStripInfo.PerformLayout();
            this.m_ContextMenuStripList.ResumeLayout( false );
            ( (ISupportInitialize)this.m_VirtualTree ).EndInit();
            this.ResumeLayout( false );
        }
	}
}
