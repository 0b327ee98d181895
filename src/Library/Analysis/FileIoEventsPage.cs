/*
 * Shows captured file I/O events in a virtual tree, either as a flat filtered list or grouped into
 * a call-stack tree, and reports the selected rows back to the host's timeline chart.
 * SetSiteFilter derives an index file name and a data file name and queues RunLoad on the thread
 * pool. RunLoad parses tab-separated lines, read in 52428800-byte slices, into FileEventRecord
 * objects kept in ioData, and ClearFilters later binds that list to the tree. The tree asks for
 * rows through GetChildren, which filters by the enabled-operation set and the filter text or
 * returns the OperationNode tree cached in traceEventSumsAll; operationColumn_Query supplies the
 * cell values. Most filter, paging and grouping changes null that cache and call UpdateRows so the
 * rows are rebuilt on demand.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using Pelreza.Common;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Controls;
using Pelreza.RuntimeAnalyzer.Forms;
using Pelreza.SpeedTrace.TraceAnalyzer;
using Style = Infralution.Controls.Style;

namespace Analysis
{
	/// <summary>
	/// The ITimelineView members are implemented explicitly, so the host drives loading through
	/// that interface: SetSiteFilter first, then ClearFilters once the load counter has been
	/// decremented.
	/// </summary>
	internal sealed class FileIoEventsPage : TreeResultControl, ITimelineView, IDisposable
	{
		/// <summary>
		/// Root of the grouped call-stack tree, built lazily by the OperationTree getter; null
		/// means it must be rebuilt from ioData with the current filters.
		/// </summary>
		OperationNode traceEventSumsAll;
		/// <summary>
		/// Collects the totals of events that have no stack site. GetTraceEventSum and
		/// ResetGroupedData recreate it, and traceOperationColumn_Query recognises it by reference
		/// to show "&lt;not captured&gt;".
		/// </summary>
		OperationNode traceEventSumRoot;
		bool isLargeFile;
		/// <summary>
		/// Byte offset where the current slice of the index file starts; the page buttons move it
		/// in steps of 52428800.
		/// </summary>
		long current50MbInterval;
		/// <summary>
		/// Set to the slice start plus the byte count that ReadLastLines reports through its ref
		/// argument.
		/// </summary>
		long maximum50MbInterval;
		/// <summary>
		/// The file names are kept so that the page buttons can reload another slice of the same
		/// capture without going through SetSiteFilter again.
		/// </summary>
		string currentFileName;
		string currentDataFileName;
		/// <summary>
		/// Open only while LoadXmlAndHandleData runs, so that ParseEtwFileIoEvent can read
		/// out-of-line payloads by offset; it is closed and nulled at the end of each load.
		/// </summary>
		FileStream dataFileStream;
		/// <summary>
		/// Debounce timer for the filter text box; a new instance replaces the old one on every
		/// text change.
		/// </summary>
		System.Windows.Forms.Timer filterHoldbackTimer;
		/// <summary>
		/// Records from the most recent load. RunLoad assigns it from a thread-pool thread, and the
		/// page buttons assign it on the UI thread.
		/// </summary>
		List<FileEventRecord> ioData;
		/// <summary>
		/// Page count of the last load. RunLoad compares it with 1 when it reports status.
		/// </summary>
		int maximumPosition;

		/// <summary>
		/// Times highlighted for the previous selection; UpdateChart passes them to HighlightRanges
		/// before replacing them with the new selection's times.
		/// </summary>
		List<DateTime> selectedFileIoEventsAbsTime = new List<DateTime>();

		/// <summary>
		/// Operation names currently shown. GetChildren and GetTraceEventSum skip any record whose
		/// OperationName is not in this set, and the menu handlers fill it through RemoveFilter.
		/// </summary>
		readonly HashSet<string> enabledTooltips = new HashSet<string>();

		internal FileIoEventsPage(IAnalysisContext context)
			: base(context)
		{
			// Must run before the handler calls below, because those handlers read the menu items'
			// Checked state and call UpdateRows on the tree.
			InitializeControls();

			// Running each CheckedChanged handler once seeds enabledTooltips from the designer's
			// initial check states. Close starts unchecked, so CloseHandle is not in the set at
			// first.
			this.openMenuItem_CheckedChanged(null, null);
			this.readToolStripMenuItem_CheckedChanged(null, null);
			this.writeToolStripMenuItem_CheckedChanged(null, null);
			this.deleteMenuItem_CheckedChanged(null, null);
			this.closeMenuItem_CheckedChanged(null, null);
			this.moveToolStripMenuItem_CheckedChanged(null, null);
			this.virtualTreeExIOEvents.SelectionChanged += this.virtualTreeExIOEvents_SelectionChanged;
			this.virtualTreeExIOEvents.CellDoubleClick += this.virtualTreeExIOEvents_CellDoubleClick;
			this.virtualTreeExIOEvents.GetToolTipCellData += this.virtualTreeExIOEvents_GetToolTipCellData;
		}

		/// <summary>
		/// Enables the base class save action, which calls OnSaveData.
		/// </summary>
		public override bool CanSaveData => true;

		/// <summary>
		/// Writes the selected records' payloads to the chosen file. The filter in the dialog only
		/// shapes the file name; the content depends on whether decompression succeeds.
		/// </summary>
		protected override void OnSaveData(object sender, EventArgs e)
		{
			SaveFileDialog dialog = new SaveFileDialog();
			dialog.CheckPathExists = false;
			dialog.Filter = "XML(*.xml) | *.xml | Gzip(*.gz) | *.gz | Text(*.txt) | *.txt | Binary(*.bin) | *.bin";
			dialog.Title = "Save Data As";
			if (dialog.ShowDialog() != DialogResult.OK) return;

			// Records are ordered by AbsoluteTime, so when several rows are selected their
			// payloads are appended in capture order.
			List<byte[]> rawBytes = (
				from tevent in virtualTreeExIOEvents.SelectedItems.OfType<FileEventRecord>()
				orderby tevent.AbsoluteTime ascending
				select tevent.Data).ToList();
			FileEventRecord tEvent = virtualTreeExIOEvents.SelectedItem as FileEventRecord;

			bool unzipSuccess = false;
			// Decompression is tried only for a single selected row; TryParseToUnzip is given
			// SelectedItem, which is that row.
			if (rawBytes.Count == 1)
			{
				MemoryStream unzipedStream;
				unzipSuccess = TryParseToUnzip(tEvent, out unzipedStream);
				if (unzipSuccess)
				{
					// The data was successfully transformed, Rewrite the buffer:
					using (FileStream fs = File.Create(dialog.FileName))
					{
						// TryParseToUnzip rewinds the stream to position 0 before returning, so
						// CopyTo writes the whole decompressed payload.
						unzipedStream.CopyTo(fs);
					}
				}
			}

			// Reached for multi-row selections, and also when the single row's data is not a
			// recognised gzip header or decompression throws.
			if (!unzipSuccess) // Unzipping was not possible, write the raw bytes:
			{
				using (FileStream fs = File.Create(dialog.FileName))
				{
					foreach (byte[] rawDataByte in rawBytes)
					{
						fs.Write(rawDataByte, 0, rawDataByte.Length);
					}
				}
			}

			MessageBox.Show(this, @"File " + dialog.FileName + @" saved.", @"Save Data", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
		/// <summary>
		/// Rebuilds a compressed body from the events that follow e and decompresses it into m. e's
		/// DataString must end with "gzip\r\n\r\n", compared case-insensitively. Every later event
		/// on the same thread is taken in AbsoluteTime order until one with a different Operation
		/// appears. Each buffer has its short header removed, and the bodies are concatenated and
		/// passed through GZipStream. Any exception, including a null e or an invalid gzip stream,
		/// makes the method return false, and the caller then ignores m.
		/// </summary>
		bool TryParseToUnzip(FileEventRecord e, out MemoryStream m)
		{
			m = null;

			Stream gzipedStream = new MemoryStream();

			try
			{
				// cannot unzip:
				if (!e.DataString.ToLowerInvariant().EndsWith("gzip\r\n\r\n"))
				{
					return false;
				}

				// Create a sequence with all chunks:
				List<FileEventRecord> chunkSequence = new List<FileEventRecord>();
				// The candidates come from the tree's current data source. After paging or
				// filtering, that is the records of the loaded slice, not the whole capture.
				List<FileEventRecord> sortedFileIoEventsAbsTime = (virtualTreeExIOEvents.DataSource as List<FileEventRecord>).OrderBy(tevent => tevent.AbsoluteTime).ToList();

				if (e != null)
				{
					sortedFileIoEventsAbsTime = sortedFileIoEventsAbsTime.Where(tevent => tevent != null).ToList();
				}

				// The chunks are the events that follow the selected one on the same thread.
				foreach (FileEventRecord tevent in sortedFileIoEventsAbsTime.Where(tevent => tevent.ThreadId == e.ThreadId && tevent.Time > e.Time))
				{
					// The sequence ends with the first event of another operation.
					if (tevent.Operation != e.Operation)
					{
						break;
					}

					// Buffers whose text is exactly "0\r\n\r\n" are left out of the sequence but
					// do not end it.
					if (tevent.DataString != "0\r\n\r\n")
					{
						chunkSequence.Add(tevent);
					}
				}

				// Concatenate all chunks into one big one:
				foreach (var rawBuffer in chunkSequence.Select(ioEvent => ioEvent.Data))
				{
					// Find the first \r\n after the length header
					int i = Array.FindIndex(rawBuffer, 0, (byte x) => x == '\r');
					if (i < 0 || i > 8) continue;
					if (i + 1 >= rawBuffer.Length) continue;
					if (rawBuffer[i + 1] != '\n') continue;

					gzipedStream.Write(rawBuffer, i + 2, rawBuffer.Length - i - 2);
				}

				// The concatenated stream must be rewound before GZipStream reads from it;
				// otherwise decompression would start at the end and find no data.
				gzipedStream.Seek(0, SeekOrigin.Begin);

				m = new MemoryStream();
				GZipStream unzipper = new GZipStream(gzipedStream, CompressionMode.Decompress);
				unzipper.CopyTo(m);
				m.Seek(0, SeekOrigin.Begin);

				return true;
			}
			catch
			{
				return false;
			}
			finally
			{
				// Runs on every path, including the early false return, so the compressed buffer
				// is released even when no decompression was tried.
				gzipedStream.Close();
			}
		}
		/// <summary>
		/// The blue selection colour has alpha 0. Both HighlightRanges and HighlightTimes receive
		/// it in UpdateChart.
		/// </summary>
		protected override Color SelectionColor => Color.FromArgb(0, Color.Blue);

		/// <summary>
		/// After the base class handles the new range, the grouped tree is dropped and the rows are
		/// recomputed. FilterOut compares each record's AbsoluteTime against timeRange, so both
		/// views pick up the new bounds.
		/// </summary>
		public override void OnTimeRangeChanged(TimeRangeEventArgs e)
		{
			base.OnTimeRangeChanged(e);
			this.ResetGroupedData();
			this.virtualTreeExIOEvents.UpdateRows();
		}
		/// <summary>
		/// Selection handling is queued to the thread pool. UpdateCursor collects the times there
		/// and marshals the chart update back to the UI thread.
		/// </summary>
		private void virtualTreeExIOEvents_SelectionChanged(object sender, EventArgs e)
		{
			bool queued = ThreadPool.QueueUserWorkItem(this.UpdateCursor);
		}

		/// <summary>
		/// Sends the selected row's stack to the host's stack and source view. For a flat record
		/// the locator is the first IPStack entry, or null when IPStack is empty; for a grouped
		/// node it is the node's own LocatorInfo.
		/// </summary>
		private void ShowTriggerStack()
		{
			IStackInfo stack = this.GetCurrentlySelectedStackInfo();
			if (stack == null)
				return;

			FileEventRecord ioEvent = this.virtualTreeExIOEvents.SelectedItem as FileEventRecord;
			OperationNode node = this.virtualTreeExIOEvents.SelectedItem as OperationNode;
			LocatorInfo locator = null;
			if (ioEvent != null)
				locator = ioEvent.StackSite.IPStack.Count > 0 ? ioEvent.StackSite.IPStack[0] : null;
			else if (node != null)
				locator = node.LocatorInfo;

			this.host.JobDispatcher.ShowStackAndSource(stack, string.Empty, this.host.Options, "File I/O - Trigger Stack", locator);
		}

		#region ITimelineView implementation
		/// <summary>
		/// SetSiteFilter uses this value as the extension of the index file, and IoDataFilter below
		/// as the extension of the payload data file.
		/// </summary>
		public override string StatusText => ".drtis";

		public string IoDataFilter => ".drtiod";

		public override List<VirtualTreeEx> InnerTreeControls => new List<VirtualTreeEx> { this.virtualTreeExIOEvents };

		/// <summary>
		/// Null entries are dropped before the list is passed on, because virtualTreeExIOEvents is
		/// set to null in Dispose.
		/// </summary>
		public override void SetZoom(double scale)
		{
			List<VirtualTreeEx> lists_ = this.InnerTreeControls;
			List<VirtualTreeEx> realLists_ = lists_.Where(list_ => list_ != null).ToList();
			this.host.CommonTools.SetZoom(realLists_, scale);
		}

		/// <summary>
		/// Copies the first frame's method name without arguments; the stack must have at least one
		/// frame.
		/// </summary>
		protected override void CopyFunctionName(VirtualTreeEx vEx)
		{
			IStackInfo stack = this.GetCurrentlySelectedStackInfo();
			if (stack == null)
				return;
			Clipboard.SetText(stack.Stack[0].MethodNameWithoutArgs);
		}

		/// <summary>
		/// The generic type follows the grouping mode, because rows hold FileEventRecord objects in
		/// flat mode and OperationNode objects when grouped. columnsToExclude is replaced by an
		/// empty list.
		/// </summary>
		protected override void CopyMultipleRows(VirtualTreeEx vEx, List<Column> columnsToExclude, GetCellDataHandler cellDataGetter)
		{
			if (!this.toolStripButtonFileIOGroupByStack.Checked)
				CommonTools.ExportCompleteInfoToAscii<FileEventRecord>(vEx, new List<Column>(), cellDataGetter);	// no columns to exclude in file I/O manager
			else
				CommonTools.ExportCompleteInfoToAscii<OperationNode>(vEx, new List<Column>(), cellDataGetter);	// no columns to exclude in file I/O manager
		}

		protected override void CopySingleRow(VirtualTreeEx vEx, List<Column> columnsToExclude, GetCellDataHandler cellDataGetter)
		{
			if (!this.toolStripButtonFileIOGroupByStack.Checked)
				CommonTools.CopySingleRow<FileEventRecord>(vEx.SelectedRow, new List<Column>(), cellDataGetter);	// no columns to exclude in file I/O manager
			else
				CommonTools.CopySingleRow<OperationNode>(vEx.SelectedRow, new List<Column>(), cellDataGetter);		// no columns to exclude in file I/O manager
		}
		#endregion

		/// <summary>
		/// Applies settings on top of the designer layout, which sets AllowAutoScrollMainColumn to
		/// false and CellDataHandler to null. The highlight columns start as Operation, Path and
		/// Stack, matching the initially checked call-stack search button; the Data column is added
		/// only through searchDataToolStripButton.
		/// </summary>
		private void InitializeControls()
		{
			InitializeComponent();
			this.virtualTreeExIOEvents.MainColumn = this.columnIOEvents_Stack;
			this.virtualTreeExIOEvents.AllowAutoScrollMainColumn = true;
			this.virtualTreeExIOEvents.ShowRootRow = false;
			this.virtualTreeExIOEvents.GetChildren += this.virtualTreeExIOEvents_GetChildren;
			this.virtualTreeExIOEvents.CellDataHandler = this.operationColumn_Query;
			this.virtualTreeExIOEvents.Dock = DockStyle.Fill;
			this.virtualTreeExIOEvents.SortColumn = this.columnIOEvents_Time;
			this.virtualTreeExIOEvents.Visible = true;
			this.virtualTreeExIOEvents.IndentOffset = -20;
			this.virtualTreeExIOEvents.SortColumnChanged += this.virtualTreeExIOEvents_SortColumnChanged;
			this.virtualTreeExIOEvents.ContextMenuStrip = this.ResultActivityControlContextMenuStrip;
			this.toolStripContainerIOEvents.ContentPanel.Controls.Add(this.virtualTreeExIOEvents);
			this.virtualTreeExIOEvents.GetBinding += this.host.CommonTools.OnGetBinding;
			this.locateInFileExplorerMenuItem.Click += this.locateInFileExplorerMenuItem_Click;
			this.SetZoom(1d);
			this.virtualTreeExIOEvents.HighlightColumns.Clear();
			this.virtualTreeExIOEvents.HighlightColumns.Add(this.columnIOEvents_Operation.Name);
			this.virtualTreeExIOEvents.HighlightColumns.Add(this.columnIOEvents_Path.Name);
			this.virtualTreeExIOEvents.HighlightColumns.Add(this.columnIOEvents_Stack.Name);
		}

		/// <summary>
		/// Strips the handle and base-address suffixes from the displayed path before opening the
		/// file explorer. Example: "C:\a.txt (Handle 0x10)" has "(Handle" at index 9, so
		/// Substring(0, 8) also drops the space and leaves "C:\a.txt".
		/// </summary>
		private void locateInFileExplorerMenuItem_Click(object sender, EventArgs e)
		{
			FileEventRecord ioEvent = this.virtualTreeExIOEvents.SelectedItem as FileEventRecord;
			if (ioEvent == null)
				return;

			string path = ioEvent.FileName;
			int index = path.IndexOf("(Handle");
			if (index > 0)
				path = path.Substring(0, index - 1);
			index = path.IndexOf(", BaseAddress:");
			if (index > 0)
				path = path.Substring(0, index);

			CommonTools.LocateInFileExplorer(path);
		}

		/// <summary>
		/// Designer layout for the tool strip, the operation menu and the tree columns. Of note:
		/// the Close item starts unchecked, the Count, StackID and Prefix columns start inactive,
		/// the page controls start disabled, and the Time column starts with a descending sort.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileIoEventsPage));
			this.toolStripContainerIOEvents = new System.Windows.Forms.ToolStripContainer();
			this.toolStripFileIO = new System.Windows.Forms.ToolStrip();
			this.toolStripLabel5 = new System.Windows.Forms.ToolStripLabel();
			this.toolStripTextBoxFilterIOEvents = new System.Windows.Forms.ToolStripTextBox();
			this.searchDataToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonSearchCallstacks = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonIOInstantFilter = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonFileIOGroupByStack = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator18 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripLabelCurrentPosition = new System.Windows.Forms.ToolStripLabel();
			this.toolStripButtonPageDecrement = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonPageIncrement = new System.Windows.Forms.ToolStripButton();
			this.toolStripLabelMaxPosition = new System.Windows.Forms.ToolStripLabel();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.operationFilterDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
			this.readToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.writeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.deleteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.closeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.moveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonShowHexEditor = new System.Windows.Forms.ToolStripButton();
			this.columnIOEvents_Time = new Infralution.Controls.VirtualTree.Column();
			this.columnIOEvents_AbsoluteTime = new Infralution.Controls.VirtualTree.Column();
			this.columnThreadId = new Infralution.Controls.VirtualTree.Column();
			this.columnIOEvents_ErrorCode = new Infralution.Controls.VirtualTree.Column();
			this.columnIOEvents_Operation = new Infralution.Controls.VirtualTree.Column();
			this.columnIOEvents_Length = new Infralution.Controls.VirtualTree.Column();
			this.columnIOEvents_Duration = new Infralution.Controls.VirtualTree.Column();
			this.columnIOEvents_Count = new Infralution.Controls.VirtualTree.Column();
			this.columnIOEvents_Path = new Infralution.Controls.VirtualTree.Column();
			this.columnIOEvents_Data = new Infralution.Controls.VirtualTree.Column();
			this.columnIOEvents_Stack = new Infralution.Controls.VirtualTree.Column();
			this.columnIOEvents_StackID = new Infralution.Controls.VirtualTree.Column();
			this.columnIOPrefix = new Infralution.Controls.VirtualTree.Column();
			this.virtualTreeExIOEvents = new Pelreza.SpeedTrace.TraceAnalyzer.VirtualTreeEx();
			this.toolStripContainerIOEvents.TopToolStripPanel.SuspendLayout();
			this.toolStripContainerIOEvents.SuspendLayout();
			this.toolStripFileIO.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.virtualTreeExIOEvents)).BeginInit();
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
			// toolStripContainerIOEvents
			//
			//
			// toolStripContainerIOEvents.ContentPanel
			//
			this.toolStripContainerIOEvents.ContentPanel.Margin = new System.Windows.Forms.Padding(4);
			this.toolStripContainerIOEvents.ContentPanel.Size = new System.Drawing.Size(796, 475);
			this.toolStripContainerIOEvents.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolStripContainerIOEvents.Location = new System.Drawing.Point(0, 0);
			this.toolStripContainerIOEvents.Margin = new System.Windows.Forms.Padding(4);
			this.toolStripContainerIOEvents.Name = "toolStripContainerIOEvents";
			this.toolStripContainerIOEvents.Size = new System.Drawing.Size(796, 500);
			this.toolStripContainerIOEvents.TabIndex = 1;
			this.toolStripContainerIOEvents.Text = "toolStripContainer2";
			//
			// toolStripContainerIOEvents.TopToolStripPanel
			//
			this.toolStripContainerIOEvents.TopToolStripPanel.Controls.Add(this.toolStripFileIO);
			//
			// toolStripFileIO
			//
			this.toolStripFileIO.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStripFileIO.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripFileIO.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel5,
            this.toolStripTextBoxFilterIOEvents,
            this.searchDataToolStripButton,
            this.toolStripButtonSearchCallstacks,
            this.toolStripButtonIOInstantFilter,
            this.toolStripSeparator14,
            this.toolStripButtonFileIOGroupByStack,
            this.toolStripSeparator18,
            this.toolStripLabelCurrentPosition,
            this.toolStripButtonPageDecrement,
            this.toolStripButtonPageIncrement,
            this.toolStripLabelMaxPosition,
            this.toolStripSeparator1,
            this.operationFilterDropDownButton,
            this.toolStripSeparator2,
            this.toolStripButtonShowHexEditor});
			this.toolStripFileIO.Location = new System.Drawing.Point(3, 0);
			this.toolStripFileIO.Name = "toolStripFileIO";
			this.toolStripFileIO.Size = new System.Drawing.Size(793, 25);
			this.toolStripFileIO.TabIndex = 0;
			//
			// toolStripLabel5
			//
			this.toolStripLabel5.Name = "toolStripLabel5";
			this.toolStripLabel5.Size = new System.Drawing.Size(36, 22);
			this.toolStripLabel5.Text = "Filter:";
			//
			// toolStripTextBoxFilterIOEvents
			//
			this.toolStripTextBoxFilterIOEvents.Name = "toolStripTextBoxFilterIOEvents";
			this.toolStripTextBoxFilterIOEvents.Size = new System.Drawing.Size(300, 25);
			this.toolStripTextBoxFilterIOEvents.TextChanged += new System.EventHandler(this.toolStripTextBoxFilterIOEvents_TextChanged);
			//
			// searchDataToolStripButton
			//
			this.searchDataToolStripButton.CheckOnClick = true;
			this.searchDataToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.searchDataToolStripButton.Image = ((System.Drawing.Image)(ImageResources.Data));
			this.searchDataToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.searchDataToolStripButton.Name = "searchDataToolStripButton";
			this.searchDataToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.searchDataToolStripButton.Text = "Search Data";
			this.searchDataToolStripButton.Click += new System.EventHandler(this.searchDataToolStripButton_Click);
			//
			// toolStripButtonSearchCallstacks
			//
			this.toolStripButtonSearchCallstacks.Checked = true;
			this.toolStripButtonSearchCallstacks.CheckOnClick = true;
			this.toolStripButtonSearchCallstacks.CheckState = System.Windows.Forms.CheckState.Checked;
			this.toolStripButtonSearchCallstacks.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonSearchCallstacks.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSearchCallstacks.Image")));
			this.toolStripButtonSearchCallstacks.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonSearchCallstacks.Name = "toolStripButtonSearchCallstacks";
			this.toolStripButtonSearchCallstacks.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonSearchCallstacks.Text = "Search Call Stack";
			this.toolStripButtonSearchCallstacks.Click += new System.EventHandler(this.toolStripButtonSearchCallstacks_Click);
			//
			// toolStripButtonIOInstantFilter
			//
			this.toolStripButtonIOInstantFilter.CheckOnClick = true;
			this.toolStripButtonIOInstantFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonIOInstantFilter.Image = ((System.Drawing.Image)(ImageResources.Search));
			this.toolStripButtonIOInstantFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonIOInstantFilter.Name = "toolStripButtonIOInstantFilter";
			this.toolStripButtonIOInstantFilter.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonIOInstantFilter.Text = "Instant Search (File I/O)";
			this.toolStripButtonIOInstantFilter.CheckedChanged += new System.EventHandler(this.toolStripButtonIOInstantFilter_CheckedChanged);
			//
			// toolStripSeparator14
			//
			this.toolStripSeparator14.Name = "toolStripSeparator14";
			this.toolStripSeparator14.Size = new System.Drawing.Size(6, 25);
			//
			// toolStripButtonFileIOGroupByStack
			//
			this.toolStripButtonFileIOGroupByStack.CheckOnClick = true;
			this.toolStripButtonFileIOGroupByStack.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonFileIOGroupByStack.Name = "toolStripButtonFileIOGroupByStack";
			this.toolStripButtonFileIOGroupByStack.Size = new System.Drawing.Size(91, 22);
			this.toolStripButtonFileIOGroupByStack.Text = "Group By Stack";
			this.toolStripButtonFileIOGroupByStack.CheckedChanged += new System.EventHandler(this.toolStripButtonFileIOGroupByStack_CheckedChanged);
			//
			// toolStripSeparator18
			//
			this.toolStripSeparator18.Name = "toolStripSeparator18";
			this.toolStripSeparator18.Size = new System.Drawing.Size(6, 25);
			this.toolStripSeparator18.Visible = false;
			//
			// toolStripLabelCurrentPosition
			//
			this.toolStripLabelCurrentPosition.Margin = new System.Windows.Forms.Padding(8, 1, 0, 2);
			this.toolStripLabelCurrentPosition.Name = "toolStripLabelCurrentPosition";
			this.toolStripLabelCurrentPosition.Size = new System.Drawing.Size(13, 22);
			this.toolStripLabelCurrentPosition.Text = "1";
			//
			// toolStripButtonPageDecrement
			//
			this.toolStripButtonPageDecrement.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonPageDecrement.Enabled = false;
			this.toolStripButtonPageDecrement.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonPageDecrement.Image")));
			this.toolStripButtonPageDecrement.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonPageDecrement.Name = "toolStripButtonPageDecrement";
			this.toolStripButtonPageDecrement.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonPageDecrement.Text = "Prev Page";
			this.toolStripButtonPageDecrement.Click += new System.EventHandler(this.toolStripButtonPageDecrement_Click);
			//
			// toolStripButtonPageIncrement
			//
			this.toolStripButtonPageIncrement.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonPageIncrement.Enabled = false;
			this.toolStripButtonPageIncrement.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonPageIncrement.Image")));
			this.toolStripButtonPageIncrement.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonPageIncrement.Name = "toolStripButtonPageIncrement";
			this.toolStripButtonPageIncrement.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonPageIncrement.Text = "Next Page";
			this.toolStripButtonPageIncrement.Click += new System.EventHandler(this.toolStripButtonPageIncrement_Click);
			//
			// toolStripLabelMaxPosition
			//
			this.toolStripLabelMaxPosition.Name = "toolStripLabelMaxPosition";
			this.toolStripLabelMaxPosition.Size = new System.Drawing.Size(27, 22);
			this.toolStripLabelMaxPosition.Text = "of 1";
			//
			// toolStripSeparator1
			//
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			//
			// operationFilterDropDownButton
			//
			this.operationFilterDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.operationFilterDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.readToolStripMenuItem,
            this.writeToolStripMenuItem,
            this.deleteMenuItem,
            this.openMenuItem,
            this.closeMenuItem,
            this.moveToolStripMenuItem});
			this.operationFilterDropDownButton.Image = ((System.Drawing.Image)(resources.GetObject("operationFilterDropDownButton.Image")));
			this.operationFilterDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.operationFilterDropDownButton.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
			this.operationFilterDropDownButton.Name = "operationFilterDropDownButton";
			this.operationFilterDropDownButton.Size = new System.Drawing.Size(102, 22);
			this.operationFilterDropDownButton.Text = "Operation Filter";
			this.operationFilterDropDownButton.DropDownClosed += new System.EventHandler(this.operationFilterDropDownButton_DropDownClosed);
			//
			// readToolStripMenuItem
			//
			this.readToolStripMenuItem.Checked = true;
			this.readToolStripMenuItem.CheckOnClick = true;
			this.readToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.readToolStripMenuItem.Name = "readToolStripMenuItem";
			this.readToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
			this.readToolStripMenuItem.Text = "Read";
			this.readToolStripMenuItem.CheckedChanged += new System.EventHandler(this.readToolStripMenuItem_CheckedChanged);
			//
			// writeToolStripMenuItem
			//
			this.writeToolStripMenuItem.Checked = true;
			this.writeToolStripMenuItem.CheckOnClick = true;
			this.writeToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.writeToolStripMenuItem.Name = "writeToolStripMenuItem";
			this.writeToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
			this.writeToolStripMenuItem.Text = "Write";
			this.writeToolStripMenuItem.CheckedChanged += new System.EventHandler(this.writeToolStripMenuItem_CheckedChanged);
			//
			// deleteMenuItem
			//
			this.deleteMenuItem.Checked = true;
			this.deleteMenuItem.CheckOnClick = true;
			this.deleteMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.deleteMenuItem.Name = "deleteToolStripMenuItem";
			this.deleteMenuItem.Size = new System.Drawing.Size(107, 22);
			this.deleteMenuItem.Text = "Delete";
			this.deleteMenuItem.CheckedChanged += new System.EventHandler(this.deleteMenuItem_CheckedChanged);
			//
			// openMenuItem
			//
			this.openMenuItem.Checked = true;
			this.openMenuItem.CheckOnClick = true;
			this.openMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.openMenuItem.Name = "openToolStripMenuItem1";
			this.openMenuItem.Size = new System.Drawing.Size(107, 22);
			this.openMenuItem.Text = "Open";
			this.openMenuItem.CheckedChanged += new System.EventHandler(this.openMenuItem_CheckedChanged);
			//
			// closeMenuItem
			//
			this.closeMenuItem.CheckOnClick = true;
			this.closeMenuItem.Name = "closeToolStripMenuItem";
			this.closeMenuItem.Size = new System.Drawing.Size(107, 22);
			this.closeMenuItem.Text = "Close";
			this.closeMenuItem.CheckedChanged += new System.EventHandler(this.closeMenuItem_CheckedChanged);
			//
			// moveToolStripMenuItem
			//
			this.moveToolStripMenuItem.Checked = true;
			this.moveToolStripMenuItem.CheckOnClick = true;
			this.moveToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.moveToolStripMenuItem.Name = "otherToolStripMenuItem";
			this.moveToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
			this.moveToolStripMenuItem.Text = "Other";
			this.moveToolStripMenuItem.CheckedChanged += new System.EventHandler(this.moveToolStripMenuItem_CheckedChanged);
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
			this.toolStripButtonShowHexEditor.Click += new System.EventHandler(this.toolStripButtonShowHexEditor_Click);
			//
			// columnIOEvents_Time
			//
			this.columnIOEvents_Time.Caption = "Relative Time [ms]";
			this.columnIOEvents_Time.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
			this.columnIOEvents_Time.Name = "columnIOEvents_Time";
			this.columnIOEvents_Time.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			//
			// columnIOEvents_AbsoluteTime
			//
			this.columnIOEvents_AbsoluteTime.Caption = "Time";
			this.columnIOEvents_AbsoluteTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
			this.columnIOEvents_AbsoluteTime.Name = "columnIOEvents_AbsoluteTime";
			this.columnIOEvents_AbsoluteTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			//
			// columnThreadId
			//
			this.columnThreadId.Caption = "Thread";
			this.columnThreadId.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.columnThreadId.Name = "columnThreadId";
			//
			// columnIOEvents_ErrorCode
			//
			this.columnIOEvents_ErrorCode.Caption = "ErrorCode";
			this.columnIOEvents_ErrorCode.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.columnIOEvents_ErrorCode.Name = "columnIOEvents_ErrorCode";
			this.columnIOEvents_ErrorCode.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			//
			// columnIOEvents_Operation
			//
			this.columnIOEvents_Operation.Caption = "Operation";
			this.columnIOEvents_Operation.Name = "columnIOEvents_Operation";
			//
			// columnIOEvents_Length
			//
			this.columnIOEvents_Length.Caption = "Length [Bytes]";
			this.columnIOEvents_Length.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.columnIOEvents_Length.Name = "columnIOEvents_Length";
			this.columnIOEvents_Length.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			//
			// columnIOEvents_Duration
			//
			this.columnIOEvents_Duration.Caption = "Duration [ms]";
			this.columnIOEvents_Duration.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.columnIOEvents_Duration.Name = "columnIOEvents_Duration";
			this.columnIOEvents_Duration.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			//
			// columnIOEvents_Count
			//
			this.columnIOEvents_Count.Active = false;
			this.columnIOEvents_Count.Caption = "Count";
			this.columnIOEvents_Count.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.columnIOEvents_Count.Name = "columnIOEvents_Count";
			this.columnIOEvents_Count.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.columnIOEvents_Count.Width = 70;
			//
			// columnIOEvents_Path
			//
			this.columnIOEvents_Path.Caption = "Path";
			this.columnIOEvents_Path.Name = "columnIOEvents_Path";
			this.columnIOEvents_Path.Width = 500;
			//
			// columnIOEvents_Data
			//
			this.columnIOEvents_Data.Caption = "Data";
			this.columnIOEvents_Data.Name = "columnIOEvents_Data";
			this.columnIOEvents_Data.Width = 200;
			//
			// columnIOEvents_Stack
			//
			this.columnIOEvents_Stack.Caption = "Call Stack";
			this.columnIOEvents_Stack.Name = "columnIOEvents_Stack";
			this.columnIOEvents_Stack.Width = 400;
			//
			// columnIOEvents_StackID
			//
			this.columnIOEvents_StackID.Caption = "Stack Id";
			this.columnIOEvents_StackID.Active = false;
			this.columnIOEvents_StackID.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.columnIOEvents_StackID.Name = "columnIOEvents_StackID";
			//
			// columnIOPrefix
			//
			this.columnIOPrefix.Caption = null;
			this.columnIOPrefix.MaxAutoSizeWidth = 18;
			this.columnIOPrefix.Name = "columnIOPrefix";
			this.columnIOPrefix.Width = 18;
			//
			// virtualTreeExIOEvents
			//
			this.virtualTreeExIOEvents.AllowAutoScrollMainColumn = false;
			this.virtualTreeExIOEvents.CellDataHandler = null;
			this.virtualTreeExIOEvents.ColumnCustomizeFormTitle = "Customize Columns";
			this.virtualTreeExIOEvents.Columns.AddRange(new Infralution.Controls.VirtualTree.Column[] {
            this.columnIOEvents_Time,
            this.columnIOEvents_AbsoluteTime,
            this.columnThreadId,
            this.columnIOEvents_ErrorCode,
            this.columnIOEvents_Operation,
            this.columnIOEvents_Length,
            this.columnIOEvents_Duration,
            this.columnIOEvents_Count,
            this.columnIOEvents_Path,
            this.columnIOEvents_Data,
            this.columnIOEvents_Stack,
            this.columnIOEvents_StackID,
            this.columnIOPrefix});
			this.virtualTreeExIOEvents.ContextMenuResetToDefaultsEnabled = true;
			this.virtualTreeExIOEvents.DefaultRowStyle = null;
			this.virtualTreeExIOEvents.EnableIndentIndication = true;
			this.virtualTreeExIOEvents.ExpandOnDoubleClick = false;
			this.virtualTreeExIOEvents.HighlightText = null;
			this.virtualTreeExIOEvents.IsHighlightingActive = true;
			this.virtualTreeExIOEvents.KeepSelection = true;
			this.virtualTreeExIOEvents.Location = new System.Drawing.Point(0, 0);
			this.virtualTreeExIOEvents.MinLevel = 0;
			this.virtualTreeExIOEvents.Name = "virtualTreeExIOEvents";
			this.virtualTreeExIOEvents.RowEvenStyleBackup = null;
			this.virtualTreeExIOEvents.RowOddStyleBackup = null;
			this.virtualTreeExIOEvents.RowStyle.BackColor = System.Drawing.Color.White;
			this.virtualTreeExIOEvents.ShowIndentIndication = false;
			this.virtualTreeExIOEvents.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.Medium;
			this.virtualTreeExIOEvents.TabIndex = 0;
			this.virtualTreeExIOEvents.TurnOffIndentationIndication = false;
			this.virtualTreeExIOEvents.UseHierachicSelection = false;
			//
			// FileIoEventsPage
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.toolStripContainerIOEvents);
			this.Name = "FileIoEventsControlPage";
			this.Size = new System.Drawing.Size(796, 500);
			this.toolStripContainerIOEvents.TopToolStripPanel.ResumeLayout(false);
			this.toolStripContainerIOEvents.TopToolStripPanel.PerformLayout();
			this.toolStripContainerIOEvents.ResumeLayout(false);
			this.toolStripContainerIOEvents.PerformLayout();
			this.toolStripFileIO.ResumeLayout(false);
			this.toolStripFileIO.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.virtualTreeExIOEvents)).EndInit();
			this.ResumeLayout(false);
		}
		/// <summary>
		/// Fields for the designer-created components. components is disposed in Dispose.
		/// </summary>
		System.ComponentModel.IContainer components;
		ToolStripContainer toolStripContainerIOEvents;
		ToolStrip toolStripFileIO;
		ToolStripLabel toolStripLabel5;
		ToolStripTextBox toolStripTextBoxFilterIOEvents;
		ToolStripButton toolStripButtonIOInstantFilter;
		ToolStripSeparator toolStripSeparator14;
		ToolStripButton toolStripButtonFileIOGroupByStack;
		ToolStripSeparator toolStripSeparator18;
		ToolStripLabel toolStripLabelCurrentPosition;
		ToolStripButton toolStripButtonPageDecrement;
		ToolStripButton toolStripButtonPageIncrement;
		ToolStripLabel toolStripLabelMaxPosition;
		VirtualTreeEx virtualTreeExIOEvents;
		Column columnIOEvents_Time;
		Column columnIOEvents_AbsoluteTime;
		Column columnIOEvents_ErrorCode;
		Column columnIOEvents_Operation;
		Column columnIOEvents_Length;
		Column columnIOEvents_Duration;
		Column columnIOEvents_Count;
		Column columnIOEvents_Path;
		Column columnIOEvents_Data;
		Column columnIOEvents_Stack;
		Column columnIOEvents_StackID;
		Column columnIOPrefix;
		Column columnThreadId;
		ToolStripSeparator toolStripSeparator1;
		ToolStripDropDownButton operationFilterDropDownButton;
		ToolStripMenuItem readToolStripMenuItem;
		ToolStripMenuItem writeToolStripMenuItem;
		ToolStripMenuItem deleteMenuItem;
		ToolStripMenuItem openMenuItem;
		ToolStripMenuItem closeMenuItem;
		ToolStripMenuItem moveToolStripMenuItem;
		ToolStripButton searchDataToolStripButton;
		ToolStripButton toolStripButtonSearchCallstacks;
		ToolStripSeparator toolStripSeparator2;
		ToolStripButton toolStripButtonShowHexEditor;
		/// <summary>
		/// With addimg true and f absent, f is added and the method returns. In every other case a
		/// present f is removed, so a true call for a name already in the set also removes it. Each
		/// menu handler calls this once per API name with the item's Checked value.
		/// </summary>
		private void RemoveFilter(string f, bool addimg)
		{
			if (addimg)
			{
				if (!this.enabledTooltips.Contains(f))
				{
					bool result = this.enabledTooltips.Add(f);
					return;
				}
			}

			if (this.enabledTooltips.Contains(f))
			{
				bool result = this.enabledTooltips.Remove(f);
			}
		}
		/// <summary>
		/// Each operation menu handler maps one menu item to a fixed list of API names. Setting
		/// OperationTree to null drops the grouped cache, and UpdateRows rebuilds the rows from the
		/// new set.
		/// </summary>
		private void openMenuItem_CheckedChanged(object sender, EventArgs e)
		{
			this.RemoveFilter("CreateFile", this.openMenuItem.Checked);
			this.RemoveFilter("CreateFileEx", this.openMenuItem.Checked);
			this.OperationTree = null;
			this.virtualTreeExIOEvents.UpdateRows();
		}
		private void readToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
		{
			this.RemoveFilter("ReadFile", this.readToolStripMenuItem.Checked);
			this.RemoveFilter("ReadFileEx", this.readToolStripMenuItem.Checked);
			this.OperationTree = null;
			this.virtualTreeExIOEvents.UpdateRows();
		}
		private void writeToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
		{
			this.RemoveFilter("WriteFile", this.writeToolStripMenuItem.Checked);
			this.RemoveFilter("WriteFileEx", this.writeToolStripMenuItem.Checked);
			this.OperationTree = null;
			this.virtualTreeExIOEvents.UpdateRows();
		}
		private void deleteMenuItem_CheckedChanged(object sender, EventArgs e)
		{
			this.RemoveFilter("DeleteFile", this.deleteMenuItem.Checked);
			this.RemoveFilter("DeleteFileEx", this.deleteMenuItem.Checked);
			this.OperationTree = null;
			this.virtualTreeExIOEvents.UpdateRows();
		}
		private void closeMenuItem_CheckedChanged(object sender, EventArgs e)
		{
			this.RemoveFilter("CloseHandle", this.closeMenuItem.Checked);
			this.OperationTree = null;
			this.virtualTreeExIOEvents.UpdateRows();
		}
		/// <summary>
		/// The item labelled "Other" controls every remaining name below, including the mapping,
		/// locking, encryption and directory calls.
		/// </summary>
		private void moveToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
		{
			this.RemoveFilter("MoveFile", this.moveToolStripMenuItem.Checked);
			this.RemoveFilter("MapViewOfFile", this.moveToolStripMenuItem.Checked);
			this.RemoveFilter("MapViewOfFileEx", this.moveToolStripMenuItem.Checked);
			this.RemoveFilter("MapViewOfFileExNuma", this.moveToolStripMenuItem.Checked);
			this.RemoveFilter("UnmapViewOfFile", this.moveToolStripMenuItem.Checked);
			this.RemoveFilter("LockFile", this.moveToolStripMenuItem.Checked);
			this.RemoveFilter("UnlockFile", this.moveToolStripMenuItem.Checked);
			this.RemoveFilter("EncryptFile", this.moveToolStripMenuItem.Checked);
			this.RemoveFilter("DecryptFile", this.moveToolStripMenuItem.Checked);
			this.RemoveFilter("CreateFileMapping", this.moveToolStripMenuItem.Checked);
			this.RemoveFilter("OpenFileMapping", this.moveToolStripMenuItem.Checked);
			this.RemoveFilter("CreateDirectory", this.moveToolStripMenuItem.Checked);
			this.RemoveFilter("RemoveDirectory", this.moveToolStripMenuItem.Checked);
			this.RemoveFilter("SetCurrentDirectory", this.moveToolStripMenuItem.Checked);

			this.OperationTree = null;
			this.virtualTreeExIOEvents.UpdateRows();
		}
		private void operationFilterDropDownButton_DropDownClosed(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Adds or removes the Data column from HighlightColumns. FilterOut reads the same button's
		/// Checked state to decide whether payload text is searched.
		/// </summary>
		private void searchDataToolStripButton_Click(object sender, EventArgs e)
		{
			if (this.searchDataToolStripButton.Checked)
			{
				if (!virtualTreeExIOEvents.HighlightColumns.Contains(columnIOEvents_Data.Name))
				{
					virtualTreeExIOEvents.HighlightColumns.Add(columnIOEvents_Data.Name);
				}
			}
			else
			{
				if (virtualTreeExIOEvents.HighlightColumns.Contains(columnIOEvents_Data.Name))
				{
					bool result = virtualTreeExIOEvents.HighlightColumns.Remove(columnIOEvents_Data.Name);
				}
			}
		}
		private void toolStripButtonSearchCallstacks_Click(object sender, EventArgs e)
		{
			if (this.toolStripButtonSearchCallstacks.Checked)
			{
				if (!virtualTreeExIOEvents.HighlightColumns.Contains(columnIOEvents_Stack.Name))
				{
					virtualTreeExIOEvents.HighlightColumns.Add(columnIOEvents_Stack.Name);
				}
			}
			else
			{
				if (virtualTreeExIOEvents.HighlightColumns.Contains(columnIOEvents_Stack.Name))
				{
					bool result = virtualTreeExIOEvents.HighlightColumns.Remove(columnIOEvents_Stack.Name);
				}
			}
		}
		/// <summary>
		/// The tooltip shows the full DataString, while the cell itself shows a shortened copy in
		/// which unprintable characters are replaced.
		/// </summary>
		private void virtualTreeExIOEvents_GetToolTipCellData(object sender, GetCellDataEventArgs e)
		{
			if (e.Column == columnIOEvents_Data)
			{
				FileEventRecord tEvent = e.Row.Item as FileEventRecord;
				e.CellData.ToolTip = tEvent?.DataString;
			}
		}
		/// <summary>
		/// Reuses the double-click path; that handler does not read its sender or arguments, so
		/// passing nulls is fine.
		/// </summary>
		private void toolStripButtonShowHexEditor_Click(object sender, EventArgs e)
		{
			virtualTreeExIOEvents_CellDoubleClick(null, null);
		}
		private void virtualTreeExIOEvents_CellDoubleClick(object sender, EventArgs e)
		{
			FileEventRecord tEvent = virtualTreeExIOEvents.SelectedItem as FileEventRecord;
			ShowEventDataInHexEditor(tEvent, true);
		}
		/// <summary>
		/// optionDialog is true for explicit user actions and false for the automatic refresh in
		/// UpdateChart. Records without Data are ignored.
		/// </summary>
		private void ShowEventDataInHexEditor(FileEventRecord rtiIoEvent, bool optionDialog)
		{
			if (rtiIoEvent?.Data == null) return;
			this.host.JobDispatcher.ShowHexView(@"File I/O Data", rtiIoEvent.Data, optionDialog);
		}

		#region IDisposable Members
		/// <summary>
		/// After base disposal, the tree reference is dropped and any payload stream still open,
		/// for example from an interrupted load, is disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}

			base.Dispose(disposing);
			this.virtualTreeExIOEvents = null;
			this.dataFileStream?.Dispose();
			this.dataFileStream = null;
		}

		#endregion

		#region ITimelineView loading
		/// <summary>
		/// Example: "run.xyz" becomes "run.drtis" for the index and "run.drtiod" for the payloads.
		/// The load runs on the thread pool, and renderingJobCounter[0] is decremented when it
		/// finishes.
		/// </summary>
		void ITimelineView.SetSiteFilter(string fileName, int[] renderingJobCounter)
		{
			fileName = Path.ChangeExtension(fileName, this.StatusText);
			string ioDataFileName = Path.ChangeExtension(fileName, this.IoDataFilter);
			this.StartLoad(fileName, ioDataFileName, renderingJobCounter);
		}

		/// <summary>
		/// Called after loading to bind the data that RunLoad stored in ioData to the tree.
		/// </summary>
		void ITimelineView.ClearFilters()
		{
			this.DisplayUIDataAsync();
		}
		/// <summary>
		/// Runs on the calling thread. The Stack and Prefix columns are hidden while
		/// CapturePerformance is set; otherwise the Prefix column follows the grouping button. The
		/// catch swallows binding errors, so EndInit is still reached after a failure.
		/// </summary>
		void DisplayUIDataAsync()
		{
			this.virtualTreeExIOEvents.BeginInit();
			if (this.host.Options.CapturePerformance)
			{
				this.columnIOEvents_Stack.Active = false;
				this.columnIOPrefix.Active = false;
			}
			else
			{
				this.columnIOEvents_Stack.Active = true;
				this.columnIOPrefix.Active = this.toolStripButtonFileIOGroupByStack.Checked;
			}
			try
			{
				this.SetDataSource(this.ioData);
				// Sorting by the current column is applied here because the SortColumnChanged
				// handler sorts the bound list in place and rebinds it.
				this.virtualTreeExIOEvents_SortColumnChanged(null, null);
				// Automatic scroll to the last selection, to maintain scroll position
				this.virtualTreeExIOEvents.FocusRow = this.virtualTreeExIOEvents.SelectedRow;
			}
			catch
			{
				//Ignore Null pointer exception when updating
			}
			this.virtualTreeExIOEvents.EndInit();
		}

		/// <summary>
		/// Only drops the grouped tree; the next grouped view rebuilds it from ioData.
		/// </summary>
		void ITimelineView.ExportData()
		{
			this.ResetGroupedData();
		}

		/// <summary>
		/// Clears the selection, the bound data, the grouped tree and ioData.
		/// </summary>
		void ITimelineView.RefreshChart()
		{
			this.ClearData();
		}
		#endregion

		/// <summary>
		/// The getter builds the grouped tree from ioData the first time it is read after the cache
		/// was cleared, applying the enabled operations and the filter text as they are at that
		/// moment. Assigning null forces a rebuild.
		/// </summary>
		private OperationNode OperationTree
		{
			get
			{
				if (this.traceEventSumsAll != null)
					return this.traceEventSumsAll;

				List<FileEventRecord> events = this.ioData;
				OperationNode root = this.GetTraceEventSum(events);
				this.traceEventSumsAll = root;
				return this.traceEventSumsAll;
			}
			set
			{
				this.traceEventSumsAll = value;
			}
		}

		/// <summary>
		/// Callback for TraceEventPathIterator. If currentNode has no child for the locator,
		/// nodeToMerge is attached as that child. If both the existing child and nodeToMerge are
		/// OperationNode objects, the three totals are added into the existing one. Example:
		/// existing PrimaryValue 3 plus merged 2 gives 5.
		/// </summary>
		private void DoMergeTraceEventSum(IParentTreeNode currentNode, IParentTreeNode nodeToMerge)
		{
			if (!currentNode.LocatorInfo2ChildNodes.ContainsKey(nodeToMerge.LocatorInfo))
			{
				currentNode.LocatorInfo2ChildNodes[nodeToMerge.LocatorInfo] = nodeToMerge;
				return;
			}

			if (!(nodeToMerge is OperationNode fsNode2Merge))
				return;

			if (!(currentNode.LocatorInfo2ChildNodes[fsNode2Merge.LocatorInfo] is OperationNode existingNode))
				return;

			existingNode.PrimaryValue += fsNode2Merge.PrimaryValue;
			existingNode.SecondaryValue += fsNode2Merge.SecondaryValue;
			existingNode.TertiaryValue += fsNode2Merge.TertiaryValue;
		}

		private IStackInfo GetGroupedStackInfo()
		{
			return CommonTools.GetSelectedStackInfo<OperationNode>(this.virtualTreeExIOEvents, false, true);
		}

		/// <summary>
		/// In flat mode the stack is the selected record's StackSite, which is null when nothing or
		/// a non-record is selected. In grouped mode the stack is resolved by CommonTools from the
		/// selected OperationNode.
		/// </summary>
		private IStackInfo GetCurrentlySelectedStackInfo()
		{
			FileEventRecord ioEvent = this.virtualTreeExIOEvents.SelectedItem as FileEventRecord;
			if (!this.toolStripButtonFileIOGroupByStack.Checked)
			{
				return ioEvent?.StackSite;
			}
			return this.GetGroupedStackInfo();
		}

		private void StartLoad(string fileName, string dataFileName, int[] pendingCounter)
		{
			// The lambda captures the arguments; the work-item state is not used.
			bool queued = ThreadPool.QueueUserWorkItem(state => this.RunLoad(fileName, dataFileName, pendingCounter));
		}

		/// <summary>
		/// Exceptions from loading are swallowed, and the shared counter is decremented atomically
		/// either way, so the caller's pending count reaches zero even after a failed load.
		/// </summary>
		private void RunLoad(string filePath, string indexPath, int[] pendingCounter)
		{
			try
			{
				this.ioData = this.LoadXmlAndHandleData(filePath, indexPath);
				this.host.ShowStatusMessage(filePath, this.maximumPosition <= 1);
				this.host.ShowStatusMessage(indexPath, false);
			}
			catch
			{
			}
			Interlocked.Decrement(ref pendingCounter[0]);
		}

		/// <summary>
		/// Loads the slice of the index file that starts at current50MbInterval and is at most
		/// 52428800 bytes long, parses it, and updates the page controls. The grouped cache is
		/// cleared first, so the next grouped view reflects the new slice.
		/// </summary>
		private List<FileEventRecord> LoadXmlAndHandleData(string fileName, string dataFilename)
		{
			this.traceEventSumsAll = null;
			this.currentFileName = fileName;
			this.currentDataFileName = dataFilename;

			if (File.Exists(dataFilename))
			{
				// Opened with a 1 MB buffer and FileShare.ReadWrite. It must be open before the
				// parse loop, because ParseEtwFileIoEvent seeks into it for payloads.
				this.dataFileStream = new FileStream(dataFilename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1048576); // 1MB Buffer
			}
			List<FileEventRecord> dataList = new List<FileEventRecord>();

			// no data, no load
			if (!File.Exists(fileName)) return dataList;

			// Check if file is over 50MB, Prepare for slicing
			long fileLength = new FileInfo(fileName).Length;
			int fileOver50 = 0;
			// 52428800 is 50 × 1024 × 1024, the same page size used by the page buttons and the
			// position arithmetic below.
			if (fileLength > 52428800L)
			{
				isLargeFile = true;
				fileOver50 = 52428800;
			}
			else
			{
				fileOver50 = (int)fileLength;
			}

			// fileOver50 goes in as the byte count to read and is passed by ref, so the value
			// ReadLastLines leaves in it feeds maximum50MbInterval.
			string fileContent = this.host.CommonTools.ReadLastLines(true, fileName, current50MbInterval, 0, ref fileOver50);
			maximum50MbInterval = fileOver50 + current50MbInterval;

			// Update nav button info
			int currentPosition = 1 + (int)Math.Floor((double)current50MbInterval / (double)(1024 * 1024 * 50));
			int pageCount = 1 + (int)Math.Floor((double)fileLength / (double)(1024 * 1024 * 50));
			this.maximumPosition = pageCount;

			Action updateSetter = (() =>
			{
				UpdatePagingControls(currentPosition, pageCount);
			});

			// Update the nav label info:
			if (Created) UiHelper.InvokeAsync(this, updateSetter);

			string[] splittedStruct = fileContent.Split('\n');

			RtaProgressInfo p = this.host.UpdateProgressStart(@"Processing File I/O...");
			p.TotalCount = splittedStruct.Length;

			// Each line has '\r' and trailing '\0' trimmed before it is split on tabs. Lines with
			// fewer than four fields are skipped, and a line that throws while parsing is dropped
			// without stopping the loop.
			foreach (string str in splittedStruct)
			{
				try
				{
					string[] sPart = str.TrimEnd('\r').TrimEnd('\0').Split('\t');
					if (sPart.Length < 4)
					{
						p.AddProgress(1);
						continue;
					}
					FileEventRecord tevent = this.ParseEtwFileIoEvent(sPart);
					dataList.Add(tevent);

					continue;
				}
				catch
				{
					continue;
				}
				finally
				{
					p.AddProgress(1);
				}
			}

			this.dataFileStream?.Close();
			this.dataFileStream = null;

			// End the progress indicator:
			p.EndProgress();

			return dataList;
		}

		/// <summary>
		/// Example: page 1 of 3 enables Next and disables Prev. With more than one page, the Time
		/// column sorts ascending and the position controls are shown; a single page restores the
		/// descending sort and hides them.
		/// </summary>
		private void UpdatePagingControls(int pageIndex, int pageCount)
		{
			this.toolStripButtonPageIncrement.Enabled = pageIndex < pageCount;
			this.toolStripButtonPageDecrement.Enabled = pageIndex != 1;
			if (pageCount > 1)
			{
				this.columnIOEvents_Time.SortDirection = ListSortDirection.Ascending;
				this.toolStripLabelMaxPosition.Text = string.Format("of {0}", pageCount);
				this.toolStripLabelCurrentPosition.Text = string.Format("{0}", pageIndex);
				this.toolStripLabelMaxPosition.Visible = true;
				this.toolStripButtonPageIncrement.Visible = true;
				this.toolStripButtonPageDecrement.Visible = true;
				this.toolStripLabelCurrentPosition.Visible = true;
				this.toolStripSeparator18.Visible = true;
				return;
			}

			this.columnIOEvents_Time.SortDirection = ListSortDirection.Descending;
			this.toolStripLabelMaxPosition.Visible = false;
			this.toolStripButtonPageIncrement.Visible = false;
			this.toolStripButtonPageDecrement.Visible = false;
			this.toolStripLabelCurrentPosition.Visible = false;
			this.toolStripSeparator18.Visible = false;
		}

		/// <summary>
		/// Field layout: 0 is the timestamp, 1 the operation code and 2 the duration. For codes 1
		/// and 6, field 3 is the path, then the stack id, error code and thread id follow. Other
		/// codes put the length in field 3 and the path in field 4, then the stack id, error code
		/// and thread id, followed by either inline data in field 8 or a size and an offset in
		/// fields 8 and 9. Time is stored relative to the host's LoadTimeOffset.
		/// </summary>
		private FileEventRecord ParseEtwFileIoEvent(string[] sPart)
		{
			// Create Tracing Object:
			long sPartTime = CommonTools.CreateLongFromString(sPart[0]);
			FileEventRecord rtiIoEvent = new FileEventRecord
			{
				AbsoluteTime = this.host.ToDateTime(sPartTime),
				Time = sPartTime - this.host.LoadTimeOffset,
				Operation = CommonTools.CreateLongFromString(sPart[1]),
				Duration = CommonTools.CreateLongFromString(sPart[2])
			};

			if (rtiIoEvent.Operation == 7L)
			{
				rtiIoEvent.Operation++;
				rtiIoEvent.Operation--;
			}

			// Open operations carry no number of bytes transferred
			if (rtiIoEvent.Operation == 1L || rtiIoEvent.Operation == 6L)
			{
				// Length stays 0 for these two codes, which is what grouped totals and the Length
				// sort then see.
				rtiIoEvent.Length = 0;

				// So, parse path and stack:
				rtiIoEvent.FileName = sPart[3];

				if (sPart.Length > 4)
				{
					uint stackId = (uint)CommonTools.CreateLongFromString(sPart[4]);
					// A known stack id returns the host's shared SiteInfo, id 0 gives null, and
					// any other id gets a new SiteInfo that carries only SiteId. Setting SkipLevel
					// below therefore changes the shared instance in the host's map.
					SiteInfo site = this.host.StackSiteId2SiteInfo.ContainsKey(stackId) ? this.host.StackSiteId2SiteInfo[stackId] : (stackId == 0) ? null : new SiteInfo { SiteId = stackId };
					if (site != null)
					{
						if (this.host.Options.CaptureNativeFunctions)
							site.SkipLevel = 3;
					}

					rtiIoEvent.StackSite = site;
				}

				if (sPart.Length > 5)
				{
					if (sPart[5].Length > 0)
					{
						// error code:
						int errorCode = (int)CommonTools.CreateLongFromString(sPart[5]);
						rtiIoEvent.ErrorCode = errorCode;
					}
				}

				if (sPart.Length > 6 && sPart[6].Length > 0)
				{
					rtiIoEvent.ThreadId = CommonTools.CreateLongFromString(sPart[6]);
				}

				return rtiIoEvent;
			}

			// Data-access records carry their byte count in field 3, so every later field is
			// shifted by one compared with the branch above.
			rtiIoEvent.Length = CommonTools.CreateLongFromString(sPart[3]);

			// So, parse path and stack:
			rtiIoEvent.FileName = sPart[4];

			if (sPart.Length > 5)
			{
				uint stackId = (uint)CommonTools.CreateLongFromString(sPart[5]);
				SiteInfo site = this.host.StackSiteId2SiteInfo.ContainsKey(stackId) ? this.host.StackSiteId2SiteInfo[stackId] : (stackId == 0) ? null : new SiteInfo { SiteId = stackId };
				if (site != null)
				{
					if (this.host.Options.CaptureNativeFunctions)
						site.SkipLevel = 3;
				}

				rtiIoEvent.StackSite = site;
			}

			if (sPart.Length > 6)
			{
				if (sPart[6].Length > 0)
				{
					// error code:
					int errorCode = (int)CommonTools.CreateLongFromString(sPart[6]);
					rtiIoEvent.ErrorCode = errorCode;
				}
			}

			if (sPart.Length > 7)
			{
				if (sPart[7].Length > 0)
				{
					rtiIoEvent.ThreadId = CommonTools.CreateLongFromString(sPart[7]);
				}
			}

			// With ten or more fields, the payload is read from the data file using field 8 as the
			// size and field 9 as the offset, but only when that file was opened. With exactly
			// nine fields, field 8 holds the payload inline.
			if (sPart.Length > 9)
			{
				if (this.dataFileStream != null)
				{
					// Read offset and size of the data directly from the data file
					int dSize = (int)CommonTools.CreateLongFromString(sPart[8]);
					long dOffset = CommonTools.CreateLongFromString(sPart[9]);
					byte[] dBytes = new byte[dSize];

					var l = this.dataFileStream.Seek(dOffset, SeekOrigin.Begin);
					var r = this.dataFileStream.Read(dBytes, 0, dSize);

					rtiIoEvent.Data = dBytes;
					// Encoding.ASCII turns bytes above 127 into '?', so DataString is a display
					// and search form; Data keeps the exact bytes.
					rtiIoEvent.DataString = Encoding.ASCII.GetString(dBytes);
				}
			}
			else if (sPart.Length > 8)
			{
				// Inline data:
				if (sPart[8].Length > 0)
				{
					// Inline payloads are stored as the ASCII bytes of the field text, so Data and
					// DataString match here.
					rtiIoEvent.Data = Encoding.ASCII.GetBytes(sPart[8]);
					rtiIoEvent.DataString = sPart[8];
				}
			}

			return rtiIoEvent;
		}


		#region Tree children
		/// <summary>
		/// In flat mode only the level-0 row gets children: its Item is the bound list, which is
		/// filtered into a new list. A record is kept when its operation is enabled and FilterOut
		/// returns true. In grouped mode GroupFileEventsByStack supplies the rows.
		/// </summary>
		private void virtualTreeExIOEvents_GetChildren(object sender, GetChildrenEventArgs e)
		{
			if (this.toolStripButtonFileIOGroupByStack.Checked)
				this.GroupFileEventsByStack(sender, e);
			else
			{
				if (e.Row.Level == 0)
				{
					List<FileEventRecord> newIoEvents = new List<FileEventRecord>();
					List<FileEventRecord> eventList = e.Row.Item as List<FileEventRecord>;
					if (eventList == null) return;

					string filter = this.host.CommonTools.GetFilterText(toolStripTextBoxFilterIOEvents);
					double nrEventsTotal = eventList.Count;
					double cEvent = 0.0;

					RtaProgressInfo p = this.host.UpdateProgressStart(@"I/O processing...");

					// Iterate all events and apply filter settings:
					foreach (FileEventRecord ev in eventList)
					{
						if (!this.enabledTooltips.Contains(ev.OperationName))
							continue;

						if (FilterOut(ev, filter))
						{
							newIoEvents.Add(ev);
						}
						cEvent++;
						p.ChangeProgress(cEvent / nrEventsTotal);
					}
					p.EndProgress();

					e.Children = newIoEvents;
				}
			}
		}

		/// <summary>
		/// Level 0 gets a single child, the OperationTree root, which triggers the lazy build.
		/// Level 1 rows are expanded automatically. Deeper rows get their node's children sorted by
		/// the current sort column.
		/// </summary>
		private void GroupFileEventsByStack(object sender, GetChildrenEventArgs e)
		{
			this.virtualTreeExIOEvents.UseHierachicSelection = true;
			if (e.Row.Level == 0)
			{
				List<OperationNode> eventList = new List<OperationNode>() { this.OperationTree };
				e.Children = eventList;
				return;
			}
			else if (e.Row.Level == 1)
			{
				e.Row.Expand();
			}

			if (!(e.Row.Item is OperationNode ioEventParent))
				return;

			// I/O events are nested per StackInfo.
			List<OperationNode> sites = new List<OperationNode>(ioEventParent.LocatorInfo2ChildNodes.Values.OfType<OperationNode>());
			this.SortGroupedFileEvents(sites);
			e.Children = sites;
		}
		#endregion

		#region Private Functions
		/// <summary>
		/// Returns true when the record should be shown. Records outside timeRange are hidden. With
		/// instant filtering on, or when ShowAllEvents accepts the text, all remaining records are
		/// kept and the text is used only for highlighting. Otherwise the text is wrapped as
		/// "*text*" and matched, in lower case, against the operation, the path, the payload and
		/// the stack in turn. Example: "log" becomes "*log*", which matches "c:\temp\app.log".
		/// </summary>
		private bool FilterOut(FileEventRecord record, string filter)
		{
			if (this.timeRange != null) if (record.AbsoluteTime < this.timeRange.StartTime || record.AbsoluteTime > this.timeRange.EndTime) return false;
			if (this.toolStripButtonIOInstantFilter.Checked) return true; //Filter applied via ToolstripText
			if (CommonTools.ShowAllEvents(filter)) return true;

			// Filter out all if search does not match:
			string actualFilter = "*" + filter.ToLower() + "*";

			bool shouldSearchData = searchDataToolStripButton.Checked;
			bool shouldSearchCallStack = toolStripButtonSearchCallstacks.Checked;
			bool show = false;
			if ((record.OperationName != null) && (Utility.IsMatch(actualFilter, record.OperationName.ToLower())))
			{
				show = true;
			}
			else if ((record.FileName != null) && (Utility.IsMatch(actualFilter, record.FileName.ToLower())))
			{
				show = true;
			}
			else if (shouldSearchData && (record.Data != null) && (Utility.IsMatch(actualFilter, record.DataString.ToLower())))
			{
				show = true;
			}
			else if (shouldSearchCallStack)
			{
				// The call stack is matched like the fields above: lowered, with the wildcard form.
				string stackString = this.host.CommonTools.GetStackText(record.StackSite, 40, null);
				if (Utility.IsMatch(actualFilter, stackString.ToLower()))
					show = true;
				else
					show = false;
			}
			return show;
		}



		/// <summary>
		/// Cells are chosen by matching the column's Name string, so renaming a designer column
		/// means changing its case label too. Exceptions from missing data are swallowed and leave
		/// the cell empty.
		/// </summary>
		private void operationColumn_Query(object sender, GetCellDataEventArgs e)
		{
			try
			{
				if (this.toolStripButtonFileIOGroupByStack.Checked)
					this.traceOperationColumn_Query(sender, e);
				else
				{
					e.CellData.OddStyle.CompatibleTextRendering = false;
					e.CellData.EvenStyle.CompatibleTextRendering = false;

					FileEventRecord rtiIoEvent = e.Row.Item as FileEventRecord;
					if (rtiIoEvent == null) return;

					string columnName_ = e.Column.Name;
					switch (columnName_)
					{
						case "columnIOEvents_AbsoluteTime":
						{
							e.CellData.Value = rtiIoEvent.AbsoluteTime.ToString("HH:mm:ss.ffffff");
							break;
						}
						case "columnIOEvents_Time":
						{
							// Converts clock ticks to milliseconds. Example: Time 25000 at
							// ClockSpeed 10000000 gives 2.5 ms, shown as "2.50".
							double showStamp_ = rtiIoEvent.Time / (double)this.host.ClockSpeed * 1000.0;
							e.CellData.Value = showStamp_;
							e.CellData.Format = "{0:N2}";

							// Do we have an error regarding file?
							if (rtiIoEvent.ErrorCode > 0 || rtiIoEvent.FileName.Contains("ffffffff"))
							{
								e.CellData.EvenStyle = new Style(e.CellData.EvenStyle);
								e.CellData.OddStyle = e.CellData.EvenStyle;
								e.CellData.EvenStyle.BackColor = Color.Red;
								int lastError_ = rtiIoEvent.ErrorCode;
								string lastErrorStr_ = new System.ComponentModel.Win32Exception(lastError_).Message + string.Format(@"({0})", lastError_);
								e.CellData.ToolTip = @"LastError: " + lastErrorStr_;
							}

							break;
						}
						case "columnThreadId":
						{
							// The value shown is whatever the host's GetFunctionNameById returns
							// for the thread id.
							e.CellData.Value = this.host.GetFunctionNameById(rtiIoEvent.ThreadId);
							break;
						}
						case "columnIOEvents_Operation":
						{
							e.CellData.Value = rtiIoEvent.OperationName;
							break;
						}
						case "columnIOEvents_ErrorCode":
						{
							if (rtiIoEvent.ErrorCode != 0)
							{
								int lastError_ = rtiIoEvent.ErrorCode;
								string lastErrorStr_ = new System.ComponentModel.Win32Exception(lastError_).Message + string.Format(@"({0})", lastError_);
								e.CellData.Value = lastErrorStr_;
							}

							break;
						}
						case "columnIOEvents_Length":
						{
							// The byte count is shown only for records that report IsDataAccess.
							if (!rtiIoEvent.IsDataAccess) break;

							e.CellData.Value = rtiIoEvent.Length;
							e.CellData.Format = "{0:N0}";
							break;
						}
						case "columnIOEvents_Data":
						{
							// When the cell's Error field is "Export", the untrimmed DataString is
							// returned instead of the shortened display text.
							if (e.CellData.Error == @"Export")
							{
								e.CellData.Value = rtiIoEvent.DataString;
								break;
							}

							if (string.IsNullOrEmpty(rtiIoEvent.DataString)) break;

							int columnWidth = columnIOEvents_Data.Width;
							float fontSize = this.virtualTreeExIOEvents.Font.Size;
							// The character budget is twice the column width divided by the font
							// size. Example: width 200 and size 8.25 give 48 characters.
							// Characters below 32 or between 127 and 159 are replaced by '.'.
							int charactersShown = Math.Min(rtiIoEvent.DataString.Length, (int)((2 * columnWidth) / fontSize));

							string trimmedString = new string(rtiIoEvent.DataString.Substring(0, charactersShown).Select(c =>
								(c >= 32 && c <= 126 || c >= 160) ? c : '.').ToArray());
							e.CellData.Value = trimmedString;

							break;
						}
						case "columnIOEvents_Path":
						{
							e.CellData.Value = rtiIoEvent.FileName;
							break;
						}
						case "columnIOEvents_Duration":
						{
							double showDuration_ = rtiIoEvent.Duration / (double)this.host.ClockSpeed * 1000.0;
							e.CellData.Value = showDuration_;
							e.CellData.Format = "{0:N4}";
							break;
						}
						case "columnIOEvents_Stack":
						{
							string stackText = this.host.CommonTools.GetStackText(rtiIoEvent.StackSite, 40, null);
							if (string.IsNullOrEmpty(stackText)) break;

							// The tooltip keeps the full stack text while the cell value goes
							// through CreateSameSymbolIfSmale; the first frame is also passed to
							// SetCellDataUndName when the stack has one.
							e.CellData.Value = CommonTools.CreateSameSymbolIfSmale(stackText);
							if (rtiIoEvent.StackSite.Stack.Count > 0)
								this.host.CommonTools.SetCellDataUndName(e, rtiIoEvent.StackSite.Stack[0]);
							e.CellData.ToolTip = stackText;
							break;
						}
						case "columnIOEvents_StackID":
						{
							// Reads SiteId from the StackSite; if StackSite is null the resulting
							// exception is swallowed by the outer catch and the cell stays empty.
							uint stackId = rtiIoEvent.StackSite.SiteId;
							e.CellData.Value = stackId;

							break;
						}
					}
				}
			}
			catch
			{
				//Ignore Null pointer exception when updating
			}
		}

		/// <summary>
		/// Cell values for grouped mode. Rows at level 1 or above show "&lt;All&gt;" for the
		/// operation and the stack, and their Length shows the TertiaryValue total. The node for
		/// events without a stack shows "&lt;not captured&gt;" in the stack column.
		/// </summary>
		private void traceOperationColumn_Query(object sender, GetCellDataEventArgs e)
		{
			try
			{
				this.host.CommonTools.SetDefaultColors(e);
				e.CellData.OddStyle.CompatibleTextRendering = false;
				e.CellData.EvenStyle.CompatibleTextRendering = false;

				OperationNode statInfo = e.Row.Item as OperationNode;
				if (statInfo == null)
					return;
				switch (e.Column.Name)
				{
					case "columnIOPrefix":
					{
						CommonTools.SetPrefixCellData(e, false);
						break;
					}
					case "columnIOEvents_Operation":
					{
						if (e.Row.Level <= 1)
							e.CellData.Value = "<All>";
						else
						{
							if (statInfo == this.traceEventSumRoot)
							{
								e.CellData.Value = "<All>";
								break;
							}

							e.CellData.Value = statInfo.OperationName;
						}
						break;
					}
					case "columnIOEvents_Length":
					{
						if (e.Row.Level <= 1)
						{
							// Level 0 and level 1 rows show the length total without checking the
							// node's Operation, unlike deeper rows below.
							e.CellData.Value = statInfo.TertiaryValue;
							e.CellData.Format = "{0:N0}";
						}
						else
						{
							if (statInfo.Operation == 1u || statInfo.Operation == 6u)
								break;

							e.CellData.Value = statInfo.TertiaryValue;
							e.CellData.Format = "{0:N0}";
						}
						break;
					}
					case "columnIOEvents_Duration":
					{
						// SecondaryValue is the summed duration in ticks, converted to
						// milliseconds as in flat mode.
						double showDuration_ = statInfo.SecondaryValue / (double)this.host.ClockSpeed * 1000.0;
						e.CellData.Value = showDuration_;
						e.CellData.Format = "{0:N4}";
						break;
					}
					case "columnIOEvents_Count":
					{
						// PrimaryValue is the number of events counted into this node.
						e.CellData.Value = statInfo.PrimaryValue;
						e.CellData.Format = "{0:N0}";
						break;
					}
					case "columnIOEvents_Stack":
					{
						try
						{
							bool isInteropMethod = false;
							if (e.Row.Level == 1)
								e.CellData.Value = "<All>";
							else if (statInfo == this.traceEventSumRoot)
							{
								e.CellData.Value = "<not captured>";
							}
							else
							{
								string funcName = CommonTools.GetLocatorInfoName(ref isInteropMethod, null, statInfo.LocatorInfo, true);
								e.CellData.Value = funcName;

								if (statInfo.LocatorInfo.FunctionInfo != null)
									this.host.CommonTools.SetCellDataUndName(e, statInfo.LocatorInfo.FunctionInfo);
							}
						}
						catch
						{
							// Ignore null pointer exception when updating
						}
						break;
					}
				}
			}
			catch
			{
				//Ignore Null pointer exception when updating
			}
		}


		/// <summary>
		/// Sorts sibling nodes in place by the current column; result flips the order for a
		/// descending sort. Columns not listed here leave the order unchanged.
		/// </summary>
		private void SortGroupedFileEvents(List<OperationNode> traceEvents)
		{
			if (traceEvents == null)
				return;

			int result = (this.virtualTreeExIOEvents.SortColumn.SortDirection == ListSortDirection.Ascending) ? 1 : -1;
			string sortName = this.virtualTreeExIOEvents.SortColumn.Name;
			if (sortName == "columnIOEvents_Count")
			{
				traceEvents.Sort(delegate (OperationNode a, OperationNode b) { return Math.Sign(a.PrimaryValue - b.PrimaryValue) * result; });
			}
			else if (sortName == "columnIOEvents_Operation")
			{
				traceEvents.Sort(delegate (OperationNode a, OperationNode b) { return string.CompareOrdinal(a.OperationName, b.OperationName) * result; });
			}
			else if (sortName == "columnIOEvents_Length")
			{
				traceEvents.Sort(delegate (OperationNode a, OperationNode b)
				{
					// Nodes that both have a length compare by TertiaryValue. When exactly one
					// lacks a length, it goes first in an ascending sort and last in a descending
					// one; two nodes without a length compare equal.
					int lengthOrder = Math.Sign(a.TertiaryValue - b.TertiaryValue) * result;
					bool aHasLength = a.Operation != 1u && a.Operation != 6u;
					bool bHasLength = b.Operation != 1u && b.Operation != 6u;
					if (aHasLength && bHasLength)
						return lengthOrder;
					if (aHasLength == bHasLength)
						return 0;
					if (!aHasLength)
						return -1 * result;
					return result;
				});
			}
			else if (sortName == "columnIOEvents_Duration")
			{
				traceEvents.Sort(delegate (OperationNode a, OperationNode b) { return Math.Sign(a.SecondaryValue - b.SecondaryValue) * result; });
			}
			else if (sortName == "columnIOEvents_StackID" || sortName == "columnIOEvents_Stack")
			{
				traceEvents.Sort(delegate (OperationNode a, OperationNode b)
					 {
						 bool interop = false;

						 // Both nodes are compared by their resolved locator names, ordinally.
						 string x = CommonTools.GetLocatorInfoName(ref interop, null, a.LocatorInfo, true);
						 string y = CommonTools.GetLocatorInfoName(ref interop, null, b.LocatorInfo, true);
						 return String.CompareOrdinal(x, y) * result;
					 });
			}
		}

		/// <summary>
		/// Sorts the bound record list in place by the current column and rebinds it. Any
		/// exception, such as a comparer hitting a null field, is swallowed and leaves the list as
		/// it was at that point.
		/// </summary>
		private void virtualTreeExIOEvents_SortColumnChanged(object sender, EventArgs e)
		{
			try
			{
				List<FileEventRecord> _fileIOData = this.virtualTreeExIOEvents.DataSource as List<FileEventRecord>;
				if (_fileIOData == null) return;
				int result = (this.virtualTreeExIOEvents.SortColumn.SortDirection == ListSortDirection.Ascending) ? 1 : -1;
				string sortName = this.virtualTreeExIOEvents.SortColumn.Name;
				if (sortName == "columnIOEvents_Time" || sortName == "columnIOEvents_AbsoluteTime")
				{
					// timing markers
					_fileIOData.Sort(delegate (FileEventRecord a, FileEventRecord b) { return Math.Sign(a.Time - b.Time) * result; });
				}
				else if (sortName == "columnThreadId")
				{
					// Threads found in host.ThreadList come before unknown ones in ascending
					// order. Two known threads compare by Rank, then by Time; two unknown threads
					// compare by ThreadId, then by Time.
					_fileIOData.Sort(delegate (FileEventRecord a, FileEventRecord b)
					{
						ThreadInfo athread = this.host.ThreadList.FirstOrDefault(e1 => e1.ThreadId == a.ThreadId);
						ThreadInfo bthread = this.host.ThreadList.FirstOrDefault(e1 => e1.ThreadId == b.ThreadId);
						if (athread == null && bthread == null)
						{
							if (a.ThreadId == b.ThreadId)
								return Math.Sign(a.Time - b.Time) * result;
							else
								return Math.Sign(a.ThreadId - b.ThreadId) * result;
						}
						if (athread == null)
							return result;
						if (bthread == null)
							return -result;
						if (athread.Rank == bthread.Rank)
							return Math.Sign(a.Time - b.Time) * result;
						else
							return Math.Sign(athread.Rank - bthread.Rank) * result;
					});
				}
				else if (sortName == "columnIOEvents_Operation")
				{
					_fileIOData.Sort(delegate (FileEventRecord a, FileEventRecord b) { return string.CompareOrdinal(a.OperationName, b.OperationName) * result; });
				}
				else if (sortName == "columnIOEvents_Path")
				{
					_fileIOData.Sort(delegate (FileEventRecord a, FileEventRecord b) { return string.CompareOrdinal(a.FileName, b.FileName) * result; });
				}
				else if (sortName == "columnIOEvents_Length")
				{
					_fileIOData.Sort(delegate (FileEventRecord a, FileEventRecord b) { return Math.Sign(a.Length - b.Length) * result; });
				}
				else if (sortName == "columnIOEvents_ErrorCode")
				{
					// Error Code
					_fileIOData.Sort(delegate (FileEventRecord a, FileEventRecord b) { return Math.Sign(a.ErrorCode - b.ErrorCode) * result; });
				}
				else if (sortName == "columnIOEvents_Duration")
				{
					_fileIOData.Sort(delegate (FileEventRecord a, FileEventRecord b) { return Math.Sign(a.Duration - b.Duration) * result; });
				}
				else if (sortName == "columnIOEvents_StackID")
				{
					_fileIOData.Sort(delegate (FileEventRecord a, FileEventRecord b)
					{
						int aid = 0;
						int bid = 0;
						// Records without a StackSite sort as stack id 0.
						if (a.StackSite != null) aid = (int)a.StackSite.SiteId;
						if (b.StackSite != null) bid = (int)b.StackSite.SiteId;
						return Math.Sign(aid - bid) * result;
					});
				}
				else if (sortName == "columnIOEvents_Stack")
				{
					_fileIOData.Sort(delegate (FileEventRecord a, FileEventRecord b)
					{
						string aString = string.Empty;
						string bString = string.Empty;

						// The sort key is the first frame's fully qualified method name, or empty
						// when it is missing. Ties are ordered by Time ascending, whatever the
						// sort direction.
						if (a != null && a.StackSite?.IPStack?.Count > 0) aString = a.StackSite.IPStack[0].FunctionInfo?.FullQualifiedMethodName ?? string.Empty;
						if (b != null && b.StackSite?.IPStack?.Count > 0) bString = b.StackSite.IPStack[0].FunctionInfo?.FullQualifiedMethodName ?? string.Empty;

						int r = string.Compare(aString, bString);
						if (r == 0)
							return Math.Sign(a.Time - b.Time);

						return r * result;
					});
				}

				// Reassigning the same list makes the tree take up the new order.
				this.virtualTreeExIOEvents.DataSource = _fileIOData;
			}
			catch { }
		}
		#endregion

		/// <summary>
		/// The highlight text changes at once, but filtering waits for a fresh one-shot timer: 100
		/// ms with instant filtering, 500 ms otherwise. Each keystroke disposes the pending timer
		/// and starts a new one.
		/// </summary>
		private void toolStripTextBoxFilterIOEvents_TextChanged(object sender, EventArgs e)
		{
			this.virtualTreeExIOEvents.HighlightText = this.toolStripTextBoxFilterIOEvents.Text;
			if (this.filterHoldbackTimer != null)
			{
				this.filterHoldbackTimer.Stop();
				this.filterHoldbackTimer.Dispose();
			}

			this.filterHoldbackTimer = new System.Windows.Forms.Timer
			{
				Interval = this.toolStripButtonIOInstantFilter.Checked ? 100 : 500,
			};
			this.filterHoldbackTimer.Tick += this.filterHoldbackTimer_Tick;
			this.filterHoldbackTimer.Start();
		}

		/// <summary>
		/// The timer is stopped so it fires only once. The grouped cache is dropped because
		/// GetTraceEventSum uses the filter text, and a null sender selects the instant-filter path
		/// below.
		/// </summary>
		private void filterHoldbackTimer_Tick(object sender, EventArgs e)
		{
			this.traceEventSumsAll = null;
			this.filterHoldbackTimer.Stop();
			this.MgrCallback_UiControlsFilterChanged(null, null);
		}

		#region Work with the background content
		/// <summary>
		/// With instant filtering on and a null sender, which is the timer path, FilterOut keeps
		/// every row, so only the row data is refreshed for highlighting. The CheckedChanged
		/// handler passes a non-null sender and so rebuilds all rows.
		/// </summary>
		private void MgrCallback_UiControlsFilterChanged(object sender, EventArgs e)
		{
			try
			{
				var p = this.host; p?.ProgressIndicator?.BeginWait(this);

				// Only refresh the row data for instant filtering from the text box.
				if (this.toolStripButtonIOInstantFilter.Checked && sender == null)
				{
					this.virtualTreeExIOEvents.UpdateRowData();
				}
				else
				{
					this.virtualTreeExIOEvents.UpdateRows();
				}
			}
			finally
			{
				this.host?.ProgressIndicator?.EndWait(this);
			}
		}

		private void ClearData()
		{
			this.virtualTreeExIOEvents.SelectedItem = null;
			this.virtualTreeExIOEvents.DataSource = null;
			this.virtualTreeExIOEvents.UpdateRows();
			this.traceEventSumsAll = null;
			this.ioData = null;
		}

		private void SetDataSource(List<FileEventRecord> events)
		{
			this.virtualTreeExIOEvents.DataSource = events;
		}

		/// <summary>
		/// Clears the cached tree and starts a new node for events without a stack; the next
		/// OperationTree read rebuilds both.
		/// </summary>
		private void ResetGroupedData()
		{
			this.traceEventSumsAll = null;
			this.traceEventSumRoot = new OperationNode();
		}

		/// <summary>
		/// Runs on a thread-pool thread. In flat mode the selected records' times are used. In
		/// grouped mode the site ids gathered by CollectSiteStack from the selected nodes select
		/// every record in ioData that passes FilterOut and has one of those ids. Exceptions are
		/// swallowed, so a failed update leaves the chart unchanged.
		/// </summary>
		private void UpdateCursor(object state)
		{
			try
			{
				List<DateTime> selectedTimes;
				if (!this.toolStripButtonFileIOGroupByStack.Checked)
				{
					selectedTimes = this.virtualTreeExIOEvents.SelectedItems.OfType<FileEventRecord>().Select(ev => ev.AbsoluteTime).ToList();
				}
				else
				{
					List<uint> siteIds = this.virtualTreeExIOEvents.SelectedItems.OfType<OperationNode>()
						.SelectMany<OperationNode, SiteInfo>(this.CollectSiteStack<OperationNode>)
						.Where(site => site != null)
						.Select(site => site.SiteId)
						.ToList();
					string filterText = this.host.CommonTools.GetFilterText(this.toolStripTextBoxFilterIOEvents);
					selectedTimes = this.ioData
						.Where(ev => this.FilterOut(ev, filterText))
						.Where(ev => ev.StackSite != null && siteIds.Contains(ev.StackSite.SiteId))
						.Select(ev => ev.AbsoluteTime)
						.ToList();
				}

				// Chart and hex-view updates must run on the UI thread, so they are marshalled
				// there synchronously.
				UiHelper.InvokeSynchronously(this, () => this.UpdateChart(selectedTimes));
			}
			catch
			{
			}
		}

		/// <summary>
		/// Inside the host's chart lock, the previous times go to HighlightRanges before the field
		/// is overwritten, and then the new times are highlighted. Reversing those two steps would
		/// pass the new list in both calls.
		/// </summary>
		private void UpdateChart(List<DateTime> selectedTimes)
		{
			this.ShowEventDataInHexEditor(this.virtualTreeExIOEvents.SelectedItem as FileEventRecord, false);
			lock (this.host.ChartSyncObject)
			{
				this.host.HighlightRanges(this.selectedFileIoEventsAbsTime, this.SelectionColor);
				this.selectedFileIoEventsAbsTime = selectedTimes;
				this.host.HighlightTimes(selectedTimes, this.SelectionColor);
			}
			this.ShowTriggerStack();
		}
		#endregion

		#region Toolbar Events
		private void toolStripButtonIOInstantFilter_CheckedChanged(object sender, EventArgs e)
		{
			this.MgrCallback_UiControlsFilterChanged(sender, e);
		}

		/// <summary>
		/// Example: offset 52428800 becomes 0 and page 1 is reloaded. If the offset would go below
		/// 0, it is clamped to 0 and nothing is reloaded. The reload runs synchronously on the UI
		/// thread.
		/// </summary>
		private void toolStripButtonPageDecrement_Click(object sender, EventArgs e)
		{
			int pageSize = 52428800;
			this.current50MbInterval -= pageSize;
			if (this.current50MbInterval < 0L)
			{
				this.current50MbInterval = 0L;
				return;
			}

			this.ResetGroupedData();
			List<FileEventRecord> events = this.LoadXmlAndHandleData(this.currentFileName, this.currentDataFileName);
			this.ioData = events;
			this.virtualTreeExIOEvents.SuspendLayout();
			this.SetDataSource(events);
			this.virtualTreeExIOEvents_SortColumnChanged(null, null);
			this.virtualTreeExIOEvents.FocusRow = this.virtualTreeExIOEvents.SelectedRow;
			this.virtualTreeExIOEvents.ResumeLayout();
		}

		/// <summary>
		/// There is no upper bound check here; the last page is reached only because
		/// UpdatePagingControls disables this button when pageIndex equals pageCount.
		/// </summary>
		private void toolStripButtonPageIncrement_Click(object sender, EventArgs e)
		{
			this.ResetGroupedData();
			int pageSize = 52428800;
			this.current50MbInterval += pageSize;
			List<FileEventRecord> events = this.LoadXmlAndHandleData(this.currentFileName, this.currentDataFileName);
			this.ioData = events;
			this.virtualTreeExIOEvents.SuspendLayout();
			this.SetDataSource(events);
			this.virtualTreeExIOEvents_SortColumnChanged(null, null);
			this.virtualTreeExIOEvents.FocusRow = this.virtualTreeExIOEvents.SelectedRow;
			this.virtualTreeExIOEvents.ResumeLayout();
		}

		/// <summary>
		/// Switches the visible columns between the flat and grouped layouts. Grouping sorts by
		/// Length, makes Stack the main column and builds the tree eagerly through the
		/// OperationTree getter; ungrouping restores the Time sort.
		/// </summary>
		private void toolStripButtonFileIOGroupByStack_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				var p = this.host; p?.ProgressIndicator?.BeginWait(this);

				// the prefix and count columns are only displayed if the events are grouped by stack.
				this.columnIOPrefix.Active = this.toolStripButtonFileIOGroupByStack.Checked;
				this.columnIOEvents_Count.Active = this.toolStripButtonFileIOGroupByStack.Checked;
				this.columnIOEvents_Time.Active = !this.toolStripButtonFileIOGroupByStack.Checked;
				this.columnIOEvents_AbsoluteTime.Active = !this.toolStripButtonFileIOGroupByStack.Checked;
				this.columnThreadId.Active = !this.toolStripButtonFileIOGroupByStack.Checked;
				this.columnIOEvents_Path.Active = !this.toolStripButtonFileIOGroupByStack.Checked;
				this.columnIOEvents_Data.Active = !this.toolStripButtonFileIOGroupByStack.Checked;
				this.columnIOEvents_ErrorCode.Active = !this.toolStripButtonFileIOGroupByStack.Checked;

				if (this.toolStripButtonFileIOGroupByStack.Checked)
				{
					this.virtualTreeExIOEvents.SortColumn = this.columnIOEvents_Length;
					// I/O events are now nested:
					this.virtualTreeExIOEvents.PrefixColumn = this.columnIOPrefix;
					this.virtualTreeExIOEvents.MainColumn = this.columnIOEvents_Stack;

					this.traceEventSumsAll = this.OperationTree;
					this.columnIOEvents_Stack.Width = 600;
				}
				else
				{
					this.virtualTreeExIOEvents.PrefixColumn = null;
					this.virtualTreeExIOEvents.MainColumn = null;
					this.virtualTreeExIOEvents.ToolStripFunctionShift.Enabled = false;
					this.columnIOEvents_Stack.Width = 300;
					this.virtualTreeExIOEvents.SortColumn = this.columnIOEvents_Time;
				}
				this.virtualTreeExIOEvents.UpdateRows();
			}
			finally
			{
				this.host?.ProgressIndicator?.EndWait(this);
			}
		}
		/// <summary>
		/// Builds the call-stack tree from the records that pass the operation set and FilterOut.
		/// Each record is added to the root and then walked down its IPStack frames, skipping
		/// interop frames and frames that cannot be resolved, with totals added at every node on
		/// the path. Example: stacks [A,B] and [A,C] give A with a count of 2 and children B and C
		/// with 1 each. Records without a stack go into traceEventSumRoot, which is attached under
		/// an empty locator when it has any.
		/// </summary>
		private OperationNode GetTraceEventSum(List<FileEventRecord> ioEvents)
		{
			this.traceEventSumRoot = new OperationNode();
			OperationNode rootNode = new OperationNode();

			if (ioEvents == null)
				return rootNode;    // no data, no load.

			// This LocatorInfo(0, null) key is used only to attach traceEventSumRoot to the root.
			LocatorInfo unknowMethods = new LocatorInfo(0, null);    // used for isolation, if interop methods are not captured

			string filter = this.host.CommonTools.GetFilterText(this.toolStripTextBoxFilterIOEvents);

			// Determine bar next values
			double nrEventsTotal = ioEvents.Count;
			double cEvent = 0.0;

			RtaProgressInfo p = this.host.UpdateProgressStart(@"I/O processing...");
			foreach (FileEventRecord ev in ioEvents)
			{
				if (!this.enabledTooltips.Contains(ev.OperationName))
					continue;
				if (!this.FilterOut(ev, filter))
					continue;

				rootNode.TertiaryValue += ev.Length;
				rootNode.PrimaryValue++;
				rootNode.SecondaryValue += ev.Duration;
				// Operation is a bit set of the operation codes seen. Example: code 3 sets bit
				// value 8.
				rootNode.Operation |= (1U << (int)ev.Operation);

				// final node
				SiteInfo s = ev.StackSite;
				if (s == null)
				{
					this.traceEventSumRoot.PrimaryValue++; this.traceEventSumRoot.TertiaryValue += ev.Length; this.traceEventSumRoot.SecondaryValue += ev.Duration;
				}
				else
				{
					OperationNode currentNode = rootNode;

					// The frames are taken in IPStack order starting at index 0, the same frame
					// that ShowTriggerStack uses as the locator.
					foreach (LocatorInfo locInfo in s.IPStack)
					{
						if (CommonTools.IsInterops(locInfo.FunctionInfo?.FunctionName))
							continue;

						if (!CommonTools.TryGetLocatorInfo(null, locInfo))
							continue;

						OperationNode newNode = null;
						// Do we know this exact instruction pointer?
						if (currentNode.LocatorInfo2ChildNodes.ContainsKey(locInfo))
							newNode = currentNode.LocatorInfo2ChildNodes[locInfo] as OperationNode;
						else
						{
							newNode = new OperationNode();
							currentNode.LocatorInfo2ChildNodes[locInfo] = newNode;
							newNode.Parent = currentNode;
						}
						if (newNode != null)
						{
							newNode.LocatorInfo = locInfo;
							newNode.PrimaryValue++;
							newNode.TertiaryValue += ev.Length;
							newNode.SecondaryValue += ev.Duration;
							// Child nodes get the same operation bit as the root for each event
							// that passes through them.
							newNode.Operation |= (uint)(1 << (int)ev.Operation);

							currentNode = newNode;
						}
					}

					cEvent++;
					p.ChangeProgress(cEvent / nrEventsTotal);
				}
			}

			// End task bar indicator:
			p.EndProgress();


			// The node for events without a stack is attached only when at least one such event
			// was counted, so an empty "<not captured>" row is not shown.
			if (this.traceEventSumRoot.PrimaryValue > 0)
				rootNode.LocatorInfo2ChildNodes[unknowMethods] = this.traceEventSumRoot;

			// Group duplicated call stacks:
			CommonTools.TraceEventPathIterator(rootNode, rootNode, this.DoMergeTraceEventSum);

			return rootNode;
		}
		#endregion
	}
}
