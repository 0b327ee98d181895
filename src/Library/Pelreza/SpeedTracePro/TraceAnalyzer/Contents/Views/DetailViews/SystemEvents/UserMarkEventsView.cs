/*
 * Loads binary user-mark trace records from several files belonging to the selected trace output
 * and shows them as a flat, sortable, filterable list in a dockable virtual tree. Choosing an
 * entry in the trace-output combo box triggers the load into allRecords, and the tree's data
 * source is either that whole list or a copy cut to a time window given through
 * GetFilteredRecords. End records are linked to their start records by file position, and those
 * links drive durations, row highlighting and bold partner rows. Selecting rows pushes temporary
 * comment ranges into the profile's shared CommentRanges list through the main form, and the view
 * removes them again on the next selection or on close.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.TraceAnalyzer;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using WeifenLuo.WinFormsUI.Docking;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Localization;

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.SystemEvents
{
	public class UserMarkEventsView : DockContent, IAnalysisView
	{
		/// <summary>
		/// Lazily filled cache behind ProfileInfo; the combo handler sets it to null so the next
		/// access reads the profile of the newly selected output.
		/// </summary>
		private TraceProfileInfo traceProfileInfo;
		/// <summary>
		/// Last time window and trace path passed to GetFilteredRecords, in ticks relative to trace
		/// start; reused when Show all is unchecked and to spot repeated calls with the same
		/// arguments.
		/// </summary>
		private long filterEndTime;
		private long filterStartTime;
		private string filterTracePath;
		/// <summary>
		/// Debounce timer for the filter box, replaced on every keystroke.
		/// </summary>
		private Timer filterTimer;
		private AnalyzedData analyzedData;
		/// <summary>
		/// Every record loaded for the current output; the tree shows this list itself when Show
		/// all is checked, otherwise a filtered copy.
		/// </summary>
		private List<TraceRecord> allRecords;
		private IList selectedItems;
		private IContainer components;
		private VirtualTreeEx virtualTree;
		private ToolStripContainer toolStripContainer;
		private ToolStrip toolStrip;
		private Column timeColumn;
		private Column threadIdColumn;
		private Column nameColumn;
		private Column stateColumn;
		private Column commentColumn;
		private Column positionColumn;
		private Column startPositionColumn;
		private Column providerColumn;
		private Column valueColumn;
		private Column durationColumn;
		private ToolStripComboBox traceOutputComboBox;
		private ToolStripTextBox filterTextBox;
		private ToolStripButton searchButton;
		private ContextMenuStrip contextMenu;
		private ToolStripMenuItem selectAllMenuItem;
		private ToolStripMenuItem copyMenuItem;
		private ToolStripSeparator menuSeparator1;
		private ToolStripMenuItem extraMenuItem;
		private ToolStripSeparator menuSeparator2;
		private ToolStripMenuItem commentMenuItem;
		private ToolStripSeparator toolStripSeparator;
		private ToolStripButton showAllButton;
		private Column highlightColumn;
		/// <summary>
		/// Ranges this view added to the shared CommentRanges for the current selection; the view
		/// must remove exactly these before adding new ones and on close.
		/// </summary>
		private readonly List<CommentRange> selectionCommentRanges = new List<CommentRange>();
		/// <summary>
		/// Position-to-record lookup used to link end records to start records; it is filled during
		/// a single ReadRecords call and cleared at the end of it, so links never cross file
		/// boundaries.
		/// </summary>
		private readonly Dictionary<long, TraceRecord> recordsByPosition = new Dictionary<long, TraceRecord>();

		public event ProgressDelegate LoadProgress;

		public event WasCanceledDelegate WasCanceled;

		/// <summary>
		/// Wires all handlers after the controls exist; every row is a direct child of the hidden
		/// root (see VirtualTree_GetParent), so the tree behaves as a flat list.
		/// </summary>
		public UserMarkEventsView()
		{
			InitializeComponent();
			if (traceOutputComboBox.ComboBox != null)
			{
				traceOutputComboBox.ComboBox.DisplayMember = StringPool.GetString(21790);
			}
			traceOutputComboBox.SelectedIndexChanged += TraceOutputComboBox_SelectedIndexChanged;
			DockAreas = DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom | DockAreas.Document;
			ShowHint = DockState.Document;
			HideOnClose = true;
			toolStripContainer.ContentPanel.Controls.Add(virtualTree);
			virtualTree.Dock = DockStyle.Fill;
			virtualTree.GetChildren += VirtualTree_GetChildren;
			virtualTree.GetCellData += VirtualTree_GetCellData;
			virtualTree.SortColumnChanged += VirtualTree_SortColumnChanged;
			virtualTree.ShowRootRow = false;
			filterTextBox.TextChanged += FilterTextBox_TextChanged;
			virtualTree.SortColumn = timeColumn;
			virtualTree.ContextMenuStrip = contextMenu;
			virtualTree.SelectionChanged += VirtualTree_SelectionChanged;
			showAllButton.CheckedChanged += ShowAllButton_CheckedChanged;
			showAllButton.CheckOnClick = true;
			virtualTree.EnableIndentIndication = false;
			virtualTree.MainColumn = commentColumn;
			virtualTree.IndentOffset = -20;
			Closing += UserMarkEventsView_Closing;
			virtualTree.GetParent += VirtualTree_GetParent;
			// Provider, value and comment columns start hidden; ReadRecords turns them on only
			// when some loaded record carries that data.
			providerColumn.Active = valueColumn.Active = false;
			commentColumn.Active = false;
		}

		/// <summary>
		/// Shared list owned by the profile info, so removing from it changes what the main
		/// timeline holds.
		/// </summary>
		private List<CommentRange> CommentRanges
		{
			get { return ProfileInfo.CommentRanges; }
		}

		/// <summary>
		/// Null when the combo box is empty or the selected item is not a TraceOutputEx.
		/// </summary>
		private TraceOutput SelectedTraceOutput
		{
			get
			{
				if (traceOutputComboBox.Items.Count > 0)
				{
					TraceOutputEx traceOutputEx = traceOutputComboBox.SelectedItem as TraceOutputEx;
					if (traceOutputEx == null)
					{
						return null;
					}
					return traceOutputEx.TraceOutput;
				}
				return null;
			}
		}

		private string SelectedTracePath
		{
			get
			{
				if (SelectedTraceOutput == null)
				{
					return null;
				}
				return MainClass.TraceOutput2TracePath[SelectedTraceOutput];
			}
		}

		private TraceProfileInfo ProfileInfo
		{
			// Cached after the first read; CurrentProfileInfo, by contrast, looks up the profile
			// for the current selection every time.
			get { return traceProfileInfo ?? (traceProfileInfo = CurrentProfileInfo); }
			set { traceProfileInfo = value; }
		}

		private TraceProfileInfo CurrentProfileInfo
		{
			get { return MainClass.TraceOutput2TPI[SelectedTraceOutput]; }
		}

		/// <summary>
		/// The view is only hidden on close, so its temporary selection ranges are taken out of the
		/// shared list here instead of staying on the timeline.
		/// </summary>
		private void UserMarkEventsView_Closing(object sender, EventArgs e)
		{
			foreach (CommentRange range in selectionCommentRanges)
			{
				CommentRanges.Remove(range);
			}
			selectionCommentRanges.Clear();
		}

		/// <summary>
		/// Checked shows the full list sorted by the current column; unchecked reapplies the last
		/// window stored by GetFilteredRecords.
		/// </summary>
		private void ShowAllButton_CheckedChanged(object sender, EventArgs e)
		{
			if (showAllButton.Checked)
			{
				SortRecords(allRecords);
				virtualTree.DataSource = allRecords;
				return;
			}
			virtualTree.DataSource = FilterByTime(allRecords, filterStartTime, filterEndTime);
		}

		/// <summary>
		/// Reads records until TraceRecord.ReadRecord returns null and returns the visible ones; a
		/// missing file gives an empty list. FileShare.ReadWrite allows reading while another
		/// process still has the file open for writing, and the buffer is 4 MiB.
		/// </summary>
		private List<TraceRecord> ReadRecords(string path)
		{
			List<TraceRecord> records = new List<TraceRecord>();
			if (!File.Exists(path))
			{
				return records;
			}
			using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 4194304))
			{
				using (BinaryReader reader = new BinaryReader(stream))
				{
					bool hasProvider = false;
					bool hasComment = false;
					while (true)
					{
						TraceRecord record = TraceRecord.ReadRecord(reader);
						if (record == null)
						{
							break;
						}
						if (!hasProvider && !string.IsNullOrEmpty(record.ProviderName))
						{
							hasProvider = true;
						}
						if (!hasComment && !string.IsNullOrEmpty(record.Comment))
						{
							hasComment = true;
						}
						// Only positive positions are indexed, and hidden records are indexed too,
						// so a visible end record can still link to a hidden start record.
						if (record.Position > 0L)
						{
							recordsByPosition[record.Position] = record;
						}
						if (!record.IsHidden)
						{
							// For this mark type Time is moved back by Duration, which is in
							// milliseconds; with ourClockSpeedLong = 10,000,000 there are 10,000
							// ticks per ms, so a 2.5 ms duration moves Time back 25,000 ticks.
							if (record.MarkType == 18)
							{
								double ticks = record.Duration * (ProfileInfo.ourClockSpeedLong / 1000d);
								record.Time -= (long)ticks;
							}
							// Records without a wall-clock DateTime keep their raw tick Time; the
							// others get Time recomputed from DateTime. Both get RelativeTime
							// measured from the trace start.
							if (record.DateTime == DateTime.MinValue)
							{
								record.RelativeTime = record.Time - CurrentProfileInfo.TraceStartTime;
							}
							else
							{
								record.Time = CurrentProfileInfo.GetTimeAsLong(record.DateTime);
								record.RelativeTime = record.Time - CurrentProfileInfo.TraceStartTime;
							}
							TraceRecord startRecord;
							// Only start records read earlier in this same file are found. On a
							// match, Duration is replaced by the elapsed milliseconds, e.g. start
							// 1,000,000 and end 1,050,000 at 10,000 ticks/ms gives 5 ms.
							if (recordsByPosition.TryGetValue(record.StartPosition, out startRecord))
							{
								record.StartObject = startRecord;
								startRecord.EndObject = record;
								record.Duration = (record.Time - startRecord.Time) / (ProfileInfo.ourClockSpeedLong / 1000d);
							}
							records.Add(record);
						}
					}
					// Columns are only switched on here; switching them off happens in the combo
					// handler and in CleanUp.
					if (hasProvider)
					{
						providerColumn.Active = valueColumn.Active = true;
					}
					if (hasComment)
					{
						commentColumn.Active = true;
					}
					recordsByPosition.Clear();
				}
			}
			return records;
		}

		/// <summary>
		/// timeToSelect is in milliseconds from trace start; a linear scan keeps the first record
		/// with the smallest distance. The handler is detached around the assignment so this
		/// programmatic selection does not push comment ranges to the timeline.
		/// </summary>
		public void SelectNearestTime(double timeToSelect)
		{
			object nearest = null;
			double minDistance = double.MaxValue;
			foreach (TraceRecord record in allRecords)
			{
				double distance = Math.Abs((record.Time - ProfileInfo.TraceStartTime) / (ProfileInfo.ourClockSpeedLong / 1000d) - timeToSelect);
				if (distance < minDistance)
				{
					minDistance = distance;
					nearest = record;
				}
			}
			virtualTree.SelectionChanged -= VirtualTree_SelectionChanged;
			virtualTree.SelectedItem = nearest;
			virtualTree.SelectionChanged += VirtualTree_SelectionChanged;
		}

		/// <summary>
		/// Setting SelectedIndex to 0 after clearing raises SelectedIndexChanged, which loads the
		/// records for the first output.
		/// </summary>
		private void FillTraceOutputs()
		{
			traceOutputComboBox.Items.Clear();
			foreach (TraceOutput traceOutput in MainClass.TraceOutput2TracePath.Keys)
			{
				string path = MainClass.TraceOutput2TracePath[traceOutput];
				TraceOutputEx traceOutputEx = new TraceOutputEx(traceOutput, path);
				traceOutputComboBox.Items.Add(traceOutputEx);
			}
			if (traceOutputComboBox.Items.Count > 0)
			{
				traceOutputComboBox.SelectedIndex = 0;
			}
		}

		internal void SetTreeScale(double scale)
		{
			virtualTree.ScaleTree((float)scale);
		}

		private void SelectAll_Click(object sender, EventArgs e)
		{
			virtualTree.SelectAllRows();
		}

		private void Copy_Click(object sender, EventArgs e)
		{
			VirtualTreeEx tree = virtualTree;
			// One selected row goes through the single-row helper and anything else goes through
			// the multi-row helper; both take their cell text from VirtualTree_GetCellData.
			if (tree.SelectedItems.Count == 1)
			{
				TraceView.CopyRowAsText<TraceRecord>(tree.SelectedRow, new List<Column>(), VirtualTree_GetCellData);
				return;
			}
			TraceView.CopyRowsAsText<TraceRecord>(tree, new List<Column>(), null, null, VirtualTree_GetCellData);
		}

		/// <summary>
		/// Creates one permanent comment range per selected record, with start and duration in
		/// milliseconds from trace start, using the colors and text from the dialog.
		/// </summary>
		private void Comment_Click(object sender, EventArgs e)
		{
			TimeLineMultipleCommentDialog dialog = new TimeLineMultipleCommentDialog { ForeColor = Color.Black };
			dialog.Location = new Point(Cursor.Position.X - 40, Cursor.Position.Y - (60 + dialog.Height / 2));
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				List<CommentRange> ranges = new List<CommentRange>();
				foreach (TraceRecord record in virtualTree.SelectedItems)
				{
					double startTime = (record.Time - ProfileInfo.TraceStartTime) / (ProfileInfo.ourClockSpeedLong / 1000d);
					double duration = record.Duration;
					// Zero or short durations are raised to 1 ms so the range still has width.
					duration = Math.Max(1d, duration);
					CommentRange range = new CommentRange { StartTime = startTime };
					// For a scope end record the range start is moved back by its raw Duration, so
					// the range spans from the scope start to its end.
					if (new TraceState((TraceStates)record.TraceState).IsScopeEnd)
					{
						range.StartTime -= record.Duration;
					}
					range.Duration = duration;
					// Drops any temporary selection range with the same start and duration, so the
					// permanent comment does not sit on top of a duplicate highlight.
					RemoveSelectionRange(range);
					range.ForeColor = dialog.ForeColor;
					range.BackColor = dialog.BackColor;
					range.Comment = dialog.Comment;
					ranges.Add(range);
				}
				FormMain.Instance.AddCommentRanges(ranges, null);
			}
		}

		/// <summary>
		/// Ranges count as equal when both start and duration differ by less than 1e-6 ms.
		/// </summary>
		private bool ContainsRange(List<CommentRange> ranges, CommentRange range)
		{
			for (int i = ranges.Count - 1; i >= 0; i--)
			{
				CommentRange existing = ranges[i];
				if (Math.Abs(existing.StartTime - range.StartTime) < 1e-06 && Math.Abs(existing.Duration - range.Duration) < 1e-06)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Removes every match; it iterates backwards so RemoveAt does not skip the element that
		/// shifts into the freed slot.
		/// </summary>
		private void RemoveSelectionRange(CommentRange range)
		{
			for (int i = selectionCommentRanges.Count - 1; i >= 0; i--)
			{
				CommentRange existing = selectionCommentRanges[i];
				if (Math.Abs(existing.StartTime - range.StartTime) < 1e-06 && Math.Abs(existing.Duration - range.Duration) < 1e-06)
				{
					selectionCommentRanges.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Does nothing if the output is already selected or is not in the combo box; otherwise
		/// changing the index triggers a reload.
		/// </summary>
		internal void SelectTraceOutput(TraceOutput traceOutput)
		{
			if (SelectedTraceOutput == traceOutput)
			{
				return;
			}
			int index = 0;
			while (index < traceOutputComboBox.Items.Count)
			{
				TraceOutputEx item = traceOutputComboBox.Items[index] as TraceOutputEx;
				if (item != null && item.TraceOutput == traceOutput)
				{
					traceOutputComboBox.SelectedIndex = index;
					return;
				}
				index++;
			}
		}

		/// <summary>
		/// Only the hidden root (level 0) has children; its item is the data-source list. The
		/// filter text is read again on every call, so UpdateRows applies the current filter.
		/// </summary>
		private void VirtualTree_GetChildren(object sender, GetChildrenEventArgs e)
		{
			if (e.Row.Level == 0)
			{
				List<TraceRecord> children = new List<TraceRecord>();
				List<TraceRecord> records = e.Row.Item as List<TraceRecord>;
				string filter = filterTextBox.Text;
				foreach (TraceRecord record in records)
				{
					if (MatchesFilter(record, filter))
					{
						children.Add(record);
					}
				}
				e.Children = children;
			}
		}

		/// <summary>
		/// In search mode every record passes and the filter text only highlights matches.
		/// Otherwise the lowercased filter, wrapped on both sides in the same pool string, is
		/// matched against the lowercased comment, name and provider and against the thread id;
		/// checking stops at the first hit.
		/// </summary>
		private bool MatchesFilter(TraceRecord record, string filter)
		{
			if (searchButton.Checked)
			{
				return true;
			}
			bool matches = false;
			if (Helper.Utility.IsEmptyFilter(filter))
			{
				return true;
			}
			string pattern = StringPool.GetString(19326) + filter.ToLower() + StringPool.GetString(19326);
			if (!string.IsNullOrEmpty(record.Comment) && Pelreza.Common.Utility.IsMatch(pattern, record.Comment.ToLower()))
			{
				matches = true;
			}
			if (!matches && !string.IsNullOrEmpty(record.Name) && Pelreza.Common.Utility.IsMatch(pattern, record.Name.ToLower()))
			{
				matches = true;
			}
			if (!matches && Pelreza.Common.Utility.IsMatch(pattern, record.ThreadId.ToString()))
			{
				matches = true;
			}
			if (!matches && !string.IsNullOrEmpty(record.ProviderName) && Pelreza.Common.Utility.IsMatch(pattern, record.ProviderName.ToLower()))
			{
				matches = true;
			}
			return matches;
		}

		/// <summary>
		/// Cell content is chosen by comparing the column Name with the pool strings assigned in
		/// InitializeComponent. Any exception is caught and ignored, and the cell keeps whatever
		/// was set before the failure.
		/// </summary>
		private void VirtualTree_GetCellData(object sender, GetCellDataEventArgs e)
		{
			try
			{
				e.CellData.OddStyle.CompatibleTextRendering = false;
				e.CellData.EvenStyle.CompatibleTextRendering = false;
				TraceRecord selected = virtualTree.SelectedItem as TraceRecord;
				TraceRecord record = e.Row.Item as TraceRecord;
				if (record == null)
				{
					return;
				}
				string name = e.Column.Name;
				if (name == StringPool.GetString(30020))
				{
					// Paints the highlight cell blue for the selected record and for any record
					// linked to it through its start chain.
					if (selected != null && (IsRelated(record, selected) || record == selected))
					{
						e.CellData.OddStyle = new Style(e.CellData.OddStyle) { BackColor = Color.DodgerBlue, ForeColor = Color.White };
						e.CellData.EvenStyle = e.CellData.OddStyle;
					}
				}
				else if (name == StringPool.GetString(30161))
				{
					DateTime absoluteTime = ProfileInfo.GetAbsoluteTime(record.Time - ProfileInfo.ourTraceStartTime);
					e.CellData.Value = absoluteTime;
					e.CellData.Format = StringPool.GetString(20375);
				}
				else if (name == StringPool.GetString(30198))
				{
					e.CellData.Value = record.ThreadId;
				}
				else if (name == StringPool.GetString(30067))
				{
					e.CellData.Value = record.Name;
				}
				else if (name == StringPool.GetString(30239))
				{
					if (record.TraceState != 0u)
					{
						TraceState state = new TraceState((TraceStates)record.TraceState);
						e.CellData.Value = state.StateText;
						if (state.IsError)
						{
							e.CellData.OddStyle = new Style(e.CellData.OddStyle) { BackColor = Color.Red, ForeColor = Color.White };
							e.CellData.EvenStyle = e.CellData.OddStyle;
						}
					}
				}
				else if (name == StringPool.GetString(30288))
				{
					// Bit 64 is cleared first, so mark types 17 and 18 show their comment with or
					// without that bit set.
					int markType = record.MarkType & ~64;
					if (markType == 17 || markType == 18)
					{
						e.CellData.Value = record.Comment;
					}
				}
				else if (name == StringPool.GetString(30331))
				{
					if (record.Position > 0L)
					{
						e.CellData.Value = record.Position.ToString(StringPool.GetString(7889));
					}
				}
				else if (name == StringPool.GetString(30386))
				{
					if (record.StartPosition > 0L)
					{
						e.CellData.Value = record.StartPosition.ToString(StringPool.GetString(7889));
					}
				}
				else if (name == StringPool.GetString(30451))
				{
					// Provider and value are shown only for mark type 2.
					if (record.MarkType == 2)
					{
						e.CellData.Value = record.ProviderName;
					}
				}
				else if (name == StringPool.GetString(30114))
				{
					if (record.MarkType == 2)
					{
						e.CellData.Value = record.Value;
						e.CellData.Format = StringPool.GetString(30541);
					}
				}
				else if (name == StringPool.GetString(30496))
				{
					// Mark type 18 always shows its duration, even when it is zero; other records
					// show it only when it is positive.
					if (record.MarkType == 18 || record.Duration > 0d)
					{
						e.CellData.Value = record.Duration;
						e.CellData.Format = StringPool.GetString(24614);
					}
				}
				// The start and end partners of the selected record are shown in bold in every
				// column.
				if (selected != null && (selected.StartObject == record || selected.EndObject == record))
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
		/// Walks StartObject links from other looking for record, then from record looking for
		/// other. Each walk stops at null or at a record whose StartObject is itself. For example,
		/// if end B has StartObject A, selecting B finds A in the first walk, and selecting A finds
		/// B in the second.
		/// </summary>
		private bool IsRelated(TraceRecord record, TraceRecord other)
		{
			TraceRecord current = other;
			while (current != null)
			{
				if (current == record)
				{
					return true;
				}
				current = current.StartObject;
				if (current == null || current == current.StartObject)
				{
					break;
				}
			}
			current = record;
			while (current != null)
			{
				if (current == other)
				{
					return true;
				}
				current = current.StartObject;
				if (current == null || current == current.StartObject)
				{
					break;
				}
			}
			return false;
		}

		/// <summary>
		/// Sorts the current data source in place, then reassigns it so the tree picks up the new
		/// order.
		/// </summary>
		private void VirtualTree_SortColumnChanged(object sender, EventArgs e)
		{
			List<TraceRecord> records = virtualTree.DataSource as List<TraceRecord>;
			if (records == null)
			{
				return;
			}
			SortRecords(records);
		}

		/// <summary>
		/// Breaks ties by Time in the same direction as the primary key.
		/// </summary>
		private static int ThenByTime(int result, TraceRecord a, TraceRecord b, int sortDirection)
		{
			if (result == 0)
			{
				result = Math.Sign(a.Time - b.Time) * sortDirection;
			}
			return result;
		}

		/// <summary>
		/// Direction is +1 for ascending and -1 for descending, and it multiplies the sign of each
		/// difference or ordinal string comparison. A column with no matching branch leaves the
		/// order unchanged, but the list is still reassigned.
		/// </summary>
		private void SortRecords(List<TraceRecord> records)
		{
			try
			{
				if (records == null)
				{
					return;
				}
				int sortDirection = virtualTree.SortColumn.SortDirection == ListSortDirection.Ascending ? 1 : -1;
				string name = virtualTree.SortColumn.Name;
				if (name == StringPool.GetString(30161))
				{
					records.Sort((a, b) => Math.Sign(a.Time - b.Time) * sortDirection);
				}
				else if (name == StringPool.GetString(30496))
				{
					records.Sort((a, b) => Math.Sign(a.Duration - b.Duration) * sortDirection);
				}
				else if (name == StringPool.GetString(30554))
				{
					records.Sort((a, b) => Math.Sign(a.Position - b.Position) * sortDirection);
				}
				else if (name == StringPool.GetString(30599))
				{
					records.Sort((a, b) => Math.Sign(a.StartPosition - b.StartPosition) * sortDirection);
				}
				else if (name == StringPool.GetString(30198))
				{
					records.Sort((a, b) => ThenByTime(Math.Sign(a.ThreadId - b.ThreadId) * sortDirection, a, b, sortDirection));
				}
				else if (name == StringPool.GetString(30067))
				{
					records.Sort((a, b) => ThenByTime(string.CompareOrdinal(a.Name, b.Name) * sortDirection, a, b, sortDirection));
				}
				else if (name == StringPool.GetString(30288))
				{
					records.Sort((a, b) => ThenByTime(string.CompareOrdinal(a.Comment, b.Comment) * sortDirection, a, b, sortDirection));
				}
				else if (name == StringPool.GetString(30451))
				{
					records.Sort((a, b) => ThenByTime(string.CompareOrdinal(a.ProviderName, b.ProviderName) * sortDirection, a, b, sortDirection));
				}
				else if (name == StringPool.GetString(30114))
				{
					records.Sort((a, b) => ThenByTime(Math.Sign(a.Value - b.Value) * sortDirection, a, b, sortDirection));
				}
				virtualTree.DataSource = records;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Replaces the previous temporary ranges with one range per selected record and sends them
		/// to the main form under a tag string, then refreshes rows so the highlight and bold cells
		/// repaint.
		/// </summary>
		private void VirtualTree_SelectionChanged(object sender, EventArgs e)
		{
			try
			{
				VirtualTreeEx tree = virtualTree;
				bool wasFocused = tree.Focused;
				if (tree.Focused)
				{
					selectedItems = tree.SelectedItems;
				}
				foreach (CommentRange range in selectionCommentRanges)
				{
					CommentRanges.Remove(range);
				}
				selectionCommentRanges.Clear();
				List<TraceRecord> records = new List<TraceRecord>();
				foreach (TraceRecord record in tree.SelectedItems)
				{
					if (record != null)
					{
						records.Add(record);
					}
				}
				// Records are processed from the highest Position down.
				records.Sort((a, b) => -Math.Sign(a.Position - b.Position));
				List<double> markerTimes = new List<double>();
				foreach (TraceRecord record in records)
				{
					// Duration falls back to the end partner's duration and then to 1 ms, so
					// unpaired zero-length marks still get a visible range.
					double duration = record.Duration;
					if (duration == 0d)
					{
						duration = record.EndObject != null ? record.EndObject.Duration : 0d;
					}
					if (duration == 0d)
					{
						duration = 1d;
					}
					CommentRange range = new CommentRange { StartTime = (record.Time - ProfileInfo.TraceStartTime) / (ProfileInfo.ourClockSpeedLong / 1000d) };
					if (new TraceState((TraceStates)record.TraceState).IsScopeEnd)
					{
						range.StartTime -= record.Duration;
					}
					range.Duration = duration;
					// Skips ranges that already exist in the shared list, such as permanent
					// comments, and duplicates within this selection.
					if (!ContainsRange(CommentRanges, range) && !ContainsRange(selectionCommentRanges, range))
					{
						range.Comment = GetShortComment(record);
						range.BackColor = GetRecordColor(record);
						selectionCommentRanges.Add(range);
					}
				}
				FormMain.Instance.SetTimeMarkers(markerTimes, StringPool.GetString(30654), false);
				FormMain.Instance.AddCommentRanges(selectionCommentRanges, StringPool.GetString(30654));
				tree.UpdateRowData();
				// Focus goes back to the tree only if the tree had it before the main form was
				// updated.
				if (wasFocused)
				{
					tree.Focus();
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Error states are red. A scope end takes the color of its start record, and ColorIndex
		/// values 0 to 3 map to fixed colors, with any other value shown as dark gray.
		/// </summary>
		private Color GetRecordColor(TraceRecord record)
		{
			TraceState state = new TraceState((TraceStates)record.TraceState);
			if (state.IsError)
			{
				return Color.Red;
			}
			if (state.IsScopeEnd && record.StartObject != null)
			{
				record = record.StartObject;
			}
			if (record.ColorIndex == 0)
			{
				return Color.Lime;
			}
			if (record.ColorIndex == 1)
			{
				return Color.LightSalmon;
			}
			if (record.ColorIndex == 2)
			{
				return Color.LightSkyBlue;
			}
			if (record.ColorIndex == 3)
			{
				return Color.LightPink;
			}
			return Color.DarkGray;
		}

		/// <summary>
		/// Returns null for a null comment and prefers a stored ShortComment. Otherwise it splits
		/// on '=' and '|', takes the token after the first token equal to the pool key, and drops
		/// its last space-separated word; "Load file A" becomes "Load file". If the key is missing
		/// or is the last token, the whole comment is returned.
		/// </summary>
		private static string GetShortComment(TraceRecord record)
		{
			string value = null;
			if (record.Comment == null)
			{
				return null;
			}
			if (!string.IsNullOrEmpty(record.ShortComment))
			{
				return record.ShortComment;
			}
			string[] parts = record.Comment.Split(new char[] { '=', '|' });
			for (int i = 0; i + 1 < parts.Length; i++)
			{
				if (parts[i] == StringPool.GetString(30673))
				{
					value = parts[i + 1];
					break;
				}
			}
			if (value == null)
			{
				return record.Comment;
			}
			int lastSpace = value.LastIndexOf(' ');
			if (lastSpace > 0)
			{
				return value.Substring(0, lastSpace).TrimEnd();
			}
			return value;
		}

		/// <summary>
		/// Selection and highlight settings change immediately, while filtering waits for a fresh
		/// 250 ms timer, so rapid typing triggers only one refilter after the last keystroke.
		/// </summary>
		private void FilterTextBox_TextChanged(object sender, EventArgs e)
		{
			virtualTree.SelectedItem = null;
			virtualTree.HighlightColumns = new List<string>();
			virtualTree.HighlightColumns.Add(threadIdColumn.Name);
			virtualTree.HighlightColumns.Add(commentColumn.Name);
			virtualTree.HighlightColumns.Add(providerColumn.Name);
			virtualTree.HighlightColumns.Add(nameColumn.Name);
			virtualTree.HighlightText = filterTextBox.Text;
			if (filterTimer != null)
			{
				filterTimer.Stop();
				filterTimer.Dispose();
			}
			filterTimer = new Timer { Interval = 250 };
			filterTimer.Tick += FilterTimer_Tick;
			filterTimer.Start();
		}

		private void FilterTimer_Tick(object sender, EventArgs e)
		{
			// Stopping the timer makes each timer run the filter only once.
			filterTimer.Stop();
			ApplyFilter(null, null);
		}

		/// <summary>
		/// The timer calls this with a null sender. In search mode only the row data is refreshed,
		/// because MatchesFilter passes everything; otherwise UpdateRows rebuilds the children.
		/// EndWait runs in finally so the wait state always ends.
		/// </summary>
		private void ApplyFilter(object sender, EventArgs e)
		{
			try
			{
				Pelreza.Common.Utility.BeginWait(this);
				if (searchButton.Checked && sender == null)
				{
					virtualTree.UpdateRowData();
					return;
				}
				virtualTree.UpdateRows();
			}
			finally
			{
				Pelreza.Common.Utility.EndWait(this);
			}
		}

		/// <summary>
		/// Empties the tree and hides the optional columns; with all set it also clears the output
		/// list, so the next SetOutputData must refill it.
		/// </summary>
		public void CleanUp(bool all)
		{
			if (virtualTree.DataSource != null)
			{
				virtualTree.DataSource = null;
				virtualTree.UpdateRows();
			}
			providerColumn.Active = valueColumn.Active = false;
			commentColumn.Active = false;
			if (all)
			{
				traceOutputComboBox.Items.Clear();
			}
		}

		/// <summary>
		/// Stores the data and refills the combo box, which loads the first output's records.
		/// </summary>
		public void SetOutputData(AnalyzedData data, bool doEverything)
		{
			analyzedData = data;
			FillTraceOutputs();
		}

		private void TraceOutputComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				// Resets the profile cache and the optional columns before any file is read, so
				// column visibility reflects only this output's records.
				traceProfileInfo = null;
				providerColumn.Active = valueColumn.Active = false;
				commentColumn.Active = false;
				ReadRecords(SelectedTracePath + StringPool.GetString(30682));
				List<TraceRecord> records = ReadRecords(SelectedTracePath + StringPool.GetString(30727));
				ReadRecords(SelectedTracePath + StringPool.GetString(30764));
				List<TraceRecord> moreRecords = ReadRecords(SelectedTracePath + StringPool.GetString(30795));
				records.AddRange(moreRecords);
				ProjectTargetComputerTargetProcessUserMarksDataProvider dataProvider = SelectedTraceOutput.Project.TargetComputer[0].TargetProcess[0].UserMarksDataProvider;
				if (dataProvider != null && dataProvider.List.Enabled)
				{
					foreach (UserMarksDataProviderEntry entry in dataProvider.List.UserMarksDataProviderEntry)
					{
						// Each provider entry is read inside its own try block, so a failure for
						// one provider still lets the others load.
						try
						{
							string providerType = entry.ProviderType;
							List<TraceRecord> scopedRecords = ReadRecords(SelectedTracePath + StringPool.GetString(30818) + providerType + StringPool.GetString(30835));
							List<TraceRecord> providerRecords = ReadRecords(SelectedTracePath + StringPool.GetString(30818) + providerType);
							records.AddRange(scopedRecords);
							records.AddRange(providerRecords);
						}
						catch
						{
						}
					}
				}
				allRecords = records;
				virtualTree.SuspendLayout();
				// The full long range is passed so that nothing is cut by time, and the list is
				// then sorted by the current sort column.
				virtualTree.DataSource = FilterByTime(allRecords, long.MinValue, long.MaxValue);
				VirtualTree_SortColumnChanged(null, null);
				virtualTree.FocusRow = virtualTree.SelectedRow;
				virtualTree.ResumeLayout();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Keeps records whose tick time relative to trace start lies within the inclusive window,
		/// or all of them when Show all is checked. The result is always sent to the main form's
		/// user marks as well.
		/// </summary>
		private List<TraceRecord> FilterByTime(List<TraceRecord> records, long startTime, long endTime)
		{
			List<TraceRecord> result = new List<TraceRecord>();
			if (records == null)
			{
				return result;
			}
			bool showAll = showAllButton.Checked;
			foreach (TraceRecord record in records)
			{
				if (!showAll)
				{
					long relativeTime = record.Time - ProfileInfo.TraceStartTime;
					if (relativeTime < startTime || relativeTime > endTime)
					{
						continue;
					}
				}
				result.Add(record);
			}
			FormMain.Instance.UpdateUserMarks(result);
			return result;
		}

		/// <summary>
		/// Returns null when no output is selected. A repeat call with the same window and path
		/// only refilters without touching the tree. A path that is not in the combo box gives an
		/// empty list; switching to a known path reloads allRecords through the combo handler
		/// before filtering.
		/// </summary>
		internal List<TraceRecord> GetFilteredRecords(string tracePath, long startTime, long endTime)
		{
			if (SelectedTracePath == null)
			{
				return null;
			}
			if (filterStartTime == startTime && filterEndTime == endTime && filterTracePath == tracePath)
			{
				return FilterByTime(allRecords, startTime, endTime);
			}
			filterStartTime = startTime;
			filterEndTime = endTime;
			filterTracePath = tracePath;
			List<TraceRecord> records = new List<TraceRecord>();
			if (SelectedTracePath != tracePath)
			{
				bool found = false;
				int index = 0;
				while (index < traceOutputComboBox.Items.Count)
				{
					if ((traceOutputComboBox.Items[index] as TraceOutputEx)?.FullPath == tracePath)
					{
						found = true;
						break;
					}
					index++;
				}
				if (!found)
				{
					return records;
				}
				traceOutputComboBox.SelectedIndex = index;
			}
			records = FilterByTime(allRecords, startTime, endTime);
			virtualTree.KeepSelection = false;
			// Selection and data updates are suspended while the source is swapped and sorted, and
			// resumed in reverse order.
			virtualTree.SuspendSelectionUpdates();
			virtualTree.SuspendDataUpdate();
			virtualTree.DataSource = records;
			VirtualTree_SortColumnChanged(null, null);
			virtualTree.ResumeDataUpdate();
			virtualTree.ResumeSelectionUpdates();
			virtualTree.FocusRow = virtualTree.SelectedRow;
			return records;
		}

		/// <summary>
		/// These interface members have no behavior in this view, and LoadUiSettings always reports
		/// success.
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

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The Name given to each column here is the key that GetCellData and SortRecords compare
		/// against; the duration column starts in descending order.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(UserMarkEventsView));
			virtualTree = new VirtualTreeEx();
			highlightColumn = new Column();
			timeColumn = new Column();
			threadIdColumn = new Column();
			nameColumn = new Column();
			stateColumn = new Column();
			commentColumn = new Column();
			positionColumn = new Column();
			startPositionColumn = new Column();
			providerColumn = new Column();
			valueColumn = new Column();
			durationColumn = new Column();
			toolStripContainer = new ToolStripContainer();
			toolStrip = new ToolStrip();
			filterTextBox = new ToolStripTextBox();
			searchButton = new ToolStripButton();
			traceOutputComboBox = new ToolStripComboBox();
			toolStripSeparator = new ToolStripSeparator();
			showAllButton = new ToolStripButton();
			contextMenu = new ContextMenuStrip(components);
			selectAllMenuItem = new ToolStripMenuItem();
			copyMenuItem = new ToolStripMenuItem();
			menuSeparator1 = new ToolStripSeparator();
			extraMenuItem = new ToolStripMenuItem();
			menuSeparator2 = new ToolStripSeparator();
			commentMenuItem = new ToolStripMenuItem();
			((ISupportInitialize)virtualTree).BeginInit();
			toolStripContainer.TopToolStripPanel.SuspendLayout();
			toolStripContainer.SuspendLayout();
			toolStrip.SuspendLayout();
			contextMenu.SuspendLayout();
			SuspendLayout();
			virtualTree.AllowAutoScrollMainColumn = false;
			virtualTree.CellDataHandler = null;
			virtualTree.ColumnCustomizeFormTitle = StringPool.GetString(16669);
			virtualTree.Columns.Add(highlightColumn);
			virtualTree.Columns.Add(timeColumn);
			virtualTree.Columns.Add(threadIdColumn);
			virtualTree.Columns.Add(nameColumn);
			virtualTree.Columns.Add(stateColumn);
			virtualTree.Columns.Add(commentColumn);
			virtualTree.Columns.Add(positionColumn);
			virtualTree.Columns.Add(startPositionColumn);
			virtualTree.Columns.Add(providerColumn);
			virtualTree.Columns.Add(valueColumn);
			virtualTree.Columns.Add(durationColumn);
			virtualTree.ContextMenuResetToDefaultsEnabled = true;
			virtualTree.DefaultRowStyle = null;
			virtualTree.Dock = DockStyle.Fill;
			virtualTree.EnableIndentIndication = true;
			virtualTree.ExpandOnDoubleClick = false;
			virtualTree.HighlightText = null;
			virtualTree.IsHighlightingActive = true;
			virtualTree.KeepSelection = true;
			virtualTree.Location = new Point(0, 0);
			virtualTree.MinLevel = 0;
			virtualTree.Name = StringPool.GetString(21413);
			virtualTree.RowEvenStyleBackup = null;
			virtualTree.RowOddStyleBackup = null;
			virtualTree.RowSelectedUnfocusedStyle.BackColor = Color.DimGray;
			virtualTree.RowSelectedUnfocusedStyle.ForeColor = SystemColors.ControlLightLight;
			virtualTree.RowStyle.BackColor = Color.White;
			virtualTree.ShowIndentIndication = false;
			virtualTree.StyleTemplate = (StyleTemplate)3;
			virtualTree.TabIndex = 0;
			virtualTree.UseHierachicSelection = false;
			highlightColumn.Caption = "";
			highlightColumn.MinWidth = 20;
			highlightColumn.Name = StringPool.GetString(30020);
			highlightColumn.Width = 50;
			timeColumn.Caption = StringPool.GetString(22999);
			timeColumn.CellStyle.HorzAlignment = StringAlignment.Center;
			timeColumn.Name = StringPool.GetString(30161);
			timeColumn.Width = 120;
			threadIdColumn.Caption = StringPool.GetString(23008);
			threadIdColumn.CellStyle.HorzAlignment = StringAlignment.Center;
			threadIdColumn.Name = StringPool.GetString(30198);
			nameColumn.Caption = StringPool.GetString(21637);
			nameColumn.Name = StringPool.GetString(30067);
			nameColumn.Width = 80;
			stateColumn.Caption = StringPool.GetString(30844);
			stateColumn.Name = StringPool.GetString(30239);
			stateColumn.Width = 40;
			commentColumn.Caption = StringPool.GetString(3801);
			commentColumn.Name = StringPool.GetString(30288);
			commentColumn.Width = 500;
			positionColumn.Active = false;
			positionColumn.Caption = StringPool.GetString(30865);
			positionColumn.CellStyle.HorzAlignment = StringAlignment.Far;
			positionColumn.Name = StringPool.GetString(30331);
			positionColumn.Width = 50;
			startPositionColumn.Active = false;
			startPositionColumn.Caption = StringPool.GetString(30882);
			startPositionColumn.CellStyle.HorzAlignment = StringAlignment.Far;
			startPositionColumn.Name = StringPool.GetString(30386);
			startPositionColumn.Width = 50;
			providerColumn.Caption = StringPool.GetString(30911);
			providerColumn.Name = StringPool.GetString(30451);
			providerColumn.Width = 80;
			valueColumn.Caption = StringPool.GetString(30930);
			valueColumn.CellStyle.HorzAlignment = StringAlignment.Far;
			valueColumn.Name = StringPool.GetString(30114);
			valueColumn.Width = 80;
			durationColumn.Caption = StringPool.GetString(21656);
			durationColumn.CellStyle.HorzAlignment = StringAlignment.Far;
			durationColumn.Name = StringPool.GetString(30496);
			durationColumn.SortDirection = ListSortDirection.Descending;
			durationColumn.Width = 80;
			toolStripContainer.ContentPanel.Size = new Size(820, 340);
			toolStripContainer.Dock = DockStyle.Fill;
			toolStripContainer.Location = new Point(0, 0);
			toolStripContainer.Name = StringPool.GetString(3340);
			toolStripContainer.Size = new Size(820, 365);
			toolStripContainer.TabIndex = 0;
			toolStripContainer.Text = StringPool.GetString(3340);
			toolStripContainer.TopToolStripPanel.Controls.Add(toolStrip);
			toolStrip.Dock = DockStyle.None;
			toolStrip.Items.AddRange(new ToolStripItem[] { filterTextBox, searchButton, traceOutputComboBox, toolStripSeparator, showAllButton });
			toolStrip.Location = new Point(3, 0);
			toolStrip.Name = StringPool.GetString(3379);
			toolStrip.Size = new Size(607, 25);
			toolStrip.TabIndex = 0;
			filterTextBox.Name = StringPool.GetString(30951);
			filterTextBox.Size = new Size(200, 25);
			searchButton.CheckOnClick = true;
			searchButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			searchButton.Image = Properties.Resources.Search;
			searchButton.ImageTransparentColor = Color.Magenta;
			searchButton.Name = StringPool.GetString(31024);
			searchButton.Size = new Size(23, 22);
			traceOutputComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			traceOutputComboBox.Name = StringPool.GetString(20689);
			traceOutputComboBox.Size = new Size(300, 25);
			toolStripSeparator.Name = StringPool.GetString(3956);
			toolStripSeparator.Size = new Size(6, 25);
			showAllButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
			showAllButton.Image = (Image)resources.GetObject(StringPool.GetString(31097));
			showAllButton.ImageTransparentColor = Color.Magenta;
			showAllButton.Name = StringPool.GetString(31148);
			showAllButton.Size = new Size(62, 22);
			showAllButton.Text = StringPool.GetString(31187);
			showAllButton.ToolTipText = StringPool.GetString(31208);
			contextMenu.Items.AddRange(new ToolStripItem[] { selectAllMenuItem, copyMenuItem, menuSeparator1, extraMenuItem, menuSeparator2, commentMenuItem });
			contextMenu.Name = StringPool.GetString(1719);
			contextMenu.Size = new Size(208, 104);
			selectAllMenuItem.Name = StringPool.GetString(20965);
			selectAllMenuItem.ShortcutKeys = Keys.Control | Keys.A;
			selectAllMenuItem.Size = new Size(207, 22);
			selectAllMenuItem.Text = StringPool.GetString(21018);
			selectAllMenuItem.Click += SelectAll_Click;
			copyMenuItem.Name = StringPool.GetString(21039);
			copyMenuItem.ShortcutKeys = Keys.Control | Keys.C;
			copyMenuItem.Size = new Size(207, 22);
			copyMenuItem.Text = StringPool.GetString(21082);
			copyMenuItem.Click += Copy_Click;
			menuSeparator1.Name = StringPool.GetString(2584);
			menuSeparator1.Size = new Size(204, 6);
			extraMenuItem.Name = StringPool.GetString(23245);
			extraMenuItem.ShortcutKeys = Keys.Control | Keys.L;
			extraMenuItem.Size = new Size(207, 22);
			extraMenuItem.Text = StringPool.GetString(23324);
			menuSeparator2.Name = StringPool.GetString(2034);
			menuSeparator2.Size = new Size(204, 6);
			commentMenuItem.Name = StringPool.GetString(23361);
			commentMenuItem.Size = new Size(207, 22);
			commentMenuItem.Text = StringPool.GetString(21376);
			commentMenuItem.Click += Comment_Click;
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(820, 365);
			Controls.Add(toolStripContainer);
			Icon = (Icon)resources.GetObject(StringPool.GetString(533));
			Name = StringPool.GetString(31325);
			TabText = StringPool.GetString(31362);
			Text = StringPool.GetString(31362);
			((ISupportInitialize)virtualTree).EndInit();
			toolStripContainer.TopToolStripPanel.ResumeLayout(false);
			toolStripContainer.TopToolStripPanel.PerformLayout();
			toolStripContainer.ResumeLayout(false);
			toolStripContainer.PerformLayout();
			toolStrip.ResumeLayout(false);
			toolStrip.PerformLayout();
			contextMenu.ResumeLayout(false);
			ResumeLayout(false);
		}

		/// <summary>
		/// Every row reports the root as its parent, which keeps the tree one level deep.
		/// </summary>
		private void VirtualTree_GetParent(object sender, GetParentEventArgs e)
		{
			e.Parent = virtualTree.RootItem;
		}
	}
}
