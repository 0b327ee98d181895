/*
 * Shows the user-mark records of the selected trace in a dockable, flat, sortable and filterable
 * grid, and mirrors the selected rows as markers on the chart overlay. Picking a trace in the
 * combo box runs CallPath, which reads the mark files through ReadUserMarks, links end records to
 * their start records and hands the merged list to the tree. GetChildren filters that list by the
 * text box, and GetCellData renders each column. SelectionChanged and OnSetColor turn selected
 * records into ChartPoint markers for MainForm. The markers SelectionChanged builds are kept in
 * _modifiedUserMarks, so the next selection change or closing the view removes them from
 * TPI.Markers again. GetEvents returns the marks of a trace path within a nanosecond range and
 * reuses the loaded list when the same request repeats.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.Tracing;
using TraceViewer;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.SystemEvents
{
    public class UserMarkEventsView : DockContent, ITraceView
    {
        #region Member Variables

        /// <summary>
        /// Action value whose records fill the name and id columns in GetCellData; those cells stay
        /// blank for every other action.
        /// </summary>
        private const int ActionEventStart = 2;
        /// <summary>
        /// One of the two action values, compared after ActionTriggerFlag is masked off, for which
        /// the comment column shows the record's Comment.
        /// </summary>
        private const int ActionSingleUnit = 17;
        /// <summary>
        /// Action value for which ReadUserMarks moves Time back by the stored duration, and for
        /// which the offset column always shows Duration, even when it is zero.
        /// </summary>
        private const int ActionScope = 18;
        /// <summary>
        /// Bit cleared from Action before the comment-column check, so 82 (64 + 18) is treated like
        /// 18.
        /// </summary>
        private const int ActionTriggerFlag = 64;

        /// <summary>
        /// Markers this view built in SelectionChanged; SelectionChanged and OnClosing remove each
        /// of them from TPI.Markers and then empty this list.
        /// </summary>
        private readonly List<ChartPoint> _modifiedUserMarks = new List<ChartPoint>();

        /// <summary>
        /// Range and path of the last GetEvents call, used as its cache key and as the range
        /// HierachyChanged applies; both bounds are 0 until GetEvents stores a range.
        /// </summary>
        private long _rangeStartNs;
        private long _rangeEndNs;
        private string _path;
        /// <summary>
        /// Debounce timer for the filter box; HilightText replaces it on every keystroke, so the
        /// rows reload only after 250 ms without typing.
        /// </summary>
        private Timer _reloadTimer;

        private TraceData _data;
        private List<SampleRecord> _allUserMarks;
        private IList _selectedUserMarks;
        /// <summary>
        /// Scratch map from Position to record, used by ReadUserMarks to find the start record
        /// named by StartPosition; it is emptied after each file, so links never span two files.
        /// </summary>
        private readonly Dictionary<long, SampleRecord> _id2UserMark = new Dictionary<long, SampleRecord>();

        private IContainer components = null;
        private TraceTree _virtualTree;
        private ToolStripContainer _contentPanel;
        private ToolStrip _toolStrip;
        private Column _beginColorColumn;
        private Column _timeStampColumn;
        private Column _threadIdColumn;
        private Column _valueColumn;
        private Column _stateColumn;
        private Column _commentColumn;
        private Column _positionColumn;
        private Column _startPositionColumn;
        private Column _nameColumn;
        private Column _idColumn;
        private Column _offsetColumn;
        private ToolStripComboBox _toolStripComboBox;
        private ToolStripTextBox _filterTextbox;
        private ToolStripButton _showAllToolStripButton;
        private ContextMenuStrip _virtualTreeContextMenu;
        private ToolStripMenuItem _selectAllMenuItem;
        private ToolStripMenuItem _copyMenuItem;
        private ToolStripSeparator _menuSeparator1;
        private ToolStripMenuItem _locateMenuItem;
        private ToolStripSeparator _menuSeparator2;
        private ToolStripMenuItem _setColorMenuItem;
        private ToolStripSeparator _toolStripSeparator;
        private ToolStripButton _hierarchyToolStripButton;

        private List<ChartPoint> _allMarkers
        {
            get
            {
                // This is the marker list of the current trace's process info, which the charts
                // share; entries added or removed here are visible outside this view.
                return TPI.Markers;
            }
        }

        private TraceOutput TraceOutput
        {
            get
            {
                // Yields the TraceOutput of the selected combo item, or null when the box is empty
                // or the selection is not a TracePathItem.
                if (_toolStripComboBox.Items.Count > 0)
                {
                    var combo = _toolStripComboBox.SelectedItem as TracePathItem;
                    return combo?.TraceOutput;
                }

                return null;
            }
        }

        private string TracePath
        {
            get
            {
                if (TraceOutput == null)
                    return null;
                // Dictionary indexer lookup; a TraceOutput missing from
                // Program.TraceOutput2TracePath throws here instead of returning null.
                var path = Program.TraceOutput2TracePath[TraceOutput];
                return path;
            }
        }

        private TraceProcessInfo _tpiValue;

        private TraceProcessInfo TPI
        {
            get
            {
                // Lazily caches the lookup from Tpi; CallPath resets _tpiValue to null whenever
                // the trace selection changes, so the cache never outlives the selected trace.
                return _tpiValue ?? (_tpiValue = Tpi);
            }
            set
            {
                _tpiValue = value;
            }
        }

        private TraceProcessInfo Tpi
        {
            get
            {
                // Uncached lookup keyed by the current TraceOutput; ReadUserMarks calls it
                // directly for the capture start and for time conversion.
                return Program.TraceOutput2TPI[TraceOutput];
            }
        }

        public UserMarkEventsView()
        {
            InitializeComponent();

            if (_toolStripComboBox.ComboBox != null)
                _toolStripComboBox.ComboBox.DisplayMember = "DisplayPath";
            // Every selection change in the combo box reloads the marks through CallPath,
            // including selections made in code by _UpdateComboBox, SelectTraceOutput and
            // GetEvents.
            _toolStripComboBox.SelectedIndexChanged += CallPath;

            DockAreas = DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom | DockAreas.Document;
            ShowHint = DockState.Document;

            HideOnClose = true;
            // The tree fills the content panel below the tool strip, which is where
            // InitializeComponent placed the strip.
            _contentPanel.ContentPanel.Controls.Add(_virtualTree);
            _virtualTree.Dock = DockStyle.Fill;

            // VirtualTree events
            _virtualTree.GetChildren += GetChildren;
            // GetChildren, GetParent and GetCellData together make the tree a virtual, one-level
            // list: the root item is the data source list, and every record is a child of the
            // root.
            _virtualTree.GetCellData += GetCellData;
            _virtualTree.SortColumnChanged += SortColumnChanged;
            _virtualTree.ShowRootRow = false;

            _filterTextbox.TextChanged += HilightText;

            // The default sort is by timestamp. The column's Name is "_beginTimeStampColumn",
            // which is the key the sort and cell switches test.
            _virtualTree.SortColumn = _timeStampColumn;

            _virtualTree.ContextMenuStrip = _virtualTreeContextMenu;
            _virtualTree.SelectionChanged += SelectionChanged;

            // Toolstrip item events
            _hierarchyToolStripButton.CheckedChanged += HierachyChanged;
            // With CheckOnClick, each click flips Checked and raises CheckedChanged, so
            // HierachyChanged runs once per toggle.
            _hierarchyToolStripButton.CheckOnClick = true;

            _virtualTree.EnableIndentIndication = false;

            _virtualTree.MainColumn = _commentColumn;
            // Indent indication is off and the main column gets a negative indent, so child rows
            // line up flush with the grid like a plain list.
            _virtualTree.IndentOffset = -20;

            Closing += OnClosing;

            _virtualTree.GetParent += GetParent;

            // The optional columns start hidden; ReadUserMarks turns them on only when a loaded
            // file has names or comments.
            _nameColumn.Active = _idColumn.Active = false;
            _commentColumn.Active = false;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Removes the markers added by this view
        /// </summary>
        private void OnClosing(object sender, EventArgs e)
        {
            // The markers added by SelectionChanged leave the shared list when the view closes, so
            // the charts no longer show them once the view is hidden.
            foreach (var userMark in _modifiedUserMarks)
                _allMarkers.Remove(userMark);
            _modifiedUserMarks.Clear();
        }

        /// <summary>
        /// Toggles hierarchical view
        /// </summary>
        private void HierachyChanged(object sender, EventArgs e)
        {
            // When checked, the whole list is shown, sorted by the current sort column. When
            // unchecked, it is cut back to the last range stored by GetEvents; with the range
            // still at 0..0, only marks at relative time 0 remain.
            if (_hierarchyToolStripButton.Checked)
            {
                _SortUserMarks(_allUserMarks);
                _virtualTree.DataSource = _allUserMarks;
                return;
            }

            _virtualTree.DataSource = _AssignUserMarks_Hierarchy(_allUserMarks, _rangeStartNs, _rangeEndNs);
            return;
        }

        private List<SampleRecord> ReadUserMarks(string path)
        {
            List<SampleRecord> ret = new List<SampleRecord>();

            // A missing file yields an empty list, so CallPath can ask for every optional mark
            // file without checking for them first.
            if (!File.Exists(path))
                return ret;

            // FileShare.ReadWrite lets the file be opened while another process still has it open
            // for writing; the read buffer is 1024*4096 = 4,194,304 bytes.
            using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1024*4096))
            {
                using (BinaryReader r = new BinaryReader(fs))
                {
                    bool hasComment = false;
                    bool hasShortComment = false;
                    Dictionary<uint, long> nameHash2Idx = new Dictionary<uint, long>();
                    while (true)
                    {
                        // Records are read one after another until ReadUserMark returns null,
                        // which ends the loop.
                        SampleRecord go = SampleRecord.ReadUserMark(r);
                        if (go == null)
                            break;
                        // The two flags record whether any record has a Name or a Comment; after
                        // the loop they switch on the name/id columns and the comment column.
                        if (!hasComment)
                        {
                            if (!string.IsNullOrEmpty(go.Name))
                                hasComment = true;
                        }

                        if (!hasShortComment)
                        {
                            if (!string.IsNullOrEmpty(go.Comment))
                                hasShortComment = true;
                        }


                        // Every record with a positive Position is registered, call-site bindings
                        // included, before they are skipped, so a binding can still be found as a
                        // start record. The current record is added before its own StartPosition
                        // lookup, so a record whose StartPosition equals its Position links to
                        // itself.
                        if (go.Position > 0)
                        {
                            _id2UserMark[go.Position] = go;
                        }

                        if (go.IsCallSiteBinding)
                        {
                            continue;
                        }
                        // The Time of a scope record is moved back by its duration, scaled by
                        // NanosecondsPerTick/1e3. With 100 ns per tick and a Duration of 50, that
                        // is 50*0.1 = 5 subtracted from Time.
                        if (go.Action == ActionScope)
                        {
                            double enterDuration = go.Duration*(TPI.NanosecondsPerTick/1e3);
                            go.Time -= (long) enterDuration;
                        }
                        // Records without a DateTime keep their stored Time. Otherwise Time is
                        // recomputed from DateTime. Either way, RelativeTime is measured from the
                        // start of capturing.
                        if (go.DateTime == DateTime.MinValue)
                        {
                            go.RelativeTime = go.Time - Tpi.StartOfCapturingInNanoSeconds;
                        }
                        else
                        {
                            go.Time = Tpi.GetTimeInNanoSeconds(go.DateTime);
                            go.RelativeTime = go.Time - Tpi.StartOfCapturingInNanoSeconds;
                        }

                        SampleRecord start = null;
                        // A StartPosition that matches an earlier registered Position links the
                        // pair both ways. The duration becomes the time difference divided by
                        // NanosecondsPerTick/1e3: a 5000 difference at 100 ns per tick gives
                        // 5000/0.1 = 50000. A StartPosition of 0 never matches, because only
                        // positive positions are stored.
                        if (_id2UserMark.TryGetValue(go.StartPosition, out start))
                        {
                            go.StartObject = start;
                            start.EndObject = go;
                            go.Duration = (go.Time - start.Time)/(TPI.NanosecondsPerTick/1e3);
                        }

                        ret.Add(go);
                    }

                    // Columns are only switched on here, never off; CallPath and CleanUp hide them
                    // beforehand, so after loading they reflect the union of all files read.
                    if (hasComment)
                    {
                        _nameColumn.Active = _idColumn.Active = true;
                    }

                    if (hasShortComment)
                    {
                        _commentColumn.Active = true;
                    }

                    _id2UserMark.Clear();
                }
            }

            return ret;
        }

        /// <summary>
        /// Highlights the element with the given timestamp
        /// </summary>
        /// <param name="valueMSec"></param>
        public void SelectEventAtTime(double valueMSec)
        {
            // The mark nearest to valueMSec is found with a linear scan. A mark's time is its
            // offset from the capture start divided by NanosecondsPerTick/1e3. On ties the earlier
            // mark in list order wins because the comparison is strict; with no marks minObject
            // stays null and the selection is cleared.
            object minObject = null;
            double minDiffMSec = double.MaxValue;
            foreach (SampleRecord userMark in _allUserMarks)
            {
                double timeMsec = (userMark.Time - TPI.StartOfCapturingInNanoSeconds)/(TPI.NanosecondsPerTick/1e3);
                double diffMsec = Math.Abs(timeMsec - valueMSec);
                if (diffMsec < minDiffMSec)
                {
                    minDiffMSec = diffMsec;
                    minObject = userMark;
                }
            }
            VirtualTree vt = _virtualTree;
            // The handler is detached while selecting, so this programmatic selection does not
            // rebuild the chart markers through SelectionChanged.
            vt.SelectionChanged -= SelectionChanged;
            vt.SelectedItem = minObject;
            vt.SelectionChanged += SelectionChanged;
        }

        private void _UpdateComboBox()
        {
            // The box is rebuilt from every trace known to Program. Selecting index 0 fires
            // SelectedIndexChanged and therefore loads that trace through CallPath.
            _toolStripComboBox.Items.Clear();
            foreach (TraceOutput traceOutput in Program.TraceOutput2TracePath.Keys)
            {
                string tracePath = Program.TraceOutput2TracePath[traceOutput];
                TracePathItem traceDescription = new TracePathItem(traceOutput, tracePath);
                _toolStripComboBox.Items.Add(traceDescription);
            }
            if (_toolStripComboBox.Items.Count > 0)
            {
                _toolStripComboBox.SelectedIndex = 0;
            }
        }

        internal void SetZoom(double offsetValue)
        {
            _virtualTree.SetZoomFactor((float) offsetValue);
        }

        private void _selAll_Click(object sender, EventArgs e)
        {
            _virtualTree.SelectAllRows();
        }


        private void _copyUserMark_Click(object sender, EventArgs e)
        {
            VirtualTree userMarkTree = _virtualTree;
            // A single selected row goes through the single-row copy helper, and anything else
            // through the multi-row helper; both get cell text from GetCellData and no extra
            // columns.
            if (userMarkTree.SelectedItems.Count == 1)
            {
                Pelreza.SpeedTrace.TraceAnalyzer.TraceView.CopySingleRowToClipboard<SampleRecord>(userMarkTree.SelectedRow,
                    new List<Column>(), GetCellData);
            }
            else
            {
                Pelreza.SpeedTrace.TraceAnalyzer.TraceView.CopyRowsToClipboard<SampleRecord>(userMarkTree, new List<Column>(), null, null,
                    GetCellData);
            }
        }


        private void OnSetColor(object sender, EventArgs e)
        {
            ColorPickerDialog csd = new ColorPickerDialog();
            csd.ForeColor = Color.Black;
            // The dialog opens near the mouse pointer: 40 px to the left of it and 60 px plus half
            // the dialog's height above it.
            csd.Location = new Point(Cursor.Position.X - 40, Cursor.Position.Y - (60 + csd.Height/2));
            if (csd.ShowDialog() == DialogResult.OK)
            {
                VirtualTree userMarkTree = _virtualTree;
                List<ChartPoint> markers = new List<ChartPoint>();
                foreach (SampleRecord userMark in userMarkTree.SelectedItems)
                {
                    // Each marker gets the same time and duration values SelectionChanged
                    // computes, except that the duration is always at least 1 and there is no
                    // fallback to the end record.
                    double timeStampMSec = (userMark.Time - TPI.StartOfCapturingInNanoSeconds)/(TPI.NanosecondsPerTick/1e3);
                    double durationMsec = userMark.Duration;

                    durationMsec = Math.Max(1, durationMsec);

                    ChartPoint newMarkExt = new ChartPoint();
                    newMarkExt.TimeMSec = timeStampMSec;
                    // For a scope-end record, the marker is shifted back by the duration, so it
                    // starts where the scope began.
                    if (new TraceState((TraceStates) userMark.TraceState).IsScopeEnd)
                    {
                        newMarkExt.TimeMSec -= userMark.Duration;
                    }
                    newMarkExt.DurationMSec = durationMsec;
                    // Any matching marker is taken out of _modifiedUserMarks, so the next
                    // SelectionChanged or OnClosing does not remove a marker at that time and
                    // duration from TPI.Markers.
                    _RemoveUserMark(newMarkExt);

                    newMarkExt.ForeColor = csd.ForeColor;
                    newMarkExt.Color = csd.Color;
                    newMarkExt.Comment = csd.Comment;

                    markers.Add(newMarkExt);
                }
                // The recoloured markers go to MainForm with a null label; unlike the selection
                // markers, they are not tracked by this view.
                MainForm.Instance.UpdateSelection(markers, null);
            }
        }

        private bool _HasUsermark(List<ChartPoint> list, ChartPoint target)
        {
            // Two markers count as equal when both time and duration differ by less than 0.000001;
            // object identity plays no part.
            for (int i = list.Count - 1; i >= 0; i--)
            {
                ChartPoint item = list[i];
                if (Math.Abs(item.TimeMSec - target.TimeMSec) < 0.000001 &&
                    Math.Abs(item.DurationMSec - target.DurationMSec) < 0.000001)
                {
                    return true;
                }
            }
            return false;
        }

        private void _RemoveUserMark(ChartPoint target)
        {
            // The loop runs backwards, so RemoveAt does not shift unvisited items; every matching
            // marker is removed, not just the first.
            for (int i = _modifiedUserMarks.Count - 1; i >= 0; i--)
            {
                ChartPoint item = _modifiedUserMarks[i];

                if (Math.Abs(item.TimeMSec - target.TimeMSec) < 0.000001 &&
                    Math.Abs(item.DurationMSec - target.DurationMSec) < 0.000001)
                {
                    _modifiedUserMarks.RemoveAt(i);
                }
            }
        }

        internal void SelectTraceOutput(TraceOutput traceOutput)
        {
            // Nothing happens when the trace is already selected. Otherwise, selecting its index
            // fires CallPath; an unknown trace leaves the selection unchanged.
            if (TraceOutput == traceOutput)
            {
                return;
            }

            for (int i = 0; i < _toolStripComboBox.Items.Count; i++)
            {
                TracePathItem itemDesc = _toolStripComboBox.Items[i] as TracePathItem;
                if (itemDesc?.TraceOutput == traceOutput)
                {
                    _toolStripComboBox.SelectedIndex = i;
                    return;
                }
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Returns the Children for each row in the tree
        /// </summary>
        private void GetChildren(object sender, GetChildrenEventArgs e)
        {
            // Only the root row (level 0) has children. Its item is the data source list, and the
            // children are the records passing _FilterItems for the current text box value.
            // Records never get children of their own.
            if (e.Row.Level == 0)
            {
                List<SampleRecord> rowList = new List<SampleRecord>();
                List<SampleRecord> userMarkList = e.Row.Item as List<SampleRecord>;
                string filterText = _filterTextbox.Text;

                foreach (SampleRecord userMark in userMarkList)
                {
                    bool valueToAdd = _FilterItems(userMark, filterText);
                    if (valueToAdd)
                        rowList.Add(userMark);
                }

                e.Children = rowList;
            }
        }

        /// <summary>
        /// Returns the parent for each row in the tree
        /// </summary>
        private void GetParent(object sender, GetParentEventArgs e)
        {
            // Every row reports the root as its parent, which keeps the tree at a single level.
            e.Parent = _virtualTree.RootItem;
        }

        /// <summary>
        /// Returns true, if the UserMark is part of the filterlist depending on the settings
        /// </summary>
        private bool _FilterItems(SampleRecord userMark, string filterText)
        {
            // While the show-all button is checked, every record passes and the filter text only
            // drives highlighting (see OnReadUserMarks).
            if (_showAllToolStripButton.Checked)
            {
                return true;
            }

            bool isAdded = false;

            // check for empty filter
            if (DeviceFileUtils.IsEmptyAfterTrimmingStars(filterText))
            {
                return true;
            }
            // A text that is empty or made only of stars matches everything. Otherwise the text is
            // lower-cased and wrapped in stars, so "Init" becomes "*init*" and matches anywhere
            // inside Comment, Label, ThreadId or Name.
            filterText = "*" + filterText.ToLower() + "*";
            // check for pattern in comment
            if (!string.IsNullOrEmpty(userMark.Comment))
            {
                if (TextMatcher.IsLike(filterText, userMark.Comment.ToLower()))
                {
                    isAdded = true;
                }
            }

            // check pattern in label
            if (!isAdded && !string.IsNullOrEmpty(userMark.Label))
            {
                if (TextMatcher.IsLike(filterText, userMark.Label.ToLower()))
                {
                    isAdded = true;
                }
            }

            // check thread id
            if (!isAdded && TextMatcher.IsLike(filterText, userMark.ThreadId.ToString()))
            {
                // ThreadId is matched as its decimal text without lower-casing, so a filter of
                // "12" matches thread 4123.
                isAdded = true;
            }

            // check name
            if (!isAdded && !string.IsNullOrEmpty(userMark.Name))
            {
                if (TextMatcher.IsLike(filterText, userMark.Name.ToLower()))
                {
                    isAdded = true;
                }
            }
            return isAdded;
        }

        /// <summary>
        /// Returns the text to be displayed for the given node type
        /// </summary>
        private void GetCellData(object sender, GetCellDataEventArgs e)
        {
            // Each call fills one cell. Besides the switch on column name, it bolds the selected
            // record's start and end records. Any exception is swallowed, so a failing cell stays
            // blank instead of breaking painting.
            try
            {
                e.CellData.OddStyle.CompatibleTextRendering = false;
                e.CellData.EvenStyle.CompatibleTextRendering = false;
                SampleRecord selected = _virtualTree.SelectedItem as SampleRecord;

                SampleRecord cellUserMark = e.Row.Item as SampleRecord;
                if (cellUserMark == null)
                {
                    return;
                }
                switch (e.Column.Name)
                {
                    case "_beginColorColumn":
                        // The colour column turns blue for the selected record and for every
                        // record linked to it through StartObject, in either direction.
                        if (selected != null && (_IsRelated(cellUserMark, selected) || cellUserMark == selected))
                        {
                            e.CellData.OddStyle = new Style(e.CellData.OddStyle);
                            e.CellData.OddStyle.BackColor = Color.DodgerBlue;
                            e.CellData.OddStyle.ForeColor = Color.White;
                            e.CellData.EvenStyle = e.CellData.OddStyle;
                        }
                        break;
                    case "_beginTimeStampColumn":
                        // The time is shown as a calendar date; TimeOffset is subtracted before
                        // TPI converts the nanosecond Time.
                        DateTime time = TPI.GetDateTime(cellUserMark.Time - TPI.TimeOffset);
                        e.CellData.Value = time;
                        e.CellData.Format = "yyyyMMdd HH:mm:ss.fff";
                        break;
                    case "_threadIdColumn":
                        e.CellData.Value = cellUserMark.ThreadId;
                        break;
                    case "_valueColumn":
                        e.CellData.Value = cellUserMark.Label;
                        break;
                    case "_stateColumn":
                        TraceState traceState;

                        // A TraceState of 0 leaves the cell empty. Error states also get a red
                        // background with white text.
                        if (cellUserMark.TraceState != 0)
                        {
                            traceState = new TraceState((TraceStates) cellUserMark.TraceState);
                            e.CellData.Value = traceState.StateText;
                            if (traceState.IsError)
                            {
                                e.CellData.OddStyle = new Style(e.CellData.OddStyle);
                                e.CellData.OddStyle.BackColor = Color.Red;
                                e.CellData.OddStyle.ForeColor = Color.White;
                                e.CellData.EvenStyle = e.CellData.OddStyle;
                            }
                        }
                        break;
                    case "_commentColumn":
                        int action = cellUserMark.Action & ~ActionTriggerFlag;
                        if (action == ActionSingleUnit || action == ActionScope)
                        {
                            e.CellData.Value = cellUserMark.Comment;
                        }
                        break;
                    case "_positionColumn":
                        if (cellUserMark.Position > 0)
                        {
                            // Positions are zero-padded to ten digits, so 42 is shown as
                            // "0000000042" and text order matches numeric order.
                            e.CellData.Value = cellUserMark.Position.ToString("0000000000");
                        }
                        break;
                    case "_startPositionColumn":
                        if (cellUserMark.StartPosition > 0)
                        {
                            e.CellData.Value = cellUserMark.StartPosition.ToString("0000000000");
                        }
                        break;
                    case "_nameColumn":
                        if (cellUserMark.Action == ActionEventStart)
                        {
                            e.CellData.Value = cellUserMark.Name;
                        }
                        break;
                    case "_idColumn":
                        if (cellUserMark.Action == ActionEventStart)
                        {
                            e.CellData.Value = cellUserMark.Value;
                            e.CellData.Format = "0.###";
                        }
                        break;
                    case "_offsetColumn":
                        // Scope records always show their duration; other records show it only
                        // when positive, so unlinked single marks stay blank.
                        if ((cellUserMark.Action == ActionScope) || cellUserMark.Duration > 0)
                        {
                            e.CellData.Value = cellUserMark.Duration;
                            e.CellData.Format = "0.###";
                        }
                        break;
                }
                // The selected record's start and end partners are drawn in bold in every column,
                // so the other end of a scope is easy to spot.
                if (selected != null && (selected.StartObject == cellUserMark || selected.EndObject == cellUserMark))
                {
                    e.CellData.OddStyle = new Style(e.CellData.OddStyle);
                    e.CellData.OddStyle.Font = new Font(e.CellData.OddStyle.Font, FontStyle.Bold);
                    e.CellData.EvenStyle = e.CellData.OddStyle;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// returns true, if both UserMarks are in parent-child releation
        /// </summary>
        private bool _IsRelated(SampleRecord item, SampleRecord selected)
        {
            // The first walk follows StartObject links from selected, looking for item. The second
            // walk goes from item, looking for selected. The result is true when the records are
            // the same or when one is reachable from the other.
            SampleRecord current = selected;
            while (current != null)
            {
                if (current == item)
                {
                    return true;
                }
                current = current.StartObject;
                if (current == null)
                {
                    break;
                }
                // A record linked to itself (StartObject == itself) would otherwise loop forever;
                // ReadUserMarks creates such a link when StartPosition equals Position.
                if (current == current.StartObject)
                {
                    // safety against misbehaving stuff
                    break;
                }
            }

            current = item;
            while (current != null)
            {
                if (current == selected)
                {
                    return true;
                }
                current = current.StartObject;
                if (current == null)
                {
                    break;
                }
                if (current == current.StartObject)
                {
                    // safety against misbehaving stuff
                    break;
                }
            }
            return false;
        }


        private void SortColumnChanged(object sender, EventArgs e)
        {
            // The list is sorted in place, so the sorted order also holds in _allUserMarks
            // whenever the data source is that same list.
            List<SampleRecord> userMarkEventList = _virtualTree.DataSource as List<SampleRecord>;
            if (userMarkEventList == null)
            {
                return;
            }

            _SortUserMarks(userMarkEventList);
        }
        private void _SortUserMarks(List<SampleRecord> userMarkEventList)
        {
            try
            {
                if (userMarkEventList == null)
                {
                    return;
                }

                // The sign multiplier flips every comparer for descending order. Ties on the
                // chosen key fall back to Time, in the same direction, for thread, label, comment,
                // name and id.
                int sortOrder = _virtualTree.SortColumn.SortDirection == ListSortDirection.Ascending ? 1 : -1;

                //sort the sortable columns
                switch (_virtualTree.SortColumn.Name)
                {
                    case "_beginTimeStampColumn":
                        userMarkEventList.Sort((a, b) => Math.Sign(a.Time - b.Time)*sortOrder);
                        break;
                    case "_offsetColumn":
                        userMarkEventList.Sort((a, b) => Math.Sign(a.Duration - b.Duration)*sortOrder);
                        break;
                    case "_positionColumn":
                        userMarkEventList.Sort((a, b) => Math.Sign(a.Position - b.Position)*sortOrder);
                        break;
                    case "_startPositionColumn":
                        userMarkEventList.Sort((a, b) => Math.Sign(a.StartPosition - b.StartPosition)*sortOrder);
                        break;
                    case "_threadIdColumn":
                        userMarkEventList.Sort(
                            (a, b) => (Math.Sign(a.ThreadId - b.ThreadId)*sortOrder != 0)
                                                     ? Math.Sign(a.ThreadId - b.ThreadId)*sortOrder
                                                     : Math.Sign(a.Time - b.Time)*sortOrder);
                        break;
                    case "_valueColumn":
                        userMarkEventList.Sort((a, b) => (string.CompareOrdinal(a.Label, b.Label)*sortOrder != 0)
                                                             ? string.CompareOrdinal(a.Label, b.Label)*sortOrder
                                                             : Math.Sign(a.Time - b.Time)*sortOrder);
                        break;
                    case "_commentColumn":
                        userMarkEventList.Sort((a, b) => (string.CompareOrdinal(a.Comment, b.Comment)*sortOrder != 0)
                                                             ? string.CompareOrdinal(a.Comment, b.Comment)*sortOrder
                                                             : Math.Sign(a.Time - b.Time)*sortOrder);
                        break;
                    case "_nameColumn":
                        userMarkEventList.Sort((a, b) => (string.CompareOrdinal(a.Name, b.Name)*sortOrder != 0)
                                                             ? string.CompareOrdinal(a.Name, b.Name)*sortOrder
                                                             : Math.Sign(a.Time - b.Time)*sortOrder);
                        break;
                    case "_idColumn":
                        userMarkEventList.Sort((a, b) => (Math.Sign(a.Value - b.Value)*sortOrder != 0)
                                                             ? Math.Sign(a.Value - b.Value)*sortOrder
                                                             : Math.Sign(a.Time - b.Time)*sortOrder);
                        break;
                    default:
                        // not sortable
                        break;
                }

                // Reassigning the data source refreshes the tree, even when the column is not
                // sortable and the list was left as it was.
                _virtualTree.DataSource = userMarkEventList;
            }
            catch
            {
            }
        }

        private void SelectionChanged(object sender, EventArgs e)
        {
            /* highlight usermarks showing in a marker overlay */
            try
            {
                VirtualTree vtree = _virtualTree;
                // The selection is stored only while the tree has focus, so programmatic
                // selections made while unfocused do not overwrite _selectedUserMarks. Focus is
                // given back to the tree at the end.
                var focus = vtree.Focused;
                if (vtree.Focused)
                {
                    _selectedUserMarks = vtree.SelectedItems;
                }

                // The markers from the previous selection come out of the shared list first, so
                // the overlay always mirrors exactly the current selection.
                foreach (ChartPoint markExt in _modifiedUserMarks)
                {
                    _allMarkers.Remove(markExt);
                }
                _modifiedUserMarks.Clear();

                List<SampleRecord> uses = new List<SampleRecord>();

                foreach (SampleRecord use in vtree.SelectedItems)
                {
                    if (use == null)
                    {
                        continue;
                    }
                    uses.Add(use);
                }

                // Records are processed by descending Position, so when two produce the same
                // marker, the one with the higher Position keeps it and the later duplicate is
                // skipped.
                uses.Sort((p1, p2) => -Math.Sign(p1.Position - p2.Position));

                List<double> dummy = new List<double>();

                foreach (SampleRecord userMark in uses)
                {

                    // A zero duration is taken from the linked end record. If that is still zero,
                    // 1 is used, so every marker has a visible width.
                    double durationMSec = userMark.Duration;
                    if (durationMSec == 0)
                    {
                        if (userMark.EndObject != null)
                        {
                            durationMSec = userMark.EndObject.Duration;
                        }
                    }

                    if (durationMSec == 0)
                    {
                        durationMSec = 1;
                    }

                    ChartPoint markExt = new ChartPoint();
                    markExt.TimeMSec = ((userMark.Time - TPI.StartOfCapturingInNanoSeconds)/(TPI.NanosecondsPerTick/1e3));

                    if (new TraceState((TraceStates) userMark.TraceState).IsScopeEnd)
                    {
                        markExt.TimeMSec -= userMark.Duration;
                    }

                    markExt.DurationMSec = durationMSec;

                    // A marker is skipped when one with the same time and duration is already in
                    // TPI.Markers or was added earlier in this loop.
                    bool exists = _HasUsermark(_allMarkers, markExt) ||
                                  _HasUsermark(_modifiedUserMarks, markExt);

                    if (exists)
                    {
                        continue;
                    }

                    string comment = _GetShortComment(userMark);
                    markExt.Comment = comment;
                    markExt.Color = _GetColorState(userMark);
                    _modifiedUserMarks.Add(markExt);
                }

                // The charts get an empty value list and the selection receives the new markers,
                // both under the same string-table label.
                MainForm.Instance.UpdateCharts(dummy, StringTable.ReadString(24675), false);

                MainForm.Instance.UpdateSelection(_modifiedUserMarks, StringTable.ReadString(24675));
                // The rows are repainted because colour and bold styling in GetCellData depend on
                // the new selection.
                vtree.UpdateRowData();
                if (focus)
                {
                    vtree.Focus();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns the state of the current usermark
        /// </summary>
        private Color _GetColorState(SampleRecord userMark)
        {
            // Error states are always red. A scope end with a known start uses the start's
            // ColorIndex, so both ends share a colour. Indexes 0 to 3 map to fixed colours, and
            // any other index gets dark gray.
            TraceState trState = new TraceState((TraceStates)userMark.TraceState);
            if (trState.IsError)
            {
                return Color.Red;
            }

            if (trState.IsScopeEnd && userMark.StartObject != null)
                userMark = userMark.StartObject;


            if (userMark.ColorIndex == 0)
            {
                return Color.Lime;
            }

            if (userMark.ColorIndex == 1)
            {
                return Color.LightSalmon;
            }

            if (userMark.ColorIndex == 2)
            {
                return Color.LightSkyBlue;
            }

            if (userMark.ColorIndex == 3)
            {
                return Color.LightPink;
            }

            return Color.DarkGray; // fallback color
        }

        /// <summary>
        /// Returns a string with the usermarks comment appropiate for MarkerOverlay
        /// </summary>
        private static string _GetShortComment(SampleRecord userMark)
        {
            // A null Comment gives null; a non-empty ShortComment is used as it is. Only otherwise
            // is the Comment parsed.
            string comment = null;
            if (userMark.Comment == null)
            {
                return null;
            }
            else if (!string.IsNullOrEmpty(userMark.ShortComment))
            {
                return userMark.ShortComment;
            }

            // Comments are in the form: "class=mymethod|msg=bla bla"
            // We need something shorter
            string[] splitter = userMark.Comment.Split(new char[] { '=', '|' });
            // Splitting on '=' and '|' turns "class=mymethod|msg=bla bla" into ["class",
            // "mymethod", "msg", "bla bla"]. The token after "msg" becomes the text; without a
            // "msg" token, the full Comment is returned.
            for (int i = 0; i < splitter.Length; i++)
            {
                if (splitter[i] == "msg")
                {
                    comment = splitter[i + 1];
                    break;
                }
            }

            if (comment == null)
            {
                return userMark.Comment;
            }

            // Descriptions dont need parameter names -> starting at the last blank
            int lastblank = comment.LastIndexOf(' ');
            // The text is cut at its last blank: "bla bla" has its last blank at index 3 and
            // becomes "bla". With no blank, or a blank only at index 0, the text is returned
            // unchanged.
            if (lastblank > 0)
            {
                return comment.Substring(0, lastblank).TrimEnd();
            }
            else
            {
                return comment;
            }
        }
        /// <summary>
        /// Filters the list of usermarks by the entry in the edit control
        /// </summary>
        private void HilightText(object sender, EventArgs e)
        {
            // The selection is cleared before filtering, so no selected row disappears under the
            // new filter. The four listed columns get the filter text as highlight.
            _virtualTree.SelectedItem = null;

            _virtualTree.HighlightColumns = new List<string>();
            _virtualTree.HighlightColumns.Clear();
            _virtualTree.HighlightColumns.Add(_threadIdColumn.Name);
            _virtualTree.HighlightColumns.Add(_commentColumn.Name);
            _virtualTree.HighlightColumns.Add(_nameColumn.Name);
            _virtualTree.HighlightColumns.Add(_valueColumn.Name);
            _virtualTree.HighlightText = _filterTextbox.Text;
            // The previous timer is stopped and disposed, and a new one is started, so only the
            // last keystroke within 250 ms triggers a reload.
            if (_reloadTimer != null)
            {
                _reloadTimer.Stop();
                _reloadTimer.Dispose();
            }
            _reloadTimer = new Timer();
            _reloadTimer.Interval = 250;
            _reloadTimer.Tick += OnReadTimer;
            _reloadTimer.Start();
        }


        private void OnReadTimer(object sender, EventArgs e)
        {
            // Stopping first makes the timer one-shot. The null sender tells OnReadUserMarks that
            // this call comes from the filter.
            _reloadTimer.Stop();
            OnReadUserMarks(null, null);
        }

        private void OnReadUserMarks(object sender, EventArgs e)
        {
            try
            {
                TextMatcher.BeginWait(this);
                // With show-all on, a filter-triggered call only repaints the cells for
                // highlighting, because _FilterItems lets everything through anyway. Any other
                // case refetches rows, and so reruns GetChildren and the filter.
                bool testSelectionHack = _showAllToolStripButton.Checked && sender == null;
                if (testSelectionHack)
                {
                    _virtualTree.UpdateRowData();
                    return;
                }
                _virtualTree.UpdateRows();
            }
            finally
            {
                TextMatcher.EndWait(this);
            }
        }

        #endregion

        #region ILoadable Members

        public void CleanUp(bool all)
        {
            // The tree is emptied and the optional columns hidden. With all set, the trace list is
            // cleared too, so nothing can be selected until SetOutputData rebuilds it.
            if (_virtualTree.DataSource != null)
            {
                _virtualTree.DataSource = null;
                _virtualTree.UpdateRows();
            }

            _nameColumn.Active = _idColumn.Active = false;

            _commentColumn.Active = false;

            if (all)
            {
                _toolStripComboBox.Items.Clear();
            }
        }

        public void SetOutputData(TraceData data, bool doEverything)
        {
            _data = data;
            // Rebuilding the combo box selects its first trace, which loads that trace's marks
            // through CallPath.
            _UpdateComboBox();
        }


        private void CallPath(object sender, EventArgs e)
        {
            try
            {

                // Dropping the cached process info makes TPI resolve against the newly selected
                // trace.
                this._tpiValue = null;

                _nameColumn.Active = _idColumn.Active = false;
                _commentColumn.Active = false;

                // Every file name is the trace path plus a suffix. ReadUserMarks returns an empty
                // list for a file that does not exist.
                List<SampleRecord> markers = ReadUserMarks(TracePath + ".UserMarks.ugo");
                List<SampleRecord> scopedMarkers = ReadUserMarks(TracePath + ".UserMarksScoped.ugo");
                List<SampleRecord> otherMarkers = ReadUserMarks(TracePath + StringTable.ReadString(24785));
                List<SampleRecord> eventedMarkers = ReadUserMarks(TracePath + ".UserMarksEvents.ugo");

                // The displayed list is the scoped marks plus the event marks, with the
                // per-provider files below appended when the provider list is enabled.
                scopedMarkers.AddRange(eventedMarkers);

                ProjectTargetComputerTargetProcessUserMarksDataProvider dataProvider =
                    this.TraceOutput.Project.TargetComputer[0].TargetProcess[0].UserMarksDataProvider;
                // The provider comes from the first target computer and its first process. A null
                // provider, or a disabled list, skips the per-provider files.
                if (dataProvider?.List.Enabled ?? false)
                {
                    foreach (UserMarksDataProviderEntry dentry in dataProvider.List.UserMarksDataProviderEntry)
                    {
                        // A failure while reading one provider's files is swallowed, so the other
                        // providers and the base files still load.
                        try
                        {
                            string providerType = dentry.ProviderType;
                            List<SampleRecord> localScoped =
                                this.ReadUserMarks(TracePath + ".UserMarksScoped." + providerType + ".ugo");

                            List<SampleRecord> localEvents =
                                this.ReadUserMarks(TracePath + ".UserMarksScoped." + providerType);

                            scopedMarkers.AddRange(localScoped);
                            scopedMarkers.AddRange(localEvents);
                        }
                        catch
                        {
                        }
                    }
                }

                _allUserMarks = scopedMarkers;

                _virtualTree.SuspendLayout();
                // A fresh load uses the full long range, so the range filter lets every record
                // through, and then sorts by the current sort column.
                _virtualTree.DataSource = _AssignUserMarks_Hierarchy(_allUserMarks, long.MinValue, long.MaxValue);
                SortColumnChanged(null, null);
                _virtualTree.FocusRow = _virtualTree.SelectedRow;
                _virtualTree.ResumeLayout();
            }
            catch
            {
            }
        }

        private List<SampleRecord> _AssignUserMarks_Hierarchy(List<SampleRecord> source, long minTime, long maxTime)
        {
            List<SampleRecord> assignedItems = new List<SampleRecord>();

            if (source == null)
                return assignedItems;

            // While the hierarchy button is checked, the time range is ignored and every record is
            // kept.
            bool showAll = _hierarchyToolStripButton.Checked;
            foreach (SampleRecord item in source)
            {
                if (!showAll)
                {
                    // The range is inclusive and measured from the capture start: with range
                    // 1000..2000, relative times of 1000 and 2000 pass, and 2001 does not.
                    long time = item.Time - TPI.StartOfCapturingInNanoSeconds;
                    if (time < minTime || time > maxTime)
                    {
                        continue;
                    }
                }
                assignedItems.Add(item);
            }
            // Every call, cache hits included, hands the filtered list to MainForm as its marker
            // list.
            MainForm.Instance.SetMarkerList(assignedItems);

            return assignedItems;
        }

        internal List<SampleRecord> GetEvents(string file, long rangeStartNs, long rangeEndNs)
        {
            // A null return means no trace is selected. An empty list means the requested file is
            // not in the combo box.
            if (this.TracePath == null)
            {
                return null;
            }
            // A repeat request for the same file and range refilters the loaded list without
            // reading files or touching the tree layout.
            if (_rangeStartNs == rangeStartNs && _rangeEndNs == rangeEndNs && _path == file)
            {
                return _AssignUserMarks_Hierarchy(_allUserMarks, rangeStartNs, rangeEndNs);
            }

            _rangeStartNs = rangeStartNs;
            _rangeEndNs = rangeEndNs;
            _path = file;
            List<SampleRecord> usAssigned = new List<SampleRecord>();
            // For a different file, the matching combo entry is selected, which reloads
            // _allUserMarks through CallPath before the range filter below.
            if (TracePath != file)
            {
                bool found = false;
                int i;
                for (i = 0; i < _toolStripComboBox.Items.Count; i++)
                {
                    TracePathItem desc = _toolStripComboBox.Items[i] as TracePathItem;
                    if (desc?.FullPath == file)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    return usAssigned;
                }

                _toolStripComboBox.SelectedIndex = i;
            }

            usAssigned = _AssignUserMarks_Hierarchy(_allUserMarks, rangeStartNs, rangeEndNs);

            _virtualTree.KeepSelection = false;
            _virtualTree.ResetColumnWidths();
            // Data updates are suspended while the source is swapped and sorted. Column widths are
            // restored afterwards, so the new rows do not resize the columns.
            _virtualTree.SuspendDataUpdate();
            _virtualTree.DataSource = usAssigned;
            SortColumnChanged(null, null);
            _virtualTree.ResumeDataUpdate();
            _virtualTree.RestoreColumnWidths();
            _virtualTree.FocusRow = _virtualTree.SelectedRow;
            return usAssigned;
        }

        #endregion

        #region ILoadable Members

        public void LoadUiUpdate(object sender, EventArgs e)
        {
        }

        #endregion

        #region IProcessUnitChange Members

        public void ProcessUnitChange(double multiplicator, string unitName)
        {
        }

        #endregion

        #region ILoadableUi Members

        /// <summary>
        /// Returns true without reading anything from appDir.
        /// </summary>
        public bool LoadUiSettings(string appDir)
        {
            return true;
        }

        public void SaveUiSettings(string appDir)
        {
        }

        #endregion

        #region ITraceView Members

        public void ChangeColumnPolicy(ColumnAutoSizePolicy policy)
        {
        }

        #endregion

        #region IProgress Members
        public event LoadProgressHandler LoadProgress;
        public event WasCanceledHandler WasCanceled;
        #endregion

        #region Designer

        /// <summary>
        /// Disposes the designer container, which owns the context menu.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup: creates the tree with its eleven columns, the tool strip with filter
        /// box, show-all button, trace combo box and hierarchy button, and the context menu. It
        /// wires the menu clicks to _selAll_Click, _copyUserMark_Click and OnSetColor. The
        /// constructor then adds the wiring that the designer leaves out.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UserMarkEventsView));
            _virtualTree = new TraceTree();
            _beginColorColumn = new Column();
            _timeStampColumn = new Column();
            _threadIdColumn = new Column();
            _valueColumn = new Column();
            _stateColumn = new Column();
            _commentColumn = new Column();
            _positionColumn = new Column();
            _startPositionColumn = new Column();
            _nameColumn = new Column();
            _idColumn = new Column();
            _offsetColumn = new Column();
            _contentPanel = new ToolStripContainer();
            _toolStrip = new ToolStrip();
            _filterTextbox = new ToolStripTextBox();
            _showAllToolStripButton = new ToolStripButton();
            _toolStripComboBox = new ToolStripComboBox();
            _toolStripSeparator = new ToolStripSeparator();
            _hierarchyToolStripButton = new ToolStripButton();
            _virtualTreeContextMenu = new ContextMenuStrip(components);
            _selectAllMenuItem = new ToolStripMenuItem();
            _copyMenuItem = new ToolStripMenuItem();
            _menuSeparator1 = new ToolStripSeparator();
            _locateMenuItem = new ToolStripMenuItem();
            _menuSeparator2 = new ToolStripSeparator();
            _setColorMenuItem = new ToolStripMenuItem();
            ((ISupportInitialize)_virtualTree).BeginInit();
            _contentPanel.TopToolStripPanel.SuspendLayout();
            _contentPanel.SuspendLayout();
            _toolStrip.SuspendLayout();
            _virtualTreeContextMenu.SuspendLayout();
            SuspendLayout();
            //
            // _virtualTree
            //
            _virtualTree.AllowAutoScrollMainColumn = false;
            _virtualTree.CellDataHandler = null;
            _virtualTree.ColumnCustomizeFormTitle = StringTable.ReadString(15732);
            _virtualTree.Columns.Add(_beginColorColumn);
            _virtualTree.Columns.Add(_timeStampColumn);
            _virtualTree.Columns.Add(_threadIdColumn);
            _virtualTree.Columns.Add(_valueColumn);
            _virtualTree.Columns.Add(_stateColumn);
            _virtualTree.Columns.Add(_commentColumn);
            _virtualTree.Columns.Add(_positionColumn);
            _virtualTree.Columns.Add(_startPositionColumn);
            _virtualTree.Columns.Add(_nameColumn);
            _virtualTree.Columns.Add(_idColumn);
            _virtualTree.Columns.Add(_offsetColumn);
            _virtualTree.ContextMenuResetToDefaultsEnabled = true;
            _virtualTree.HighlightStyle = null;
            _virtualTree.Dock = DockStyle.Fill;
            _virtualTree.EnableIndentIndication = true;
            _virtualTree.ExpandOnDoubleClick = false;
            _virtualTree.HighlightText = null;
            _virtualTree.IsHighlightingActive = true;
            _virtualTree.KeepSelection = true;
            _virtualTree.Location = new Point(0, 0);
            _virtualTree.FixedColumnCount = 0;
            _virtualTree.Name = StringTable.ReadString(21415);
            _virtualTree.RowEvenStyleBackup = null;
            _virtualTree.RowOddStyleBackup = null;
            _virtualTree.RowSelectedUnfocusedStyle.BackColor = Color.DimGray;
            _virtualTree.RowSelectedUnfocusedStyle.ForeColor = SystemColors.ControlLightLight;
            _virtualTree.RowStyle.BackColor = Color.White;
            _virtualTree.ShowToolTips = false;
            _virtualTree.StyleTemplate = (StyleTemplate)3;
            _virtualTree.TabIndex = 0;
            _virtualTree.UseHierachicSelection = false;
            //
            // _beginColorColumn
            //
            _beginColorColumn.Caption = "";
            _beginColorColumn.MinWidth = 20;
            _beginColorColumn.Name = "_beginColorColumn";
            _beginColorColumn.Width = 50;
            //
            // _timeStampColumn
            //
            _timeStampColumn.Caption = StringTable.ReadString(24865);
            _timeStampColumn.CellStyle.HorzAlignment = StringAlignment.Center;
            _timeStampColumn.Name = "_beginTimeStampColumn";
            _timeStampColumn.Width = 120;
            //
            // _threadIdColumn
            //
            _threadIdColumn.Caption = StringTable.ReadString(24874);
            _threadIdColumn.CellStyle.HorzAlignment = StringAlignment.Center;
            _threadIdColumn.Name = "_threadIdColumn";
            //
            // _valueColumn
            //
            _valueColumn.Caption = StringTable.ReadString(21639);
            _valueColumn.Name = "_valueColumn";
            _valueColumn.Width = 80;
            //
            // _stateColumn
            //
            _stateColumn.Caption = StringTable.ReadString(24893);
            _stateColumn.Name = "_stateColumn";
            _stateColumn.Width = 40;
            //
            // _commentColumn
            //
            _commentColumn.Caption = StringTable.ReadString(3849);
            _commentColumn.Name = "_commentColumn";
            _commentColumn.Width = 500;
            //
            // _positionColumn
            //
            _positionColumn.Active = false;
            _positionColumn.Caption = StringTable.ReadString(24914);
            _positionColumn.CellStyle.HorzAlignment = StringAlignment.Far;
            _positionColumn.Name = "_positionColumn";
            _positionColumn.Width = 50;
            //
            // _startPositionColumn
            //
            _startPositionColumn.Active = false;
            _startPositionColumn.Caption = StringTable.ReadString(24931);
            _startPositionColumn.CellStyle.HorzAlignment = StringAlignment.Far;
            _startPositionColumn.Name = "_startPositionColumn";
            _startPositionColumn.Width = 50;
            //
            // _nameColumn
            //
            _nameColumn.Caption = StringTable.ReadString(24960);
            _nameColumn.Name = "_nameColumn";
            _nameColumn.Width = 80;
            //
            // _idColumn
            //
            _idColumn.Caption = StringTable.ReadString(24979);
            _idColumn.CellStyle.HorzAlignment = StringAlignment.Far;
            _idColumn.Name = "_idColumn";
            _idColumn.Width = 80;
            //
            // _offsetColumn
            //
            _offsetColumn.Caption = StringTable.ReadString(21658);
            _offsetColumn.CellStyle.HorzAlignment = StringAlignment.Far;
            _offsetColumn.Name = "_offsetColumn";
            _offsetColumn.SortDirection = ListSortDirection.Descending;
            _offsetColumn.Width = 80;
            //
            // _contentPanel
            //
            _contentPanel.ContentPanel.Size = new Size(820, 340);
            _contentPanel.Dock = DockStyle.Fill;
            _contentPanel.Location = new Point(0, 0);
            _contentPanel.Name = StringTable.ReadString(3388);
            _contentPanel.Size = new Size(820, 365);
            _contentPanel.TabIndex = 0;
            _contentPanel.Text = StringTable.ReadString(3388);
            _contentPanel.TopToolStripPanel.Controls.Add(_toolStrip);
            //
            // _toolStrip
            //
            _toolStrip.Dock = DockStyle.None;
            _toolStrip.Items.AddRange(new ToolStripItem[]
            {
                _filterTextbox,
                _showAllToolStripButton,
                _toolStripComboBox,
                _toolStripSeparator,
                _hierarchyToolStripButton
            });
            _toolStrip.Location = new Point(3, 0);
            _toolStrip.Name = StringTable.ReadString(3427);
            _toolStrip.Size = new Size(607, 25);
            _toolStrip.TabIndex = 0;
            //
            // _filterTextbox
            //
            _filterTextbox.Name = StringTable.ReadString(25000);
            _filterTextbox.Size = new Size(200, 25);
            //
            // _showAllToolStripButton
            //
            _showAllToolStripButton.CheckOnClick = true;
            _showAllToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            _showAllToolStripButton.Image = (Image)Icons.Search;
            _showAllToolStripButton.ImageTransparentColor = Color.Magenta;
            _showAllToolStripButton.Name = StringTable.ReadString(25073);
            _showAllToolStripButton.Size = new Size(23, 22);
            //
            // _toolStripComboBox
            //
            _toolStripComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _toolStripComboBox.Name = StringTable.ReadString(20691);
            _toolStripComboBox.Size = new Size(300, 25);
            //
            // _toolStripSeparator
            //
            _toolStripSeparator.Name = StringTable.ReadString(4004);
            _toolStripSeparator.Size = new Size(6, 25);
            //
            // _hierarchyToolStripButton
            //
            _hierarchyToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
            _hierarchyToolStripButton.Image = (Image)resources.GetObject(StringTable.ReadString(25146));
            _hierarchyToolStripButton.ImageTransparentColor = Color.Magenta;
            _hierarchyToolStripButton.Name = StringTable.ReadString(25197);
            _hierarchyToolStripButton.Size = new Size(62, 22);
            _hierarchyToolStripButton.Text = StringTable.ReadString(25236);
            _hierarchyToolStripButton.ToolTipText = StringTable.ReadString(25257);
            //
            // _virtualTreeContextMenu
            //
            _virtualTreeContextMenu.Items.AddRange(new ToolStripItem[]
            {
                _selectAllMenuItem,
                _copyMenuItem,
                _menuSeparator1,
                _locateMenuItem,
                _menuSeparator2,
                _setColorMenuItem
            });
            _virtualTreeContextMenu.Name = StringTable.ReadString(1767);
            _virtualTreeContextMenu.Size = new Size(208, 104);
            //
            // _selectAllMenuItem
            //
            _selectAllMenuItem.Name = StringTable.ReadString(20967);
            _selectAllMenuItem.ShortcutKeys = Keys.A | Keys.Control;
            _selectAllMenuItem.Size = new Size(207, 22);
            _selectAllMenuItem.Text = StringTable.ReadString(21020);
            _selectAllMenuItem.Click += _selAll_Click;
            //
            // _copyMenuItem
            //
            _copyMenuItem.Name = StringTable.ReadString(21041);
            _copyMenuItem.ShortcutKeys = Keys.C | Keys.Control;
            _copyMenuItem.Size = new Size(207, 22);
            _copyMenuItem.Text = StringTable.ReadString(21084);
            _copyMenuItem.Click += _copyUserMark_Click;
            //
            // _menuSeparator1
            //
            _menuSeparator1.Name = StringTable.ReadString(2632);
            _menuSeparator1.Size = new Size(204, 6);
            //
            // _locateMenuItem
            //
            _locateMenuItem.Name = StringTable.ReadString(25374);
            _locateMenuItem.ShortcutKeys = Keys.L | Keys.Control;
            _locateMenuItem.Size = new Size(207, 22);
            _locateMenuItem.Text = StringTable.ReadString(25453);
            //
            // _menuSeparator2
            //
            _menuSeparator2.Name = StringTable.ReadString(2082);
            _menuSeparator2.Size = new Size(204, 6);
            //
            // _setColorMenuItem
            //
            _setColorMenuItem.Name = StringTable.ReadString(25490);
            _setColorMenuItem.Size = new Size(207, 22);
            _setColorMenuItem.Text = StringTable.ReadString(21378);
            _setColorMenuItem.Click += OnSetColor;
            //
            // UserMarkEventsView
            //
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(820, 365);
            Controls.Add(_contentPanel);
            Icon = (Icon)resources.GetObject(StringTable.ReadString(533));
            Name = StringTable.ReadString(25557);
            TabText = StringTable.ReadString(25594);
            Text = StringTable.ReadString(25594);
            ((ISupportInitialize)_virtualTree).EndInit();
            _contentPanel.TopToolStripPanel.ResumeLayout(false);
            _contentPanel.TopToolStripPanel.PerformLayout();
            _contentPanel.ResumeLayout(false);
            _contentPanel.PerformLayout();
            _toolStrip.ResumeLayout(false);
            _toolStrip.PerformLayout();
            _virtualTreeContextMenu.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
