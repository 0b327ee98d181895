/*
 * Shows the debug output records of one trace file as a filterable, sortable list in a dockable
 * window. Picking a trace in the combo box reads its companion file and splits it into records of
 * tab-separated hex fields. Long messages are pulled from a separate index file by byte offset.
 * The virtual tree asks for rows through GetChildren, which applies the text filter each time rows
 * are rebuilt. Selection, range requests and user marks turn event times into relative values and
 * pass them to the main form, and the cached profile info must be cleared whenever the selected
 * trace changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.TraceAnalyzer;
using TraceViewer;
using WeifenLuo.WinFormsUI.Docking;
using Pelreza.SpeedTrace.TraceProcessing;
using Localization;
using Pelreza.SpeedTrace.TraceProcessing.Common;

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.SystemEvents
{
    /// <summary>
    /// Implements IAnalysisView as a dock panel; most per-trace state is replaced whenever the
    /// combo box selection changes.
    /// </summary>
    public class DebugOutputEventsView : DockContent, IAnalysisView
    {
        /// <summary>
        /// Cached profile info for the selected trace, filled lazily by TPI and cleared in the
        /// combo box handler before a new file is parsed.
        /// </summary>
        private TraceProfileInfo _tpi;
        /// <summary>
        /// Debounce timer for the filter box; each keystroke replaces it with a new one.
        /// </summary>
        private Timer delayedFilterTimer;

        private AnalyzedData _outputData;
        /// <summary>
        /// Every event parsed from the current trace file, before any time-range or text filtering.
        /// </summary>
        private List<TraceEvent> _events;

        /// <summary>
        /// Range from the last GetEventsInRange call, compared on the next call to decide whether
        /// the tree must be rebound.
        /// </summary>
        private long _fromTime;
        private long _toTime;

        /// <summary>
        /// Selection captured only while the tree had focus.
        /// </summary>
        private IList _highlightedItems;

        private VirtualTreeEx dataArray;
        private ToolStripContainer tArray;
        private ToolStrip toolStrip;
        private Column clTime;
        private Column clId;
        private Column clMessage;
        private Column clExtra;
        private ToolStripComboBox toolStripComboBoxTraceFile;
        private ToolStripTextBox toolStripTextBox1;
        private ToolStripButton toolStripButtonShowAll;
        private Column clUnused;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem selectAllToolStripMenuItem;
        private ToolStripMenuItem copyToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem linkToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem addUserMarkToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton toolStripButtonRawData;
        private ToolStripSeparator toolStripSeparator4;

        /// <summary>
        /// Open only inside LoadMessageData, so Create can read long messages; it is closed and set
        /// to null before that method returns.
        /// </summary>
        private FileStream _largeMsgsFs = null;

        private IContainer components = null;

        /// <summary>
        /// Wires the tree's data callbacks after the designer code runs; the tree starts out sorted
        /// by time and hides its root row, so only the event rows are shown.
        /// </summary>
        public DebugOutputEventsView()
        {
            InitializeComponent();

            if (toolStripComboBoxTraceFile.ComboBox != null)
            {
                // Combo items show their FullPath property as their text.
                toolStripComboBoxTraceFile.ComboBox.DisplayMember = "FullPath";
            }

            toolStripComboBoxTraceFile.SelectedIndexChanged += ToolStripComboBoxTraceFile_SelectedIndexChanged;

            DockAreas = DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom | DockAreas.Document;
            ShowHint = DockState.Document;
            HideOnClose = true;

            // The tree is placed in the tool strip container's content panel under the tool strip
            // and fills it.
            tArray.ContentPanel.Controls.Add(dataArray);
            dataArray.Dock = DockStyle.Fill;
            dataArray.DeepSearchForFindRow = false;
            dataArray.GetChildren += DebugOutputDataView_GetChildren;
            dataArray.GetCellData += DataArray_GetCellData;
            dataArray.SortColumnChanged += DebugOutputDataView_SortColumnChanged;
            dataArray.ShowRootRow = false;
            toolStripTextBox1.TextChanged += ToolStripTextBox1_TextChanged;
            dataArray.SortColumn = clTime;
            dataArray.ContextMenuStrip = contextMenuStrip;
            dataArray.SelectionChanged += DataArray_SelectionChanged;
            dataArray.GetParent += DebugOutputDataView_GetParent;
        }

        /// <summary>
        /// Resolves the combo box selection to its wrapped TraceOutput.
        /// </summary>
        private TraceOutput SelectedTraceOutput
        {
            get
            {
                // This returns null when the combo box is empty or its selection is not a
                // TraceOutputEx.
                if (toolStripComboBoxTraceFile.Items.Count > 0)
                {
                    var comboBoxItem = toolStripComboBoxTraceFile.SelectedItem as TraceOutputEx;
                    return comboBoxItem?.TraceOutput;
                }
                else
                    return null;
            }
        }


        /// <summary>
        /// Full Path of the selected TraceFile
        /// </summary>
        private string SelectedTraceFilePath
        {
            get
            {
                if (SelectedTraceOutput == null)
                    return null;

                // Maps the selected trace output to its file path through the shared main-class
                // table.
                return MainClass.TraceOutput2TracePath[SelectedTraceOutput];
            }
        }


        /// <summary>
        /// Reads the profile info once per selected trace and keeps it in _tpi, so repeated cell
        /// and time conversions skip the dictionary lookup.
        /// </summary>
        private TraceProfileInfo TPI
        {
            get
            {
                TraceProfileInfo tpi = _tpi;
                if (tpi == null)
                    _tpi = tpi = _TPI;

                return tpi;
            }
        }

        private TraceProfileInfo _TPI
        {
            get => MainClass.TraceOutput2TPI[SelectedTraceOutput];
        }

        /// <summary>
        /// Supplies display values per cell; any exception leaves the cell with whatever value it
        /// already had.
        /// </summary>
        private void DataArray_GetCellData(object sender, GetCellDataEventArgs e)
        {
            try
            {
                e.CellData.OddStyle.CompatibleTextRendering = false;
                e.CellData.EvenStyle.CompatibleTextRendering = false;
                TraceEvent ev = e.Row.Item as TraceEvent;

                if (ev == null) return;

                switch (e.Column.Name)
                {
                    case "clTime":
                        // Converts the raw event time, measured from the trace start, into
                        // wall-clock time shown down to milliseconds.
                        DateTime dt = TPI.GetAbsoluteTime((long)(ev.Time - TPI.ourTraceStartTime));
                        e.CellData.Value = dt;
                        e.CellData.Format = "HH:mm:ss.fff";
                        break;
                    case "clId":
                        // Thread ids are stored as hex text and shown as parsed numbers.
                        e.CellData.Value = DeviceFileUtils.ParseHexLong(ev.ThreadID);
                        break;
                    case "clMessage":
                        // A cell already flagged as a read error gets the raw message, with no
                        // truncation or character masking.
                        if (e.CellData.Error == "READ ERROR")
                        {
                            e.CellData.Value = ev.Message;
                            return;
                        }

                        if (string.IsNullOrEmpty(ev.Message)) return;

                        // Only as many characters as might fit are processed: for a width of 600
                        // and a font size of 8.25, (2*600)/8.25 = 145.4, so at most 145
                        // characters.
                        int width = clMessage.Width;
                        float fontSize = dataArray.Font.Size;
                        int length = Math.Min(ev.Message.Length, (int)((2 * width) / fontSize));

                        string val = String.Empty;

                        foreach (var c in ev.Message.Substring(0, length))
                        {
                            // Characters below 0x20 and those from 0x7F through 0x9F are shown as
                            // '.'; printable ASCII and everything from 0xA0 up are kept.
                            char c1 = !( /* space*/c >= 0x20 && ( /* tilde*/c <= '~' || c >= 0xA0))
                                ? '.'
                                : c;
                            val += c1.ToString();
                        }

                        e.CellData.Value = val;
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sorts the bound list in place by the sort column, multiplying the comparison by -1 for
        /// descending order, then reassigns it so the tree shows the new order.
        /// </summary>
        private void DebugOutputDataView_SortColumnChanged(object sender, EventArgs e)
        {
            try
            {
                List<TraceEvent> dataList = dataArray.DataSource as List<TraceEvent>;
                if (dataList == null) return;

                int sign = dataArray.SortColumn.SortDirection == ListSortDirection.Ascending ? 1 : -1;

                switch (dataArray.SortColumn.Name)
                {
                    case "clTime":
                        // Math.Sign keeps the comparison result at -1, 0 or 1.
                        dataList.Sort((x1, x2) => Math.Sign(x1.Time - x2.Time) * sign);
                        break;
                    case "clId":
                        // Thread ids sort as text by ordinal comparison, not by their parsed
                        // numeric value.
                        dataList.Sort((x1, x2) => string.CompareOrdinal(x1.ThreadID, x2.ThreadID) * sign);
                        break;
                    case "clMessage":
                        dataList.Sort((x1, x2) => string.CompareOrdinal(x1.Message, x2.Message) * sign);
                        break;
                }

                dataArray.DataSource = dataList;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sends the relative times of all selected rows to the main form as "SlowLogPoints" and
        /// updates the hex view without forcing it open.
        /// </summary>
        private void DataArray_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                VirtualTreeEx dataTable = dataArray;
                bool focused = dataTable.Focused;

                if (dataTable.Focused)
                {
                    _highlightedItems = dataTable.SelectedItems;
                }

                List<double> sortedList = new List<double>();
                foreach (TraceEvent row in dataTable.SelectedItems)
                {
                    long time = (long)(row.Time - TPI.TraceStartTime);
                    // Relative time is the tick delta divided by ourClockSpeedLong/1000; with
                    // 1,000,000 and a delta of 2,500,000, the result is 2500.
                    double reltime = time / (TPI.ourClockSpeedLong / 1000.0);
                    sortedList.Add(reltime);
                }

                ShowSelectedRawData(false);
                FormMain.Instance.SetValues(sortedList, "SlowLogPoints", true);

                // Gives focus back to the tree if it had focus before the main form was updated.
                if (focused)
                {
                    dataTable.Focus();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Selects the event whose relative time is nearest the given value, scanning every loaded
        /// event, not just the filtered rows; on a tie, the first one found wins.
        /// </summary>
        public void SelectRowAtTime(double reltime)
        {
            object closestItem = null;
            double mindiff = double.MaxValue;

            foreach (TraceEvent row in _events)
            {
                long time = (long)(row.Time - TPI.TraceStartTime);
                double reltime2 = time / (TPI.ourClockSpeedLong / 1000.0);
                double diff = Math.Abs(reltime2 - reltime);
                if (diff < mindiff)
                {
                    mindiff = diff;
                    closestItem = row;
                }
            }

            VirtualTreeEx listview = dataArray;
            // The handler is detached while selecting so that this programmatic selection is not
            // sent back to the main form.
            listview.SelectionChanged -= DataArray_SelectionChanged;
            listview.SelectedItem = closestItem;
            listview.SelectionChanged += DataArray_SelectionChanged;
        }

        /// <summary>
        /// Rebuilds the combo box from every known trace output; selecting index 0 fires
        /// SelectedIndexChanged, which loads that trace's events.
        /// </summary>
        private void InitializeTraceFileList()
        {
            toolStripComboBoxTraceFile.Items.Clear();

            foreach (TraceOutput traceOutput in MainClass.TraceOutput2TracePath.Keys)
            {
                string tracePath = MainClass.TraceOutput2TracePath[traceOutput];
                TraceOutputEx comboBoxItem = new TraceOutputEx(traceOutput, tracePath);
                int idx = toolStripComboBoxTraceFile.Items.Add(comboBoxItem);
            }

            if (toolStripComboBoxTraceFile.Items.Count > 0)
            {
                toolStripComboBoxTraceFile.SelectedIndex = 0;
            }
        }

        internal void SetCursorPosition(double value)
        {
            dataArray.ScaleTree((float)value);
        }

        private void ClSelectAll_Click(object sender, EventArgs e)
        {
            dataArray.SelectAllRows();
        }

        /// <summary>
        /// One selected row is copied on its own, while several go through the multi-row copy, and
        /// both use the same cell handler as the display.
        /// </summary>
        private void CCopy_Click(object sender, EventArgs e)
        {
            var sender2 = dataArray;
            if (sender2.SelectedItems.Count == 1)
            {
                TraceView.CopyRowAsText<TraceEvent>(sender2.SelectedRow, new List<Column>(), DataArray_GetCellData);
            }
            else
            {
                TraceView.CopyRowsAsText<TraceEvent>(sender2, new List<Column>(), null, null, DataArray_GetCellData);
            }
        }

        /// <summary>
        /// Asks for a comment, then adds one comment range per selected event at its relative start
        /// time.
        /// </summary>
        private void CAddUserMark_Click(object sender, EventArgs e)
        {
            TimeLineMultipleCommentDialog nameform = new TimeLineMultipleCommentDialog {ForeColor = Color.Black};
            // The dialog opens just above and left of the mouse pointer.
            nameform.Location = new Point(Cursor.Position.X - 40, (Cursor.Position.Y - (60 + nameform.Height / 2)));
            if (nameform.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            VirtualTreeEx dataTable = dataArray;
            List<CommentRange> umList = new List<CommentRange>();

            foreach (TraceEvent row in dataTable.SelectedItems)
            {
                long time = (long)(row.Time - TPI.TraceStartTime);
                double reltime = time / (TPI.ourClockSpeedLong / 1000.0);

                double duration = row.Duration / (TPI.ourClockSpeedLong / 1000.0);
                // Durations are raised to at least 1 so that zero-length events still give a
                // visible mark.
                duration = Math.Max(1, duration);
                CommentRange umItem = new CommentRange()
                {
                    StartTime = reltime,
                    Duration = duration,
                    ForeColor = nameform.ForeColor,
                    BackColor = nameform.BackColor,
                    Comment = nameform.Comment
                };
                umList.Add(umItem);
            }

            FormMain.Instance.AddCommentRanges(umList, null);
        }

        /// <summary>
        /// Selects the combo item wrapping the given output; changing the index reloads the events,
        /// and the early return avoids a reload when it is already selected.
        /// </summary>
        internal void SelectTraceOutput(TraceOutput newTraceOutput)
        {
            if (SelectedTraceOutput == newTraceOutput)
                return; //it is already selected

            for (int i = 0; i < toolStripComboBoxTraceFile.Items.Count; i++)
            {
                TraceOutputEx comboBoxItem = toolStripComboBoxTraceFile.Items[i] as TraceOutputEx;
                if (comboBoxItem == null)
                    continue;

                if (comboBoxItem.TraceOutput == newTraceOutput)
                {
                    toolStripComboBoxTraceFile.SelectedIndex = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Extension of the companion index file that holds long message bodies.
        /// </summary>
        private string m_MessageIndex
        {
            get { return ".msgidx"; }
        }

        /// <summary>
        /// Parses a trace message file into events; a missing file gives an empty list.
        /// </summary>
        private List<TraceEvent> LoadMessageData(string traceFilePath)
        {
            List<TraceEvent> events = new List<TraceEvent>();

            if (!File.Exists(traceFilePath))
                return events;

            string indexFile = Path.ChangeExtension(traceFilePath, m_MessageIndex);

            // The index file is opened only if present; without it, long messages keep their
            // inline text.
            if (File.Exists(indexFile))
            {
                _largeMsgsFs =
                    new FileStream(indexFile, FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite, 1048576);
            }

            string entireMessage = DeviceFileUtils.ReadUnicodeFile(traceFilePath, 0L, 0L);

            // Records are separated by the control character 0x03 followed by a newline; any
            // trailing carriage return is removed before the fields are split on tabs.
            string[] messages = entireMessage.Split(new[] {"\x3\n"}, StringSplitOptions.None);

            foreach(var message in messages)
            {
                try
                {
                    string msg = message.TrimEnd('\r');
                    string[] ary = msg.Split('\t');
                    // Records with fewer than four fields are skipped, and a record that throws
                    // while parsing is dropped by the catch.
                    if (ary.Length < 4)
                    {
                        continue;
                    }

                    var wostream = Create(ary);
                    events.Add(wostream);
                    // RelativeTime is the tick offset from the trace start, used by later range
                    // filtering and display.
                    long reltime = (long)(wostream.Time - TPI.TraceStartTime);
                    wostream.RelativeTime = reltime;
                }
                catch
                {
                }
            }

            _largeMsgsFs?.Close();
            _largeMsgsFs = null;
            return events;
        }


        /// <summary>
        /// Builds an event from hex fields in the order time, operation and duration, with the
        /// thread id and message kept as text.
        /// </summary>
        private TraceEvent Create(string[] ary)
        {
            TraceEvent ev = new TraceEvent()
            {
                Time = DeviceFileUtils.ParseHexLong(ary[0]),
                ThreadID = ary[1],
                Operation = DeviceFileUtils.ParseHexLong(ary[2]),
                Duration = DeviceFileUtils.ParseHexLong(ary[3]),
                Message = ary[4]
            };


            if (!string.IsNullOrEmpty(ev.Message))
            {
                // Leading newlines are removed from the message.
                ev.Message = ev.Message.TrimStart('\n');
            }

            // Operation 2 marks a long message: field 6 is the byte count and field 7 the offset
            // into the index file.
            if (ev.Operation == 2)
            {
                if (_largeMsgsFs != null)
                {
                    int count = (int)DeviceFileUtils.ParseHexLong(ary[6]);
                    long addr = DeviceFileUtils.ParseHexLong(ary[7]);

                    var buffer = new byte[count];
                    long seek = _largeMsgsFs.Seek(addr, SeekOrigin.Begin);
                    int b = _largeMsgsFs.Read(buffer, 0, count);
                    ev.Data = buffer;
                    // The bytes are decoded as UTF-16 little-endian and replace the inline
                    // message; the raw bytes stay in Data for the hex view.
                    ev.Message = Encoding.Unicode.GetString(buffer);
                }
            }

            return ev;
        }

        /// <summary>
        /// The root row's item is the list bound as DataSource, and its children are the events
        /// that pass the current filter, so a row rebuild reapplies the filter.
        /// </summary>
        private void DebugOutputDataView_GetChildren(object sender, GetChildrenEventArgs e)
        {
            if (e.Row.Level == 0)
            {
                var children = new List<TraceEvent>();
                var events = e.Row.Item as List<TraceEvent>;
                if (events == null) return;

                string filtertext = toolStripTextBox1.Text;
                foreach (TraceEvent dbw in events)
                {
                    bool filterResult = Filter(dbw, filtertext);
                    if (filterResult)
                    {
                        children.Add(dbw);
                    }
                }

                e.Children = children;
            }
        }


        /// <summary>
        /// Lets every event through when Show All is checked or the filter is empty after trimming
        /// '*'; otherwise it does a case-insensitive wildcard match of *text* against the message,
        /// then the thread id.
        /// </summary>
        private bool Filter(TraceEvent dbw, string filterText)
        {
            if (toolStripButtonShowAll.Checked)
                return true;

            if (DeviceFileUtils.IsEmptyAfterTrimmingStars(filterText))
                return true;

            string filter = $"*{filterText.ToLower()}*";

            if (Pelreza.Common.Utility.IsMatch(filter, dbw.Message.ToLower()))
                return true;

            if (Pelreza.Common.Utility.IsMatch(filter, dbw.ThreadID.ToLower()))
                return true;


            return false;
        }

        /// <summary>
        /// Updates the highlighting right away but delays the row rebuild: each keystroke stops and
        /// disposes the pending timer and starts a new 100 ms one, so the rows are rebuilt only
        /// after typing pauses.
        /// </summary>
        private void ToolStripTextBox1_TextChanged(object sender, EventArgs e)
        {
            dataArray.SelectedItem = null;
            dataArray.HighlightColumns = new List<string>();
            dataArray.HighlightColumns.Clear();
            dataArray.HighlightColumns.Add(clId.Name);
            dataArray.HighlightColumns.Add(clMessage.Name);
            dataArray.HighlightText = toolStripTextBox1.Text;


            if (delayedFilterTimer != null)
            {
                delayedFilterTimer.Stop();
                delayedFilterTimer.Dispose();
            }

            delayedFilterTimer = new Timer {Interval = toolStripButtonShowAll.Checked ? 100 : 100};
            delayedFilterTimer.Tick += delayedFilterTimer_Tick;
            delayedFilterTimer.Start();
        }


        /// <summary>
        /// Stops the timer so it fires only once per pause, then refreshes the rows.
        /// </summary>
        private void delayedFilterTimer_Tick(object sender, EventArgs e)
        {
            delayedFilterTimer.Stop();
            SetData(null, null);
        }


        /// <summary>
        /// A null sender with Show All checked refreshes row data only, since filtering has no
        /// effect then; any other case rebuilds the rows, which runs GetChildren again.
        /// </summary>
        private void SetData(object sender, EventArgs e)
        {
            try
            {
                Pelreza.Common.Utility.BeginWait(this);
                if (toolStripButtonShowAll.Checked && sender == null)
                {
                    dataArray.UpdateRowData();
                }
                else
                {
                    dataArray.UpdateRows();
                }
            }
            finally
            {
                Pelreza.Common.Utility.EndWait(this);
            }
        }


        /// <summary>
        /// Unbinds the tree; with all set, it also empties the trace list, so SelectedTraceOutput
        /// becomes null.
        /// </summary>
        public void CleanUp(bool all)
        {
            if (dataArray.DataSource != null)
            {
                dataArray.DataSource = null;
                dataArray.UpdateRows();
            }

            if (all)
            {
                toolStripComboBoxTraceFile.Items.Clear();
            }
        }

        /// <summary>
        /// Stores the analysis data and refills the trace list, which loads the first trace.
        /// </summary>
        public void SetOutputData(AnalyzedData data, bool doEverything)
        {
            _outputData = data;
            InitializeTraceFileList();
        }

        private void ToolStripComboBoxTraceFile_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clears the cached profile info before parsing, since LoadMessageData and
            // FilterEvents read TPI for the new trace.
            _tpi = null;

            // The message file path is the trace path plus a suffix read from the string table.
            string traceFilePath = SelectedTraceFilePath + StringTable.ReadString(25798);
            List<TraceEvent> events = LoadMessageData(traceFilePath);
            _events = events;
            dataArray.SuspendLayout();
            // Binds every event over the full time range, then reapplies the current sort column.
            dataArray.DataSource = FilterEvents(_events, long.MinValue, long.MaxValue);
            DebugOutputDataView_SortColumnChanged(null, null);
            dataArray.FocusRow = dataArray.SelectedRow;
            dataArray.ResumeLayout();
        }

        /// <summary>
        /// Keeps events whose tick offset from the trace start lies within fromTime..toTime, both
        /// ends included, and passes the result to the main form as its event list on every call.
        /// </summary>
        private List<TraceEvent> FilterEvents(List<TraceEvent> events, long fromTime, long toTime)
        {
            List<TraceEvent> filterEvents = new List<TraceEvent>();
            if (events == null) return filterEvents;


            foreach (var ev in events)
            {
                long time = (long)(ev.Time - TPI.TraceStartTime);

                if (time < fromTime || time > toTime)
                    continue;

                filterEvents.Add(ev);
            }

            FormMain.Instance.SetEventList(filterEvents);
            return filterEvents;
        }


        /// <summary>
        /// Returns the events of the given trace within a tick range and shows them in the tree;
        /// with no trace selected it returns null.
        /// </summary>
        internal List<TraceEvent> GetEventsInRange(string tracefilePath, long fromTime, long toTime)
        {
            if (SelectedTraceFilePath == null)
            {
                return null;
            }

            // When the range and file are the same as the previous call, the list is recomputed and
            // returned without rebinding the tree.
            if (_fromTime == fromTime && _toTime == toTime && SelectedTraceFilePath == tracefilePath)
            {
                return FilterEvents(_events, fromTime, toTime);
            }
            else
            {
                // The new range is stored before the file lookup, so it is kept even if no
                // matching trace is found.
                _fromTime = fromTime;
                _toTime = toTime;
            }

            List<TraceEvent> filterEvents = new List<TraceEvent>();

            if (SelectedTraceFilePath != tracefilePath)
            {
                //search the combo box item with the selected tracefile path and select it
                bool matchingTraceFileFound = false;
                int idx;
                for (idx = 0; idx < toolStripComboBoxTraceFile.Items.Count; idx++)
                {
                    TraceOutputEx comboBoxItem = toolStripComboBoxTraceFile.Items[idx] as TraceOutputEx;
                    if (comboBoxItem == null)
                        continue;

                    if (comboBoxItem.FullPath == tracefilePath)
                    {
                        matchingTraceFileFound = true;
                        break;
                    }
                }

                if (!matchingTraceFileFound)
                {
                    // An empty list is returned when no combo item has that full path.
                    return filterEvents; //there is no matching tracefile, so no point in searching here
                }

                // Changing the selection here reloads _events through the combo box handler before
                // they are filtered below.
                toolStripComboBoxTraceFile.SelectedIndex = idx;
            }


            filterEvents = FilterEvents(_events, fromTime, toTime);


            // Selection and data updates are paused while the filtered list is bound and
            // re-sorted, so the tree redraws once and does not restore the old selection.
            dataArray.KeepSelection = false;
            dataArray.SuspendSelectionUpdates();
            dataArray.SuspendDataUpdate();
            dataArray.DataSource = filterEvents;
            DebugOutputDataView_SortColumnChanged(null, null);
            dataArray.ResumeDataUpdate();
            dataArray.ResumeSelectionUpdates();
            dataArray.FocusRow = dataArray.SelectedRow;
            return filterEvents;
        }


        /// <summary>
        /// The IAnalysisView UI and settings members from here to SaveUiSettings have no work to do
        /// in this view; LoadUiSettings always reports success.
        /// </summary>
        public void LoadUiUpdate(object sender, EventArgs e)
        {
        }


        public void ProcessUnitChange(double multiplicator, string unitName)
        {
        }

        public bool LoadUiSettings(string appDir)
        {
            return true;
        }

        public void SaveUiSettings(string appDir)
        {
        }

        public void ChangeColumnPolicy(ColumnAutoSizePolicy policy)
        {
        }

        public event ProgressDelegate LoadProgress;

        public event WasCanceledDelegate WasCanceled;

        private void dbAllMsgs_Click(object sender, EventArgs e)
        {
            ShowSelectedRawData(true);
        }

        /// <summary>
        /// Sends the selected event's raw bytes to the hex view; showWindow decides whether that
        /// view is brought up.
        /// </summary>
        private void ShowSelectedRawData(bool showWindow)
        {
            TraceEvent dbw = dataArray.SelectedItem as TraceEvent;

            ShowRawData(dbw, showWindow);
        }

        private void ShowRawData(TraceEvent dbw, bool showWindow)
        {
            // Only events that were read from the index file have Data, so the other rows show
            // nothing.
            if (dbw?.Data == null)
                return;

            FormMain.Instance.ShowHexView("Debug Output Stream: ", dbw.Data, showWindow);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: one time, id and message column in the tree, a tool strip with filter
        /// box, Show All toggle, raw-data button and trace combo, and a context menu whose
        /// shortcuts run select all and copy; most names and captions are read from the string
        /// table.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DebugOutputEventsView));
            dataArray = new VirtualTreeEx();
            clTime = new Column();
            clId = new Column();
            clMessage = new Column();
            clExtra = new Column();
            tArray = new ToolStripContainer();
            toolStrip = new ToolStrip();
            toolStripTextBox1 = new ToolStripTextBox();
            toolStripButtonShowAll = new ToolStripButton();
            toolStripComboBoxTraceFile = new ToolStripComboBox();
            contextMenuStrip = new ContextMenuStrip(components);
            selectAllToolStripMenuItem = new ToolStripMenuItem();
            copyToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator1 = new ToolStripSeparator();
            linkToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator2 = new ToolStripSeparator();
            addUserMarkToolStripMenuItem = new ToolStripMenuItem();
            toolStripButtonRawData = new ToolStripButton();
            toolStripSeparator3 = new ToolStripSeparator();
            toolStripSeparator4 = new ToolStripSeparator();
            ((ISupportInitialize)dataArray).BeginInit();
            tArray.TopToolStripPanel.SuspendLayout();
            tArray.SuspendLayout();
            toolStrip.SuspendLayout();
            contextMenuStrip.SuspendLayout();
            SuspendLayout();
            //
            // dataArray
            //
            dataArray.AllowAutoScrollMainColumn = false;
            dataArray.CellDataHandler = null;
            dataArray.ColumnCustomizeFormTitle = StringTable.ReadString(15732);
            dataArray.Columns.Add(clTime);
            dataArray.Columns.Add(clId);
            dataArray.Columns.Add(clMessage);
            dataArray.ContextMenuResetToDefaultsEnabled = true;
            dataArray.DefaultRowStyle = null;
            dataArray.Dock = DockStyle.Fill;
            dataArray.EnableIndentIndication = true;
            dataArray.ExpandOnDoubleClick = false;
            dataArray.HighlightText = null;
            dataArray.IsHighlightingActive = true;
            dataArray.KeepSelection = true;
            dataArray.Location = new Point(0, 0);
            dataArray.MinLevel = 0;
            dataArray.Name = StringTable.ReadString(21415);
            dataArray.RowEvenStyleBackup = null;
            dataArray.RowOddStyleBackup = null;
            dataArray.RowSelectedUnfocusedStyle.BackColor = Color.DimGray;
            dataArray.RowSelectedUnfocusedStyle.ForeColor = SystemColors.ControlLightLight;
            dataArray.RowStyle.BackColor = Color.White;
            dataArray.ShowIndentIndication = false;
            dataArray.TabIndex = 0;
            dataArray.TurnOffIndentationIndication = false;
            dataArray.UseHierachicSelection = false;
            //
            // clTime
            //
            clTime.Caption = StringTable.ReadString(24865);
            clTime.CellStyle.HorzAlignment = StringAlignment.Center;
            clTime.Name = "clTime";
            clTime.Width = 120;
            //
            // clId
            //
            clId.Caption = StringTable.ReadString(24874);
            clId.CellStyle.HorzAlignment = StringAlignment.Center;
            clId.Name = "clId";
            //
            // clMessage
            //
            clMessage.Caption = StringTable.ReadString(25862);
            clMessage.Name = "clMessage";
            clMessage.Width = 600;
            //
            // clExtra
            //
            clExtra.Caption = null;
            clExtra.Name = StringTable.ReadString(25877);
            //
            // tArray
            //
            tArray.ContentPanel.Size = new Size(820, 340);
            tArray.Dock = DockStyle.Fill;
            tArray.Location = new Point(0, 0);
            tArray.Name = StringTable.ReadString(3388);
            tArray.Size = new Size(820, 365);
            tArray.TabIndex = 0;
            tArray.Text = StringTable.ReadString(3388);
            tArray.TopToolStripPanel.Controls.Add(toolStrip);
            //
            // toolStrip
            //
            toolStrip.Dock = DockStyle.None;
            toolStrip.Items.AddRange(new ToolStripItem[]
            {
                toolStripTextBox1,
                toolStripButtonShowAll,
                toolStripSeparator3,
                toolStripButtonRawData,
                toolStripSeparator4,
                toolStripComboBoxTraceFile
            });
            toolStrip.Location = new Point(3, 0);
            toolStrip.Name = StringTable.ReadString(3427);
            toolStrip.Size = new Size(605, 25);
            toolStrip.TabIndex = 0;
            //
            // toolStripTextBox1
            //
            toolStripTextBox1.Name = StringTable.ReadString(25922);
            toolStripTextBox1.Size = new Size(200, 25);
            //
            // toolStripButtonShowAll
            //
            toolStripButtonShowAll.CheckOnClick = true;
            toolStripButtonShowAll.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButtonShowAll.Image = Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Search;
            toolStripButtonShowAll.ImageTransparentColor = Color.Magenta;
            toolStripButtonShowAll.Name = StringTable.ReadString(26001);
            toolStripButtonShowAll.Size = new Size(23, 22);
            //
            // toolStripComboBoxTraceFile
            //
            toolStripComboBoxTraceFile.DropDownStyle = ComboBoxStyle.DropDownList;
            toolStripComboBoxTraceFile.Name = StringTable.ReadString(20691);
            toolStripComboBoxTraceFile.Size = new Size(300, 25);
            //
            // contextMenuStrip
            //
            contextMenuStrip.Items.AddRange(new ToolStripItem[]
            {
                selectAllToolStripMenuItem,
                copyToolStripMenuItem,
                toolStripSeparator1,
                linkToolStripMenuItem,
                toolStripSeparator2,
                addUserMarkToolStripMenuItem
            });
            contextMenuStrip.Name = StringTable.ReadString(1767);
            contextMenuStrip.Size = new Size(208, 104);
            //
            // selectAllToolStripMenuItem
            //
            selectAllToolStripMenuItem.Name = StringTable.ReadString(20967);
            selectAllToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.A;
            selectAllToolStripMenuItem.Size = new Size(207, 22);
            selectAllToolStripMenuItem.Text = StringTable.ReadString(21020);
            selectAllToolStripMenuItem.Click += ClSelectAll_Click;
            //
            // copyToolStripMenuItem
            //
            copyToolStripMenuItem.Name = StringTable.ReadString(21041);
            copyToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.C;
            copyToolStripMenuItem.Size = new Size(207, 22);
            copyToolStripMenuItem.Text = StringTable.ReadString(21084);
            copyToolStripMenuItem.Click += CCopy_Click;
            //
            // toolStripSeparator1
            //
            toolStripSeparator1.Name = StringTable.ReadString(2632);
            toolStripSeparator1.Size = new Size(204, 6);
            //
            // linkToolStripMenuItem
            //
            linkToolStripMenuItem.Name = StringTable.ReadString(25374);
            linkToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.L;
            linkToolStripMenuItem.Size = new Size(207, 22);
            linkToolStripMenuItem.Text = StringTable.ReadString(25453);
            //
            // toolStripSeparator2
            //
            toolStripSeparator2.Name = StringTable.ReadString(2082);
            toolStripSeparator2.Size = new Size(204, 6);
            //
            // addUserMarkToolStripMenuItem
            //
            addUserMarkToolStripMenuItem.Name = StringTable.ReadString(25490);
            addUserMarkToolStripMenuItem.Size = new Size(207, 22);
            addUserMarkToolStripMenuItem.Text = StringTable.ReadString(21378);
            addUserMarkToolStripMenuItem.Click += CAddUserMark_Click;
            //
            // toolStripButtonRawData
            //
            toolStripButtonRawData.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButtonRawData.Image = (Image)resources.GetObject(StringTable.ReadString(26080));
            toolStripButtonRawData.ImageTransparentColor = Color.Magenta;
            toolStripButtonRawData.Name = StringTable.ReadString(26149);
            toolStripButtonRawData.Size = new Size(23, 22);
            toolStripButtonRawData.Text = StringTable.ReadString(26206);
            toolStripButtonRawData.Click += dbAllMsgs_Click;
            //
            // toolStripSeparator3
            //
            toolStripSeparator3.Name = StringTable.ReadString(4004);
            toolStripSeparator3.Size = new Size(6, 25);
            //
            // toolStripSeparator4
            //
            toolStripSeparator4.Name = StringTable.ReadString(3913);
            toolStripSeparator4.Size = new Size(6, 25);
            //
            // DebugOutputEventsView
            //
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(820, 365);
            Controls.Add(tArray);
            Icon = (Icon)resources.GetObject(StringTable.ReadString(533));
            Name = StringTable.ReadString(26237);
            TabText = StringTable.ReadString(26280);
            Text = StringTable.ReadString(26280);
            ((ISupportInitialize)dataArray).EndInit();
            tArray.TopToolStripPanel.ResumeLayout(false);
            tArray.TopToolStripPanel.PerformLayout();
            tArray.ResumeLayout(false);
            tArray.PerformLayout();
            toolStrip.ResumeLayout(false);
            toolStrip.PerformLayout();
            contextMenuStrip.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Every row reports the root as its parent, so the tree stays a flat list.
        /// </summary>
        private void DebugOutputDataView_GetParent(object sender, GetParentEventArgs e)
        {
            e.Parent = dataArray.RootItem;
        }
    }
}
