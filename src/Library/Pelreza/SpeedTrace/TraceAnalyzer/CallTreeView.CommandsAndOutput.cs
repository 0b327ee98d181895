/*
 * Handles the call tree view's toolbar and menu commands, and loads and saves its output, filters,
 * usermarks and column layout. Command handlers read the current selection from callstackTree and
 * pass it to a modal dialog or to a FormMain view; most menu handlers just forward to the matching
 * toolbar handler. SetOutputData takes the AnalyzedData, picks the root node, seeds
 * navigationStack, sets up sorting, loads the filter file and restores usermarks. LoadUiUpdate
 * then binds selectedNode to the tree. callTreeState is the shared flag that separates a first
 * SetOutputData call, which does the full setup, from later calls, which skip it.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.Engine;
using Pelreza.SpeedTrace.Analysis;
using Pelreza.SpeedTrace.Migration.AnnotationV1_0;

using Pelreza.SpeedTrace.TraceProcessing;
using static Pelreza.SpeedTrace.TraceProcessing.FilterEntry;
using Pelreza.SpeedTrace.TraceProcessing.Profiling;

using WeifenLuo.WinFormsUI.Docking;
using Infralution.Controls.VirtualTree;
using Localization;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Forms;
using Pelreza.SpeedTracePro.TraceAnalyzer.ViewTrace;
using Pelreza.SpeedTracePro.TraceAnalyzer.Common.Browser;
using Pelreza.RuntimeAnalyzer.Search;
using Pelreza.SpeedTracePro.TraceAnalyzer.Properties;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class CallTreeView : DockContent, IAnalysisView, ISearchCaller
    {
        #region Event handlers

        /// <summary>
        /// Collects the FunctionInfo of every selected CallTreeNode, so a multi-selection gives
        /// several entries and other item types are skipped. The list goes to the call-history
        /// view. Returns early when nothing is selected.
        /// </summary>
        private void OnShowCallHistoryClick(object sender, EventArgs e)
        {
            try
            {
                if (callstackTree.SelectedItem == null)
                {
                    return;
                }

                List<MemberFunctionInfo> arg = new List<MemberFunctionInfo>();
                foreach (var item in callstackTree.SelectedItems)
                {
                    if (item is CallTreeNode)
                    {
                        arg.Add((item as CallTreeNode).FunctionInfo);
                    }
                }
                MainClass.FormMain.ShowCallHistoryView(arg);
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        /// <summary>
        /// Stops at zero so the depth never goes below it; the increment handler checks no upper
        /// bound.
        /// </summary>
        private void OnDecrementLevelClick(object sender, EventArgs e)
        {
            if (depthSpinner.Value > 0)
            {
                depthSpinner.Value--;
            }
        }

        private void OnIncrementLevelClick(object sender, EventArgs e)
        {
            depthSpinner.Value++;
        }

        private void OnRefreshRowsClick(object sender, EventArgs e)
        {
            callstackTree.UpdateRows();
        }

        /// <summary>
        /// The forwarded handlers here are called with null sender and event args.
        /// </summary>
        private void OnMarkPreviousClick(object sender, EventArgs e)
        {
            MarkPrevButton_Click(null, null);
        }

        private void OnMarkNextClick(object sender, EventArgs e)
        {
            MarkNextButton_Click(null, null);
        }

        private void OnShowAllCallstacksMenuClick(object sender, EventArgs e)
        {
            OnShowAllCallstacksClick(null, null);
        }

        /// <summary>
        /// The dialog is pre-filled with the selected node's ID, or 0 when the selection is not a
        /// CallTreeNode. Cancelling leaves the selection unchanged.
        /// </summary>
        private void OnGoToNodeClick(object sender, EventArgs e)
        {
            long id = 0;
            if (callstackTree.SelectedItem as CallTreeNode != null)
            {
                id = (callstackTree.SelectedItem as CallTreeNode).ID;
            }

            GoToForm goto1 = new GoToForm() { ID = id };
            if (goto1.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            SelectNodeById(goto1.ID);
        }

        /// <summary>
        /// The search runs only beneath selectedNode, the current root, so a node outside it is
        /// reported as not found. A found node's path is turned into a row, which is expanded into
        /// view and selected.
        /// </summary>
        private void SelectNodeById(long id)
        {
            CallTreeNode target = selectedNode.Search(id);

            if (target != null)
            {
                ArrayList rows = GetNodePath(target);
                // A node that exists but is hidden, or has no path, gets an information message
                // instead of being selected.
                if (target.IsVisible && rows != null)
                {
                    Row row = callstackTree.FindRow(rows);
                    if (row != null)
                    {
                        row.ExpandAncestors();
                        row.EnsureVisible();
                    }

                    callstackTree.SelectedRow = row;
                }
                else
                {
                    MessageBox.Show(this, Resources.TraceAnalyzerNodeWithIDIsNotVisibleInTheTree, Resources.TraceAnalyzerMessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
            {
                DialogResult result = MessageBox.Show(this, Resources.TraceAnalyzerCouldNotFindNodeWithID, Resources.TraceAnalyzerMessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// These three handlers all act on TargetMethodName. The range handler asks for the span 0
        /// to double.MaxValue, which covers the whole timeline.
        /// </summary>
        private void OnShowNodeInTimelineClick(object sender, EventArgs e)
        {
            FormMain.Instance.OpenCallerCalleeViewForMethod(TargetMethodName);
        }

        private void OnShowNodeDetailsClick(object sender, EventArgs e)
        {
            FormMain.Instance.OpenBacktraceViewForMethod(TargetMethodName);
        }

        private void OnShowNodeRangeClick(object sender, EventArgs e)
        {
            FormMain.Instance.TimelineOpenView(TargetMethodName, 0, double.MaxValue);
        }

        private void OnRightMouseClick(object sender, EventArgs e)
        {
            HandleRightMouseEvent(sender, e);
        }

        /// <summary>
        /// durationColumn is activated even when no row is selected. Editing then starts on the
        /// first cell of the focused row, and its result is ignored.
        /// </summary>
        private void OnEditFirstCellClick(object sender, EventArgs e)
        {
            durationColumn.Active = true;

            if (callstackTree.SelectedRow == null)
            {
                return;
            }

            bool success = callstackTree.EditFirstCellInFocusRow();
        }

        private void OnEditFirstCellMenuClick(object sender, EventArgs e)
        {
            OnEditFirstCellClick(sender, e);
        }


        private void OnMarkPreviousMenuClick(object sender, EventArgs e)
        {
            OnMarkPreviousClick(sender, e);
        }


        private void OnMarkNextMenuClick(object sender, EventArgs e)
        {
            OnMarkNextClick(sender, e);
        }

        private void OnNodeActionMenuClick(object sender, EventArgs e)
        {
            OnNodeActionClick(sender, e);
        }


        private void OnShowStackClick(object sender, EventArgs e)
        {
            CallTreeNode node = callstackTree.SelectedItem as CallTreeNode;

            if (node == null)
            {
                return;
            }

            StackViewer stackView = new StackViewer();
            stackView.ShowStack(node);
            DialogResult result = stackView.ShowDialog();
        }

        /// <summary>
        /// Only after the dialog returns OK are rulesColumn and endOffsetColumn turned on and the
        /// row data refreshed, so the simulated values show. Cancelling changes nothing.
        /// </summary>
        private void OnSimulateOptimizationClick(object sender, EventArgs e)
        {
            CallTreeNode node = callstackTree.SelectedItem as CallTreeNode;
            if (node == null)
            {
                return;
            }

            SimulateMethodOptimization form = new SimulateMethodOptimization(node, analysisData);
            if (form.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            rulesColumn.Active = true;
            endOffsetColumn.Active = true;

            callstackTree.UpdateRowData();
        }

        private void OnSimulateOptimizationMenuClick(object sender, EventArgs e)
        {
            OnSimulateOptimizationClick(sender, e);
        }

        /// <summary>
        /// The trace span is (RelativeTraceEndTime − RelativeTraceStartTime) / ourClockSpeedLong,
        /// and Maximum is that span divided by limit. For example, 5,000,000 / 10,000 = 500, and a
        /// limit of 0.5 gives Maximum 1000. A limit of 0 is replaced by 0.001 to avoid dividing by
        /// zero. Because limit is passed by ref, the caller's variable also becomes 0.001.
        /// </summary>
        internal static RangeTotalTime CreateRangeTotalTime(ref double limit)
        {
            long endTime = TraceProfilersInfo.InfoMain.RelativeTraceEndTime;
            long startTime = TraceProfilersInfo.InfoMain.RelativeTraceStartTime;
            double totalMilliseconds = ((double)endTime - startTime) / TraceProfilersInfo.InfoMain.ourClockSpeedLong;
            RangeTotalTime range = new RangeTotalTime() { Minimum = 0d };

            if (limit == 0)
            {
                limit = 0.001;
            }
            range.Maximum = totalMilliseconds / limit;
            return range;
        }

        private void OnSetTotalTimeRangeClick(object sender, EventArgs e)
        {
            // The ref argument is a copy, so the 0 → 0.001 substitution never changes
            // minimumDuration itself.
            double dVar1 = minimumDuration;

            RangeTotalTime range = CreateRangeTotalTime(ref dVar1);

            // The browser is built once, so its absolute bounds come from the first call. Later
            // calls reuse it with the Minimum and Maximum last chosen, starting from 300 and 6000.
            if (durationBrowser == null)
            {
                durationBrowser = new MinMaxBrowserForDurations(minimumDuration)
                {
                    AbsoluteMinimum = range.Minimum,
                    AbsoluteMaximum = range.Maximum,
                    Minimum = 300d,
                    Maximum = 6000d
                };
            }

            if (durationBrowser.ShowDialog() == DialogResult.OK)
            {
                var dValue = durationBrowser.Minimum;
                var dValue2 = durationBrowser.Maximum;

                // The confirmed range goes to callstackFilter, which is then expanded. The
                // drop-down below is refreshed whether or not the dialog was confirmed.
                callstackFilter.SetTotalTimeMinMaxRange(Convert.ToDouble(dValue), Convert.ToDouble(dValue2));
                callstackFilter.Expand();
            }

            interestingMethodsToolStripMenuItem_ShowDropDown();
        }

        /// <summary>
        /// Both trees get the same zoom factor, cast to float.
        /// </summary>
        internal void ApplyZoom(double zoom)
        {
            callstackTree.ScaleTree((float)zoom);
            callstackFilter.ScaleTree((float)zoom);
        }

        /// <summary>
        /// The item argument is ignored. emptyNode is reported instead, and the index is offset by
        /// rowCount.
        /// </summary>
        private bool CanProcessRow(Row row, object item, int index)
        {
            return HandleRowProgress(row, emptyNode, rowCount + index);
        }

        private bool HandleRowProgress(Row row, object item, int index)
        {
            return ReportRowProgress(row, item, index);
        }

        /// <summary>
        /// Reports progress only for rows of callstackTree that hold a CallTreeNode.
        /// </summary>
        private bool ReportRowProgress(Row row, object item, int index)
        {
            if (row.Tree != callstackTree)
            {
                return false;
            }

            CallTreeNode node = item as CallTreeNode;
            if (node == null)
            {
                return false;
            }

            // Throttles reporting to every step-th index, with step = NodeEntriesInBranch / 100
            // and at least 1. For example, 25,000 entries gives step 250, so about 100 reports.
            // Fewer than 200 entries gives step 1, so every row reports.
            uint step = Math.Max(1u, node.NodeEntriesInBranch / 100u);
            if (index % step != 0)
            {
                return false;
            }

            // The progress fraction is index / NodeEntriesInBranch. For example, index 5,000 of
            // 25,000 gives 0.2.
            if (loadProgressHandler != null)
            {
                ProgressInfo progress = new ProgressInfo()
                {
                    Progress = (double)index / node.NodeEntriesInBranch,
                    Text = StringPool.GetString(104319)
                };
                loadProgressHandler(this, progress);
            }

            // Returns the cancel handler's answer for this row. Returns false when no handler is
            // set or when this index is not a reporting step.
            if (wasCanceledHandler != null)
            {
                return wasCanceledHandler(row);
            }

            return false;
        }
        #endregion

        #region Public methods

        public void ChangeColumnPolicy(ColumnAutoSizePolicy policy)
        {
            autoSizeColumn.AutoSizePolicy = policy;
        }

        /// <summary>
        /// Writes bookmarks first, from matchingNodes, with IsBookmark true and IsBookmarkSpecified
        /// set. It then writes commented nodes from namesByNode, skipping any flagged IsBookMarked,
        /// with IsBookmark false. Location is "ID,ThreadID,MethodId", for example "42,7,1031", and
        /// RestoreUsermarks reads only the first field. The resulting array replaces any earlier
        /// CallstackUsermarks.
        /// </summary>
        public void SaveUsermarks(Usermarks userMarks)
        {
            try
            {
                List<CallstackUsermark> foofoo = new List<CallstackUsermark>();
                foreach (CallTreeNode node in matchingNodes)
                {
                    CallstackUsermark cm = new CallstackUsermark()
                    {
                        Location = string.Format("{0},{1},{2}", node.ID, node.RawData.ThreadID, node.RawData.MethodId),
                        Comment = node.UserComment,
                        IsBookmark = true,
                        IsBookmarkSpecified = true
                    };
                    foofoo.Add(cm);
                }

                foreach (CallTreeNode node in namesByNode.Keys)
                {
                    if (!node.IsBookMarked)
                    {
                        CallstackUsermark cm = new CallstackUsermark()
                        {
                            Location = string.Format("{0},{1},{2}", node.ID, node.RawData.ThreadID, node.RawData.MethodId),
                            Comment = node.UserComment,
                            IsBookmark = false
                        };
                        foofoo.Add(cm);
                    }
                }
                userMarks.CallstackUsermarks = foofoo.ToArray();
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        /// <summary>
        /// The filter is stored beside the trace as its file name plus ".flt", so "run.trc" becomes
        /// "run.trc.flt".
        /// </summary>
        public void SaveFilter()
        {
            string filterDir = MainClass.FileName + ".flt";
            callstackFilter.saveFilter(filterDir);
        }

        /// <summary>
        /// Nothing is loaded when there is no trace file name. When the trace has no own .flt file,
        /// default.flt from AppDir/Resources/Temp is loaded instead.
        /// </summary>
        private void LoadFilterFile()
        {
            if (string.IsNullOrEmpty(MainClass.FileName))
            {
                return;
            }

            string filterDir = MainClass.FileName + ".flt";
            if (!File.Exists(filterDir))
            {
                filterDir = Path.Combine(Path.Combine(Path.Combine(Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.AppDir, "Resources"), "Temp"), "default.flt");
            }
            callstackFilter.loadFilter(filterDir);
        }

        /// <summary>
        /// Drops the analysis data, bookmarks, search text, navigation history and filter items. It
        /// installs a fresh comparer and clears the tree's DataSource, so the tree shows nothing.
        /// callTreeState is left as it is, so a following SetOutputData skips its first-time setup.
        /// </summary>
        public void CleanUp(bool all)
        {
            analysisData = null;
            nodeEnumerator = null;
            matchingNodes.Clear();
            searchText = null;

            nodeComparer = new CallTreeNodeComparer();
            navigationStack.Clear();
            selectedNode = null;

            callstackFilter.ItemList.Clear();
            callstackTree.DataSource = null;
            callstackTree.UpdateRows();
        }

        /// <summary>
        /// Behaves as if the view was not opened in a new tab and no sort column was given.
        /// </summary>
        public void SetOutputData(AnalyzedData data, bool doEverything)
        {
            SetOutputData(data, false, null, doEverything);
        }

        public void SetOutputData(AnalyzedData data, bool wasOpenedInNewTab, Column sortColumn, bool doEverything)
        {
            try
            {
                // Remembers the selected node's full name so LoadUiUpdate can mark it again after
                // the data changes. A non-CallTreeNode selection stores null. With no selected
                // row, the earlier value is kept.
                if (callstackTree.SelectedRow != null)
                {
                    var selectedCallTreeNode = callstackTree.SelectedItem as CallTreeNode;

                    lastFilterText = selectedCallTreeNode == null ? null : selectedCallTreeNode.FullName;
                }

                analysisData = data;


                // Resets the toolbar, navigation and comparer only on the first call, before
                // callTreeState exists.
                if (callTreeState == null)
                {
                    selectedNodesBuffer.Clear();
                    zoomInButton.Enabled = false;
                    zoomOutButton.Enabled = false;
                    dropDownButton.Enabled = false;
                    dropDownButton.DropDownItems.Clear();
                    navigationStack.Clear();
                    nodeComparer = new CallTreeNodeComparer();
                }

                // Without an all-threads tree, the advanced filter is forced on and disabled, so
                // the root falls back to CallTree. The chosen root is its own InstanceRoot and the
                // only entry on navigationStack.
                if (doEverything)
                {
                    if (analysisData.CallTreeAllThreads == null)
                    {
                        advancedFilterMenuItem.Checked = true;
                        advancedFilterMenuItem.Enabled = false;
                    }

                    selectedNode = !advancedFilterMenuItem.Checked ? analysisData.CallTreeAllThreads : analysisData.CallTree;
                    navigationStack.Clear();

                    if (selectedNode != null)
                    {
                        selectedNode.InstanceRoot = selectedNode;
                        navigationStack.Push(selectedNode);
                    }
                }

                // Later calls end here. Because the return is inside the try, they skip sorting,
                // filter loading, usermark restore and the button states at the end of the method.
                if (callTreeState != null)
                {
                    return;
                }

                // The default sort is exclusiveTimeColumn, descending (-1), after which prev/next
                // info is built. For a new tab, the given column is matched by name and its
                // direction copied, with Descending mapped to -1 and anything else to 1.
                // sortColumn must be non-null on that path, otherwise the exception goes to
                // HandleException.
                if (!wasOpenedInNewTab)
                {
                    callstackTree.SortColumn = exclusiveTimeColumn;
                    nodeComparer.SortColumn = callstackTree.SortColumn.Name;
                    nodeComparer.SortDirection = -1;
                    ApplyPrevNextInfo();
                }
                else
                {
                    callstackTree.SortColumn = callstackTree.Columns[sortColumn.Name];
                    callstackTree.SortColumn.SortDirection = callstackTree.Columns[sortColumn.Name].SortDirection;
                    nodeComparer.SortColumn = callstackTree.SortColumn.Name;
                    nodeComparer.SortDirection = callstackTree.SortColumn.SortDirection == ListSortDirection.Descending ? -1 : 1;
                }

                // Shrinking the auto-size column to MinWidth and re-running layout lets it size
                // itself to the new content.
                if (autoSizeColumn.AutoSizePolicy == ColumnAutoSizePolicy.AutoSize)
                {
                    autoSizeColumn.Width = autoSizeColumn.MinWidth;
                    callstackTree.PerformLayout();
                }

                // Creating the SearchWindow over FunctionsAllThreads is what marks setup as done
                // for later calls.
                callTreeState = new SearchWindow(this, data.FunctionsAllThreads, "Analysis")
                {
                    WorkerSupportsCancellation = true
                };

                // The filter list is replaced before loading, so entries from an earlier trace do
                // not mix in.
                callstackFilter.ItemList = new List<ProfileFilterEntry>();
                LoadFilterFile();
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }

            // A separate try, so a failure while restoring usermarks is reported without undoing
            // the setup above. Tabs opened as new tabs do not restore usermarks.
            try
            {
                if (!wasOpenedInNewTab)
                {
                    RestoreUsermarks(data.UserMarks);
                }
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }

            exportButton.Enabled = false;
            searchButton.Enabled = false;
            filterButton.Enabled = false;
            // Of these buttons, only openButton can be enabled, and only when restored bookmarks
            // exist.
            openButton.Enabled = matchingNodes.Count != 0;
            undoButton.Enabled = false;
            exitMenuItem.Enabled = false;
            cutButton.Enabled = false;
            deselectMenuItem.Enabled = false;
            printButton.Enabled = false;
            selectAllMenuItem.Enabled = false;
            newButton.Enabled = false;
            resetZoomMenuItem.Enabled = false;
        }

        /// <summary>
        /// Builds prev/next info at most once per tree with the current nodeComparer. isFiltering
        /// records that this was done for CallTree, and isDirty records it for CallTreeAllThreads.
        /// Neither flag is reset here. Any exception is silently swallowed.
        /// </summary>
        private void ApplyPrevNextInfo()
        {
            try
            {
                if (advancedFilterMenuItem.Checked)
                {
                    if (isFiltering == true)
                    {
                        return;
                    }

                    analysisData.CallTree.SetPrevNextInfo(nodeComparer);
                    isFiltering = true;
                }
                else
                {
                    if (analysisData.CallTreeAllThreads == null)
                    {
                        return;
                    }

                    if (isDirty == false)
                    {
                        analysisData.CallTreeAllThreads.SetPrevNextInfo(nodeComparer);
                        isDirty = true;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only the ID before the first comma is used. ID 0 is skipped, and other IDs are searched
        /// beneath selectedNode. A malformed ID makes long.Parse throw, which reaches the caller's
        /// handler.
        /// </summary>
        private void RestoreUsermarks(Usermarks userMarks)
        {
            if (userMarks == null || userMarks.CallstackUsermarks == null)
            {
                return;
            }

            // matchingNodes is rebuilt from scratch, while namesByNode only gains or overwrites
            // entries keyed by node.
            matchingNodes.Clear();
            foreach (CallstackUsermark cM in userMarks.CallstackUsermarks)
            {
                long id = long.Parse(cM.Location.Split(',')[0]);
                CallTreeNode node = null;
                if (id != 0)
                {
                    node = selectedNode.Search(id);
                }



                if (node != null)
                {
                    node.IsBookMarked = cM.IsBookmark;
                    node.UserComment = cM.Comment;
                    if (node.IsBookMarked)
                    {
                        matchingNodes.Add(node);
                    }

                    if (!string.IsNullOrEmpty(node.UserComment))
                    {
                        namesByNode[node] = cM.Comment;
                    }
                }
            }

            if (matchingNodes != null)
            {
                callstackTree.UpdateRowData();
            }
        }

        /// <summary>
        /// Binds the chosen root to the tree and refreshes rows only when a root row already
        /// exists. It then marks the node remembered in SetOutputData again and gives the tree
        /// focus.
        /// </summary>
        public void LoadUiUpdate(object sender, EventArgs e)
        {
            try
            {
                if (selectedNode != null)
                {
                    callstackTree.DataSource = selectedNode;

                    if (callstackTree.RootRow != null)
                    {
                        callstackTree.UpdateRows();
                    }
                }

                if (lastFilterText != null)
                {
                    bool success = MarkFirst(new SearchEventArgs(lastFilterText, true,
                        true, true, false));
                }

                bool focused = callstackTree.Focus();
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        /// <summary>
        /// A missing settings file returns false without any fallback. On an exception, it retries
        /// once from DefaultConfigDir, unless appDir already is that folder, which stops endless
        /// recursion. The method still returns false even when the retry loads.
        /// </summary>
        public bool LoadUiSettings(string appDir)
        {
            try
            {
                string settingsFileName = Path.Combine(appDir, "TraceAnalyzerCallTreeView.xml");
                if (!File.Exists(settingsFileName))
                {
                    return false;
                }

                FormMain.LoadHeaderSettings(callstackTree, settingsFileName);
                return true;
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);

                if (appDir != FormMain.DefaultConfigDir)
                {
                    bool loaded = LoadUiSettings(FormMain.DefaultConfigDir);
                }

                return false;
            }
        }

        /// <summary>
        /// writes all settings to the settingsfile
        /// </summary>
        public void SaveUiSettings(string appDir)
        {
            // The tree is reset to scale 1 before writing, so the stored layout does not depend on
            // the current zoom; the zoom is not re-applied afterwards. The file is written with
            // Encoding.Default.
            try
            {
                callstackTree.ScaleTree(1f);
                XmlTextWriter writer = new XmlTextWriter(Path.Combine(appDir, "TraceAnalyzerCallTreeView.xml"), Encoding.Default);
                callstackTree.WriteXml(writer, StringPool.GetString(104514));
                writer.Close();
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        #endregion
    }
}
