/*
 * Shows start/stop method pairs as rows in a virtual tree, with columns for the start call's and
 * the stop call's times, thread, name, arguments and return value, plus the gap between the two
 * calls. showListNodes binds the given list and splits it into three filtered lists. The All,
 * Start and Stop toolbar buttons switch the tree's data source among these lists. The tree pulls
 * every cell through myTraceTree_GetCellData, which reads the pair's Start or Stop node and
 * offsets relative times by the node chosen as zero point from the context menu. Sorting reorders
 * the bound ArrayList in place with one shared comparer, and the column layout is saved to and
 * restored from an XML file in a settings directory.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.TraceAnalyzer.Common;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Common
{
	using TraceAnalyzer = Pelreza.SpeedTrace.TraceAnalyzer;

	/// <summary>
	/// Its rows come only from showListNodes; the AnalyzedData passed to SetOutputData is ignored.
	/// </summary>
	public class ShowMethodPairs : DockContent, TraceAnalyzer.IAnalysisView
	{
		#region Ivars
		/// <summary>
		/// Multiplier handed to the time-span formatter for the Gap column. It is 0.0 whenever
		/// ProcessUnitChange gets no unit name.
		/// </summary>
		private double myViewUnit;
		/// <summary>
		/// Background image set in the designer and captured by the constructor. It is shown only
		/// while the sort order differs from ascending start time.
		/// </summary>
		private Image mySortBackgroundImage;

		/// <summary>
		/// The list passed to showListNodes itself. The three lists below hold references to the
		/// same pair objects and are rebuilt on every showListNodes call.
		/// </summary>
		private ArrayList AllMethodPairs;
		ArrayList StartMethodPairs = new ArrayList();
		ArrayList StopMethodPairs = new ArrayList();
		ArrayList StartStopMethodPairs = new ArrayList();

		/// <summary>
		/// One comparer instance keeps the last sort column and direction. A later sort event with
		/// no sort column still sorts by the previous settings.
		/// </summary>
		StartStopTraceNodeComparer myTraceNodeComparer = new StartStopTraceNodeComparer();
		/// <summary>
		/// Node whose RelativeStartTimeStamp is the zero point for all four relative-time columns.
		/// When null, the offset is 0 and raw relative timestamps are shown.
		/// </summary>
		TraceNode myRelTimeRoot;

		private System.ComponentModel.IContainer components;
		private TraceAnalyzer.VirtualTreeEx myTraceTree;
		private Infralution.Controls.VirtualTree.Column AbsoluteTimeStart;
		private Infralution.Controls.VirtualTree.Column AbsoluteEndTimeStart;
		private Infralution.Controls.VirtualTree.Column RelativeTimeStart;
		private Infralution.Controls.VirtualTree.Column RelativeEndTimeStart;
		private Infralution.Controls.VirtualTree.Column ThreadStart;
		private Infralution.Controls.VirtualTree.Column FunctionReturnValueStart;
		private Infralution.Controls.VirtualTree.Column FunctionStart;
		private Infralution.Controls.VirtualTree.Column FunctionArgumentsStart;
		private Infralution.Controls.VirtualTree.Column Gap;
		private Infralution.Controls.VirtualTree.ObjectRowBinding objectRowBindingBookmarked;
		private Infralution.Controls.VirtualTree.ObjectRowBinding objectRowBindingWeakVisible;
		private Infralution.Controls.VirtualTree.ObjectRowBinding objectRowBindingUnCompleteCalls;
		private Infralution.Controls.VirtualTree.ObjectRowBinding objectRowBindingDataTrace;
		private Infralution.Controls.VirtualTree.Column AbsoluteTimeStop;
		private Infralution.Controls.VirtualTree.Column AbsoluteEndTimeStop;
		private Infralution.Controls.VirtualTree.Column RelativeTimeStop;
		private Infralution.Controls.VirtualTree.Column ThreadStop;
		private Infralution.Controls.VirtualTree.Column FunctionReturnValueStop;
		private Infralution.Controls.VirtualTree.Column FunctionStop;
		private Infralution.Controls.VirtualTree.Column FunctionArgumentsStop;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton toolStripButtonAll;
		private System.Windows.Forms.ToolStripButton toolStripButtonStart;
		private System.Windows.Forms.ToolStripButton toolStripButtonStop;
		private Infralution.Controls.VirtualTree.Column RelativeEndTimeStop;

        private System.Windows.Forms.ContextMenuStrip contextMenuStripTree;
		private System.Windows.Forms.ToolStripMenuItem ShowStartMethodToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showStopMethodToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem setStartMethodAsZeroPointToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setStopMethodAsZeroPointToolStripMenuItem;

        public event ProgressDelegate LoadProgress;
        public event WasCanceledDelegate WasCanceled;

		#endregion Ivars

		/// <summary>
		/// The cell and sort handlers are attached here rather than in the designer code. The
		/// designer's background image is stashed for later sorting and removed, so the tree starts
		/// without it.
		/// </summary>
		public ShowMethodPairs()
		{
			InitializeComponent();
			this.HideOnClose = true;
		    myTraceTree.GetCellData += myTraceTree_GetCellData;
		    myTraceTree.SortColumnChanged += myTraceTree_SortColumnChanged;
		    mySortBackgroundImage = myTraceTree.BackgroundImage;
		    myTraceTree.BackgroundImage = null;
		}

		/// <summary>
		/// Every element must be a StartStopTraceNode, because the foreach casts each one and
		/// throws otherwise. For example, pairs A (start and stop), B (start only) and C (stop
		/// only) give Start = {A, B}, Stop = {A, C} and StartStop = {A}. A pair with neither node
		/// appears only in the full list.
		/// </summary>
		public void showListNodes(ArrayList listNodes)
		{
			toolStripButtonAll.Checked = true;
			toolStripButtonStart.Checked = false;
			toolStripButtonStop.Checked = false;
			// The chained assignment both keeps the list for the All button and binds it. The
			// toolbar state above is reset to match this binding.
			myTraceTree.DataSource = AllMethodPairs = listNodes;
			myTraceTree.BackgroundImage=null;
			myTraceTree.UpdateRows();

			// The lists are cleared first so that repeated calls replace their contents instead of
			// appending to them.
			StartMethodPairs.Clear();
			StopMethodPairs.Clear();
			StartStopMethodPairs.Clear();

			foreach (StartStopTraceNode stsNode in listNodes)
			{
				if (stsNode.Start != null)
				{
					StartMethodPairs.Add(stsNode);
				}

				if (stsNode.Stop != null)
				{
					StopMethodPairs.Add(stsNode);
				}

				if (stsNode.Stop != null && stsNode.Start != null)
				{
					StartStopMethodPairs.Add(stsNode);
				}
			}
		}

		/// <summary>
		/// The tree calls this for each cell it needs to draw. Each column branch reads one side of
		/// the pair, and the placeholder "???" marks a side that is missing. Exceptions are passed
		/// to HandleException instead of escaping into the tree's drawing.
		/// </summary>
		private void myTraceTree_GetCellData(object sender, GetCellDataEventArgs e)
		{
            try
            {
		        // Rows holding any other item type are left blank.
		        if (!(e.Row.Item is StartStopTraceNode stsNode))
		        {
		            return;
		        }

		        // Some columns are matched by reference, but the relative-time columns and Gap are
		        // matched by Name. The designer gives each of those columns a distinct Name.
		        if (e.Column == AbsoluteTimeStart)
		        {
		            if (stsNode.Start == null)
		            {
		                e.CellData.Value = "???";
		            }
		            else
		            {
		                // The format shows only minutes, seconds and milliseconds, so the hour
		                // part of the time is not displayed.
		                e.CellData.Value = stsNode.Start.AbsoluteStartTime;
		                e.CellData.Format = "mm:ss.fff";
		            }
		        }
		        else if (e.Column == AbsoluteEndTimeStart)
		        {
		            if (stsNode.Start == null)
		            {
		                e.CellData.Value = "???";
		            }
		            else
		            {
		                DateTime startTime = stsNode.Start.AbsoluteEndTime;
		                // A value of DateTime.MaxValue means no end time, and the cell then stays
		                // empty rather than showing the placeholder.
		                if (startTime < DateTime.MaxValue)
		                {
		                    e.CellData.Value = startTime;
		                    e.CellData.Format = "mm:ss.fff";
		                }
		            }
		        }
		        else if (e.Column.Name == this.RelativeTimeStart.Name)
		        {
		            // The offset is the zero-point node's start timestamp, or 0. The distance is
		            // always computed as a non-negative value, and a minus sign is prepended when
		            // the node lies before the zero point. For example, a zero point at 1000 and a
		            // node at 400 give 600 ticks, shown as "-" plus the text for 600.
		            long nStartTs = 0;
		            long nStopTs = 0;

		            if (myRelTimeRoot != null)
		            {
		                nStartTs = myRelTimeRoot.RawData.RelativeStartTimeStamp;
		            }

		            if (stsNode.Start == null)
		            {
		                e.CellData.Value = "???";
		            }
		            else if (stsNode.Start.RawData.RelativeStartTimeStamp >= nStartTs)
		            {
		                nStopTs = stsNode.Start.RawData.RelativeStartTimeStamp - nStartTs;
		                e.CellData.Value =
		                    TraceData.GetTimeString(nStopTs, ClockSpeed);
		            }
		            else
		            {
		                nStopTs = nStartTs - stsNode.Start.RawData.RelativeStartTimeStamp;
		                e.CellData.Value = "-" +
		                                     TraceData.GetTimeString(nStopTs, ClockSpeed);
		            }
		        }
		        else if (e.Column.Name == this.RelativeEndTimeStart.Name)
		        {
		            long nStartTs = 0;
		            long nStopTs = 0;

		            if (myRelTimeRoot != null)
		            {
		                nStartTs = myRelTimeRoot.RawData.RelativeStartTimeStamp;
		            }

		            if (stsNode.Start == null)
		            {
		                e.CellData.Value = "???";
		            }
		            else if (stsNode.Start.HasEndTime)
		            {
		                // The end timestamp is measured against the zero point's start timestamp,
		                // not its end timestamp.
		                if (stsNode.Start.RawData.RelativeEndTimeStamp >= nStartTs)
		                {
		                    nStopTs = stsNode.Start.RawData.RelativeEndTimeStamp - nStartTs;
		                    e.CellData.Value =
		                        TraceData.GetTimeString(nStopTs, ClockSpeed);
		                }
		                else
		                {
		                    nStopTs = nStartTs - stsNode.Start.RawData.RelativeEndTimeStamp;
		                    e.CellData.Value = "-" +
		                                         TraceData.GetTimeString(nStopTs, ClockSpeed);
		                }
		            }
		        }
		        else if (e.Column == FunctionStart)
		        {
		            if (stsNode.Start == null)
		            {
		                e.CellData.Value = "???";
		            }
		            else
		            {
		                e.CellData.Value = stsNode.Start.Name;
		            }
		        }
		        else if (e.Column == FunctionArgumentsStart)
		        {
		            // Only the first target computer's first process is consulted. When argument
		            // access is off, the cell stays empty. An exception from the indexing or null
		            // chain lands in the catch below.
		            if (TraceAnalyzer.MainClass.TraceOutput.Project.TargetComputer[0].TargetProcess[0].CallbackAPI.CallbackAPIParameters.AccessArguments.Enabled)
		            {
		                if (stsNode.Start == null)
		                {
		                    e.CellData.Value = "???";
		                }
		                else
		                {
		                    e.CellData.Value = stsNode.Start.FunctionArgumentsAsText;
		                }
		            }
		        }
		        else if (e.Column == FunctionReturnValueStart)
		        {
		            if (TraceAnalyzer.MainClass.TraceOutput.Project.TargetComputer[0].TargetProcess[0].CallbackAPI.CallbackAPIParameters.AccessReturnValue.Enabled)
		            {
		                if (stsNode.Start == null)
		                {
		                    e.CellData.Value = "???";
		                }
		                else
		                {
		                    e.CellData.Value = stsNode.Start.FunctionResultAsText;
		                }
		            }
		        }
		        else if (e.Column == ThreadStart)
		        {
		            if (stsNode.Start == null)
		            {
		                e.CellData.Value = "???";
		            }
		            else
		            {
		                e.CellData.Value = stsNode.Start.RawData.ThreadID;
		            }
		        }
		        else if (e.Column == AbsoluteTimeStop)
		        {
		            // The stop-side branches mirror the start side and read stsNode.Stop instead.
		            if (stsNode.Stop == null)
		            {
		                e.CellData.Value = "???";
		            }
		            else
		            {
		                e.CellData.Value = stsNode.Stop.AbsoluteStartTime;
		                e.CellData.Format = "mm:ss.fff";
		            }
		        }
		        else if (e.Column == AbsoluteEndTimeStop)
		        {
		            if (stsNode.Stop == null)
		            {
		                e.CellData.Value = "???";
		            }
		            else
		            {
		                DateTime stopTime = stsNode.Stop.AbsoluteEndTime;
		                if (stopTime < DateTime.MaxValue)
		                {

		                    e.CellData.Value = stopTime;
		                    e.CellData.Format = "mm:ss.fff";
		                }
		            }
		        }
		        else if (e.Column.Name == this.RelativeTimeStop.Name)
		        {
		            long nStartTs = 0;
		            long nStopTs = 0;

		            if (myRelTimeRoot != null)
		            {
		                nStartTs = myRelTimeRoot.RawData.RelativeStartTimeStamp;
		            }

		            if (stsNode.Stop == null)
		            {
		                e.CellData.Value = "???";
		            }
		            else if (stsNode.Stop.RawData.RelativeStartTimeStamp >= nStartTs)
		            {
		                nStopTs = stsNode.Stop.RawData.RelativeStartTimeStamp - nStartTs;
		                e.CellData.Value =
		                    TraceData.GetTimeString(nStopTs, ClockSpeed);
		            }
		            else
		            {
		                nStopTs = nStartTs - stsNode.Stop.RawData.RelativeStartTimeStamp;
		                e.CellData.Value = "-" +
		                                     TraceData.GetTimeString(nStopTs, ClockSpeed);
		            }
		        }
		        else if (e.Column.Name == this.RelativeEndTimeStop.Name)
		        {
		            long nStartTs = 0;
		            long nStopTs = 0;

		            if (myRelTimeRoot != null)
		            {
		                nStartTs = myRelTimeRoot.RawData.RelativeStartTimeStamp;
		            }

		            if (stsNode.Stop == null)
		            {
		                e.CellData.Value = "???";
		            }
		            else if (stsNode.Stop.HasEndTime)
		            {
		                if (stsNode.Stop.RawData.RelativeEndTimeStamp >= nStartTs)
		                {
		                    nStopTs = stsNode.Stop.RawData.RelativeEndTimeStamp - nStartTs;
		                    e.CellData.Value =
		                        TraceData.GetTimeString(nStopTs, ClockSpeed);
		                }
		                else
		                {
		                    nStopTs = nStartTs - stsNode.Stop.RawData.RelativeEndTimeStamp;
		                    e.CellData.Value = "-" +
		                                         TraceData.GetTimeString(nStopTs, ClockSpeed);
		                }
		            }
		        }
		        else if (e.Column == FunctionStop)
		        {
		            if (stsNode.Stop == null)
		            {
		                e.CellData.Value = "???";
		            }
		            else
		            {
		                e.CellData.Value = stsNode.Stop.Name;
		            }
		        }
		        else if (e.Column == FunctionArgumentsStop)
		        {
		            if (TraceAnalyzer.MainClass.TraceOutput.Project.TargetComputer[0].TargetProcess[0].CallbackAPI.CallbackAPIParameters.AccessArguments.Enabled)
		            {
		                if (stsNode.Stop == null)
		                {
		                    e.CellData.Value = "???";
		                }
		                else
		                {
		                    e.CellData.Value = stsNode.Stop.FunctionArgumentsAsText;
		                }
		            }
		        }
		        else if (e.Column == FunctionReturnValueStop)
		        {
		            if (TraceAnalyzer.MainClass.TraceOutput.Project.TargetComputer[0].TargetProcess[0].CallbackAPI.CallbackAPIParameters.AccessReturnValue.Enabled)
		            {
		                if (stsNode.Stop == null)
		                {
		                    e.CellData.Value = "???";
		                }
		                else
		                {
		                    e.CellData.Value = stsNode.Stop.FunctionResultAsText;
		                }
		            }
		        }
		        else if (e.Column == ThreadStop)
		        {
		            if (stsNode.Stop == null)
		            {
		                e.CellData.Value = "???";
		            }
		            else
		            {
		                e.CellData.Value = stsNode.Stop.RawData.ThreadID;
		            }
		        }
		        else if (e.Column.Name == this.Gap.Name)
		        {
		            bool isValid = false;
		            // GetGap returns a tick count and reports through isValid whether a gap could
		            // be determined. The ticks are formatted with ClockSpeed and the current unit
		            // multiplier.
		            string str = TraceAnalyzer.FormMain.GetTimeSpanValueByTicks(stsNode.GetGap(ref isValid),
		                ClockSpeed, myViewUnit);
		            if (isValid)
		            {
		                e.CellData.Value = str;
		            }
		            else
		            {
		                e.CellData.Value = "???";
		            }
		        }
		    }
		    catch (Exception ex)
		    {
		        TraceAnalyzer.FormMain.HandleException(ex);
		    }
		}

	    /// <summary>
	    /// This clock value is used for every tick-to-text conversion in this view. It is read from
	    /// a static field on each access, so the cells always use its current value.
	    /// </summary>
	    public long ClockSpeed => TraceProfilersInfo.InfoMain.ourClockSpeedLong;

	    /// <summary>
	    /// Copies the tree's sort column name and direction into the comparer, with +1 for
	    /// ascending and -1 for descending. It then switches the background marker and sorts the
	    /// bound list in place.
	    /// </summary>
	    private void myTraceTree_SortColumnChanged(object sender, EventArgs e)
		{
            try
            {
                if (myTraceTree.SortColumn != null)
                {
                    myTraceNodeComparer.SortColumn = myTraceTree.SortColumn.Name;
                    myTraceNodeComparer.SortDirection =
                        (myTraceTree.SortColumn.SortDirection == ListSortDirection.Descending)
                            ? -1
                            : 1;
                }

                // Only ascending order on RelativeStart or AbsoluteStart counts as the natural
                // order and shows opaque rows. Any other sort shows the background image through
                // rows blended at 155. Having no sort column restores the plain, opaque look.
                if (myTraceNodeComparer.SortColumn != null)
                {
                    bool absTime = false;
                    if (myTraceNodeComparer.SortColumn == RelativeTimeStart.Name ||
                        myTraceNodeComparer.SortColumn == AbsoluteTimeStart.Name)
                    {
                        if (myTraceNodeComparer.SortDirection == 1)
                        {
                            absTime = true;
                        }
                    }

                    if (!absTime)
                    {
                        myTraceTree.BackgroundImage = mySortBackgroundImage;
                        myTraceTree.RowStyle.AlphaBlend = 155;
                    }
                    else
                    {
                        myTraceTree.BackgroundImage = null;
                        myTraceTree.RowStyle.AlphaBlend = 255;
                    }
                }
                else
                {
                    myTraceTree.BackgroundImage = null;
                    myTraceTree.RowStyle.AlphaBlend = 255;
                }

                // Only the list currently bound is reordered; the other filtered lists keep their
                // own order. Nothing happens when no data source is set, for example after
                // CleanUp.
                ArrayList arrayList = myTraceTree.DataSource as ArrayList;
                arrayList?.Sort(myTraceNodeComparer);
            }
            catch (Exception ex)
            {
                TraceAnalyzer.FormMain.HandleException(ex);
            }
		}

	    /// <summary>
	    /// CheckOnClick has already toggled the button before this handler runs. The full list is
	    /// rebound only when the click leaves All checked; unchecking All leaves the current
	    /// binding as it is.
	    /// </summary>
	    private void toolStripButtonAll_Click(object sender, EventArgs e)
    {
        if (toolStripButtonAll.Checked)
        {
            toolStripButtonStart.Checked = false;
            toolStripButtonStop.Checked = false;

            myTraceTree.DataSource = AllMethodPairs;
            myTraceTree.UpdateRows();
        }
    }

	    /// <summary>
	    /// The Start and Stop handlers share one decision table on the two buttons' new states.
	    /// Start only binds StartMethodPairs, both bind StartStopMethodPairs, and Stop only binds
	    /// StopMethodPairs. With neither button checked, the binding stays unchanged but the rows
	    /// are refreshed.
	    /// </summary>
	    private void toolStripButtonStart_Click(object sender, EventArgs e)
	    {
	        if (toolStripButtonStart.Checked && !toolStripButtonStop.Checked)
	        {
	            toolStripButtonAll.Checked = false;

	            myTraceTree.DataSource = StartMethodPairs;
	        }
	        else if (toolStripButtonStart.Checked && toolStripButtonStop.Checked)
	        {
	            toolStripButtonAll.Checked = false;

	            myTraceTree.DataSource = StartStopMethodPairs;
	        }
	        else if (!toolStripButtonStart.Checked && toolStripButtonStop.Checked)
	        {
	            toolStripButtonAll.Checked = false;

	            myTraceTree.DataSource = StopMethodPairs;
	        }

	        myTraceTree.UpdateRows();
	    }

	    /// <summary>
	    /// This is the same table as the Start handler, so either button gives the same result for
	    /// a given pair of states.
	    /// </summary>
	    private void toolStripButtonStop_Click(object sender, EventArgs e)
	    {
	        if (toolStripButtonStart.Checked && !toolStripButtonStop.Checked)
	        {
	            toolStripButtonAll.Checked = false;

	            myTraceTree.DataSource = StartMethodPairs;
	        }
	        else if (toolStripButtonStart.Checked && toolStripButtonStop.Checked)
	        {
	            toolStripButtonAll.Checked = false;

	            myTraceTree.DataSource = StartStopMethodPairs;
	        }
	        else if (!toolStripButtonStart.Checked && toolStripButtonStop.Checked)
	        {
	            toolStripButtonAll.Checked = false;

	            myTraceTree.DataSource = StopMethodPairs;
	        }

	        myTraceTree.UpdateRows();
	    }

	    /// <summary>
	    /// Clears the background image again when the view first loads.
	    /// </summary>
	    private void ShowMethodPairs_Load(object sender, EventArgs e)
	    {
	        myTraceTree.BackgroundImage = null;
	    }

	    /// <summary>
	    /// The sender is the clicked CellWidget, while the pair is taken from the tree's
	    /// SelectedItem. Only the Function Stop column opens the stop node. Any other column,
	    /// including the stop-side time columns, opens the start node. The hard cast throws if the
	    /// selected item has another type.
	    /// </summary>
	    private void myTraceTree_CellDoubleClick(object sender, EventArgs e)
	    {
	        CellWidget cellWidget = ((CellWidget) sender);

	        StartStopTraceNode stsNode =
	            (StartStopTraceNode) myTraceTree.SelectedItem;

	        if (stsNode != null)
	        {
	            if (cellWidget.Column == FunctionStop)
	            {
	                if (stsNode.Stop != null)
	                {
	                    TraceAnalyzer.MainClass.FormMain.ShowTraceView(stsNode.Stop);
	                }
	            }
	            else
	            {
	                if (stsNode.Start != null)
	                {
	                    TraceAnalyzer.MainClass.FormMain.ShowTraceView(stsNode.Start);
	                }
	            }
	        }
	    }

		/// <summary>
		/// Opens the selected pair's start node in the trace view; nothing happens if the pair has
		/// none.
		/// </summary>
		private void showStartMethodInTraceViewToolStripMenuItem_Click(object sender, EventArgs e)
		{
			StartStopTraceNode stsNode = (StartStopTraceNode) myTraceTree.SelectedItem;
            if (stsNode != null)
            {
                if (stsNode.Start != null)
                {
                    TraceAnalyzer.MainClass.FormMain.ShowTraceView(stsNode.Start);
                }
            }
		}

		/// <summary>
		/// Opens the selected pair's stop node in the trace view; nothing happens if the pair has
		/// none.
		/// </summary>
		private void showStopMethodInTraceViewToolStripMenuItem_Click(object sender, EventArgs e)
		{
			StartStopTraceNode stsNode = (StartStopTraceNode) myTraceTree.SelectedItem;
		    if (stsNode != null)
		    {
		        if (stsNode.Stop != null)
		        {
		            TraceAnalyzer.MainClass.FormMain.ShowTraceView(stsNode.Stop);
		        }
		    }
		}

		/// <summary>
		/// If the selected pair has no Start node, myRelTimeRoot becomes null and the relative
		/// columns fall back to offset 0. UpdateRows makes the tree request every cell again
		/// through GetCellData.
		/// </summary>
		private void setStartMethodasZeroPointOnTimeScaleToolStripMenuItem_Click(object sender, EventArgs e)
		{
		    try
		    {
		        StartStopTraceNode stsNode = myTraceTree.SelectedItem as StartStopTraceNode;
		        if (stsNode != null)
		        {
		            myRelTimeRoot = stsNode.Start;
		            myTraceTree.UpdateRows();
		        }
		    }
		    catch (Exception ex)
		    {
		        TraceAnalyzer.FormMain.HandleException(ex);
		    }
		}

		/// <summary>
		/// Same as the start variant, but it takes the pair's Stop node as the zero point.
		/// </summary>
		private void setStopMethodAsZeroPointOnTimescaleToolStripMenuItem_Click(object sender, EventArgs e)
		{
		    try
		    {
		        StartStopTraceNode stsNode = myTraceTree.SelectedItem as StartStopTraceNode;
		        if (stsNode != null)
		        {
		            myRelTimeRoot = stsNode.Stop;
		            myTraceTree.UpdateRows();
		        }
		    }
		    catch (Exception ex)
		    {
		        TraceAnalyzer.FormMain.HandleException(ex);
		    }
		}

	    /// <summary>
	    /// The column customize form is updated on every size change. The tree is only stretched to
	    /// the right edge when the form is larger than its minimum size.
	    /// </summary>
	    private void ShowMethodPairs_SizeChanged(object sender, EventArgs e)
	    {
	        this.myTraceTree.UpdateColumnCustomizeForm();
	        if (this.Size == this.MinimumSize)
	        {
	            return;
	        }

	        this.SuspendLayout();
	        this.myTraceTree.Width = this.Width - this.myTraceTree.Left;
	        ResumeLayout();
	    }

	    /// <summary>
	    /// The 'all' flag is not used. Only the tree's binding is dropped, so the three filtered
	    /// lists and AllMethodPairs still hold their pairs.
	    /// </summary>
	    public void CleanUp(bool all)
		{
		    myTraceTree.DataSource = null;
			myTraceTree.Refresh();
		}

		/// <summary>
		/// Reads the first target process's callback settings. When argument or return-value access
		/// is disabled, the matching start and stop columns get a lock icon from the embedded
		/// "Lock.ico" resource, a tooltip and a gray header. Each Icon is built from its own fresh
		/// resource stream. If CallbackAPI or its parameters are null, the columns are left
		/// untouched. The enabled path clears the icon and tooltip but does not reset the header
		/// color.
		/// </summary>
		public void LoadUiUpdate(object sender, EventArgs e)
		{
		    try
		    {
		        SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcess targetProcess =
		            TraceAnalyzer.MainClass.TraceOutput.Project.TargetComputer[0].TargetProcess[0];

		        SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParameters
		            callbackAPIParameters = null;
		        if (targetProcess.CallbackAPI != null)
		        {
		            callbackAPIParameters = targetProcess.CallbackAPI.CallbackAPIParameters;
		        }

		        if (callbackAPIParameters != null)
		        {
		            if (callbackAPIParameters.AccessArguments?.Enabled == true)
		            {
		                FunctionArgumentsStart.Icon = null;
		                FunctionArgumentsStart.ToolTip = "";

		                FunctionArgumentsStop.Icon = null;
		                FunctionArgumentsStop.ToolTip = "";
		            }
		            else
		            {
		                var iconStream = GetType().Assembly.GetManifestResourceStream("Lock.ico");
		                FunctionArgumentsStart.Icon = new Icon(iconStream);
		                FunctionArgumentsStart.ToolTip = "Function Arguments functionality deactivated";
		                FunctionArgumentsStart.HeaderStyle.ForeColor = Color.Gray;

		                var iconStream2 = GetType().Assembly.GetManifestResourceStream("Lock.ico");
		                FunctionArgumentsStop.Icon = new Icon(iconStream2);
		                FunctionArgumentsStop.ToolTip = "Function Arguments functionality deactivated";
		                FunctionArgumentsStop.HeaderStyle.ForeColor = Color.Gray;
		            }

		            if (callbackAPIParameters.AccessReturnValue?.Enabled == true)
		            {
		                FunctionReturnValueStart.Icon = null;
		                FunctionReturnValueStart.ToolTip = "";

		                FunctionReturnValueStop.Icon = null;
		                FunctionReturnValueStop.ToolTip = "";
		            }
		            else
		            {
		                var iconStream = GetType().Assembly.GetManifestResourceStream("Lock.ico");
		                FunctionReturnValueStart.Icon = new Icon(iconStream);
		                FunctionReturnValueStart.ToolTip = "Function Return Value functionality deactivated";
		                FunctionReturnValueStart.HeaderStyle.ForeColor = Color.Gray;

		                var iconStream2 = GetType().Assembly.GetManifestResourceStream("Lock.ico");
		                FunctionReturnValueStop.Icon = new Icon(iconStream2);
		                FunctionReturnValueStop.ToolTip = "Function Return Value functionality deactivated";
		                FunctionReturnValueStop.HeaderStyle.ForeColor = Color.Gray;
		            }
		        }
		    }
		    catch (Exception ex)
		    {
		        TraceAnalyzer.FormMain.HandleException(ex);
		    }
		}

		/// <summary>
		/// Returns true only when the layout file was read. A missing file returns false without
		/// any fallback. After a read error, it tries once more from the default directory and
		/// still returns false. The retry cannot recurse further, because its appDir equals the
		/// default directory.
		/// </summary>
		public bool LoadUiSettings(string appDir)
		{
		    try
		    {
		        string traceTreeFileName = System.IO.Path.Combine(appDir, "MethodPairsTreeDefaults.xml");
		        if (!System.IO.File.Exists(traceTreeFileName))
		        {
		            return false;
		        }

		        XmlTextReader textReader = new XmlTextReader(traceTreeFileName);
		        // Prohibiting DTD processing keeps the reader from acting on a document type
		        // declaration in the file.
		        textReader.DtdProcessing = DtdProcessing.Prohibit;
		        myTraceTree.ReadXml(textReader);
		        textReader.Close();
		        return true;
		    }
		    catch (Exception ex)
		    {
		        TraceAnalyzer.FormMain.HandleException(ex);

		        if (appDir != TraceAnalyzer.FormMain.DefaultConfigDir)
		        {
		            LoadUiSettings(TraceAnalyzer.FormMain.DefaultConfigDir);
		        }
		    }

		    return false;
		}

		/// <summary>
		/// Writes to the same file name that LoadUiSettings reads, with root name "MethodPairsTree"
		/// and the system's default text encoding.
		/// </summary>
		public void SaveUiSettings(string appDir)
		{
		    try
		    {
		        XmlTextWriter textWriter =
		            new XmlTextWriter(System.IO.Path.Combine(appDir, "MethodPairsTreeDefaults.xml"),
		                System.Text.Encoding.Default);

		        myTraceTree.WriteXml(textWriter, "MethodPairsTree");
		        textWriter.Close();
		    }
		    catch (Exception ex)
		    {
		        TraceAnalyzer.FormMain.HandleException(ex);
		    }
		}

		/// <summary>
		/// Only the Gap column uses the unit. A null or empty unit name sets myViewUnit to 0.0 and
		/// leaves no suffix, because concatenating a null string adds nothing. For example, "Gap
		/// (ms)" with unit "us" becomes "Gap (us)", and with no unit it becomes "Gap".
		/// </summary>
		public void ProcessUnitChange(double multiplicator, string unitName)
		{
			string unitString = null;

		    if (unitName != null && unitName.Length > 0)
		    {
		        unitString = " (" + unitName + ")";
		        myViewUnit = multiplicator;
		    }
		    else
		    {
		        myViewUnit = 0.0;
		    }

			Gap.Caption = removeUnitFromColumnName(Gap.Caption) + unitString;

			// Refreshes the row values so the Gap cells are formatted again with the new
			// multiplier.
			myTraceTree.UpdateRowData();

			// Under the auto-increase policy the Function Start column is shrunk to its minimum
			// width, and a layout pass is run afterwards.
			if (FunctionStart.AutoSizePolicy == ColumnAutoSizePolicy.AutoIncrease)
			{
				FunctionStart.Width = FunctionStart.MinWidth;
				myTraceTree.PerformLayout();
			}
		}

		/// <summary>
		/// Cuts the caption at the first " (" only if it occurs after position 0, then trims
		/// trailing spaces. For example, "Gap (ms)" becomes "Gap", and a caption without a suffix
		/// is only trimmed.
		/// </summary>
		private string removeUnitFromColumnName(string name)
		{
			int brace = name.IndexOf(" (");
			if (brace > 0)
			{
				name = name.Substring(0, brace);
			}
			return name.TrimEnd();
		}

		public void SetOutputData(AnalyzedData data, bool doEverything) {}

		public void ChangeColumnPolicy(ColumnAutoSizePolicy policy)
		{
		}

		/// <summary>
		/// Disposes the designer-created components before the docking base class releases its own
		/// resources.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
		    this.components = new System.ComponentModel.Container();
		    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShowMethodPairs));
		    this.toolStrip1 = new System.Windows.Forms.ToolStrip();
		    this.toolStripButtonAll = new System.Windows.Forms.ToolStripButton();
		    this.toolStripButtonStart = new System.Windows.Forms.ToolStripButton();
		    this.toolStripButtonStop = new System.Windows.Forms.ToolStripButton();
		    this.myTraceTree = new Pelreza.SpeedTrace.TraceAnalyzer.VirtualTreeEx();
		    this.AbsoluteTimeStart = new Infralution.Controls.VirtualTree.Column();
		    this.AbsoluteEndTimeStart = new Infralution.Controls.VirtualTree.Column();
		    this.RelativeTimeStart = new Infralution.Controls.VirtualTree.Column();
		    this.RelativeEndTimeStart = new Infralution.Controls.VirtualTree.Column();
		    this.ThreadStart = new Infralution.Controls.VirtualTree.Column();
		    this.FunctionReturnValueStart = new Infralution.Controls.VirtualTree.Column();
		    this.FunctionStart = new Infralution.Controls.VirtualTree.Column();
		    this.FunctionArgumentsStart = new Infralution.Controls.VirtualTree.Column();
		    this.Gap = new Infralution.Controls.VirtualTree.Column();
		    this.AbsoluteTimeStop = new Infralution.Controls.VirtualTree.Column();
		    this.AbsoluteEndTimeStop = new Infralution.Controls.VirtualTree.Column();
		    this.RelativeTimeStop = new Infralution.Controls.VirtualTree.Column();
		    this.ThreadStop = new Infralution.Controls.VirtualTree.Column();
		    this.FunctionReturnValueStop = new Infralution.Controls.VirtualTree.Column();
		    this.FunctionStop = new Infralution.Controls.VirtualTree.Column();
		    this.FunctionArgumentsStop = new Infralution.Controls.VirtualTree.Column();
		    this.RelativeEndTimeStop = new Infralution.Controls.VirtualTree.Column();
		    this.objectRowBindingBookmarked = new Infralution.Controls.VirtualTree.ObjectRowBinding();
		    this.objectRowBindingWeakVisible = new Infralution.Controls.VirtualTree.ObjectRowBinding();
		    this.objectRowBindingUnCompleteCalls = new Infralution.Controls.VirtualTree.ObjectRowBinding();
		    this.objectRowBindingDataTrace = new Infralution.Controls.VirtualTree.ObjectRowBinding();
		    this.contextMenuStripTree = new System.Windows.Forms.ContextMenuStrip(this.components);
		    this.ShowStartMethodToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		    this.showStopMethodToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		    this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
		    this.setStartMethodAsZeroPointToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		    this.setStopMethodAsZeroPointToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		    this.toolStrip1.SuspendLayout();
		    ((System.ComponentModel.ISupportInitialize)(this.myTraceTree)).BeginInit();
		    this.contextMenuStripTree.SuspendLayout();
		    this.SuspendLayout();
		    // 
		    // toolStrip1
		    // 
		    this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonAll,
            this.toolStripButtonStart,
            this.toolStripButtonStop});
		    this.toolStrip1.Location = new System.Drawing.Point(0, 0);
		    this.toolStrip1.Name = "toolStrip1";
		    this.toolStrip1.Size = new System.Drawing.Size(584, 25);
		    this.toolStrip1.TabIndex = 2;
		    this.toolStrip1.Text = "toolStrip1";
		    // 
		    // toolStripButtonAll
		    // 
		    this.toolStripButtonAll.CheckOnClick = true;
		    this.toolStripButtonAll.ImageTransparentColor = System.Drawing.Color.Magenta;
		    this.toolStripButtonAll.Name = "toolStripButtonAll";
		    this.toolStripButtonAll.Size = new System.Drawing.Size(38, 22);
		    this.toolStripButtonAll.Text = "All";
		    this.toolStripButtonAll.Click += new System.EventHandler(this.toolStripButtonAll_Click);
		    // 
		    // toolStripButtonStart
		    // 
		    this.toolStripButtonStart.CheckOnClick = true;
		    this.toolStripButtonStart.ImageTransparentColor = System.Drawing.Color.Magenta;
		    this.toolStripButtonStart.Name = "toolStripButtonStart";
		    this.toolStripButtonStart.Size = new System.Drawing.Size(51, 22);
		    this.toolStripButtonStart.Text = "Start";
		    this.toolStripButtonStart.Click += new System.EventHandler(this.toolStripButtonStart_Click);
		    // 
		    // toolStripButtonStop
		    // 
		    this.toolStripButtonStop.CheckOnClick = true;
		    this.toolStripButtonStop.ImageTransparentColor = System.Drawing.Color.Magenta;
		    this.toolStripButtonStop.Name = "toolStripButtonStop";
		    this.toolStripButtonStop.Size = new System.Drawing.Size(49, 22);
		    this.toolStripButtonStop.Text = "Stop";
		    this.toolStripButtonStop.Click += new System.EventHandler(this.toolStripButtonStop_Click);
		    // 
		    // myTraceTree
		    // 
		    this.myTraceTree.AllowAutoScrollMainColumn = false;
		    this.myTraceTree.AllowDrop = true;
		    this.myTraceTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
		    this.myTraceTree.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
		    this.myTraceTree.ColumnCustomizeFormTitle = "TraceView";
		    this.myTraceTree.Columns.Add(this.AbsoluteTimeStart);
		    this.myTraceTree.Columns.Add(this.AbsoluteEndTimeStart);
		    this.myTraceTree.Columns.Add(this.RelativeTimeStart);
		    this.myTraceTree.Columns.Add(this.RelativeEndTimeStart);
		    this.myTraceTree.Columns.Add(this.ThreadStart);
		    this.myTraceTree.Columns.Add(this.FunctionReturnValueStart);
		    this.myTraceTree.Columns.Add(this.FunctionStart);
		    this.myTraceTree.Columns.Add(this.FunctionArgumentsStart);
		    this.myTraceTree.Columns.Add(this.Gap);
		    this.myTraceTree.Columns.Add(this.AbsoluteTimeStop);
		    this.myTraceTree.Columns.Add(this.AbsoluteEndTimeStop);
		    this.myTraceTree.Columns.Add(this.RelativeTimeStop);
		    this.myTraceTree.Columns.Add(this.ThreadStop);
		    this.myTraceTree.Columns.Add(this.FunctionReturnValueStop);
		    this.myTraceTree.Columns.Add(this.FunctionStop);
		    this.myTraceTree.Columns.Add(this.FunctionArgumentsStop);
		    this.myTraceTree.Columns.Add(this.RelativeEndTimeStop);
		    this.myTraceTree.ContextMenuStrip = this.contextMenuStripTree;
		    this.myTraceTree.Location = new System.Drawing.Point(0, 27);
		    this.myTraceTree.MainColumn = this.FunctionStart;
		    this.myTraceTree.MinLevel = 0;
		    this.myTraceTree.Name = "myTraceTree";
		    this.myTraceTree.RowBindings.Add(this.objectRowBindingBookmarked);
		    this.myTraceTree.RowBindings.Add(this.objectRowBindingWeakVisible);
		    this.myTraceTree.RowBindings.Add(this.objectRowBindingUnCompleteCalls);
		    this.myTraceTree.RowBindings.Add(this.objectRowBindingDataTrace);
		    this.myTraceTree.RowOddStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
		    this.myTraceTree.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
		    this.myTraceTree.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
		    this.myTraceTree.RowStyle.AlphaBlend = ((byte)(255));
		    this.myTraceTree.ShowRootRow = false;
		    this.myTraceTree.Size = new System.Drawing.Size(584, 255);
		    this.myTraceTree.TabIndex = 1;
		    this.myTraceTree.CellDoubleClick += new System.EventHandler(this.myTraceTree_CellDoubleClick);
		    // 
		    // AbsoluteTimeStart
		    // 
		    this.AbsoluteTimeStart.Caption = "????? Start";
		    this.AbsoluteTimeStart.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
		    this.AbsoluteTimeStart.HeaderStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
		    this.AbsoluteTimeStart.Name = "AbsoluteStart";
		    this.AbsoluteTimeStart.Width = 187;
		    // 
		    // AbsoluteEndTimeStart
		    // 
		    this.AbsoluteEndTimeStart.Active = false;
		    this.AbsoluteEndTimeStart.Caption = "?????? Start";
		    this.AbsoluteEndTimeStart.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
		    this.AbsoluteEndTimeStart.Name = "AbsoluteEndStart";
		    this.AbsoluteEndTimeStart.Width = 120;
		    // 
		    // RelativeTimeStart
		    // 
		    this.RelativeTimeStart.Active = false;
		    this.RelativeTimeStart.Caption = "Reltime Start";
		    this.RelativeTimeStart.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
		    this.RelativeTimeStart.Name = "RelativeStart";
		    this.RelativeTimeStart.Width = 140;
		    // 
		    // RelativeEndTimeStart
		    // 
		    this.RelativeEndTimeStart.Active = false;
		    this.RelativeEndTimeStart.Caption = "Reltime End Start";
		    this.RelativeEndTimeStart.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
		    this.RelativeEndTimeStart.Name = "RelativeEndStart";
		    this.RelativeEndTimeStart.Width = 140;
		    // 
		    // ThreadStart
		    // 
		    this.ThreadStart.Caption = "Thread Start";
		    this.ThreadStart.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
		    this.ThreadStart.Name = "ThreadIDStart";
		    this.ThreadStart.Sortable = false;
		    this.ThreadStart.Width = 187;
		    // 
		    // FunctionReturnValueStart
		    // 
		    this.FunctionReturnValueStart.Active = false;
		    this.FunctionReturnValueStart.Caption = "Function Return Start";
		    this.FunctionReturnValueStart.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
		    this.FunctionReturnValueStart.Name = "FunctionResultStart";
		    // 
		    // FunctionStart
		    // 
		    this.FunctionStart.Caption = "Function Start";
		    this.FunctionStart.HeaderStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
		    this.FunctionStart.Name = "FunctionStart";
		    this.FunctionStart.Sortable = false;
		    this.FunctionStart.Width = 187;
		    // 
		    // FunctionArgumentsStart
		    // 
		    this.FunctionArgumentsStart.Caption = "Function Arguments Start";
		    this.FunctionArgumentsStart.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Near;
		    this.FunctionArgumentsStart.Name = "FunctionArgumentsStart";
		    this.FunctionArgumentsStart.Width = 187;
		    // 
		    // Gap
		    // 
		    this.Gap.Active = false;
		    this.Gap.Caption = "Gap";
		    this.Gap.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
		    this.Gap.Name = "Gap";
		    // 
		    // AbsoluteTimeStop
		    // 
		    this.AbsoluteTimeStop.Caption = "????? Stop";
		    this.AbsoluteTimeStop.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
		    this.AbsoluteTimeStop.Name = "AbsoluteStop";
		    this.AbsoluteTimeStop.Width = 187;
		    // 
		    // AbsoluteEndTimeStop
		    // 
		    this.AbsoluteEndTimeStop.Active = false;
		    this.AbsoluteEndTimeStop.Caption = "?????? Stop";
		    this.AbsoluteEndTimeStop.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
		    this.AbsoluteEndTimeStop.Name = "AbsoluteEndStop";
		    // 
		    // RelativeTimeStop
		    // 
		    this.RelativeTimeStop.Active = false;
		    this.RelativeTimeStop.Caption = "Reltime Stop";
		    this.RelativeTimeStop.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
		    this.RelativeTimeStop.Name = "RelativeStop";
		    // 
		    // ThreadStop
		    // 
		    this.ThreadStop.Caption = "Thread Stop";
		    this.ThreadStop.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
		    this.ThreadStop.Name = "ThreadIDStop";
		    this.ThreadStop.Sortable = false;
		    // 
		    // FunctionReturnValueStop
		    // 
		    this.FunctionReturnValueStop.Active = false;
		    this.FunctionReturnValueStop.Caption = "Function Return Stop";
		    this.FunctionReturnValueStop.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
		    this.FunctionReturnValueStop.Name = "FunctionResultStop";
		    // 
		    // FunctionStop
		    // 
		    this.FunctionStop.Caption = "Function Stop";
		    this.FunctionStop.Name = "FunctionStop";
		    this.FunctionStop.Sortable = false;
		    // 
		    // FunctionArgumentsStop
		    // 
		    this.FunctionArgumentsStop.Caption = "Function Arguments Stop";
		    this.FunctionArgumentsStop.Name = "FunctionArgumentsStop";
		    // 
		    // RelativeEndTimeStop
		    // 
		    this.RelativeEndTimeStop.Active = false;
		    this.RelativeEndTimeStop.Caption = "Reltime End Stop";
		    this.RelativeEndTimeStop.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
		    this.RelativeEndTimeStop.Name = "RelativeEndStop";
		    this.RelativeEndTimeStop.Width = 140;
		    // 
		    // objectRowBindingBookmarked
		    // 
		    this.objectRowBindingBookmarked.Name = "BokmarkSign";
		    this.objectRowBindingBookmarked.Style.BackColor = System.Drawing.Color.Yellow;
		    this.objectRowBindingBookmarked.Style.ForeColor = System.Drawing.Color.Blue;
		    // 
		    // objectRowBindingWeakVisible
		    // 
		    this.objectRowBindingWeakVisible.Name = "WeakVisibleSign";
		    // 
		    // objectRowBindingUnCompleteCalls
		    // 
		    this.objectRowBindingUnCompleteCalls.Name = "UnCompleteCallSign";
		    // 
		    // objectRowBindingDataTrace
		    // 
		    this.objectRowBindingDataTrace.Name = "DataTraceSign";
		    // 
		    // contextMenuStripTree
		    // 
		    this.contextMenuStripTree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ShowStartMethodToolStripMenuItem,
            this.showStopMethodToolStripMenuItem,
            this.toolStripMenuItem1,
            this.setStartMethodAsZeroPointToolStripMenuItem,
            this.setStopMethodAsZeroPointToolStripMenuItem});
		    this.contextMenuStripTree.Name = "contextMenuStrip1";
		    this.contextMenuStripTree.Size = new System.Drawing.Size(308, 98);
		    // 
		    // ShowStartMethodToolStripMenuItem
		    // 
		    this.ShowStartMethodToolStripMenuItem.Name = "ShowStartMethodToolStripMenuItem";
		    this.ShowStartMethodToolStripMenuItem.Size = new System.Drawing.Size(307, 22);
		    this.ShowStartMethodToolStripMenuItem.Text = "Show start method in TraceView";
		    this.ShowStartMethodToolStripMenuItem.Click += new System.EventHandler(this.showStartMethodInTraceViewToolStripMenuItem_Click);
		    // 
		    // showStopMethodToolStripMenuItem
		    // 
		    this.showStopMethodToolStripMenuItem.Name = "showStopMethodToolStripMenuItem";
		    this.showStopMethodToolStripMenuItem.Size = new System.Drawing.Size(307, 22);
		    this.showStopMethodToolStripMenuItem.Text = "Show stop method in TraceView";
		    this.showStopMethodToolStripMenuItem.Click += new System.EventHandler(this.showStopMethodInTraceViewToolStripMenuItem_Click);
		    // 
		    // toolStripMenuItem1
		    // 
		    this.toolStripMenuItem1.Name = "toolStripMenuItem1";
		    this.toolStripMenuItem1.Size = new System.Drawing.Size(304, 6);
		    // 
		    // setStartMethodAsZeroPointToolStripMenuItem
		    // 
		    this.setStartMethodAsZeroPointToolStripMenuItem.Name = "setStartMethodAsZeroPointToolStripMenuItem";
		    this.setStartMethodAsZeroPointToolStripMenuItem.Size = new System.Drawing.Size(307, 22);
		    this.setStartMethodAsZeroPointToolStripMenuItem.Text = "Set start method as zero point on timescale";
		    this.setStartMethodAsZeroPointToolStripMenuItem.Click += new System.EventHandler(this.setStartMethodasZeroPointOnTimeScaleToolStripMenuItem_Click);
		    // 
		    // setStopMethodAsZeroPointToolStripMenuItem
		    // 
		    this.setStopMethodAsZeroPointToolStripMenuItem.Name = "setStopMethodAsZeroPointToolStripMenuItem";
		    this.setStopMethodAsZeroPointToolStripMenuItem.Size = new System.Drawing.Size(307, 22);
		    this.setStopMethodAsZeroPointToolStripMenuItem.Text = "Set stop method as zero point on timescale";
		    this.setStopMethodAsZeroPointToolStripMenuItem.Click += new System.EventHandler(this.setStopMethodAsZeroPointOnTimescaleToolStripMenuItem_Click);
		    // 
		    // ShowMethodPairs
		    // 
		    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		    this.ClientSize = new System.Drawing.Size(584, 283);
		    this.Controls.Add(this.toolStrip1);
		    this.Controls.Add(this.myTraceTree);
		    this.Name = "MethodPairsTree";
		    this.TabText = "Method Pairs";
		    this.Text = "Method Pairs";
		    this.SizeChanged += new System.EventHandler(this.ShowMethodPairs_SizeChanged);
		    this.Load += new System.EventHandler(this.ShowMethodPairs_Load);
		    this.toolStrip1.ResumeLayout(false);
		    this.toolStrip1.PerformLayout();
		    ((System.ComponentModel.ISupportInitialize)(this.myTraceTree)).EndInit();
		    this.contextMenuStripTree.ResumeLayout(false);
		    this.ResumeLayout(false);
		    this.PerformLayout();

		}
		#endregion
	}
}
