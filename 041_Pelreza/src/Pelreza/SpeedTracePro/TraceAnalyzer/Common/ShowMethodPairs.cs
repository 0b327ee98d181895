/*
 * Shows a list of method pairs in a docked tree grid, where each pair holds an optional start
 * function and an optional stop function, and lets the user filter, sort and navigate them.
 * showListNodes binds the caller's list and splits it into subsets for pairs with a start, with a
 * stop, and with both. The toolbar buttons swap these subsets in as the data source. The grid asks
 * for each cell on demand through myTraceTree_GetCellData, which reads the pair's functions, the
 * shared zero point myRelTimeRoot, ClockSpeed and the unit multiplier myViewUnit set by
 * ProcessUnitChange. Context-menu and double-click handlers send a selected function to the host's
 * trace tree or make it the zero point, and the ITraceView members save and load the grid layout
 * and restyle column headers from the callback settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using System.IO;
using System.Xml;
using Pelreza.SpeedTrace.TraceProcessing;
using System.Collections;
using Pelreza.SpeedTrace.TraceAnalyzer.Common;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace;
using System.Drawing;
using TraceViewer;
namespace Pelreza.SpeedTracePro.TraceAnalyzer.Common
{
    public class ShowMethodPairs : DockContent, ITraceView
    {
        /// <summary>
        /// Multiplier passed to MainForm.FormatTimeRatio for the duration column; ProcessUnitChange
        /// sets it to the given multiplicator when a unit name is present and to 0 otherwise.
        /// </summary>
        private double myViewUnit = 0;

        public ShowMethodPairs()
        {
            InitializeComponent();
            // Closing the pane hides it instead of disposing it, so the grid, its bound lists and
            // the zero point stay in place when the pane is opened again.
            this.HideOnClose = true;

            myTraceTree.GetCellData += new GetCellDataHandler(myTraceTree_GetCellData);
            myTraceTree.SortColumnChanged += new EventHandler(myTraceTree_SortColumnChanged);

            // set background image for sorting
            mySortBackgroundImage = myTraceTree.BackgroundImage;
            // The tree's initial background image is kept aside and cleared;
            // myTraceTree_SortColumnChanged puts it back only while the sort is not ascending by
            // start time.
            myTraceTree.BackgroundImage = null;

        }

        /// <summary>
        /// One comparer is reused for every sort. Its ColumnName and SortOrder stay set after a
        /// sort, so a later sort event with no sort column still sorts by the previous settings.
        /// </summary>
        private MethodPairComparer myTraceNodeComparer = new MethodPairComparer();
        private Image mySortBackgroundImage = null;

        /// <summary>
        /// listNodes must hold only MethodPair items, because the foreach casts each element and
        /// throws on any other type. The list must also not be null, because the foreach runs after
        /// the tree is already bound to it.
        /// </summary>
        public void showListNodes(ArrayList listNodes)
        {
            // Resets the filter buttons to the "all" state so they match the full list that is
            // bound next.
            toolStripButtonAll.Checked = true;

            toolStripButtonStart.Checked = false;

            toolStripButtonStop.Checked = false;

            // The tree and AllMethodPairs share the caller's list instance. Sorting in
            // myTraceTree_SortColumnChanged therefore reorders the caller's list in place.
            myTraceTree.DataSource = AllMethodPairs = listNodes;
            myTraceTree.BackgroundImage = null;
            myTraceTree.UpdateRows();

            // The three subsets are rebuilt from scratch on every call, so pairs from an earlier
            // list do not remain in them.
            StartMethodPairs.Clear();
            StopMethodPairs.Clear();
            StartStopMethodPairs.Clear();

            foreach (MethodPair methodPair in listNodes)
            {
                if (methodPair.myStartFunction != null)
                {
                    StartMethodPairs.Add(methodPair);
                }

                if (methodPair.myStopFunction != null)
                {
                    StopMethodPairs.Add(methodPair);
                }

                // A pair with both functions is added to all three subsets. For example, a pair
                // with only a stop function goes into StopMethodPairs alone.
                if (methodPair.myStopFunction != null && methodPair.myStartFunction != null)
                {
                    StartStopMethodPairs.Add(methodPair);
                }
            }
        }

        /// <summary>
        /// Data sources the toolbar buttons choose between. AllMethodPairs is the list last passed
        /// to showListNodes, and the other three are filtered copies filled by its loop.
        /// </summary>
        ArrayList AllMethodPairs = null;
        ArrayList StartMethodPairs = new ArrayList();
        ArrayList StopMethodPairs = new ArrayList();
        ArrayList StartStopMethodPairs = new ArrayList();
        /// <summary>
        /// Zero point for the four relative-time columns. It stays null until a context-menu
        /// handler sets it, and while it is null every relative value is measured from timestamp 0.
        /// </summary>
        TraceNode myRelTimeRoot = null;

        public long ClockSpeed
        {
            get
            {
                // Read again on each access and passed to every tick-formatting call in
                // myTraceTree_GetCellData, so the formatting follows the session clock's current
                // value.
                return TraceSession2.Clock.ClockSpeed;
            }
        }

        /// <summary>
        /// Fills one cell at a time as the grid asks for it. The branches match some columns by
        /// object reference and others by Name against constants; InitializeComponent assigns those
        /// same constants as the columns' names. Any exception is logged and the cell keeps
        /// whatever value it already has.
        /// </summary>
        private void myTraceTree_GetCellData(object sender, GetCellDataEventArgs e)
        {
            try
            {

                MethodPair item = e.Row.Item as MethodPair;
                // Rows whose item is not a MethodPair are left empty.
                if (item == null) return;

                if (e.Column == this.AbsoluteTimeStart)
                {
                    if (item.myStartFunction == null)
                        e.CellData.Value = TraceProcessing.Constant.STR_NOTAVALIABLE;
                    else
                    {
                        e.CellData.Value = item.myStartFunction.PStartOriginalDateTime;
                        e.CellData.Format = TraceProcessing.Constant.STR_DATEFORMAT;
                    }
                }

                else if (e.Column == this.AbsoluteEndTimeStart)
                {
                    if (item.myStartFunction == null)
                        e.CellData.Value = TraceProcessing.Constant.STR_NOTAVALIABLE;
                    else
                    {
                        // The stop time is cast to DateTime. A value equal to DateTime.MaxValue
                        // fails the check below, and the cell is left without a value.
                        DateTime time = (DateTime)item.myStartFunction.PStopOriginalDateTime;
                        if (DateTime.MaxValue > time)
                        {
                            e.CellData.Value = time;
                            e.CellData.Format = TraceProcessing.Constant.STR_DATEFORMAT;
                        }
                    }
                }

                // relative start time
                else if (e.Column.Name == Constant.STR_STARTRELSTARTTIME)
                {
                    // relTimestamp stays 0 when no zero point is chosen, so the column then shows
                    // the raw start timestamp, formatted.
                    long relTimestamp = 0;
                    long relResult = 0;

                    if (myRelTimeRoot != null)
                    {
                        relTimestamp = myRelTimeRoot.myDataObject.StartTimeStamp;
                    }

                    if (item.myStartFunction == null)
                        e.CellData.Value = TraceProcessing.Constant.STR_NOTAVALIABLE; //no StartFunction for this methodPair.
                    else
                    {
                        // The difference is always taken as a non-negative number and the sign is
                        // added as text. Example: zero point at 1000 ticks and item start at 400
                        // gives relResult 600, shown as STR_MINUS followed by FormatTicks(600,
                        // ClockSpeed).
                        if (item.myStartFunction.myDataObject.StartTimeStamp >= relTimestamp)
                        {
                            relResult = item.myStartFunction.myDataObject.StartTimeStamp - relTimestamp;
                            e.CellData.Value
                                = TimeFormatter.FormatTicks(relResult, ClockSpeed);
                        }

                        else
                        {
                            relResult = relTimestamp - item.myStartFunction.myDataObject.StartTimeStamp;
                            e.CellData.Value
                                = Constant.STR_MINUS + TimeFormatter.FormatTicks(relResult, ClockSpeed);
                        }
                    }
                }

                // relative global endtime
                else if (e.Column.Name == Constant.STR_STARTRELEGNDTIME)
                {

                    // Measures the start function's stop timestamp, but against the zero point's
                    // start timestamp, the same baseline the start-time columns use.
                    long relTimestamp = 0;
                    long relResult = 0;

                    if (myRelTimeRoot != null)
                    {
                        relTimestamp = myRelTimeRoot.myDataObject.StartTimeStamp;
                    }

                    if (item.myStartFunction == null)
                        e.CellData.Value = TraceProcessing.Constant.STR_NOTAVALIABLE; //no StartFunction for this methodPair.
                    else
                    {
                        // When the start function has no stop timestamp, the cell is left without
                        // a value instead of showing the not-available text.
                        if (item.myStartFunction.StopTimeStampAvailable)
                        {
                            if (item.myStartFunction.myDataObject.StopTimeStamp >= relTimestamp)
                            {
                                relResult = item.myStartFunction.myDataObject.StopTimeStamp - relTimestamp;

                                e.CellData.Value
                                    = TimeFormatter.FormatTicks(relResult, ClockSpeed);
                            }

                            else
                            {
                                relResult = relTimestamp - item.myStartFunction.myDataObject.StopTimeStamp;

                                e.CellData.Value
                                    = Constant.STR_MINUS + TimeFormatter.FormatTicks(relResult, ClockSpeed);
                            }
                        }
                    }
                }

                // Function Start
                else if (e.Column == this.FunctionStart)
                {
                    if (item.myStartFunction == null)
                        e.CellData.Value = TraceProcessing.Constant.STR_NOTAVALIABLE;
                    else
                    {
                        e.CellData.Value = item.myStartFunction.PFunctionName;
                    }
                }

                // Function Arguments
                else if (e.Column == this.FunctionArgumentsStart)
                {
                    // Looks up the callback settings of the first target computer and first
                    // process on every cell request. While argument access is disabled, the cell
                    // is left empty.
                    var tCBParams = Program.MainOutput.Project.TargetComputer[0].TargetProcess[0].CallbackAPI.CallbackAPIParameters;

                    if (tCBParams.AccessArguments.Enabled)
                    {

                        if (item.myStartFunction == null)
                            e.CellData.Value = TraceProcessing.Constant.STR_NOTAVALIABLE;
                        else
                        {
                            e.CellData.Value = item.myStartFunction.PArguments;
                        }
                    }
                }
                // Function Return Value
                else if (e.Column == this.FunctionReturnValueStart)
                {
                    var tCBParams = Program.MainOutput.Project.TargetComputer[0].TargetProcess[0].CallbackAPI.CallbackAPIParameters;

                    // While return-value access is disabled, the cell stays empty. LoadUiUpdate
                    // marks such columns with an alert icon instead.
                    if (tCBParams.AccessReturnValue.Enabled)
                    {

                        if (item.myStartFunction == null)
                            e.CellData.Value = TraceProcessing.Constant.STR_NOTAVALIABLE;
                        else
                        {
                            e.CellData.Value = item.myStartFunction.ReturnValue;
                        }
                    }
                }
                // Function Thread
                else if (e.Column == this.ThreadStart)
                {
                    if (item.myStartFunction == null)
                        e.CellData.Value = TraceProcessing.Constant.STR_NOTAVALIABLE;
                    else
                    {
                        e.CellData.Value = item.myStartFunction.myDataObject.ThreadID;

                    }
                }

                //functions stop related

                else if (e.Column == this.AbsoluteTimeStop)
                {
                    if (item.myStopFunction == null)
                        e.CellData.Value = TraceProcessing.Constant.STR_NOTAVALIABLE;
                    else
                    {
                        e.CellData.Value = item.myStopFunction.PStartOriginalDateTime;
                        e.CellData.Format = TraceProcessing.Constant.STR_DATEFORMAT;

                    }
                }

                else if (e.Column == this.AbsoluteEndTimeStop)
                {
                    if (item.myStopFunction == null)
                        e.CellData.Value = TraceProcessing.Constant.STR_NOTAVALIABLE;
                    else
                    {
                        DateTime time = (DateTime)item.myStopFunction.PStopOriginalDateTime;
                        if (DateTime.MaxValue > time)
                        {
                            e.CellData.Value = time;
                            e.CellData.Format = TraceProcessing.Constant.STR_DATEFORMAT;
                        }
                    }
                }

                // relative start time stop
                else if (e.Column.Name == Constant.STR_STOPRELSTARTTIME)
                {
                    long relTimestamp = 0;
                    long relResult = 0;

                    if (myRelTimeRoot != null)
                    {
                        relTimestamp = myRelTimeRoot.myDataObject.StartTimeStamp;
                    }

                    if (item.myStopFunction == null)
                        e.CellData.Value = TraceProcessing.Constant.STR_NOTAVALIABLE; //no StopFunction for this methodPair.
                    else
                    {
                        // Same sign handling as the start-side relative column, but uses the stop
                        // function's start timestamp. If the zero point is set later than this
                        // timestamp, the value gets the minus prefix.
                        if (item.myStopFunction.myDataObject.StartTimeStamp >= relTimestamp)
                        {
                            relResult = item.myStopFunction.myDataObject.StartTimeStamp - relTimestamp;

                            e.CellData.Value
                                = TimeFormatter.FormatTicks(relResult, ClockSpeed);
                        }

                        else
                        {
                            relResult = relTimestamp - item.myStopFunction.myDataObject.StartTimeStamp;

                            e.CellData.Value
                                = Constant.STR_MINUS + TimeFormatter.FormatTicks(relResult, ClockSpeed);

                        }
                    }
                }

                // relative end time stop
                else if (e.Column.Name == Constant.STR_STOPRELEGNDTIME)
                {
                    long relTimestamp = 0;
                    long relResult = 0;

                    if (myRelTimeRoot != null)
                    {
                        relTimestamp = myRelTimeRoot.myDataObject.StartTimeStamp;
                    }

                    if (item.myStopFunction == null)
                        e.CellData.Value = TraceProcessing.Constant.STR_NOTAVALIABLE; //no StopFunction for this methodPair.
                    else
                    {

                        // Leaves the cell empty when the stop function has no stop timestamp, the
                        // same way the start-side end-time column does.
                        if (item.myStopFunction.StopTimeStampAvailable)
                        {
                            if (item.myStopFunction.myDataObject.StopTimeStamp >= relTimestamp)
                            {
                                relResult = item.myStopFunction.myDataObject.StopTimeStamp - relTimestamp;

                                e.CellData.Value
                                    = TimeFormatter.FormatTicks(relResult, ClockSpeed);
                            }
                            else
                            {
                                relResult = relTimestamp - item.myStopFunction.myDataObject.StopTimeStamp;

                                e.CellData.Value
                                    = Constant.STR_MINUS + TimeFormatter.FormatTicks(relResult, ClockSpeed);
                            }
                        }
                    }
                }

                // duration column
                else if (e.Column.Name == Constant.STR_PAIRDURATION)
                {
                    bool available = false;
                    // getDuration reports through available whether a duration exists. The string
                    // is always formatted, but it is shown only when available is true; otherwise
                    // the not-available text is shown.
                    long result = item.getDuration(ref available);

                    string resultStr
                        = MainForm.FormatTimeRatio(result, ClockSpeed, myViewUnit);

                    if (available)
                    {
                        e.CellData.Value = resultStr;
                    }
                    else
                    {
                        e.CellData.Value = TraceProcessing.Constant.STR_NOTAVALIABLE;
                    }
                }
                // Function Stop
                else if (e.Column == this.FunctionStop)
                {
                    if (item.myStopFunction == null)
                        e.CellData.Value = TraceProcessing.Constant.STR_NOTAVALIABLE;
                    else
                    {
                        e.CellData.Value = item.myStopFunction.PFunctionName;

                    }
                }

                // Function Arguments
                else if (e.Column == this.FunctionArgumentsStop)
                {
                    var tCBParams = Program.MainOutput.Project.TargetComputer[0].TargetProcess[0].CallbackAPI.CallbackAPIParameters;

                    if (tCBParams.AccessArguments.Enabled)
                    {

                        if (item.myStopFunction == null)
                            e.CellData.Value = TraceProcessing.Constant.STR_NOTAVALIABLE;
                        else
                        {
                            e.CellData.Value = item.myStopFunction.PArguments;
                        }
                    }
                }
                // Function Return Value
                else if (e.Column == this.FunctionReturnValueStop)
                {
                    var tCBParams = Program.MainOutput.Project.TargetComputer[0].TargetProcess[0].CallbackAPI.CallbackAPIParameters;

                    if (tCBParams.AccessReturnValue.Enabled)
                    {

                        if (item.myStopFunction == null)
                            e.CellData.Value = TraceProcessing.Constant.STR_NOTAVALIABLE;
                        else
                        {
                            e.CellData.Value = item.myStopFunction.ReturnValue;
                        }
                    }
                }
                // Function Thread
                else if (e.Column == this.ThreadStop)
                {

                    if (item.myStopFunction == null)
                        e.CellData.Value = TraceProcessing.Constant.STR_NOTAVALIABLE;
                    else
                    {
                        e.CellData.Value = item.myStopFunction.myDataObject.ThreadID;

                    }

                }


            }
            catch (Exception exp)
            {
                MainForm.LogException(exp);

            }

        }



        /// <summary>
        /// Copies the grid's sort column and direction into the shared comparer, chooses the
        /// background styling, then sorts the bound list in place. SortOrder becomes -1 for
        /// descending and 1 otherwise.
        /// </summary>
        private void myTraceTree_SortColumnChanged(object sender, EventArgs e)
        {
            try
            {

                if (myTraceTree.SortColumn != null)
                {
                    this.myTraceNodeComparer.ColumnName = myTraceTree.SortColumn.Name;
                    this.myTraceNodeComparer.SortOrder =
                        myTraceTree.SortColumn.SortDirection == ListSortDirection.Descending ? -1 : 1;
                }



                if (this.myTraceNodeComparer.ColumnName != null)
                {
                    bool sortAscByTime = false;

                    // Only an ascending sort on RelativeTimeStart or AbsoluteTimeStart counts as
                    // time order. Every other sort, including a descending time sort, restores the
                    // saved background image and lowers the row alpha from 255 to 155.
                    if (this.myTraceNodeComparer.ColumnName == this.RelativeTimeStart.Name
                        || this.myTraceNodeComparer.ColumnName == this.AbsoluteTimeStart.Name)
                    {
                        if (this.myTraceNodeComparer.SortOrder == 1)
                            sortAscByTime = true;
                    }

                    if (!sortAscByTime)
                    {
                        myTraceTree.BackgroundImage = mySortBackgroundImage;
                        this.myTraceTree.RowStyle.AlphaBlend = 155;
                    }
                    else
                    {
                        myTraceTree.BackgroundImage = null;
                        this.myTraceTree.RowStyle.AlphaBlend = 255;
                    }
                }
                else
                {
                    myTraceTree.BackgroundImage = null;
                    this.myTraceTree.RowStyle.AlphaBlend = 255;
                }

                // Only the list bound at this moment is reordered. The other filter lists keep
                // their own order until they are shown and the sort column changes again.
                var tSource = myTraceTree.DataSource as ArrayList;
                if (tSource != null)
                {
                    tSource.Sort(myTraceNodeComparer);
                }


            }
            catch (Exception exp)
            {
                MainForm.LogException(exp);
            }
        }

        /// <summary>
        /// Acts only when the button has just become checked. Unchecking "all" leaves the bound
        /// list and the other buttons as they are.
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
        /// The start and stop buttons share this state table: start only binds StartMethodPairs,
        /// both bind StartStopMethodPairs, and stop only binds StopMethodPairs. When neither is
        /// checked, the previous data source stays bound and the rows are only redrawn.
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
        /// Uses the same state table as toolStripButtonStart_Click, so the result depends on the
        /// buttons' combined state and not on which one was clicked.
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

        private void ShowMethodPairs_Load(object sender, EventArgs e)
        {
            // Clears the background image again on load, so the grid starts plain until a sort
            // other than ascending by start time is applied.
            myTraceTree.BackgroundImage = null;
        }

        /// <summary>
        /// A double-click on the FunctionStop column jumps to the pair's stop function. Any other
        /// column jumps to the start function. Nothing happens when the chosen function is null or
        /// no row is selected.
        /// </summary>
        private void myTraceTree_CellDoubleClick(object sender, EventArgs e)
        {
            CellWidget cell = (CellWidget)sender;
            // A direct cast is used, so a null selection passes through and is caught by the check
            // below.
            MethodPair currentMethodPair = (MethodPair)this.myTraceTree.SelectedItem;
            if (currentMethodPair != null)
            {
                if (cell.Column == this.FunctionStop)
                {
                    if (currentMethodPair.myStopFunction != null)
                    {
                       Program.Host.selectFunctionInTree(currentMethodPair.myStopFunction);
                    }

                }
                else
                {
                    if (currentMethodPair.myStartFunction != null)
                    {
                        Program.Host.selectFunctionInTree(currentMethodPair.myStartFunction);
                    }
                }
            }
        }

        private void showStartMethodInTraceViewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MethodPair currentMethodPair = (MethodPair)this.myTraceTree.SelectedItem;
            if (currentMethodPair != null)
            {
                if (currentMethodPair.myStartFunction != null)
                {
                    Program.Host.selectFunctionInTree(currentMethodPair.myStartFunction);
                }
            }
        }

        private void showStopMethodInTraceViewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MethodPair currentMethodPair = (MethodPair)this.myTraceTree.SelectedItem;
            if (currentMethodPair != null)
            {
                if (currentMethodPair.myStopFunction != null)
                {
                   Program.Host.selectFunctionInTree(currentMethodPair.myStopFunction);
                }
            }
        }

        /// <summary>
        /// Makes the selected pair's start function the zero point for all relative columns and
        /// redraws the rows. If the pair has no start function, myRelTimeRoot becomes null and the
        /// relative columns fall back to a baseline of 0.
        /// </summary>
        private void setStartMethodasZeroPointOnTimeScaleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                MethodPair methodPair = this.myTraceTree.SelectedItem as MethodPair;
                if (methodPair != null)
                {
                    myRelTimeRoot = methodPair.myStartFunction;

                    myTraceTree.UpdateRows();
                }
            }
            catch (Exception exp)
            {
                MainForm.LogException(exp);
            }

        }

        /// <summary>
        /// Same as the start variant but takes the stop function. A pair without a stop function
        /// resets the baseline to 0.
        /// </summary>
        private void setStopMethodAsZeroPointOnTimescaleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {

                MethodPair methodPair = this.myTraceTree.SelectedItem as MethodPair;
                if (methodPair != null)
                {
                    myRelTimeRoot = methodPair.myStopFunction;

                    myTraceTree.UpdateRows();
                }
            }
            catch (Exception exp)
            {
                MainForm.LogException(exp);
            }

        }

        #region IControl Members

        /// <summary>
        /// Stretches the tree to the form's right edge whenever the form is resized. Visible rows
        /// are refreshed even when the early return below skips the width change.
        /// </summary>
        private void ShowMethodPairs_SizeChanged(object sender, EventArgs e)
        {
            this.myTraceTree.refreshVisibleRows();

            //when maximised to canvas, then restored size will throw strange exception
            if (this.Size == MinimumSize)
                return;
            SuspendLayout();
            myTraceTree.Width = this.Width - myTraceTree.Left;
            ResumeLayout();
        }
        #endregion

        #region ITraceView Members

        /// <summary>
        /// Only unbinds and repaints the grid. The stored lists and the zero point are kept until
        /// showListNodes is called again.
        /// </summary>
        public void CleanUp(bool all)
        {
            myTraceTree.DataSource = null;
            myTraceTree.Refresh();
        }


        /// <summary>
        /// Restyles the argument and return-value column headers to match the first target
        /// process's callback settings. If CallbackAPI or its parameters are null, the headers are
        /// left unchanged.
        /// </summary>
        public void LoadUiUpdate(object sender, EventArgs e)
        {
            try
            {
                var tTargetProcess 
                    = Program.MainOutput.Project.TargetComputer[0].TargetProcess[0];

                ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParameters tCBParams = null;

                if (tTargetProcess.CallbackAPI != null)
                {
                    tCBParams = tTargetProcess.CallbackAPI.CallbackAPIParameters;
                }


                if (tCBParams != null)
                {
                    // A null AccessArguments counts as disabled and takes the alert-icon branch.
                    if (tCBParams.AccessArguments != null && tCBParams.AccessArguments.Enabled)
                    {
                        this.FunctionArgumentsStart.Icon = null;
                        this.FunctionArgumentsStart.ToolTip = "Value of all Function arguments.";

                        this.FunctionArgumentsStop.Icon = null;
                        this.FunctionArgumentsStop.ToolTip = "Value of all Function arguments.";
                    }
                    else
                    {
                        // Each column gets its own resource stream and Icon instance, loaded from
                        // the assembly's embedded resource named by STR_ALERTICONFILENAME.
                        System.IO.Stream iconStream = this.GetType().Assembly.GetManifestResourceStream(Pelreza.SpeedTrace.TraceAnalyzer.Common.Constant.STR_ALERTICONFILENAME);
                        this.FunctionArgumentsStart.Icon = new System.Drawing.Icon(iconStream);
                        this.FunctionArgumentsStart.ToolTip =
                            Pelreza.SpeedTrace.TraceAnalyzer.Common.Constant.STR_ARGUMENTSDISABLEDTOOLTIP;
                        this.FunctionArgumentsStart.HeaderStyle.ForeColor = Color.Gray;

                        System.IO.Stream iconStream_1 = this.GetType().Assembly.GetManifestResourceStream(Pelreza.SpeedTrace.TraceAnalyzer.Common.Constant.STR_ALERTICONFILENAME);
                        this.FunctionArgumentsStop.Icon = new System.Drawing.Icon(iconStream_1);
                        this.FunctionArgumentsStop.ToolTip =
                            Pelreza.SpeedTrace.TraceAnalyzer.Common.Constant.STR_ARGUMENTSDISABLEDTOOLTIP;
                        this.FunctionArgumentsStop.HeaderStyle.ForeColor = Color.Gray;
                    }

                    // Same handling as the arguments columns: a null or disabled setting shows the
                    // alert icon, the disabled tooltip and a gray header.
                    if (tCBParams.AccessReturnValue != null && tCBParams.AccessReturnValue.Enabled)
                    {
                        this.FunctionReturnValueStart.Icon = null;
                        this.FunctionReturnValueStart.ToolTip = "Value of Function return.";

                        this.FunctionReturnValueStop.Icon = null;
                        this.FunctionReturnValueStop.ToolTip = "Value of Function return.";
                    }
                    else
                    {
                        System.IO.Stream iconStream = this.GetType().Assembly.GetManifestResourceStream(Pelreza.SpeedTrace.TraceAnalyzer.Common.Constant.STR_ALERTICONFILENAME);
                        this.FunctionReturnValueStart.Icon = new System.Drawing.Icon(iconStream);
                        this.FunctionReturnValueStart.ToolTip =
                            Pelreza.SpeedTrace.TraceAnalyzer.Common.Constant.STR_RETURNVALUECONFDISABLED;
                        this.FunctionReturnValueStart.HeaderStyle.ForeColor = Color.Gray;

                        System.IO.Stream iconStream_1 = this.GetType().Assembly.GetManifestResourceStream(Pelreza.SpeedTrace.TraceAnalyzer.Common.Constant.STR_ALERTICONFILENAME);
                        this.FunctionReturnValueStop.Icon = new System.Drawing.Icon(iconStream_1);
                        this.FunctionReturnValueStop.ToolTip =
                            Pelreza.SpeedTrace.TraceAnalyzer.Common.Constant.STR_RETURNVALUECONFDISABLED;
                        this.FunctionReturnValueStop.HeaderStyle.ForeColor = Color.Gray;
                    }
                }
            }
            catch (Exception exp)
            {
                MainForm.LogException(exp);
            }
        }


        /// <summary>
        /// Returns true only when the layout file exists in appDir and is read into the grid. A
        /// missing file returns false without trying the default directory.
        /// </summary>
        public bool LoadUiSettings(string appDir)
        {
            try
            {
                string xmlName = Path.Combine(appDir, Constant.STR_UICONFIGNAME); //V1.4

                if (!File.Exists(xmlName))
                    return false;

                XmlTextReader myTR = new XmlTextReader(xmlName);
                // Setting XmlResolver to null keeps the reader from resolving external references
                // in the file.
                myTR.XmlResolver = null;
                this.myTraceTree.ReadXml(myTR);
                myTR.Close();

                return true;
            }
            catch (Exception exp)
            {
                // After an exception the method retries once in MainForm.DefaultConfigDir, unless
                // appDir already is that directory, which ends the recursion. The retry's result
                // is not passed back, so this call still returns false.
                MainForm.LogException(exp);
                //Failled to read the SpeedTrace150.UIconfig.xml file from appDir. try go general config dir
                if (appDir != MainForm.DefaultConfigDir)
                    LoadUiSettings(MainForm.DefaultConfigDir);

                return false;
            }
        }


        /// <summary>
        /// Writes the grid layout under an element named with STR_OPENPANEPLANNODENAME, the same
        /// constant used as the form's Name, into the file that LoadUiSettings reads. Errors are
        /// logged and not raised.
        /// </summary>
        public void SaveUiSettings(string appDir)
        {
            try
            {
                string xmlName = Path.Combine(appDir, Constant.STR_UICONFIGNAME); //V1.4

                XmlTextWriter myTW = new XmlTextWriter(xmlName, Encoding.Default);
                this.myTraceTree.WriteXml(myTW, Constant.STR_OPENPANEPLANNODENAME);
                myTW.Close();
            }
            catch (Exception exp)
            {
                MainForm.LogException(exp);
            }
        }


        /// <summary>
        /// Records the new unit multiplier, updates the duration column caption and redraws the
        /// cells without rebinding. A null or empty unitName sets myViewUnit to 0 and leaves
        /// unitSuffix null.
        /// </summary>
        public void ProcessUnitChange(double multiplicator, string unitName)
        {
            //the active time unit has been updated, record the change
            string unitSuffix = null;
            //empty((millisecond) or (nanosecond)) is an add-hoc
            if (unitName != null && unitName.Length > 0)
            {
                unitSuffix = Constant.STR_TIMEUNIT_START + unitName + Constant.STR_TIMEUNIT_END;
                myViewUnit = multiplicator;
            }
            else
            {
                myViewUnit = 0;
            }

            //update the column's caption in time scale panel
            Gap.Caption = removeUnitFromColumnName(Gap.Caption) + unitSuffix;

            //no need to recalculate just trigger repaint
            myTraceTree.UpdateRowData();

            //we might have to recalculate column size, force it
            if (FunctionStart.AutoSizePolicy == ColumnAutoSizePolicy.AutoFitToContent)
            {
                // Shrinking the main column to its minimum width before the layout pass forces it
                // to be measured again for the newly formatted values.
                FunctionStart.Width = FunctionStart.MinWidth;
                myTraceTree.PerformLayout();
            }
        }

        /// <summary>
        /// utility helper
        /// </summary>
        private string removeUnitFromColumnName(string name)
        {
            // Cuts the name at the first STR_TIMEUNIT_START and trims trailing whitespace.
            // Example: a caption built as "Gap" + STR_TIMEUNIT_START + "ms" + STR_TIMEUNIT_END
            // comes back as "Gap". A match at index 0 is not cut, because pos must be greater than
            // 0.
            int pos = name.IndexOf(Constant.STR_TIMEUNIT_START);
            if (pos > 0)
            {
                name = name.Substring(0, pos);
            }
            //return the name without trailing WS
            return name.TrimEnd();
        }

        public void SetOutputData(TraceData data, bool doEverything)
        {
            //empty
        }

        #endregion

        #region IOpenPlaneTreeNode Members

        public void ChangeColumnPolicy(ColumnAutoSizePolicy policy)
        {
        }

        #endregion

        #region IProgressMonitor Members

        public event LoadProgressHandler LoadProgress;


        public event WasCanceledHandler WasCanceled;

        #endregion

        private TraceTree myTraceTree;
        private Column AbsoluteTimeStart;
        private Column AbsoluteEndTimeStart;
        private Column RelativeTimeStart;
        private Column RelativeEndTimeStart;
        private Column ThreadStart;
        private Column FunctionReturnValueStart;
        private Column FunctionStart;
        private Column FunctionArgumentsStart;
        private Column Gap;
        private ObjectRowBinding objectRowBindingBookmarked;
        private ObjectRowBinding objectRowBindingWeakVisible;
        private ObjectRowBinding objectRowBindingUnCompleteCalls;
        private ObjectRowBinding objectRowBindingDataTrace;
        private Column AbsoluteTimeStop;
        private Column AbsoluteEndTimeStop;
        private Column RelativeTimeStop;
        private Column ThreadStop;
        private Column FunctionReturnValueStop;
        private Column FunctionStop;
        private Column FunctionArgumentsStop;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButtonAll;
        private System.Windows.Forms.ToolStripButton toolStripButtonStart;
        private System.Windows.Forms.ToolStripButton toolStripButtonStop;
        private Column RelativeEndTimeStop;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripTree;
        private System.Windows.Forms.ToolStripMenuItem ShowStartMethodToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showStopMethodToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem setStartMethodAsZeroPointToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setStopMethodAsZeroPointToolStripMenuItem;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer component container when called from Dispose, then lets the base
        /// class release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the toolbar, the grid with its seventeen columns and four row bindings, and the
        /// context menu, and wires their events. The relative-time and duration columns are named
        /// with constants so that myTraceTree_GetCellData's name checks find them. FunctionStart is
        /// set as the tree's main column.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonStart = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonStop = new System.Windows.Forms.ToolStripButton();
            this.myTraceTree = new TraceTree();
            this.AbsoluteTimeStart = new Column();
            this.AbsoluteEndTimeStart = new Column();
            this.RelativeTimeStart = new Column();
            this.RelativeEndTimeStart = new Column();
            this.ThreadStart = new Column();
            this.FunctionReturnValueStart = new Column();
            this.FunctionStart = new Column();
            this.FunctionArgumentsStart = new Column();
            this.Gap = new Column();
            this.AbsoluteTimeStop = new Column();
            this.AbsoluteEndTimeStop = new Column();
            this.RelativeTimeStop = new Column();
            this.ThreadStop = new Column();
            this.FunctionReturnValueStop = new Column();
            this.FunctionStop = new Column();
            this.FunctionArgumentsStop = new Column();
            this.RelativeEndTimeStop = new Column();
            this.objectRowBindingBookmarked = new ObjectRowBinding();
            this.objectRowBindingWeakVisible = new ObjectRowBinding();
            this.objectRowBindingUnCompleteCalls = new ObjectRowBinding();
            this.objectRowBindingDataTrace = new ObjectRowBinding();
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
            this.toolStrip1.Name = StringTable.ReadString(3427);
            this.toolStrip1.Size = new System.Drawing.Size(584, 25);
            this.toolStrip1.TabIndex = 2;
            this.toolStrip1.Text = StringTable.ReadString(3427);
            // 
            // toolStripButtonAll
            // 
            this.toolStripButtonAll.CheckOnClick = true;
            this.toolStripButtonAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonAll.Name = StringTable.ReadString(44867);
            this.toolStripButtonAll.Size = new System.Drawing.Size(38, 22);
            this.toolStripButtonAll.Text = StringTable.ReadString(44904);
            this.toolStripButtonAll.Click += new System.EventHandler(this.toolStripButtonAll_Click);
            // 
            // toolStripButtonStart
            // 
            this.toolStripButtonStart.CheckOnClick = true;
            this.toolStripButtonStart.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonStart.Name = StringTable.ReadString(44911);
            this.toolStripButtonStart.Size = new System.Drawing.Size(51, 22);
            this.toolStripButtonStart.Text = StringTable.ReadString(44952);
            this.toolStripButtonStart.Click += new System.EventHandler(this.toolStripButtonStart_Click);
            // 
            // toolStripButtonStop
            // 
            this.toolStripButtonStop.CheckOnClick = true;
            this.toolStripButtonStop.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonStop.Name = StringTable.ReadString(44963);
            this.toolStripButtonStop.Size = new System.Drawing.Size(49, 22);
            this.toolStripButtonStop.Text = StringTable.ReadString(45002);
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
            this.myTraceTree.ColumnCustomizeFormTitle = StringTable.ReadString(45011);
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
            this.myTraceTree.ViewMode = 0;
            this.myTraceTree.Name = StringTable.ReadString(45074);
            this.myTraceTree.RowBindings.Add(this.objectRowBindingBookmarked);
            this.myTraceTree.RowBindings.Add(this.objectRowBindingWeakVisible);
            this.myTraceTree.RowBindings.Add(this.objectRowBindingUnCompleteCalls);
            this.myTraceTree.RowBindings.Add(this.objectRowBindingDataTrace);
            this.myTraceTree.RowOddStyle.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.myTraceTree.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
            this.myTraceTree.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.myTraceTree.RowStyle.AlphaBlend = 255;
            this.myTraceTree.ShowRootRow = false;
            this.myTraceTree.Size = new System.Drawing.Size(584, 255);
            this.myTraceTree.TabIndex = 1;
            this.myTraceTree.CellDoubleClick += new System.EventHandler(this.myTraceTree_CellDoubleClick);
            // 
            // AbsoluteTimeStart
            // 
            this.AbsoluteTimeStart.Caption = StringTable.ReadString(45097);
            this.AbsoluteTimeStart.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.AbsoluteTimeStart.HeaderStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.AbsoluteTimeStart.Name = StringTable.ReadString(45144);
            this.AbsoluteTimeStart.Width = 187;
            // 
            // AbsoluteEndTimeStart
            // 
            this.AbsoluteEndTimeStart.Active = false;
            this.AbsoluteEndTimeStart.Caption = StringTable.ReadString(45179);
            this.AbsoluteEndTimeStart.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.AbsoluteEndTimeStart.Name = StringTable.ReadString(45222);
            this.AbsoluteEndTimeStart.Width = 120;
            // 
            // RelativeTimeStart
            // 
            this.RelativeTimeStart.Active = false;
            this.RelativeTimeStart.Caption = StringTable.ReadString(45263);
            this.RelativeTimeStart.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.RelativeTimeStart.Name = Constant.STR_STARTRELSTARTTIME;
            this.RelativeTimeStart.Width = 140;
            // 
            // RelativeEndTimeStart
            // 
            this.RelativeEndTimeStart.Active = false;
            this.RelativeEndTimeStart.Caption = StringTable.ReadString(45326);
            this.RelativeEndTimeStart.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.RelativeEndTimeStart.Name = Constant.STR_STARTRELEGNDTIME;
            this.RelativeEndTimeStart.Width = 140;
            // 
            // ThreadStart
            // 
            this.ThreadStart.Caption = StringTable.ReadString(45385);
            this.ThreadStart.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.ThreadStart.Name = StringTable.ReadString(45424);
            this.ThreadStart.Sortable = false;
            this.ThreadStart.Width = 187;
            // 
            // FunctionReturnValueStart
            // 
            this.FunctionReturnValueStart.Active = false;
            this.FunctionReturnValueStart.Caption = StringTable.ReadString(45447);
            this.FunctionReturnValueStart.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.FunctionReturnValueStart.Name = StringTable.ReadString(45516);
            // 
            // FunctionStart
            // 
            this.FunctionStart.Caption = StringTable.ReadString(45565);
            this.FunctionStart.HeaderStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.FunctionStart.Name = StringTable.ReadString(45608);
            this.FunctionStart.Sortable = false;
            this.FunctionStart.Width = 187;
            // 
            // FunctionArgumentsStart
            // 
            this.FunctionArgumentsStart.Caption = StringTable.ReadString(45635);
            this.FunctionArgumentsStart.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Near;
            this.FunctionArgumentsStart.Name = StringTable.ReadString(45696);
            this.FunctionArgumentsStart.Width = 187;
            // 
            // Gap
            // 
            this.Gap.Active = false;
            this.Gap.Caption = Constant.STR_PAIRDURATION;
            this.Gap.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.Gap.Name = Constant.STR_PAIRDURATION;
            // 
            // AbsoluteTimeStop
            // 
            this.AbsoluteTimeStop.Caption = StringTable.ReadString(45741);
            this.AbsoluteTimeStop.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.AbsoluteTimeStop.Name = StringTable.ReadString(45786);
            this.AbsoluteTimeStop.Width = 187;
            // 
            // AbsoluteEndTimeStop
            // 
            this.AbsoluteEndTimeStop.Active = false;
            this.AbsoluteEndTimeStop.Caption = StringTable.ReadString(45819);
            this.AbsoluteEndTimeStop.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.AbsoluteEndTimeStop.Name = StringTable.ReadString(45860);
            // 
            // RelativeTimeStop
            // 
            this.RelativeTimeStop.Active = false;
            this.RelativeTimeStop.Caption = StringTable.ReadString(45899);
            this.RelativeTimeStop.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.RelativeTimeStop.Name = Constant.STR_STOPRELSTARTTIME;
            // 
            // ThreadStop
            // 
            this.ThreadStop.Caption = StringTable.ReadString(45962);
            this.ThreadStop.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.ThreadStop.Name = StringTable.ReadString(45999);
            this.ThreadStop.Sortable = false;
            // 
            // FunctionReturnValueStop
            // 
            this.FunctionReturnValueStop.Active = false;
            this.FunctionReturnValueStop.Caption = StringTable.ReadString(46020);
            this.FunctionReturnValueStop.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.FunctionReturnValueStop.Name = StringTable.ReadString(46087);
            // 
            // FunctionStop
            // 
            this.FunctionStop.Caption = StringTable.ReadString(46134);
            this.FunctionStop.Name = StringTable.ReadString(46175);
            this.FunctionStop.Sortable = false;
            // 
            // FunctionArgumentsStop
            // 
            this.FunctionArgumentsStop.Caption = StringTable.ReadString(46200);
            this.FunctionArgumentsStop.Name = StringTable.ReadString(46261);
            // 
            // RelativeEndTimeStop
            // 
            this.RelativeEndTimeStop.Active = false;
            this.RelativeEndTimeStop.Caption = StringTable.ReadString(46304);
            this.RelativeEndTimeStop.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.RelativeEndTimeStop.Name = Constant.STR_STOPRELEGNDTIME;
            this.RelativeEndTimeStop.Width = 140;
            // 
            // objectRowBindingBookmarked
            // 
            this.objectRowBindingBookmarked.Name = StringTable.ReadString(42484);
            this.objectRowBindingBookmarked.Style.BackColor = System.Drawing.Color.Yellow;
            this.objectRowBindingBookmarked.Style.ForeColor = System.Drawing.Color.Blue;
            // 
            // objectRowBindingWeakVisible
            // 
            this.objectRowBindingWeakVisible.Name = StringTable.ReadString(42537);
            // 
            // objectRowBindingUnCompleteCalls
            // 
            this.objectRowBindingUnCompleteCalls.Name = StringTable.ReadString(46361);
            // 
            // objectRowBindingDataTrace
            // 
            this.objectRowBindingDataTrace.Name = StringTable.ReadString(46424);
            // 
            // contextMenuStripTree
            // 
            this.contextMenuStripTree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ShowStartMethodToolStripMenuItem,
            this.showStopMethodToolStripMenuItem,
            this.toolStripMenuItem1,
            this.setStartMethodAsZeroPointToolStripMenuItem,
            this.setStopMethodAsZeroPointToolStripMenuItem});
            this.contextMenuStripTree.Name = StringTable.ReadString(32175);
            this.contextMenuStripTree.Size = new System.Drawing.Size(308, 98);
            // 
            // ShowStartMethodToolStripMenuItem
            // 
            this.ShowStartMethodToolStripMenuItem.Name = StringTable.ReadString(46475);
            this.ShowStartMethodToolStripMenuItem.Size = new System.Drawing.Size(307, 22);
            this.ShowStartMethodToolStripMenuItem.Text = StringTable.ReadString(46540);
            this.ShowStartMethodToolStripMenuItem.Click += new System.EventHandler(this.showStartMethodInTraceViewToolStripMenuItem_Click);
            // 
            // showStopMethodToolStripMenuItem
            // 
            this.showStopMethodToolStripMenuItem.Name = StringTable.ReadString(46603);
            this.showStopMethodToolStripMenuItem.Size = new System.Drawing.Size(307, 22);
            this.showStopMethodToolStripMenuItem.Text = StringTable.ReadString(46666);
            this.showStopMethodToolStripMenuItem.Click += new System.EventHandler(this.showStopMethodInTraceViewToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = StringTable.ReadString(2632);
            this.toolStripMenuItem1.Size = new System.Drawing.Size(304, 6);
            // 
            // setStartMethodAsZeroPointToolStripMenuItem
            // 
            this.setStartMethodAsZeroPointToolStripMenuItem.Name = StringTable.ReadString(46727);
            this.setStartMethodAsZeroPointToolStripMenuItem.Size = new System.Drawing.Size(307, 22);
            this.setStartMethodAsZeroPointToolStripMenuItem.Text = StringTable.ReadString(46812);
            this.setStartMethodAsZeroPointToolStripMenuItem.Click += new System.EventHandler(this.setStartMethodasZeroPointOnTimeScaleToolStripMenuItem_Click);
            // 
            // setStopMethodAsZeroPointToolStripMenuItem
            // 
            this.setStopMethodAsZeroPointToolStripMenuItem.Name = StringTable.ReadString(46903);
            this.setStopMethodAsZeroPointToolStripMenuItem.Size = new System.Drawing.Size(307, 22);
            this.setStopMethodAsZeroPointToolStripMenuItem.Text = StringTable.ReadString(46986);
            this.setStopMethodAsZeroPointToolStripMenuItem.Click += new System.EventHandler(this.setStopMethodAsZeroPointOnTimescaleToolStripMenuItem_Click);
            // 
            // ShowMethodPairs
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 283);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.myTraceTree);
            this.Name = Constant.STR_OPENPANEPLANNODENAME;
            this.TabText = StringTable.ReadString(38402);
            this.Text = StringTable.ReadString(38402);
            this.SizeChanged += new System.EventHandler(this.ShowMethodPairs_SizeChanged);
            this.Load += new System.EventHandler(this.ShowMethodPairs_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.myTraceTree)).EndInit();
            this.contextMenuStripTree.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
