/*
 * Builds a summary tree view over a trace's finished threads. SetOutputData sorts the threads by
 * several keys and caches a top-N list for each ranking, along with a few header totals.
 * OnGetChildren then serves those cached lists to the virtual tree. The tree's rows are resolved
 * by path depth and by matching the labels from StringTable.ReadString. LoadUiUpdate binds the
 * tree to FilterHost, and CleanUp drops the cached lists and unbinds it. The tree's layout is
 * saved to and loaded from ViewStates.xml in a given directory.
 */
using System.Xml.Serialization;
using Pelreza.SpeedTrace.MDUtilities;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.UserMarks;
using WeifenLuo.WinFormsUI.Docking;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using Pelreza.SpeedTrace.TraceAnalyzer.ControlLibrary;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.Analysis;
using TraceViewer;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class SummaryView : DockContent, ITraceView, IContextMenuHandler
    {
        private void OnRefreshRequested(object sender, EventArgs e)
        {
            // Forwards a refresh request to UpdateUiFromMF with the same sender and arguments.
            UpdateUiFromMF(sender, e);
        }

        public void ChangeColumnPolicy(ColumnAutoSizePolicy policy)
        {
            
        }

        public void CleanUp(bool all)
        {
            // A fresh comparer replaces the old one, so the sort column and direction set by
            // SetOutputData do not carry over to the next load.
            currentFilter = new NodeComparer();
            FilterHost = null;
            dataCallingItems = null;
            dataCalledHotspots = null;
            dataLocksHotspots = null;
            dataCalledItems = null;
            dataLocks = null;
            timelineView.ProfileFilterEntries = new List<ProfileFilterEntry>();
            // Unbinding the data source before UpdateRows makes the tree rebuild with no rows.
            treeView.DataSource = null;
            treeView.UpdateRows();
        }

        public void SetOutputData(TraceData data, bool doEverything)
        {
            try
            {
                // Rankings come from the merged output when there is one, otherwise from the first
                // output; StateHost always points at the first output.
                FilterHost = data.MergedOutput ?? data.FirstOutput;
                StateHost = data.FirstOutput;
                myData = data;

                // Every list receives the same node references; each one is sorted independently,
                // so one thread can appear in several rankings at different positions.
                var localSRCOutputs = new List<CallNode2>();
                var localHSCOutputs = new List<CallNode2>();
                var localHSBOutputs = new List<CallNode2>();
                var localLCOutputs = new List<CallNode2>();
                var localLBOutputs = new List<CallNode2>();
                var localTLBOutputs = new List<CallNode2>();
                var localEXOutputs = new List<CallNode2>();
                int cnt = 0;
                foreach(CallNode2 element in ((CallNode2)FilterHost).FinishedThreads)
                {
                    localSRCOutputs.Add(element);
                    localHSCOutputs.Add(element);
                    localHSBOutputs.Add(element);
                    // Only threads with a positive InvocationCountAvgTemporal enter the last four
                    // rankings; the first three rankings take every finished thread.
                    if (element.InvocationCountAvgTemporal > 0)
                    {
                        localLCOutputs.Add(element);
                        localLBOutputs.Add(element);
                        localTLBOutputs.Add(element);
                        localEXOutputs.Add(element);
                    }
                    cnt++;
                }
                // Caps every ranking at RowCount rows. For example, with RowCount 10 and 25
                // finished threads, realCount is 10.
                int realCount = Math.Min(RowCount, cnt);

                bool ms=false;
                CallNode2 tnb;

                // Each block follows the same pattern: set a sort column, sort descending (-1),
                // keep the top realCount rows, then read one header value from the first node.
                currentFilter.SortColumn = StringTable.ReadString(35802);
                currentFilter.SortDirection = -1;
                localSRCOutputs.Sort(currentFilter);
                dataCallingItems = TakeTop(localSRCOutputs, realCount);
                tnb = localSRCOutputs[0];
                GrandTotal = tnb.ProcessInfo.ProcessFirstTemporalEntryTime;

                currentFilter.SortColumn = StringTable.ReadString(69601);
                currentFilter.SortDirection = -1;
                localHSCOutputs.Sort(currentFilter);
                dataCalledHotspots = TakeTop(localHSCOutputs, realCount);
                tnb = localHSCOutputs[0];
                TotalTicksSession = tnb.GetSelfHeaderKeyValuePairStr(ref ms);

                currentFilter.SortColumn = StringTable.ReadString(40146);
                currentFilter.SortDirection = -1;
                localHSBOutputs.Sort(currentFilter);
                dataCalledItems = TakeTop(localHSBOutputs, realCount);
                tnb = localHSBOutputs[0];
                TotalTicksFrame = tnb.GetInvocationCountAvgStr(ref ms);

                // realCount only shrinks from here on. Each block takes the minimum of its own
                // list size and the previous cap. With a cap of 10 and 4 qualifying threads, all
                // four filtered rankings hold 4 rows. With none, all four blocks are skipped and
                // their fields keep their earlier values.
                realCount = Math.Min(localLCOutputs.Count, realCount);
                if (realCount > 0)
                {
                    currentFilter.SortColumn = StringTable.ReadString(40251);
                    currentFilter.SortDirection = -1;
                    localLCOutputs.Sort(currentFilter);
                    dataLocks = TakeTop(localLCOutputs, realCount);
                    tnb = localLCOutputs[0];
                    TotalTicksRoot = tnb.InvocationCountAvgTemporal;
                }

                realCount = Math.Min(localLBOutputs.Count, realCount);
                if (realCount > 0)
                {
                    currentFilter.SortColumn = StringTable.ReadString(40033);
                    currentFilter.SortDirection = -1;
                    localLBOutputs.Sort(currentFilter);
                    dataLocksHotspots = TakeTop(localLBOutputs, realCount);
                    tnb = localLBOutputs[0];
                    TotalTicksProcess = tnb.InvocationTimeAvgTemporal;
                }

                realCount = Math.Min(localTLBOutputs.Count, realCount);
                if (realCount > 0)
                {
                    currentFilter.SortColumn = StringTable.ReadString(41978);
                    currentFilter.SortDirection = -1;
                    localTLBOutputs.Sort(currentFilter);
                    rootNodes = TakeTop(localTLBOutputs, realCount);
                    // Reads from the trimmed list rather than the sorted source; after TakeTop
                    // both hold the same first element.
                    tnb = rootNodes[0];
                    TotalTicksThread = tnb.InvocationTimeMinTemporal;
                }

                realCount = Math.Min(localEXOutputs.Count, realCount);
                if (realCount > 0)
                {
                    currentFilter.SortColumn = StringTable.ReadString(42133);
                    currentFilter.SortDirection = -1;
                    localEXOutputs.Sort(currentFilter);
                    dataEXCsHotspots = TakeTop(localEXOutputs, realCount);
                    tnb = dataEXCsHotspots[0];
                    totalTicks = tnb.LockContentions;
                }

                // The analysis session is created only on the first load. Later loads refresh the
                // ranked lists but do not call RefreshSummary again or reset the timeline filter
                // entries.
                if (firstRecursionsView == null)
                {
                    firstRecursionsView = new AnalysisSession(this, myData.MergedOutput, StringTable.ReadString(86512));
                    firstRecursionsView.SetAllowChange(false);
                    firstRecursionsView.SetAllowDelete(false);

                    timelineView.ProfileFilterEntries = new List<ProfileFilterEntry>();
                    RefreshSummary();
                }

            }
            catch (Exception ex)
            {
                // Any exception during ranking is logged and swallowed. Fields assigned before the
                // failure keep their new values, and later ones keep their old values.
                MainForm.LogException(ex);
            }
        }

        /// <summary>
        /// Returns a new list holding the first elementCount items, or all of them if the list is
        /// shorter. The sorted source list is left unchanged.
        /// </summary>
        private static List<CallNode2> TakeTop(List<CallNode2> list, int elementCount)
        {
            int elementcount = Math.Min(list.Count, elementCount);
            return list.GetRange(0, elementcount);
        }

        public void LoadUiUpdate(object sender, EventArgs e)
        {
            try
            {
                // Without data from SetOutputData there is nothing to bind, so the tree is left as
                // it is.
                if (FilterHost == null) return;

                treeView.DataSource = FilterHost;
                treeView.UpdateRows();
                // Expands every row under the root recursively once the rows are rebuilt; the null
                // check covers a tree that produced no root row.
                treeView.RootRow?.ExpandChildren(true);
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }

        public bool LoadUiSettings(string appDir)
        {
            try
            {
                var fileName = System.IO.Path.Combine(appDir, "ViewStates.xml");
                // A missing file is not an error. It returns false without falling back to the
                // default directory.
                if (!System.IO.File.Exists(fileName)) return false;
                MainForm.LoadTreeXml(treeView, fileName);
                return true;
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
                // On a read failure it retries once from the default configuration directory. The
                // check on appDir stops the recursion. The retry's result is ignored, so this call
                // still returns false even if the fallback loads.
                if (appDir != MainForm.DefaultConfigDir) LoadUiSettings(MainForm.DefaultConfigDir);

                return false;
            }
        }

        public void SaveUiSettings(string appDir)
        {
            try
            {
                // Resets the tree's scale to 1 before serializing, so the layout is written at
                // that scale.
                treeView.ApplyScale(1f);
                var fileName = System.IO.Path.Combine(appDir, "ViewStates.xml");
                // System.Text.Encoding.Default is the platform's default encoding, so the file's
                // encoding depends on the machine that writes it.
                var output = new XmlTextWriter(fileName, System.Text.Encoding.Default);
                treeView.WriteXml(output, "xml");
                output.Close();
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }

        public void ProcessUnitChange(double multiplicator, string unitName)
        {
            // An empty or null unit name sets DisplayScale to 0 whatever multiplicator was passed;
            // UnitSuffix still receives the name as given.
            DisplayScale = !string.IsNullOrEmpty(unitName) ? multiplicator : 0;
            UnitSuffix = unitName;
            treeView.UpdateRowData();

            if (myData?.MethodDataTable != null)
            {
                // Sets the "ID" column as the method table's primary key; this runs only when a
                // method table is loaded.
                myData.MethodDataTable.PrimaryKey = new[] { myData.MethodDataTable.Columns["ID"] };
            }
            timelineView.Refresh();
        }

        private void OnGetChildren(object sender, GetChildrenEventArgs e)
        {
            try
            {
                IList<CallNode2> list = new List<CallNode2>();
                e.Children = new ArrayList();
                // Until SetOutputData has produced at least one calling-item row, every level of
                // the tree gets an empty child list.
                if (dataCallingItems == null || dataCallingItems.Count == 0) return;

                // The depth of the requested row's path selects the level. Depth 0 is the root,
                // depth 1 is a top-level row, and depth 2 is a category under it. Rows are
                // identified by their type, or by comparing ToString with StringTable labels.
                switch (e.Row.Path.Count)
                {
                    case 0:
                        var outs = new ArrayList();
                        foreach (var traceOutput in GetTraceOutputs())
                        {
                            outs.Add(traceOutput);
                        }
                        // After the trace outputs, a single string row is appended; its text is
                        // the label that depths 1 and 2 test for.
                        outs.Add(StringTable.ReadString(86597));
                        e.Children = outs;
                        break;
                    case 1:
                        var al = new ArrayList();
                        if (e.Row.Path[0] is TraceOutput)
                        {
                            al.Add(StringTable.ReadString(86628));
                            al.Add(StringTable.ReadString(1869));
                            e.Children = al;
                        }
                        else if (e.Row.Path[0].ToString() == StringTable.ReadString(86597))
                        {
                            al.Add(StringTable.ReadString(74272));
                            // Optional rows appear only when their flags are set. Whether the last
                            // row uses one label or the other depends on whether CPU time is
                            // available; depth 2 maps each of those labels to a different cached
                            // list.
                            if (showTotals) al.Add(StringTable.ReadString(86641));
                            if (showSummaryRows) al.Add(StringTable.ReadString(86668));
                            al.Add(CpuTimeSupport.HasCpuTime ? StringTable.ReadString(86699) : StringTable.ReadString(74183));
                            e.Children = al;
                        }
                        break;
                    case 2:
                        if (e.Row.Path[0] is TraceOutput output)
                        {
                            var str = e.Row.Path[1].ToString();
                            var newl = new ArrayList();
                            if (str == StringTable.ReadString(86628))
                            {
                                newl.Add(StringTable.ReadString(86744));
                                newl.Add(StringTable.ReadString(86767));
                                newl.Add(StringTable.ReadString(86772));
                                newl.Add(StringTable.ReadString(86795));
                                newl.Add(StringTable.ReadString(86832));
                            }
                            else if (str == StringTable.ReadString(1869))
                            {
                                newl.Add(StringTable.ReadString(86861));
                                newl.Add(StringTable.ReadString(86888));
                                // The two RDP rows are added only when the output records a
                                // non-empty RDP user name or client address.
                                if (!string.IsNullOrEmpty(output.TraceItems.RDP_UserName))
                                {
                                    newl.Add(StringTable.ReadString(86911));
                                }
                                if (!string.IsNullOrEmpty(output.TraceItems.RDP_ClientIPAddress))
                                {
                                    newl.Add(StringTable.ReadString(86936));
                                }
                                newl.Add(StringTable.ReadString(86975));
                                newl.Add(StringTable.ReadString(87004));
                                newl.Add(StringTable.ReadString(87033));
                                newl.Add(StringTable.ReadString(87052));
                                newl.Add(StringTable.ReadString(87067));
                            }
                            e.Children = newl;
                        }
                        else if (e.Row.Path[0].ToString() == StringTable.ReadString(86597))
                        {
                            string pathStr = e.Row.Path[1].ToString();
                            // Selects one cached ranking by exact label match. If no label
                            // matches, list stays the empty list created above and the row gets no
                            // children.
                            if (pathStr == StringTable.ReadString(74272))
                                list = GetRankedByFirst(e);
                            else if (pathStr == StringTable.ReadString(86668))
                                list = GetRankedByThird(e);
                            else if (pathStr == StringTable.ReadString(74183))
                                list = GetRankedBySecond(e);
                            else if (pathStr == StringTable.ReadString(86641))
                                list = GetRankedByFourth(e);
                            else if (pathStr == StringTable.ReadString(87094))
                                list = GetRankedByFifth(e);
                            else if (pathStr == StringTable.ReadString(86699))
                                list = GetRankedBySixth(e);
                            else if (pathStr == StringTable.ReadString(87125))
                                list = GetChildNodes(e);

                            // Copies the nodes into an ArrayList, which is the type the tree's
                            // Children property is given throughout.
                            var newlist = new ArrayList();
                            foreach (var node in list)
                            {
                                newlist.Add(node);
                            }
                            e.Children = newlist;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Exceptions while building children are logged; e.Children keeps whatever was
                // last assigned, which is the empty list at minimum.
                MainForm.LogException(ex);
            }
        }

        private static List<TraceOutput> GetTraceOutputs()
        {
            // Prefers the main output's merged outputs. When there are none, it lists the keys of
            // TraceOutput2TracePath, in that dictionary's enumeration order.
            if (Program.MainOutput.MergedOutputs == null || Program.MainOutput.MergedOutputs.Length == 0)
                return new List<TraceOutput>(Program.TraceOutput2TracePath.Keys);
            else
                return new List<TraceOutput>(Program.MainOutput.MergedOutputs);
        }

        private IList<CallNode2> GetRankedByFirst(GetChildrenEventArgs e)
        {
            // Returns the cached top-N list directly, so the tree holds the same list instance
            // that SetOutputData assigned.
            return dataCallingItems;
        }

        private IList<CallNode2> GetRankedBySecond(GetChildrenEventArgs e)
        {
            return dataCalledHotspots;
        }

        private IList<CallNode2> GetRankedByThird(GetChildrenEventArgs e)
        {
            return dataCalledItems;
        }

        private IList<CallNode2> GetRankedByFourth(GetChildrenEventArgs e)
        {
            // Holds a value only if SetOutputData found at least one thread with a positive
            // InvocationCountAvgTemporal.
            return dataLocks;
        }

        private IList<CallNode2> GetRankedByFifth(GetChildrenEventArgs e)
        {
            return dataLocksHotspots;
        }

        private IList<CallNode2> GetRankedBySixth(GetChildrenEventArgs e)
        {
            // Returns rootNodes, which is the ranking filled by the fourth filtered sort in
            // SetOutputData.
            return rootNodes;
        }
    }
}
