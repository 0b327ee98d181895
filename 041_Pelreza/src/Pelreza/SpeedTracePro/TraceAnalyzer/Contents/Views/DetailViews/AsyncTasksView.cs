/*
 * Shows asynchronous tasks as a flat, sortable, searchable table in a dockable window, reading
 * them from a task file whose path is built from the selected trace output's path. Choosing an
 * entry in the trace-file combo box parses that file into TaskItem objects, links each task to
 * call-graph nodes of the current TraceData, and binds the time-filtered list to the virtual tree.
 * The tree pulls rows through VirtualTree_GetChildren, which applies the search text, and cell
 * values through VirtualTree_GetCellData, which converts raw timer values per column. Selection
 * changes feed the main form's charts and, through the thread pool, the source view. Other views
 * drive this one by time through GetTasksInRange and SelectNearestTask.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using Infralution.Controls;
using Infralution.Controls.VirtualTree;

using WeifenLuo.WinFormsUI.Docking;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;

using TraceViewer;


namespace Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews
{
    /// <summary>
    /// Window that hosts the task table and implements ITraceView, most of whose members are empty
    /// here.
    /// </summary>
    public class AsyncTasksView : DockContent, ITraceView
    {
        /// <summary>
        /// Cached process timing info behind the Timing property; reset to null whenever another
        /// trace file is selected so the next Timing read looks it up again.
        /// </summary>
        private TraceProcessInfo m_processInfo;

        /// <summary>
        /// Start of the tick range last passed to GetTasksInRange, compared there to detect a
        /// repeated request.
        /// </summary>
        private long m_currentStart;
        /// <summary>
        /// End of the tick range last passed to GetTasksInRange.
        /// </summary>
        private long m_currentEnd;

        /// <summary>
        /// Selected items recorded only while the tree has focus.
        /// </summary>
        private IList m_currentSelection;

        /// <summary>
        /// Trace data set by SetOutputData; its CallGraph is searched when a task file is loaded,
        /// so it must be set before a file is selected.
        /// </summary>
        private TraceData m_traceData;

        public event LoadProgressHandler LoadProgress;
        public event WasCanceledHandler WasCanceled;

        private TraceTree virtualTree;
        private System.Windows.Forms.ToolStripContainer toolStripContainer;
        private System.Windows.Forms.ToolStrip toolStripMain;
        private Infralution.Controls.VirtualTree.Column columnGlobalStart;
        private Infralution.Controls.VirtualTree.Column columnFunction;
        private Infralution.Controls.VirtualTree.Column columnDuration;
        private Infralution.Controls.VirtualTree.Column columnTaskId;
        private Infralution.Controls.VirtualTree.Column columnGlobalEnd;
        private Infralution.Controls.VirtualTree.Column columnThreadEnd;
        private Infralution.Controls.VirtualTree.Column columnGlobalStartMs;
        private Infralution.Controls.VirtualTree.Column columnThreadStart;
        private System.Windows.Forms.ToolStripComboBox comboBoxTraceFiles;
        private System.Windows.Forms.ToolStripTextBox textBoxSearch;
        private System.Windows.Forms.ToolStripButton buttonSearch;
        private System.Windows.Forms.ContextMenuStrip contextMenu;
        private System.Windows.Forms.ToolStripMenuItem menuItemSelectAll;
        private System.Windows.Forms.ToolStripMenuItem menuItemCopy;
        private System.Windows.Forms.ToolStripSeparator separatorMenu1;
        private System.Windows.Forms.ToolStripMenuItem menuItemGoToStackEnd;
        private System.Windows.Forms.ToolStripSeparator separatorMenu2;
        private System.Windows.Forms.ToolStripMenuItem menuItemAnnotate;
        private System.Windows.Forms.ToolStrip toolStripInfo;
        private System.Windows.Forms.ToolStripLabel labelFound;
        private System.Windows.Forms.ToolStripLabel labelFoundCount;
        private System.Windows.Forms.ToolStripSeparator separatorInfo;
        private System.Windows.Forms.ToolStripSeparator separatorMain;
        private Infralution.Controls.VirtualTree.Column columnGlobalEndMs;
        private Infralution.Controls.VirtualTree.Column columnStackStart;
        private Infralution.Controls.VirtualTree.Column columnStackEnd;
        private System.Windows.Forms.ToolStripMenuItem menuItemGoToStackStart;
        private System.Windows.Forms.ToolStripButton buttonShowCallStack;
        private Infralution.Controls.VirtualTree.Column columnState;

        /// <summary>
        /// Debounce timer for the search box; replaced on every keystroke so the search only runs
        /// once typing pauses.
        /// </summary>
        private System.Windows.Forms.Timer m_searchTimer = null;

        /// <summary>
        /// Full, unfiltered task list of the selected file; the tree's DataSource is always a
        /// filtered copy of it.
        /// </summary>
        private List<TaskItem> m_taskItems = null;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public AsyncTasksView()
        {
            // Column names and controls come from InitializeComponent, so it must run before any
            // of the wiring below.
            InitializeComponent();
            // The combo box shows each TracePathItem through its Name property.
            comboBoxTraceFiles.ComboBox.DisplayMember = "Name";
            // Selecting an entry loads its task file, and this includes the selection FillComboBox
            // makes.
            comboBoxTraceFiles.SelectedIndexChanged += ComboBoxTraceFiles_SelectedIndexChanged;
            DockAreas = DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom | DockAreas.Document;
            ShowHint = DockState.Document;
            // Closing only hides the window, so the loaded tasks and settings survive until it is
            // shown again.
            HideOnClose = true;
            // The tree sits in the container's content panel below the two tool strips.
            toolStripContainer.ContentPanel.Controls.Add(virtualTree);
            this.virtualTree.Dock = DockStyle.Fill;
            this.virtualTree.GetChildren += VirtualTree_GetChildren;
            this.virtualTree.GetCellData += VirtualTree_GetCellData;
            this.virtualTree.CellDoubleClick += VirtualTree_CellDoubleClick;
            this.virtualTree.SortColumnChanged += VirtualTree_SortColumnChanged;
            // The root item is the task list itself and is not shown, so the visible rows are the
            // tasks directly.
            this.virtualTree.ShowRootRow = false;
            this.textBoxSearch.TextChanged += TextBoxSearch_TextChanged;
            // Initial sort is by global start time; VirtualTree_SortColumnChanged reads this
            // column whenever data is rebound.
            this.virtualTree.SortColumn = this.columnGlobalStart;
            this.virtualTree.ContextMenuStrip = this.contextMenu;
            this.virtualTree.SelectionChanged += VirtualTree_SelectionChanged;

            this.virtualTree.DeepSearchForFindRow = false;

            // Together with VirtualTree_GetChildren, this makes the tree a single-level list under
            // the hidden root.
            this.virtualTree.GetParent += Tree_GetParent;
        }

        /// <summary>
        /// Double-clicking a row asks the host to locate the task's trace node; rows without a task
        /// or node are ignored.
        /// </summary>
        private void VirtualTree_CellDoubleClick(object sender, EventArgs e)
        {
            try
            {
                TaskItem task = this.virtualTree.SelectedItem as TaskItem;
                if (task == null) return;
                TraceNode node = task.TraceNode;
                if (node == null) return;
                Program.Host.FindTraceNode(node);
            }
            catch (Exception x)
            {
                // Failures are logged rather than shown, so a bad row doesn't break the view.
                MainForm.LogException(x);
            }
        }

        /// <summary>
        /// Supplies the rows under the hidden root: the DataSource list, filtered by the search
        /// text through FilterTask, with the label updated to the number of rows kept.
        /// </summary>
        private void VirtualTree_GetChildren(object sender, GetChildrenEventArgs e)
        {
            List<TaskItem> list = e.Row.Item as List<TaskItem>;
            if (list == null) return;
            // Only the root level has children; task rows get none, so they never expand.
            if (e.Row.Level == 0)
            {
                List<TaskItem> newList = new List<TaskItem>();
                long ticks = 0;
                bool valid = false;
                String pattern = this.textBoxSearch.Text;
                foreach (TaskItem task in list)
                {
                    valid = FilterTask(task, pattern);
                    if (valid)
                    {
                        newList.Add(task);
                        ticks += task.TraceNode.TimerTicks;
                    }
                }
                Double duration = (Double)ticks / (Double)Timing.TimerPeriodInNanoseconds * 1000;

                // Count is formatted with group separators, for example 12345 becomes "12,345" in
                // an English culture.
                this.labelFoundCount.Text = newList.Count.ToString("N0");

                e.Children = newList;
            }

        }

        /// <summary>
        /// Decides whether a task stays in the table for the current search text. When the search
        /// button is checked every task stays and the text is only highlighted; otherwise the task
        /// must match by function name or task ID.
        /// </summary>
        private bool FilterTask(TaskItem task, String subFilter)
        {
            bool valid = false;
            if (this.buttonSearch.Checked)
            {
                return true;
            }
            else
            {
                valid = true;
                if (valid)
                {
                    // When DeviceFileUtils.IsEmptyAfterTrimmingStars accepts the pattern, every
                    // task passes.
                    if (DeviceFileUtils.IsEmptyAfterTrimmingStars(subFilter))
                    {
                        return true;
                    }

                    // The lower-cased pattern is wrapped in double quotes before it goes to
                    // TextMatcher.WildcardMatch, and the function name is lower-cased as well, so
                    // the name match ignores case.
                    String combinedPattern = "\"" + subFilter.ToLower() + "\"";
                    if (TextMatcher.WildcardMatch(combinedPattern, task.FunctionName.ToLower()))
                    {
                        valid = true;
                    }
                    else if (TextMatcher.WildcardMatch(combinedPattern, task.TaskId.ToString()))
                    {
                        valid = true;
                    }
                    else
                        valid = false;

                }
                return valid;
            }
        }

        /// <summary>
        /// Fills each visible cell from its TaskItem, choosing the value and format by the column's
        /// Name, which must equal the Name set in InitializeComponent (for example "ColumnTaskID");
        /// an unknown name leaves the cell empty.
        /// </summary>
        private void VirtualTree_GetCellData(object sender, GetCellDataEventArgs e)
        {
            try
            {
                // GDI+ text rendering is switched off on both row styles before any value is set.
                e.CellData.OddStyle.CompatibleTextRendering = false;
                e.CellData.EvenStyle.CompatibleTextRendering = false;

                TaskItem task = e.Row.Item as TaskItem;
                if (task == null) return;

                switch (e.Column.Name)
                {
                    case "ColumnTaskID":
                        {
                            int value = task.TaskId;
                            e.CellData.Value = value;
                            e.CellData.Format = "n0";
                            break;
                        }
                    // Wall-clock start time, converted from timer ticks by the selected process
                    // info and shown with milliseconds.
                    case "ColumnGlobalStart":
                        {
                            DateTime value = SelectedProcessInfo.GetDateFromTicks(task.TraceNode.Data.StartTimer);
                            e.CellData.Value = value;
                            e.CellData.Format = "dd.MM.yy HH:mm:ss.fff";
                            break;
                        }
                    case "ColumnGlobalEnd":
                        {
                            DateTime value = SelectedProcessInfo.GetDateFromTicks(task.TraceNode.Data.EndTimer);
                            e.CellData.Value = value;
                            e.CellData.Format = "dd.MM.yy HH:mm:ss.fff";
                            break;
                        }
                    // Raw timer value scaled as ticks / TimerPeriodInNanoseconds * 1000; for
                    // example 5,000,000 ticks with a period value of 10,000,000 gives 500 and is
                    // shown as "500.000".
                    case "ColumnGlobalStartMs":
                        {
                            var value = (Double)task.TraceNode.Data.StartTimer / (Double)Timing.TimerPeriodInNanoseconds * 1000;
                            e.CellData.Value = value;
                            e.CellData.Format = "n3";
                            break;
                        }
                    case "ColumnGlobalEndMs":
                        {
                            var value = (Double)task.TraceNode.Data.EndTimer / (Double)Timing.TimerPeriodInNanoseconds * 1000;
                            e.CellData.Value = value;
                            e.CellData.Format = "n3";
                            break;
                        }
                    case "ColumnThreadStart":
                        {
                            e.CellData.Value = task.ThreadStart;
                            break;
                        }
                    case "ColumnThreadEnd":
                        {
                            e.CellData.Value = task.ThreadEnd;
                            break;
                        }
                    // Resolved function nodes show their method name with the main form's styling;
                    // otherwise the raw function text from the file is shown.
                    case "ColumnFunction":
                        {
                            CallNode2 node = task.FunctionNode;
                            if (node != null)
                            {
                                e.CellData.Value = node.MethodName;
                                MainForm.FormatCellData(e, node);
                            }
                            else
                            {
                                e.CellData.Value = task.FunctionText;
                            }
                            break;
                        }
                    // Uses the same scaling as the millisecond columns, applied to the node's tick
                    // count.
                    case "ColumnDuration":
                        {
                            var value = (Double)task.TraceNode.TimerTicks / (Double)Timing.TimerPeriodInNanoseconds * 1000;
                            e.CellData.Value = value;
                            e.CellData.Format = "n3";
                            break;
                        }
                    case "ColumnState":
                        {
                            e.CellData.Value = GetStatusText(task.Status);
                            break;
                        }
                    // Prefers the parent of the function node, then the stack-start node found at
                    // load time, and finally the raw stack text read from the file.
                    case "ColumnStackStart":
                        {
                            CallNode2 node = task.FunctionNode?.Parent;
                            if (node != null)
                            {
                                e.CellData.Value = node.Name;
                                MainForm.FormatCellData(e, node);
                            }
                            else
                            {
                                node = task.StackStartNode;
                                if (node != null)
                                {
                                    e.CellData.Value = node.Name;
                                    e.CellData.ToolTip = node.ToolTipText;
                                    MainForm.FormatCellData(e, node);
                                }
                                else
                                {
                                    e.CellData.ToolTip = task.StackStartText;
                                    e.CellData.Value = task.StackStartText;
                                }
                            }
                            break;
                        }
                    // Shows the stack-end node found at load time, or the raw text when no
                    // call-graph node matched.
                    case "ColumnStackEnd":
                        {
                            CallNode2 node = task.StackEndNode;
                            if (node != null)
                            {
                                e.CellData.Value = node.Name;
                                e.CellData.ToolTip = node.ToolTipText;
                                MainForm.FormatCellData(e, node);
                            }
                            else
                            {
                                e.CellData.ToolTip = task.StackEndText;
                                e.CellData.Value = task.StackEndText;
                            }
                            break;
                        }
                }
            }
            catch { }
        }

        /// <summary>
        /// Maps the numeric task state to display text: 0 to 3 have names, and any other value
        /// shows "unknown".
        /// </summary>
        private object GetStatusText(int status)
        {
            switch (status)
            {
                case 0:
                    return "Element";
                case 1:
                    return "Task create";
                case 2:
                    return "Task start";
                case 3:
                    return "Task end";

            }
            return "unknown";
        }

        /// <summary>
        /// Sorts the bound list in place by the current sort column, then reassigns it so the tree
        /// rebuilds its rows. It is also called directly with null arguments after new data is
        /// bound, so fresh data follows the active sort.
        /// </summary>
        private void VirtualTree_SortColumnChanged(object sender, EventArgs e)
        {
            try
            {
                var tree = this.virtualTree;
                List<TaskItem> source = tree.DataSource as List<TaskItem>;
                if (source == null) return;
                // Each comparison result is multiplied by this sign, so -1 reverses the order for
                // descending sorts.
                int direction = tree.SortColumn.SortDirection == ListSortDirection.Ascending ? 1 : -1;
                switch (tree.SortColumn.Name)
                {
                    case "ColumnTaskID":
                        {
                            source.Sort((task1, task2) => Math.Sign(task1.TaskId - task2.TaskId) * direction);
                            break;
                        }
                    case "ColumnState":
                        {
                            source.Sort((task1, task2) => Math.Sign(task1.Status - task2.Status) * direction);
                            break;
                        }
                    // The date and millisecond variants show the same timer value, so both sort by
                    // raw StartTimer.
                    case "ColumnGlobalStart":
                    case "ColumnGlobalStartMs":
                        {
                            source.Sort((task1, task2) => Math.Sign(task1.TraceNode.Data.StartTimer - task2.TraceNode.Data.StartTimer) * direction);
                            break;
                        }
                    case "ColumnGlobalEnd":
                    case "ColumnGlobalEndMs":
                        {
                            source.Sort((task1, task2) => Math.Sign(task1.TraceNode.Data.EndTimer - task2.TraceNode.Data.EndTimer) * direction);
                            break;
                        }
                    case "ColumnThreadStart":
                        {
                            source.Sort((task1, task2) => Math.Sign(task1.ThreadStart - task2.ThreadStart) * direction);
                            break;
                        }
                    case "ColumnThreadEnd":
                        {
                            source.Sort((task1, task2) => Math.Sign(task1.ThreadEnd - task2.ThreadEnd) * direction);
                            break;
                        }
                    case "ColumnFunction":
                        {
                            source.Sort((task1, task2) => String.Compare(task1.FunctionName, task2.FunctionName) * direction);
                            break;
                        }
                    case "ColumnDuration":
                        {
                            source.Sort((task1, task2) => Math.Sign(task1.TraceNode.TimerTicks - task2.TraceNode.TimerTicks) * direction);
                            break;
                        }
                    // Call-path columns sort by the name of the first entry in the stack list
                    // built by ConvertToStackEntryList.
                    case "ColumnStackStart":
                        {
                            source.Sort((task1, task2) => String.Compare(task1.StackStart[0].Name, task2.StackStart[0].Name) * direction);
                            break;
                        }
                    case "ColumnStackEnd":
                        {
                            source.Sort((task1, task2) => String.Compare(task1.StackEnd[0].Name, task2.StackEnd[0].Name) * direction);
                            break;
                        }
                    default: break;
                }
                // Reassigning the same list refreshes the rows; if a comparison throws, the catch
                // below skips this step.
                this.virtualTree.DataSource = source;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sends the start times of all selected tasks to the main form's charts, schedules a
        /// source-view update, and enables the call-stack button only for a single selection.
        /// </summary>
        private void VirtualTree_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                var tree = this.virtualTree;
                // Focus is captured before the chart update so it can be given back to the tree
                // afterwards.
                var focused = tree.Focused;
                if (tree.Focused)
                {
                    m_currentSelection = tree.SelectedItems;
                }
                List<double> timestamps = new List<double>();
                foreach (TaskItem task in tree.SelectedItems)
                {
                    // Each timestamp becomes milliseconds since TimerBaseForPublication, the same
                    // base MenuItemAnnotate_Click uses for its annotations.
                    DateTime timestamp = SelectedProcessInfo.GetDateFromTicks(task.TraceNode.Data.StartTimer);
                    double value = (timestamp - SelectedProcessInfo.TimerBaseForPublication).TotalMilliseconds;
                    timestamps.Add(value);
                }
                // The source-view update is queued to the thread pool and marshalled back, so it
                // runs after this handler has finished.
                bool success = ThreadPool.QueueUserWorkItem(TimerThreadPoolFunc);
                MainForm.Instance.UpdateCharts(timestamps, StringTable.ReadString(20493), true);
                if (focused)
                {
                    bool b = tree.Focus();
                }
                buttonShowCallStack.Enabled = tree.SelectedItems.Count == 1;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs on a pool thread and only posts UpdateSourceView to the UI thread with BeginInvoke,
        /// because the tree and source view must be touched from the UI thread.
        /// </summary>
        private void TimerThreadPoolFunc(Object data)
        {
            IAsyncResult res = this.BeginInvoke(new EventHandler(UpdateSourceView));
        }

        /// <summary>
        /// Points the source view at the file of the selected task, using the function node when
        /// present and the stack-start node otherwise; it does nothing when either lookup yields
        /// null.
        /// </summary>
        private void UpdateSourceView(object sender, EventArgs e)
        {
            try
            {
                TaskItem task = this.virtualTree.SelectedItem as TaskItem;
                if (task == null)
                {
                    return;
                }
                CallNode2 node = task.FunctionNode ?? task.StackStartNode;
                if (node == null)
                {
                    return;
                }
                Settings.FormMain.SourceView.CurrentLocation = TraceSession2.Clock.ProfileLookup.FindFirst(node.Data.FilePath);
            }
            catch (Exception x)
            {
                MainForm.LogException(x);
            }
        }

        /// <summary>
        /// Highlights the given timestamp by changing the current selection.
        /// </summary>
        /// <param name="timestamp"></param>
        public void SelectNearestTask(double timestamp)
        {
            // Remains null when there are no tasks, in which case the selection is cleared.
            object item = null;
            double difference = double.MaxValue;
            foreach (TaskItem task in m_taskItems)
            {
                // Timestamp in the same unit as the caller's value: ticks since measurement start
                // divided by TimerPeriodInNanoseconds / 1000. For example 2,500 ticks, a start of
                // 500 ticks and a period value of 1,000 give 2,000 / 1 = 2,000.
                double taskTimestamp = (task.TraceNode.Data.StartTimer - Timing.MeasurementStartsInTicks) / (Timing.TimerPeriodInNanoseconds / 1000d);
                double currentDifference = Math.Abs(taskTimestamp - timestamp);
                // Strict comparison keeps the first of two equally near tasks.
                if (currentDifference < difference)
                {
                    difference = currentDifference;
                    item = task;
                }
            }
            var tree = this.virtualTree;
            // The handler is detached while selecting so this externally driven selection doesn't
            // push timestamps back to the charts or reschedule the source view.
            tree.SelectionChanged -= VirtualTree_SelectionChanged;
            tree.SelectedItem = item;
            tree.SelectionChanged += VirtualTree_SelectionChanged;
        }

        /// <summary>
        /// Each keystroke clears the selection, highlights the text in the function and global-end
        /// columns, and restarts the debounce timer, so ApplySearch only runs once typing has
        /// paused for the interval.
        /// </summary>
        private void TextBoxSearch_TextChanged(object sender, EventArgs e)
        {
            this.virtualTree.SelectedItem = null;
            this.virtualTree.HighlightColumns = new List<string>();
            this.virtualTree.HighlightColumns.Clear();
            this.virtualTree.HighlightColumns.Add(this.columnFunction.Name);
            this.virtualTree.HighlightColumns.Add(this.columnGlobalEnd.Name);
            this.virtualTree.HighlightText = this.textBoxSearch.Text;
            if (m_searchTimer != null)
            {
                m_searchTimer.Stop();
                m_searchTimer.Dispose();
            }
            m_searchTimer = new System.Windows.Forms.Timer();
            // The interval is 100 ms in both search modes.
            m_searchTimer.Interval = this.buttonSearch.Checked ? 100 : 100;
            m_searchTimer.Tick += SearchTimer_Tick;
            m_searchTimer.Start();
        }

        /// <summary>
        /// One-shot: the timer is stopped before the search so it fires once per pause in typing.
        /// </summary>
        private void SearchTimer_Tick(object sender, EventArgs e)
        {
            m_searchTimer.Stop();
            ApplySearch(null, null);
        }

        /// <summary>
        /// A null sender comes from the debounce timer. In highlight mode this only repaints the
        /// cells with the new highlight text; otherwise UpdateRows rebuilds the rows, so
        /// VirtualTree_GetChildren filters them again.
        /// </summary>
        private void ApplySearch(object sender, EventArgs e)
        {
            try
            {
                TextMatcher.SetWaitCursor(this);
                bool highlightOnly;
                if (this.buttonSearch.Checked)
                {
                    highlightOnly = sender == null;
                }
                else
                {
                    highlightOnly = false;
                }
                if (highlightOnly)
                {
                    this.virtualTree.UpdateRowData();
                }
                else
                {
                    this.virtualTree.UpdateRows();
                }
            }
            finally
            {
                // The wait cursor is reset in finally, so a failing tree update doesn't leave it
                // showing.
                TextMatcher.ResetWaitCursor(this);
            }
        }


        /// <summary>
        /// Unbinds and clears the tree; with all set, the trace-file list is emptied as well. The
        /// trace data reference is dropped in both cases.
        /// </summary>
        public void CleanUp(bool all)
        {
            if (this.virtualTree.DataSource != null)
            {
                this.virtualTree.DataSource = null;
                this.virtualTree.UpdateRows();
            }
            if (all)
            {
                this.comboBoxTraceFiles.Items.Clear();
            }
            m_traceData = null;
        }
        /// <summary>
        /// Stores the trace data before FillComboBox, because selecting the first file there loads
        /// its tasks and searches m_traceData.CallGraph.
        /// </summary>
        public void SetOutputData(TraceData data, bool doEverything)
        {
            m_traceData = data;
            FillComboBox();
        }

        /// <summary>
        /// Loads the task file of the newly selected trace output, links every task to call-graph
        /// nodes for its start and end stacks, and binds all tasks to the tree in the current sort
        /// order.
        /// </summary>
        private void ComboBoxTraceFiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clears the cached timing so Timing is looked up again for the new trace output.
            m_processInfo = null;
            string path = CurrentPath + StringTable.ReadString(20514);
            // Without the task file the method returns and the previously loaded tasks stay bound.
            if (!File.Exists(path))
            {
                return;
            }
            // Opened read-only with a 1 MB buffer, and with ReadWrite sharing so another process
            // holding the file open for writing doesn't block the read.
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1024 * 1024))
            using (StreamReader reader = new StreamReader(stream))
            {
                List<TaskItem> data = TraceOutputParser.ReadTasks(reader);
                m_taskItems = data;
            }
            foreach (TaskItem task in m_taskItems)
            {
                NodeList<CallNode2> nodes = new NodeList<CallNode2>();
                // Change notifications on call nodes stay off during the lookups and are switched
                // back on after each task.
                CallNode2.NotifyChanges = false;
                if (m_traceData.CallGraph.FindNodes(task.StackStartText, true, -1, ref nodes))
                {
                    // Of all nodes matching the stack-start text, the one on the task's start
                    // thread wins; without one, the first match is used.
                    CallNode2 node = ((List<CallNode2>)nodes).Find(n => n.Data.ThreadId == task.ThreadStart);
                    if (node != null)
                    {
                        SetStackStart(task, node);
                    }
                    else
                    {
                        SetStackStart(task, ((List<CallNode2>)nodes)[0]);
                    }
                }
                if (m_traceData.CallGraph.FindNodes(task.StackEndText, true, -1, ref nodes))
                {
                    // The same rule applies to the end stack, matched against the thread the task
                    // ended on.
                    CallNode2 node = ((List<CallNode2>)nodes).Find(n => n.Data.ThreadId == task.ThreadEnd);
                    if (node != null)
                    {
                        SetStackEnd(task, node);
                    }
                    else
                    {
                        SetStackEnd(task, ((List<CallNode2>)nodes)[0]);
                    }
                }
                CallNode2.NotifyChanges = true;
            }
            this.virtualTree.SuspendLayout();
            // The full tick range lets FilterTasks keep every task.
            this.virtualTree.DataSource = FilterTasks(m_taskItems, long.MinValue, long.MaxValue);
            // Null arguments are fine here because the sort handler only reads the tree.
            VirtualTree_SortColumnChanged(null, null);
            this.virtualTree.FocusRow = this.virtualTree.SelectedRow;
            this.virtualTree.ResumeLayout();
        }
        /// <summary>
        /// Replaces the task's start stack with the parent chain of the given node; a null node
        /// leaves the task unchanged.
        /// </summary>
        private void SetStackStart(TaskItem task, CallNode2 node)
        {
            if (node == null)
            {
                return;
            }
            task.StackStart = ConvertToStackEntryList(node);
        }

        /// <summary>
        /// Replaces the task's end stack with the parent chain of the given node; a null node
        /// leaves the task unchanged.
        /// </summary>
        private void SetStackEnd(TaskItem task, CallNode2 node)
        {
            if (node == null)
            {
                return;
            }
            task.StackEnd = ConvertToStackEntryList(node);
        }

        /// <summary>
        /// Copies the node's Parents enumeration, in its order, into a new list that the sort
        /// handler indexes at 0.
        /// </summary>
        private List<CallNode2> ConvertToStackEntryList(CallNode2 entry)
        {
            List<CallNode2> list = new List<CallNode2>();
            foreach (CallNode2 current in entry.Parents)
            {
                list.Add(current);
            }
            return list;
        }
        /// <summary>
        /// Agent thread-yield time in the same unit as the task timestamps, or 0 when no timing
        /// info is available.
        /// </summary>
        private double ThreadYieldInMicroseconds
        {
            get
            {
                if (Timing == null)
                    return 0;
                return Timing.ThreadYieldForAgent / (Timing.TimerPeriodInNanoseconds / 1000d);
            }
        }

        /// <summary>
        /// Filters the list of async tasks by their start time.
        /// </summary>
        /// <param name="list"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        private List<TaskItem> FilterTasks(List<TaskItem> list, long start, long end)
        {
            // Reads the yield time from the selected process info, so Timing must resolve for the
            // current selection.
            double yieldTime = ThreadYieldInMicroseconds;
            List<TaskItem> list2 = new List<TaskItem>();
            // A null list gives an empty result rather than null.
            if (list == null)
            {
                return list2;
            }
            foreach (TaskItem task in list)
            {
                // Ticks since measurement start; both bounds are inclusive, so a task exactly at
                // start or end is kept.
                long numTicks = task.TraceNode.Data.StartTimer - Timing.MeasurementStartsInTicks;
                if (numTicks < start || numTicks > end)
                {
                    continue;
                }
                list2.Add(task);
            }
            return list2;
        }

        /// <summary>
        /// Filters the async tasks of the given trace file by time.
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        internal List<TaskItem> GetTasksInRange(string filename, long start, long end)
        {
            // Returns null when no trace file is selected, which is distinct from an empty result.
            if (CurrentPath == null)
            {
                return null;
            }
            // Same range and file as last time: the filtered list is returned without touching the
            // tree.
            if (m_currentStart == start && m_currentEnd == end && CurrentPath == filename)
            {
                return FilterTasks(m_taskItems, start, end);
            }
            // The range is recorded before the file lookup, so it is stored even when the file is
            // not found below.
            m_currentStart = start;
            m_currentEnd = end;
            List<TaskItem> data = new List<TaskItem>();
            if (CurrentPath != filename)
            {
                bool found = false;
                int i = 0;
                for (; i < comboBoxTraceFiles.Items.Count; i++)
                {
                    TracePathItem item = comboBoxTraceFiles.Items[i] as TracePathItem;
                    if (item.FullPath == filename)
                    {
                        found = true;
                        break;
                    }
                }
                // An unknown file gives an empty list and leaves the tree as it was.
                if (!found)
                {
                    return data;
                }
                // Changing the index raises SelectedIndexChanged, which reloads m_taskItems before
                // they are filtered below.
                comboBoxTraceFiles.SelectedIndex = i;
            }
            data = FilterTasks(m_taskItems, start, end);
            // Selection is not kept across the rebind, and view state is saved and restored around
            // it; data updates are suspended while the list is swapped and resorted.
            this.virtualTree.KeepSelection = false;
            this.virtualTree.SaveViewState();
            this.virtualTree.SuspendDataUpdate();
            this.virtualTree.DataSource = data;
            VirtualTree_SortColumnChanged(null, null);
            this.virtualTree.ResumeDataUpdate();
            this.virtualTree.RestoreViewState();
            this.virtualTree.FocusRow = this.virtualTree.SelectedRow;
            return data;
        }

        /// <summary>
        /// Interface functionality for UI updating.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void LoadUiUpdate(object sender, EventArgs e)
        {
            // No UI update here
        }

        /// <summary>
        /// Interface functionality for unit multiplicator changes.
        /// </summary>
        /// <param name="multiplicator"></param>
        /// <param name="unitName"></param>
        public void ProcessUnitChange(double multiplicator, string unitName)
        {
            // No change here
        }

        /// <summary>
        /// Interface implementation for loading GUI settings.
        /// </summary>
        /// <param name="AppDir"></param>
        /// <returns></returns>
        public bool LoadUiSettings(string AppDir)
        {
            // No GUI settings to apply
            return true;
        }

        /// <summary>
        /// Interface implementation for saving settings
        /// </summary>
        /// <param name="AppDir"></param>
        public void SaveUiSettings(string AppDir)
        {
        }

        /// <summary>
        /// Interface functionality for Virtual Tree
        /// </summary>
        /// <param name="policy"></param>
        public void ChangeColumnPolicy(ColumnAutoSizePolicy policy)
        {
        }

        /// <summary>
        /// Fill the combo box, which shows available async task files, with associated stuff.
        /// </summary>
        private void FillComboBox()
        {
            comboBoxTraceFiles.Items.Clear();
            foreach (Pelreza.SpeedTrace.Migration.TraceOutputV1_3.TraceOutput memory in Program.TraceOutput2TracePath.Keys)
            {
                string path = Program.TraceOutput2TracePath[memory];
                TracePathItem o = new TracePathItem(memory, path);
                int num = comboBoxTraceFiles.Items.Add(o);
            }
            if (comboBoxTraceFiles.Items.Count > 0)
            {
                comboBoxTraceFiles.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// The TraceOutput of the selected combo entry, or null when the list is empty or nothing
        /// is selected.
        /// </summary>
        private Pelreza.SpeedTrace.Migration.TraceOutputV1_3.TraceOutput SelectedTraceOutput
        {
            get
            {
                if (comboBoxTraceFiles.Items.Count > 0)
                {
                    TracePathItem item = comboBoxTraceFiles.SelectedItem as TracePathItem;
                    if (item == null)
                    {
                        return null;
                    }
                    return item.TraceOutput;
                }
                return null;
            }
        }

        /// <summary>
        /// Full path of the selected trace output, or null when nothing is selected; the task file
        /// path is built from it.
        /// </summary>
        private string CurrentPath
        {
            get
            {
                if (SelectedTraceOutput == null)
                    return null;
                string fullPath = Program.TraceOutput2TracePath[SelectedTraceOutput];
                return fullPath;
            }
        }

        /// <summary>
        /// Timing info used for tick conversions, filled lazily from SelectedProcessInfo and
        /// cleared when the file selection changes; the setter overrides the cache until the next
        /// file change.
        /// </summary>
        public TraceProcessInfo Timing
        {
            get
            {
                if (m_processInfo == null)
                {
                    m_processInfo = SelectedProcessInfo;
                }
                return m_processInfo;
            }
            set
            {
                m_processInfo = value;
            }
        }

        /// <summary>
        /// Looked up fresh on each read, unlike Timing, which caches its first result.
        /// </summary>
        private TraceProcessInfo SelectedProcessInfo
        {
            get
            {
                return Program.TraceOutput2TPI[SelectedTraceOutput];
            }
        }

        /// <summary>
        /// The tree takes a single-precision factor.
        /// </summary>
        internal void SetZoom(Double zoomFactor)
        {
            virtualTree.SetZoom((Single)zoomFactor);
        }

        private void MenuItemSelectAll_Click(object sender, EventArgs e)
        {
            this.virtualTree.SelectAllRows();
        }

        /// <summary>
        /// Copies through VirtualTree_GetCellData so the clipboard text uses the same values as the
        /// visible cells; a single selection copies the selected row, otherwise the copy works on
        /// the whole tree.
        /// </summary>
        private void MenuItemCopy_Click(object sender, EventArgs e)
        {
            var tree = this.virtualTree;
            if (tree.SelectedItems.Count == 1)
            {
                Pelreza.SpeedTrace.TraceAnalyzer.TraceView.CopySingleRowToClipboard<TaskItem>(tree.SelectedRow, new List<Column>(), VirtualTree_GetCellData);
            }
            else
            {
                Pelreza.SpeedTrace.TraceAnalyzer.TraceView.CopyRowsToClipboard<TaskItem>(tree, new List<Column>(), null, null, VirtualTree_GetCellData);
            }
        }

        /// <summary>
        /// After a color is chosen, turns each selected task into a chart annotation at its start
        /// time with its duration and the dialog's color and scales.
        /// </summary>
        private void MenuItemAnnotate_Click(object sender, EventArgs e)
        {
            ColorPickerDialog dlg = new ColorPickerDialog() { Color = System.Drawing.Color.Black };
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                var tree = this.virtualTree;
                List<ChartPoint> annotations = new List<ChartPoint>();
                foreach (TaskItem task in tree.SelectedItems)
                {
                    DateTime timestamp = SelectedProcessInfo.GetDateFromTicks(task.TraceNode.Data.StartTimer);
                    // Milliseconds since TimerBaseForPublication, matching the timestamps
                    // VirtualTree_SelectionChanged sends to the charts.
                    double timestampInMs = (timestamp - SelectedProcessInfo.TimerBaseForPublication).TotalMilliseconds;
                    double duration = task.TraceNode.TimerTicks / (Timing.TimerPeriodInNanoseconds / 1000d);
                    // Duration is raised to at least 1, so for example 0.3 becomes 1.
                    duration = Math.Max(1, duration);
                    ChartPoint annotation = new ChartPoint()
                    {
                        Timestamp = timestampInMs,
                        Duration = duration,
                        Color = dlg.Color,
                        XScale = dlg.XScale,
                        YScale = dlg.YScale
                    };
                    annotations.Add(annotation);
                }
                MainForm.Instance.UpdateSelection(annotations, null);
            }
        }

        /// <summary>
        /// Selects the desired item in the combobox which contains all trace files that can be displayed.
        /// </summary>
        /// <param name="traceOutput">The trace output to be selected.</param>
        internal void SelectTraceOutput(Pelreza.SpeedTrace.Migration.TraceOutputV1_3.TraceOutput traceOutput)
        {
            if (SelectedTraceOutput == traceOutput)
                return;
            for (int i = 0; i < comboBoxTraceFiles.Items.Count; i++)
            {
                TracePathItem item = comboBoxTraceFiles.Items[i] as TracePathItem;
                if (item != null && item.TraceOutput == traceOutput)
                {
                    comboBoxTraceFiles.SelectedIndex = i;
                    return;
                }
            }
        }

        #region Load Events
        /// <summary>
        /// Navigates to the function node, or the stack-start node when there is none, which is the
        /// same preference UpdateSourceView uses.
        /// </summary>
        private void MenuItemGoToStackStart_Click(object sender, EventArgs e)
        {
            TaskItem task = this.virtualTree.SelectedItem as TaskItem;
            if (task == null) return;
            MainForm.Instance.NavigateToNode(task.FunctionNode ?? task.StackStartNode);
        }

        /// <summary>
        /// Navigates to the stack-end node found when the file was loaded.
        /// </summary>
        private void MenuItemGoToStackEnd_Click(object sender, EventArgs e)
        {
            TaskItem task = this.virtualTree.SelectedItem as TaskItem;
            if (task == null) return;
            MainForm.Instance.NavigateToNode(task.StackEndNode);
        }

        /// <summary>
        /// The toolbar button reuses the context-menu action; VirtualTree_SelectionChanged enables
        /// it only for a single selection.
        /// </summary>
        private void ButtonShowCallStack_Click(object sender, EventArgs e)
        {
            MenuItemGoToStackStart_Click(sender, e);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // The components container owns the context menu created with it, so disposing the
            // container also disposes the menu.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AsyncTasksView));
            this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this.toolStripMain = new System.Windows.Forms.ToolStrip();
            this.textBoxSearch = new System.Windows.Forms.ToolStripTextBox();
            this.buttonSearch = new System.Windows.Forms.ToolStripButton();
            this.separatorMain = new System.Windows.Forms.ToolStripSeparator();
            this.comboBoxTraceFiles = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripInfo = new System.Windows.Forms.ToolStrip();
            this.labelFound = new System.Windows.Forms.ToolStripLabel();
            this.labelFoundCount = new System.Windows.Forms.ToolStripLabel();
            this.separatorInfo = new System.Windows.Forms.ToolStripSeparator();
            this.buttonShowCallStack = new System.Windows.Forms.ToolStripButton();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItemSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.separatorMenu1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemGoToStackStart = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemGoToStackEnd = new System.Windows.Forms.ToolStripMenuItem();
            this.separatorMenu2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemAnnotate = new System.Windows.Forms.ToolStripMenuItem();
            this.virtualTree = new TraceViewer.TraceTree();
            this.columnTaskId = new Infralution.Controls.VirtualTree.Column();
            this.columnGlobalStart = new Infralution.Controls.VirtualTree.Column();
            this.columnGlobalEnd = new Infralution.Controls.VirtualTree.Column();
            this.columnGlobalStartMs = new Infralution.Controls.VirtualTree.Column();
            this.columnGlobalEndMs = new Infralution.Controls.VirtualTree.Column();
            this.columnThreadStart = new Infralution.Controls.VirtualTree.Column();
            this.columnThreadEnd = new Infralution.Controls.VirtualTree.Column();
            this.columnFunction = new Infralution.Controls.VirtualTree.Column();
            this.columnDuration = new Infralution.Controls.VirtualTree.Column();
            this.columnState = new Infralution.Controls.VirtualTree.Column();
            this.columnStackStart = new Infralution.Controls.VirtualTree.Column();
            this.columnStackEnd = new Infralution.Controls.VirtualTree.Column();
            this.toolStripContainer.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer.SuspendLayout();
            this.toolStripMain.SuspendLayout();
            this.toolStripInfo.SuspendLayout();
            this.contextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.virtualTree)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStripContainer.ContentPanel
            // 
            this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size(1032, 315);
            this.toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer.Name = "toolStripContainer1";
            this.toolStripContainer.Size = new System.Drawing.Size(1032, 365);
            this.toolStripContainer.TabIndex = 0;
            this.toolStripContainer.Text = "toolStripContainer1";
            // 
            // toolStripContainer.TopToolStripPanel
            // 
            this.toolStripContainer.TopToolStripPanel.Controls.Add(this.toolStripMain);
            this.toolStripContainer.TopToolStripPanel.Controls.Add(this.toolStripInfo);
            // 
            // toolStripMain
            // 
            this.toolStripMain.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.textBoxSearch,
            this.buttonSearch,
            this.separatorMain,
            this.comboBoxTraceFiles});
            this.toolStripMain.Location = new System.Drawing.Point(3, 0);
            this.toolStripMain.Name = "toolStripMain";
            this.toolStripMain.Size = new System.Drawing.Size(559, 25);
            this.toolStripMain.TabIndex = 0;
            // 
            // textBoxSearch
            //   
            this.textBoxSearch.Name = "textBoxSearch";
            this.textBoxSearch.Size = new System.Drawing.Size(200, 25);
            // 
            // buttonSearch
            // 
            this.buttonSearch.CheckOnClick = true;
            this.buttonSearch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonSearch.Image = TraceViewer.Icons.Search;
            this.buttonSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonSearch.Name = "buttonSearch";
            this.buttonSearch.Size = new System.Drawing.Size(23, 22);
            // 
            // separatorMain
            // 
            this.separatorMain.Name = "separatorMain";
            this.separatorMain.Size = new System.Drawing.Size(6, 25);
            // 
            // comboBoxTraceFiles
            // 
            this.comboBoxTraceFiles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTraceFiles.Margin = new System.Windows.Forms.Padding(15, 0, 1, 0);
            this.comboBoxTraceFiles.Name = "comboBoxTraceFiles";
            this.comboBoxTraceFiles.Size = new System.Drawing.Size(300, 25);
            // 
            // toolStripInfo
            // 
            this.toolStripInfo.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStripInfo.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.labelFound,
            this.labelFoundCount,
            this.separatorInfo,
            this.buttonShowCallStack});
            this.toolStripInfo.Location = new System.Drawing.Point(3, 25);
            this.toolStripInfo.Name = "toolStripInfo";
            this.toolStripInfo.Size = new System.Drawing.Size(133, 25);
            this.toolStripInfo.TabIndex = 1;
            // 
            // labelFound
            // 
            this.labelFound.Name = "labelFound";
            this.labelFound.Size = new System.Drawing.Size(43, 22);
            this.labelFound.Text = "Found: ";
            // 
            // labelFoundCount
            // 
            this.labelFoundCount.Name = "labelFoundCount";
            this.labelFoundCount.Size = new System.Drawing.Size(29, 22);
            this.labelFoundCount.Text = "toolStripLabel1";
            // 
            // separatorInfo
            // 
            this.separatorInfo.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.separatorInfo.Name = "separatorInfo";
            this.separatorInfo.Size = new System.Drawing.Size(6, 25);
            // 
            // buttonShowCallStack
            // 
            this.buttonShowCallStack.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonShowCallStack.Image = TraceViewer.Icons.CallStackView;
            this.buttonShowCallStack.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonShowCallStack.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.buttonShowCallStack.Name = "buttonShowCallStack";
            this.buttonShowCallStack.Size = new System.Drawing.Size(23, 22);
            this.buttonShowCallStack.Text = "Highlight call stack of selected task.";
            this.buttonShowCallStack.Click += new System.EventHandler(this.ButtonShowCallStack_Click);
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemSelectAll,
            this.menuItemCopy,
            this.separatorMenu1,
            this.menuItemGoToStackStart,
            this.menuItemGoToStackEnd,
            this.separatorMenu2,
            this.menuItemAnnotate});
            this.contextMenu.Name = "contextMenuStrip1";
            this.contextMenu.Size = new System.Drawing.Size(224, 126);
            // 
            // menuItemSelectAll
            // 
            this.menuItemSelectAll.Name = "menuItemSelectAll";
            this.menuItemSelectAll.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
            this.menuItemSelectAll.Size = new System.Drawing.Size(223, 22);
            this.menuItemSelectAll.Text = "Select all";
            this.menuItemSelectAll.Click += new System.EventHandler(this.MenuItemSelectAll_Click);
            // 
            // menuItemCopy
            // 
            this.menuItemCopy.Name = "menuItemCopy";
            this.menuItemCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.menuItemCopy.Size = new System.Drawing.Size(223, 22);
            this.menuItemCopy.Text = "Copy";
            this.menuItemCopy.Click += new System.EventHandler(this.MenuItemCopy_Click);
            // 
            // separatorMenu1
            // 
            this.separatorMenu1.Name = "separatorMenu1";
            this.separatorMenu1.Size = new System.Drawing.Size(220, 6);
            // 
            // menuItemGoToStackStart
            // 
            this.menuItemGoToStackStart.Name = "menuItemGoToStackStart";
            this.menuItemGoToStackStart.Size = new System.Drawing.Size(223, 22);
            this.menuItemGoToStackStart.Text = "Go to start of call stack";
            this.menuItemGoToStackStart.Click += new System.EventHandler(this.MenuItemGoToStackStart_Click);
            // 
            // menuItemGoToStackEnd
            // 
            this.menuItemGoToStackEnd.Name = "menuItemGoToStackEnd";
            this.menuItemGoToStackEnd.Size = new System.Drawing.Size(223, 22);
            this.menuItemGoToStackEnd.Text = "Go to end of call stack";
            this.menuItemGoToStackEnd.Click += new System.EventHandler(this.MenuItemGoToStackEnd_Click);
            // 
            // separatorMenu2
            // 
            this.separatorMenu2.Name = "separatorMenu2";
            this.separatorMenu2.Size = new System.Drawing.Size(220, 6);
            // 
            // menuItemAnnotate
            // 
            this.menuItemAnnotate.Name = "menuItemAnnotate";
            this.menuItemAnnotate.Size = new System.Drawing.Size(223, 22);
            this.menuItemAnnotate.Text = "Annotate in time line ...";
            this.menuItemAnnotate.Click += new System.EventHandler(this.MenuItemAnnotate_Click);
            // 
            // virtualTree
            // 
            this.virtualTree.AllowAutoScrollMainColumn = false;
            this.virtualTree.CellDataOverride = null;
            this.virtualTree.ColumnCustomizeFormTitle = "Customize \"Async\" table columns";
            this.virtualTree.Columns.Add(this.columnTaskId);
            this.virtualTree.Columns.Add(this.columnGlobalStart);
            this.virtualTree.Columns.Add(this.columnGlobalEnd);
            this.virtualTree.Columns.Add(this.columnGlobalStartMs);
            this.virtualTree.Columns.Add(this.columnGlobalEndMs);
            this.virtualTree.Columns.Add(this.columnThreadStart);
            this.virtualTree.Columns.Add(this.columnThreadEnd);
            this.virtualTree.Columns.Add(this.columnFunction);
            this.virtualTree.Columns.Add(this.columnDuration);
            this.virtualTree.Columns.Add(this.columnState);
            this.virtualTree.Columns.Add(this.columnStackStart);
            this.virtualTree.Columns.Add(this.columnStackEnd);
            this.virtualTree.ContextMenuResetToDefaultsEnabled = true;
            this.virtualTree.HighlightStyle = null;
            this.virtualTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.virtualTree.EnableIndentIndication = true;
            this.virtualTree.ExpandOnDoubleClick = false;
            this.virtualTree.HighlightText = null;
            this.virtualTree.IsHighlightingActive = true;
            this.virtualTree.KeepSelection = true;
            this.virtualTree.Location = new System.Drawing.Point(0, 0);
            this.virtualTree.IndentOffset = 0;
            this.virtualTree.Name = "VirtualTree";
            this.virtualTree.RowEvenStyleBackup = null;
            this.virtualTree.RowOddStyleBackup = null;
            this.virtualTree.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
            this.virtualTree.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.virtualTree.RowStyle.BackColor = System.Drawing.Color.White;
            this.virtualTree.ShowFilterRow = false;
            this.virtualTree.StyleTemplate = (Infralution.Controls.VirtualTree.StyleTemplate)3;
            this.virtualTree.TabIndex = 0;
            this.virtualTree.UseAlternatingColors = false;
            this.virtualTree.UseHierachicSelection = false;
            // 
            // columnTaskId
            // 
            this.columnTaskId.Caption = "Task";
            this.columnTaskId.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnTaskId.Name = "ColumnTaskID";
            this.columnTaskId.Width = 60;
            // 
            // columnGlobalStart
            // 
            this.columnGlobalStart.Caption = "Global Start";
            this.columnGlobalStart.Name = "ColumnGlobalStart";
            // 
            // columnGlobalEnd
            // 
            this.columnGlobalEnd.Active = false;
            this.columnGlobalEnd.Caption = "Global End";
            this.columnGlobalEnd.Name = "ColumnGlobalEnd";
            // 
            // columnGlobalStartMs
            // 
            this.columnGlobalStartMs.Caption = "Global Start [ms]";
            this.columnGlobalStartMs.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnGlobalStartMs.Name = "ColumnGlobalStartMs";
            this.columnGlobalStartMs.Width = 80;
            // 
            // columnGlobalEndMs
            // 
            this.columnGlobalEndMs.Active = false;
            this.columnGlobalEndMs.Caption = "Global End [ms]";
            this.columnGlobalEndMs.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnGlobalEndMs.Name = "ColumnGlobalEndMs";
            this.columnGlobalEndMs.Width = 80;
            // 
            // columnThreadStart
            // 
            this.columnThreadStart.Caption = "Thread ID";
            this.columnThreadStart.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.columnThreadStart.Name = "ColumnThreadStart";
            this.columnThreadStart.Width = 80;
            // 
            // columnThreadEnd
            // 
            this.columnThreadEnd.Active = false;
            this.columnThreadEnd.Caption = "End Thread ID";
            this.columnThreadEnd.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.columnThreadEnd.Name = "ColumnThreadEnd";
            this.columnThreadEnd.Width = 80;
            // 
            // columnFunction
            // 
            this.columnFunction.Caption = "Function";
            this.columnFunction.Name = "ColumnFunction";
            this.columnFunction.Width = 400;
            // 
            // columnDuration
            // 
            this.columnDuration.Caption = "Duration [µs]";
            this.columnDuration.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnDuration.Name = "ColumnDuration";
            this.columnDuration.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.columnDuration.Width = 80;
            // 
            // columnState
            // 
            this.columnState.Caption = "State";
            this.columnState.Name = "ColumnState";
            // 
            // columnStackStart
            // 
            this.columnStackStart.Active = false;
            this.columnStackStart.Caption = "Call Path Start";
            this.columnStackStart.Name = "ColumnStackStart";
            this.columnStackStart.Width = 400;
            // 
            // columnStackEnd
            // 
            this.columnStackEnd.Active = false;
            this.columnStackEnd.Caption = "Call Path End";
            this.columnStackEnd.Name = "ColumnStackEnd";
            this.columnStackEnd.Width = 400;
            // 
            // AsyncTasksView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1032, 365);
            this.Controls.Add(this.toolStripContainer);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "AsyncTasksView";
            this.TabText = "Async Tasks";
            this.Text = "Async Tasks";
            this.toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.PerformLayout();
            this.toolStripContainer.ResumeLayout(false);
            this.toolStripContainer.PerformLayout();
            this.toolStripMain.ResumeLayout(false);
            this.toolStripMain.PerformLayout();
            this.toolStripInfo.ResumeLayout(false);
            this.toolStripInfo.PerformLayout();
            this.contextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.virtualTree)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Every item reports the root as its parent, which keeps rows one level deep, matching
        /// VirtualTree_GetChildren.
        /// </summary>
        private void Tree_GetParent(object sender, GetParentEventArgs e)
        {
            e.Parent = this.virtualTree.RootItem;
        }
    }
}
