/*
 * Lists the registry events of one selected trace in a flat virtual tree, reading them from a
 * binary record file under that trace's result folder. Choosing a trace in the combo box reloads
 * every record, makes it the tree's data source and re-sorts it, while LoadEventsForRange narrows
 * the list to a time window measured from the trace offset. The tree pulls its rows through
 * GetChildren, which applies the text filter and refreshes the count, duration and data-length
 * totals, and pulls cell text through GetCellData, which the copy commands reuse. Sorting, chart
 * markers, nearest-event lookup and loading all convert timestamps with Trace's TimerResolution
 * and TimeOffset, so Trace has to resolve to the selected trace before any of them run.
 */
#pragma warning disable 1591

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.SystemEvents
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using Infralution.Controls.VirtualTree;
    using Microsoft.Win32;
    using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
    using Pelreza.SpeedTrace.TraceAnalyzer;
    using TraceViewer;
    using WeifenLuo.WinFormsUI.Docking;



    /// <summary>
    /// Lists the registry events of a trace.
    /// </summary>
    public partial class RegistryEventsView : DockContent, ITraceView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RegistryEventsView"/> class.
        /// </summary>
        public RegistryEventsView()
        {
            // InitializeComponent must run first because it creates every control wired up below;
            // DisplayMember makes the combo box show the Name property of each item it holds.
            InitializeComponent();
            _comboBoxTimespan.ComboBox.DisplayMember = "Name";
            // Every later change of the selected index, whether from the user,
            // LoadRecentTraceFiles, LoadEventsForRange or SelectTraceOutput, goes through this
            // handler and reloads the events.
            _comboBoxTimespan.SelectedIndexChanged += new System.EventHandler(this.ComboBoxTimespans_SelectedIndexChanged);

            DockAreas = DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom | DockAreas.Document;
            ShowHint = DockState.Document;
            HideOnClose = true;

            // The tree goes into the content panel so that, docked to fill, it takes the space
            // below the two tool strips.
            this.toolStripContainer1.ContentPanel.Controls.Add(_virtualTree);
            _virtualTree.Dock = DockStyle.Fill;
            _virtualTree.DeepSearchForFindRow = false;
            // GetChildren and GetParent together make a one-level list: the root's children come
            // from the data source, and the parent of every row is the root.
            _virtualTree.GetChildren += new GetChildrenHandler(_virtualTreeView_GetChildren);


            _virtualTree.GetCellData += new Infralution.Controls.VirtualTree.GetCellDataHandler(this._virtualTreeView_GetCellData);
            _virtualTree.SortColumnChanged += new System.EventHandler(_virtualTreeView_SortColumnChanged);
            // With the root row hidden, only event rows are shown.
            _virtualTree.ShowRootRow = false;
            textBoxHighlight.TextChanged += new System.EventHandler(textBoxHighlight_TextChanged);
            _virtualTree.SortColumn = _timestampColumn;
            _virtualTree.ContextMenuStrip = _popupMenu;
            _virtualTree.SelectionChanged += new System.EventHandler(_virtualTreeView_SelectionChanged);
            _virtualTree.GetParent += new GetParentHandler(_virtualTreeView_GetParent);
        }

        /// <summary>
        /// Supplies the rows under the root, whose item is the data source list, and recomputes the
        /// toolbar totals on each call so they always describe the rows that pass the current
        /// filter.
        /// </summary>
        private void _virtualTreeView_GetChildren(object sender, Infralution.Controls.VirtualTree.GetChildrenEventArgs e)
        {
            // Event rows at deeper levels get no children, because e.Children is only set for the
            // root.
            if (e.Row.Level == 0)
            {
                List<RegistryTraceEvent> resultEvents = new List<RegistryTraceEvent>();
                long totalDuration = 0;
                long totalDataLength = 0;

                List<RegistryTraceEvent> regEvents = e.Row.Item as List<RegistryTraceEvent>;
                bool found = false;

                string highlighttext = textBoxHighlight.Text;

                foreach (RegistryTraceEvent regEvent in regEvents)
                {
                    found = ApplyFilter(regEvent, highlighttext);

                    if (found)
                    {
                        resultEvents.Add(regEvent);
                        totalDuration = totalDuration + regEvent.Duration;
                        totalDataLength = totalDataLength + regEvent.RegDataLength;
                    }
                }

                // Summed ticks divided by TimerResolution give seconds, and times 1000 give
                // milliseconds; for example 5000 ticks at a resolution of 1,000,000 give 0.005 s,
                // shown as 5.000.
                double time = (double)totalDuration / (double)Trace.TimerResolution * 1000;
                // The "N0" format adds group separators and no decimals, so 12345 shows as
                // "12,345" under an English culture.
                _totalTimeCount.Text = resultEvents.Count.ToString("N0");
                _toolStripLabel4.Text = (time).ToString("#0.000");
                _toolStripLabel5.Text = totalDataLength.ToString("N0");
                e.Children = resultEvents;
            }
        }

        /// <summary>
        /// Searches row items for string values that the filter could apply to. If one of the columns contains the filter
        /// the row will be displayed.
        /// </summary>
        /// <param name="regEvent"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        private bool ApplyFilter(RegistryTraceEvent regEvent, string filter)
        {
            // While the highlight button is checked nothing is filtered out; the typed text then
            // only highlights matching cells through HighlightText.
            if (buttonHighlights.Checked)
            {
                return true;
            }

            bool ret = true;

            if (ret)
            {
                // A filter that DeviceFileUtils.IsEmptyAfterTrimmingStars reports as empty lets
                // every event through, so a blank text box shows all rows.
                if (DeviceFileUtils.IsEmptyAfterTrimmingStars(filter))
                {
                    return true;
                }

                //apply the filter on the Operation, path and data fields
                string filterusingspaces = " " + filter.ToLower() + " ";
                // The lowercased filter, padded with one space on each side, is tested by
                // TextMatcher against the lowercased operation name, then the path, then the data;
                // the first match keeps the row.
                if (TextMatcher.Matches(filterusingspaces, regEvent.OperationName.ToLower()))
                    ret = true;
                else if (TextMatcher.Matches(filterusingspaces, regEvent.RegPath.ToLower()))
                    ret = true;
                else if (TextMatcher.Matches(filterusingspaces, regEvent.RegData.ToLower()))
                    ret = true;
                else
                    ret = false;
            }
            return ret;
        }


        /// <summary>
        /// Called by the tree for each visible cell and also by the copy handlers to build
        /// clipboard text. Rows whose item is not a RegistryTraceEvent, such as the root, get no
        /// value, and any exception is swallowed so a bad record leaves a blank cell instead of
        /// breaking painting.
        /// </summary>
        private void _virtualTreeView_GetCellData(object sender, Infralution.Controls.VirtualTree.GetCellDataEventArgs e)
        {
            try
            {
                e.CellData.OddStyle.CompatibleTextRendering = false;
                e.CellData.EvenStyle.CompatibleTextRendering = false;

                RegistryTraceEvent regEvent = e.Row.Item as RegistryTraceEvent;
                if (regEvent == null)
                {
                    return;
                }

                // The switch keys on the column's Name, not its caption, so renaming a column in
                // the designer changes which case fills it.
                switch (e.Column.Name)
                {
                    case "Time":
                        // The timestamp is taken relative to the trace's StartTime before
                        // conversion, so the first event of a trace shows near zero.
                        DateTime timeStamp = Trace.GetDateTimeFromMilliseconds(regEvent.Time - Trace.StartTime);
                        e.CellData.Value = timeStamp;
                        e.CellData.Format = "#0.00";
                        // A non-zero result colors the time cell red and adds a tooltip with the
                        // Win32 message text and the code in hex; a code of 5, for instance, ends
                        // with " (0x5)".
                        if (regEvent.OperationResult != 0)
                        {
                            // A copy of the even style is made so the red background applies to
                            // this cell only and not to the shared style; pointing OddStyle at the
                            // same copy makes the color independent of row parity.
                            e.CellData.EvenStyle = new Infralution.Controls.Style(e.CellData.EvenStyle);
                            e.CellData.OddStyle = e.CellData.EvenStyle;
                            e.CellData.EvenStyle.BackColor = Color.Red;
                            int code = (int)regEvent.OperationResult;
                            string message = new Win32Exception(code).Message + string.Format(" (0x{0:X})", code);
                            e.CellData.ToolTip = string.Format("The process terminated with status {0}", message);
                        }
                        break;

                    case "Operation":
                        e.CellData.Value = regEvent.OperationName;
                        break;

                    case "OperationResult":
                        e.CellData.Value = regEvent.OperationResult;
                        break;

                    case "RegDataLength":
                        // Zero or negative lengths leave the cell empty rather than showing 0.
                        if (regEvent.RegDataLength > 0)
                        {
                            e.CellData.Value = regEvent.RegDataLength;
                            e.CellData.Format = "N0";
                        }
                        break;

                    case "RegPath":
                        // Every occurrence of "\REGISTRY" is removed only for display; filtering
                        // and sorting still use the unmodified path.
                        e.CellData.Value = regEvent.RegPath.Replace(@"\REGISTRY", "");
                        break;

                    case "RegData":
                        e.CellData.Value = regEvent.RegData.Replace(@"\REGISTRY", "");
                        break;

                    case "OperationDuration":
                        // Same tick-to-millisecond conversion as the totals: 2500 ticks at
                        // 1,000,000 per second gives 2.500.
                        double duration = (double)regEvent.Duration / (double)Trace.TimerResolution * 1000;
                        e.CellData.Value = duration;
                        e.CellData.Format = "#0.000";
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sorts the data source list in place and assigns it back so the tree reloads in the new
        /// order. It is also called directly with null arguments after each data source change, so
        /// new data follows the current sort column.
        /// </summary>
        private void _virtualTreeView_SortColumnChanged(object sender, EventArgs e)
        {
            try
            {
                Comparison<RegistryTraceEvent> comparison = null;

                // get datasource
                List<RegistryTraceEvent> items = _virtualTree.DataSource as List<RegistryTraceEvent>;
                if (items == null)
                {
                    return;
                }

                // Descending order is obtained by multiplying each comparison by -1.
                int dir = _virtualTree.SortColumn.SortDirection == System.ComponentModel.ListSortDirection.Ascending ? 1 : -1;

                switch (_virtualTree.SortColumn.Name)
                {
                    case "Time":
                        // Math.Sign turns the long difference into -1, 0 or 1, so large timestamp
                        // gaps never have to be cast to int.
                        comparison = (RegistryTraceEvent x, RegistryTraceEvent y) => Math.Sign(x.Time - y.Time) * dir;
                        break;

                    case "Operation":
                        comparison = (RegistryTraceEvent x, RegistryTraceEvent y) => String.Compare(x.OperationName, y.OperationName) * dir;
                        break;

                    case "OperationResult":
                        // The results are cast to int before subtracting, and the sign of the
                        // difference decides the order.
                        comparison = (RegistryTraceEvent x, RegistryTraceEvent y) => Math.Sign((int)x.OperationResult - (int)y.OperationResult) * dir;
                        break;

                    case "RegPath":
                        comparison = (RegistryTraceEvent x, RegistryTraceEvent y) => String.Compare(x.RegPath, y.RegPath) * dir;
                        break;

                    case "RegDataLength":
                        comparison = (RegistryTraceEvent x, RegistryTraceEvent y) => Math.Sign(x.RegDataLength - y.RegDataLength) * dir;
                        break;

                    case "OperationDuration":
                        comparison = (RegistryTraceEvent x, RegistryTraceEvent y) => Math.Sign(x.Duration - y.Duration) * dir;
                        break;

                    case "RegData":
                        comparison = (RegistryTraceEvent x, RegistryTraceEvent y) => String.Compare(x.RegData, y.RegData) * dir;
                        break;
                }

                // A sort column not listed above leaves the list in its current order; List.Sort
                // is not stable, so equal keys may swap places.
                if (comparison != null)
                {
                    items.Sort(comparison);
                }

                _virtualTree.DataSource = items;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Selects all currently visible events in VirtualTree.
        /// </summary>
        /// <param name="sender">The semder.</param>
        /// <param name="e">The e.</param>
        private void _popupSelectAll_Click(object sender, EventArgs e)
        {
            _virtualTree.SelectAllRows();
        }

        /// <summary>
        /// Handles the _popupCopy_Click event.
        /// </summary>
        /// <param name="sender">An object representing the sender.</param>
        /// <param name="e">An <see cref="EventArgs"/> object that contains the event data.</param>
        private void _popupCopy_Click(object sender, EventArgs e)
        {
            // A single selected row goes through the single-row helper, otherwise all selected
            // rows are copied; both build text with GetCellData, so the clipboard matches the
            // displayed values, including paths without "\REGISTRY".
            VirtualTree tree = _virtualTree;
            if (tree.SelectedItems.Count == 1)
            {
                TraceView.CopySingleRowToClipboard<RegistryTraceEvent>(tree.SelectedRow, new List<Column>(), this._virtualTreeView_GetCellData);
            }
            else
            {
                TraceView.CopyRowsToClipboard<RegistryTraceEvent>(tree, new List<Column>(), null, null, this._virtualTreeView_GetCellData);
            }
        }

        /// <summary>
        /// Turns the selected event's recorded path into a key path, stores it as Regedit's LastKey
        /// and starts Regedit; with no selected event it does nothing.
        /// </summary>
        private void _popupLocate_Click(object sender, EventArgs e)
        {
            RegistryTraceEvent regEvent = _virtualTree.SelectedItem as RegistryTraceEvent;
            if (regEvent == null)
            {
                return;
            }

            string regPath = regEvent.RegPath;
            string strKeyPath;

            try
            {
                // TrimStart with an empty array removes leading white space.
                regPath = regPath.TrimStart(new char[] { });
                // The literal fragments "count " and "regsetvalue-Abort" are removed wherever they
                // appear in the path.
                regPath = regPath.Replace(@"count ", "");
                regPath = regPath.Replace(@"regsetvalue-Abort", "");

                // Leading and trailing backslashes are removed so the path starts with the hive
                // name.
                regPath = regPath.Trim(new char[] { '\\' });

                // Only the text before the first space is kept; "HKLM\Software\X value" becomes
                // "HKLM\Software\X".
                string[] byspace = regPath.Split(new char[] { ' ' });
                if (byspace.Length > 1)
                {
                    regPath = byspace[0];
                }

                // Lowercasing makes the hive prefix check case-insensitive.
                if (regPath.ToLower().StartsWith(@"hklm"))
                {
                    regPath = @"HKEY_LOCAL_MACHINE" + regPath;
                }
                else if (regPath.ToLower().StartsWith(@"hkcu"))
                {
                    regPath = @"HKEY_LOCAL_MACHINE" + regPath;
                }
            }

            catch
            {
            }

            // Regedit's address bar starts at the Computer node, so the key path is written under
            // that prefix.
            strKeyPath = $@"Computer\{regPath}";

            // Any failure here, such as the Regedit subkey not existing (OpenSubKey then returns
            // null) or Regedit failing to start, is swallowed and the command simply has no
            // effect.
            try
            {
                //write path to Registry Edit UI "LastKey" in HKEY_CURRENT_USER
                RegistryKey myRegKey = Microsoft.Win32.Registry.CurrentUser;
                myRegKey = myRegKey.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Applets\Regedit", true);
                myRegKey.SetValue("LastKey", strKeyPath);

                // open regedit UI via command line and navigate to path defined in strKeyPath
                System.Diagnostics.Process p = System.Diagnostics.Process.Start("regedit", "/M");
            }
            catch { }
        }

        /// <summary>
        /// Opens a color picker near the mouse and, on OK, sends one chart marker per selected
        /// event to the main form, all sharing the chosen color, description and category.
        /// </summary>
        private void _popupCustomize_Click(object sender, EventArgs e)
        {
            ColorPickerDialog markerform = new ColorPickerDialog();
            markerform.MarkerColor = Color.Black;
            // The dialog is placed 40 pixels left of the cursor and 60 pixels plus half its own
            // height above it.
            markerform.Location = new Point(System.Windows.Forms.Cursor.Position.X - 40, System.Windows.Forms.Cursor.Position.Y - (60 + markerform.Height / 2));

            if (markerform.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                VirtualTree tree = _virtualTree;
                List<ChartPoint> markers = new List<ChartPoint>();

                foreach (RegistryTraceEvent item in tree.SelectedItems)
                {
                    // Position is milliseconds since TimeOffset: with an offset of 1,000,000, a
                    // time of 4,000,000 and a resolution of 1,000,000, the marker sits at 3000.
                    double markpos = (double)((double)item.Time - (double)Trace.TimeOffset) / (Trace.TimerResolution / 1000);
                    double duration = (item.Duration) / (Trace.TimerResolution / 1000d);
                    // Durations below 1 ms are raised to 1.
                    duration = Math.Max(1, duration);

                    ChartPoint m = new ChartPoint()
                    {
                        Position = markpos,
                        Duration = duration,

                        MarkerColor = markerform.MarkerColor,
                        Description = markerform.Description,
                        Category = markerform.Category
                    };
                    markers.Add(m);
                }

                MainForm.Instance.UpdateSelection(markers, null);
            }
        }

        /// <summary>
        /// Called when the display unit changes.
        /// </summary>
        /// <param name="multiplicator"></param>
        /// <param name="unitName"></param>
        public void ProcessUnitChange(double multiplicator, string unitName)
        {
        }

        /// <summary>
        /// Fills the trace selection with the loaded traces.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="doEverything"></param>
        public void SetOutputData(TraceData data, bool doEverything)
        {
            // Both arguments are ignored; the call only rebuilds the trace list, and selecting its
            // first entry loads that trace's events.
            LoadRecentTraceFiles();
        }

        /// <summary>
        /// Fills the trace combo box with one item per loaded trace and selects the first one
        /// </summary>
        private void LoadRecentTraceFiles()
        {
            // Clearing first keeps repeated calls from adding duplicate entries.
            _comboBoxTimespan.Items.Clear();

            // One entry is added for each key in Program.TraceOutput2TracePath, paired with its
            // result path.
            foreach (var traceOutput in Program.TraceOutput2TracePath.Keys)
            {
                string path = Program.TraceOutput2TracePath[traceOutput];
                var traceAssoc = new TracePathItem(traceOutput, path);

                int index = _comboBoxTimespan.Items.Add(traceAssoc);
            }

            if (_comboBoxTimespan.Items.Count > 0)
            {
                // Setting the index raises SelectedIndexChanged, which loads the events; with no
                // traces the tree keeps whatever it showed before.
                _comboBoxTimespan.SelectedIndex = 0;
            }
        }

        private void ComboBoxTimespans_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing the cache makes Trace resolve to the newly selected trace before
            // LoadRegistryEvents reads its TimeOffset.
            _trace = null;
            List<RegistryTraceEvent> regEvents = LoadRegistryEvents(SelectedTracePath + @"1\SystemEvents\Registry\Registryevents.csv");
            _eventDataItems = regEvents;
            _virtualTree.SuspendLayout();
            // The widest possible range keeps every event; FilterByRange also hands the list to
            // the main form's process list.
            _virtualTree.DataSource = FilterByRange(_eventDataItems, long.MinValue, long.MaxValue);
            _virtualTreeView_SortColumnChanged(null, null);
            _virtualTree.FocusRow = _virtualTree.SelectedRow;
            _virtualTree.ResumeLayout();
        }

        /// <summary>
        /// Returns the events whose time relative to the trace offset lies within the given range.
        /// </summary>
        private List<RegistryTraceEvent> FilterByRange(List<RegistryTraceEvent> regEvents, long start, long end)
        {
            // Always returns a new list, never null; a null input gives an empty list. Bounds are
            // inclusive: with TimeOffset 1000, an event at 1500 has relative time 500 and is kept
            // for the range 0..500.
            List<RegistryTraceEvent> result = new List<RegistryTraceEvent>();
            if (regEvents == null)
            {
                return result;
            }

            foreach (RegistryTraceEvent regEvent in regEvents)
            {
                long relativeTime = regEvent.Time - Trace.TimeOffset;
                if (relativeTime >= start && relativeTime <= end)
                {
                    result.Add(regEvent);
                }
            }

            // Every call, including the unchanged-range shortcut in LoadEventsForRange, pushes the
            // filtered list to the main form.
            MainForm.Instance.SetProcessList(result);
            return result;
        }

        /// <summary>
        /// Shows the events of the given trace within the given time range.
        /// </summary>
        internal List<RegistryTraceEvent> LoadEventsForRange(string tracePath, long start, long end)
        {
            // With no trace selected this returns null, while a path missing from the combo box
            // returns an empty list.
            if (SelectedTracePath == null)
            {
                return null;
            }

            // For an unchanged range and trace, the result is only re-filtered. The tree data and
            // view state are left alone.
            if (_rangeStart == start && _rangeEnd == end && SelectedTracePath == tracePath)
            {
                return FilterByRange(_eventDataItems, start, end);
            }

            // The range is recorded before any trace switch, so a repeat call with the same
            // arguments takes the shortcut above. The fields start at 0, so a first call for 0..0
            // on the selected trace takes it as well.
            _rangeStart = start;
            _rangeEnd = end;
            List<RegistryTraceEvent> result = new List<RegistryTraceEvent>();

            // Selecting the matching combo item raises SelectedIndexChanged, which reloads
            // _eventDataItems from the new trace before the filtering below.
            if (SelectedTracePath != tracePath)
            {
                bool found = false;
                int index = 0;
                for (; index < _comboBoxTimespan.Items.Count; index++)
                {
                    TracePathItem item = _comboBoxTimespan.Items[index] as TracePathItem;
                    if (item.FullPath == tracePath)
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    return result;
                }

                _comboBoxTimespan.SelectedIndex = index;
            }

            result = FilterByRange(_eventDataItems, start, end);
            // The data source swap and re-sort happen between SuspendDataUpdate and
            // ResumeDataUpdate, with the view state saved before and restored after, so the tree
            // resumes on the already sorted list.
            _virtualTree.KeepSelection = false;
            _virtualTree.SaveViewState();
            _virtualTree.SuspendDataUpdate();
            _virtualTree.DataSource = result;
            _virtualTreeView_SortColumnChanged(null, null);
            _virtualTree.ResumeDataUpdate();
            _virtualTree.RestoreViewState();
            _virtualTree.FocusRow = _virtualTree.SelectedRow;
            return result;
        }

        /// <summary>
        /// get trace output from UI item selected in Trace Overview name combo box
        /// </summary>
        private TraceOutput SelectedTraceOutput
        {
            // Returns null when the combo box is empty or its selected item is not a
            // TracePathItem.
            get
            {
                if (_comboBoxTimespan.Items.Count > 0)
                {
                    TracePathItem traceAssoc = _comboBoxTimespan.SelectedItem as TracePathItem;
                    if (traceAssoc == null)
                    {
                        return null;
                    }
                    return traceAssoc.TraceOutput;
                }
                return null;
            }
        }

        /// <summary>
        /// get trace result path from UI item selected in Trace Overview name combo box
        /// </summary>
        private string SelectedTracePath
        {
            get
            {
                if (SelectedTraceOutput == null)
                    return null;
                else
                {
                    string path = Program.TraceOutput2TracePath[SelectedTraceOutput];
                    return path;
                }
            }
        }

        /// <summary>
        /// Gets or sets the process information of the selected trace.
        /// </summary>
        public TraceProcessInfo Trace
        {
            // The process information is looked up once and cached; the cache is cleared whenever
            // the selected trace changes, so a value given to the setter lasts only until then.
            get
            {
                if (_trace == null)
                {
                    _trace = SelectedProcessInfo;
                }
                return _trace;
            }
            set
            {
                _trace = value;
            }
        }

        /// <summary>
        /// get trace process information from UI item selected in Trace Overview name combo box
        /// </summary>
        private TraceProcessInfo SelectedProcessInfo
        {
            get
            {
                return Program.TraceOutput2TPI[SelectedTraceOutput];
            }
        }

        internal void ApplyScale(double scale)
        {
            // The scale is passed to the tree as a float zoom factor.
            _virtualTree.SetZoomFactor((float)scale);
        }

        internal void SelectTraceOutput(TraceOutput traceOutput)
        {
            // Re-selecting the current trace is skipped, so no needless reload happens.
            if (SelectedTraceOutput == traceOutput)
            {
                return;
            }

            // If no entry holds the given trace output, the selection stays as it was.
            for (int index = 0; index < _comboBoxTimespan.Items.Count; index++)
            {
                TracePathItem item = _comboBoxTimespan.Items[index] as TracePathItem;
                if (item != null && item.TraceOutput == traceOutput)
                {
                    _comboBoxTimespan.SelectedIndex = index;
                    return;
                }
            }
        }

        /// <summary>
        /// Selects the registry event nearest to the given position in the VirtualTree UI
        /// </summary>
        /// <param name="position">The position.</param>
        public void SelectEventAt(double position)
        {
            // Searches all loaded events, not only those in the current range, using the same
            // millisecond position as the chart markers; the strict comparison keeps the first of
            // equally near events.
            object nearestitem = null;
            double nearestdiff = double.MaxValue;

            foreach (RegistryTraceEvent item in _eventDataItems)
            {
                double pos = (item.Time - Trace.TimeOffset) / (Trace.TimerResolution / 1000d);
                double diff = Math.Abs(pos - position);
                if (diff < nearestdiff)
                {
                    nearestdiff = diff;
                    nearestitem = item;
                }
            }

            VirtualTree vt = _virtualTree;
            // The handler is detached while selecting, so this programmatic selection does not
            // send markers back to the charts.
            vt.SelectionChanged -= _virtualTreeView_SelectionChanged;
            vt.SelectedItem = nearestitem;
            vt.SelectionChanged += _virtualTreeView_SelectionChanged;
        }

        /// <summary>
        /// Each keystroke clears the selection, rebuilds the highlight list from the Name values of
        /// the operation, path and result columns, and passes the typed text on for highlighting.
        /// </summary>
        private void textBoxHighlight_TextChanged(object sender, EventArgs e)
        {
            _virtualTree.SelectedItem = null;
            _virtualTree.HighlightColumns = new List<string>();
            _virtualTree.HighlightColumns.Clear();
            _virtualTree.HighlightColumns.Add(_operationColumn.Name);
            _virtualTree.HighlightColumns.Add(_pathColumn.Name);
            _virtualTree.HighlightColumns.Add(_resultColumn.Name);
            _virtualTree.HighlightText = textBoxHighlight.Text;

            // Switch off immediate update while the user is typing in the filter criteria
            if (_dataUpdateTimer != null)
            {
                // The previous timer is discarded and a new one started on every keystroke, so the
                // refresh runs only after 100 ms pass without typing.
                _dataUpdateTimer.Stop();
                _dataUpdateTimer.Dispose();
            }
            _dataUpdateTimer = new Timer();
            _dataUpdateTimer.Interval = buttonHighlights.Checked ? 100 : 100;
            _dataUpdateTimer.Tick += new EventHandler(_setHighlightTick);
            _dataUpdateTimer.Start();
        }

        private void _setHighlightTick(object sender, EventArgs e)
        {
            // Stopping first makes the timer fire once per burst of typing.
            _dataUpdateTimer.Stop();
            _setHighlightsOnlyGO(null, null);
        }

        private void _setHighlightsOnlyGO(object sender, EventArgs e)
        {
            try
            {
                TextMatcher.SetFormToWait(this);

                // A null sender marks a call from the timer. In highlight mode only cell data is
                // refreshed; otherwise UpdateRows has the tree request its rows again through
                // GetChildren, which re-filters and recomputes the totals.
                if (buttonHighlights.Checked == true && sender == null)
                {
                    _virtualTree.UpdateRowData();
                }
                else
                {
                    _virtualTree.UpdateRows();
                }
            }
            finally
            {
                // The wait state is lifted in finally, so it is restored even when the tree update
                // throws.
                TextMatcher.SetFormToNormal(this);
            }
        }






        #region IProcessViewUi Methods

        /// <summary>
        /// Loads the registry events from a trace output file.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private List<RegistryTraceEvent> LoadRegistryEvents(string path)
        {
            // A missing file gives an empty list; FileShare.ReadWrite lets the file be read while
            // another process still has it open for writing.
            List<RegistryTraceEvent> regEvents = new List<RegistryTraceEvent>();

            if (!File.Exists(path))
                return regEvents;

            // Open the file for reading.    
            using (FileStream inputStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                using (BinaryReader reader = new BinaryReader(inputStream))
                {
                    
                    RegistryTraceEvent regEvent = null;
                    do
                    {
                        // A null record from ReadRecord ends the loop; the break leaves before the
                        // loop condition is checked.
                        regEvent = RegistryTraceEvent.ReadRecord(reader);
                        if (regEvent == null)
                        {
                            break;
                        }
                        regEvents.Add(regEvent);

                        // RelativeTime uses Trace.TimeOffset, so Trace must already refer to the
                        // trace being loaded.
                        long regEventMilisecondsAfterTrigger = regEvent.Time - Trace.TimeOffset;
                        regEvent.RelativeTime = regEventMilisecondsAfterTrigger;

                    } while (regEvent != null);
                }
            }
            return regEvents;
        }


        /// <summary>
        /// Clean up the UI
        /// </summary>
        /// <param name="all">if set to <c>true</c> [all].</param>
        public void CleanUp(bool all)
        {
            // The data source is cleared only if one is set; passing true also empties the trace
            // list, so SetOutputData has to run again before anything can be shown.
            if (_virtualTree.DataSource != null)
            {
                _virtualTree.DataSource = null;
                _virtualTree.UpdateRows();
            }
            if (all)
            {
                _comboBoxTimespan.Items.Clear();
            }
        }

        /// <summary>
        /// set the VirtualTree resize column mode
        /// </summary>
        /// <param name="policy">resizre mode</param>
        public void ChangeColumnPolicy(ColumnAutoSizePolicy policy)
        {
        }

        public void LoadUiUpdate(object sender, EventArgs e)
        {
        }

        public bool LoadUiSettings(string AppDir)
        {
            return true;
        }

        public void SaveUiSettings(string AppDir)
        {
        }

        /// <summary>
        /// Declared for the interface; no code in this class raises either event.
        /// </summary>
        public event LoadProgressHandler LoadProgress;

        public event WasCanceledHandler WasCanceled;

        #endregion

        /// <summary>
        /// Sends the millisecond positions of all selected events to the main form's charts under
        /// the "ScreenTimeSelection" key, then gives focus back to the tree if it had focus when
        /// the handler started. Errors are swallowed.
        /// </summary>
        private void _virtualTreeView_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                TraceTree vt = _virtualTree;
                Control focusedControl = vt.Focused ? vt : null;

                // The stored selection is updated only when the change comes from the focused
                // tree.
                if (vt.Focused)
                {
                    _currentSelectedItems = vt.SelectedItems;
                }

                RegistryTraceEvent selectedRegEvent = vt.SelectedItem as RegistryTraceEvent;

                List<double> markers = new List<double>();

                foreach (RegistryTraceEvent item in vt.SelectedItems)
                {
                    // Same conversion as the other markers: ticks since TimeOffset divided by
                    // ticks per millisecond.
                    double markpos = (item.Time - Trace.TimeOffset) / (Trace.TimerResolution / 1000d);
                    markers.Add(markpos);
                }

                MainForm.Instance.UpdateCharts(markers, "ScreenTimeSelection", true);

                if (focusedControl != null)
                {
                    bool focus = focusedControl.Focus();
                }
            }
            catch (Exception)
            {
            }
        }

        private void _virtualTreeView_GetParent(object sender, GetParentEventArgs e)
        {
            // Every row's parent is the root item, which matches the one-level list built by
            // GetChildren.
            e.Parent = _virtualTree.RootItem;
        }
    }
    #pragma warning restore 1591
}
