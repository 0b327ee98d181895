/*
 * Shows captured debug-output events in a sortable, filterable virtual tree and links the selected
 * rows to the host's chart, stack view and hex view. A thread-pool load parses a tab-separated
 * ".drtds" text file, plus binary payloads from an ".drtiod" index file, into m_queryResult.
 * UpdateResult then binds that list as the tree's DataSource and re-applies the current sort.
 * Whenever rows are rebuilt, the tree passes the list to GetChildren, which keeps only records
 * that pass Match (time range and filter text), and GetCellData formats each visible cell. The
 * ITimelineView members drive the sequence: SetSiteFilter starts a load, ClearFilters binds the
 * result, and RefreshChart empties the tree.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using System.IO;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Controls;
using Pelreza.RuntimeAnalyzer.Forms;
using System.Linq;
using Pelreza.Common;
using Pelreza.SpeedTrace.TraceAnalyzer;

namespace Analysis
{
    /// <summary>
    /// represents the debug output control
    /// </summary>
    internal sealed class DebugOutputPage :
            TreeResultControl,
            ITimelineView,
            IDisposable
    {
        /// <summary>
        /// file stream to read captured debug output data
        /// </summary>
        private FileStream m_debugOutputFileStream;

        /// <summary>
        /// timer to delay search action
        /// </summary>
        private Timer m_timerSearch;

        //query operation fields
        /// <summary>
        /// result of background query operation
        /// </summary>
        private List<ThreadEventRecord> m_queryResult;

        /// <summary>
        /// container
        /// </summary>
        private System.Windows.Forms.ToolStripContainer toolStripContainerDebugOutput;
        /// <summary>
        /// toolstrip for debug output highlighting options
        /// </summary>
        private System.Windows.Forms.ToolStrip toolStripDebugOutput;
        /// <summary>
        /// empty toolstrip label
        /// </summary>
        private System.Windows.Forms.ToolStripLabel toolStripRuler;
        /// <summary>
        /// label for the filter textbox
        /// </summary>
        private System.Windows.Forms.ToolStripLabel toolStripLabel6;
        /// <summary>
        /// filter textbox
        /// </summary>
        private System.Windows.Forms.ToolStripTextBox toolStripTextBoxFilterDebugOutput;
        /// <summary>
        /// button used for instant filtering
        /// </summary>
        private System.Windows.Forms.ToolStripButton toolStripButtonDebugOutputInstantFilter;
        /// <summary>
        /// virtual tree columns
        /// </summary>
        private Infralution.Controls.VirtualTree.Column columnDebugOutputTime;
        /// <summary>
        /// virtual tree columns
        /// </summary>
        private Infralution.Controls.VirtualTree.Column columnDebugOutputAbsoluteTime;
        /// <summary>
        /// virtual tree columns
        /// </summary>
        private Infralution.Controls.VirtualTree.Column columnDebugOutputThread;
        /// <summary>
        /// virtual tree columns
        /// </summary>
        private Infralution.Controls.VirtualTree.Column columnDebugOutputMessage;
        /// <summary>
        /// virtual tree columns
        /// </summary>
        private Infralution.Controls.VirtualTree.Column columnDebugOutputStack;
        /// <summary>
        /// display for extended debug output invivo events
        /// </summary>
        private VirtualTreeEx virtualTreeExDebugOutput;
        /// <summary>
        /// separator for hexeditor button
        /// </summary>
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        /// <summary>
        /// button to show hex editor window
        /// </summary>
        private System.Windows.Forms.ToolStripButton toolStripButtonShowHexEditor;
        /// <summary>
        /// container for components that are used by this class
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// times in the backtrack result
        /// </summary>
        private List<DateTime> m_markTimes = new List<DateTime>();

        /// <summary>
        /// ctor
        /// </summary>
        internal DebugOutputPage(IAnalysisContext context)
            : base(context)
        {
            // Must run first: every following line uses the tree, columns and tool strip items
            // that InitializeComponent creates.
            InitializeComponent();

            //init treeview
            this.virtualTreeExDebugOutput.ShowRootRow = false;
            // The root row's item is the DataSource list, so this handler is where rows get
            // filtered each time the tree rebuilds its rows.
            this.virtualTreeExDebugOutput.GetChildren += new GetChildrenHandler(virtualTreeDebugOutput_GetChildren);
            // Replaces the null handler set in InitializeComponent; cells are formatted on demand,
            // only when they are shown.
            this.virtualTreeExDebugOutput.CellDataHandler = new GetCellDataHandler(virtualTreeDebugOutput_GetCellData);

            //dock/anchor
            this.virtualTreeExDebugOutput.Dock = System.Windows.Forms.DockStyle.Fill;

            //sort column
            this.virtualTreeExDebugOutput.SortColumn = columnDebugOutputTime;

            //show control
            this.virtualTreeExDebugOutput.Visible = true;

            //indent
            this.virtualTreeExDebugOutput.IndentOffset = -20;

            //context menu
            this.virtualTreeExDebugOutput.SortColumnChanged += new EventHandler(virtualTreeExDebugOutput_SortColumnChanged);
            this.virtualTreeExDebugOutput.ContextMenuStrip = ResultActivityControlContextMenuStrip;
            // InitializeComponent only creates and configures the tree; it becomes visible inside
            // the tool strip container here.
            this.toolStripContainerDebugOutput.ContentPanel.Controls.Add(this.virtualTreeExDebugOutput);

            // SetZoom reads InnerTreeControls, so it can only run once the tree field is assigned.
            SetZoom(1.0d);
            this.virtualTreeExDebugOutput.HighlightColumns.Clear();
            // Only thread, message and stack cells highlight the filter text that TextChanged
            // stores in HighlightText; the time columns are left out.
            this.virtualTreeExDebugOutput.HighlightColumns.Add(columnDebugOutputThread.Name);
            this.virtualTreeExDebugOutput.HighlightColumns.Add(columnDebugOutputMessage.Name);
            this.virtualTreeExDebugOutput.HighlightColumns.Add(columnDebugOutputStack.Name);

            // Double click and the hex editor button both open the hex view in front; a selection
            // change shows it with showImmediately set to false.
            this.virtualTreeExDebugOutput.CellDoubleClick += new EventHandler(VirtualTreeExDebugOutput_CellDoubleClick);
            virtualTreeExDebugOutput.SelectionChanged += new EventHandler(virtualTreeExDebugOutput_SelectionChanged);
        }

        /// <summary>
        /// return select color
        /// </summary>
        protected override Color SelectionColor
        {
            get
            {
                // Alpha 0 makes the colour fully transparent while keeping the LawnGreen RGB
                // values; it is handed to the host's highlight calls.
                return Color.FromArgb(0, Color.LawnGreen);
            }
        }

        public override void OnTimeRangeChanged(TimeRangeEventArgs e)
        {
            base.OnTimeRangeChanged(e);
            // Rebuilding the rows runs GetChildren again, so Match applies the new time range and
            // relative times are recomputed.
            this.virtualTreeExDebugOutput.UpdateRows(); //update relative time
        }

        void virtualTreeExDebugOutput_SelectionChanged(object sender, EventArgs e)
        {
            // Updates the hex view for the focused record; records without binary Data are ignored
            // by DumpDebugOutputEx.
            var item = this.virtualTreeExDebugOutput.SelectedItem as ThreadEventRecord;
            DumpDebugOutputEx(item, false);
            // Both chart calls and the swap of m_markTimes run under the host's chart lock, so
            // code that takes the same lock sees either the old marks or the new ones, never a
            // half-updated state.
            lock (host.ChartSyncObject)
            {
                // The previous marks are passed to HighlightRanges before being replaced.
                host.HighlightRanges(m_markTimes, SelectionColor);
                // Collects the AbsoluteTime of every selected record, e.g. three selected rows
                // give three mark times; OfType skips items that are not records.
                m_markTimes = this.virtualTreeExDebugOutput.SelectedItems.OfType<ThreadEventRecord>().Select(r => r.AbsoluteTime).ToList();
                host.HighlightTimes(m_markTimes, SelectionColor);
            }

            // Only the single SelectedItem's stack is shown, even when several rows are selected.
            var stackInfo = GetSelectedStackSiteInfo();
            if (stackInfo == null)
                return;
            host.JobDispatcher.ShowStackAndSource(stackInfo, string.Empty, host.Options, "DebugOutput - Trigger Stack", null);
        }

        /// <summary>
        /// event file extension is ".drtds"
        /// </summary>
        public override string StatusText
        {
            get
            {
                // SetSiteFilter also uses this value to derive the data file path from any capture
                // path.
                return ".drtds";
            }
        }

        /// <summary>
        /// virtual trees contained in this control
        /// </summary>
        public override List<VirtualTreeEx> InnerTreeControls
        {
            get
            {
                // Builds a new one-element list on each call; after Dispose its element is null.
                return new List<VirtualTreeEx>(
                    new VirtualTreeEx[] { this.virtualTreeExDebugOutput });
            }
        }

        public override void SetZoom(double unit)
        {
            // Null trees are dropped before the host's zoom helper sees the list.
            var treecontrols = this.InnerTreeControls.Where(t => t != null).ToList();
            base.SetZoom(unit);
            host.CommonTools.SetZoom(treecontrols, unit);
        }

        /// <summary>
        /// called when user clicks copy node with callstack to clipboard
        /// </summary>
        protected override void CopyFunctionName(VirtualTreeEx vT)
        {
            var stackInfo = GetSelectedStackSiteInfo();
            if (stackInfo == null)
                return;
            // Copies only the top frame's method name without arguments.
            Clipboard.SetText(stackInfo.Stack[0].MethodNameWithoutArgs);
        }

        /// <summary>
        /// exports a caption and its content as csv file to the hard disk
        /// </summary>
        protected override void CopyMultipleRows(VirtualTreeEx tree, List<Column> selectedColumns, GetCellDataHandler handler)
        {
            CommonTools.ExportCompleteInfoToAscii<ThreadEventRecord>(tree, selectedColumns, handler);
        }

        /// <summary>
        /// called when user clicks export selected rows as csv
        /// </summary>
        protected override void CopySingleRow(VirtualTreeEx vT, List<Column> selectedColumns, GetCellDataHandler handler)
        {
            CommonTools.CopySingleRow<ThreadEventRecord>(vT.SelectedRow, selectedColumns, handler);
        }

        /// <summary>
        /// ITimelineView member
        /// </summary>
        void ITimelineView.SetSiteFilter(string path, int[] namecollector)
        {
            // Swaps whatever extension the path has, e.g. "cap.etl" becomes "cap.drtds".
            path = Path.ChangeExtension(path, StatusText);
            // The array element is the shared counter that the background load decrements when it
            // ends.
            AddNewDataToModel(path, namecollector);
        }

        /// <summary>
        /// ITimelineView member
        /// </summary>
        void ITimelineView.ClearFilters()
        {
            // Binds whatever list the background load has stored in m_queryResult at this moment.
            UpdateResult();
        }

        /// <summary>
        /// ITimelineView member
        /// </summary>
        void ITimelineView.ExportData()
        {
            // Drops only the reference to the loaded records; the tree keeps its DataSource until
            // it is cleared.
            m_queryResult = null;
        }

        /// <summary>
        /// ITimelineView member
        /// </summary>
        void ITimelineView.RefreshChart()
        {
            ClearAndUpdateControls();
        }

        /// <summary>
        /// sets the data shown in the debug output tree
        /// </summary>
        private void SetDataSource(List<ThreadEventRecord> data)
        {
            this.virtualTreeExDebugOutput.DataSource = data;
        }

        /// <summary>
        /// sorts the shown data by the selected sort column
        /// </summary>
        private void virtualTreeExDebugOutput_SortColumnChanged(object sender, EventArgs e)
        {
            // Sorts the bound list in place and reassigns it so the tree rebuilds its rows; any
            // exception is swallowed, leaving the current view as it is.
            try
            {
                var dataList = this.virtualTreeExDebugOutput.DataSource as List<ThreadEventRecord>;
                if (dataList == null)
                    return;

                // Each comparer multiplies its sign by this factor: +1 for ascending, -1 for
                // descending.
                var direction = this.virtualTreeExDebugOutput.SortColumn.SortDirection == ListSortDirection.Ascending ? 1 : -1;

                switch (this.virtualTreeExDebugOutput.SortColumn.Name)
                {
                    case "columnDebugOutputThread":
                        dataList.Sort((x, y) => CompareByThread(x, y, direction));
                        break;
                    case "columnDebugOutputAbsoluteTime":
                    case "columnDebugOutputTime":
                        // Both time columns sort by Time, because Time and AbsoluteTime come from
                        // the same raw timestamp. Math.Sign reduces the long difference to -1, 0
                        // or 1 so it fits an int; e.g. 5000 vs 3000 in descending order gives 1 *
                        // -1 = -1.
                        dataList.Sort((x, y) => Math.Sign(x.Time - y.Time) * direction);
                        break;
                    case "columnDebugOutputMessage":
                        // string.Compare ranks a null message before any string.
                        dataList.Sort((x, y) => string.Compare(x.Message, y.Message) * direction);
                        break;
                    case "columnDebugOutputStack":
                        dataList.Sort((x, y) => CompareByStack(x, y, direction));
                        break;
                }

                // An unknown sort column leaves the order unchanged, but the list is still
                // rebound.
                this.virtualTreeExDebugOutput.DataSource = dataList;
            }
            catch
            {
            }
        }

        /// <summary>
        /// compares two items by the rank of their threads, then by time
        /// </summary>
        private int CompareByThread(ThreadEventRecord x, ThreadEventRecord y, int direction)
        {
            // Each comparison does a linear search of host.ThreadList, so the cost grows with the
            // thread count.
            var threadX = host.ThreadList.FirstOrDefault(t => t.ThreadId == x.NumericThreadId);
            var threadY = host.ThreadList.FirstOrDefault(t => t.ThreadId == y.NumericThreadId);

            // When neither thread is known, the numeric IDs decide, and equal IDs fall back to
            // time.
            if (threadX == null && threadY == null)
            {
                if (x.NumericThreadId == y.NumericThreadId)
                    return Math.Sign(x.Time - y.Time) * direction;
                return Math.Sign(x.NumericThreadId - y.NumericThreadId) * direction;
            }
            if (threadX == null)
                return direction;
            if (threadY == null)
                return -direction;
            if (threadX.Rank == threadY.Rank)
                return Math.Sign(x.Time - y.Time) * direction;
            // Lower Rank sorts first in ascending order, e.g. ranks 2 and 5 give Math.Sign(-3) * 1
            // = -1.
            return Math.Sign(threadX.Rank - threadY.Rank) * direction;
        }

        /// <summary>
        /// compares two items by the top method of their call stacks, then by time
        /// </summary>
        private int CompareByStack(ThreadEventRecord x, ThreadEventRecord y, int direction)
        {
            var methodX = string.Empty;
            var methodY = string.Empty;

            // Compares the fully qualified name of the top instruction-pointer frame; a missing
            // stack or function info counts as an empty name, which sorts before any name.
            if (x != null && x.StackSite?.IPStack?.Count > 0)
                methodX = x.StackSite.IPStack[0].FunctionInfo?.FullQualifiedMethodName ?? string.Empty;

            if (y != null && y.StackSite?.IPStack?.Count > 0)
                methodY = y.StackSite.IPStack[0].FunctionInfo?.FullQualifiedMethodName ?? string.Empty;

            var result = string.Compare(methodX, methodY);
            if (result == 0)
                return Math.Sign(x.Time - y.Time);
            return result * direction;
        }

        /// <summary>
        /// provides the cell content of the debug output tree
        /// </summary>
        private void virtualTreeDebugOutput_GetCellData(object sender, GetCellDataEventArgs e)
        {
            try
            {
                // Turns off GDI+ compatible rendering for both odd and even row styles before any
                // value is set.
                e.CellData.OddStyle.CompatibleTextRendering = false;
                e.CellData.EvenStyle.CompatibleTextRendering = false;

                var item = e.Row.Item as ThreadEventRecord;
                // Cells stay empty for any row item that is not a record; exceptions below are
                // swallowed, which also leaves the cell empty.
                if (item == null)
                    return;

                switch (e.Column.Name)
                {
                    case "columnDebugOutputAbsoluteTime":
                        // Six fractional digits show microseconds.
                        e.CellData.Value = item.AbsoluteTime.ToString("HH:mm:ss.ffffff");
                        break;
                    case "columnDebugOutputTime":
                        // Converts clock ticks to milliseconds, e.g. Time 3,000,000 with
                        // ClockSpeed 1,000,000 shows as "3,000.00" under the N2 format.
                        e.CellData.Value = item.Time / host.ClockSpeed * 1000d;
                        e.CellData.Format = "{0:N2}";
                        break;
                    case "columnDebugOutputThread":
                        // The thread ID text is parsed to a number and resolved to a display name
                        // by the host.
                        var threadId = CommonTools.StringToLint(item.ThreadID);
                        e.CellData.Value = host.GetFunctionNameById(threadId);
                        break;
                    case "columnDebugOutputMessage":
                        var columnWidth = columnDebugOutputMessage.Width;
                        var fontSize = this.virtualTreeExDebugOutput.Font.Size;
                        // Estimates how many characters fit: 2 × width / font size, e.g. a
                        // 400-pixel column at 8.25 pt gives (int)96.97 = 96 characters; shorter
                        // messages are shown whole.
                        var visibleLength = Math.Min(item.Message.Length, (int)(2 * columnWidth / fontSize));
                        // Non-printable characters are replaced so tabs, line breaks and control
                        // codes cannot distort the cell.
                        e.CellData.Value = new string(item.Message.Substring(0, visibleLength).Select(ToPrintableChar).ToArray());
                        break;
                    case "columnDebugOutputStack":
                        var stackText = host.CommonTools.GetStackText(item.StackSite, 40, null);
                        if (!string.IsNullOrEmpty(stackText))
                        {
                            // The cell shows the formatted stack, styled by its top frame, and the
                            // tooltip shows the raw text.
                            e.CellData.Value = CommonTools.FormatStackText(stackText);
                            if (item.StackSite.Stack.Count > 0)
                                host.CommonTools.ApplyStackFrameStyle(e, item.StackSite.Stack[0]);
                            e.CellData.ToolTip = stackText;
                        }
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// replaces control and other non printable characters by '.'
        /// </summary>
        private static char ToPrintableChar(char c)
        {
            // Keeps printable ASCII (32–126) and every character from 160 up; control characters,
            // DEL and the 128–159 range all become '.', e.g. a tab.
            if (c >= ' ' && (c <= '~' || c >= 160))
                return c;
            return '.';
        }

        /// <summary>
        /// Index file that sits next to the data file and holds the binary payloads that records
        /// reference by file offset.
        /// </summary>
        const string m_debugOutputIndexFileExtension = ".drtiod";
        private string IndexedEventsHeapFileExtension { get { return m_debugOutputIndexFileExtension; } }

        /// <summary>
        /// loads a debug output file (drtds) and returns
        /// its ThreadEventRecords
        /// </summary>
        /// <param name="path">path of debug output file</param>
        private List<ThreadEventRecord> LoadDebugOutputFile(string path)
        {
            var res = new List<ThreadEventRecord>();
            // A missing data file yields an empty list, not an error.
            if (!File.Exists(path)) return res;

            string filenameDebugOutputIndexFile = Path.ChangeExtension(path, IndexedEventsHeapFileExtension);
            // The stream is kept in a field because CreateDebugOutputItem reads binary payloads
            // from it; it is closed and cleared once parsing ends.
            if (File.Exists(filenameDebugOutputIndexFile))
                m_debugOutputFileStream = new FileStream(filenameDebugOutputIndexFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1024 * 1024);

            // Records are separated by "~\n", so a message may contain plain line breaks.
            var traceLines = host.CommonTools.ReadEntireFileAsString(path, 0L, 0L).Split(new[] { "~\n" }, StringSplitOptions.None);

            foreach (var traceLine in traceLines)
            {
                try
                {
                    // Trailing '\r' and then '\0' are trimmed before the record is split into
                    // tab-separated columns.
                    var columns = traceLine.TrimEnd(new[] { '\r' }).TrimEnd(new[] { '\0' }).Split('\t');

                    // Records with fewer than four columns, such as an empty piece after the last
                    // separator, are skipped.
                    if (columns.Length < 4) continue;

                    var item = CreateDebugOutputItem(columns);

                    //add record to list
                    res.Add(item);
                }
                catch
                {
                }
            }
            //cleanup and return
            m_debugOutputFileStream?.Close();
            // Clearing the field means a later call without an index file does not reuse a closed
            // stream.
            m_debugOutputFileStream = null;
            return res;
        }

        /// <summary>
        /// Column layout: 0 raw timestamp, 1 thread ID, 2 operation, 3 duration, followed by
        /// operation-specific fields.
        /// </summary>
        private ThreadEventRecord CreateDebugOutputItem(string[] columns)
        {
            //read and calc cols
            var absoluteTime = CommonTools.StringToLint(columns[0]);
            ThreadEventRecord item = new ThreadEventRecord()
            {
                Time = absoluteTime - host.LoadTimeOffset,
                AbsoluteTime = host.ToDateTime(absoluteTime),
                ThreadID = columns[1],
                Operation = CommonTools.StringToLint(columns[2]),
                Duration = CommonTools.StringToLint(columns[3])
            };

            uint stackId = 0;
            // Operation 1 is a text message and operation 2 a binary payload; any other value
            // produces a record with no message and no stack.
            if (item.Operation == 1) // message
            {
                if (columns.Length > 5) //read stackId, not set in legacy evts-files
                    stackId = (uint)CommonTools.StringToLint(columns[5]);

                //msg can contain column dividers
                var fixedMessageContentCount = 8;
                // Joins 1 + (length − 8) columns from column 4 with tabs, e.g. 8 columns give just
                // column 4 and 9 columns give columns 4–5. With 7 columns the count is 0 and the
                // message is empty; with fewer, Join throws and the caller drops the record.
                var message = string.Join("\t", columns, 4, 1 + (columns.Length - fixedMessageContentCount));

                item.Message = message;

                if (!string.IsNullOrEmpty(item.Message))
                    item.Message = item.Message.TrimStart('\n');
            }
            else if (item.Operation == 2) // binary message
            {
                // Binary records carry the stack ID in column 4, the byte length in column 6 and
                // the offset into the index file in column 7.
                stackId = (uint)CommonTools.StringToLint(columns[4]);
                var dataLen = (int)CommonTools.StringToLint(columns[6]);
                var filePos = CommonTools.StringToLint(columns[7]);

                byte[] data = new byte[dataLen];
                // Needs the index stream opened by LoadDebugOutputFile; without it this throws and
                // the record is skipped.
                long res = m_debugOutputFileStream.Seek(filePos, SeekOrigin.Begin);
                int len = m_debugOutputFileStream.Read(data, 0, dataLen);
                item.Data = data;
                // The payload is kept as raw bytes for the hex view and is also decoded as UTF-16
                // for the message column.
                item.Message = Encoding.Unicode.GetString(data);
            }
            SiteInfo stackSiteInfo = null;
            if (item.Operation > 0) //byte array and message item
            {
                // A known stack ID reuses the host's shared SiteInfo. An unknown non-zero ID gets
                // a placeholder that holds only the ID, and 0 leaves the stack null.
                if (host.StackSiteId2SiteInfo.ContainsKey(stackId))
                {
                    stackSiteInfo = host.StackSiteId2SiteInfo[stackId];
                }
                else if (stackId != 0)
                {
                    //maybe an external besidePID stack callsite that was not
                    //found in stackfile, e.g. KernelEvts with KernelStackTraceInfo
                    stackSiteInfo = new SiteInfo() { SiteId = stackId };
                }
            }
            item.StackSite = stackSiteInfo;
            return item;
        }

        /// <summary>
        /// called when user entered text into the filter textbox.
        /// Since data filtering can take quite a bit, start the search
        /// in a timer.
        /// </summary>
        private void textBoxFilterDebugOutput_TextChanged(object sender, EventArgs e)
        {
            // Highlighting follows each keystroke at once; only the filtering is delayed.
            this.virtualTreeExDebugOutput.HighlightText = this.toolStripTextBoxFilterDebugOutput.Text;

            // stop timer
            if (m_timerSearch != null)
            {
                // Each keystroke discards the pending timer, so filtering runs only once typing
                // pauses for the whole interval.
                m_timerSearch.Stop();
                m_timerSearch.Dispose();
            }

            // restart timer
            m_timerSearch = new Timer()
            {
                Interval = this.toolStripButtonDebugOutputInstantFilter.Checked ? 100 : 250
            };
            // A Windows Forms timer raises Tick on the UI thread, so the handler may touch the
            // controls directly.
            m_timerSearch.Tick += new EventHandler(m_timerSearch_Tick);
            m_timerSearch.Start();
        }

        /// <summary>
        /// stop timer and start real filter operation
        /// </summary>
        private void m_timerSearch_Tick(object sender, EventArgs e)
        {
            // Stopping first makes each timer fire once; the next keystroke disposes it.
            m_timerSearch.Stop();
            // A null sender lets UpdateSearchList take the instant-search branch when the button
            // is checked.
            UpdateSearchList(null, null);
        }

        /// <summary>
        /// Called by events like instant search button was changed, filter changed
        /// time changed, new data loaded.
        /// This operation is synchron and directly updates the display.
        /// </summary>
        private void UpdateSearchList(object sender, EventArgs e)
        {
            try
            {
                // BeginWait and EndWait are paired through finally, even if the update throws.
                host?.ProgressIndicator?.BeginWait(this);

                // if user wants instant search -> search in full list
                if (this.toolStripButtonDebugOutputInstantFilter.Checked && sender == null)
                {
                    // Refreshes only cell data, such as highlighting, without running GetChildren
                    // again.
                    this.virtualTreeExDebugOutput.UpdateRowData();
                }
                // otherwise rebuild the rows
                else
                {
                    // Rebuilds the rows, which re-runs GetChildren and therefore Match for every
                    // record.
                    this.virtualTreeExDebugOutput.UpdateRows();
                }
            }
            finally
            {
                host?.ProgressIndicator?.EndWait(this);
            }
        }

        /// <summary>
        /// called if user requests childs for a row,
        /// used for filtering
        /// </summary>
        private void virtualTreeDebugOutput_GetChildren(object sender, GetChildrenEventArgs e)
        {
            // Only the root has children, so the list stays flat.
            if (e.Row.Level == 0) //root
            {
                var result = new List<ThreadEventRecord>();

                // The root item is the list assigned as DataSource.
                var dataList = e.Row.Item as List<ThreadEventRecord>;

                if (dataList == null)
                    return;

                var filter = host.CommonTools.GetFilterText(toolStripTextBoxFilterDebugOutput);

                // Progress is reported as a fraction after each record, e.g. 200 records advance
                // it by 0.005 per step; an empty list never enters the loop, so there is no
                // division by zero.
                var totalItems = (double)dataList.Count;
                double processed = 0;
                var progress = host.UpdateProgressStart("Debug processing");

                foreach (ThreadEventRecord toCheck in dataList)
                {
                    if (Match(toCheck, filter))
                    {
                        //found -> add to list
                        result.Add(toCheck);
                    }
                    processed++;
                    progress.ReportProgress(processed / totalItems);
                }

                progress.ReportComplete();
                //set new rows
                e.Children = result;
            }
        }

        /// <summary>
        /// Checks whether given events match to the search pattern.
        /// "*" and "?" are valid wildcard characters in the search pattern.
        /// </summary>
        /// <param name="item">item to check</param>
        /// <param name="filter">search pattern</param>
        private bool Match(ThreadEventRecord item, string filter)
        {
            //Min and Max Absolut time
            if (timeRange != null)
            {
                // The time-range bounds are inclusive and apply before any text test.
                if (item.AbsoluteTime < timeRange.StartTime || item.AbsoluteTime > timeRange.EndTime) return false;
            }

            //check show all
            if (this.toolStripButtonDebugOutputInstantFilter.Checked)
            {
                // While instant search is on, every record inside the time range is kept, and the
                // filter text only highlights.
                return true;
            }

            if (CommonTools.IsEmptySearchFilter(filter))
            {
                return true;
            }

            // Surrounding the filter with wildcards turns it into a case-insensitive contains
            // test, e.g. "Err" becomes "*err*" and matches "an error occurred".
            var searchFilterInLower = "*" + filter.ToLower() + "*";

            if (item.Message != null && Utility.IsMatch(searchFilterInLower, item.Message.ToLower()))
            {
                return true;
            }

            if (Utility.IsMatch(searchFilterInLower, item.ThreadID.ToLower()))
            {
                return true;
            }

            var stackString = host.CommonTools.GetStackText(item.StackSite, 40, null);
            // The stack text is tested against the filter as typed, without the added wildcards or
            // lowercasing.
            return Utility.IsMatch(filter, stackString);
        }

        /// <summary>
        /// Reads the capture files in the background.
        /// </summary>
        /// <param name="path">path of the capture file to read</param>
        /// <param name="numberOfAction">number of background loads yet to be processed</param>
        private void AddNewDataToModel(string path, int[] numberOfAction)
        {
            // Resets the result at once, so a bind made before the load finishes shows an empty
            // list.
            m_queryResult = new List<ThreadEventRecord>();
            System.Threading.ThreadPool.QueueUserWorkItem((object state) =>
            {
                try
                {
                    // Runs on a thread-pool thread; the finished list replaces the field only
                    // after the whole file is parsed.
                    m_queryResult = LoadDebugOutputFile(path);

                    host.ShowStatusMessage(path, true);
                }
                catch
                {
                }
                finally
                {
                    // Runs even when loading throws, and the interlocked decrement lets several
                    // parallel loads share one counter.
                    var numberOfRunningThreads = System.Threading.Interlocked.Decrement(ref numberOfAction[0]);
                }
            });
        }

        /// <summary>
        /// Called to update the streaming results.
        /// </summary>
        private void UpdateResult()
        {
            // BeginInit and EndInit batch the column and data changes; because the catch swallows
            // every exception, EndInit is always reached.
            this.virtualTreeExDebugOutput.BeginInit();

            var isCapturingPerfomance = host.Options.CapturePerformance;
            // Hides the call stack column while performance capture is enabled and shows it
            // otherwise.
            if (isCapturingPerfomance)
            {
                //hide call stack column
                columnDebugOutputStack.Active = false;
            }
            else
            {
                //show call stack column
                columnDebugOutputStack.Active = true;
            }

            try
            {
                SetDataSource(this.m_queryResult);
                // Binding a new list does not sort it, so the sort handler is called directly with
                // the current sort column.
                virtualTreeExDebugOutput_SortColumnChanged(sender: null, e: null);
                // Moves focus to the row that is still selected after rebinding.
                this.virtualTreeExDebugOutput.FocusRow = this.virtualTreeExDebugOutput.SelectedRow;
            }
            catch
            {
            }

            this.virtualTreeExDebugOutput.EndInit();
        }

        /// <summary>
        /// Called to clear the results
        /// </summary>
        private void ClearAndUpdateControls()
        {
            // The selection is cleared before the data it refers to is removed.
            this.virtualTreeExDebugOutput.SelectedItem = null;
            this.virtualTreeExDebugOutput.DataSource = null;
        }

        /// <summary>
        /// Tries to get StackSiteInfo of selected VirtualTreeExdebugOutput.SelectedRow and
        /// returns it.
        /// </summary>
        /// <returns>StackSiteInfo or null on failure</returns>
        private IStackInfo GetSelectedStackSiteInfo()
        {
            var returnItem = this.virtualTreeExDebugOutput.SelectedItem as ThreadEventRecord;
            // Null when nothing is selected, when the selection is not a record, or when the
            // record has no stack.
            return returnItem?.StackSite;
        }

        private void VirtualTreeExDebugOutput_CellDoubleClick(object sender, EventArgs e)
        {
            DumpDebugOutput(null, null);
        }

        private void DumpDebugOutput(object sender, EventArgs e)
        {
            var item = this.virtualTreeExDebugOutput.SelectedItem as ThreadEventRecord;
            DumpDebugOutputEx(item, true);
        }

        private void DumpDebugOutputEx(ThreadEventRecord item, bool showImmediately)
        {
            // Only binary records (operation 2) carry Data; all others are ignored.
            if (item?.Data == null)
                return;
            var data = item.Data;
            // With showImmediately false, the selection handler only updates the hex view; the
            // button and double click pass true.
            host.JobDispatcher.ShowHexView("Debug Data", data, showImmediately);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Releases the components container created in InitializeComponent.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
            // Clearing the field makes InnerTreeControls return a null entry, which SetZoom
            // filters out.
            virtualTreeExDebugOutput = null; //not visible in designer
        }


        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DebugOutputPage));
            this.toolStripContainerDebugOutput = new System.Windows.Forms.ToolStripContainer();
            this.toolStripDebugOutput = new System.Windows.Forms.ToolStrip();
            this.toolStripRuler = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabel6 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripTextBoxFilterDebugOutput = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripButtonDebugOutputInstantFilter = new System.Windows.Forms.ToolStripButton();
            this.virtualTreeExDebugOutput = new VirtualTreeEx();
            this.columnDebugOutputTime = new Infralution.Controls.VirtualTree.Column();
            this.columnDebugOutputAbsoluteTime = new Infralution.Controls.VirtualTree.Column();
            this.columnDebugOutputThread = new Infralution.Controls.VirtualTree.Column();
            this.columnDebugOutputMessage = new Infralution.Controls.VirtualTree.Column();
            this.columnDebugOutputStack = new Infralution.Controls.VirtualTree.Column();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonShowHexEditor = new System.Windows.Forms.ToolStripButton();
            this.toolStripContainerDebugOutput.TopToolStripPanel.SuspendLayout();
            this.toolStripContainerDebugOutput.SuspendLayout();
            this.toolStripDebugOutput.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.virtualTreeExDebugOutput)).BeginInit();
            this.SuspendLayout();
            // 
            // icons
            // 
            this.icons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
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
            // toolStripContainerDebugOutput
            // 
            // 
            // toolStripContainerDebugOutput.ContentPanel
            // 
            this.toolStripContainerDebugOutput.ContentPanel.Margin = new System.Windows.Forms.Padding(4);
            this.toolStripContainerDebugOutput.ContentPanel.Size = new System.Drawing.Size(500, 475);
            this.toolStripContainerDebugOutput.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainerDebugOutput.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainerDebugOutput.Margin = new System.Windows.Forms.Padding(4);
            this.toolStripContainerDebugOutput.Name = "toolStripContainerDebugOutput";
            this.toolStripContainerDebugOutput.Size = new System.Drawing.Size(500, 500);
            this.toolStripContainerDebugOutput.TabIndex = 1;
            // 
            // toolStripContainerDebugOutput.TopToolStripPanel
            // 
            this.toolStripContainerDebugOutput.TopToolStripPanel.Controls.Add(this.toolStripDebugOutput);
            // 
            // toolStripDebugOutput
            // 
            this.toolStripDebugOutput.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStripDebugOutput.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripDebugOutput.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripRuler,
            this.toolStripLabel6,
            this.toolStripTextBoxFilterDebugOutput,
            this.toolStripButtonDebugOutputInstantFilter,
            this.toolStripSeparator2,
            this.toolStripButtonShowHexEditor});
            this.toolStripDebugOutput.Location = new System.Drawing.Point(3, 0);
            this.toolStripDebugOutput.Name = "toolStripDebugOutput";
            this.toolStripDebugOutput.Size = new System.Drawing.Size(434, 25);
            this.toolStripDebugOutput.TabIndex = 0;
            // 
            // toolStripRuler
            // 
            this.toolStripRuler.Name = "toolStripLabel4";
            this.toolStripRuler.Size = new System.Drawing.Size(0, 22);
            // 
            // toolStripLabel6
            // 
            this.toolStripLabel6.Name = "toolStripLabel6";
            this.toolStripLabel6.Size = new System.Drawing.Size(36, 22);
            this.toolStripLabel6.Text = "Filter:";
            // 
            // toolStripTextBoxFilterDebugOutput
            // 
            this.toolStripTextBoxFilterDebugOutput.Name = "toolStripTextBoxFilterDebugOutput";
            this.toolStripTextBoxFilterDebugOutput.Size = new System.Drawing.Size(300, 25);
            this.toolStripTextBoxFilterDebugOutput.TextChanged += new System.EventHandler(this.textBoxFilterDebugOutput_TextChanged);
            // 
            // toolStripButtonDebugOutputInstantFilter
            // 
            this.toolStripButtonDebugOutputInstantFilter.AccessibleDescription = "e";
            this.toolStripButtonDebugOutputInstantFilter.CheckOnClick = true;
            this.toolStripButtonDebugOutputInstantFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDebugOutputInstantFilter.Image = ImageResources.Search;
            this.toolStripButtonDebugOutputInstantFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDebugOutputInstantFilter.Name = "toolStripButtonDebugInstantFilter";
            this.toolStripButtonDebugOutputInstantFilter.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonDebugOutputInstantFilter.Text = "Instant Search (Debug Output)";
            this.toolStripButtonDebugOutputInstantFilter.CheckedChanged += new System.EventHandler(this.UpdateSearchList);
            // 
            // virtualTreeExDebugOutput
            // 
            this.virtualTreeExDebugOutput.AllowAutoScrollMainColumn = false;
            this.virtualTreeExDebugOutput.CellDataHandler = null;
            this.virtualTreeExDebugOutput.ColumnCustomizeFormTitle = "Customize Columns";
            this.virtualTreeExDebugOutput.Columns.Add(this.columnDebugOutputTime);
            this.virtualTreeExDebugOutput.Columns.Add(this.columnDebugOutputAbsoluteTime);
            this.virtualTreeExDebugOutput.Columns.Add(this.columnDebugOutputThread);
            this.virtualTreeExDebugOutput.Columns.Add(this.columnDebugOutputMessage);
            this.virtualTreeExDebugOutput.Columns.Add(this.columnDebugOutputStack);
            this.virtualTreeExDebugOutput.ContextMenuResetToDefaultsEnabled = true;
            this.virtualTreeExDebugOutput.DefaultRowStyle = null;
            this.virtualTreeExDebugOutput.EnableIndentIndication = true;
            this.virtualTreeExDebugOutput.ExpandOnDoubleClick = false;
            this.virtualTreeExDebugOutput.HighlightText = null;
            this.virtualTreeExDebugOutput.IsHighlightingActive = true;
            this.virtualTreeExDebugOutput.KeepSelection = true;
            this.virtualTreeExDebugOutput.Location = new System.Drawing.Point(0, 0);
            this.virtualTreeExDebugOutput.MinLevel = 0;
            this.virtualTreeExDebugOutput.Name = "virtualTreeExDebugOutput";
            this.virtualTreeExDebugOutput.RowEvenStyleBackup = null;
            this.virtualTreeExDebugOutput.RowOddStyleBackup = null;
            this.virtualTreeExDebugOutput.RowStyle.BackColor = System.Drawing.Color.White;
            this.virtualTreeExDebugOutput.ShowIndentIndication = false;
            this.virtualTreeExDebugOutput.StyleTemplate = StyleTemplate.GridLinesHorz;
            this.virtualTreeExDebugOutput.TabIndex = 0;
            this.virtualTreeExDebugOutput.TurnOffIndentationIndication = false;
            this.virtualTreeExDebugOutput.UseHierachicSelection = false;
            // 
            // columnDebugOutputTime
            // 
            this.columnDebugOutputTime.Caption = "Relative Time [ms]";
            this.columnDebugOutputTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.columnDebugOutputTime.Name = "columnDebugOutputTime";
            this.columnDebugOutputTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // columnDebugOutputAbsoluteTime
            // 
            this.columnDebugOutputAbsoluteTime.Caption = "Time";
            this.columnDebugOutputAbsoluteTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.columnDebugOutputAbsoluteTime.Name = "columnDebugOutputAbsoluteTime";
            this.columnDebugOutputAbsoluteTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // columnDebugOutputThread
            // 
            this.columnDebugOutputThread.Caption = "Thread";
            this.columnDebugOutputThread.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.columnDebugOutputThread.Name = "columnDebugOutputThread";
            // 
            // columnDebugOutputMessage
            // 
            this.columnDebugOutputMessage.Caption = "Message";
            this.columnDebugOutputMessage.Name = "columnDebugOutputMessage";
            this.columnDebugOutputMessage.Width = 400;
            // 
            // columnDebugOutputStack
            // 
            this.columnDebugOutputStack.Caption = "Call Stack";
            this.columnDebugOutputStack.Name = "columnDebugOutputStack";
            this.columnDebugOutputStack.Width = 400;
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonShowHexEditor
            // 
            this.toolStripButtonShowHexEditor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonShowHexEditor.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonShowHexEditor.Image")));
            this.toolStripButtonShowHexEditor.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonShowHexEditor.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.toolStripButtonShowHexEditor.Name = "toolStripButtonShowHexEditor";
            this.toolStripButtonShowHexEditor.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonShowHexEditor.Text = "Show Hex Editor";
            this.toolStripButtonShowHexEditor.Click += new System.EventHandler(this.DumpDebugOutput);
            // 
            // DebugOutputPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainerDebugOutput);
            this.Name = "DebugOutputEventsControlPage";
            this.Size = new System.Drawing.Size(500, 500);
            this.toolStripContainerDebugOutput.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainerDebugOutput.TopToolStripPanel.PerformLayout();
            this.toolStripContainerDebugOutput.ResumeLayout(false);
            this.toolStripContainerDebugOutput.PerformLayout();
            this.toolStripDebugOutput.ResumeLayout(false);
            this.toolStripDebugOutput.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.virtualTreeExDebugOutput)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
