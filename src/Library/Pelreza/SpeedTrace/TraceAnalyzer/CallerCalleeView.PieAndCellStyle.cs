/*
 * Supplies the callee tree of the caller/callee view with its child rows, cell values and styles,
 * and keeps a pie chart of the selected entry's children in step with it. When the tree asks for
 * children, OnGetChildren takes them either from summary nodes (call tree or callee search mode)
 * or from the selected entry's visible call tree children. It sorts them and hands the top-level
 * set to PopulatePieChart. PopulatePieChart records each method's slice color in calleeColors,
 * which ApplyColorBand later reads to paint a matching band on root-level rows.
 * OnCalleeTreeGetCellData fills each cell by column, then layers caption, comparison and reference
 * styling on top.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using Nexus.Windows.Forms;
using System.Windows.Forms;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Profiling;
using WeifenLuo.WinFormsUI.Docking;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.Common;
using Pelreza.SpeedTracePro.TraceAnalyzer.Properties;
using System.Xml.Schema;
using Pelreza.SpeedTrace.TraceAnalyzer;
using Pelreza.RuntimeAnalyzer.Search;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class CallerCalleeView : DockContent, IAnalysisView, ISearchCaller
    {
        #region Caller/Callee
        /// <summary>
        /// Bold caption font scaled by the main form's zoom factor, cached with the zoom it was
        /// built for; a new font is built only when none exists yet or the zoom has changed, e.g. a
        /// zoom of 1.5 gives a 13.5 point font.
        /// </summary>
        Font ck_Capttion
        {
            get
            {
                float factor = (float)FormMain.Instance.PercentageZoom;
                if (captionFont != null)
                    if (lastZoom == factor)
                        return captionFont;
                captionFont = new Font("Microsoft Sans Serif", 9 * factor, FontStyle.Bold);
                lastZoom = factor;
                return captionFont;
            }
        }

        /// <summary>
        /// Summary nodes and cloned linked nodes get the caption font; cells outside the current
        /// sort column also get a light gray background, with dark gray text when the node has no
        /// visible children. A cloned linked node without visible children keeps its style
        /// unchanged.
        /// </summary>
        public void SetCaptionStyle(GetCellDataEventArgs e)
        {
            if ((e.Row.Item is SummaryCallTreeNode) || (e.Row.Item is ClonedLinkedCallTreeNode))
            {
                // Both checked types are handled here through their CallTreeNode base, which gives
                // access to VisibleChildren.
                CallTreeNode node = (CallTreeNode)e.Row.Item;
                if (e.Row.Item is ClonedLinkedCallTreeNode)
                {
                    if (node.VisibleChildren.Count == 0) return;
                }

                var delta = new StyleDelta();
                delta.Font = ck_Capttion;

                // Cells in the current sort column receive only the font change, not the gray
                // colors.
                if (e.Column != e.Row.Tree.SortColumn)
                {
                    if (node.VisibleChildren.Count == 0)
                    {
                        delta.ForeColor = Color.DarkGray;
                    }
                    delta.BackColor = Color.LightGray;
                }
                // Both even and odd styles are wrapped with the same delta, so alternating rows
                // keep their base look while sharing the overrides.
                e.CellData.EvenStyle = new Style(e.CellData.EvenStyle, delta);
                e.CellData.OddStyle = new Style(e.CellData.OddStyle, delta);
            }
        }

        /// <summary>
        /// Returns without setting children when there is no selected entry or it lacks _allLevels
        /// or its ChildrenHash. In summary modes the children come from GetSummaryChildren, and
        /// rows at levels 0 and 1 are expanded automatically. Otherwise the root row receives the
        /// entry's visible children and deeper rows receive their node's visible children, each
        /// sorted by nodeComparer. Any exception is passed to FormMain.HandleException.
        /// </summary>
        void OnGetChildren(object sender, GetChildrenEventArgs e)
        {
            try
            {
                CallerCalleeEntry entry = selectedEntry;
                if (entry == null) return;
                if (entry._allLevels == null) return;
                if (entry._allLevels.ChildrenHash == null) return;

                ArrayList children = new ArrayList();
                if (callTreeButton.Checked || calleeSearchButton.Checked)
                {
                    IList result = GetSummaryChildren(e);
                    // The result is copied into a separate list, so the sorting done by
                    // PopulatePieChart reorders only the copy and not the children handed to the
                    // tree.
                    children = new ArrayList(result);
                    // Only the children of the level-1 row feed the pie chart in summary modes.
                    if (e.Row.Level == 1)
                    {
                        PopulatePieChart(entry, children);
                    }
                    e.Children = result;
                    if (e.Row.Level <= 1)
                        e.Row.Expanded = true;
                }
                else
                {
                    // Starts with the empty list, so a deeper row whose node has no ChildrenHash
                    // ends up with no children.
                    e.Children = children;
                    if (e.Row.ParentRow == null)
                    {
                        // The chart works on each node's MethodProfile, sorted descending by the
                        // trimmed sort column name, while the tree receives the CallTreeNode list
                        // itself.
                        foreach (CallTreeNode n in entry._allLevels.VisibleChildren)
                        {
                            children.Add(n.RawData);
                        }

                        MethodProfileComparer methodComparer = new MethodProfileComparer();
                        methodComparer.SortColumn = TrimMethodSignature(nodeComparer.SortColumn);
                        methodComparer.SortDirection = -1;
                        children.Sort(methodComparer);
                        PopulatePieChart(entry, children);
                        // This sorts the entry's own VisibleChildren list in place rather than a
                        // copy, so its new order persists on the entry.
                        List<CallTreeNode> similiarList = entry._allLevels.VisibleChildren;
                        similiarList.Sort(nodeComparer);
                        e.Children = similiarList;
                        UpdateEmptyState(e);
                    }
                    else
                    {
                        CallTreeNode callTreeNode = e.Row.Item as CallTreeNode;
                        if (callTreeNode?.ChildrenHash != null)
                        {
                            children = new ArrayList(callTreeNode.VisibleChildren);
                            children.Sort(nodeComparer);
                            e.Children = children;
                        }
                        UpdateEmptyState(e);
                    }
                }
            }
            catch (Exception exc)
            {
                FormMain.HandleException(exc);
            }
        }

        /// <summary>
        /// Only the root row's children (level 0) decide the tree's state: with no children the
        /// tree is disabled and shows calleeBackground as a placeholder image; otherwise it is
        /// enabled and the image is cleared.
        /// </summary>
        private void UpdateEmptyState(GetChildrenEventArgs e)
        {
            if (e.Row.Level > 0) // only root children
                return;

            if (e.Children.Count == 0)
            {
                calleeTree.Enabled = false;
                ((Control)calleeTree).BackgroundImage = calleeBackground;
            }
            else
            {
                calleeTree.Enabled = true;
                ((Control)calleeTree).BackgroundImage = null;
            }
        }

        /// <summary>
        /// Sorts the items descending by the current sort column, then rebuilds the chart with one
        /// slice per item. In summary modes the items are CallTreeNodes, so the column is reached
        /// through the "Entry." prefix; otherwise they are MethodProfiles and the trimmed column
        /// name is used directly.
        /// </summary>
        private void PopulatePieChart(CallerCalleeEntry entry, ArrayList items)
        {
            if (callTreeButton.Checked || calleeSearchButton.Checked)
            {
                CallTreeNodeComparer nodeSorter = new CallTreeNodeComparer();
                nodeSorter.SortColumn = "Entry." + TrimMethodSignature(nodeComparer.SortColumn);
                nodeSorter.SortDirection = -1;
                items.Sort(nodeSorter);
            }
            else
            {
                MethodProfileComparer comparer = new MethodProfileComparer();
                comparer.SortColumn = TrimMethodSignature(nodeComparer.SortColumn);
                comparer.SortDirection = -1;
                items.Sort(comparer);
            }

            calleePieChart.Items.Clear();

            // Each slice's size comes from the tree's current sort column, via GetChartValue.
            string sortColumnName = TrimMethodSignature(((Infralution.Controls.VirtualTree.VirtualTree)calleeTree).SortColumn.Name);

            int i = 0;
            foreach (object o in items)
            {
                MethodProfile mp = o as MethodProfile;
                CallTreeNode node = o as CallTreeNode;

                // Items may be MethodProfiles or CallTreeNodes; for a node, its RawData supplies
                // the profile.
                if ((mp == null) && (null != node))
                    mp = node.RawData;

                PieChartItem item = null;
                double itemRatio = GetChartValue(sortColumnName, mp);
                item = new PieChartItem(itemRatio);
                // The first pieColors.Length entries each get their own color and every later item
                // reuses the last one; with 8 colors, items 0 to 7 use indices 0 to 7 and item 8
                // onward uses index 7.
                item.Color = pieColors[i > pieColors.Length - 2 ? pieColors.Length - 1 : i];
                // The slice label is the short method name, while the tooltip includes namespaces
                // when FormMain.ShowNamespaces is set.
                item.Text = TraceProfilersInfo.InfoMain.MethodTable.GetName(mp.MethodId, false, false);
                item.ToolTipText = TraceProfilersInfo.InfoMain.MethodTable.GetName(mp.MethodId, FormMain.ShowNamespaces, false);
                // Keyed by MethodId, so when two items share a method the later slice's color
                // wins; ApplyColorBand reads these colors back.
                calleeColors[mp.MethodId] = item.Color;
                try
                {
                    // The tag is first the merge point for this thread and method in the entry's
                    // tree, then replaced by the node itself when the item is a CallTreeNode; a
                    // failure here leaves whatever tag was already set.
                    if (entry._allLevels != null)
                        item.Tag = entry._allLevels.FindMergePoint(new ThreadMethod(mp.ThreadID, mp.MethodId));
                    if (node != null)
                        item.Tag = node;
                }
                catch
                {
                }

                calleePieChart.Items.Add(item);
                i++;
            }
        }

        /// <summary>
        /// Rows whose item is not a CallTreeNode are left untouched. Value columns are filled
        /// first; weak-visible rows are then grayed and return early, while other rows get their
        /// time columns and finally caption, comparison and reference styling. Any exception is
        /// swallowed, leaving the cell as far as it got.
        /// </summary>
        private void OnCalleeTreeGetCellData(object sender, GetCellDataEventArgs e)
        {
            // Non-null only for summary nodes; the addressColumn and depthColumn totals are
            // skipped for them.
            SummaryCallTreeNode node = e.Row.Item as SummaryCallTreeNode;

            try
            {
                CallTreeNode callTreeNode = e.Row.Item as CallTreeNode;
                if (callTreeNode == null)
                    return;

                // With no call stack filter items, the weak-visible flag is cleared so no row is
                // grayed.
                if (callstackFilter.ItemList.Count == 0)
                    callTreeNode.IsWeakVisible = false;

                // Suspend-event rows leave the ownTimeColumn cell empty and skip all further
                // styling.
                if (callTreeNode.IsSuspendEvent)
                {
                    if (e.Column == ownTimeColumn)
                        return;
                }

                MethodProfile mp = callTreeNode.RawData;

                if (e.Column == callsColumn2)
                {
                    FormMain.SetRichFormatText(e, callTreeNode);
                    e.CellData.Value = callTreeNode.Name;
                    // Rule numbers are one-based: 0 means no rule, and rule n maps to active
                    // filter item n - 1.
                    int rule = callTreeNode.Rule;

                    if (rule != 0)
                    {
                        ProfileFilterEntry filterEntry = CallerCalleeList.Filter.GetActiveItem(rule - 1);

                        if (filterEntry != null)
                        {
                            Color foreground = ColorTranslator.FromHtml(filterEntry.ColorDisplay);
                            Color background = ColorTranslator.FromHtml(filterEntry.BackgroundColorDisplay);

                            // New Style objects are created before changing colors, so the edits
                            // apply to this cell's styles only.
                            e.CellData.OddStyle = new Style(e.CellData.OddStyle);
                            e.CellData.EvenStyle = new Style(e.CellData.EvenStyle);

                            e.CellData.OddStyle.ForeColor = foreground;
                            e.CellData.EvenStyle.ForeColor = foreground;

                            // The background is applied only when fully opaque (alpha 255);
                            // otherwise the row keeps its normal background.
                            if (background.A == 255)
                            {
                                e.CellData.OddStyle.BackColor = background;
                                e.CellData.EvenStyle.BackColor = background;
                            }
                        }
                    }
                }
                else if (e.Column == nodeColumn)
                {
                    string timeStr = FormMain.GetTraceInfo(callTreeNode.RawData.ThreadID);
                    e.CellData.Value = timeStr;
                    FormMain.SetTraceInfoStyle(e);
                }
                else if (e.Column == exclusiveColumn)
                {
                    if (TraceProfilersInfo.InfoMain.MethodTable != null)
                        e.CellData.Value = TraceProfilersInfo.InfoMain.MethodTable.GetInfo(callTreeNode.RawData.MethodId).Namespace;
                }
                else if (e.Column == iconColumn)
                {
                    SetNodeIcon(e, callTreeNode);
                }
                else if (e.Column == classColumn)
                {
                    if (TraceProfilersInfo.InfoMain.MethodTable != null)
                        e.CellData.Value = TraceProfilersInfo.InfoMain.MethodTable.GetInfo(callTreeNode.RawData.MethodId).ClassName;
                }
                else if (e.Column == callsColumn)
                {
                    e.CellData.Value = mp.Calls;
                    e.CellData.Format = SpeedTraceHelper.BlinkBlink("={9638feee43b157182692ac58ae25d8ca8835bc99aaa3f509627d9f6e5c52e44b}");
                }
                else if (e.Column == callerPathColumn)
                {
                    ApplyColorBand(e);
                }
                else if (e.Column == eliminationTimeColumn)
                {
                    string s = FormMain.GetTimeSpanValueByTicks(mp.EliminationTime, ClockSpeed, percentThreshold);
                    e.CellData.Value = s;
                }
                else if (e.Column == returnTypeColumn)
                {
                    string s = FormMain.GetTimeSpanValueByTicks(mp.SuspensionTime, ClockSpeed, percentThreshold);
                    e.CellData.Value = s;
                }
                else if (e.Column == addressColumn && node == null)
                {
                    // The measured flag returned by GetTotalNetto is not used here.
                    bool somehowMeasured = false;
                    string s = FormMain.GetTimeSpanValueByTicks(callTreeNode.GetTotalNetto(ref somehowMeasured), ClockSpeed, percentThreshold);
                    e.CellData.Value = s;
                }
                // Weak-visible rows get gray text and return here, so the time columns below stay
                // empty and caption, compare and reference styling are skipped; the columns
                // handled above are still filled.
                if (callTreeNode.IsWeakVisible)
                {
                    Style evenStyle = new Style(e.CellData.EvenStyle);
                    Style oddStyle = new Style(e.CellData.OddStyle);

                    evenStyle.ForeColor = System.Drawing.Color.Gray;
                    oddStyle.ForeColor = System.Drawing.Color.Gray;
                    e.CellData.EvenStyle = evenStyle;
                    e.CellData.OddStyle = oddStyle;
                    return;
                }
                else
                {
                    if (e.Column == depthColumn && node == null)
                    {
                        string s = FormMain.GetTimeSpanValueByTicks(mp.MethodTime_Value, ClockSpeed, percentThreshold);
                        e.CellData.Value = s;

                    }
                    else if (e.Column == ownTimeColumn)
                    {
                        string s = FormMain.GetTimeSpanValueByTicks(mp.OwnTime_Value, ClockSpeed, percentThreshold);
                        e.CellData.Value = s;
                    }
                    else if (e.Column == ownCpuTimeColumn)
                    {
                        string s = FormMain.GetTimeSpanValueByTicks(callTreeNode.OwnCPUTime, ClockSpeed, percentThreshold);
                        e.CellData.Value = s;
                    }
                    else if (e.Column == frameColumn)
                    {
                        string s = FormMain.GetTimeSpanValueByTicks(callTreeNode.TotalCPUTime, ClockSpeed, percentThreshold);
                        e.CellData.Value = s;
                    }
                    else if (e.Column == cpuTimeColumn2)
                    {
                        string s = FormMain.GetTimeSpanValueByTicks(callTreeNode.OwnWaitingTime, ClockSpeed, percentThreshold);
                        e.CellData.Value = s;
                    }
                    else if (e.Column == cpuTimeColumn)
                    {
                        string s = FormMain.GetTimeSpanValueByTicks(callTreeNode.TotalWaitingTime, ClockSpeed, percentThreshold);
                        e.CellData.Value = s;
                    }
                    else if (e.Column == averageOwnTimeColumn)
                    {
                        // Own time divided by call count, with zero calls giving 0; the result is
                        // truncated, e.g. 1000 ticks over 3 calls gives 333.
                        double currentTime = 0;
                        if (mp.Calls != 0)
                            currentTime = ((double)mp.OwnTime_Value / (double)mp.Calls);
                        string s = FormMain.GetTimeSpanValueByTicks((long)currentTime, ClockSpeed, percentThreshold);
                        e.CellData.Value = s;

                    }
                    else if (e.Column == averageMethodTimeColumn)
                    {
                        double currentTime = 0;
                        if (mp.Calls != 0)
                            currentTime = ((double)mp.MethodTime_Value / (double)mp.Calls);
                        string s = FormMain.GetTimeSpanValueByTicks((long)currentTime, ClockSpeed, percentThreshold);
                        e.CellData.Value = s;
                    }
                    else if (e.Column == methodTimeMinColumn)
                    {
                        string s = FormMain.GetTimeSpanValueByTicks(mp.MethodTime_MinValue, ClockSpeed, percentThreshold);
                        e.CellData.Value = s;
                    }
                    else if (e.Column == callerCountColumn)
                    {
                        string s = FormMain.GetTimeSpanValueByTicks(mp.MethodTime_MaxValue, ClockSpeed, percentThreshold);
                        e.CellData.Value = s;
                    }
                    else if (e.Column == callSiteColumn)
                    {
                        string s = FormMain.GetTimeSpanValueByTicks(mp.OwnTime_MinValue, ClockSpeed, percentThreshold);
                        e.CellData.Value = s;
                    }
                    else if (e.Column == exceptionColumn)
                    {
                        string s = FormMain.GetTimeSpanValueByTicks(mp.OwnTime_MaxValue, ClockSpeed, percentThreshold);
                        e.CellData.Value = s;
                    }
                    else if (e.Column == hitCountColumn)
                    {
                        // Method time minus suspension and elimination time, as a rounded
                        // percentage of the selected entry node's total netto time; e.g. 250 of
                        // 1000 ticks gives 25. A parent total of 0 gives 0, and the number itself
                        // is not shown as text.
                        long add = mp.MethodTime_Value - mp.SuspensionTime - mp.EliminationTime;
                        bool somehowMeasured = false;
                        long parent = selectedEntry.Node.GetTotalNetto(ref somehowMeasured);
                        double currentRatio = 0;
                        if (parent != 0)
                            currentRatio = ((double)add / (double)parent);
                        double result = Math.Round(100 * currentRatio);
                        e.CellData.Value = (int)(result);
                        e.CellData.ShowText = false;
                    }
                }
                // Styling is applied after the value has been set, using the selected entry's own
                // profile as the reference.
                SetCaptionStyle(e);
                ApplyCompareFormatting(e, mp);
                ApplyReferenceColors(e, selectedEntry.Node.RawData);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only direct children of the root row get a band, painted with the color of the matching
        /// pie slice looked up by MethodId. If the item has no profile or the lookup throws, the
        /// band stays white. Even and odd rows share one style, so the band does not alternate.
        /// </summary>
        private void ApplyColorBand(GetCellDataEventArgs e)
        {
            if (e.Row.ParentRow != ((Infralution.Controls.VirtualTree.VirtualTree)calleeTree).RootRow)
                return;

            System.Drawing.Color colorToPaint = System.Drawing.Color.White;

            CallTreeNode node = e.Row.Item as CallTreeNode;

            if (node != null)
            {
                try
                {
                    colorToPaint = calleeColors[node.RawData.MethodId];
                }
                catch
                {
                }
            }
            else
            {
                MethodProfile profile = e.Row.Item as MethodProfile;

                try
                {
                    if (profile != null)
                    {
                        colorToPaint = calleeColors[profile.MethodId];
                    }
                }
                catch
                {
                }
            }

            e.CellData.OddStyle = new Infralution.Controls.Style(e.CellData.OddStyle);
            e.CellData.OddStyle.BackColor = colorToPaint;
            e.CellData.EvenStyle = e.CellData.OddStyle;
        }

        #region member for showing icons in callerCallee Tree
        /// <summary>
        /// Picks the icon by the node's exact runtime type, so any type not listed falls through to
        /// the method icons.
        /// </summary>
        private void SetNodeIcon(GetCellDataEventArgs e, CallTreeNode node)
        {
            Type nodeType = node.GetType();

            if (nodeType == typeof(RootSummaryNode))
            {
                e.CellData.Value = null;
                e.CellData.ShowPreview = false;
            }
            else if (nodeType == typeof(ThreadSummaryNode))
            {
                // The thread equal to the analyzed data's StartThread gets the trigger thread
                // icon.
                e.CellData.Value = node.RawData.ThreadID == analyzedData.StartThread ? Resources.TriggerThread : Resources.Thread;
            }
            else if (nodeType == typeof(NamespaceSummaryNode))
            {
                e.CellData.Value = Resources.Namespace2;
            }
            else if (nodeType == typeof(ClassSummaryNode))
            {
                e.CellData.Value = Resources.Class;
            }
            else
            {
                // Method nodes show the public icon when the function is public and the protected
                // icon otherwise.
                e.CellData.Value = node.FunctionInfo.IsPublic ? Resources.Method : Resources.ProtectedMethod;
            }

            // The cell shows only the image, without text or a preview border.
            e.CellData.ShowText = false;
            e.CellData.ShowPreview = true;
            e.CellData.DrawPreviewBorder = false;
        }
        #endregion
        #endregion
    }
}
