/*
 * Handles a caller/callee view's events: a thread or node selector edit box, on-demand child rows
 * for a virtual tree, and a pie chart of per-call values. When the edit box changes, the view
 * either switches to another selected call node or works out a thread id and rebuilds itself.
 * Child rows depend on which toggle buttons are checked. In caller/callee mode they come from
 * tree-builder roots and node child lists; otherwise the top level comes from an auxiliary target
 * and deeper rows from each call's AllCalls map. Children listed under the first tree level are
 * also drawn as pie slices, sized and titled by the tree's current sort column.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using Nexus.Windows.Forms;
using TraceViewer;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class CallerCalleeView : DockContent, ITraceView, IContextMenuHandler
    {
        /// <summary>
        /// Unsubscribes itself while it works, so value changes made during the update do not
        /// re-enter this handler. The finally block adds one subscription back.
        /// </summary>
        private void OnValueChanged(object sender, EventArgs e)
        {
            UniversalEditBox editBox = null;
            try
            {
                editBox = sender as UniversalEditBox;
                // Removing a handler that is not attached does nothing, so five removals clear up
                // to five stacked subscriptions. If at most five were attached, exactly one
                // remains after the finally block.
                for (int i = 0; i < 5; i++)
                {
                    editBox.ValueChanged -= new EventHandler(OnValueChanged);
                }

                // A call node value selects that node's thread and hash key, but only when it
                // differs from the node already selected.
                if (editBox.Value is CallNode)
                {
                    CallNode node = editBox.Value as CallNode;
                    if (node != selectedNode)
                    {
                        UpdateCallerCallee(node.Entry.Statistics.ThreadId, node.Entry.Statistics.HashKey);
                    }
                }
                else
                {
                    // Any other value names a thread. A null value keeps currentNodeId, so the
                    // check at the end skips the rebuild.
                    uint id = currentNodeId;
                    if (editBox.Value != null)
                    {
                        id = 0;
                        // When the value belongs to a call node, that node's thread id is used and
                        // no name lookup happens.
                        CallNode owner = editBox.ValueOwner as CallNode;
                        if (owner != null)
                        {
                            id = owner.Entry.Statistics.ThreadId;
                        }
                        else
                        {
                            string text = editBox.Value.ToString();
                            if (traceSession.TraceProfilerInfo != null)
                            {
                                // Thread names are compared case-insensitively, and the loop does
                                // not stop, so the last matching name wins. Its long key goes
                                // through a string to uint parse, so a key such as -1 or
                                // 4294967296 fails and yields 0.
                                foreach (KeyValuePair<long, string> pair in traceSession.TraceProfilerInfo.ThreadNames)
                                {
                                    if (text.ToLower() == pair.Value.ToLower())
                                    {
                                        if (!uint.TryParse(pair.Key.ToString(), out id))
                                        {
                                            id = 0;
                                        }
                                    }
                                }
                            }

                            // When no name matched, or the match gave 0, the text itself is read
                            // as an id: "1234" gives 1234, and unparsable text gives 0.
                            if (id == 0)
                            {
                                if (!uint.TryParse(text, out id))
                                {
                                    id = 0;
                                }
                            }
                        }
                    }

                    // A rebuild happens only when the resolved thread id actually changes.
                    if (id != currentNodeId)
                    {
                        currentNodeId = id;
                        RebuildView(true);
                    }
                }
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
            finally
            {
                editBox.ValueChanged += new EventHandler(OnValueChanged);
            }
        }

        /// <summary>
        /// Supplies child rows to the virtual tree. Children start as an empty list, so the early
        /// returns for a missing selected node show no rows.
        /// </summary>
        private void OnGetChildren2(object sender, GetChildrenEventArgs e)
        {
            try
            {
                e.Children = new ArrayList();
                if (callersButton.Checked || calleesButton2.Checked)
                {
                    CallNode node = selectedNode;
                    if (node == null)
                    {
                        return;
                    }

                    // The copy gives FillPieChart its own list to sort. The list returned as rows
                    // keeps the order set by callTreeModel.
                    IList infos = GetCallerRootChildren(e);
                    ArrayList chh = new ArrayList(infos);

                    // Children of first-level rows, meaning the view root or data root, become the
                    // pie chart slices.
                    if (e.Row.Level == 1)
                    {
                        FillPieChart(node, chh);
                    }

                    e.Children = infos;
                    UpdateEmptyIndicator(e);
                    // The root and first-level rows expand by themselves, so the call lists show
                    // without a click.
                    if (e.Row.Level <= 1)
                    {
                        e.Row.Expanded = true;
                    }
                }
                else
                {
                    if (e.Row.ParentRow == null)
                    {
                        CallNode node = selectedNode;
                        if (node == null)
                        {
                            return;
                        }
                        // FillPieChart sorts this list in descending order for the slices. The
                        // following sort then puts it back into the tree model's order for
                        // display.
                        ArrayList infos = new ArrayList(auxiliaryTarget.Children);
                        FillPieChart(node, infos);
                        infos.Sort(callTreeModel);
                        e.Children = infos;
                        UpdateEmptyIndicator(e);
                    }
                    else
                    {
                        // Rows below the top level get children only while calleesButton is
                        // checked; otherwise they keep the empty list set above.
                        if (calleesButton.Checked)
                        {
                            ArrayList children = BuildChildList(e.Row);
                            children.Sort(callTreeModel);
                            e.Children = children;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }

        /// <summary>
        /// Accepts a row whose item is a CallNode2 or raw CallStatistics. Each AllCalls entry is
        /// wrapped in a new CallNode2 that carries the parent's ParentInformation, or null for a
        /// raw statistics row. An empty list comes back when there are no statistics or no AllCalls
        /// map.
        /// </summary>
        private ArrayList BuildChildList(Row row)
        {
            CallNode2 item = row.Item as CallNode2;
            CallStatistics info = row.Item as CallStatistics;
            if (item != null)
            {
                info = item.Statistics;
            }

            if (info == null)
            {
                return new ArrayList();
            }

            NodeMap<NodeKey, CallStatistics> allCalls = info.AllCalls;
            if (allCalls == null)
            {
                return new ArrayList();
            }

            ArrayList children = new ArrayList();
            foreach (CallStatistics childInfo in allCalls.Values)
            {
                CallNode2 childItem = new CallNode2() { Statistics = childInfo, ParentInformation = (item != null ? item.ParentInformation : null) };
                children.Add(childItem);
            }

            return children;
        }

        /// <summary>
        /// Only top-level requests change the indicator. No children hides the expand buttons and
        /// shows emptyImage as the tree background.
        /// </summary>
        private void UpdateEmptyIndicator(GetChildrenEventArgs e)
        {
            if (e.Row.Level > 0)
            { return; }

            if (e.Children.Count == 0)
            {
                calleeTree.HasExpandButtons = false;
                calleeTree.BackgroundImage = emptyImage;
            }
            else
            {
                calleeTree.HasExpandButtons = true;
                calleeTree.BackgroundImage = null;
            }
        }

        /// <summary>
        /// The palette is reloaded on every call. The list is sorted in descending order on a
        /// column name built from a string-table prefix plus the model's normalized column name, so
        /// the first entries get the first palette colors.
        /// </summary>
        private void FillPieChart(CallNode node, ArrayList infos)
        {
            pieColors = LoadPaletteColors();
            NodeComparer comparer = new NodeComparer();

            string section = StringTable.ReadString(74112);
            string column = callTreeModel.ColumnName;
            comparer.ColumnName = section + NormalizeMethodName(column);

            comparer.Direction = -1;

            infos.Sort(comparer);
            callerPieChart.Items.Clear();
            // Slice sizes and the chart title come from the tree's sort column name, which
            // GetPieValue matches.
            string value = NormalizeMethodName(calleeTree.SortColumn.Name);
            int curIndex = 0;
            foreach (CallNode2 info in infos)
            {
                CallStatistics statistics = info.Statistics;
                double angle = GetPieValue(value, statistics);
                // Entries past the second-to-last palette index share the last color. With 8
                // colors, entries 0 to 6 get their own color, and entry 7 and later all use color
                // 7.
                PieChartItem pi = new PieChartItem(angle) { Color = pieColors[(curIndex > pieColors.Length - 2) ? pieColors.Length - 1 : curIndex], Text = TraceSession2.Clock.ProfileLookup.FormatDisplayName(statistics.HashKey, false, false) };

                // Records each slice color by hash key, so a later entry with the same key
                // replaces an earlier one.
                callerColors[statistics.HashKey] = pi.Color;

                // The tag keeps the call node behind the slice.
                pi.Tag = info;
                pi.ToolTipText = TraceSession2.Clock.ProfileLookup.FormatDisplayName(statistics.HashKey, MainForm.ShowHints, false);

                callerPieChart.Items.Add(pi);
                curIndex++;
            }
        }

        private IList GetCallerRootChildren(GetChildrenEventArgs e)
        {
            List<CallNode2> children = new List<CallNode2>();
            if (e.Row.Level == 0)
            {
                children.Add((CallNode2)calleeTreeBuilder.ViewRoot);
                if (((CallNode2)calleeTreeBuilder.DataRoot).IsVisible)
                {
                    children.Add((CallNode2)calleeTreeBuilder.DataRoot);
                }
            }
            else
            {
                CallNode2 item = e.Row.Item as CallNode2;
                children = item.Children;
            }

            children.Sort(callTreeModel);
            return children;
        }

        /// <summary>
        /// Same as GetCallerRootChildren but reads its roots from calleeIcon. A deeper row whose
        /// item is not a CallNode2 gets an empty list instead of failing. A node's own Children
        /// list is sorted in place, so its stored order changes too.
        /// </summary>
        private IList GetCalleeRootChildren(GetChildrenEventArgs e)
        {
            List<CallNode2> children = new List<CallNode2>();
            if (e.Row.Level == 0)
            {
                children.Add((CallNode2)calleeIcon.ViewRoot);
                if (((CallNode2)calleeIcon.DataRoot).IsVisible)
                {
                    children.Add((CallNode2)calleeIcon.DataRoot);
                }
            }
            else
            {
                CallNode2 item = e.Row.Item as CallNode2;
                if (item != null)
                {
                    children = item.Children;
                }
            }

            children.Sort(callTreeModel);
            return children;
        }

        /// <summary>
        /// Gets the pie chart value of the statistics for the given column and sets the pie chart titles.
        /// </summary>
        /// <param name="cell">the name of the sort column</param>
        /// <param name="row">the statistics of the call</param>
        /// <returns></returns>
        private double GetPieValue(string cell, CallStatistics row)
        {
            // When the column matches none of the ids, every slice is 1.0 and the chart title
            // keeps its previous text.
            double value = 1.0;
            if (cell == StringTable.ReadString(74125) || cell == StringTable.ReadString(74150))
            {
                value = row.MethodTime;
                callerPieChart.Text = StringTable.ReadString(43800);
            }
            else if (cell == StringTable.ReadString(74183))
            {
                // Subtracts children's time from the method's total, e.g. MethodTime 10 and
                // ChildrenTime 4 give 6.
                value = row.MethodTime - row.ChildrenTime;
                callerPieChart.Text = StringTable.ReadString(74218);
            }
            else if (cell == StringTable.ReadString(74251))
            {
                value = row.OwnTime;
                callerPieChart.Text = StringTable.ReadString(54273);
            }
            else if (cell == StringTable.ReadString(74272))
            {
                value = row.Calls;
                callerPieChart.Text = StringTable.ReadString(74299);
            }
            else if (cell == StringTable.ReadString(74314))
            {
                value = row.UserTimeRawAvg;
                callerPieChart.Text = StringTable.ReadString(74339);
            }
            else if (cell == StringTable.ReadString(74368))
            {
                value = row.RealTimeAvg;
                callerPieChart.Text = StringTable.ReadString(74393);
            }
            else if (cell == StringTable.ReadString(74422))
            {
                value = row.MethodTime;
                callerPieChart.Text = StringTable.ReadString(8372);
            }
            else if (cell == StringTable.ReadString(74447))
            {
                value = row.ChildrenRealTimeAvg;
                callerPieChart.Text = StringTable.ReadString(74468);
            }
            else if (cell == StringTable.ReadString(74493))
            {
                value = row.SystemTimeAvg;
                callerPieChart.Text = StringTable.ReadString(74514);
            }
            else if (cell == StringTable.ReadString(74539))
            {
                value = row.OwnTime;
                callerPieChart.Text = StringTable.ReadString(8401);
            }
            else if (cell == StringTable.ReadString(74560))
            {
                value = row.ChildrenTime;
                callerPieChart.Text = StringTable.ReadString(39766);
            }
            else if (cell == StringTable.ReadString(74595))
            {
                // Subtracts the linked CallerCalleeInfoObj's calls from this row's calls. For
                // example, 12 calls against 15 gives -3, which the clamp below turns into 0.
                // Without a linked object, the plain call count is used.
                if (row.CallerCalleeInfoObj != null)
                {
                    value = (double)row.Calls - (double)row.CallerCalleeInfoObj.Calls;
                }
                else
                {
                    value = row.Calls;
                }

                callerPieChart.Text = StringTable.ReadString(41070);
            }
            else if (cell == StringTable.ReadString(56837))
            {
                // The same difference as the calls case, taken on MethodTime.
                if (row.CallerCalleeInfoObj != null)
                {
                    value = (double)row.MethodTime - (double)row.CallerCalleeInfoObj.MethodTime;
                }
                else
                {
                    value = row.MethodTime;
                }

                callerPieChart.Text = StringTable.ReadString(74616);
            }
            else if (cell == StringTable.ReadString(74649))
            {
                // The same difference, taken on OwnTime.
                if (row.CallerCalleeInfoObj != null)
                {
                    value = (double)row.OwnTime - (double)row.CallerCalleeInfoObj.OwnTime;
                }
                else
                {
                    value = row.OwnTime;
                }

                callerPieChart.Text = StringTable.ReadString(74674);
            }

            // Both charts show the same title, whichever branch set it.
            calleePieChart.Text = callerPieChart.Text;

            // Negative values, which only the difference cases can produce, become zero-sized
            // slices instead of negative ones.
            if (value < 0) { value = 0; }

            return value;
        }
    }
}
