/*
 * Shows, in a dockable window, the stack of each thread of a loaded trace at one chosen moment.
 * SetDataSource stores the moment and the trace profile, fills the trace combo box and calls
 * updateTheStacks, which reads the per-thread block entries at that clock value through
 * GetTimingProfilingResults and makes them the tree's data source. The virtual tree then pulls
 * rows on demand: virtualTree_GetChildren lists and sorts the thread entries and walks each
 * thread's call tree node up through its parents, while virtualTree_GetCellData fills the columns.
 * Choosing another trace shifts the moment by the difference between the traces' start times, and
 * expanded threads and the selected row are restored after each reload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Pelreza.SpeedTrace.TraceAnalyzer;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTrace.TraceProcessing.Profiling;
using Pelreza.SpeedTrace.TraceProcessing;

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews
{
    public partial class ThreadStackViewer : DockContent
    {
        /// <summary>
        /// Builds the designer controls, then wires the tree's on-demand data events and the combo
        /// box handler. The tree starts with no data source until SetDataSource is called.
        /// </summary>
        public ThreadStackViewer()
        {
            InitializeComponent();

            // Combo box items are TraceOutputEx objects, so the list shows their TraceName
            // property.
            toolStripComboBoxTraces.ComboBox.DisplayMember = "TraceName";
            // The time-of-day column is hidden, yet it is still picked as the default sort column
            // in virtualTree_GetChildren, so threads first appear ordered by thread start time.
            XColumn2.Active = false;


            this.virtualTree.ContextMenuStrip = contextMenuStrip1;
            // Expand and collapse are tracked per thread ID so that reloading the stacks can
            // reopen the same threads.
            this.virtualTree.RowExpand += new Infralution.Controls.VirtualTree.RowEventHandler(virtualTree_RowExpand);
            this.virtualTree.RowCollapse += new Infralution.Controls.VirtualTree.RowEventHandler(virtualTree_RowCollapse);
            this.virtualTree.SelectionMode = FormMain.SelectionMode;
           
            this.virtualTree.SelectionChanged += new EventHandler(virtualTree_SelectionChanged);
            this.virtualTree.DataSource = null;
            // With DataSource null the tree gets its rows only through GetChildren and its cell
            // values only through GetCellData.
            this.virtualTree.GetChildren += new Infralution.Controls.VirtualTree.GetChildrenHandler(virtualTree_GetChildren);
            this.virtualTree.GetCellData += new Infralution.Controls.VirtualTree.GetCellDataHandler(virtualTree_GetCellData);
            // Level 0 ist Dummy Knoten
            this.virtualTree.ShowRootRow = false;
            // This handler is wired after InitializeComponent, so it also fires when
            // FillItemsForToolstripComboBoxTraces sets the first selection.
            this.toolStripComboBoxTraces.SelectedIndexChanged += new EventHandler(toolStripComboBoxTraces_SelectedIndexChanged);

            toolStripContainer1.ContentPanel.Controls.Add(this.virtualTree);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CallTreeView));
            // The window icon comes from the CallTreeView resources, not from this class's own
            // resources.
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("CallTreeView.Icon")));

            // Docking options are set last, after all controls exist.
            ThreadStackViewerInitialization();
        }

        #region Fields

        /// <summary>
        /// Profile info handed to SetDataSource; its start time and clock speed are the time base
        /// for the time columns, even while another trace is shown.
        /// </summary>
        private TraceProfileInfo m_tpi = null;
        /// <summary>
        /// Milliseconds between the shown trace's start and m_tpi's start; updateTheStacks
        /// subtracts it from the browse time, and GetCellData adds it back so times read on m_tpi's
        /// timeline. It stays 0 while both are the same trace.
        /// </summary>
        private double m_relativeTimeDifference = 0;

        /// <summary>
        /// One entry per thread at the browse time; it is the tree's data source and the source of
        /// level-1 rows.
        /// </summary>
        private List<BlockInfoClockInfoEntry> m_blockInfos = new List<BlockInfoClockInfoEntry>();

        private TraceOutput m_traceOutput = null;

        /// <summary>
        /// Thread IDs whose rows are expanded. Only presence counts; every stored value is true.
        /// </summary>
        private Dictionary<uint, bool> m_dicThreadID2Expand = new Dictionary<uint, bool>();
        /// <summary>
        /// Absolute time of the browse moment, shown in the tab text.
        /// </summary>
        private System.DateTime m_browseTime;
        /// <summary>
        /// Browse time in ms relative to m_tpi's trace start; reused when the combo box selection
        /// changes.
        /// </summary>
        private double m_browseRelativeTime;
        #endregion

        #region virtualTree event handlers

        /// <summary>
        /// Collapsing any row of a thread, including a deeper stack row, forgets that thread as
        /// expanded.
        /// </summary>
        private void virtualTree_RowCollapse(object sender, Infralution.Controls.VirtualTree.RowEventArgs e)
        {
            object o = e.Row.Item;

            CallTreeNode ctn = e.Row.Item as CallTreeNode;
            BlockInfoClockInfoEntry2 biCie = e.Row.Item as BlockInfoClockInfoEntry2;
            // Stays 0 if the row item is neither a call tree node nor a thread entry.
            uint threadID = 0;
            if (ctn != null)
            {
                threadID = ctn.RawData.ThreadID;
            }
            else if (biCie != null)
            {
                threadID = biCie.ThreadID;
            }

            if (m_dicThreadID2Expand.ContainsKey(threadID))
            {
                m_dicThreadID2Expand.Remove(threadID);
            }
        }

        /// <summary>
        /// Expanding any row of a thread marks the whole thread for re-expansion on the next
        /// reload.
        /// </summary>
        private void virtualTree_RowExpand(object sender, Infralution.Controls.VirtualTree.RowEventArgs e)
        {
            object o = e.Row.Item;

            CallTreeNode ctn = e.Row.Item as CallTreeNode;
            BlockInfoClockInfoEntry2 biCie = e.Row.Item as BlockInfoClockInfoEntry2;
            uint threadID = 0;
            if (ctn != null)
            {
                threadID = ctn.RawData.ThreadID;
            }
            else if (biCie != null)
            {
                threadID = biCie.ThreadID;
            }

            m_dicThreadID2Expand[threadID] = true;
        }

        /// <summary>
        /// The link button needs one row, so it is enabled only when exactly one row is selected.
        /// </summary>
        private void virtualTree_SelectionChanged(object sender, EventArgs e)
        {
            // Link zur Call Stack Sicht
            if (this.virtualTree.SelectedRows.Count == 1)
            {
                this.toolStripButtonLinkToCallStackView.Enabled = true;
            }
            else
            {
                this.toolStripButtonLinkToCallStackView.Enabled = false;
            }
        }

        #endregion

        #region getters
        /// <summary>
        /// Trace file path of the current trace, or null when the combo box is empty.
        /// </summary>
        private string CurrentTracePath
        {
            get
            {
                if (this.CurrentTraceOutput == null)
                    return null;

                return MainClass.TraceOutput2TracePath[this.CurrentTraceOutput];
            }
        }

        /// <summary>
        /// Looks up the profile of the current trace with no null check, so callers need a current
        /// trace.
        /// </summary>
        private TraceProfileInfo CurrentTpi
        {
            get
            {
                return MainClass.TraceOutput2TPI[this.CurrentTraceOutput];
            }
        }

        /// <summary>
        /// Falls back to the first combo box item when nothing is selected, and records the chosen
        /// trace in m_traceOutput.
        /// </summary>
        private TraceOutput CurrentTraceOutput
        {
            get
            {
                if (this.toolStripComboBoxTraces.Items.Count > 0)
                {
                    TraceOutputEx t = this.toolStripComboBoxTraces.SelectedItem as TraceOutputEx;
                    if (t == null)
                    {
                        return this.toolStripComboBoxTraces.Items[0] as TraceOutputEx;
                    }

                    this.m_traceOutput = t.TraceOutput;
                    return t.TraceOutput;
                }
                else
                {
                    this.m_traceOutput = null;
                    return null;
                }
            }
        }

        /// <summary>
        /// Converts the trace's relative start time into an absolute time through its profile info.
        /// </summary>
        private System.DateTime GetAbsoluteStartTime(TraceOutput to)
        {
            TraceProfileInfo tpi = MainClass.TraceOutput2TPI[to];
            return tpi.GetAbsoluteTime(tpi.RelativeTraceStartTime);
        }

        /// <summary>
        /// Same as GetAbsoluteStartTime, but for the trace's relative end time.
        /// </summary>
        private System.DateTime GetAbsoluteEndTime(TraceOutput to)
        {
            TraceProfileInfo tpi = MainClass.TraceOutput2TPI[to];
            return tpi.GetAbsoluteTime(tpi.RelativeTraceEndTime);
        }
        #endregion

        #region initialize window

        /// <summary>
        /// Lets the window dock on any side, float, or open as a document, and places it at the
        /// bottom by default.
        /// </summary>
        private void ThreadStackViewerInitialization()
        {
            this.DockAreas = DockAreas.DockBottom | DockAreas.DockTop | DockAreas.DockLeft | DockAreas.DockRight | DockAreas.Float | DockAreas.Document;
            this.ShowHint = DockState.DockBottom;
        }

        /// <summary>
        /// Adds one combo box item per known trace, pairing each trace output with its file path.
        /// </summary>
        private void FillItemsForToolstripComboBoxTraces()
        {
            this.toolStripComboBoxTraces.Items.Clear();

            foreach (TraceOutput to in MainClass.TraceOutput2TracePath.Keys)
            {
                string path = MainClass.TraceOutput2TracePath[to];
                TraceOutputEx t = new TraceOutputEx(to, path);
                this.toolStripComboBoxTraces.Items.Add(t);
            }

            // Selecting index 0 raises SelectedIndexChanged, which reloads the stacks for that
            // trace and clears the stored expansions.
            if (this.toolStripComboBoxTraces.Items.Count > 0)
                this.toolStripComboBoxTraces.SelectedIndex = 0;
        }


        /// <summary>
        /// Shows the thread stacks at the given relative time
        /// </summary>
        /// <param name="relativeTime"></param>
        /// <param name="tpi"></param>
        public void SetDataSource(double relativeTime, TraceProfileInfo tpi)
        {
            // Both fields are set before the combo box is filled, because filling can raise the
            // selection handler, which reads them.
            this.m_browseRelativeTime = relativeTime;
            this.m_tpi = tpi;

            // Items are built only on the first call; later calls keep the user's chosen trace.
            if(this.toolStripComboBoxTraces.Items.Count == 0)
            {                
                this.FillItemsForToolstripComboBoxTraces();
            }
           
            // First load, done with the given profile so the tab text and browse time come from
            // it.
            this.updateTheStacks(relativeTime, this.m_tpi, true);

            // For refreshing thestatusbar
            this.toolStripComboBoxTraces_SelectedIndexChanged(null, null);
            
        }


        #endregion

        #region toolStrip handling
        /// <summary>
        /// A null sender comes from SetDataSource and keeps the expansion state; a real selection
        /// change starts with no threads expanded.
        /// </summary>
        private void toolStripComboBoxTraces_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reset expanded thread IDs when traces change
            if (sender != null)
                this.m_dicThreadID2Expand.Clear();

            // With no trace in the combo box, the labels and stacks stay as they are.
            if (this.CurrentTraceOutput == null)
                return;

            string processID = "Unknown";
            // Process name and start arguments are read from the first target process of the first
            // target computer in the trace project.
            ProjectTargetComputerTargetProcess process = this.CurrentTraceOutput.Project.TargetComputer[0].TargetProcess[0];
            if (!string.IsNullOrEmpty(this.CurrentTraceOutput.TraceItems.PID))
            {
                processID = this.CurrentTraceOutput.TraceItems.PID;
            }

            // Example label: "Process: app.exe (pid: 1234, cmdLine: -x)", with "Unknown" as pid
            // when the trace has none.
            string process2 = String.Format("Process: {0} (pid: {1}, cmdLine: {2})",
                    process.Name, processID, process.StartArguments);
            
            this.toolStripLabelDetailInfo.Text = process2;

            // Reload for the selected trace; the false flag makes updateTheStacks shift the browse
            // time onto that trace's timeline.
            this.updateTheStacks(this.m_browseRelativeTime, this.CurrentTpi, false);
        }
       
        /// <summary>
        /// Used in this.SetDataSource, toolStripComboBoxTraces_SelectedIndexChanged
        /// </summary>
        /// <param name="relativeTime"></param>
        /// <param name="tpi"></param>
        private void updateTheStacks(double relativeTime, TraceProfileInfo tpi, bool activatedAfterFormCreation)
        {

            // True only for the call from SetDataSource, which fixes the browse time and tab text.
            if (activatedAfterFormCreation)
            {
                // creation of the view
                this.m_browseTime = tpi.AbsoluteStartTime.AddMilliseconds(relativeTime);
                // Example: start 10:00:00.000 and relativeTime 1500 give "10:00:01.500 @ 1500ms
                // ThreadStackview ".
                this.TabText = String.Format("{0} @ {1}ms ThreadStackview ", this.m_browseTime.ToString("HH:mm:ss.fff"), relativeTime);
            }
            else
            {
                // changing trace log file 
                this.m_relativeTimeDifference = (this.CurrentTpi.AbsoluteStartTime - this.m_tpi.AbsoluteStartTime).TotalMilliseconds;
                // Example: the shown trace starts 2500 ms after m_tpi's trace, so browse time 4000
                // becomes 1500 on the shown trace's own clock.
                relativeTime -= this.m_relativeTimeDifference;

                tpi = this.CurrentTpi;
            }

            // When the shown trace is the one given to SetDataSource, the old selection is carried
            // over as on first creation.
            if (ReferenceEquals(this.CurrentTpi, this.m_tpi))
            {
                activatedAfterFormCreation = true;
            }

            // Mark selected functions since last updating.
            // we will not delete marked threads IDs, but we update them
            CallTreeNode selectedCTN = null;
            // Selection is captured before the data source is replaced; a selected thread row is
            // turned into its stack node so both kinds of row can be matched again.
            BlockInfoClockInfoEntry2 selectedBICIE = null;
            if (activatedAfterFormCreation && this.virtualTree.SelectedRow != null)
            {
                selectedCTN = this.virtualTree.SelectedItem as CallTreeNode;

                selectedBICIE = this.virtualTree.SelectedItem as BlockInfoClockInfoEntry2;
                if (selectedCTN == null && selectedBICIE != null)
                {
                    selectedCTN = this.GetCTNFromClockInfoEntry(selectedBICIE, 0);
                }
            }
            // this is the point where the UI reads the traces synchronously
            m_blockInfos = GetTimingProfilingResults(relativeTime, tpi);

            // Assigning the new list rebuilds the tree from GetChildren, losing the previous
            // selection and expansions.
            virtualTree.DataSource = m_blockInfos;
            // Try select last selected thread
            try
            {
                // Any failure while restoring the selection is swallowed, so the new stacks stay
                // shown without a selection.
                this.selectTheThreadStackRow(selectedCTN, selectedBICIE, this.m_dicThreadID2Expand);
            }
            catch { }

        }

        /// <summary>
        /// Restores the selection after a reload. It first tries to find the same function in the
        /// same thread's new stack as a row path, then falls back to selecting the thread row, and
        /// finally re-expands each thread stored in the dictionary.
        /// </summary>
        private void selectTheThreadStackRow(CallTreeNode selectedCTN, BlockInfoClockInfoEntry2 selectedBICIE, Dictionary<uint, bool> refB_dicThreadID2Expand)
        {
            CallTreeNode ctnOfLastTimeThreadStack = null;

            ArrayList poiList = new ArrayList();
            ArrayList additionalRows = new ArrayList();

            // Collected before the tree changes so that expanding rows below cannot alter the set
            // being restored.
            List<BlockInfoClockInfoEntry2> expandedEntries = new List<BlockInfoClockInfoEntry2>();
            foreach (BlockInfoClockInfoEntry2 BICIE in m_blockInfos)
            {
                if (refB_dicThreadID2Expand.ContainsKey(BICIE.ThreadID))
                {
                    expandedEntries.Add(BICIE);
                }
            }

            if (selectedCTN != null)
            {
                // ForSelectedThread
                foreach (BlockInfoClockInfoEntry2 BICIE in m_blockInfos)
                {
                    // Only the first new entry of the selected node's thread is used; the loop
                    // ends with break in every branch.
                    if (BICIE.ThreadID == selectedCTN.RawData.ThreadID)
                    {
                        CallTreeNode t_ctn = this.GetCTNFromClockInfoEntry(BICIE, 0);
                        // t_ctn is the node the thread row itself stands for, the top of the new
                        // stack.
                        int levels = t_ctn.Level;

                        CallTreeNode currCTN = selectedCTN;

                        // start with the childs node
                        // This loop is executed only if the u_ctn has different traceLevel
                        int deltaLevel = currCTN.Level - t_ctn.Level;
                        // Brings both nodes to the same call tree level. If the new stack is
                        // deeper, the nodes skipped while climbing are kept in additionalRows as
                        // part of the row path.
                        if (deltaLevel < 0)
                        {
                            for (int l = 0; l < -deltaLevel; l++)
                            {
                                additionalRows.Add(t_ctn);
                                t_ctn = t_ctn.Parent;
                            }
                        }
                        else
                        {
                            for (int l = 0; l < deltaLevel; l++)
                            {
                                currCTN = currCTN.Parent;
                            }
                        }

                        // The row path starts with the thread entry, matching the level-1 row of
                        // the tree.
                        poiList.Add(BICIE);
                        if (additionalRows.Count > 0)
                        {
                            // Add the additional rows which we have stored above
                            poiList.AddRange(additionalRows);
                        }
                        levels = t_ctn.Level;
                        ctnOfLastTimeThreadStack = null;
                        // Walks both stacks toward the root side by side. A differing method ID
                        // resets the match, and the first matching node whose method is the
                        // selected one becomes the target, so the target lies only where the
                        // stacks agree up to it.
                        for (int l = 0; l < levels; l++)
                        {
                            if (t_ctn.RawData.MethodId != currCTN.RawData.MethodId)
                            {
                                ctnOfLastTimeThreadStack = null;
                            }
                            else if (ctnOfLastTimeThreadStack == null && t_ctn.RawData.MethodId == selectedCTN.RawData.MethodId)
                            {
                                // if we havent set it yet and we did not destroy the connection to the currently clicked function 
                                ctnOfLastTimeThreadStack = t_ctn;
                            }

                            poiList.Add(t_ctn);

                            t_ctn = t_ctn.Parent;
                            currCTN = currCTN.Parent;
                        }

                        // No matching function in the new stack, so the thread-row fallback below
                        // is used when a thread row was selected.
                        if (ctnOfLastTimeThreadStack == null)
                        {
                            break;
                        }

                        int pos = poiList.IndexOf(ctnOfLastTimeThreadStack);
                        // Cuts the path after the target node. Example: [entry, top, caller,
                        // target, ...] becomes [entry, top, caller, target].
                        poiList = poiList.GetRange(0, pos + 1);
                        if (poiList.Count < 2)
                        {
                            break;
                        }
                        // Removes the node at index 1, the stack top, because the thread row
                        // already shows it and its first child is its parent.
                        poiList.RemoveAt(1);
                        break;
                    }
                }
            }

            // Fallback: selects the root row whose thread matches the previously selected thread
            // row, if that thread still has an entry.
            if (ctnOfLastTimeThreadStack == null && selectedBICIE != null)
            {
                // check if previous index is still available
                for (int currentIndex = 0; currentIndex < this.virtualTree.RootRow.ChildItems.Count; currentIndex++)
                {
                    Infralution.Controls.VirtualTree.Row currRow = (Infralution.Controls.VirtualTree.Row)this.virtualTree.RootRow.ChildRowByIndex(currentIndex);
                    BlockInfoClockInfoEntry u_Obj = ((BlockInfoClockInfoEntry)(currRow.Item));

                    if (u_Obj.ThreadID == selectedBICIE.ThreadID)
                    {
                        currRow.Selected = true;
                        currRow.EnsureVisible();
                        break;
                    }
                }
            }
            else
            {
                // Looks up the row by its path from the thread entry down to the target node and
                // opens its ancestors so it is visible.
                Infralution.Controls.VirtualTree.Row whatToFind = this.virtualTree.FindRow(poiList);
                if (whatToFind != null)
                {
                    whatToFind.Selected = true;
                    this.virtualTree.FocusRow = whatToFind;
                    whatToFind.EnsureVisible();
                    whatToFind.ExpandAncestors();
                }
            }

            // expand all threads which where expaned before
            foreach (BlockInfoClockInfoEntry2 BICIE in expandedEntries)
            {
                // Thread rows sit directly below the hidden root, so a one-item path is enough to
                // find them.
                ArrayList poiList2 = new ArrayList();
                poiList2.Add(BICIE);
                Infralution.Controls.VirtualTree.Row whatToFind = this.virtualTree.FindRow(poiList2);

                if (whatToFind != null)
                {
                    whatToFind.Expanded = true;
                }
            }
        }

        /// <summary>
        /// Turns the relative time into a clock value and reads the stack of every thread at that
        /// point from the trace file. Any failure yields an empty list, so the view then shows no
        /// threads.
        /// </summary>
        private List<BlockInfoClockInfoEntry> GetTimingProfilingResults(double relativeTime, TraceProfileInfo u_tpi)
        {
            try
            {
                long ourClockSpeedLong = u_tpi.ourClockSpeedLong;
                // Example: a clock speed of 3,000,000,000 gives 3,000,000 clocks per millisecond.
                long clocksPerMS = ourClockSpeedLong / 1000;

                ClockTimeEventStreamReader u_cter = new ClockTimeEventStreamReader(u_tpi.TraceFileFullPath, true);
                
                // relativeTime is truncated before scaling: 12.7 ms becomes 12 * 3,000,000 =
                // 36,000,000 clocks with the example speed.
                long clockVal = (long)relativeTime * clocksPerMS;
                // The stream reader comes from u_tpi's file, while the stack lookup is given the
                // current trace's profile.
                List<BlockInfoClockInfoEntry> lastBlockInfos = BlockInfo.GetStacksAtTime(this.CurrentTpi, u_cter, clockVal);

                u_cter.Close();

                return lastBlockInfos;
            }
            catch
            {
                return new List<BlockInfoClockInfoEntry>();
            }
        }

        #endregion

        #region VirtualTree GetChildren and GetCellData Methods

        /// <summary>
        /// Supplies rows on demand. The hidden root row gets the sorted thread entries; every row
        /// below gets at most one child, the parent node of its own call tree node.
        /// </summary>
        private void virtualTree_GetChildren(object sender, Infralution.Controls.VirtualTree.GetChildrenEventArgs e)
        {
            if (e.Row.Level == 0)
            {
                List<BlockInfoClockInfoEntry> lstBICIE;

                // Entries whose CallStack is 0 have no call tree node and are left out of the
                // tree.
                lstBICIE = this.m_blockInfos.FindAll(delegate(BlockInfoClockInfoEntry bICIE) {
                    return bICIE.CallStack != 0;
                });


                // Initial sorting by thread start time
                if(this.virtualTree.SortColumn == null)
                {
                    this.virtualTree.SortColumn = this.XColumn2;
                }

                // 1 for ascending, -1 for descending; every comparison below is multiplied by it
                // to reverse the order.
                int sortOrderReal = this.virtualTree.SortColumn.SortDirection == System.ComponentModel.ListSortDirection.Ascending ? 1 : -1; // VirtualTree.SortDirection: the stand-in uses ListSortDirection

                string colName = this.virtualTree.SortColumn.Name;
                switch (colName)
                {
                    case "XColumn1":
                        {
                            lstBICIE.Sort(delegate(BlockInfoClockInfoEntry u_blockInfo1, BlockInfoClockInfoEntry u_blockInfo2) {
                                // Orders by thread ID using the sign of the difference; example:
                                // IDs 5 and 3 give 1 when ascending.
                                return Math.Sign((int)(u_blockInfo1.ThreadID - u_blockInfo2.ThreadID)) * sortOrderReal;
                            });
                            break;
                        }
                    case "columnClockValue":
                    case "columnRelativeTime":
                        {
                            lstBICIE.Sort(delegate(BlockInfoClockInfoEntry u_blockInfo1, BlockInfoClockInfoEntry u_blockInfo2) {
                                // Both time columns sort by the block start time stamp, the same
                                // value those columns display.
                                return Math.Sign(u_blockInfo1.BlockInfo.EndTimeStampForBlockStart - u_blockInfo2.BlockInfo.EndTimeStampForBlockStart) * sortOrderReal;
                            });
                            break;
                        }
                    case "columnMethodName":
                        {
                            lstBICIE.Sort(delegate(BlockInfoClockInfoEntry u_blockInfo1, BlockInfoClockInfoEntry u_blockInfo2) {
                                return String.Compare(u_blockInfo1.FunctionInfo.AsDisplayText, u_blockInfo2.FunctionInfo.AsDisplayText) * sortOrderReal;
                            });
                            break;
                        }

                    case "XColumn2":
                        {
                            // Without thread start times the list keeps the order FindAll
                            // produced.
                            if (this.CurrentTpi.Thread2ThreadStartTime != null)
                            {
                                // this can be null
                                try
                                {
                                    lstBICIE.Sort(delegate(BlockInfoClockInfoEntry u_blockInfo1, BlockInfoClockInfoEntry u_blockInfo2) {
                                        // A thread ID missing from the start-time map throws
                                        // inside the sort; the catch ends the sort without an
                                        // error shown.
                                        return DateTime.Compare(this.CurrentTpi.Thread2ThreadStartTime[u_blockInfo1.ThreadID], this.CurrentTpi.Thread2ThreadStartTime[u_blockInfo2.ThreadID]) * sortOrderReal;
                                    });
                                }
                                catch { }
                            }

                            break;
                        }
                }

                e.Children = lstBICIE;
            }
            else
            {
                if (e.Row.Level == 1)
                {
                    // Level 1: Lade BICIE-Objekt (RootCallTreeNode)

                    BlockInfoClockInfoEntry u_bICIE = (BlockInfoClockInfoEntry)e.Row.Item;

                    List<CallTreeNode> lstCTN = new List<CallTreeNode>();

                    // The thread row stands for this node, so its only possible child is the
                    // node's parent.
                    CallTreeNode ctn = GetCTNFromClockInfoEntry(u_bICIE, 0);

                    if (ctn != null)
                    {
                        if (ctn.Parent != null)
                        {
                            // A parent whose own parent is null is the call tree root and is never
                            // shown, so the walk toward the root stops one level below it.
                            if (ctn.Parent.Parent != null)
                            {
                                lstCTN.Add(ctn.Parent);
                            }
                        }
                    }

                    e.Children = lstCTN;

                }
                else
                {
                    List<CallTreeNode> lstCTN = new List<CallTreeNode>();
                    CallTreeNode ctn = (CallTreeNode)e.Row.Item;

                    // Deeper rows repeat the level-1 rule: show the caller unless that caller is
                    // the root.
                    if (ctn.Parent != null)
                    {
                        if (ctn.Parent.Parent != null)
                        {
                            lstCTN.Add(ctn.Parent);
                        }
                    }


                    e.Children = lstCTN;

                }
            }
        }

        /// <summary>
        /// Maps an entry's CallStack ID to its node in the current profile's CallStackID2CTN. It
        /// returns null when the ID is 0 or not in the map. Every call here passes 0 levels, so the
        /// loop that climbs parents never runs.
        /// </summary>
        private CallTreeNode GetCTNFromClockInfoEntry(BlockInfoClockInfoEntry u_bICIE, int levelsToGoUp)
        {
            if (u_bICIE.CallStack == 0)
            {
                return null;
            }

            CallTreeNode ctn = null;

            if (this.CurrentTpi.CallStackID2CTN.ContainsKey((int)u_bICIE.CallStack))
            {
                ctn = this.CurrentTpi.CallStackID2CTN[(int)u_bICIE.CallStack];
            }

            for (int i=0; i<levelsToGoUp; i++)
            {
                ctn = ctn.Parent;
                if (ctn.Parent == null)
                {
                    return null;
                }
            }

            return ctn;
        }

        /// <summary>
        /// Fills one cell. Thread rows are resolved to their stack node first, so the method name
        /// column reads the same for thread rows and stack rows, while the time columns are filled
        /// only for thread rows.
        /// </summary>
        private void virtualTree_GetCellData(object sender, Infralution.Controls.VirtualTree.GetCellDataEventArgs e)
        {
            CallTreeNode u_ctn = e.Row.Item as CallTreeNode;

            BlockInfoClockInfoEntry u_bICIE = e.Row.Item as BlockInfoClockInfoEntry;

            CallTreeNode u_ctnForThread = null;

            if (u_bICIE != null)
            {
                u_ctn = GetCTNFromClockInfoEntry(u_bICIE, 0);

                if (u_ctn != null)
                {
                    // The thread ID is set on a clone rather than on the node returned by the
                    // lookup.
                    u_ctnForThread = u_ctn.Clone(false);

                    u_ctnForThread.RawData.ThreadID = u_bICIE.ThreadID;
                }
            }

            switch (e.Column.Name)
            {
                case "XColumn1":
                    {
                        if (u_ctnForThread != null)
                        {
                            e.CellData.Value = u_ctnForThread.Thread;
                        }

                        break;
                    }

                case "columnMethodName":
                    {
                        if (u_ctn != null)
                        {
                            // Applies the rich text formatting from FormMain, then the plain name,
                            // with the node's full path as tooltip.
                            FormMain.SetRichFormatText(e, u_ctn);
                            e.CellData.Value = u_ctn.Name;
                            e.CellData.ToolTip = u_ctn.PathCR;
                        }

                        break;
                    }

                case "columnRelativeTime":
                    {
                        if (u_bICIE != null)
                        {
                            // Clock stamp divided by clocks per ms of m_tpi, then shifted to
                            // m_tpi's timeline. Example: 45,000,000 clocks at 3,000,000 per ms is
                            // 15 ms, plus a difference of 2500 gives "2515.00".
                            double time = u_bICIE.BlockInfo.EndTimeStampForBlockStart / (this.m_tpi.ourClockSpeedLong / 1000);
                            time += m_relativeTimeDifference;

                            e.CellData.Value = time.ToString("F2");
                        }

                        break;
                    }

                case "columnClockValue":
                    {
                        if (u_bICIE != null)
                        {
                            double time = u_bICIE.BlockInfo.EndTimeStampForBlockStart / (this.m_tpi.ourClockSpeedLong / 1000);
                            time += m_relativeTimeDifference;
                            // Same millisecond value as the relative column, shown as m_tpi's
                            // absolute start plus that offset.
                            e.CellData.Value = this.m_tpi.AbsoluteStartTime.AddMilliseconds(time);
                            e.CellData.Format = "HH:mm:ss.fff";
                        }
                        break;
                    }
                case "XColumn2":
                    {
                        try
                        {
                            // Rows with no thread clone, or threads missing from the start-time
                            // map, throw here and leave the cell empty.
                            UInt32 threadID = u_ctnForThread.RawData.ThreadID;
                            e.CellData.Value = this.m_tpi.Thread2ThreadStartTime[threadID];
                            e.CellData.Format = "HH:mm:ss.fff";
                        }
                        catch { }

                        break;
                    }
            }
        }

        #endregion

        /// <summary>
        /// Switch to Call Stack View with selected function tree node
        /// Link to Call Stack View Toolstripbutton click
        /// </summary>
        private void toolStripButtonLinkToCallStackView_Click(object sender, EventArgs e)
        {
            // Get the function tree node for selected thread
            CallTreeNode ctn = this.virtualTree.SelectedItem as CallTreeNode;
            // A selected thread row is resolved to the node its stack top stands for.
            BlockInfoClockInfoEntry2 biCIE = this.virtualTree.SelectedItem as BlockInfoClockInfoEntry2;
            if (ctn == null)
            {
                ctn = this.GetCTNFromClockInfoEntry(biCIE, 0);
            }

            // Rows without a call tree node do not switch views.
            if (ctn != null)
                FormMain.Instance.ShowCallstackView(ctn);
        }


        /// <summary>
        /// Called from this.contextMenuStrip1, Context menu click 
        /// Select all rows
        /// </summary>
        private void toolStripMenuItemCopyToClipboard_Click(object sender, EventArgs e)
        {
            // Bound to Ctrl+A in the designer.
            this.virtualTree.SelectAllRows();
        }

        /// <summary>
        /// Called from this.contextMenuStrip1, Context menu click 
        /// Copy selected rows into the clipboard
        /// </summary>
        private void toolStripMenuItemCopySelectedRowsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The helper receives this view's GetCellData handler, the same one that fills the
            // grid's cells.
            List<Infralution.Controls.VirtualTree.Column> lstColumns = new List<Infralution.Controls.VirtualTree.Column>();
            
            TraceView.CopyRowsAsText<CallTreeNode>(this.virtualTree, lstColumns, null, null, this.virtualTree_GetCellData);

        }

        /// <summary>
        /// The menu item wired to this handler, and the separator above it, are hidden in the
        /// designer.
        /// </summary>
        private void toolStripMenuItemCopyFullStackToClipboard_Click(object sender, EventArgs e)
        {
        }

        #region Export Method

        internal void SetZoom(double scale)
        {
            // The tree scales by a float factor, so the double is narrowed first.
            this.virtualTree.ScaleTree((float) scale);
        }

        #endregion
    }

}
