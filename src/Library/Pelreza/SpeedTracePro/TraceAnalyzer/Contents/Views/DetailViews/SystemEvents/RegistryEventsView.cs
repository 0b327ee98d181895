/*
 * Shows the registry events of one trace output in a virtual tree list, with a text filter, a
 * summary strip, column sorting and a context menu. Choosing an output in the combo box reads its
 * Registry.data file into eventData and hands a copy to the tree as its data source. The tree then
 * pulls rows through GetChildren, which applies the filter and refreshes the count, duration and
 * length totals, and pulls cell values through GetCellData. Tick values become milliseconds
 * through the clock speed of the cached profile info. Selecting rows sends their times to the main
 * form's CPU view, and SelectNearestTime selects a row from a time without sending it back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using WeifenLuo.WinFormsUI.Docking;
using Pelreza.Common;
using System.Diagnostics;
using Microsoft.Win32;
using Localization;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.TraceAnalyzer;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.SystemEvents
{
	/// <summary>
	/// Summary description for MyDocument.
	/// </summary>
	public class RegistryEventsView : DockContent, IAnalysisView
	{
		/// <summary>
		/// Holds the tree's selected items from the last selection change that happened while the
		/// tree had focus.
		/// </summary>
		private IList currentRowSelection;
		/// <summary>
		/// Debounce timer for the filter box: each text change disposes the old timer and starts a
		/// new 100 ms one, so several quick keystrokes cause a single refresh.
		/// </summary>
		private Timer isFilteredTimer;

		/// <summary>
		/// Every event read from the selected output's file, in file order. The tree gets a
		/// separate list from GetTemplateInfoInTime, so sorting the tree leaves this order
		/// unchanged.
		/// </summary>
		private List<RegistryTraceEvent> eventData;

		/// <summary>
		/// Profile info is fetched from TPI on first read and kept.
		/// traceOutputComboBox_SelectedIndexChanged clears it, so the next read picks up the info
		/// of the newly selected output.
		/// </summary>
		public TraceProfileInfo CurrentTPICache
		{
			get
			{
				if( m_currentTPICache == null )
				{
					// init TPI if needed
					m_currentTPICache = TPI;
				}
				return m_currentTPICache;
			}
			set
			{
				m_currentTPICache = value;
			}
		}
		TraceProfileInfo m_currentTPICache = null;

		/// <summary>
		/// Private copies of time filter values for inserting events into the data grid
		/// </summary>
		long m_startTime = 0;
		/// <summary>
		/// Together with m_startTime, remembers the range of the last GetEventsInRange call so that
		/// a repeat call for the same range and output skips rebuilding the tree.
		/// </summary>
		long m_endTime = 0;
		/// <summary>
		/// Externally supplied event handler for the loading Load Progress
		/// event
		/// </summary>
		public event ProgressDelegate LoadProgress;
		/// <summary>
		/// Externally supplied event handler for the loading Was Canceled
		/// event
		/// </summary>
		public event WasCanceledDelegate WasCanceled;

		private IContainer components;
		private VirtualTreeEx virtualTreeEx1;
		private ToolStripContainer toolStripContainer1;
		private ToolStrip toolStrip1;
		private Column timeColumn;
		private Column processNameColumn;
		private Column operationColumn;
		private Column lengthColumn;
		private Column durationColumn;
		private Column column1;
		private Column dataColumn;
		private Column pathColumn;
		private ToolStripComboBox traceOutputComboBox;
		private ToolStripTextBox filterTextBox;
		private ToolStripButton findNextButton;
		private Column column2;
		private ContextMenuStrip contextMenuStrip;
		private ToolStripMenuItem selectAllMenuItem;
		private ToolStripMenuItem copyMenuItem;
		private ToolStripMenuItem openRegEditMenuItem;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripMenuItem addCommentMenuItem;
		private ToolStrip summaryToolStrip;
		private ToolStripLabel countLabel;
		private ToolStripLabel tssCount;
		private ToolStripSeparator toolStripSeparator3;
		private ToolStripLabel durationLabel;
		private ToolStripLabel tssDuration;
		private ToolStripSeparator toolStripSeparator4;
		private ToolStripLabel lengthLabel;
		private ToolStripLabel tssLength;

		public RegistryEventsView()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// The combo items are TraceOutputEx objects, and the combo shows their DisplayName
			// property.
			traceOutputComboBox.ComboBox.DisplayMember = "DisplayName";

			traceOutputComboBox.SelectedIndexChanged +=
				traceOutputComboBox_SelectedIndexChanged;

			DockAreas = DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom | DockAreas.Document;
			ShowHint = DockState.Document;
			HideOnClose = true;

			toolStripContainer1.ContentPanel.Controls.Add(virtualTreeEx1);
			virtualTreeEx1.Dock = DockStyle.Fill;
			virtualTreeEx1.DeepSearchForFindRow = false;

			//add event handler for virtual tree children request
			virtualTreeEx1.GetChildren +=
				virtualTreeEx1_GetChildren;

			//add event handler for virtual tree cell request
			virtualTreeEx1.GetCellData +=
				virtualTreeEx1_GetCellData;

			virtualTreeEx1.SortColumnChanged +=
				virtualTreeEx1_SortColumnChanged;

			virtualTreeEx1.ShowRootRow = false;
			// Every filter edit goes through FindButtonClick, which sets the highlight and
			// restarts the debounce timer instead of filtering at once.
			filterTextBox.TextChanged +=
				FindButtonClick;

			// currently no filtering
			virtualTreeEx1.SortColumn = timeColumn;
			
			virtualTreeEx1.ContextMenuStrip = contextMenuStrip;

			virtualTreeEx1.SelectionChanged +=
				virtualTreeEx1_SelectionChanged;

			virtualTreeEx1.GetParent +=
				virtualTreeEx1_GetParent;
		}

		/// <summary>
		/// This method processes a request for children from the virtual tree
		/// control.  It should call the Children.Sort method on the arguments
		/// collection to allow the TreeListView to sort the nodes as required
		/// </summary>
		/// <param name="sender">the tree that generated the event</param>
		/// <param name="e">the arguments for the children request</param>
		private void virtualTreeEx1_GetChildren(object sender, GetChildrenEventArgs e)
		{
			// Only the hidden root row has children, and its Item is the data source list. The
			// totals shown in the summary strip therefore cover exactly the events that pass the
			// filter.
			if (e.Row.Level == 0)
			{
				List<RegistryTraceEvent> h = new List<RegistryTraceEvent>();
				long durationSum = 0;
				long lengthSum = 0;

				List<RegistryTraceEvent> collection = e.Row.Item as List<RegistryTraceEvent>;
				string textFilter = filterTextBox.Text;

				foreach (RegistryTraceEvent ev in collection)
				{
					if (isTemplate(ev, textFilter))
					{
						h.Add(ev);
						durationSum += ev.Duration;
						lengthSum += ev.RegDataLength;
					}
				}
				// Ticks to milliseconds, e.g. 2,500,000 ticks at a clock of 10,000,000 gives 0.25
				// s × 1000 = 250.000 ms.
				double dSum = (double)durationSum / (double)CurrentTPICache.ourClockSpeedLong * 1000;

				tssCount.Text = h.Count.ToString(CultureInfo.InvariantCulture);
				tssDuration.Text = dSum.ToString("f3");
				tssLength.Text = lengthSum.ToString(CultureInfo.InvariantCulture);

				e.Children = h;
			}
		}

		/// <summary>
		/// The list is flat, so the parent of every row is the root item.
		/// </summary>
		private void virtualTreeEx1_GetParent(object sender, GetParentEventArgs e)
		{
			e.Parent = virtualTreeEx1.RootItem;
		}

		/// <summary>
		/// Decides whether an event is shown. When the search button is checked, or the filter is
		/// empty, every event passes, and the filter text then only highlights matches.
		/// </summary>
		private bool isTemplate(RegistryTraceEvent ev, string text)
		{
			bool bMatch = false;
			if (findNextButton.Checked)
			{
				return true;
			}

			if (Helper.Utility.IsEmptyFilter(text))
			{
				return true;
			}

			// The text is wrapped in wildcards and both sides are lowercased, giving a
			// case-insensitive substring match. For example, "Run" becomes "*run*" and matches any
			// path that contains "\Run".
			string shaFilter = "*" + text.ToLower() + "*";

			// The process name, path and data are tested in that order, and the first match
			// decides.
			if (Utility.IsMatch(shaFilter, ev.ProcessName.ToLower()))
			{
				bMatch = true;
			}
			else if (Utility.IsMatch(shaFilter, ev.RegPath.ToLower()))
			{
				bMatch = true;
			}
			else if (Utility.IsMatch(shaFilter, ev.RegData.ToLower()))
			{
				bMatch = true;
			}

			return bMatch;
		}

		/// <summary>
		/// This method processes a request for the cell data from the virtual tree
		/// control.  Set the value of the given cell according to the value of the
		/// RowData object that is attached
		/// </summary>
		/// <param name="sender">the tree that generated the event</param>
		/// <param name="e">the arguments for the cell data request</param>
		private void virtualTreeEx1_GetCellData(object sender, GetCellDataEventArgs e)
		{
			try
			{
				e.CellData.OddStyle.CompatibleTextRendering = false;
				e.CellData.EvenStyle.CompatibleTextRendering = false;

				// The root row's item is the event list rather than an event, so the cast gives
				// null and no cell is filled.
				RegistryTraceEvent item = e.Row.Item as RegistryTraceEvent;
				if (item == null)
				{
					return;
				}

				switch (e.Column.Name)
				{
					case "timeColumn":
						// Shows wall-clock time: the tick offset from the trace start is turned
						// into an absolute DateTime by the profile info.
						DateTime t = CurrentTPICache.GetAbsoluteTime(item.Time - CurrentTPICache.ourTraceStartTime);
						e.CellData.Value = t;
						e.CellData.Format = "dd/MM/yyyy  HH:mm:ss.fff";

						// A nonzero result marks a failed operation. The even style is copied so
						// the shared style is not changed, and the odd rows reuse the copy so
						// alternating rows are both painted red. The tooltip text comes from
						// Win32Exception, e.g. result 5 gives the system message plus " (error
						// code 5)".
						if (item.OperationResult != 0)
						{
							e.CellData.EvenStyle = new Infralution.Controls.Style(e.CellData.EvenStyle);
							e.CellData.OddStyle = e.CellData.EvenStyle;
							e.CellData.EvenStyle.BackColor = Color.Red;
							int res = (int)item.OperationResult;
							System.ComponentModel.Win32Exception e1 = new System.ComponentModel.Win32Exception(res);
							string msg = e1.Message + string.Format(" (error code {0})", res);
							e.CellData.ToolTip = string.Format("Operation failed: {0}", msg);
						}
						break;
					case "processNameColumn":
						e.CellData.Value = item.ProcessName;
						break;
					case "operationColumn":
						e.CellData.Value = item.OperationResult;
						break;
					case "lengthColumn":
						// A length of zero or less leaves the cell empty rather than showing 0.
						if (item.RegDataLength <= 0)
						{
							break;
						}

						e.CellData.Value = item.RegDataLength;
						e.CellData.Format = "N0";
						break;
					case "pathColumn":
						// Every case-sensitive occurrence of "\REGISTRY" is removed, for display
						// only; sorting and filtering still use the raw path.
						e.CellData.Value = item.RegPath.Replace(@"\REGISTRY","");
						break;
					case "dataColumn":
						e.CellData.Value = item.RegData.Replace(@"\REGISTRY","");
						break;
					case "durationColumn":
						// Example: 150,000 ticks at 10,000,000 ticks per second gives 15.000 ms.
						double fTime = ((double)item.Duration / (double)CurrentTPICache.ourClockSpeedLong) * 1000.0;
						e.CellData.Value = fTime;
						e.CellData.Format = "f3";
						break;
				}
			}
			catch
			{}
		}

		//this method handles changing the sort method and causes a full refresh of the tree.
		private void virtualTreeEx1_SortColumnChanged(object sender, EventArgs e)
		{
			try
			{
				// The comparers below are multiplied by this sign, so a descending column reverses
				// each comparison. Both this method and the load paths call it with null arguments
				// to apply the current sort column to a new data source.
				int sortOrder = (virtualTreeEx1.SortColumn.SortDirection == System.ComponentModel.ListSortDirection.Ascending) ? 1 : -1;

				List<RegistryTraceEvent> L = virtualTreeEx1.DataSource as List<RegistryTraceEvent>;
				if (L == null)
				{
					return;
				}

				switch (virtualTreeEx1.SortColumn.Name)
				{
					case "timeColumn":
						L.Sort(
						delegate(RegistryTraceEvent a, RegistryTraceEvent b)
						{
							// Math.Sign turns the long difference into -1, 0 or 1, so no cast of
							// the difference to int is needed.
							return Math.Sign(a.Time - b.Time) * sortOrder;
						});
						break;
					case "processNameColumn":
						L.Sort(
						delegate(RegistryTraceEvent a, RegistryTraceEvent b)
						{
							// string.Compare here is culture-aware and case-sensitive.
							return string.Compare(a.ProcessName, b.ProcessName) * sortOrder;
						});
						break;
					case "operationColumn":
						L.Sort(
						delegate(RegistryTraceEvent a, RegistryTraceEvent b)
						{
							return Math.Sign((int)a.OperationResult - (int)b.OperationResult) * sortOrder;
						});
						break;
					case "pathColumn":
						L.Sort(
						delegate(RegistryTraceEvent a, RegistryTraceEvent b)
						{
							return string.Compare(a.RegPath, b.RegPath) * sortOrder;
						});
						break;
					case "lengthColumn":
						L.Sort(
						delegate(RegistryTraceEvent a, RegistryTraceEvent b)
						{
							return Math.Sign(a.RegDataLength - b.RegDataLength) * sortOrder;
						});
						break;
					case "durationColumn":
						L.Sort(
						delegate(RegistryTraceEvent a, RegistryTraceEvent b)
						{
							return Math.Sign(a.Duration - b.Duration) * sortOrder;
						});
						break;
					case "dataColumn":
						L.Sort(
						delegate(RegistryTraceEvent a, RegistryTraceEvent b)
						{
							return string.Compare(a.RegData, b.RegData) * sortOrder;
						});
						break;
				}
				virtualTreeEx1.DataSource = L;
			}
			catch
			{}
		}

		//this method passes the times of the selected events on to the CPU view
		private void virtualTreeEx1_SelectionChanged(object sender, EventArgs e)
		{
			try
			{
				Infralution.Controls.VirtualTree.VirtualTree tree =
					virtualTreeEx1;

				// Focus is read before the main form is told about the selection, so it can be
				// given back to the tree afterwards if the tree had it.
				bool handleSelect = tree.Focused;
				if (tree.Focused)
				{
					currentRowSelection = tree.SelectedItems;
				}

				var times = new List<double>();
				foreach (RegistryTraceEvent ev in tree.SelectedItems)
				{
					// Milliseconds since the trace start, e.g. 5,000,000 ticks at 10,000,000 ticks
					// per second gives 5,000,000 / 10,000 = 500 ms.
					double val = (double)(ev.Time - CurrentTPICache.TraceStartTime) / (CurrentTPICache.ourClockSpeedLong / 1000.0);
					times.Add(val);
				}

				FormMain.Instance.SelectCpuTreeData(times, Pelreza.SpeedTrace.TraceAnalyzer.Commands.LoadCoreDataFromHit.CategoryCPU, true);

				if (handleSelect)
				{
					tree.Focus();
				}
			}
			catch (Exception)
			{
			}

		}

		/// <summary>
		/// Scans every loaded event, not only the filtered rows, for the one whose millisecond time
		/// is closest to the given time; on a tie the earlier event in file order wins. The
		/// selection handler is unhooked while selecting, so the choice is not sent back to the CPU
		/// view.
		/// </summary>
		public void SelectNearestTime(double timeToSelect)
		{
			RegistryTraceEvent evNear = null;
			double diffNear = double.MaxValue;

			foreach (RegistryTraceEvent ev in eventData)
			{
				double at = (double)(ev.Time - CurrentTPICache.TraceStartTime) / (CurrentTPICache.ourClockSpeedLong / 1000.0);
				double diff = Math.Abs(at - timeToSelect);

				if (diff < diffNear)
				{
					diffNear = diff;
					evNear = ev;
				}
			}

			Infralution.Controls.VirtualTree.VirtualTree tree =
				virtualTreeEx1;

			tree.SelectionChanged -= virtualTreeEx1_SelectionChanged;
			tree.SelectedItem = evNear;
			tree.SelectionChanged += virtualTreeEx1_SelectionChanged;
		}

		/// <summary>
		/// Clears the selection and highlights the filter text in the process, path and data
		/// columns, then restarts the debounce timer that applies the filter.
		/// </summary>
		private void FindButtonClick(object sender, EventArgs e)
		{
			// disable selected item
			virtualTreeEx1.SelectedItem = null;
			virtualTreeEx1.HighlightColumns = new List<string>();
			virtualTreeEx1.HighlightColumns.Clear();
			virtualTreeEx1.HighlightColumns.Add(processNameColumn.Name);
			virtualTreeEx1.HighlightColumns.Add(pathColumn.Name);
			virtualTreeEx1.HighlightColumns.Add(dataColumn.Name);
			virtualTreeEx1.HighlightText = filterTextBox.Text;

			if (isFilteredTimer != null)
			{
				isFilteredTimer.Stop();
				isFilteredTimer.Dispose();
			}

			isFilteredTimer = new Timer();
			isFilteredTimer.Interval = findNextButton.Checked ? 100 : 100;
			isFilteredTimer.Tick += isFilteredTimer_Tick;
			isFilteredTimer.Start();
		}

		private void isFilteredTimer_Tick(object sender, EventArgs e)
		{
			// Stopping on the first tick makes the timer fire only once.
			isFilteredTimer.Stop();
			doUpdateFilter(null, null);
		}

		/// <summary>
		/// With the search button checked, every event already passes isTemplate, so a call from
		/// the timer (null sender) only refreshes row data to redraw the highlight. Otherwise
		/// UpdateRows asks for the children again, which reruns the filter and the summary totals.
		/// EndWait sits in finally so it always pairs with BeginWait.
		/// </summary>
		private void doUpdateFilter(object sender, EventArgs e)
		{
			try
			{
				Utility.BeginWait(this);
				if (findNextButton.Checked)
				{
					if (sender == null)
					{
						virtualTreeEx1.UpdateRowData();
						return;
					}
				}
				virtualTreeEx1.UpdateRows();
			}
			finally
			{
				Utility.EndWait(this);
			}
		}

		/// <summary>
		/// Returns an empty list when the file is missing. The file is opened with
		/// FileShare.ReadWrite so it can be read while another handle has it open for writing.
		/// Records are read until ReadRecord returns null, and each gets its tick offset from the
		/// trace start.
		/// </summary>
		private List<RegistryTraceEvent> LoadEvents(string tDataPath)
		{
			List<RegistryTraceEvent> regEventList = new List<RegistryTraceEvent>();

			if (File.Exists(tDataPath) == false)
			{
				return regEventList;
			}

			using (FileStream fs = new FileStream(tDataPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			using (BinaryReader reader = new BinaryReader(fs))
			{
				RegistryTraceEvent reg = null;
				do
				{
					reg = RegistryTraceEvent.ReadRecord(reader); 
					if (reg == null)
						break;

					regEventList.Add(reg);
					long relativeTime = reg.Time - CurrentTPICache.TraceStartTime;
					reg.RelativeTime = relativeTime;
				}
				while (reg != null);
			}

			return regEventList;
		}

		/// <summary>
		/// Empties the tree; with all set it also empties the output list, so SetData must run
		/// again before anything can be shown.
		/// </summary>
		public void CleanUp(bool all)
		{
			// virtual tree view will handle removing row data objects
			if (virtualTreeEx1.DataSource != null)
			{
				virtualTreeEx1.DataSource = null;
				virtualTreeEx1.UpdateRows();
			}
			if (all)
			{
				traceOutputComboBox.Items.Clear();
			}
		}

		/// <summary>
		/// Both arguments are ignored, and the output list is rebuilt from the trace-path map.
		/// </summary>
		public void SetOutputData(AnalyzedData data, bool doEverything)
		{
			SetData();
		}

		/// <summary>
		/// Loads the registry events of the selected trace output and shows them.
		/// </summary>
		private void traceOutputComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The cache must be cleared before LoadEvents, because LoadEvents reads the trace
			// start time through CurrentTPICache.
			m_currentTPICache = null;

			var L = LoadEvents(TraceOutputTracePath + @"\Registry.data");
			eventData = L;

			virtualTreeEx1.SuspendLayout();

			// The full long range keeps every event.
			virtualTreeEx1.DataSource  = GetTemplateInfoInTime(eventData, long.MinValue, long.MaxValue);

			virtualTreeEx1_SortColumnChanged(null, null);
			virtualTreeEx1.FocusRow = virtualTreeEx1.SelectedRow;

			virtualTreeEx1.ResumeLayout();
		}

		/// <summary>
		/// Keeps events whose tick offset from the trace start lies in the inclusive range, e.g.
		/// for 0..1000 the offsets 0 and 1000 are kept and -1 is dropped. Each call also hands the
		/// resulting list to the main form.
		/// </summary>
		private List<RegistryTraceEvent> GetTemplateInfoInTime(List<RegistryTraceEvent> templateList, long startTime, long endTime)
		{
			var list = new List<RegistryTraceEvent>();
			if (templateList == null)
			{
				return list;
			}

			foreach (RegistryTraceEvent ev in templateList)
			{
				long tmp = ev.Time - CurrentTPICache.TraceStartTime;
				if (tmp < startTime || tmp > endTime)
				{
					continue;
				}

				list.Add(ev);
			}

			FormMain.Instance.SetCurrentLoadedRegisterTraceEventData(list);

			return list;
		}

		/// <summary>
		/// This method gets the data within a given timespan and with an optional filter applied
		/// </summary>
		/// <param name="tracePath">The path of the trace output this data is a part of</param>
		/// <param name="startTime">The start of the time range to request the data for</param>
		/// <param name="endTime">The end of the time range to request the data for</param>
		internal List<RegistryTraceEvent> GetEventsInRange(string tracePath, long startTime, long endTime)
		{
			// Returns null when no output is selected, but an empty list when the requested path
			// is not in the combo box.
			if (TraceOutputTracePath == null)
			{
				return null;
			}
			// The same range and output as the last call only rebuild the list and leave the tree
			// untouched. Both fields start at 0, so a first request for 0..0 takes this path.
			if (m_startTime == startTime)
			{
				if (m_endTime == endTime && TraceOutputTracePath == tracePath)
				{
					return GetTemplateInfoInTime(eventData, startTime, endTime);
				}
			}
			m_startTime = startTime;
			m_endTime   = endTime;

			var list = new List<RegistryTraceEvent>();
			if (TraceOutputTracePath != tracePath)
			{
				// check tree for this trace output
				bool bFound = false;
				int iIndex;
				for (iIndex = 0; iIndex < traceOutputComboBox.Items.Count; iIndex++)
				{
					if ((traceOutputComboBox.Items[iIndex] as TraceOutputEx).FullPath == tracePath)
					{
						bFound = true;
						break;
					}
				}

				if (bFound == false)
				{
					return list;
				}
				else
				{
					// overwrite current selection
					traceOutputComboBox.SelectedIndex = iIndex;
				}
			}

			list = GetTemplateInfoInTime(eventData, startTime, endTime);

			// Selection and data updates are suspended while the data source is swapped and
			// sorted, then resumed together.
			virtualTreeEx1.KeepSelection = false;
			virtualTreeEx1.SuspendSelectionUpdates();
			virtualTreeEx1.SuspendDataUpdate();

			virtualTreeEx1.DataSource = list;
			virtualTreeEx1_SortColumnChanged(null, null);

			virtualTreeEx1.ResumeDataUpdate();
			virtualTreeEx1.ResumeSelectionUpdates();
			virtualTreeEx1.FocusRow = virtualTreeEx1.SelectedRow;

			return list;
		}

		public void LoadUiUpdate(object sender, EventArgs e)
		{
			// UI is updated in document init
		}

		public void ProcessUnitChange(double multiplicator, string unitName)
		{
		}

		/// <returns>True if the tab was initialized</returns>
		public bool LoadUiSettings(string AppDir)
		{
			// Always reports success; no settings are read.
			return true;
		}

		/// <summary>
		/// Save register specific settings.
		/// </summary>
		public void SaveUiSettings(string AppDir)
		{
		}

		public void ChangeColumnPolicy(ColumnAutoSizePolicy policy)
		{
			// called when AutosizColumnPolicy chnaged. Current implementation does not change
			// anything
		}


		/// <summary>
		/// This function takes the trace output information that has been analyzed
		/// and puts it where it needs to go.
		/// </summary>
		private void SetData()
		{
			// Clearing the items resets the selection, so setting index 0 afterwards raises
			// SelectedIndexChanged and loads the first output's events.
			traceOutputComboBox.Items.Clear();

			foreach (TraceOutput to in MainClass.TraceOutput2TracePath.Keys)
			{
				string tracePath = MainClass.TraceOutput2TracePath[to];

				var o = new TraceOutputEx(to, tracePath);

				traceOutputComboBox.Items.Add(o);
			}

			if (traceOutputComboBox.Items.Count > 0)
			{
				traceOutputComboBox.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// get the currently active pagetable output. Can be null.
		/// </summary>
		TraceOutput TraceOutput
		{
			get
			{
				if (traceOutputComboBox.Items.Count > 0)
				{
					var opex = traceOutputComboBox.SelectedItem as
						TraceOutputEx;
					if (opex == null)
					{
						return null;
					}
					return opex.TraceOutput;
				}
				else
					return null;
			}
		}

		/// <summary>
		/// get the currently active path. Can be null.
		/// </summary>
		string TraceOutputTracePath
		{
			get
			{
				if (TraceOutput == null)
					return null;

				// Looks the path up from the selected output in the shared map.
				return MainClass.TraceOutput2TracePath[TraceOutput];
			}
		}

		/// <summary>
		/// get the currently active pagetable TPI. Can be null.
		/// </summary>
		TraceProfileInfo TPI
		{
			get
			{
				return MainClass.TraceOutput2TPI[TraceOutput];
			}
		}

		internal void ScaleTree(double factor)
		{
			// The tree takes a float scale factor.
			virtualTreeEx1.ScaleTree((float)factor);
		}

		private void selectAllMenuItem_Click(object sender, EventArgs e)
		{
			virtualTreeEx1.SelectAllRows();
		}

		private void copyMenuItem_Click(object sender, EventArgs e)
		{
			VirtualTreeEx virtualTreeEx = virtualTreeEx1;

			// a single selected row is copied directly
			if (virtualTreeEx.SelectedItems.Count == 1)
			{
				TraceView.CopyRowAsText<RegistryTraceEvent>(virtualTreeEx.SelectedRow,
															new List<Column>(), virtualTreeEx1_GetCellData);
				return;
			}

			TraceView.CopyRowsAsText<RegistryTraceEvent>(virtualTreeEx,
			new List<Column>(), null, null, virtualTreeEx1_GetCellData);
		}

		/// <summary>
		/// Turns the event's path into a Registry Editor key name, stores it as the editor's
		/// LastKey value under the current user, and starts regedit.exe. Example:
		/// "\REGISTRY\MACHINE\SOFTWARE\X" loses its outer backslashes and becomes
		/// "Computer\REGISTRY\MACHINE\SOFTWARE\X".
		/// </summary>
		private void OpenRegEditMenuItem_Click(object sender, EventArgs e)
		{
			if (!(virtualTreeEx1.SelectedItem is RegistryTraceEvent))
			{
				return;
			}
			string rp = (virtualTreeEx1.SelectedItem as RegistryTraceEvent).RegPath;
			try
			{
				// An empty trim array makes TrimStart remove leading whitespace.
				rp = rp.TrimStart(Array.Empty<char>());
				rp = rp.Replace(Environment.NewLine, "");
				rp = rp.Replace(@"\Device\", @"\REGISTRY\");
				rp = rp.Trim(new char[] { '\\' });
				// Only the text before the first space is kept.
				var opts = rp.Split(' ');
				if (opts.Length > 1)
				{
					rp = opts[0];
				}

				if (rp.ToLower().StartsWith("machine"))
				{
					rp = @"\Registry\" + rp;
				}
				else if (rp.ToLower().StartsWith("current_user"))
				{
					rp = @"\Registry\" + rp;
				}
			}
			catch
			{ }

			string key = string.Format(@"Computer\{0}", rp);

			try
			{
				RegistryKey regeditKey =
								Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Applets\Regedit", true);

				regeditKey.SetValue("LastKey", key);

				Process.Start("regedit.exe", "/m");
			}
			catch
			{}
		}

		private void AddCommentMenuItem_Click(object sender, EventArgs e)
		{
			var form = new TimeLineMultipleCommentDialog();
			form.ForeColor = Color.Black;
			// The dialog opens near the mouse cursor.
			form.Location = new Point(Cursor.Position.X - 40, Cursor.Position.Y - (60 + form.Height / 2));

			if (form.ShowDialog() == DialogResult.OK)
			{
				var selectedEvents = new List<CommentRange>();
				foreach (RegistryTraceEvent entry in virtualTreeEx1.SelectedItems)
				{
					double newCommentEventStartTime = (double)(entry.Time - CurrentTPICache.TraceStartTime) / ((double)CurrentTPICache.ourClockSpeedLong / 1000.0);
					double newCommentEventDuration = (double)entry.Duration / ((double)CurrentTPICache.ourClockSpeedLong / 1000.0);
					// Comment ranges last at least 1 ms, e.g. 2,000 ticks at 10,000,000 ticks per
					// second (0.2 ms) becomes 1.0 ms.
					newCommentEventDuration = Math.Max(1.0, newCommentEventDuration);

					var newCommentEvent = new CommentRange()
					{
						StartTime = newCommentEventStartTime,
						Duration = newCommentEventDuration,
						ForeColor = form.ForeColor,
						BackColor = form.BackColor,
						Comment = form.Comment
					};

					selectedEvents.Add(newCommentEvent);
				}

				FormMain.Instance.InsertCommentEvents(selectedEvents, null);
			}
		}

		/// <summary>
		/// Does nothing when the output is already selected or is not in the list; otherwise
		/// selecting it reloads the events through SelectedIndexChanged.
		/// </summary>
		internal void SelectTraceOutput(TraceOutput output)
		{
			if (TraceOutput == output)
			{
				return;
			}

			// check tree for this trace output
			bool bFound = false;
			int iIndex;
			for (iIndex = 0; iIndex < traceOutputComboBox.Items.Count; iIndex++)
			{
				if ((traceOutputComboBox.Items[iIndex] as TraceOutputEx)?.TraceOutput == output)
				{
					bFound = true;
					break;
				}
			}

			if (bFound == false)
			{
				return;
			}

			// overwrite current selection
			traceOutputComboBox.SelectedIndex = iIndex;
		}

		/// <summary>
		/// Disposes the components container, with which the context menu is registered.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the controls and layout. Each column's Name string is the key that GetCellData
		/// and SortColumnChanged switch on, so renaming a column breaks its cell values and its
		/// sorting.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(RegistryEventsView));
			virtualTreeEx1 = new VirtualTreeEx();
			timeColumn = new Column();
			processNameColumn = new Column();
			durationColumn = new Column();
			operationColumn = new Column();
			pathColumn = new Column();
			dataColumn = new Column();
			lengthColumn = new Column();
			column1 = new Column();
			toolStripContainer1 = new ToolStripContainer();
			toolStrip1 = new ToolStrip();
			filterTextBox = new ToolStripTextBox();
			findNextButton = new ToolStripButton();
			traceOutputComboBox = new ToolStripComboBox();
			column2 = new Column();
			contextMenuStrip = new ContextMenuStrip(components);
			selectAllMenuItem = new ToolStripMenuItem();
			copyMenuItem = new ToolStripMenuItem();
			toolStripSeparator1 = new ToolStripSeparator();
			openRegEditMenuItem = new ToolStripMenuItem();
			toolStripSeparator2 = new ToolStripSeparator();
			addCommentMenuItem = new ToolStripMenuItem();
			summaryToolStrip = new ToolStrip();
			countLabel = new ToolStripLabel();
			tssCount = new ToolStripLabel();
			toolStripSeparator3 = new ToolStripSeparator();
			durationLabel = new ToolStripLabel();
			tssDuration = new ToolStripLabel();
			toolStripSeparator4 = new ToolStripSeparator();
			lengthLabel = new ToolStripLabel();
			tssLength = new ToolStripLabel();
			((ISupportInitialize)virtualTreeEx1).BeginInit();
			toolStripContainer1.TopToolStripPanel.SuspendLayout();
			toolStripContainer1.SuspendLayout();
			toolStrip1.SuspendLayout();
			contextMenuStrip.SuspendLayout();
			summaryToolStrip.SuspendLayout();
			SuspendLayout();
			//
			// virtualTreeEx1
			//
			virtualTreeEx1.AllowAutoScrollMainColumn = false;
			virtualTreeEx1.AllowDrop = true;
			virtualTreeEx1.ColumnCustomizeFormTitle = "Customize Columns";
			virtualTreeEx1.Columns.Add(timeColumn);
			virtualTreeEx1.Columns.Add(processNameColumn);
			virtualTreeEx1.Columns.Add(durationColumn);
			virtualTreeEx1.Columns.Add(operationColumn);
			virtualTreeEx1.Columns.Add(pathColumn);
			virtualTreeEx1.Columns.Add(dataColumn);
			virtualTreeEx1.Columns.Add(lengthColumn);
			virtualTreeEx1.Enabled = true;
			virtualTreeEx1.HighlightColumns = (List<string>)resources.GetObject("virtualTreeEx1.HighlightColumns");
			virtualTreeEx1.HighlightText = null;
			virtualTreeEx1.Location = new Point(0, 0);
			virtualTreeEx1.MinLevel = 0;
			virtualTreeEx1.Name = "virtualTreeEx1";
			virtualTreeEx1.RowEvenStyleBackup = null;
			virtualTreeEx1.RowOddStyleBackup = null;
			virtualTreeEx1.RowSelectedUnfocusedStyle.BackColor = Color.DimGray;
			virtualTreeEx1.RowSelectedUnfocusedStyle.ForeColor = SystemColors.ControlLightLight;
			virtualTreeEx1.RowStyle.BackColor = Color.White;
			virtualTreeEx1.TabIndex = 0;
			//
			// timeColumn
			//
			timeColumn.Caption = "Time";
			timeColumn.CellStyle.HorzAlignment = StringAlignment.Center;
			timeColumn.Name = "timeColumn";
			//
			// processNameColumn
			//
			processNameColumn.Caption = "Process";
			processNameColumn.Name = "processNameColumn";
			processNameColumn.Width = 150;
			//
			// durationColumn
			//
			durationColumn.Caption = "Duration [ms]";
			durationColumn.CellStyle.HorzAlignment = StringAlignment.Far;
			durationColumn.Name = "durationColumn";
			durationColumn.SortDirection = ListSortDirection.Descending;
			//
			// operationColumn
			//
			operationColumn.Caption = "Result";
			operationColumn.Name = "operationColumn";
			operationColumn.Width = 50;
			//
			// pathColumn
			//
			pathColumn.Caption = "Path";
			pathColumn.CellStyle.HorzAlignment = StringAlignment.Near;
			pathColumn.Name = "pathColumn";
			pathColumn.Width = 500;
			//
			// dataColumn
			//
			dataColumn.Caption = "Data";
			dataColumn.CellStyle.HorzAlignment = StringAlignment.Near;
			dataColumn.Name = "dataColumn";
			dataColumn.Width = 150;
			//
			// lengthColumn
			//
			lengthColumn.Active = false;
			lengthColumn.Caption = "Length";
			lengthColumn.CellStyle.HorzAlignment = StringAlignment.Far;
			lengthColumn.Name = "lengthColumn";
			lengthColumn.SortDirection = ListSortDirection.Descending;
			lengthColumn.Width = 75;
			//
			// column1
			//
			column1.Caption = null;
			column1.Name = "column1";
			//
			// toolStripContainer1
			//
			toolStripContainer1.ContentPanel.Size = new Size(820, 315);
			toolStripContainer1.Dock = DockStyle.Fill;
			toolStripContainer1.Location = new Point(0, 0);
			toolStripContainer1.Name = "toolStripContainer1";
			toolStripContainer1.Size = new Size(820, 365);
			toolStripContainer1.TabIndex = 0;
			toolStripContainer1.Text = "toolStripContainer1";
			toolStripContainer1.TopToolStripPanel.Controls.Add(summaryToolStrip);
			toolStripContainer1.TopToolStripPanel.Controls.Add(toolStrip1);
			//
			// toolStrip1
			//
			toolStrip1.Dock = DockStyle.None;
			toolStrip1.Items.AddRange(new ToolStripItem[] { filterTextBox, findNextButton, traceOutputComboBox });
			toolStrip1.Location = new Point(3, 0);
			toolStrip1.Name = "toolStrip1";
			toolStrip1.Size = new Size(539, 25);
			toolStrip1.TabIndex = 0;
			//
			// filterTextBox
			//
			filterTextBox.Name = "filterTextBox";
			filterTextBox.Size = new Size(200, 25);
			//
			// findNextButton
			//
			findNextButton.CheckOnClick = true;
			findNextButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			findNextButton.Image = Properties.Resources.Search;
			findNextButton.ImageTransparentColor = Color.Magenta;
			findNextButton.Name = "findNextButton";
			findNextButton.Size = new Size(23, 22);
			//
			// traceOutputComboBox
			//
			traceOutputComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			traceOutputComboBox.Name = "traceOutputComboBox";
			traceOutputComboBox.Size = new Size(300, 25);
			//
			// column2
			//
			column2.Active = false;
			column2.Caption = "column2";
			column2.CellStyle.HorzAlignment = StringAlignment.Center;
			column2.Name = "column2";
			column2.Width = 80;
			//
			// contextMenuStrip
			//
			contextMenuStrip.Items.AddRange(new ToolStripItem[] { selectAllMenuItem, copyMenuItem, toolStripSeparator1, openRegEditMenuItem, toolStripSeparator2, addCommentMenuItem });
			contextMenuStrip.Name = "contextMenuStrip";
			contextMenuStrip.Size = new Size(229, 104);
			//
			// selectAllMenuItem
			//
			selectAllMenuItem.Name = "selectAllMenuItem";
			selectAllMenuItem.ShortcutKeys = Keys.Control | Keys.A;
			selectAllMenuItem.Size = new Size(228, 22);
			selectAllMenuItem.Text = "Select All";
			selectAllMenuItem.Click += selectAllMenuItem_Click;
			//
			// copyMenuItem
			//
			copyMenuItem.Name = "copyMenuItem";
			copyMenuItem.ShortcutKeys = Keys.Control | Keys.C;
			copyMenuItem.Size = new Size(228, 22);
			copyMenuItem.Text = "Copy";
			copyMenuItem.Click += copyMenuItem_Click;
			//
			// toolStripSeparator1
			//
			toolStripSeparator1.Name = "toolStripSeparator1";
			toolStripSeparator1.Size = new Size(225, 6);
			//
			// openRegEditMenuItem
			//
			openRegEditMenuItem.Name = "openRegEditMenuItem";
			openRegEditMenuItem.ShortcutKeys = Keys.Control | Keys.L;
			openRegEditMenuItem.Size = new Size(228, 22);
			openRegEditMenuItem.Text = "Open in Registry Editor";
			openRegEditMenuItem.Click += OpenRegEditMenuItem_Click;
			//
			// toolStripSeparator2
			//
			toolStripSeparator2.Name = "toolStripSeparator2";
			toolStripSeparator2.Size = new Size(225, 6);
			//
			// addCommentMenuItem
			//
			addCommentMenuItem.Name = "addCommentMenuItem";
			addCommentMenuItem.Size = new Size(228, 22);
			addCommentMenuItem.Text = "Add Comment";
			addCommentMenuItem.Click += AddCommentMenuItem_Click;
			//
			// summaryToolStrip
			//
			summaryToolStrip.Dock = DockStyle.None;
			summaryToolStrip.Items.AddRange(new ToolStripItem[] { countLabel, tssCount, toolStripSeparator3, durationLabel, tssDuration, toolStripSeparator4, lengthLabel, tssLength });
			summaryToolStrip.Location = new Point(3, 25);
			summaryToolStrip.Name = "summaryToolStrip";
			summaryToolStrip.Size = new Size(426, 25);
			summaryToolStrip.TabIndex = 2;
			//
			// countLabel
			//
			countLabel.Name = "countLabel";
			countLabel.Size = new Size(40, 22);
			countLabel.Text = "Count:";
			//
			// tssCount
			//
			tssCount.Name = "tssCount";
			tssCount.Size = new Size(34, 22);
			tssCount.Text = "0";
			//
			// toolStripSeparator3
			//
			toolStripSeparator3.Name = "toolStripSeparator3";
			toolStripSeparator3.Size = new Size(6, 25);
			//
			// durationLabel
			//
			durationLabel.Name = "durationLabel";
			durationLabel.Size = new Size(99, 22);
			durationLabel.Text = "Total duration [ms]:";
			//
			// tssDuration
			//
			tssDuration.Name = "tssDuration";
			tssDuration.Size = new Size(67, 22);
			tssDuration.Text = "0";
			//
			// toolStripSeparator4
			//
			toolStripSeparator4.Name = "toolStripSeparator4";
			toolStripSeparator4.Size = new Size(6, 25);
			//
			// lengthLabel
			//
			lengthLabel.Name = "lengthLabel";
			lengthLabel.Size = new Size(105, 22);
			lengthLabel.Text = "Total data length:";
			//
			// tssLength
			//
			tssLength.Name = "tssLength";
			tssLength.Size = new Size(59, 22);
			tssLength.Text = "0";
			//
			// RegistryEventsView
			//
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(820, 365);
			Controls.Add(toolStripContainer1);
			Icon = (Icon)resources.GetObject("$this.Icon");
			Name = "RegistryEventsView";
			TabText = "Registry Events";
			Text = "Registry Events";
			((ISupportInitialize)virtualTreeEx1).EndInit();
			toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
			toolStripContainer1.TopToolStripPanel.PerformLayout();
			toolStripContainer1.ResumeLayout(false);
			toolStripContainer1.PerformLayout();
			toolStrip1.ResumeLayout(false);
			toolStrip1.PerformLayout();
			contextMenuStrip.ResumeLayout(false);
			summaryToolStrip.ResumeLayout(false);
			summaryToolStrip.PerformLayout();
			ResumeLayout(false);
		}
	}
}
