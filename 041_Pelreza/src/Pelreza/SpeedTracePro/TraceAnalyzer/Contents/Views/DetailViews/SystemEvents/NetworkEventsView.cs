/*
 * Shows the network trace records of one chosen trace output in a docked, flat virtual tree, and
 * lets the user filter, sort, mark, copy and save them. Choosing an entry in TraceOutputCB resets
 * the cached timing info, then reads "<path>.network" plus an optional ".sslnetworkevents" sidecar
 * into fNetworkEvents. Those records become the tree's DataSource, sorted by the current sort
 * column. The tree then pulls rows through GetChildren, which filters them and updates the
 * statistics labels, and through GetCellData, which formats each cell. GetEventsForTrace narrows
 * the list to a cursor time window from outside. Selection changes send millisecond offsets to
 * MainForm's charts and hex view.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using Infralution.Controls;
using Infralution.Controls.VirtualTree;

using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using System.IO;
using TraceViewer;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.SystemEvents
{
  /// <summary>
  /// LoadUiSettings only returns true, and the methods from LoadUiUpdate to ChangeColumnPolicy have
  /// empty bodies, so this view keeps no settings, unit or column-policy state.
  /// </summary>
  public class NetworkEventsView : DockContent, ITraceView
  {
    /// <summary>
    /// Backing field for TimeInfo. TraceOutputCB_SelectedIndexChanged sets it to null so that the
    /// next read fetches the timing info of the newly selected output.
    /// </summary>
    private TraceProcessInfo fTraceProcessingInfo;
    /// <summary>
    /// Every time conversion in this view reads this property: TraceStartTime, StartTimeStamp,
    /// MSFrequency and TimeOfDay. It is filled lazily from Program.TraceOutput2TPI for the selected
    /// output.
    /// </summary>
    public TraceProcessInfo TimeInfo
    {
      get
      {
        if (this.fTraceProcessingInfo == null)
        {
          this.fTraceProcessingInfo = this.TraceProcessingInfoSelected;
        }
        return this.fTraceProcessingInfo;
      }
      set { this.fTraceProcessingInfo = value; }
    }

    public event LoadProgressHandler LoadProgress;
    public event WasCanceledHandler WasCanceled;

    /// <summary>
    /// The last cursor window passed to GetEventsForTrace. Both values start at 0 and are compared
    /// on the next call to detect a repeated request.
    /// </summary>
    private long fLatestMinTime = 0;
    private long fLatestMaxTime = 0;

    private IList fSelectedItems;

    private TraceTree VirtualTree;
    private ToolStripContainer toolStripContainer1;
    private ToolStrip toolStrip1;
    private Column ProcessIdCol;
    private Column TimeCol;
    private Column NameCol;
    private Column ErrorCol;
    private Column LengthCol;
    private Column DurationCol;
    private Column LocalAddressCol;
    private Column RemoteAddressCol;
    private Column DataStringCol;
    private ToolStripComboBox TraceOutputCB;
    private ToolStripTextBox FilterText;
    private ToolStripButton PrintChildrenCheckBox;
    private ContextMenuStrip contextMenu;
    private ToolStripMenuItem selectAllMenuItem;
    private ToolStripMenuItem copyMenuItem;
    private ToolStripSeparator contextMenuSeparator;
    private ToolStripMenuItem markMenuItem;
    private ToolStrip statisticsToolStrip;
    private ToolStripLabel StepsCaptionlbl;
    private ToolStripLabel Stepslbl;
    private ToolStripSeparator stepsSeparator;
    private ToolStripLabel DurationCaptionlbl;
    private ToolStripLabel Durationlbl;
    private ToolStripSeparator durationSeparator;
    private ToolStripLabel LengthCaptionlbl;
    private ToolStripLabel Lengthlbl;
    private Column RequestIdCol;
    private ToolStripSeparator filterSeparator;
    private ToolStripButton HexViewButton;
    private ToolStripSeparator hexViewSeparator;
    private ToolStripMenuItem selectMessageMenuItem;
    private ToolStripMenuItem saveSingleMessageMenuItem;
    private ToolStripMenuItem saveSelectedDataMenuItem;

    /// <summary>
    /// Debounce timer for the filter box. Each keystroke disposes the previous timer and creates a
    /// new one.
    /// </summary>
    private Timer fFilterTimer = null;
    /// <summary>
    /// Every record loaded for the selected output, with no time window applied. ApplyTimeRange
    /// builds new lists from it, and SelectEventNearTime searches all of it.
    /// </summary>
    private List<TraceRecord> fNetworkEvents = null;
    private IContainer components = null;


    /// <summary>
    /// InitializeComponent must run first, because every control wired up below is created there.
    /// </summary>
    public NetworkEventsView() 
      : base() 
    {
      //
      // Windows Form-Designer Unterstützung
      //
      InitializeComponent();
      // TraceOutputCB shows the Label member of each TracePathItem it holds.
      this.TraceOutputCB.ComboBox.DisplayMember = "Label";
      this.TraceOutputCB.SelectedIndexChanged += new EventHandler(TraceOutputCB_SelectedIndexChanged);

      this.DockAreas = DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom | DockAreas.Document;
      this.ShowHint = DockState.Document;
      // With HideOnClose set, closing the dock window hides it, and the instance with its loaded
      // records stays alive.
      this.HideOnClose = true;

      // The tree is created in InitializeComponent but is only placed into the container's content
      // panel here.
      this.toolStripContainer1.ContentPanel.Controls.Add(this.VirtualTree);
      this.VirtualTree.Dock = DockStyle.Fill;
      this.VirtualTree.DeepSearchForFindRow = false;
      this.VirtualTree.GetChildren += new GetChildrenHandler(VirtualTree_GetChildren);
      this.VirtualTree.GetCellData += new GetCellDataHandler(VirtualTree_GetCellData);
      this.VirtualTree.SortColumnChanged += new EventHandler(VirtualTree_SortColumnChanged);

      // The hidden root row stands for the DataSource list itself. Its children, supplied by
      // GetChildren, are the visible records.
      this.VirtualTree.ShowRootRow = false;

      this.FilterText.TextChanged += new EventHandler(FilterText_TextChanged);
      // Time is the initial sort column, so a freshly loaded list is in time order unless the user
      // picks another column.
      this.VirtualTree.SortColumn = this.TimeCol;

      this.VirtualTree.ContextMenuStrip = this.contextMenu;
      this.VirtualTree.SelectionChanged += new EventHandler(VirtualTree_SelectionChanged);
      // GetParent answers RootItem for every row, which together with GetChildren keeps the tree
      // one level deep.
      this.VirtualTree.GetParent += new GetParentHandler(VirtualTree_GetParent);
    }     

    /// <summary>
    /// Only the root row, whose Item is the DataSource list, gets children; records themselves have
    /// none. Each record passing CheckNetworkEvent is kept, and its Duration and Length are summed.
    /// The three statistics labels are rewritten on every call, so they always describe the
    /// filtered set.
    /// </summary>
    void VirtualTree_GetChildren(object sender, GetChildrenEventArgs e)
    {
      if (e.Row.Level == 0)
      {
        List<TraceRecord> networkEvents = e.Row.Item as List<TraceRecord>;
        List<TraceRecord> filteredNetworkEvents = new List<TraceRecord>();

        long totalDuration = 0;
        long totalLength = 0;

        bool found = false;

        string filterText = FilterText.Text;

        foreach (TraceRecord networkEvent in networkEvents)
        {
          found = CheckNetworkEvent(networkEvent, filterText);

          if (found)
          {
            filteredNetworkEvents.Add(networkEvent);
            totalDuration += networkEvent.Duration;
            totalLength += networkEvent.Length;
          }
        }
        // The summed duration is divided by MSFrequency and multiplied by 1000. For example, a sum
        // of 2,500,000 with MSFrequency 10,000,000 gives 250.000, shown with three decimals.
        double duration = (double)totalDuration / TimeInfo.MSFrequency * 1000;

        this.Stepslbl.Text = filteredNetworkEvents.Count.ToString("#,0");
        this.Durationlbl.Text = duration.ToString("#,0.000");
        this.Lengthlbl.Text = totalLength.ToString("#,0");
        
        e.Children = filteredNetworkEvents;
      }
    }

    /// <summary>
    /// When PrintChildrenCheckBox is checked, every record passes and the filter text only drives
    /// highlighting. Otherwise the text is lowered and wrapped in stars, then matched against
    /// operation name, remote address, local address and data string in that order; the first hit
    /// keeps the record.
    /// </summary>
    private bool CheckNetworkEvent(TraceRecord networkEvent, string filterText)
    {
      if (this.PrintChildrenCheckBox.Checked)
      {
        return true;
      }
      else
      {
        bool ret = true;
        if (ret)
        {
          // Filter text that is empty or made only of stars, such as "*" or "**", lets every
          // record through.
          if (DeviceFileUtils.IsEmptyAfterTrimmingStars(filterText))
          {
            return true;
          }
          // Example: typing "443" produces "*443*", which matches any of the four fields
          // containing 443, ignoring case.
          string filterTextWithWildcards = @"*" + filterText.ToLower() + @"*";
          if (TextMatcher.IsMatch(filterTextWithWildcards, networkEvent.OperationName?.ToLower()))
          {
            ret = true;
          }
          else if (TextMatcher.IsMatch(filterTextWithWildcards, networkEvent.RemoteAddress?.ToLower()))
          {
            ret = true;
          }
          else if (TextMatcher.IsMatch(filterTextWithWildcards, networkEvent.LocalAddress?.ToLower()))
          {
            ret = true;
          }
          else if (TextMatcher.IsMatch(filterTextWithWildcards, networkEvent.DataString?.ToLower()))
          {
            ret = true;
          }
          else ret = false;
        }
        return ret;
      }
    }

    /// <summary>
    /// The switch compares e.Column.Name with the Name strings set in InitializeComponent, so a
    /// renamed column silently shows nothing. Rows whose Item is not a TraceRecord stay blank. Any
    /// exception is swallowed, leaving that cell as far as it got.
    /// </summary>
    private void VirtualTree_GetCellData(object sender, GetCellDataEventArgs e)
    {
      try
      {
        // These two style settings run before the record check, so they apply to every row.
        e.CellData.OddStyle.CompatibleTextRendering = false;
        e.CellData.EvenStyle.CompatibleTextRendering = false;

        TraceRecord networkEvent = e.Row.Item as TraceRecord;
        if (networkEvent == null)
        {
          return;
        }
        switch (e.Column.Name)
        {
          case "Time":
            // The tick offset from StartTimeStamp is turned into a wall-clock DateTime by
            // TimeOfDay and shown to the millisecond.
            DateTime dt = TimeInfo.TimeOfDay(networkEvent.Time - TimeInfo.StartTimeStamp);
            e.CellData.Value = dt;

            e.CellData.Format = "yyyy-MM-dd HH:mm:ss.fff ";
            // Only positive codes colour the Time cell. A new Style made from the even style is
            // assigned to both parities, so the red background shows on odd and even rows. The
            // tooltip holds the Win32 message plus the code in hex; for example, 10061 appends "
            // (0x274D)".
            if (networkEvent.ErrorCode > 0)
            {
              e.CellData.EvenStyle = new Infralution.Controls.Style(e.CellData.EvenStyle);
              e.CellData.OddStyle = e.CellData.EvenStyle;
              e.CellData.EvenStyle.BackColor = Color.Red;
              int ErrorCode = networkEvent.ErrorCode;
              string msg = (new Win32Exception(ErrorCode)).Message + string.Format(" (0x{0:X})", ErrorCode);
              e.CellData.ToolTip = string.Format("Error (FormatMessage): {0}", msg);
            }
            break;
          case "ProcessID":
            // The column named ProcessID shows the record's ThreadId. It is inactive by default.
            e.CellData.Value = networkEvent.ThreadId;
            break;
          case "RequestId":
            // Lowercase hex without a prefix; for example, 255 is shown as "ff".
            e.CellData.Value = networkEvent.RequestId.ToString("x");
            break;
          case "Name":
            e.CellData.Value = networkEvent.OperationName;
            break;
          case "Length":
            {
              // Connect and Accept records leave the Length cell empty.
              if (networkEvent.Operation != TraceRecord.EventOp.Connect && networkEvent.Operation != TraceRecord.EventOp.Accept)
              {
                e.CellData.Value = networkEvent.Length;
                e.CellData.Format = "#,0 ";
              }
              break;
            }
          case "Error":
            {
              // Any non-zero code, negative ones included, is shown here as its Win32 message with
              // the hex code, unlike the Time cell, which reacts only to positive codes.
              if (networkEvent.ErrorCode != 0)
              {
                int ErrorCode = networkEvent.ErrorCode;
                string msg = (new Win32Exception(ErrorCode)).Message + string.Format(" (0x{0:X})", ErrorCode);

                e.CellData.Value = msg;
              }
              break;
            }
          case "LocalAddress":
            e.CellData.Value = networkEvent.LocalAddress;
            break;
          case "RemoteAddress":
            e.CellData.Value = networkEvent.RemoteAddress;
            break;
          case "DataString":
            {
              // When the cell error is "DecodingNotAvailable", the raw string is shown. Otherwise
              // the text is cut to about two characters per font point of column width, and
              // characters below space or between '~' and 160 become '.'. Example: width 300 and
              // font size 8.25 give (int)(600 / 8.25) = 72 characters.
              if (e.CellData.Error == "DecodingNotAvailable")
              {
                e.CellData.Value = networkEvent.DataString;
              }
              else
              {
                if (string.IsNullOrEmpty(networkEvent.DataString))
                  return;
                int width = DataStringCol.Width;
                float fontSize = this.VirtualTree.Font.Size;
                int count = Math.Min(networkEvent.DataString.Length, (int)((2 * width) / fontSize));

                string DataString = string.Empty;
                string str1 = networkEvent.DataString.Substring(0, count);
                for (int i = 0; str1.Length > i; i++)
                {
                  char ch = str1[i];
                  char ch2 = ch >= ' ' && (ch <= '~' || ch >= 160) ? ch : '.';
                  DataString += ch2;
                }
                e.CellData.Value = DataString;
              }
              break;
            }
          case "DurationCol":
            // The same scaling as the statistics label: Duration / MSFrequency * 1000, with three
            // decimals.
            double duration = (double)networkEvent.Duration / TimeInfo.MSFrequency * 1000;
            e.CellData.Value = duration;
            e.CellData.Format = "#,0.000 ";
            break;
          case "RelativeTime":
              break;
          case "AbsoluteTime":
              break;
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// Sorts the DataSource list in place and assigns it back so the tree reloads. Data-loading
    /// code also calls it with null arguments so new data follows the current sort column. dir is 1
    /// or -1 and multiplies each comparison, which Math.Sign reduces to -1, 0 or 1. Column names
    /// not listed keep the order but still reassign. Exceptions are swallowed.
    /// </summary>
    private void VirtualTree_SortColumnChanged(object sender, EventArgs e)
    {
			try
			{
				List<TraceRecord> networkEvents = this.VirtualTree.DataSource as List<TraceRecord>;

				// Nothing to sort before any output has been loaded.
				if (networkEvents == null) return;
				int dir = this.VirtualTree.SortColumn.SortDirection == ListSortDirection.Ascending ? 1 : -1;

				switch (this.VirtualTree.SortColumn.Name)
				{
					case "ProcessID":
						networkEvents.Sort(delegate(TraceRecord nev1, TraceRecord nev2) { return Math.Sign(nev1.ThreadId - nev2.ThreadId) * dir; });
						break;
					case "RequestId":
						networkEvents.Sort(delegate (TraceRecord nev1, TraceRecord nev2)
						{
							// Equal request ids fall back to time order, using TimeCol's own sort
							// direction rather than the RequestId direction.
							if (nev1.RequestId == nev2.RequestId)
							{
								int foo = this.TimeCol.SortDirection == ListSortDirection.Ascending ? 1 : -1;
								return Math.Sign(nev1.Time - nev2.Time) * foo;
							}
							else
								return Math.Sign(nev1.RequestId - nev2.RequestId) * dir;
						});
						break;
					case "Time":
						networkEvents.Sort(delegate(TraceRecord nev1, TraceRecord nev2) { return Math.Sign(nev1.Time - nev2.Time) * dir; });
						break;
					case "Name":
						// The string columns use culture-sensitive string.Compare, in which null
						// sorts before any text.
						networkEvents.Sort(delegate(TraceRecord nev1, TraceRecord nev2) { return string.Compare(nev1.OperationName, nev2.OperationName) * dir; });
						break;
					case "RemoteAddress":
						networkEvents.Sort(delegate(TraceRecord nev1, TraceRecord nev2) { return string.Compare(nev1.RemoteAddress, nev2.RemoteAddress) * dir; });
						break;
					case "LocalAddress":
						networkEvents.Sort(delegate(TraceRecord nev1, TraceRecord nev2) { return string.Compare(nev1.LocalAddress, nev2.LocalAddress) * dir; });
						break;
					case "Length":
						{
							networkEvents.Sort(delegate(TraceRecord nev1, TraceRecord nev2) { return Math.Sign(nev1.Length - nev2.Length) * dir; });
							break;
						}
					case "Error":
						{
							networkEvents.Sort(delegate(TraceRecord nev1, TraceRecord nev2) { return Math.Sign(nev1.ErrorCode - nev2.ErrorCode) * dir; });
							break;
						}
					case "DurationCol":
						networkEvents.Sort(delegate(TraceRecord nev1, TraceRecord nev2) { return Math.Sign(nev1.Duration - nev2.Duration) * dir; });
						break;
					case "DataString":
						networkEvents.Sort(delegate(TraceRecord nev1, TraceRecord nev2) { return string.Compare(nev1.DataString, nev2.DataString) * dir; });
						break;

					default:
						break;
				}
				// Reassigning the sorted list is what makes the tree rebuild its rows and run
				// GetChildren again.
				this.VirtualTree.DataSource = networkEvents;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Each selected record becomes a millisecond offset from TraceStartTime. For example, an
        /// offset of 50,000 ticks with MSFrequency 10,000,000 gives 50000 / 10000 = 5.0. The list
        /// goes to MainForm's charts under "NetworkEvents", and the hex view is refreshed without
        /// being activated. Exceptions are swallowed.
        /// </summary>
        void VirtualTree_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                TraceTree tree = this.VirtualTree;
                bool hadFocus = tree.Focused;
                if (tree.Focused)
                {
                    fSelectedItems = tree.SelectedItems;
                }

                TraceRecord selectedItem = tree.SelectedItem as TraceRecord;
                List<double> times = new List<double>();
                foreach (TraceRecord networkEvent in tree.SelectedItems)
                {
                    double selectedTimeStamp = (double)(networkEvent.Time - TimeInfo.TraceStartTime) / ((double)TimeInfo.MSFrequency / (double)1000);
                    times.Add(selectedTimeStamp);
                }
                UpdateHexView(false);
                MainForm.Instance.UpdateCharts(times, "NetworkEvents", true);
                // Focus is returned to the tree only when it had focus before the chart and
                // hex-view updates.
                if (hadFocus)
                {
                    tree.Focus();
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Scans every loaded record, not only those in the current time window, for the smallest
        /// absolute gap to the requested millisecond offset. Because the comparison is strictly
        /// less-than, the first of several equally near records wins. An empty list leaves null,
        /// which clears the selection.
        /// </summary>
        public void SelectEventNearTime(double dSelectedTimeStamp)
        {
            TraceTree tree = this.VirtualTree;

            object selectedItem = null;
            double diff = double.MaxValue;
            foreach (TraceRecord networkEvent in fNetworkEvents)
            {
                double selectedTimeStamp = (double)(networkEvent.Time - TimeInfo.TraceStartTime) / ((double)TimeInfo.MSFrequency / (double)1000);
                double newDiff = Math.Abs(selectedTimeStamp - dSelectedTimeStamp);
                if (newDiff < diff)
                {
                    diff = newDiff;
                    selectedItem = networkEvent;
                }
            }
            // The handler is detached while selecting so this call does not push the selection
            // back to the charts. The finally block re-attaches it even if the assignment throws.
            tree.SelectionChanged -= VirtualTree_SelectionChanged;
            try
            {
                tree.SelectedItem = selectedItem;
            }
            finally
            {
                tree.SelectionChanged += VirtualTree_SelectionChanged;
            }
        }

        /// <summary>
        /// Highlighting is updated at once on each keystroke, but refiltering waits for the timer.
        /// Disposing the previous timer means only the last keystroke within 100 ms triggers a
        /// refresh.
        /// </summary>
        void FilterText_TextChanged(object sender, EventArgs e)
        {
            this.VirtualTree.SelectedItem = null;

            this.VirtualTree.HighlightColumns = new List<string>();
            this.VirtualTree.HighlightColumns.Clear();
            this.VirtualTree.HighlightColumns.Add(this.NameCol.Name);
            this.VirtualTree.HighlightColumns.Add(this.LocalAddressCol.Name);
            this.VirtualTree.HighlightColumns.Add(this.RemoteAddressCol.Name);
            this.VirtualTree.HighlightColumns.Add(this.DataStringCol.Name);
            this.VirtualTree.HighlightText = FilterText.Text;

            if (fFilterTimer != null)
            {
                fFilterTimer.Stop();
                fFilterTimer.Dispose();
            }

            fFilterTimer = new Timer();
            fFilterTimer.Interval = (this.PrintChildrenCheckBox.Checked) ? 100 : 100;
            fFilterTimer.Tick += new EventHandler(FilterTimer_Tick);
            fFilterTimer.Start();
        }

        /// <summary>
        /// Stopping first makes the timer fire once. The null sender tells RefreshListView this
        /// refresh comes from the filter box.
        /// </summary>
        void FilterTimer_Tick(object sender, EventArgs e)
        {
            fFilterTimer.Stop();
            RefreshListView(null, null);
        }

        /// <summary>
        /// In search-all mode with a filter-driven refresh, only cell data is redrawn, because the
        /// rows do not change. Otherwise UpdateRows rebuilds the rows, which is where GetChildren
        /// applies the filter and recomputes statistics. BeginWait and EndWait are always paired
        /// through finally.
        /// </summary>
        void RefreshListView(object sender, EventArgs e)
        {
            try
            {
                TextMatcher.BeginWait(this);
                if (this.PrintChildrenCheckBox.Checked && sender == null) // generate listview row items
                {
                    this.VirtualTree.UpdateRowData();
                }
                else
                {
                    this.VirtualTree.UpdateRows();
                }
            }
            finally
            {
                TextMatcher.EndWait(this);
            }
        }

        /// <summary>
        /// Fills in the addresses of records whose remote address is "????", using another record
        /// with the same non-zero RequestId. The first pass keeps, per id, the last record in list
        /// order that has a real address. The second pass copies both addresses from that record
        /// into the "????" ones. Records are changed in place. For example, with id 7 on a "????"
        /// record and a later record with a real address, the earlier one receives the later one's
        /// addresses.
        /// </summary>
        private List<TraceRecord> ExtractNetworkEvents(string path)
        {
            List<TraceRecord> result = ReadNetworkEvents(path);

            Dictionary<long, TraceRecord> connIdNetworkEventSeenBootReq = new Dictionary<long, TraceRecord>();
            foreach (TraceRecord networkEvent in result)
            {
              if (networkEvent.RequestId != 0 && networkEvent.RemoteAddress != "????")
              {
                connIdNetworkEventSeenBootReq[networkEvent.RequestId] = networkEvent;
              }
            }
            foreach (TraceRecord networkEvent in result)
            {
              if (networkEvent.RequestId == 0)
                continue;
              TraceRecord previousNetworkEvent;
              if (connIdNetworkEventSeenBootReq.TryGetValue(networkEvent.RequestId, out previousNetworkEvent))
              {
                if (networkEvent.RemoteAddress == "????")
                {
                  networkEvent.RemoteAddress = previousNetworkEvent.RemoteAddress;
                  networkEvent.LocalAddress = previousNetworkEvent.LocalAddress;
                }
              }
            }
            return result;
        }

        /// <summary>
        /// A missing main file gives an empty list. Records are read until ReadFrom returns null.
        /// Each record's RelativeTime is its Time minus TraceStartTime, so TimeInfo must already
        /// belong to the selected output. FileShare.ReadWrite allows the file to be open elsewhere
        /// for writing.
        /// </summary>
        private List<TraceRecord> ReadNetworkEvents(string path)
        {
          List<TraceRecord> result = new List<TraceRecord>();
          if (!System.IO.File.Exists(path))
            return result;
          using (System.IO.FileStream fileStream = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
          using (System.IO.BinaryReader reader = new System.IO.BinaryReader(fileStream))
          {
            while (TraceRecord.ReadFrom(reader) is var nev && nev != null)
            {
              result.Add(nev);
              long relativeTime = nev.Time - TimeInfo.TraceStartTime;
              nev.RelativeTime = relativeTime;
            }
          }

          // The sidecar name is appended to the full ".network" path. Without that file, the main
          // records return in file order without sorting.
          string sslPath = path + ".sslnetworkevents";
          if (!System.IO.File.Exists(sslPath))
            return result;
          using (System.IO.FileStream fileStream = new System.IO.FileStream(path + ".sslnetworkevents", System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
          using (System.IO.BinaryReader reader = new System.IO.BinaryReader(fileStream))
          {
            while (SslBufferEvent.ReadFrom(reader) is var nev && nev != null)
            {
              // Only decrypted SSL buffer events are merged; every other buffer type is skipped.
              if (nev.SSLBufferType != (ushort)SslBufferEvent.SSLBufferEventType.Decrypted)
                continue;
              result.Add(nev);
              long relativeTime = nev.Time - TimeInfo.TraceStartTime;
              nev.RelativeTime = relativeTime;
            }
          }
          // The merged list is sorted by Time. List.Sort is not stable, so records with equal
          // times may change their relative order.
          result.Sort(delegate (TraceRecord nev1, TraceRecord nev2)
          {
            return Math.Sign(nev1.Time - nev2.Time);
          });
          return result;
        }

        /// <summary>
        /// The tree is cleared and refreshed only if it had data. With all set to true, the combo
        /// box is emptied too, so SelectedTraceOutput becomes null.
        /// </summary>
        public void CleanUp(bool all)
        {
            if (this.VirtualTree.DataSource != null)
            {
                this.VirtualTree.DataSource = null;
                this.VirtualTree.UpdateRows();
            }
            if (all)
            {
                TraceOutputCB.Items.Clear();
            }
        }

        /// <summary>
        /// Both parameters are ignored. Refilling the combo box selects its first entry, and that
        /// selection loads the data.
        /// </summary>
        public void SetOutputData(TraceData data, bool doEverything)
        {
            FillTraceOutputCB();
        }

        void TraceOutputCB_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The cached timing info must be dropped before reading, because ReadNetworkEvents and
            // ApplyTimeRange take TraceStartTime from TimeInfo.
            fTraceProcessingInfo = null;
            string path = SelectedFullPath;
            List<TraceRecord> networkEvents = ExtractNetworkEvents(path+".network");
            fNetworkEvents = networkEvents;

            this.VirtualTree.SuspendLayout();
            // A window from long.MinValue to long.MaxValue keeps every record while still sending
            // the list to MainForm.SetThreadList.
            this.VirtualTree.DataSource = this.ApplyTimeRange(fNetworkEvents, long.MinValue, long.MaxValue);
            VirtualTree_SortColumnChanged(null, null);
            this.VirtualTree.FocusRow = this.VirtualTree.SelectedRow;
            this.VirtualTree.ResumeLayout();
        }

        /// <summary>
        /// Returns a new list holding records whose Time minus TraceStartTime lies in the inclusive
        /// range [minTime, maxTime]; the input list is not changed. Example: with TraceStartTime
        /// 1000 and range 0 to 500, Time 1400 (offset 400) is kept and Time 1600 is dropped. Every
        /// non-null input also updates MainForm's thread list.
        /// </summary>
        List<TraceRecord> ApplyTimeRange(List<TraceRecord> networkEvents, long minTime, long maxTime)
        {
            List<TraceRecord> result = new List<TraceRecord>();

            if (networkEvents == null) return result;
            foreach (TraceRecord networkEvent in networkEvents)
            {
                long relativeTime = networkEvent.Time - TimeInfo.TraceStartTime;
                if (relativeTime < minTime || relativeTime > maxTime)
                    continue; 
                result.Add(networkEvent);
            }
            MainForm.Instance.SetThreadList(result);

            return result;
        }

        /// <summary>
        /// Returns null when no output is selected. A repeated window for the already selected path
        /// is answered by filtering again, without touching the tree. Otherwise the window is
        /// stored, and the output is switched if the path differs; an unknown path returns an empty
        /// list.
        /// </summary>
        internal List<TraceRecord> GetEventsForTrace(string fullPath, long cursorMinTime, long cursorMaxTime)
        {
            if (SelectedFullPath == null)
            {
                return null;
            }
            else if (fLatestMinTime == cursorMinTime && fLatestMaxTime == cursorMaxTime && SelectedFullPath == fullPath)
            {
                return ApplyTimeRange(fNetworkEvents, cursorMinTime, cursorMaxTime);
            }
            fLatestMinTime = cursorMinTime;
            fLatestMaxTime = cursorMaxTime;

            List<TraceRecord> result = new List<TraceRecord>();
            if (SelectedFullPath != fullPath)
            {
                bool foundit = false;
                int index;
                for (index = 0; index < this.TraceOutputCB.Items.Count; index++)
                {
                    TracePathItem traceOutputEntry = this.TraceOutputCB.Items[index] as TracePathItem;
                    if (traceOutputEntry.FullPath == fullPath)
                    {
                        foundit = true;
                        break;
                    }
                }
                if (!foundit)
                {
                    return result;
                }
                // Setting SelectedIndex raises SelectedIndexChanged at once, which reloads
                // fNetworkEvents for the new path before the window is applied below.
                this.TraceOutputCB.SelectedIndex = index;
            }
            result = ApplyTimeRange(fNetworkEvents, cursorMinTime, cursorMaxTime);

            // The tree's DataSource is replaced between SuspendDataUpdate and ResumeDataUpdate and
            // sorted by the current column. RestoreSelection then runs, and the focus row is set
            // to the selected row.
            this.VirtualTree.KeepSelection = false;
            this.VirtualTree.BUGFIX_SelectionLost();
            this.VirtualTree.SuspendDataUpdate();
            this.VirtualTree.DataSource = result;
            VirtualTree_SortColumnChanged(null, null);
            this.VirtualTree.ResumeDataUpdate();
            this.VirtualTree.RestoreSelection();
            this.VirtualTree.FocusRow = this.VirtualTree.SelectedRow;
            return result;
        }

        public void LoadUiUpdate(object sender, EventArgs e)
        {
        }

        public void ProcessUnitChange(double multiplicator, string unitName)
        {
        }

        public bool LoadUiSettings(string AppDir)
        {
            return true;
        }

        public void SaveUiSettings(string AppDir)
        {
        }

        public void ChangeColumnPolicy(ColumnAutoSizePolicy policy)
        {
        }

        /// <summary>
        /// Adds one TracePathItem per key of Program.TraceOutput2TracePath, in that dictionary's
        /// enumeration order. With no keys, nothing is selected and nothing loads.
        /// </summary>
        private void FillTraceOutputCB()
        {
            TraceOutputCB.Items.Clear();
            foreach (TraceOutput traceOutput in Program.TraceOutput2TracePath.Keys)
            {
                string fullPath = Program.TraceOutput2TracePath[traceOutput];

                TracePathItem traceOutputEntry = new TracePathItem(traceOutput, fullPath);
                int index = TraceOutputCB.Items.Add(traceOutputEntry);
            }
            if (TraceOutputCB.Items.Count > 0)
            {
                TraceOutputCB.SelectedIndex = 0;//another index could have been selected in the last session
            }
        }

        /// <summary>
        /// Null when the combo box is empty, nothing is selected, or the selected item is not a
        /// TracePathItem.
        /// </summary>
        private TraceOutput SelectedTraceOutput
        {
            get
            {
                if (TraceOutputCB.Items.Count > 0)
                {
                    TracePathItem traceOutputEntry = TraceOutputCB.SelectedItem as TracePathItem;
                    if (traceOutputEntry == null)
                    {
                        return null;
                    }
                    return traceOutputEntry.TraceOutput;
                }
                else return null;
            }
        }

        /// <summary>
        /// The path is looked up again in Program.TraceOutput2TracePath for the selected output
        /// rather than read from the combo item.
        /// </summary>
        private string SelectedFullPath
        {
            get
            {
                if (SelectedTraceOutput == null) return null;
                string fullPath = Program.TraceOutput2TracePath[SelectedTraceOutput];
                return fullPath;
            }
        }

        /// <summary>
        /// Indexes Program.TraceOutput2TPI with the selected output; TimeInfo caches the result.
        /// </summary>
        private TraceProcessInfo TraceProcessingInfoSelected
        {
            get { return Program.TraceOutput2TPI[SelectedTraceOutput]; }
        }

        /// <summary>
        /// The multiplicator is passed on as the default font size. That also changes how many
        /// characters the DataString column shows, because its cut length divides by the font size.
        /// </summary>
        internal void SetZoom(double multiplicator)
        {
            VirtualTree.SetDefaultFontSize((float)multiplicator);
        }

        /// <summary>
        /// Wired to the select-all menu item (Ctrl+A). It only selects every row and copies
        /// nothing.
        /// </summary>
        void CopyAll_Click(object sender, EventArgs e)
        {
            this.VirtualTree.SelectAllRows();
        }

        /// <summary>
        /// One selected row uses the single-row clipboard helper, and any other count uses the
        /// multi-row one. Both receive VirtualTree_GetCellData, so the copied values come from the
        /// same formatting code as the display.
        /// </summary>
        void CopyVisibleContent_Click(object sender, EventArgs e)
        {
            TraceTree tree = this.VirtualTree;
            if (tree.SelectedItems.Count == 1)
            {
                Pelreza.SpeedTrace.TraceAnalyzer.TraceView.CopySingleRowToClipboard<TraceRecord>(tree.SelectedRow, new List<Column>(), new GetCellDataHandler(VirtualTree_GetCellData));
            }
            else
            {
                Pelreza.SpeedTrace.TraceAnalyzer.TraceView.CopyRowsToClipboard<TraceRecord>(tree, new List<Column>(), null, null, new GetCellDataHandler(VirtualTree_GetCellData));
            }
        }

        /// <summary>
        /// Wired to markMenuItem. The dialog opens 40 px left of the cursor and 60 px plus half its
        /// height above it. On OK, each selected record becomes a ChartPoint with its offset and
        /// duration in milliseconds, all sharing the colour and ids chosen in the dialog.
        /// </summary>
        void NetworkEventGoToDefinition_Click(object sender, EventArgs e)
        {
            ColorPickerDialog inputForm = new ColorPickerDialog();
            inputForm.fcolor = Color.Black;
            inputForm.Location = new Point(System.Windows.Forms.Cursor.Position.X-40, System.Windows.Forms.Cursor.Position.Y - (60 + inputForm.Height/2));
            if (inputForm.ShowDialog() == DialogResult.OK)
            {
                TraceTree tree = this.VirtualTree;

                List<ChartPoint> definitions = new List<ChartPoint>();
                foreach (TraceRecord networkEvent in tree.SelectedItems)
                {
                    double start = (double)((double)networkEvent.Time - TimeInfo.TraceStartTime) / ((double)TimeInfo.MSFrequency / 1000);
                    double duration = (double)networkEvent.Duration / ((double)TimeInfo.MSFrequency / 1000);
                    // Durations under one millisecond are raised to 1. For example, 3,000 ticks at
                    // MSFrequency 10,000,000 is 0.3 ms, which is widened to 1 ms.
                    duration = Math.Max(1, duration);
                    ChartPoint definition = new ChartPoint()
                    {
                        Offset = start,
                        Duration = duration,
                        Color = inputForm.fcolor,
                        Definitionen_ID = inputForm.definitionen_ID,
                        Template_Id = inputForm.template_id
                    };
                    definitions.Add(definition);
                }
                MainForm.Instance.UpdateSelection(definitions, null);
            }
        }

      /// <summary>
      /// Does nothing if the output is already selected or no combo entry holds it. Otherwise the
      /// first match is selected, which loads its records.
      /// </summary>
      internal void SelectTraceOutput(TraceOutput newTraceOutput)
      {
        if (SelectedTraceOutput == newTraceOutput)
          return;
        for (int i = 0; i < this.TraceOutputCB.Items.Count; i++)
        {
          TracePathItem traceOutputEntry = this.TraceOutputCB.Items[i] as TracePathItem;
          if (traceOutputEntry != null && traceOutputEntry.TraceOutput == newTraceOutput)
          {
            this.TraceOutputCB.SelectedIndex = i;
            return;
          }
        }
      }

      /// <summary>
      /// The toolbar button opens the hex view with activation, while selection changes only
      /// refresh it without activation.
      /// </summary>
      void HexViewButton_Click(object sender, EventArgs e)
      {
        UpdateHexView(true);
      }

      private void UpdateHexView(bool activate)
      {
        ShowHexView(this.VirtualTree.SelectedItem as TraceRecord, activate);
      }

      /// <summary>
      /// Returns without doing anything when nothing is selected or the record has no Data.
      /// </summary>
      private void ShowHexView(TraceRecord networkEvent, bool activate)
      {
        if (networkEvent?.Data == null)
          return;
        MainForm.Instance.ShowHexView(StringTable.ReadString(29125), networkEvent.Data, activate);
      }

      /// <summary>
      /// Wired to selectMessageMenuItem. With exactly one record selected, it extends the selection
      /// to that record plus the records FindRelatedNetworkEvents returns after it.
      /// </summary>
      void CopyMessage_Click(object sender, EventArgs e)
      {
        IList selectedItems = this.VirtualTree.SelectedItems;
        TraceRecord networkEvent = this.VirtualTree.SelectedItem as TraceRecord;
        if (selectedItems.Count == 1 && networkEvent != null)
        {
          IList<TraceRecord> networkEvents = FindRelatedNetworkEvents(networkEvent);
          List<TraceRecord> selectedNetworkEvents = new List<TraceRecord>(new[] { networkEvent });
          selectedNetworkEvents.AddRange(networkEvents);
          this.VirtualTree.SelectedItems = selectedNetworkEvents;
        }
      }

      /// <summary>
      /// Writes the raw Data of all selected records back to back, ordered by RelativeTime and
      /// skipping records without Data. File.Create replaces any existing file of that name.
      /// </summary>
      void SaveSelectedData_Click(object sender, EventArgs e)
      {
        SaveFileDialog saveFileDialog = new SaveFileDialog();

        saveFileDialog.CheckPathExists = false;
        saveFileDialog.Filter = StringTable.ReadString(29150);
        saveFileDialog.Title = StringTable.ReadString(29320);
        if (saveFileDialog.ShowDialog() != DialogResult.OK)
          return;

        List<TraceRecord> selectedNetworkEvents = new List<TraceRecord>();
        foreach (object item in this.VirtualTree.SelectedItems)
        {
          TraceRecord networkEvent = item as TraceRecord;
          if (networkEvent != null)
            selectedNetworkEvents.Add(networkEvent);
        }
        selectedNetworkEvents.Sort(delegate (TraceRecord nev1, TraceRecord nev2) { return Math.Sign(nev1.RelativeTime - nev2.RelativeTime); });

        using (FileStream stream = System.IO.File.Create(saveFileDialog.FileName))
        {
          foreach (TraceRecord networkEvent in selectedNetworkEvents)
          {
            if (networkEvent.Data == null)
              continue;
            stream.Write(networkEvent.Data, 0, networkEvent.Data.Length);
          }
        }
        DialogResult result = MessageBox.Show(this, "Data saved to " + saveFileDialog.FileName + StringTable.ReadString(29356), StringTable.ReadString(29371), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      }

      /// <summary>
      /// Acts only when exactly one row is selected. The file name is asked for before decoding.
      /// </summary>
      void SaveSingleMessageAs_Click(object sender, EventArgs e)
      {
        IList selectedItems = this.VirtualTree.SelectedItems;
        if (selectedItems.Count == 1)
        {
          SaveFileDialog saveFileDialog = new SaveFileDialog();

          saveFileDialog.CheckPathExists = false;
          saveFileDialog.Filter = @"(All files (*.*)|*.*";
          saveFileDialog.Title = @"Save Network Event Data as";
          if (saveFileDialog.ShowDialog() != DialogResult.OK)
            return;

          TraceRecord networkEvent = this.VirtualTree.SelectedItem as TraceRecord;
          System.IO.MemoryStream memoryStream;
          // When decoding fails, no file is written and no confirmation is shown.
          bool done = SaveMessageIntoMemoryStream(networkEvent, out memoryStream);
          if (done)
          {
            byte[] output = memoryStream.ToArray();
            using (FileStream stream = System.IO.File.Create(saveFileDialog.FileName)) {
              stream.Write(output, 0, output.Length);
            }
            DialogResult result = MessageBox.Show(this, "Data saved to " + saveFileDialog.FileName + StringTable.ReadString(29356), @"SpeedTrace.NET Trace Analyzer", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
          }
        }
      }

    /// <summary>
    /// Sorts the tree's DataSource in place by RelativeTime, so the tree's list order changes. For
    /// an SSL start record, only SSL buffer events are searched. Scanning forward, other threads
    /// and records not strictly later are skipped. The scan ends at the first later same-thread
    /// record with a different Operation.
    /// </summary>
    private IList<TraceRecord> FindRelatedNetworkEvents(TraceRecord networkEvent0)
    {
      List<TraceRecord> result = new List<TraceRecord>();
      List<TraceRecord> networkEvents = this.VirtualTree.DataSource as List<TraceRecord>;
      networkEvents.Sort(delegate (TraceRecord nev1, TraceRecord nev2) { return Math.Sign(nev1.RelativeTime - nev2.RelativeTime); });
      List<TraceRecord> rearranged = new List<TraceRecord>();
      if (networkEvent0 is SslBufferEvent)
      {
        foreach (TraceRecord nev in networkEvents)
        {
          if (nev is SslBufferEvent)
            rearranged.Add(nev);
        }
        networkEvents = rearranged;
        networkEvents.Sort(delegate (TraceRecord nev1, TraceRecord nev2) { return Math.Sign(nev1.RelativeTime - nev2.RelativeTime); });
      }
      TraceRecord previous = null;
      foreach (TraceRecord networkEvent in networkEvents)
      {
        if (networkEvent.ThreadId != networkEvent0.ThreadId)
          continue;
        if (networkEvent.Time <= networkEvent0.Time)
          continue;
        if (networkEvent.Operation != networkEvent0.Operation)
          break;
        // The gap is measured between consecutive accepted records, not from the start record. For
        // example, same-thread, same-operation records at 1 s, 2.5 s and 5 s after the start give
        // 1 s and 2.5 s, and the 2.5 s gap to 5 s stops the scan.
        if (previous != null)
        {
          System.DateTime tDateTime0 = TimeInfo.TimeOfDay(previous.Time - TimeInfo.StartTimeStamp);
          System.DateTime tDateTime = TimeInfo.TimeOfDay(networkEvent.Time - TimeInfo.StartTimeStamp);
          if ((tDateTime - tDateTime0).TotalSeconds > 2)
            break;
        }
        result.Add(networkEvent);
        previous = networkEvent;
      }
      return result;
    }

    /// <summary>
    /// Returns false with output null unless the start record has a data suffix. Related records
    /// are collected as in FindRelatedNetworkEvents, but without the two-second gap rule, skipping
    /// empty DataString; the start record itself is never included. Their payloads are concatenated
    /// and gunzipped into output, which is rewound to 0.
    /// </summary>
    private bool SaveMessageIntoMemoryStream(TraceRecord networkEvent0, out MemoryStream output)
    {
      output = null;
      if (!networkEvent0.HasDataSuffix())
        return false;
      System.IO.Stream memoryStream = new System.IO.MemoryStream();
      try
      {
        IList<TraceRecord> relatedNetworkEvents;
        List<TraceRecord> networkEvents = this.VirtualTree.DataSource as List<TraceRecord>;
        networkEvents.Sort(delegate (TraceRecord nev1, TraceRecord nev2) { return Math.Sign(nev1.RelativeTime - nev2.RelativeTime); });
        var networkEventsRearranged = new List<TraceRecord>();
        if (networkEvent0 is SslBufferEvent)
        {
          foreach (TraceRecord nev in networkEvents)
          {
            if (nev is SslBufferEvent)
              networkEventsRearranged.Add(nev);
          }
          networkEvents = networkEventsRearranged;
        }
        var tmpRelatedNetworkEvents = new List<TraceRecord>();
        foreach (TraceRecord nev in networkEvents)
        {
          if (nev.ThreadId != networkEvent0.ThreadId)
            continue;
          if (nev.Time <= networkEvent0.Time)
            continue;
          if (nev.Operation != networkEvent0.Operation)
            break;
          if (nev.DataString == "")
            continue;
          tmpRelatedNetworkEvents.Add(nev); 
        }
        relatedNetworkEvents = tmpRelatedNetworkEvents;
        foreach (TraceRecord nev in relatedNetworkEvents)
        {
          var dat = nev.Data;
          // The first '\r' must sit at index 8 or earlier and be followed by '\n'; only the bytes
          // after that pair are kept. Example: Data "1f4\r\n..." has '\r' at 3, so bytes from
          // index 5 on are appended. Records without such a line add nothing.
          int idx = System.Array.FindIndex(dat, 0, b => b == '\r');
          if (idx >= 0 && idx <= 8)
          {
            if ((idx + 1 < dat.Length) && dat[idx + 1] == '\n')
            {
              memoryStream.Write(dat, idx + 2, dat.Length - idx - 2);
            }
          }
        }
        var test2 = memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
        output = new System.IO.MemoryStream();
        // The loop below reads from gzipStream, so output receives the decompressed bytes. Any
        // exception in this block makes the method return false.
        using (System.IO.Compression.GZipStream gzipStream = new System.IO.Compression.GZipStream(memoryStream, System.IO.Compression.CompressionMode.Decompress))
        {
          // Decompression is copied in 1 MiB (1,048,576-byte) chunks until Read returns 0.
          const int size = 1048576;
          byte[] buffer = new byte[size];
          int cnt;
          while ((cnt = gzipStream.Read(buffer, 0, buffer.Length)) > 0)
            output.Write(buffer, 0, cnt);
        }
        output.Seek(0, System.IO.SeekOrigin.Begin);
        return true;
      }
      catch
      {
        return false;
      }
      finally
      {
        memoryStream.Close();
      }
    }

    /// <summary>
    /// Disposes the designer container, which owns the context menu, before the base dock content.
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
    /// Builds the columns in display order, and their Name strings are the keys used by GetCellData
    /// and VirtualTree_SortColumnChanged. ProcessIdCol starts hidden, and DurationCol and LengthCol
    /// start with a descending sort direction. Menu items map to handlers whose names differ:
    /// selectAllMenuItem to CopyAll_Click, selectMessageMenuItem to CopyMessage_Click, markMenuItem
    /// to NetworkEventGoToDefinition_Click. The statistics strip sits above the filter toolbar.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NetworkEventsView));
      this.VirtualTree = new TraceTree();
      this.TimeCol = new Column();
      this.ProcessIdCol = new Column();
      this.NameCol = new Column();
      this.DurationCol = new Column();
      this.LengthCol = new Column();
      this.DataStringCol = new Column();
      this.LocalAddressCol = new Column();
      this.RemoteAddressCol = new Column();
      this.RequestIdCol = new Column();
      this.ErrorCol = new Column();
      this.toolStripContainer1 = new ToolStripContainer();
      this.toolStrip1 = new ToolStrip();
      this.FilterText = new ToolStripTextBox();
      this.PrintChildrenCheckBox = new ToolStripButton();
      this.filterSeparator = new ToolStripSeparator();
      this.HexViewButton = new ToolStripButton();
      this.hexViewSeparator = new ToolStripSeparator();
      this.TraceOutputCB = new ToolStripComboBox();
      this.statisticsToolStrip = new ToolStrip();
      this.StepsCaptionlbl = new ToolStripLabel();
      this.Stepslbl = new ToolStripLabel();
      this.stepsSeparator = new ToolStripSeparator();
      this.DurationCaptionlbl = new ToolStripLabel();
      this.Durationlbl = new ToolStripLabel();
      this.durationSeparator = new ToolStripSeparator();
      this.LengthCaptionlbl = new ToolStripLabel();
      this.Lengthlbl = new ToolStripLabel();
      this.contextMenu = new ContextMenuStrip(this.components);
      this.selectAllMenuItem = new ToolStripMenuItem();
      this.copyMenuItem = new ToolStripMenuItem();
      this.contextMenuSeparator = new ToolStripSeparator();
      this.markMenuItem = new ToolStripMenuItem();
      this.selectMessageMenuItem = new ToolStripMenuItem();
      this.saveSingleMessageMenuItem = new ToolStripMenuItem();
      this.saveSelectedDataMenuItem = new ToolStripMenuItem();
      ((System.ComponentModel.ISupportInitialize)(this.VirtualTree)).BeginInit();
      this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
      this.toolStripContainer1.SuspendLayout();
      this.toolStrip1.SuspendLayout();
      this.statisticsToolStrip.SuspendLayout();
      this.contextMenu.SuspendLayout();
      this.SuspendLayout();
      // 
      // VirtualTree
      // 
      this.VirtualTree.AllowAutoScrollMainColumn = false;
      this.VirtualTree.CellDataHandler = null;
      this.VirtualTree.ColumnCustomizeFormTitle = StringTable.ReadString(15732);
      this.VirtualTree.Columns.Add(this.TimeCol);
      this.VirtualTree.Columns.Add(this.ProcessIdCol);
      this.VirtualTree.Columns.Add(this.NameCol);
      this.VirtualTree.Columns.Add(this.DurationCol);
      this.VirtualTree.Columns.Add(this.LengthCol);
      this.VirtualTree.Columns.Add(this.DataStringCol);
      this.VirtualTree.Columns.Add(this.LocalAddressCol);
      this.VirtualTree.Columns.Add(this.RemoteAddressCol);
      this.VirtualTree.Columns.Add(this.RequestIdCol);
      this.VirtualTree.Columns.Add(this.ErrorCol);
      this.VirtualTree.ContextMenuResetToDefaultsEnabled = true;
      this.VirtualTree.HighlightStyle = null;
      this.VirtualTree.EnableIndentIndication = true;
      this.VirtualTree.ExpandOnDoubleClick = false;
      this.VirtualTree.HighlightText = null;
      this.VirtualTree.IsHighlightingActive = true;
      this.VirtualTree.KeepSelection = true;
      this.VirtualTree.Location = new System.Drawing.Point(0, 0);
      this.VirtualTree.IndentOffset = 0;
      this.VirtualTree.Name = StringTable.ReadString(29514);
      this.VirtualTree.RowEvenStyleBackup = null;
      this.VirtualTree.RowOddStyleBackup = null;
      this.VirtualTree.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
      this.VirtualTree.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
      this.VirtualTree.RowStyle.BackColor = System.Drawing.Color.White;
      this.VirtualTree.AutoFitColumns = false;
      this.VirtualTree.StyleTemplate = (StyleTemplate)3;
      this.VirtualTree.TabIndex = 0;
      this.VirtualTree.ShowCellToolTips = false;
      this.VirtualTree.UseHierachicSelection = false;
      // 
      // TimeCol
      // 
      this.TimeCol.Caption = StringTable.ReadString(24865);
      this.TimeCol.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
      this.TimeCol.Name = "Time";
      // 
      // ProcessIdCol
      // 
      this.ProcessIdCol.Active = false;
      this.ProcessIdCol.Caption = StringTable.ReadString(1320);
      this.ProcessIdCol.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
      this.ProcessIdCol.Name = "ProcessID";
      this.ProcessIdCol.Width = 80;
      // 
      // NameCol
      // 
      this.NameCol.Caption = StringTable.ReadString(21639);
      this.NameCol.Name = "Name";
      this.NameCol.Width = 60;
      // 
      // DurationCol
      // 
      this.DurationCol.Caption = StringTable.ReadString(21658);
      this.DurationCol.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
      this.DurationCol.Name = "DurationCol";
      this.DurationCol.SortDirection = System.ComponentModel.ListSortDirection.Descending;
      // 
      // LengthCol
      // 
      this.LengthCol.Caption = StringTable.ReadString(27792);
      this.LengthCol.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
      this.LengthCol.Name = "Length";
      this.LengthCol.SortDirection = System.ComponentModel.ListSortDirection.Descending;
      this.LengthCol.Width = 75;
      // 
      // DataStringCol
      // 
      this.DataStringCol.Caption = StringTable.ReadString(27783);
      this.DataStringCol.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Near;
      this.DataStringCol.Name = "DataString";
      this.DataStringCol.Width = 300;
      // 
      // LocalAddressCol
      // 
      this.LocalAddressCol.Caption = StringTable.ReadString(29565);
      this.LocalAddressCol.Name = "LocalAddress";
      this.LocalAddressCol.Width = 150;
      // 
      // RemoteAddressCol
      // 
      this.RemoteAddressCol.Caption = StringTable.ReadString(29592);
      this.RemoteAddressCol.Name = "RemoteAddress";
      this.RemoteAddressCol.Width = 150;
      // 
      // RequestIdCol
      // 
      this.RequestIdCol.Caption = StringTable.ReadString(29621);
      this.RequestIdCol.Name = "RequestId";
      // 
      // ErrorCol
      // 
      this.ErrorCol.Caption = StringTable.ReadString(29642);
      this.ErrorCol.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
      this.ErrorCol.Name = "Error";
      this.ErrorCol.Width = 75;
      // 
      // toolStripContainer1
      // 
      this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(1117, 315);
      this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
      this.toolStripContainer1.Name = StringTable.ReadString(3388);
      this.toolStripContainer1.Size = new System.Drawing.Size(1117, 365);
      this.toolStripContainer1.TabIndex = 0;
      this.toolStripContainer1.Text = StringTable.ReadString(3388);
      this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.statisticsToolStrip);
      this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
      // 
      // toolStrip1
      // 
      this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
      this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.FilterText,
        this.PrintChildrenCheckBox,
        this.filterSeparator,
        this.HexViewButton,
        this.hexViewSeparator,
        this.TraceOutputCB});
      this.toolStrip1.Location = new System.Drawing.Point(3, 0);
      this.toolStrip1.Name = StringTable.ReadString(3427);
      this.toolStrip1.Size = new System.Drawing.Size(574, 25);
      this.toolStrip1.TabIndex = 0;
      // 
      // FilterText
      // 
      this.FilterText.Name = StringTable.ReadString(29661);
      this.FilterText.Size = new System.Drawing.Size(200, 25);
      // 
      // PrintChildrenCheckBox
      // 
      this.PrintChildrenCheckBox.CheckOnClick = true;
      this.PrintChildrenCheckBox.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.PrintChildrenCheckBox.Image = Icons.Search;
      this.PrintChildrenCheckBox.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.PrintChildrenCheckBox.Name = StringTable.ReadString(29730);
      this.PrintChildrenCheckBox.Size = new System.Drawing.Size(23, 22);
      // 
      // filterSeparator
      // 
      this.filterSeparator.Name = StringTable.ReadString(5327);
      this.filterSeparator.Size = new System.Drawing.Size(6, 25);
      // 
      // HexViewButton
      // 
      this.HexViewButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.HexViewButton.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.ReadString(26080))));
      this.HexViewButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.HexViewButton.Name = StringTable.ReadString(26149);
      this.HexViewButton.Size = new System.Drawing.Size(23, 22);
      this.HexViewButton.Text = StringTable.ReadString(26206);
      this.HexViewButton.Click += new System.EventHandler(this.HexViewButton_Click);
      // 
      // hexViewSeparator
      // 
      this.hexViewSeparator.Name = StringTable.ReadString(4004);
      this.hexViewSeparator.Size = new System.Drawing.Size(6, 25);
      // 
      // TraceOutputCB
      // 
      this.TraceOutputCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.TraceOutputCB.Name = StringTable.ReadString(20691);
      this.TraceOutputCB.Size = new System.Drawing.Size(300, 25);
      // 
      // statisticsToolStrip
      // 
      this.statisticsToolStrip.Dock = System.Windows.Forms.DockStyle.None;
      this.statisticsToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.StepsCaptionlbl,
        this.Stepslbl,
        this.stepsSeparator,
        this.DurationCaptionlbl,
        this.Durationlbl,
        this.durationSeparator,
        this.LengthCaptionlbl,
        this.Lengthlbl});
      this.statisticsToolStrip.Location = new System.Drawing.Point(3, 25);
      this.statisticsToolStrip.Name = StringTable.ReadString(20756);
      this.statisticsToolStrip.Size = new System.Drawing.Size(471, 25);
      this.statisticsToolStrip.TabIndex = 2;
      // 
      // StepsCaptionlbl
      // 
      this.StepsCaptionlbl.Name = StringTable.ReadString(20777);
      this.StepsCaptionlbl.Size = new System.Drawing.Size(43, 22);
      this.StepsCaptionlbl.Text = StringTable.ReadString(20808);
      // 
      // Stepslbl
      // 
      this.Stepslbl.Name = StringTable.ReadString(20821);
      this.Stepslbl.Size = new System.Drawing.Size(38, 22);
      this.Stepslbl.Text = StringTable.ReadString(28126);
      // 
      // stepsSeparator
      // 
      this.stepsSeparator.Name = StringTable.ReadString(3913);
      this.stepsSeparator.Size = new System.Drawing.Size(6, 25);
      // 
      // DurationCaptionlbl
      // 
      this.DurationCaptionlbl.Name = StringTable.ReadString(22158);
      this.DurationCaptionlbl.Size = new System.Drawing.Size(110, 22);
      this.DurationCaptionlbl.Text = StringTable.ReadString(28137);
      // 
      // Durationlbl
      // 
      this.Durationlbl.Name = StringTable.ReadString(28174);
      this.Durationlbl.Size = new System.Drawing.Size(76, 22);
      this.Durationlbl.Text = StringTable.ReadString(28225);
      // 
      // durationSeparator
      // 
      this.durationSeparator.Name = StringTable.ReadString(4194);
      this.durationSeparator.Size = new System.Drawing.Size(6, 25);
      // 
      // LengthCaptionlbl
      // 
      this.LengthCaptionlbl.Name = StringTable.ReadString(28248);
      this.LengthCaptionlbl.Size = new System.Drawing.Size(113, 22);
      this.LengthCaptionlbl.Text = StringTable.ReadString(28279);
      // 
      // Lengthlbl
      // 
      this.Lengthlbl.Name = StringTable.ReadString(28318);
      this.Lengthlbl.Size = new System.Drawing.Size(67, 22);
      this.Lengthlbl.Text = StringTable.ReadString(28365);
      // 
      // contextMenu
      // 
      this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.selectAllMenuItem,
        this.selectMessageMenuItem,
        this.saveSelectedDataMenuItem,
        this.saveSingleMessageMenuItem,
        this.copyMenuItem,
        this.contextMenuSeparator,
        this.markMenuItem});
      this.contextMenu.Name = StringTable.ReadString(1767);
      this.contextMenu.Size = new System.Drawing.Size(239, 164);
      // 
      // selectAllMenuItem
      // 
      this.selectAllMenuItem.Name = StringTable.ReadString(20967);
      this.selectAllMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
      this.selectAllMenuItem.Size = new System.Drawing.Size(180, 22);
      this.selectAllMenuItem.Text = StringTable.ReadString(21020);
      this.selectAllMenuItem.Click += new System.EventHandler(this.CopyAll_Click);
      // 
      // copyMenuItem
      // 
      this.copyMenuItem.Name = StringTable.ReadString(21041);
      this.copyMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
      this.copyMenuItem.Size = new System.Drawing.Size(180, 22);
      this.copyMenuItem.Text = StringTable.ReadString(21084);
      this.copyMenuItem.Click += new System.EventHandler(this.CopyVisibleContent_Click);
      // 
      // contextMenuSeparator
      // 
      this.contextMenuSeparator.Name = StringTable.ReadString(2632);
      this.contextMenuSeparator.Size = new System.Drawing.Size(177, 6);
      // 
      // markMenuItem
      // 
      this.markMenuItem.Name = StringTable.ReadString(25490);
      this.markMenuItem.Size = new System.Drawing.Size(180, 22);
      this.markMenuItem.Text = StringTable.ReadString(21378);
      this.markMenuItem.Click += new System.EventHandler(this.NetworkEventGoToDefinition_Click);
      // 
      // selectMessageMenuItem
      // 
      this.selectMessageMenuItem.Name = StringTable.ReadString(29801);
      this.selectMessageMenuItem.Size = new System.Drawing.Size(180, 22);
      this.selectMessageMenuItem.Text = StringTable.ReadString(29856);
      this.selectMessageMenuItem.Click += new System.EventHandler(this.CopyMessage_Click);
      // 
      // saveSingleMessageMenuItem
      // 
      this.saveSingleMessageMenuItem.Name = StringTable.ReadString(29883);
      this.saveSingleMessageMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) | System.Windows.Forms.Keys.S)));
      this.saveSingleMessageMenuItem.Size = new System.Drawing.Size(238, 22);
      this.saveSingleMessageMenuItem.Text = StringTable.ReadString(29946);
      this.saveSingleMessageMenuItem.Click += new System.EventHandler(this.SaveSingleMessageAs_Click);
      // 
      // saveSelectedDataMenuItem
      // 
      this.saveSelectedDataMenuItem.Name = StringTable.ReadString(29979);
      this.saveSelectedDataMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) | System.Windows.Forms.Keys.M)));
      this.saveSelectedDataMenuItem.Size = new System.Drawing.Size(238, 22);
      this.saveSelectedDataMenuItem.Text = StringTable.ReadString(29371);
      this.saveSelectedDataMenuItem.Click += new System.EventHandler(this.SaveSelectedData_Click);
      // 
      // NetworkEventsView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(1117, 365);
      this.Controls.Add(this.toolStripContainer1);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(533))));
      this.Name = StringTable.ReadString(30030);
      this.TabText = StringTable.ReadString(30065);
      this.Text = StringTable.ReadString(30065);
      ((System.ComponentModel.ISupportInitialize)(this.VirtualTree)).EndInit();
      this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
      this.toolStripContainer1.TopToolStripPanel.PerformLayout();
      this.toolStripContainer1.ResumeLayout(false);
      this.toolStripContainer1.PerformLayout();
      this.toolStrip1.ResumeLayout(false);
      this.toolStrip1.PerformLayout();
      this.statisticsToolStrip.ResumeLayout(false);
      this.statisticsToolStrip.PerformLayout();
      this.contextMenu.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    /// <summary>
    /// Every row reports the root item as its parent, which matches the one-level list built by
    /// GetChildren.
    /// </summary>
    void VirtualTree_GetParent(object sender, GetParentEventArgs e)
    {
      e.Parent = this.VirtualTree.RootItem;
    }
  }

}
