/*
 * Shows the network socket events of one trace in a filterable, sortable virtual tree and passes
 * the user's selections to the main form as markers, highlight sources and comments. Picking a
 * trace in the combo box reads "<trace path>.SocketEvents" and an optional ".socketclient"
 * companion file, fills in missing addresses by request id, and sets the list as the tree's data
 * source. The tree then pulls its rows through GetChildren, which applies the text filter and
 * updates the summary labels, and pulls its cells through GetCellData. Every time conversion goes
 * through the cached TraceProfileInfo, which is cleared on each trace switch so it is fetched
 * again for the new trace. GetEventsInRange lets other views narrow the list to a time window,
 * switching trace when needed and then re-applying the current sort.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Infralution.Controls;
using Infralution.Controls.VirtualTree;

using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceAnalyzer;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using System.ComponentModel;
using Pelreza.Common;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Localization;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.SystemEvents
{
	/// <summary>
	/// Implements IAnalysisView; most of the interface members near the end only satisfy the
	/// interface, and the work happens in the trace combo box handler, the tree callbacks and the
	/// context menu handlers.
	/// </summary>
	public class NetworkEventsView : DockContent, IAnalysisView
	{
		/// <summary>
		/// Debounce timer for the filter box: each keystroke disposes the previous instance and
		/// starts a new one, so only the last keystroke's tick refreshes the rows.
		/// </summary>
		Timer HighlightTimer;

		/// <summary>
		/// Every event of the selected trace as read from its files, not narrowed by a time range;
		/// the tree's data source may hold only a ranged subset of it.
		/// </summary>
		List<NetworkEvent> eventList;
		/// <summary>
		/// Backing field for CurrentTPICache; set to null whenever the trace changes so the next
		/// access fetches the new trace's profile info.
		/// </summary>
		TraceProfileInfo tpiCache;
		/// <summary>
		/// Range of the previous GetEventsInRange call, compared to detect a repeated request; both
		/// start at zero.
		/// </summary>
		long lastStartNS;
		long lastEndNS;

	    /// <summary>
	    /// Taken from the tree in SelectionChanged, but only while the tree has focus.
	    /// </summary>
	    System.Collections.IList selectedItems;
	    public NetworkEventsView()
		{
			// Must run first, because every statement below uses controls that InitializeComponent
			// creates.
			InitializeComponent();

		    // The combo items are TraceOutputEx objects, so the list shows their Name property.
		    toolStripComboBoxTraces.ComboBox.DisplayMember = "Name";
		    toolStripComboBoxTraces.SelectedIndexChanged += new EventHandler(toolStripComboBoxTraces_SelectedIndexChanged);

		    // Can dock on any side or as a document, opens as a document, and is only hidden when
		    // closed, so loaded events stay in memory when it is shown again.
		    DockAreas = DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom | DockAreas.Document;
		    ShowHint = DockState.Document;
		    HideOnClose = true;

		    // The tree is created by InitializeComponent but is placed here into the container's
		    // content panel, below the two tool strips.
		    vtreeViewer.ContentPanel.Controls.Add(treeEx);
		    treeEx.Dock = DockStyle.Fill;

		    treeEx.DeepSearchForFindRow = false;
		    // GetChildren supplies the rows, GetCellData the cell values, and GetParent (below)
		    // makes every row a child of the root; with the root row hidden the view is a flat
		    // list.
		    treeEx.GetChildren += new Infralution.Controls.VirtualTree.GetChildrenHandler(treeEx_GetChildren);
		    treeEx.GetCellData += new GetCellDataHandler(treeEx_GetCellData);
		    treeEx.SortColumnChanged += new EventHandler(treeEx_SortColumnChanged);
		    treeEx.ShowRootRow = false;

		    fWTextBoxFilter.TextChanged += ftb_FilterText_TextChanged;

		    // Rows start out sorted by the StartTime column; the same column's direction also
		    // breaks ties in the RequestId sort.
		    treeEx.SortColumn = EventVirtualTreeColumn;
		    treeEx.ContextMenuStrip = ListMenuStrip;
		    treeEx.SelectionChanged += new EventHandler(treeEx_SelectionChanged);

		    treeEx.GetParent += new GetParentHandler(treeEx_GetParent);
		}

		#region Gets and Sets for IAnalysisView

        /// <summary>
        /// Called by the tree whenever it builds rows; only the level 0 row, whose item is the data
        /// source list, gets children. Each event that passes the filter is added, and its duration
        /// and length are summed into the three summary labels. For example, with a clock speed of
        /// 1,000,000,000, a total of 3,000,000 duration ticks is shown as "3.0000".
        /// </summary>
        void treeEx_GetChildren(object sender, GetChildrenEventArgs e)
        {
            // Only get the data if it is the root
            if (e.Row.Level == 0)
            {
                var allSocketEvents = new List<NetworkEvent>();
                long totalDuration = 0;
                long totalSize = 0;

                // Relies on the data source being a List<NetworkEvent>, which every assignment of
                // DataSource in this class provides.
                var clientList = e.Row.Item as List<NetworkEvent>;
                var filter = fWTextBoxFilter.Text;
                foreach (var item in clientList)
                {
                    if (EventMatchesFilter(item, filter))
                    {
                        allSocketEvents.Add(item);
                        totalDuration += item.Duration;
                        totalSize += item.Length;
                    }
                }

                // Converts summed ticks to the displayed duration: ticks / clock speed * 1000, the
                // same formula the Duration column uses per row.
                double summedRuntime = (((double)totalDuration) / CurrentTPICache.ourClockSpeedLong) * 1000;

                SummarizedDuration.Text = summedRuntime.ToString("0.0000");
                NumSockets.Text = allSocketEvents.Count.ToString("0");
                SummarizedSizeLabel.Text = totalSize.ToString("0");

                // The filtered list becomes the visible rows; the data source itself stays
                // unfiltered, so clearing the filter and rebuilding the rows brings every event
                // back.
                e.Children = allSocketEvents;
            }
        }

	    /// <summary>
	    /// Decides whether an event stays visible: with the show-all button checked, or with a
	    /// filter that Helper.Utility.IsEmptyFilter treats as empty, every event passes. Otherwise
	    /// the match is case-insensitive, because both the pattern and the four tested fields are
	    /// lowercased.
	    /// </summary>
	    private bool EventMatchesFilter(NetworkEvent x, string filterText)
	    {
            if (checkBoxShowAll.Checked)
                return true;
            bool result = true;

            if (result)
	        {
	            if (Helper.Utility.IsEmptyFilter(filterText))
	                return true;

	            // The lowercased filter text is wrapped between the same pooled string on both
	            // sides before it is handed to Utility.IsMatch.
	            string pattern = StringPool.GetString(19326) + filterText.ToLower() + StringPool.GetString(19326);

                // An event passes if any one of Summary, RemoteAddress, LocalAddress or DataString
                // matches; a null field is passed on as null through the ?. operator.
                result = Pelreza.Common.Utility.IsMatch(pattern, x.Summary?.ToLower()) ||
                         Pelreza.Common.Utility.IsMatch(pattern, x.RemoteAddress?.ToLower()) ||
                         Pelreza.Common.Utility.IsMatch(pattern, x.LocalAddress?.ToLower()) ||
                         Pelreza.Common.Utility.IsMatch(pattern, x.DataString?.ToLower());
}
            return result;
	    }

	    /// <summary>
	    /// Fills one cell for the tree, and is also handed to the copy helpers so copied text is
	    /// built by the same code. Any exception is swallowed, which leaves that cell without a
	    /// value instead of stopping the paint.
	    /// </summary>
	    void treeEx_GetCellData(object sender, GetCellDataEventArgs e)
		{
            try
            {
                e.CellData.OddStyle.CompatibleTextRendering = false;
                e.CellData.EvenStyle.CompatibleTextRendering = false;

                // Rows whose item is not a NetworkEvent, such as the root, get no values.
                var evt = e.Row.Item as NetworkEvent;
		        if (evt == null)
		            return;

		        switch (e.Column.Name)
				{
					case "StartTime":
                        // The event time, taken relative to ourTraceStartTime, is turned into an
                        // absolute timestamp by the profile info and shown to the microsecond.
                        DateTime ts = CurrentTPICache.GetAbsoluteTime(evt.Time - CurrentTPICache.ourTraceStartTime);
						e.CellData.Value = ts;
						e.CellData.Format = "yyyy-MM-dd HH:mm:ss.ffffff";
					    // A positive error code colours the whole StartTime cell red. The style is
					    // cloned first so the red does not spread to the style shared by other
					    // rows, and the odd style is pointed at the same clone so the row is red
					    // whether it is odd or even.
					    if (evt.ErrorCode > 0)
					    {
					        e.CellData.EvenStyle = new Style(e.CellData.EvenStyle);
					        e.CellData.OddStyle = e.CellData.EvenStyle;
					        e.CellData.EvenStyle.BackColor = Color.Red;
					        int errorcode = evt.ErrorCode;
					        // The tooltip uses the Win32Exception message for the code followed by
					        // the code itself, e.g. code 5 gives the message followed by " (5)".
					        string errorMessage = new Win32Exception(errorcode).Message + string.Format(" ({0})", errorcode);
					        e.CellData.ToolTip = string.Format("System Error#: {0}", errorMessage);
					    }
					    break;

					case "ThreadId":
						e.CellData.Value = evt.ThreadId;
						break;
                    case "RequestId":
                        // Shown in hexadecimal, e.g. 255 becomes "FF".
                        e.CellData.Value = evt.RequestId.ToString("X");
                        break;
                    case "SocketId":
						// The SocketId column shows the event's Summary text.
						e.CellData.Value = evt.Summary;
						break;

					case "BufferLength":
                        // Connect and Disconnect events have no meaningful buffer, so their length
                        // cell stays empty.
                        if (evt.Operation == (int)NetworkEvent.EventType.Connect || evt.Operation == (int)NetworkEvent.EventType.Disconnect)
						    break;
						e.CellData.Value = evt.Length;
                        e.CellData.Format = "0";
						break;

					case "ErrorCode":
                        // A zero error code leaves the cell empty rather than showing a success
                        // message.
                        if (evt.ErrorCode == 0)
                            break;
                        int err = evt.ErrorCode;
                        string message = new Win32Exception(err).Message + string.Format(" ({0})", err);
                        e.CellData.Value = message;
						break;

					case "LocalAddress":
						e.CellData.Value = evt.LocalAddress;
						break;

					case "RemoteAddress":
						e.CellData.Value = evt.RemoteAddress;
						break;

				    case "Text":
				        // When the cell data's Error field holds "Col_Text" the full DataString is
				        // used; otherwise the text is cut to roughly what fits in the column.
				        if (e.CellData.Error == "Col_Text")
				        {
				            e.CellData.Value = evt.DataString;
                        }
				        else
				        {
				            if (string.IsNullOrEmpty(evt.DataString))
				                break;
				            var length = headerText.Width;
				            var size = treeEx.Font.Size;
				            // The character limit is twice the column width divided by the font
				            // size: a 300 pixel column with an 8.25 point font gives 600 / 8.25 =
				            // 72.7, so 72 characters, or fewer if the string is shorter.
				            var end = Math.Min(evt.DataString.Length, (int) ((2*length)/size));
				            var data = String.Empty;
				            var foo = evt.DataString.Substring(0, end);
				            foreach (var c in foo)
				            {
				                data += c;
				            }
				            e.CellData.Value = data;
				        }
				        break;

				    case "Duration":
						// Same tick-to-display conversion as the summary label, e.g. 1,500,000
						// ticks at a clock speed of 1,000,000,000 shows as "1.5000".
						double duration = (((double)evt.Duration) / CurrentTPICache.ourClockSpeedLong * 1000);
						e.CellData.Value = duration;
						e.CellData.Format = "0.0000";
						break;
				}
			} 
			catch
            { }
		}

		/// <summary>
		/// Handles the SortColumnChanged event of the treeEx control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void treeEx_SortColumnChanged(object sender, EventArgs e)
		{
			// Sorts the data source list in place by the current sort column and assigns it back
			// so the tree rebuilds its rows. It is also called directly with null arguments after
			// every data source change to reapply the chosen order. dir is 1 for ascending and -1
			// for descending, and it multiplies each comparison result.
			try
			{
                var sourceList = this.treeEx.DataSource as List<NetworkEvent>;

			    // Nothing to sort while no trace is loaded or after CleanUp has cleared the data
			    // source.
			    if (sourceList == null)
			        return;

				int dir = treeEx.SortColumn.SortDirection == System.ComponentModel.ListSortDirection.Ascending ? 1 : -1;
				switch (treeEx.SortColumn.Name)
				{
					case "StartTime":
						sourceList.Sort(delegate(NetworkEvent x, NetworkEvent y)
						{
							return Math.Sign(x.Time - y.Time) * dir;
						});
						break;

					case "ThreadId":
						sourceList.Sort(delegate(NetworkEvent x, NetworkEvent y)
						{
							return Math.Sign(x.ThreadId - y.ThreadId) * dir;
						});
						break;

					// Events with equal request ids are ordered by time using the StartTime
					// column's own direction, not the RequestId direction. For example, with
					// RequestId descending and StartTime ascending, a request's events still
					// appear earliest first inside their group.
					case "RequestId":
					    sourceList.Sort(delegate(NetworkEvent x, NetworkEvent y)
					    {
					        if (x.RequestId == y.RequestId)
					        {
                                int secondsortdirection = this.EventVirtualTreeColumn.SortDirection == System.ComponentModel.ListSortDirection.Ascending ? 1 : -1;
					            return Math.Sign(x.Time - y.Time) * secondsortdirection;
					        }
                            return Math.Sign(x.RequestId - y.RequestId) * dir;
					    });
					    break;
                    case "SocketId":
						sourceList.Sort(delegate(NetworkEvent x, NetworkEvent y)
						{
							// String.Compare puts null before any string, so events without a
							// Summary gather at one end of the list.
							return String.Compare(x.Summary, y.Summary) * dir;
						});
						break;
                 	case "RemoteAddress":
						sourceList.Sort(delegate(NetworkEvent x, NetworkEvent y)
						{
							return String.Compare(x.RemoteAddress, y.RemoteAddress) * dir;
						});
						break;
                	case "LocalAddress":
                        sourceList.Sort(delegate(NetworkEvent x, NetworkEvent y)
						{
							return String.Compare(x.LocalAddress, y.LocalAddress) * dir;
						});
						break;

                	case "BufferLength":
						sourceList.Sort(delegate(NetworkEvent x, NetworkEvent y)
						{
							return Math.Sign(x.Length - y.Length) * dir;
						});
						break;

					case "ErrorCode":
						sourceList.Sort(delegate(NetworkEvent x, NetworkEvent y)
						{
							return Math.Sign(x.ErrorCode - y.ErrorCode) * dir;
						});
						break;

					case "Duration":
						sourceList.Sort(delegate(NetworkEvent x, NetworkEvent y)
						{
							return Math.Sign(x.Duration - y.Duration) * dir;
						});
						break;

					case "Text":
						sourceList.Sort(delegate(NetworkEvent x, NetworkEvent y)
						{
                            return String.Compare(x.DataString, y.DataString) * dir;
						});
						break;
				}
                // Assigning the list again makes the tree rebuild its rows in the new order; this
                // also re-runs GetChildren and so the filter.
                this.treeEx.DataSource = sourceList;
			} catch
            { }
		}

        /// <summary>
        /// Turns each selected event into an offset from the trace start, in ticks divided by
        /// (clock speed / 1000), and sends these as markers to the main form. For example, an event
        /// 2,500,000 ticks after the start with a clock speed of 1,000,000,000 gives 2.5. Errors
        /// are swallowed so a failed marker update does not break selection.
        /// </summary>
        void treeEx_SelectionChanged( object sender, EventArgs e)
        {
            try
            {
                VirtualTreeEx s = treeEx;
                bool hasFocus = s.Focused;
                if (s.Focused)
                {
                    this.selectedItems = s.SelectedItems;
                }
                var old = s.SelectedItem;

                List<double> times = new List<double>();

                foreach (NetworkEvent item in (s.SelectedItems))
                {
                    var time = (((double)(item.Time - CurrentTPICache.TraceStartTime)) / (CurrentTPICache.ourClockSpeedLong / 1000d));
                        times.Add(time);
                }
                // Sends the single selected event's raw data to the main form, with the kill flag
                // false.
                HighlightSelectedEvent(false);
                FormMain.Instance.AddMarkers(times, "Network Socket Marker", true);

                // If the tree had focus before the calls into the main form, focus is put back on
                // it.
                if (hasFocus)
                {
                    s.Focus();
                }

            }
            catch (Exception)
            { }

        }

	    /// <summary>
	    /// Selects the event whose time offset, converted as in SelectionChanged, is closest to the
	    /// given value. The search runs over every loaded event, not only the ranged or filtered
	    /// rows. Because the comparison is strict, the first of two equally close events wins, and
	    /// an empty list leaves element null, which clears the selection.
	    /// </summary>
	    public void SelectNearestTime(double timeToSelect)
	    {
            VirtualTreeEx s = this.treeEx;
            object element = null;
            double closestValue = double.MaxValue;
	        foreach (var networkEvent in eventList)
	        {
	            var time = (((double)(networkEvent.Time - CurrentTPICache.TraceStartTime)) / (CurrentTPICache.ourClockSpeedLong / 1000d));
	            var distance = Math.Abs(time - timeToSelect);
	            if (distance < closestValue)
	            {
	                closestValue = distance;
	                element = networkEvent;
	            }
	        }

            // The selection handler is detached while selecting, so selecting from outside does
            // not send markers back to the main form; the finally block re-attaches it even if the
            // assignment throws.
            s.SelectionChanged -= new EventHandler(treeEx_SelectionChanged);
            try
            {
                s.SelectedItem = element;
            }
			finally
            {
                s.SelectionChanged += new EventHandler(treeEx_SelectionChanged);
            }
	    }


        /// <summary>
        /// Restarts the timer that highlights entries in the Query result after a certain amount of time
        /// We need a timer, otherwise it would highlight each and every keystroke 
        /// (connect to TextBox modify event instead of HighlightTimer event
        /// and you'll see what i mean)
        /// </summary>
        /// <param name="sender">unused</param>
        /// <param name="e">unused</param>
        void ftb_FilterText_TextChanged(object sender, EventArgs e)
        {
            //reset selection to avoid problems 
            //with multi-select not being called after highlighting
			treeEx.SelectedItem = null;
			// The text is highlighted in four columns (socket, local address, remote address and
			// text) while typing, before the delayed row refresh runs.
			treeEx.HighlightColumns = new List<string>();
			treeEx.HighlightColumns.Clear();
			treeEx.HighlightColumns.Add(SocketIdColumn.Name);
			treeEx.HighlightColumns.Add(LocalAddressColumn.Name);
			treeEx.HighlightColumns.Add(RemoteAddressColumn.Name);
			treeEx.HighlightColumns.Add(headerText.Name);
			treeEx.HighlightText = fWTextBoxFilter.Text;

            // Stopping and disposing the pending timer means a quick burst of keystrokes leads to
            // only one refresh, 100 ms after the last key.
            if (HighlightTimer != null)
            {
                HighlightTimer.Stop();
                HighlightTimer.Dispose();
            }
            HighlightTimer = new Timer();
            HighlightTimer.Interval = checkBoxShowAll.Checked ? 100 : 100;
            HighlightTimer.Tick += new EventHandler(filteringTextBox_HighlightText);
            HighlightTimer.Start();
        }

        /// <summary>
        /// Fires once: the timer stops itself and then runs the same refresh as the find button,
        /// with a null sender.
        /// </summary>
        void filteringTextBox_HighlightText(object sender, EventArgs e)
        {
            HighlightTimer.Stop();
            toolStripButtonFindEntry_Click(null, null);
	    }

	    /// <summary>
	    /// With show-all checked and no sender (the timer path), every event passes the filter
	    /// anyway, so only the cell data is refreshed for highlighting. In every other case the
	    /// rows are rebuilt, which runs the filter again through GetChildren. The wait cursor is
	    /// always reset by the finally block.
	    /// </summary>
	    private void toolStripButtonFindEntry_Click(object sender, EventArgs e)
	    {
	        try
	        {
	            Utility.BeginWait(this);

                if (checkBoxShowAll.Checked && sender == null)
                    treeEx.UpdateRowData();
                else
                    treeEx.UpdateRows();
	        }
	        finally
	        {
	            Utility.EndWait(this);
            }
	    }

	    /// <summary>
	    /// Reads the events, then fills in missing addresses. The first pass maps each non-zero
	    /// request id to its last event whose RemoteAddress differs from the pooled marker value.
	    /// The second pass copies that event's remote and local addresses into every event of the
	    /// same request whose RemoteAddress equals the marker. For example, if request 7 has event
	    /// A with the marker and event B with remote "x", A gets B's remote and local addresses.
	    /// Events with request id 0 are never changed.
	    /// </summary>
	    private List<NetworkEvent> ReadSocketEvents(string FilePath)
	    {
            List<NetworkEvent> result = ReadSocketEventsFromFile(FilePath);

            // events of a request that lack the addresses take them from
            // another event of the same request
            Dictionary<long, NetworkEvent> eventsByRequest = new Dictionary<long, NetworkEvent>();
            foreach (var evt in result)
            {
                if (evt.RequestId != 0 && evt.RemoteAddress != StringPool.GetString(6616))
                    eventsByRequest[evt.RequestId] = evt;
            }

            foreach (var evt in result)
            {
                if (evt.RequestId != 0)
                {
                    NetworkEvent known;
                    if (eventsByRequest.TryGetValue(evt.RequestId, out known) && evt.RemoteAddress == StringPool.GetString(6616))
                    {
                        evt.RemoteAddress = known.RemoteAddress;
                        evt.LocalAddress = known.LocalAddress;
                    }
                }
            }
            return result;
	    }

	    /// <summary>
	    /// Builds the event list from the main file and the companion ".socketclient" file. A
	    /// missing main file gives an empty list, and the companion file is then not read either.
	    /// Both files are opened with FileShare.ReadWrite, so reading works while another process
	    /// still holds them open for writing. Each reader loop stops when Read returns null.
	    /// </summary>
	    private List<NetworkEvent> ReadSocketEventsFromFile(string FilePath)
	    {
            List<NetworkEvent> result =
                new List<NetworkEvent>();

            // Read File into memory.  Creating a file stream and binary reader
            // seems to ensure that the file is closed later on
            if (!System.IO.File.Exists(FilePath))
                return result;

            using (var stream = new System.IO.FileStream(FilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
            {
                using (var br = new System.IO.BinaryReader(stream))
                {
                    while (true)
                    {
                        var records = NetworkEvent.Read(br);
                        if (records == null)
                            break;
                        result.Add(records);

                        // Ensure we are aligned to the TraceStart.
                        var adjusted = records.Time - CurrentTPICache.TraceStartTime; 

                        // RelativeTime is the offset from the trace start, used later for the raw
                        // data and payload ordering.
                        records.RelativeTime = adjusted;
                    }
                }
            }

            // The companion path appends to the full name, e.g. "t.SocketEvents" becomes
            // "t.SocketEvents.socketclient"; when it is missing, the list keeps the main file's
            // order and the sort below is skipped.
            var socketClientFile = FilePath + ".socketclient";
            if (!System.IO.File.Exists(socketClientFile))
                return result;

            using (var stream = new System.IO.FileStream(socketClientFile, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
            {
                using (var br = new System.IO.BinaryReader(stream))
                {
                    while (true)
                    {
                        var records = SslTraceRecord.Read(br);
                        if (records == null)
                            break;
                        // Only SSL records with buffer type 1 are added to the list; the rest are
                        // read and discarded.
                        if (records.SSLBufferType == 1)
                        {
                            result.Add(records);
                            var adjusted = records.Time - CurrentTPICache.TraceStartTime; 

                            records.RelativeTime = adjusted;
                        }
                    }
                }
            }

            // Merges both sources into ascending time order; List.Sort is not stable, so events
            // with equal times may swap places.
            result.Sort(delegate(NetworkEvent x, NetworkEvent y)
            {
                return Math.Sign(x.Time - y.Time);
            });

            return result;
	    }
		#endregion

		#region Events for IAnalysisView
		public event Pelreza.SpeedTrace.TraceProcessing.ProgressDelegate LoadProgress;
		public event Pelreza.SpeedTrace.TraceProcessing.WasCanceledDelegate WasCanceled;
		#endregion

        /// <summary>
        /// Empties the tree; with all set it also clears the trace list, so SetOutputData must
        /// refill it before anything can be shown again.
        /// </summary>
        public void CleanUp( bool all)
        {
			if (treeEx.DataSource != null)
			{
				treeEx.DataSource = null;
				treeEx.UpdateRows();
			}

            if (all)
                toolStripComboBoxTraces.Items.Clear();
        }

        /// <summary>
        /// Ignores both arguments and only rebuilds the trace list, whose selection of the first
        /// entry loads that trace's events.
        /// </summary>
        public void SetOutputData(Pelreza.SpeedTrace.TraceProcessing.AnalyzedData data, bool doEverything)
        {
            FillToolStripComboBox();
        }
        /// <summary>
        /// Loads the newly selected trace. The cache is cleared first because reading the files
        /// already needs the new trace's start time. The full time range is shown, which also
        /// refreshes the main form's auto highlights, and the current sort is applied again.
        /// </summary>
        void toolStripComboBoxTraces_SelectedIndexChanged(object sender, EventArgs e)
        {
            tpiCache = null;
            var clientList = ReadSocketEvents(CurrentTracePath + ".SocketEvents");

            eventList = clientList;
            treeEx.SuspendLayout();
            treeEx.DataSource = SelectSocketRecordsInRange(eventList, long.MinValue, long.MaxValue);
            
            // Reapplies the chosen column sort, since the new list is in time order.
            treeEx_SortColumnChanged(null, null);
			
            treeEx.FocusRow = treeEx.SelectedRow;
            treeEx.ResumeLayout();
        }

		/// <summary>
		/// Selects the socket records in range.
		/// </summary>
		/// <param name="records">The records.</param>
		/// <param name="startRelativeTimeNS">The RelativeTime in ns where to start.</param>
		/// <param name="endRelativeTimeNS">The RelativeTime in ns where to stop.</param>
		/// <returns></returns>
        private List<NetworkEvent> SelectSocketRecordsInRange(List<NetworkEvent> records, long startRelativeTimeNS, long endRelativeTimeNS)
        {
            // Keeps the records whose time offset from the trace start lies inside the range,
            // inclusive at both ends: with start 100 and end 200, an offset of 200 is kept and 201
            // is dropped. Every call also sends the result to the main form's auto highlights,
            // except when records is null.
            List<NetworkEvent> rangedRecords = new List<NetworkEvent>();
            if (records == null)
                return rangedRecords;
            foreach (var record in records)
            {
                var time = record.Time - CurrentTPICache.TraceStartTime;
                if (time < startRelativeTimeNS || time > endRelativeTimeNS)
                {
                    continue;
                }

                rangedRecords.Add(record);
            }
            FormMain.Instance.PopulateAutoHighlights(rangedRecords);
            return rangedRecords;
        }
        /// <summary>
        /// Returns the events of a trace within a time range and shows them in the tree. It returns
        /// null when no trace is selected and an empty list when tracePath matches no trace in the
        /// combo box. A call with the same range and trace as last time only recomputes the list
        /// and leaves the tree alone; because both fields start at zero, a first request for 0..0
        /// also takes that path.
        /// </summary>
        internal List<NetworkEvent> GetEventsInRange(string tracePath, long startRelativeTimeNS, long endRelativeTimeNS)
        {
            if (CurrentTracePath == null)
                return null;
            
            // A repeated range of the same trace skips the tree update, and only reselects from
            // the loaded events.
            if (lastStartNS == startRelativeTimeNS && lastEndNS == endRelativeTimeNS && tracePath == this.CurrentTracePath)
                return SelectSocketRecordsInRange(eventList, startRelativeTimeNS, endRelativeTimeNS);
            
            // The range is stored before the trace lookup, so even a call whose trace is not found
            // counts as the last range.
            lastStartNS = startRelativeTimeNS;
            lastEndNS = endRelativeTimeNS;

            // something is wrong with the file, so return an empty list later used in the drawing

            List<NetworkEvent> result = new List<NetworkEvent>();
            if (tracePath != this.CurrentTracePath)
            {
                // need to make the other TopLevelView invisible and select the proper file.
                bool found = false;
                int i = 0;
                for (; i < toolStripComboBoxTraces.Items.Count; ++i)
                {
                    // Trace items are matched by their FullPath, while CurrentTracePath comes from
                    // the path dictionary; both must hold the same text for a match.
                    if ((toolStripComboBoxTraces.Items[i] as TraceOutputEx).FullPath == tracePath)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                    return result;
                // Setting the index runs the SelectedIndexChanged handler, which reloads eventList
                // for that trace before it is ranged below.
                toolStripComboBoxTraces.SelectedIndex = i;
            }
            // Select Records in a range needs to be called before the treeEx.UpdateRows() call since the List<String> used for
            // Autohighlighting is only setup in the SelectSocketRecordsInRange
            result = SelectSocketRecordsInRange(eventList, startRelativeTimeNS, endRelativeTimeNS);
            // Selection is not kept across the new data source, and selection and data updates
            // stay suspended until the list has been assigned and sorted.
            treeEx.KeepSelection = false;
            treeEx.SuspendSelectionUpdates();
            treeEx.SuspendDataUpdate();
            treeEx.DataSource = result;

            // order of this call is important since otherwise the list is sorted but does not resemble
            // the actual values so the timeline is screwed :)
            treeEx_SortColumnChanged(null, null);
            treeEx.ResumeDataUpdate();
            treeEx.ResumeSelectionUpdates();

            // Moves the focus row to whatever row is selected after the rebuild.
            treeEx.FocusRow = treeEx.SelectedRow;

            return result;
        }

        #region IAnalysisView Members


        public void LoadUiUpdate( object sender, EventArgs e)
        {
           
        }

        public void ProcessUnitChange(double multiplicator, string unitName)
        {

        }

        public bool LoadUiSettings(string AppDir)
        {
			// Always reports success; this view has no settings to read.
			return true;
        }

        public void SaveUiSettings(string AppDir)
        {


        }

    
        public void ChangeColumnPolicy( ColumnAutoSizePolicy policy)
        {

        }
       
        #endregion

#region Filling Comboboxes
        /// <summary>
        /// Fills the combo box with the loaded traces.
        /// </summary>
        private void FillToolStripComboBox()
		{
			// Adds one TraceOutputEx per key of MainClass.TraceOutput2TracePath, in the
			// dictionary's enumeration order, and selects the first one when there are any, which
			// loads its events.
			toolStripComboBoxTraces.Items.Clear();
			foreach (TraceOutput output in MainClass.TraceOutput2TracePath.Keys)
			{
				string path = MainClass.TraceOutput2TracePath[output];
				TraceOutputEx item = new TraceOutputEx(output, path);
			    int idx = toolStripComboBoxTraces.Items.Add(item);
			}
			if (toolStripComboBoxTraces.Items.Count > 0)
				toolStripComboBoxTraces.SelectedIndex = 0;
		}

        /// <summary>
        /// Null when the combo box is empty or its selected item is not a TraceOutputEx.
        /// </summary>
        private TraceOutput CurrentCompleteTraceOutput
        {
            get
            {
                if (toolStripComboBoxTraces.Items.Count > 0)
                {
                    var item = toolStripComboBoxTraces.SelectedItem as TraceOutputEx;
                    if (item == null)
                        return null;
                    return item.TraceOutput;
                }
                return null;
            }
        }

        /// <summary>
        /// Current name of the file that is selected 
        /// </summary>
        private string CurrentTracePath
        {
            // Gets the path from MainClass.TraceOutput2TracePath using the selected trace as the
            // key, or null when nothing is selected.
            get
            {
                if (CurrentCompleteTraceOutput == null)
                    return null;
                return MainClass.TraceOutput2TracePath[CurrentCompleteTraceOutput];
            }
        }
        /// <summary>
        /// Cached version of the TPI for getting to the clockspeed and other information
        /// </summary>
        public TraceProfileInfo CurrentTPICache
        {
            // Fetched lazily from the selected trace and kept until a trace switch clears it or a
            // caller assigns another value.
            get
            {
                if (tpiCache == null)
                    tpiCache = InternalTPICache;
                return tpiCache;
            }
            set
            {
                tpiCache = value;
            }
        }
        /// <summary>
        /// Current Trace Profile Info is the TPI of the currently displayed file
        /// </summary>
        private TraceProfileInfo InternalTPICache
        {
            // Looks the profile info up by the selected trace, so a trace must be selected first;
            // a null key makes the Dictionary indexer throw.
            get
            {
                return MainClass.TraceOutput2TPI[CurrentCompleteTraceOutput];
            }
        }

#endregion

        internal void SetTreeScale(double Scalar)
        {
            // The scale is narrowed from double to float for the tree.
            treeEx.ScaleTree((float)Scalar);
        }        

        private void selectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
           treeEx.SelectAllRows();
        }

        /// <summary>
        /// One selected row is copied through the single-row helper, several through the multi-row
        /// helper; both render the cells with treeEx_GetCellData.
        /// </summary>
        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var treeView = treeEx;
            if (treeView.SelectedItems.Count == 1)
            {
                TraceView.CopyRowAsText<NetworkEvent>(treeView.SelectedRow, new List<Column>(), treeEx_GetCellData);
            }
            else
            {
                TraceView.CopyRowsAsText<NetworkEvent>(treeView, new List<Column>(), null, null, treeEx_GetCellData);
            }
        }
		
        /// <summary>
        /// After the comment dialog is confirmed, each selected event becomes a comment range with
        /// the dialog's colours and text. The dialog opens 40 pixels left of the cursor and raised
        /// by 60 pixels plus half its height.
        /// </summary>
        private void commentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TimeLineMultipleCommentDialog frm = new TimeLineMultipleCommentDialog();
            frm.ForeColor = Color.Black;
            frm.Location = new Point( Cursor.Position.X - 40, Cursor.Position.Y - (60 + frm.Height / 2));

            if (frm.ShowDialog() == DialogResult.OK)
            {
				var treeView = treeEx;
                List<CommentRange> markers = new List<CommentRange>();
                foreach (NetworkEvent item in treeView.SelectedItems)
                {
                    // Start is the offset from the trace start divided by (clock speed / 1000),
                    // and the divisor is computed with integer division, e.g. a clock speed of
                    // 2,500,500 gives 2500.
                    double startTime = ((double)item.Time - CurrentTPICache.TraceStartTime) / (CurrentTPICache.ourClockSpeedLong / 1000);
                    double duration = item.Duration / (CurrentTPICache.ourClockSpeedLong / 1000.0);
                    // A range is at least 1 long, so a very short event still gets a range of 1.
                    duration = Math.Max(1, duration);
                    CommentRange m = new CommentRange { StartTime = startTime, Duration = duration, ForeColor = frm.ForeColor, BackColor = frm.BackColor, Comment = frm.Comment };
                    markers.Add(m);
                }
                FormMain.Instance.AddComments(markers, null);
            }
        }
        /// <summary>
        /// Compares trace outputs by reference; it does nothing when the trace is already selected
        /// or none of the items matches.
        /// </summary>
        internal void SelectTraceOutput(TraceOutput traceOutPut)
        {
            if (CurrentCompleteTraceOutput == traceOutPut)
                return;
            for (int i = 0; i < toolStripComboBoxTraces.Items.Count; ++i)
            {
                if ((object)(toolStripComboBoxTraces.Items[i] as TraceOutputEx)?.TraceOutput == (object)traceOutPut)
                {
                    toolStripComboBoxTraces.SelectedIndex = i;
                    return;
                }
            }
        }

        /// <summary>
        /// The toolbar button sends the selected event's raw data to the main form with the kill
        /// flag true.
        /// </summary>
        private void highlightDataToolStripButton_Click(object sender, EventArgs e)
        {
            HighlightSelectedEvent(true);
        }

        /// <summary>
        /// Uses only the single SelectedItem, even when several rows are selected.
        /// </summary>
        private void HighlightSelectedEvent(bool kill)
        {
            HandleHighlightEvent(treeEx.SelectedItem as NetworkEvent, kill);
        }

        private void HandleHighlightEvent(NetworkEvent sel, bool kill)
        {
            // Nothing is sent when no event is selected or the event has no raw data.
            if (sel == null || sel.Data == null)
                return;
            FormMain.Instance.SetSource("netview", sel.Data, kill);
        }

        /// <summary>
        /// Works only when exactly one event is selected: selects it together with the later events
        /// of the same thread that FindMatchingSocketEvents returns.
        /// </summary>
        private void networkDataSocketEventToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Collections.IList selected = treeEx.SelectedItems;
            NetworkEvent selectedEvent = treeEx.SelectedItem as NetworkEvent;
            if (selected.Count == 1)
            {
                if (selectedEvent != null)
                {

                    var otherEvents = FindMatchingSocketEvents(selectedEvent);
                    List<NetworkEvent> test = new List<NetworkEvent> { selectedEvent };
                    test.AddRange(otherEvents);
                    treeEx.SelectedItems = test;
                }
            }
        }

        /// <summary>
        /// Asks for a file, then writes the raw data of every selected event back to back in
        /// RelativeTime order, without separators. Events without data are skipped, and File.Create
        /// overwrites any existing file. A message box confirms the write at the end.
        /// </summary>
        private void SaveRawDataDialogButton_Click(object sender, EventArgs e)
        {

            SaveFileDialog dialog = new SaveFileDialog();
            dialog.CheckPathExists = false;
            dialog.Filter = "Raw Data|*.dat|All Files|*.*";
            dialog.Title = "Save raw data as...";
            if (dialog.ShowDialog() != DialogResult.OK)
                return;

            List<NetworkEvent> selectedEvents = new List<NetworkEvent>();
            foreach (var item in treeEx.SelectedItems)
            {
                var evt = item as NetworkEvent;
                if (evt != null)
                {
                    selectedEvents.Add(evt);
                }
            }

            selectedEvents.Sort(delegate(NetworkEvent x, NetworkEvent y)
                {
                    return Math.Sign(x.RelativeTime - y.RelativeTime);
                }
            );

            var evts = selectedEvents;
            var tempEvent = treeEx.SelectedItem;
            using (FileStream writer = System.IO.File.Create(dialog.FileName))
            {
                foreach (NetworkEvent evt in evts)
                {
                    if (evt.Data == null)
                        continue;
                    writer.Write(evt.Data, 0, evt.Data.Length);
                }
            }
            DialogResult result = MessageBox.Show(this, "Wrote raw data of selected events into file\n" + dialog.FileName + StringPool.GetString(25219), "Saving raw data", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

        /// <summary>
        /// Only runs when exactly one row is selected. Nothing is written and no message is shown
        /// if ExtractDataBlock cannot build a payload.
        /// </summary>
        private void SaveDialogButton_Click(object sender, EventArgs e)
        {
            if (treeEx.SelectedItems.Count != 1)
                return;

            SaveFileDialog dialog = new SaveFileDialog();
            dialog.CheckPathExists = false;
            dialog.Filter = "Socket Communication Payload|*.bin|All Files|*.*";
            dialog.Title = "Save payload as...";
            if (dialog.ShowDialog() != DialogResult.OK)
                return;

            NetworkEvent evt = treeEx.SelectedItem as NetworkEvent;
            MemoryStream stream;
            if (ExtractDataBlock(evt, out stream))
            {
                var buffer = stream.ToArray();
                using (FileStream writer = System.IO.File.Create(dialog.FileName))
                {
                    writer.Write(buffer, 0, buffer.Length);
                }
                DialogResult result = MessageBox.Show(this, "Wrote payload into file\n" + dialog.FileName + StringPool.GetString(25219), "Saving payload", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Finds the events that belong to the same operation as evt. The tree's own data source
        /// list is sorted in place by RelativeTime. For SSL records only other SSL records are
        /// considered. The result holds only later events, never evt itself.
        /// </summary>
        private IList<NetworkEvent> FindMatchingSocketEvents(NetworkEvent evt)
        {
            List<NetworkEvent> result = new List<NetworkEvent>();
            List<NetworkEvent> socketEvents = treeEx.DataSource as List<NetworkEvent>;
            // sort for time
            socketEvents.Sort(delegate(NetworkEvent x, NetworkEvent y)
            {
                return Math.Sign(x.RelativeTime - y.RelativeTime);
            });
            List<NetworkEvent> allEvents = new List<NetworkEvent>();
            if (evt is SslTraceRecord)
            {
                foreach (var item in socketEvents)
                {
                    var rec = item as SslTraceRecord;
                    if (rec != null)
                    {
                        allEvents.Add(rec);
                    }
                }
                socketEvents = allEvents;
                socketEvents.Sort(delegate(NetworkEvent x, NetworkEvent y)
                {
                    return Math.Sign(x.RelativeTime - y.RelativeTime);
                });
            }

            NetworkEvent previous = null;
            // Events of other threads are skipped without ending the scan. The scan ends at the
            // first later event on the same thread with a different operation, or when a match
            // comes more than 2 seconds after the previous match: matches at t, t+0.5 s and t+3 s
            // stop at the third, since its gap is 2.5 s. The first match is not checked for a gap
            // against evt.
            foreach (var socketEvent in socketEvents)
            {
                if (socketEvent.ThreadId == evt.ThreadId)
                {
                    if (socketEvent.Time > evt.Time)
                    {
                        if (socketEvent.Operation != evt.Operation) // next operation in same thread
                            break;
                        if (previous != null)
                        {
                            var previousStart = CurrentTPICache.GetAbsoluteTime(previous.Time - CurrentTPICache.ourTraceStartTime);
                            var currentStart = CurrentTPICache.GetAbsoluteTime(socketEvent.Time - CurrentTPICache.ourTraceStartTime);
                            if (previous != null && ((currentStart - previousStart).TotalSeconds) > 2.0)
                                break;
                        }
                        result.Add(socketEvent);
                        previous = socketEvent;
                    }
                }
            }
            return result;
        }

	    /// <summary>
	    /// Rebuilds a compressed payload from SSL records. It takes the later SSL records of the
	    /// same thread up to the next different operation, with no time-gap limit, and skips
	    /// records whose DataString is "//". From each remaining buffer it keeps the bytes after a
	    /// short header, joins them and decompresses the result with gzip. Any exception, including
	    /// one from a record without data, makes it return false.
	    /// </summary>
	    private bool ExtractDataBlock(NetworkEvent evt, out MemoryStream resultStream)
        {
            resultStream = null;
            if (!(evt is SslTraceRecord))
                return false;

            Stream serializedDataStream = new MemoryStream();
            try
            {
                List<NetworkEvent> all_evts = new List<NetworkEvent>();
                var socketEvents = treeEx.DataSource as List<NetworkEvent>;
                // sort for time
                socketEvents.Sort(delegate(NetworkEvent x, NetworkEvent y)
                {
                    return Math.Sign(x.RelativeTime - y.RelativeTime);
                });

                List<NetworkEvent> allEvents = new List<NetworkEvent>();
                if (evt is SslTraceRecord)
                {
                    foreach (var item in socketEvents)
                    {
                        var rec = item as SslTraceRecord;
                        if (rec != null)
                        {
                            allEvents.Add(rec);
                        }
                    }
                }
                socketEvents = allEvents;

                // get all events that below to the same thread, that have a lager timestamp and
                // a certain operation. The first one (that is a send) has the large zipped payload
                // of the information, all subsequent ones have a small unzipped header.
                // We remove all the headers first
                foreach (var item in socketEvents)
                {
                    if (item.ThreadId == evt.ThreadId)
                    {
                        if (item.Time > evt.Time)
                        {
                            if (item.Operation != evt.Operation) // next operation in same thread
                                break;
                            if (item.DataString != "//") // Test to filter out ControlCommands
                            {
                                all_evts.Add(item);
                            }
                        }
                    }
                }
                // A buffer is used only when its first CR sits at index 0 to 8 and is followed by
                // LF; the bytes after the CR LF are appended. For example, a 10 byte buffer with
                // CR at index 2 and LF at 3 adds bytes 4 to 9. Buffers without such a header are
                // left out entirely.
                foreach (var item in all_evts)
                {
                    var buffer = item.Data;
                    // overread the header of up to 9 bytes that is terminated by CR LF
                    var pos = Array.FindIndex(buffer, 0, (x => (x == 0x0d)));
                    if (pos >= 0 && pos <= 8 && pos + 1 < buffer.Length && buffer[pos + 1] == 0x0a)
                    {
                        serializedDataStream.Write(buffer, pos + 2, buffer.Length - pos - 2);
                    }
                }
                // Rewinds the joined data so the gzip stream reads it from the first byte.
                var position = serializedDataStream.Seek(0, SeekOrigin.Begin);

                resultStream = new MemoryStream();
                using (Stream unzippedStream = new System.IO.Compression.GZipStream(serializedDataStream, System.IO.Compression.CompressionMode.Decompress))
                {
                    // Decompresses in chunks of 1,048,576 bytes until Read returns 0.
                    byte[] buffer = new byte[1024 * 1024];
                    int nRead;
                    while ((nRead = unzippedStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        resultStream.Write(buffer, 0, nRead);
                    }

                }
                // Rewinds the result so a caller reading the stream starts at the first
                // decompressed byte.
                resultStream.Seek(0, SeekOrigin.Begin);
            }
            catch
            { return false; }
            finally
            {
                serializedDataStream.Close();
            }
            return true;
        }

        /// <summary>
        /// Every item reports the root as its parent, which keeps the tree flat.
        /// </summary>
        void treeEx_GetParent(object sender, GetParentEventArgs e)
        {
            e.Parent = treeEx.RootItem;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private VirtualTreeEx treeEx;
        private ToolStripContainer vtreeViewer;
        private ToolStrip toolStripFilter;
        private Column ThreadIdColumn;
        /// <summary>
        /// The column named "StartTime"; it is the initial sort column and gives the tie-break
        /// direction in the RequestId sort.
        /// </summary>
        private Column EventVirtualTreeColumn;
        private Column SocketIdColumn;
        private Column ErrorCodeColumn;
        private Column BufferLengthColumn;
        private Column DurationColumn;
        private Column LocalAddressColumn;
        private Column RemoteAddressColumn;
        /// <summary>
        /// The column named "Text"; its width sets the length of the cut DataString in GetCellData.
        /// </summary>
        private Column headerText;
        private ToolStripComboBox toolStripComboBoxTraces;
        private ToolStripTextBox fWTextBoxFilter;
        private ToolStripButton checkBoxShowAll;
        private ContextMenuStrip ListMenuStrip;
        private ToolStripMenuItem selectAllToolStripMenuItem;
        private ToolStripMenuItem copyToolStripMenuItem;
        private ToolStripSeparator toolStripSeparatorMenu;
        private ToolStripMenuItem commentToolStripMenuItem;
        private ToolStrip toolStripSummary;
        private ToolStripLabel NumSocketsCaption;
        private ToolStripLabel NumSockets;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripLabel SummarizedDurationCaption;
        private ToolStripLabel SummarizedDuration;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripLabel SummarizedSizeCaption;
        private ToolStripLabel SummarizedSizeLabel;
        private Column RequestIdColumn;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton highlightDataToolStripButton;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem networkDataSocketEventToolStripMenuItem;
        private ToolStripMenuItem savePayloadToolStripMenuItem;
        private ToolStripMenuItem saveRawDataToolStripMenuItem;

        /// <summary>
        /// Builds the controls: ten columns in the order listed, with ThreadId hidden by default
        /// and Duration and BufferLength defaulting to descending. It also builds the filter strip
        /// (text box, show-all toggle with CheckOnClick, highlight button, trace combo box), the
        /// summary strip and the context menu. The menu's shortcuts are Ctrl+A, Ctrl+C,
        /// Ctrl+Shift+S for the payload and Ctrl+Shift+M for raw data.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NetworkEventsView));
            this.treeEx = new VirtualTreeEx();
            this.EventVirtualTreeColumn = new Column();
            this.ThreadIdColumn = new Column();
            this.SocketIdColumn = new Column();
            this.DurationColumn = new Column();
            this.BufferLengthColumn = new Column();
            this.headerText = new Column();
            this.LocalAddressColumn = new Column();
            this.RemoteAddressColumn = new Column();
            this.RequestIdColumn = new Column();
            this.ErrorCodeColumn = new Column();
            this.vtreeViewer = new ToolStripContainer();
            this.toolStripFilter = new ToolStrip();
            this.fWTextBoxFilter = new ToolStripTextBox();
            this.checkBoxShowAll = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.highlightDataToolStripButton = new ToolStripButton();
            this.toolStripSeparator4 = new ToolStripSeparator();
            this.toolStripComboBoxTraces = new ToolStripComboBox();
            this.toolStripSummary = new ToolStrip();
            this.NumSocketsCaption = new ToolStripLabel();
            this.NumSockets = new ToolStripLabel();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.SummarizedDurationCaption = new ToolStripLabel();
            this.SummarizedDuration = new ToolStripLabel();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.SummarizedSizeCaption = new ToolStripLabel();
            this.SummarizedSizeLabel = new ToolStripLabel();
            this.ListMenuStrip = new ContextMenuStrip(this.components);
            this.selectAllToolStripMenuItem = new ToolStripMenuItem();
            this.copyToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparatorMenu = new ToolStripSeparator();
            this.commentToolStripMenuItem = new ToolStripMenuItem();
            this.networkDataSocketEventToolStripMenuItem = new ToolStripMenuItem();
            this.savePayloadToolStripMenuItem = new ToolStripMenuItem();
            this.saveRawDataToolStripMenuItem = new ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.treeEx)).BeginInit();
            this.vtreeViewer.TopToolStripPanel.SuspendLayout();
            this.vtreeViewer.SuspendLayout();
            this.toolStripFilter.SuspendLayout();
            this.toolStripSummary.SuspendLayout();
            this.ListMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeEx
            // 
            this.treeEx.AllowAutoScrollMainColumn = false;
            this.treeEx.CellDataHandler = null;
            this.treeEx.ColumnCustomizeFormTitle = StringPool.GetString(16669);
            this.treeEx.Columns.Add(this.EventVirtualTreeColumn);
            this.treeEx.Columns.Add(this.ThreadIdColumn);
            this.treeEx.Columns.Add(this.SocketIdColumn);
            this.treeEx.Columns.Add(this.DurationColumn);
            this.treeEx.Columns.Add(this.BufferLengthColumn);
            this.treeEx.Columns.Add(this.headerText);
            this.treeEx.Columns.Add(this.LocalAddressColumn);
            this.treeEx.Columns.Add(this.RemoteAddressColumn);
            this.treeEx.Columns.Add(this.RequestIdColumn);
            this.treeEx.Columns.Add(this.ErrorCodeColumn);
            this.treeEx.ContextMenuResetToDefaultsEnabled = true;
            this.treeEx.DefaultRowStyle = null;
            this.treeEx.EnableIndentIndication = true;
            this.treeEx.ExpandOnDoubleClick = false;
            this.treeEx.HighlightText = null;
            this.treeEx.IsHighlightingActive = true;
            this.treeEx.KeepSelection = true;
            this.treeEx.Location = new Point(0, 0);
            this.treeEx.MinLevel = 0;
            this.treeEx.Name = StringPool.GetString(26976);
            this.treeEx.RowEvenStyleBackup = null;
            this.treeEx.RowOddStyleBackup = null;
            this.treeEx.RowSelectedUnfocusedStyle.BackColor = Color.DimGray;
            this.treeEx.RowSelectedUnfocusedStyle.ForeColor = SystemColors.ControlLightLight;
            this.treeEx.RowStyle.BackColor = Color.White;
            this.treeEx.ShowIndentIndication = false;
            this.treeEx.TabIndex = 0;
            this.treeEx.TurnOffIndentationIndication = false;
            this.treeEx.UseHierachicSelection = false;
            // 
            // EventVirtualTreeColumn
            // 
            this.EventVirtualTreeColumn.Caption = StringPool.GetString(22999);
            this.EventVirtualTreeColumn.CellStyle.HorzAlignment = StringAlignment.Center;
            this.EventVirtualTreeColumn.Name = "StartTime";
            // 
            // ThreadIdColumn
            // 
            this.ThreadIdColumn.Active = false;
            this.ThreadIdColumn.Caption = StringPool.GetString(1272);
            this.ThreadIdColumn.CellStyle.HorzAlignment = StringAlignment.Center;
            this.ThreadIdColumn.Name = "ThreadId";
            this.ThreadIdColumn.Width = 80;
            // 
            // SocketIdColumn
            // 
            this.SocketIdColumn.Caption = StringPool.GetString(21637);
            this.SocketIdColumn.Name = "SocketId";
            this.SocketIdColumn.Width = 60;
            // 
            // DurationColumn
            // 
            this.DurationColumn.Caption = StringPool.GetString(21656);
            this.DurationColumn.CellStyle.HorzAlignment = StringAlignment.Far;
            this.DurationColumn.Name = "Duration";
            this.DurationColumn.SortDirection = ListSortDirection.Descending;
            // 
            // BufferLengthColumn
            // 
            this.BufferLengthColumn.Caption = StringPool.GetString(27027);
            this.BufferLengthColumn.CellStyle.HorzAlignment = StringAlignment.Far;
            this.BufferLengthColumn.Name = "BufferLength";
            this.BufferLengthColumn.SortDirection = ListSortDirection.Descending;
            this.BufferLengthColumn.Width = 75;
            // 
            // headerText
            // 
            this.headerText.Caption = StringPool.GetString(25275);
            this.headerText.CellStyle.HorzAlignment = StringAlignment.Near;
            this.headerText.Name = "Text";
            this.headerText.Width = 300;
            // 
            // LocalAddressColumn
            // 
            this.LocalAddressColumn.Caption = StringPool.GetString(27056);
            this.LocalAddressColumn.Name = "LocalAddress";
            this.LocalAddressColumn.Width = 150;
            // 
            // RemoteAddressColumn
            // 
            this.RemoteAddressColumn.Caption = StringPool.GetString(27083);
            this.RemoteAddressColumn.Name = "RemoteAddress";
            this.RemoteAddressColumn.Width = 150;
            // 
            // RequestIdColumn
            // 
            this.RequestIdColumn.Caption = StringPool.GetString(27112);
            this.RequestIdColumn.Name = "RequestId";
            // 
            // ErrorCodeColumn
            // 
            this.ErrorCodeColumn.Caption = StringPool.GetString(27133);
            this.ErrorCodeColumn.CellStyle.HorzAlignment = StringAlignment.Far;
            this.ErrorCodeColumn.Name = "ErrorCode";
            this.ErrorCodeColumn.Width = 75;
            // 
            // vtreeViewer
            // 
            this.vtreeViewer.ContentPanel.Size = new Size(1117, 315);
            this.vtreeViewer.Dock = DockStyle.Fill;
            this.vtreeViewer.Location = new Point(0, 0);
            this.vtreeViewer.Name = StringPool.GetString(3340);
            this.vtreeViewer.Size = new Size(1117, 365);
            this.vtreeViewer.TabIndex = 0;
            this.vtreeViewer.Text = StringPool.GetString(3340);
            this.vtreeViewer.TopToolStripPanel.Controls.Add(this.toolStripSummary);
            this.vtreeViewer.TopToolStripPanel.Controls.Add(this.toolStripFilter);
            // 
            // toolStripFilter
            // 
            this.toolStripFilter.Dock = DockStyle.None;
            this.toolStripFilter.Items.AddRange(new ToolStripItem[] {
            this.fWTextBoxFilter,
            this.checkBoxShowAll,
            this.toolStripSeparator1,
            this.highlightDataToolStripButton,
            this.toolStripSeparator4,
            this.toolStripComboBoxTraces});
            this.toolStripFilter.Location = new Point(3, 0);
            this.toolStripFilter.Name = StringPool.GetString(3379);
            this.toolStripFilter.Size = new Size(574, 25);
            this.toolStripFilter.TabIndex = 0;
            // 
            // fWTextBoxFilter
            // 
            this.fWTextBoxFilter.Name = StringPool.GetString(27152);
            this.fWTextBoxFilter.Size = new Size(200, 25);
            // 
            // checkBoxShowAll
            // 
            this.checkBoxShowAll.CheckOnClick = true;
            this.checkBoxShowAll.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.checkBoxShowAll.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Search;
            this.checkBoxShowAll.ImageTransparentColor = Color.Magenta;
            this.checkBoxShowAll.Name = StringPool.GetString(27221);
            this.checkBoxShowAll.Size = new Size(23, 22);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = StringPool.GetString(5279);
            this.toolStripSeparator1.Size = new Size(6, 25);
            // 
            // highlightDataToolStripButton
            // 
            this.highlightDataToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.highlightDataToolStripButton.Image = ((Image)(resources.GetObject(StringPool.GetString(23428))));
            this.highlightDataToolStripButton.ImageTransparentColor = Color.Magenta;
            this.highlightDataToolStripButton.Name = StringPool.GetString(23497);
            this.highlightDataToolStripButton.Size = new Size(23, 22);
            this.highlightDataToolStripButton.Text = StringPool.GetString(23554);
            this.highlightDataToolStripButton.Click += new EventHandler(this.highlightDataToolStripButton_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = StringPool.GetString(3956);
            this.toolStripSeparator4.Size = new Size(6, 25);
            // 
            // toolStripComboBoxTraces
            // 
            this.toolStripComboBoxTraces.DropDownStyle = ComboBoxStyle.DropDownList;
            this.toolStripComboBoxTraces.Name = StringPool.GetString(20689);
            this.toolStripComboBoxTraces.Size = new Size(300, 25);
            // 
            // toolStripSummary
            // 
            this.toolStripSummary.Dock = DockStyle.None;
            this.toolStripSummary.Items.AddRange(new ToolStripItem[] {
            this.NumSocketsCaption,
            this.NumSockets,
            this.toolStripSeparator2,
            this.SummarizedDurationCaption,
            this.SummarizedDuration,
            this.toolStripSeparator3,
            this.SummarizedSizeCaption,
            this.SummarizedSizeLabel});
            this.toolStripSummary.Location = new Point(3, 25);
            this.toolStripSummary.Name = StringPool.GetString(20754);
            this.toolStripSummary.Size = new Size(471, 25);
            this.toolStripSummary.TabIndex = 2;
            // 
            // NumSocketsCaption
            // 
            this.NumSocketsCaption.Name = StringPool.GetString(20775);
            this.NumSocketsCaption.Size = new Size(43, 22);
            this.NumSocketsCaption.Text = StringPool.GetString(20806);
            // 
            // NumSockets
            // 
            this.NumSockets.Name = StringPool.GetString(20819);
            this.NumSockets.Size = new Size(38, 22);
            this.NumSockets.Text = StringPool.GetString(27292);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = StringPool.GetString(3865);
            this.toolStripSeparator2.Size = new Size(6, 25);
            // 
            // SummarizedDurationCaption
            // 
            this.SummarizedDurationCaption.Name = StringPool.GetString(22156);
            this.SummarizedDurationCaption.Size = new Size(110, 22);
            this.SummarizedDurationCaption.Text = StringPool.GetString(25852);
            // 
            // SummarizedDuration
            // 
            this.SummarizedDuration.Name = StringPool.GetString(25889);
            this.SummarizedDuration.Size = new Size(76, 22);
            this.SummarizedDuration.Text = StringPool.GetString(27303);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = StringPool.GetString(4146);
            this.toolStripSeparator3.Size = new Size(6, 25);
            // 
            // SummarizedSizeCaption
            // 
            this.SummarizedSizeCaption.Name = StringPool.GetString(25940);
            this.SummarizedSizeCaption.Size = new Size(113, 22);
            this.SummarizedSizeCaption.Text = StringPool.GetString(25971);
            // 
            // SummarizedSizeLabel
            // 
            this.SummarizedSizeLabel.Name = StringPool.GetString(26010);
            this.SummarizedSizeLabel.Size = new Size(67, 22);
            this.SummarizedSizeLabel.Text = StringPool.GetString(27326);
            // 
            // ListMenuStrip
            // 
            this.ListMenuStrip.Items.AddRange(new ToolStripItem[] {
            this.selectAllToolStripMenuItem,
            this.networkDataSocketEventToolStripMenuItem,
            this.saveRawDataToolStripMenuItem,
            this.savePayloadToolStripMenuItem,
            this.copyToolStripMenuItem,
            this.toolStripSeparatorMenu,
            this.commentToolStripMenuItem});
            this.ListMenuStrip.Name = StringPool.GetString(1719);
            this.ListMenuStrip.Size = new Size(239, 164);
            // 
            // selectAllToolStripMenuItem
            // 
            this.selectAllToolStripMenuItem.Name = StringPool.GetString(20965);
            this.selectAllToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.A;
            this.selectAllToolStripMenuItem.Size = new Size(180, 22);
            this.selectAllToolStripMenuItem.Text = StringPool.GetString(21018);
            this.selectAllToolStripMenuItem.Click += new EventHandler(this.selectAllToolStripMenuItem_Click);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = StringPool.GetString(21039);
            this.copyToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.C;
            this.copyToolStripMenuItem.Size = new Size(180, 22);
            this.copyToolStripMenuItem.Text = StringPool.GetString(21082);
            this.copyToolStripMenuItem.Click += new EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // toolStripSeparatorMenu
            // 
            this.toolStripSeparatorMenu.Name = StringPool.GetString(2584);
            this.toolStripSeparatorMenu.Size = new Size(177, 6);
            // 
            // commentToolStripMenuItem
            // 
            this.commentToolStripMenuItem.Name = StringPool.GetString(23361);
            this.commentToolStripMenuItem.Size = new Size(180, 22);
            this.commentToolStripMenuItem.Text = StringPool.GetString(21376);
            this.commentToolStripMenuItem.Click += new EventHandler(this.commentToolStripMenuItem_Click);
            // 
            // networkDataSocketEventToolStripMenuItem
            // 
            this.networkDataSocketEventToolStripMenuItem.Name = StringPool.GetString(27345);
            this.networkDataSocketEventToolStripMenuItem.Size = new Size(180, 22);
            this.networkDataSocketEventToolStripMenuItem.Text = StringPool.GetString(27400);
            this.networkDataSocketEventToolStripMenuItem.Click += new EventHandler(this.networkDataSocketEventToolStripMenuItem_Click);
            // 
            // savePayloadToolStripMenuItem
            // 
            this.savePayloadToolStripMenuItem.Name = StringPool.GetString(27427);
            this.savePayloadToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.Shift | Keys.S;
            this.savePayloadToolStripMenuItem.Size = new Size(238, 22);
            this.savePayloadToolStripMenuItem.Text = StringPool.GetString(27490);
            this.savePayloadToolStripMenuItem.Click += new EventHandler(this.SaveDialogButton_Click);
            // 
            // saveRawDataToolStripMenuItem
            // 
            this.saveRawDataToolStripMenuItem.Name = StringPool.GetString(26057);
            this.saveRawDataToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.Shift | Keys.M;
            this.saveRawDataToolStripMenuItem.Size = new Size(238, 22);
            this.saveRawDataToolStripMenuItem.Text = "Saving raw data";
            this.saveRawDataToolStripMenuItem.Click += new EventHandler(this.SaveRawDataDialogButton_Click);
            // 
            // NetworkEventsView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1117, 365);
            this.Controls.Add(this.vtreeViewer);
            this.Icon = ((Icon)(resources.GetObject(StringPool.GetString(533))));
            this.Name = StringPool.GetString(27523);
            this.TabText = StringPool.GetString(27558);
            this.Text = StringPool.GetString(27558);
            ((System.ComponentModel.ISupportInitialize)(this.treeEx)).EndInit();
            this.vtreeViewer.TopToolStripPanel.ResumeLayout(false);
            this.vtreeViewer.TopToolStripPanel.PerformLayout();
            this.vtreeViewer.ResumeLayout(false);
            this.vtreeViewer.PerformLayout();
            this.toolStripFilter.ResumeLayout(false);
            this.toolStripFilter.PerformLayout();
            this.toolStripSummary.ResumeLayout(false);
            this.toolStripSummary.PerformLayout();
            this.ListMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }


}
