/*
 * Supplies the data behind the caller/callee view's parent tree and its pie charts. An edit box's
 * value picks either a specific entry, which is shown through ShowMethod, or a thread, which
 * triggers RefreshCallerCallee. The virtual tree then asks OnTreeGetChildren for the rows at each
 * level, and the tree mode buttons decide whether those rows come from the caller grouping tree,
 * from the root node's visible children, or from a method's parent profiles wrapped as new nodes.
 * While building rows for a level-one caller node or for the root, FillPieChart turns the same
 * nodes into pie slices and records each method's slice color. OnParentTreeGetCellData later uses
 * those colors when it formats each cell.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using MethodProfile					= Pelreza.SpeedTrace.TraceProcessing.MethodProfile;
using System.Windows.Forms;
using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using WeifenLuo.WinFormsUI.Docking;
using Nexus.Windows.Forms;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.RuntimeAnalyzer.Search;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class CallerCalleeView : DockContent, IAnalysisView, ISearchCaller
    {
        /// <summary>
        /// Reacts to a new edit box value. An entry value jumps straight to that method, and any
        /// other value is resolved to a thread id; the view refreshes only when that id differs
        /// from the current thread.
        /// </summary>
        private void OnEditBoxValueChanged(object sender, System.EventArgs e)
        {
            UniversalEditBox editBox = null;
            try
            {
                editBox = sender as UniversalEditBox;
                // Removes up to five subscriptions of this handler so that the changes made below
                // cannot re-enter it; the finally block adds exactly one back.
                for (int ind = 0; ind < 5; ind++)
                {
                    editBox.ValueChanged -= OnEditBoxValueChanged;
                }

                if (editBox.Value is CallerCalleeEntry)
                {
                    CallerCalleeEntry entry = editBox.Value as CallerCalleeEntry;
                    // Choosing the entry that is already selected does nothing, which avoids
                    // rebuilding the view for the same method.
                    if (entry != this.selectedEntry)
                    {
                        this.ShowMethod(entry.Node.RawData.ThreadID, entry.Node.RawData.MethodId);
                    }
                }
                else
                {
                    // A null value keeps the current thread, so the comparison at the end finds no
                    // change and no refresh happens.
                    uint threadId = this.currentThreadId;

                    if (editBox.Value != null)
                    {
                        threadId = (uint)0;
                        // When the value belongs to an entry, that entry's thread wins over any
                        // parsing of the text.
                        CallerCalleeEntry ownerEntry = editBox.ValueOwner as CallerCalleeEntry;
                        if (ownerEntry != null)
                        {
                            threadId = ownerEntry.Node.RawData.ThreadID;
                        }
                        else
                        {
                            string mStr = editBox.Value.ToString();
                            // Look up the thread by its name first
                            if (this.analyzedData.TraceProfilerInfo != null)
                            {
                                // Names are compared case-insensitively. The loop does not stop at
                                // a hit, so if several threads share a name, the last match in
                                // enumeration order is used. A key that does not parse as an
                                // unsigned integer yields 0.
                                foreach (var d in this.analyzedData.TraceProfilerInfo.Thread2Name)
                                {
                                    string threadName = d.Value;
                                    if (mStr.ToLower() == threadName.ToLower())
                                    {
                                        if (!UInt32.TryParse(d.Key.ToString(), out threadId))
                                        {
                                            threadId = (uint)0;
                                        }
                                    }
                                }
                            }
                            // Otherwise the text may be the thread id itself
                            if (threadId == (uint)0)
                            {
                                if (!UInt32.TryParse(mStr, out threadId))
                                {
                                    threadId = (uint)0;
                                }
                            }
                        }
                    }

                    // Storing the id before calling RefreshCallerCallee matters, because the
                    // refresh reads currentThreadId.
                    if (threadId != this.currentThreadId)
                    {
                        this.currentThreadId = threadId;
                        this.RefreshCallerCallee(true);
                    }
                }
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
            finally
            {
                editBox.ValueChanged += OnEditBoxValueChanged;
            }
        }


        /***********************************/
        // Event handlers
        /***********************************/
        private void OnTreeGetChildren(object sender, Infralution.Controls.VirtualTree.GetChildrenEventArgs e)
        {
            try
            {
                // Starting with an empty list means that every early return below leaves the row
                // without children, instead of leaving them undefined.
                e.Children = new ArrayList();

                // Call tree and callee search modes display the caller grouping tree. The other
                // two branches handle the root row and the flat hierarchy mode.
                if ((this.callTreeButton.Checked == true) || (this.calleeSearchButton.Checked == true))
                {
                    CallerCalleeEntry entry = this.selectedEntry;
                    if (entry == null)
                        return;

                    // The pie chart gets a copy of the list because FillPieChart sorts its
                    // argument in place with its own descending comparer. The tree keeps the order
                    // set by nodeComparer.
                    IList coall = this.GetVisibleTreeNodes(e);
                    ArrayList cocom = new ArrayList(coall);

                    // Only level-one rows feed the chart, so it always shows the direct children
                    // of the grouping roots, not deeper levels.
                    if (e.Row.Level == 1)
                        this.FillPieChart(entry, cocom);

                    e.Children = coall;

                    this.UpdateButtonState(e);

                    // The roots and their first level open automatically. Deeper levels stay
                    // collapsed until the user expands them.
                    if (e.Row.Level <= 1)
                        e.Row.Expanded = true;
                    return;
                }

                // Root row in the other modes: its children are the visible children of
                // parentRootNode.
                if (e.Row.ParentRow == null)
                {
                    CallerCalleeEntry entry = this.selectedEntry;
                    if (entry == null)
                        return;

                    ArrayList children = new ArrayList(this.parentRootNode.VisibleChildren);
                    // The chart is filled before the tree sort. FillPieChart has already reordered
                    // this list by its own comparer, and Sort then restores the tree's column
                    // order.
                    this.FillPieChart(entry, children);
                    children.Sort(this.nodeComparer);
                    e.Children = children;

                    this.UpdateButtonState(e);
                }
                else if (this.flatHierarchyButton.Checked)
                {
                    // In flat hierarchy mode every expansion lists the callers of the row's
                    // method. Since those callers are again nodes, expanding them walks further up
                    // the call chain.
                    ArrayList Callees = this.CreateParentNodes(e.Row);

                    // Sort the children of this node
                    Callees.Sort(this.nodeComparer);

                    e.Children = Callees;
                }
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        /// <summary>
        /// Builds one new CallTreeNode per parent profile of the row's method. The row item may be
        /// a CallTreeNode, whose RawData is used, or a bare MethodProfile. Any other item, or a
        /// method without a parents table, gives an empty list.
        /// </summary>
        private ArrayList CreateParentNodes(Row row)
        {
            CallTreeNode ctn = row.Item as CallTreeNode;
            MethodProfile uprof = row.Item as MethodProfile;
            if (ctn != null)
            {
                uprof = ctn.RawData;
            }

            if (uprof == null)
                return new ArrayList();

            Pelreza.SpeedTrace.TraceProcessing.Common.HashtableEx<ThreadMethod, MethodProfile> parents = uprof.Parents;
            if (parents == null)
                return new ArrayList();

            // New wrapper nodes are created on each call, so the rows returned for the same method
            // twice are distinct objects.
            ArrayList nodes = new ArrayList();
            foreach (MethodProfile parentProfile in parents.Values)
            {
                // Translate to CallTreeNodes so that we can iterate over the Parents of those
                CallTreeNode subctn = new CallTreeNode();
                subctn.RawData = parentProfile;
                // The profiler info is carried over only from a CallTreeNode row. A row holding a
                // bare MethodProfile yields nodes with null info.
                subctn.TraceProfilerInfo = (ctn != null) ? ctn.TraceProfilerInfo : null;

                nodes.Add(subctn);
            }
            return nodes;
        }

        /// <summary>
        /// Enables or disables the parent tree based on the children produced for the top-level
        /// request. Requests for deeper rows return without changing anything.
        /// </summary>
        private void UpdateButtonState(Infralution.Controls.VirtualTree.GetChildrenEventArgs e)
        {
            if (e.Row.Level > 0)
                return;

            // With no children, the tree is disabled and shows the placeholder background image
            // instead of an empty grid.
            if (e.Children.Count == 0)
            {
                this.parentTree.Enabled = false;
                ((Control)this.parentTree).BackgroundImage = this.parentBackground;
                return;
            }

            this.parentTree.Enabled = true;
            ((Control)this.parentTree).BackgroundImage = null;
        }

        /// <summary>
        /// Rebuilds the caller pie chart from the given nodes. It sorts them in place in descending
        /// order, adds one slice per node, and records each method's slice color in callerColors so
        /// that the tree can paint matching cells.
        /// </summary>
        private void FillPieChart(CallerCalleeEntry entry, ArrayList nodes)
        {
            // The palette is reloaded on every fill, so palette changes show up the next time the
            // chart is built.
            this.pieColors = LoadPieColors();

            Pelreza.SpeedTrace.TraceProcessing.Profiling.CallTreeNodeComparer comparer = new Pelreza.SpeedTrace.TraceProcessing.Profiling.CallTreeNodeComparer();
            comparer.SortColumn = Localization.StringPool.GetString(97082) + TrimMethodSignature(this.nodeComparer.SortColumn);
            // A direction of -1 sorts descending, so the largest values take the first colors in
            // the palette.
            comparer.SortDirection = -1;
            nodes.Sort(comparer);

            this.callerPieChart.Items.Clear();

            // The slice size comes from the tree's current sort column. GetChartValue also sets
            // the chart captions to match that column.
            string sortColumn = TrimMethodSignature(((VirtualTree)this.parentTree).SortColumn.Name);
            int index = 0;
            foreach (CallTreeNode node in nodes)
            {
                MethodProfile uprof = node.RawData;

                PieChartItem item = new PieChartItem(this.GetChartValue(sortColumn, uprof));
                // Every node past the next-to-last color shares the last color. For example, with
                // 8 colors, indices 0 to 6 get their own color, and index 7 and every later one
                // all use color 7.
                int colorIndex = (index > this.pieColors.Length - 2) ? this.pieColors.Length - 1 : index;
                item.Color = this.pieColors[colorIndex];
                // The slice label is the bare method name without namespace or signature. The
                // tooltip below adds the namespace when FormMain.ShowNamespaces is set.
                item.Text = Pelreza.SpeedTrace.TraceProcessing.Common.TraceProfilersInfo.InfoMain.MethodTable.GetName(uprof.MethodId, false, false);
                // Each node overwrites this entry, so if a method appears twice, its last slice
                // color is the one that is kept.
                this.callerColors[(long)uprof.MethodId] = item.Color;
                item.Tag = node;
                item.ToolTipText = Pelreza.SpeedTrace.TraceProcessing.Common.TraceProfilersInfo.InfoMain.MethodTable.GetName(uprof.MethodId, FormMain.ShowNamespaces, false);

                this.callerPieChart.Items.Add(item);
                index++;
            }
        }

        /// <summary>
        /// Gives the children for the call tree modes. At level 0 these are the caller grouping
        /// manager's visible root plus, when it is visible, its hidden root. Deeper levels use the
        /// row node's visible children.
        /// </summary>
        private IList GetVisibleTreeNodes(Infralution.Controls.VirtualTree.GetChildrenEventArgs e)
        {
            List<CallTreeNode> nodes = new List<CallTreeNode>();
            if (e.Row.Level == 0)
            {
                nodes.Add((CallTreeNode)this.callerGroupingManager.AllVisibleRoot);
                if (((CallTreeNode)this.callerGroupingManager.AllHiddenRoot).IsVisible)
                {
                    nodes.Add((CallTreeNode)this.callerGroupingManager.AllHiddenRoot);
                }
            }
            else
            {
                // This assumes that the row item is a CallTreeNode. The result is the list that
                // VisibleChildren returns, and the sort below reorders that list in place.
                nodes = (e.Row.Item as CallTreeNode).VisibleChildren;
            }

            // Sorting by nodeComparer keeps the rows in the column order the user chose.
            nodes.Sort(this.nodeComparer);
            return nodes;
        }

        /// <summary>
        /// Same shape as GetVisibleTreeNodes but built on the callee grouping manager. A row whose
        /// item is not a CallTreeNode gives an empty list instead of failing.
        /// </summary>
        private IList GetSummaryChildren(Infralution.Controls.VirtualTree.GetChildrenEventArgs e)
        {
            List<CallTreeNode> nodes = new List<CallTreeNode>();
            if (e.Row.Level == 0)
            {
                nodes.Add((CallTreeNode)this.calleeGroupingManager.AllVisibleRoot);
                if (((CallTreeNode)this.calleeGroupingManager.AllHiddenRoot).IsVisible)
                {
                    nodes.Add((CallTreeNode)this.calleeGroupingManager.AllHiddenRoot);
                }
            }
            else
            {
                CallTreeNode ctn = e.Row.Item as CallTreeNode;
                if (ctn != null)
                {
                    nodes = ctn.VisibleChildren;
                }
            }

            nodes.Sort(this.nodeComparer);
            return nodes;
        }

        /// <summary>
        /// Maps a column name to the value of one pie slice and sets the chart caption to match. A
        /// column that matches no case leaves the value at 1, so each slice is equal and the chart
        /// compares counts of nodes.
        /// </summary>
        private double GetChartValue(string column, MethodProfile uprof)
        {
            double value = 1;

            if (column == Localization.StringPool.GetString(97095) || column == Localization.StringPool.GetString(97120))
            {
                value = uprof.MethodTime_Value;
                ((Control)this.callerPieChart).Text = Localization.StringPool.GetString(43798);
            }
            else if (column == Localization.StringPool.GetString(97153))
            {
                // Net time here is total method time minus suspension time.
                value = uprof.MethodTime_Value - uprof.SuspensionTime;
                ((Control)this.callerPieChart).Text = Localization.StringPool.GetString(97188);
            }
            else if (column == Localization.StringPool.GetString(97221))
            {
                value = uprof.OwnTime_Value;
                ((Control)this.callerPieChart).Text = Localization.StringPool.GetString(78568);
            }
            else if (column == Localization.StringPool.GetString(97242))
            {
                value = uprof.Calls;
                ((Control)this.callerPieChart).Text = Localization.StringPool.GetString(97269);
            }
            else if (column == Localization.StringPool.GetString(97284))
            {
                value = uprof.MethodTime_MinValue;
                ((Control)this.callerPieChart).Text = Localization.StringPool.GetString(97309);
            }
            else if (column == Localization.StringPool.GetString(97338))
            {
                value = uprof.MethodTime_MaxValue;
                ((Control)this.callerPieChart).Text = Localization.StringPool.GetString(97363);
            }
            else if (column == Localization.StringPool.GetString(97392))
            {
                value = uprof.MethodTime_Value;
                ((Control)this.callerPieChart).Text = Localization.StringPool.GetString(9309);
            }
            else if (column == Localization.StringPool.GetString(97417))
            {
                value = uprof.OwnTime_MinValue;
                ((Control)this.callerPieChart).Text = Localization.StringPool.GetString(97438);
            }
            else if (column == Localization.StringPool.GetString(97463))
            {
                value = uprof.OwnTime_MaxValue;
                ((Control)this.callerPieChart).Text = Localization.StringPool.GetString(97484);
            }
            else if (column == Localization.StringPool.GetString(97509))
            {
                value = uprof.OwnTime_Value;
                ((Control)this.callerPieChart).Text = Localization.StringPool.GetString(9338);
            }
            else if (column == Localization.StringPool.GetString(97530))
            {
                value = uprof.SuspensionTime;
                ((Control)this.callerPieChart).Text = Localization.StringPool.GetString(39764);
            }
            else if (column == Localization.StringPool.GetString(97565))
            {
                // Compare columns show the difference from the reference run when a reference
                // exists, and fall back to the plain value when it does not.
                if (uprof.RawDataReference != null)
                    value = (double)uprof.Calls - (double)uprof.RawDataReference.Calls;
                else
                    value = uprof.Calls;
                ((Control)this.callerPieChart).Text = Localization.StringPool.GetString(41068);
            }
            else if (column == Localization.StringPool.GetString(80896))
            {
                if (uprof.RawDataReference != null)
                    value = (double)uprof.MethodTime_Value - (double)uprof.RawDataReference.MethodTime;
                else
                    value = uprof.MethodTime_Value;
                ((Control)this.callerPieChart).Text = Localization.StringPool.GetString(97586);
            }
            else if (column == Localization.StringPool.GetString(97619))
            {
                if (uprof.RawDataReference != null)
                    value = (double)uprof.OwnTime_Value - (double)uprof.RawDataReference.OwnTime;
                else
                    value = uprof.OwnTime_Value;
                ((Control)this.callerPieChart).Text = Localization.StringPool.GetString(97644);
            }

            ((Control)this.calleePieChart).Text = ((Control)this.callerPieChart).Text;

            // Slices cannot be negative, so a drop compared with the reference becomes zero. For
            // example, 40 calls against 55 in the reference gives -15, which is shown as 0.
            if (value < 0)
                return 0;
            return value;
        }

        /// <summary>
        /// Fills and styles one cell of the parent tree by matching the column. Every column reads
        /// from the row node's MethodProfile. Shared caption, compare and reference formatting are
        /// applied after any column match.
        /// </summary>
        private void OnParentTreeGetCellData(object sender, Infralution.Controls.VirtualTree.GetCellDataEventArgs e)
        {
            try
            {
                SummaryCallTreeNode scte = e.Row.Item as SummaryCallTreeNode;
                CallTreeNode ctne = e.Row.Item as CallTreeNode;
                // Rows whose item is not a CallTreeNode get no value and no formatting at all.
                if (ctne == null)
                    return;

                MethodProfile uprofp = ctne.RawData;
                if (e.Row.Item != null)
                {
                    if (e.Column == this.methodNameColumn)
                    {
                        if (Pelreza.SpeedTrace.TraceProcessing.Common.TraceProfilersInfo.InfoMain.MethodTable != null)
                        {
                            FormMain.SetRichFormatText(e, ctne);

                            e.CellData.Value = Pelreza.SpeedTrace.TraceProcessing.Common.TraceProfilersInfo.InfoMain.MethodTable.GetName(
                                uprofp.MethodId, FormMain.ShowNamespaces, FormMain.ShowSignatures);
                        }

                        // Wenn die zugehoerige Methode einen Rulematch hat, die Farben entsprechend setzen
                        int irulem = ctne.Rule;
                        // The rule number is 1-based, and 0 means that no rule matched. That is
                        // why the filter lookup subtracts one.
                        if (irulem != 0)
                        {
                            ProfileFilterEntry fentry = CallerCalleeList.Filter.GetActiveItem(irulem - 1);
                            if (fentry != null)
                            {
                                Color cfgr = ColorTranslator.FromHtml(fentry.ColorDisplay);
                                Color cbgr = ColorTranslator.FromHtml(fentry.BackgroundColorDisplay);

                                // The styles are copied before changing them so that the colors
                                // affect only this cell and not the styles shared by other cells.
                                e.CellData.OddStyle = new Infralution.Controls.Style(e.CellData.OddStyle);
                                e.CellData.EvenStyle = new Infralution.Controls.Style(e.CellData.EvenStyle);

                                e.CellData.OddStyle.ForeColor = cfgr;
                                e.CellData.EvenStyle.ForeColor = cfgr;

                                 // Falls Hintergrundfarbe nicht transparent ist, soll auch sie eingestellt werden
                                if (cbgr.A == 255)
                                {
                                    e.CellData.OddStyle.BackColor = cbgr;
                                    e.CellData.EvenStyle.BackColor = cbgr;
                                }
                            }
                        }
                    }
                    else if (e.Column == this.edgeColumn)
                    {
                        string sdisthread = FormMain.GetTraceInfo(uprofp.ThreadID);
                        e.CellData.Value = sdisthread;
                        FormMain.SetTraceInfoStyle(e);
                    }
                    else if (e.Column == this.firstColumn)
                    {
                        this.SetNodeIcon(e, ctne);
                    }
                    else if (e.Column == this.selfTimeColumn)
                    {
                        if (Pelreza.SpeedTrace.TraceProcessing.Common.TraceProfilersInfo.InfoMain.MethodTable != null)
                        {
                            e.CellData.Value = Pelreza.SpeedTrace.TraceProcessing.Common.TraceProfilersInfo.InfoMain.MethodTable.GetInfo(uprofp.MethodId).Namespace;
                        }
                    }
                    else if (e.Column == this.countColumn)
                    {
                        if (Pelreza.SpeedTrace.TraceProcessing.Common.TraceProfilersInfo.InfoMain.MethodTable != null)
                        {
                            e.CellData.Value = Pelreza.SpeedTrace.TraceProcessing.Common.TraceProfilersInfo.InfoMain.MethodTable.GetInfo(uprofp.MethodId).ClassName;
                        }
                    }
                    else if (e.Column == this.startColumn)
                    {
                        e.CellData.Value = uprofp.Calls;
                        e.CellData.Format = Localization.StringPool.GetString(38991);
                    }
                    else if (e.Column == this.endColumn && scte == null)
                    {
                        string lsp = FormMain.GetTimeSpanValueByTicks(uprofp.MethodTime_Value, ClockSpeed, this.percentThreshold);
                        e.CellData.Value = lsp;
                    }
                    else if (e.Column == this.threadColumn)
                    {
                        string sDeSusTime = FormMain.GetTimeSpanValueByTicks(uprofp.EliminationTime, ClockSpeed, this.percentThreshold);
                        e.CellData.Value = sDeSusTime;
                    }
                    else if (e.Column == this.callCountColumn2 && scte == null)
                    {
                        // This net time also subtracts elimination time, unlike the net value used
                        // for the pie chart.
                        string nettoo = FormMain.GetTimeSpanValueByTicks(uprofp.MethodTime_Value - uprofp.EliminationTime - uprofp.SuspensionTime, ClockSpeed, this.percentThreshold);
                        e.CellData.Value = nettoo;
                    }
                    else if (e.Column == this.moduleColumn)
                    {
                        string pureotime = FormMain.GetTimeSpanValueByTicks(uprofp.OwnTime_Value, ClockSpeed, this.percentThreshold);
                        e.CellData.Value = pureotime;
                    }
                    else if (e.Column == this.callerNameColumn2)
                    {
                        // With zero calls the average stays 0 instead of dividing by zero. The
                        // cast to long truncates; for example, 1000 ticks over 3 calls gives
                        // 333.33, which becomes 333.
                        double pureoavg = 0;
                        if (uprofp.Calls != 0)
                        {
                            pureoavg = (((double)uprofp.OwnTime_Value) / uprofp.Calls);
                        }
                        string pureoavgout = FormMain.GetTimeSpanValueByTicks((long)pureoavg, ClockSpeed, this.percentThreshold);
                        e.CellData.Value = pureoavgout;
                    }
                    else if (e.Column == this.averageColumn)
                    {
                        double pureavg = 0;
                        if (uprofp.Calls != 0)
                        {
                            pureavg = (((double)uprofp.MethodTime_Value) / uprofp.Calls);
                        }
                        string pureavgout = FormMain.GetTimeSpanValueByTicks((long)pureavg, ClockSpeed, this.percentThreshold);
                        e.CellData.Value = pureavgout;
                    }
                    else if (e.Column == this.averageTimeColumn2)
                    {
                        string puremin = FormMain.GetTimeSpanValueByTicks(uprofp.MethodTime_MinValue, ClockSpeed, this.percentThreshold);
                        e.CellData.Value = puremin;
                    }
                    else if (e.Column == this.averageTimeColumn)
                    {
                        string puremax = FormMain.GetTimeSpanValueByTicks(uprofp.MethodTime_MaxValue, ClockSpeed, this.percentThreshold);
                        e.CellData.Value = puremax;
                    }
                    else if (e.Column == this.calleeNameColumn)
                    {
                        string pureotime = FormMain.GetTimeSpanValueByTicks(uprofp.OwnTime_MinValue, ClockSpeed, this.percentThreshold);
                        e.CellData.Value = pureotime;
                    }
                    else if (e.Column == this.calleeModuleColumn)
                    {
                        string pureotime = FormMain.GetTimeSpanValueByTicks(uprofp.OwnTime_MaxValue, ClockSpeed, this.percentThreshold);
                        e.CellData.Value = pureotime;
                    }
                    else if (e.Column == this.eventColumn)
                    {
                        string pureotime = FormMain.GetTimeSpanValueByTicks(uprofp.OwnCPUTime, ClockSpeed, this.percentThreshold);
                        e.CellData.Value = pureotime;
                    }
                    else if (e.Column == this.fileColumn)
                    {
                        string pureotime = FormMain.GetTimeSpanValueByTicks(uprofp.TotalCPUTime, ClockSpeed, this.percentThreshold);
                        e.CellData.Value = pureotime;
                    }
                    else if (e.Column == this.cpuSelfColumn)
                    {
                        string pureotime = FormMain.GetTimeSpanValueByTicks(uprofp.OwnWaitingTime, ClockSpeed, this.percentThreshold);
                        e.CellData.Value = pureotime;
                    }
                    else if (e.Column == this.cpuCalleeColumn)
                    {
                        string pureotime = FormMain.GetTimeSpanValueByTicks(uprofp.TotalWaitingTime, ClockSpeed, this.percentThreshold);
                        e.CellData.Value = pureotime;
                    }
                    else if (e.Column == this.calleePathColumn)
                    {
                        // Only first-level rows get a color swatch, and they match the pie slices
                        // that FillPieChart built from that same level.
                        if (e.Row.Level == 1)
                        {
                            Color c = Color.White;
                            try
                            {
                                // If the lookup throws, for example for a method that has no
                                // slice, the exception is ignored and the swatch stays white.
                                c = this.callerColors[(long)uprofp.MethodId];
                            }
                            catch
                            {
                            }

                            e.CellData.OddStyle = new Infralution.Controls.Style(e.CellData.OddStyle);
                            e.CellData.OddStyle.BackColor = c;

                            // Odd and even rows share one style object, so the swatch looks the
                            // same whatever the row parity.
                            e.CellData.EvenStyle = e.CellData.OddStyle;
                        }
                    }
                    else if (e.Column == this.countColumn2)
                    {
                        // Share of the selected entry's total net time. For example, a net of 250
                        // against a total of 1000 gives 0.25, which is rounded to 25 percent.
                        long netto = uprofp.MethodTime_Value - uprofp.SuspensionTime - uprofp.EliminationTime;

                        bool isLoop = false;
                        long overall = this.selectedEntry.Node.GetTotalNetto(ref isLoop);

                        double val = 0;

                        // The guard checks the call count, not the total, so a method with no
                        // calls shows 0.
                        if (uprofp.Calls != 0)
                        {
                            val = netto / (double)overall;
                        }

                        double perc = Math.Round(100 * val);
                        e.CellData.Value = (int)perc;
                        // The cell keeps its integer percentage as its value, but no text is
                        // drawn.
                        e.CellData.ShowText = false;
                    }
                }


                // These run for every cell with a CallTreeNode, including columns that matched
                // nothing above, so caption and comparison styling are applied the same way to all
                // of them.
                this.SetCaptionStyle(e);
                this.ApplyCompareFormatting(e, uprofp);
                ApplyReferenceColors(e, uprofp);
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }
    }
}
