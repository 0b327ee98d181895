/*
 * Connects the function view's call tree to its trace data, filters, usermarks and UI settings.
 * SetOutputData drives loading: it swaps in the new analysed data, loads a filter on a full load,
 * rebuilds grouping through a fresh GroupingManager and restores usermarks into the shared
 * bookmarks list and nodeComments map. It then installs a synthetic selectedNode that LoadUiUpdate
 * hands to the tree as its data source. OnGetChildren supplies each row's children on demand,
 * applying the text filter and sort. SaveUsermarks, SaveFilter and the UI settings methods write
 * that same state back out.
 */
using Pelreza.SpeedTrace.TraceProcessing;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Xml;

using Infralution.Controls.VirtualTree;

using Pelreza.SpeedTrace.TraceProcessing.Profiling;
using Pelreza.SpeedTracePro.TraceAnalyzer;
using Pelreza.SpeedTracePro.TraceAnalyzer.Common.Browser;
using Localization;

using Migration = Pelreza.SpeedTrace.Migration;
using Pelreza.RuntimeAnalyzer.Search;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class FunctionView : WeifenLuo.WinFormsUI.Docking.DockContent, IAnalysisView, ISearchCaller
    {
        #region Privat Eventhandler
        /// <summary>
        /// Asks for a total-time range and applies it to the call stack filter; the views are
        /// refreshed whether or not the dialog was confirmed.
        /// </summary>
        private void OnSetTotalTimeRangeClick(object sender, EventArgs e)
        {
            // The scale is copied into a local because the range helper takes it by reference, so
            // the field itself stays untouched.
            double oldMulitplicator = scale;
            var range = CallTreeView.CreateRangeTotalTime(ref oldMulitplicator);

            // The browser is built only on the first click; later clicks reuse it, keeping the
            // user's last choice and the absolute bounds computed that first time.
            if (durationBrowser == null)
            {
                durationBrowser = new MinMaxBrowserForDurations(scale);
                durationBrowser.AbsoluteMinimum = range.Minimum;
                durationBrowser.AbsoluteMaximum = range.Maximum;
                // Initial selection of 300 to 6000 is applied only when the browser is first
                // created.
                durationBrowser.Minimum = 300d;
                durationBrowser.Maximum = 6000d;
            }

            var changeTime = durationBrowser.ShowDialog();
            if (changeTime == DialogResult.OK)
            {
                var newMin = durationBrowser.Minimum;
                var newMax = durationBrowser.Maximum;
                // The chosen bounds go to the filter, and Expand then applies them to the tree.
                callstackFilter.SetTotalTimeMinMaxRange(Convert.ToDouble(newMin), Convert.ToDouble(newMax));
                callstackFilter.Expand();
            }
            RefreshFilteredViews();
        }
        #endregion

        #region Public Methods used by FormMain

        //
        // Knows
        //        Nothing.
        //
        // Does
        //        Sets the auto-size policy.
        //
        public void ChangeColumnPolicy(ColumnAutoSizePolicy policy)
        {
            // Only callCountColumn2 is changed; other columns keep their own auto-size policy.
            callCountColumn2.AutoSizePolicy = policy;
        }

        //
        // Knows
        //        Expects Usermarks-object.
        //
        // Does
        //        Writes marks from data into given Usermarks-object.
        public void SaveUsermarks(Pelreza.SpeedTrace.Migration.AnnotationV1_0.Usermarks userMarks)
        {
            try
            {
                // Bookmarked nodes are written first, then comments on nodes that are not
                // bookmarked, so a bookmarked node with a comment yields one entry, not two.
                List<SpeedTrace.Migration.AnnotationV1_0.FunctionUsermark> furLst = new List<SpeedTrace.Migration.AnnotationV1_0.FunctionUsermark>();

                foreach (CallTreeNode item in bookmarks)
                {
                    SpeedTrace.Migration.AnnotationV1_0.FunctionUsermark fur = new SpeedTrace.Migration.AnnotationV1_0.FunctionUsermark();
                    // The location is "ID,thread,method", for example "12,4,1007"; LoadUsermarks
                    // reads back only the second and third fields.
                    fur.Location = string.Format("{0},{1},{2}", item.ID, item.RawData.ThreadID, item.RawData.MethodId);
                    fur.Comment = item.UserComment;
                    fur.IsBookmark = true;
                    // IsBookmarkSpecified is set only on this path; comment-only entries further
                    // down leave it unset.
                    fur.IsBookmarkSpecified = true;
                    furLst.Add(fur);
                }

                foreach (var item in nodeComments.Keys)
                {
                    // Skips nodes already written by the bookmark loop above.
                    if (!item.IsBookMarked)
                    {
                        SpeedTrace.Migration.AnnotationV1_0.FunctionUsermark fur = new SpeedTrace.Migration.AnnotationV1_0.FunctionUsermark();
                        fur.Location = string.Format("{0},{1},{2}", item.ID, item.RawData.ThreadID, item.RawData.MethodId);
                        fur.Comment = item.UserComment;
                        fur.IsBookmark = false;
                        furLst.Add(fur);
                    }
                }

                // Replaces any usermarks previously held by the passed object rather than
                // appending to them.
                userMarks.FunctionUsermarks = furLst.ToArray();
            }
            catch (Exception e)
            {
                FormMain.HandleException(e);
            }
        }

        //
        // Knows
        //        Nothing.
        //
        // Does
        //        Stores its filter in a file beside the trace file.
        //
        public void SaveFilter()
        {
            // For a trace "run.trc" the filter goes to "run.trc.filter", the same name LoadFilter
            // looks for.
            var filtersFile = MainClass.FileName + ".filter";
            callstackFilter.saveFilter(filtersFile);
        }

        //
        // Knows
        //        Looks for a filter file beside the trace file.
        //
        // Does
        //        Loads that filter, or the preset filter if there is none.
        //
        private void LoadFilter()
        {
            // With no trace file open there is nothing to pair a filter with, so the current
            // filter stays as it is.
            if (string.IsNullOrEmpty(MainClass.FileName))
                return;

            var filterFile = MainClass.FileName + ".filter";

            // Falls back to the preset filter under the application's XML/Presets directory when
            // no per-trace filter exists.
            if (!File.Exists(filterFile))
                filterFile = Path.Combine(Path.Combine(Path.Combine(Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.AppDir, "XML"), "Presets"), "StandardPineapple-Filter.xyz");

            callstackFilter.loadFilter(filterFile);
        }
        #endregion

        #region IAnalysisView

        /// <summary>
        /// Drops every reference to the loaded trace and empties the tree; the all argument does
        /// not change what is cleared.
        /// </summary>
        public void CleanUp(bool all)
        {
            callTreeEnumerator = null;
            bookmarks.Clear();
            nodeComments.Clear();
            // A new comparer resets the sort column and direction that SetOutputData assigned.
            nodeComparer = new CallTreeNodeComparer();
            functionList = null;
            callstackFilter.ItemList = new List<ProfileFilterEntry>();
            treeView.DataSource = null;
            // Redraws the tree after its data source is removed so no rows of the old trace
            // remain.
            treeView.UpdateRows();
        }

        public void SetOutputData(AnalyzedData data, bool doEverything)
        {
            try
            {
                // save filter settings
                FunctionList fl = GetCurrentFunctionList();
                // The filter items of the current list are captured before analyzedData is
                // replaced, so that a filter-only update can carry them over to the list fetched
                // afterwards; with no current list they stay null.
                List<ProfileFilterEntry> oldItemList = null;
                if (fl != null)
                    oldItemList = fl.ItemList;

                analyzedData = data;
                functionList = GetCurrentFunctionList();

                // On a full load the new list keeps its own items; on a partial update the old
                // items are moved over.
                if (!doEverything)
                    functionList.ItemList = oldItemList;

                // Once a search window exists, a filter-only update only regroups, expands the
                // visible root and returns. The sorting, filter loading and usermark loading below
                // run on every full load (doEverything).
                if (searchWindow != null && !doEverything)
                {
                    // Grouping is rebuilt from scratch so the current state of the expand, auto
                    // and copy toggles is applied.
                    groupingManager = new GroupingManager(treeView, bookmarks);

                    groupingManager.UpdateGrouping(GetCurrentFunctionList(), expandButton.Checked, autoFslButton.Checked, copyButton.Checked);

                    treeView.UpdateRows();

                    // Finds the visible root's row via its path from the tree's root item and
                    // expands it, so the top level is shown open after regrouping.
                    var pathToRoot = groupingManager.AllVisibleRoot.GetRelativePath(treeView.RootItem as CallTreeNode);
                    var row = treeView.FindRow(pathToRoot);
                    if (row != null)
                        row.Expand();

                    UpdateTabTitle();
                    // Partial updates stop here, so sorting, filter loading, usermark loading and
                    // selectedNode replacement below are skipped.
                    QueueDefaultSelection();
                    return;
                }

                if (doEverything)
                {
                    // A full load resets selection, disables the toolbar buttons that depend on
                    // loaded state, and sorts by call time.
                    selectedNodesBuffer.Clear();

                    filterButton.Enabled = false;
                    helpButton.Enabled = false;
                    moreButton.Enabled = false;

                    moreButton.DropDownItems.Clear();
                    treeView.SortColumn = callTimeColumn;
                    // The comparer sorts by the column's name, so it must be kept in step with the
                    // tree's sort column.
                    nodeComparer.SortColumn = treeView.SortColumn.Name;
                }

                // Descending order is forced on every pass through here, including filter-only
                // updates made before a search window exists.
                nodeComparer.SortDirection = -1;

                if (doEverything)
                {
                    // The filter list is emptied before LoadFilter so an absent trace file name
                    // leaves no leftover entries from an earlier trace.
                    callstackFilter.ItemList = new List<ProfileFilterEntry>();

                    LoadFilter();

                    // Creating the search window also marks later filter-only calls to take the
                    // early return above.
                    searchWindow = new SearchWindow(this, analyzedData.FunctionsAllThreads, "Callstack View");
                }

                groupingManager = new GroupingManager(treeView, bookmarks);
                groupingManager.UpdateGrouping(GetCurrentFunctionList(), expandButton.Checked, autoFslButton.Checked, copyButton.Checked);

                if (doEverything)
                {
                    // Usermarks are restored after grouping so FindNodeByMethod searches the newly
                    // built tree.
                    LoadUsermarks(data.UserMarks);
                    exportButton.Enabled = false;
                    previousBookmarkButton.Enabled = false;
                    nextBookmarkButton.Enabled = false;

                    //User defined Marks
                    if (bookmarks.Count == 0)
                    {
                        backButton.Enabled = false;
                    }
                    else
                    {
                        backButton.Enabled = true;
                    }
                }

                // A fresh synthetic node becomes the data source; OnGetChildren recognises it and
                // lists the visible root, plus the hidden root when it is visible, as its only
                // children.
                selectedNode = new CallTreeNode() { TraceProfilerInfo = groupingManager.AllVisibleRoot.TraceProfilerInfo };
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        //
        // Knows
        //        Is getting called when new marks are loaded.
        //
        // Does
        //        Manages the marks and puts them into the bookmark list.
        //
        private void LoadUsermarks(Migration.AnnotationV1_0.Usermarks userMarks)
        {
            // Both null cases leave the current bookmarks untouched; otherwise the list is rebuilt
            // from the loaded marks.
            if (userMarks == null) return;
            if (userMarks.FunctionUsermarks == null) return;

            bookmarks.Clear();

            foreach (SpeedTrace.Migration.AnnotationV1_0.FunctionUsermark furItem in userMarks.FunctionUsermarks)
            {
                // Only the thread and method fields of the "ID,thread,method" location are used; a
                // field that is not an unsigned number makes uint.Parse throw, which reaches the
                // caller's handler.
                var tms = furItem.Location.Split(',');
                var tm = new ThreadMethod(uint.Parse(tms[1]), uint.Parse(tms[2]));
                var ctn = FindNodeByMethod(tm.MethodId, tm.ThreadId);

                // The node's ID is saved, set to zero while the bookmark flag and comment are
                // assigned, then restored to its saved value.
                var id = ctn.ID;
                ctn.UserComment = furItem.Comment;
                ctn.ID = 0;


                ctn.IsBookMarked = furItem.IsBookmark;
                ctn.UserComment = furItem.Comment;
                ctn.ID = id;


                // A node hit by two bookmark entries is added to the list twice; nodeComments,
                // keyed by node, keeps only the last comment.
                if (ctn.IsBookMarked)
                {
                    bookmarks.Add(ctn);
                }

                if (!string.IsNullOrEmpty(ctn.UserComment))
                {
                    nodeComments[ctn] = furItem.Comment;
                }
            }

            if (bookmarks != null)
            {
                // Refreshes row contents so the restored bookmark and comment state shows without
                // rebuilding the rows.
                treeView.UpdateRowData();
            }
        }

        protected override void OnDeactivate(EventArgs e)
        {
            // The search window belongs to this tab, so it is hidden when the tab loses
            // activation.
            if (searchWindow != null)
            {
                if (searchWindow.Visible)
                    searchWindow.Hide();
            }
            base.OnDeactivate(e);
        }

        //
        // Knows
        //        Nothing.
        //
        // Does
        //        Updates the GUI regulary.
        //
        public void LoadUiUpdate(object sender, EventArgs e)
        {
            try
            {
                // Until SetOutputData has created selectedNode there is nothing to show.
                if (selectedNode == null)
                    return;
                // The data source is assigned only when it differs, since reassigning it on every
                // call would rebuild the tree each time.
                if (treeView.DataSource != selectedNode)
                    treeView.DataSource = selectedNode;
            }
            catch (Exception listEx)
            {
                FormMain.HandleException(listEx);
            }
        }

        //
        // Knows
        //        Expects configdir name to load the gui failedless.
        //
        // Does
        //        Loads up the GUI for the tool.
        public bool LoadUiSettings(string configDir)
        {
            try
            {
                var configFile = Path.Combine(configDir, "FunctionGridConfig.xml");
                // A missing file is not an error; the caller learns of it from the false result.
                if (!File.Exists(configFile))
                    return false;

                FormMain.LoadHeaderSettings(treeView, configFile);

                return true;
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
                // A failed load retries once from the default directory; the check on the
                // directory name stops the retry from recursing, and the retry's result is not
                // returned.
                if (configDir != FormMain.DefaultConfigDir)
                    LoadUiSettings(FormMain.DefaultConfigDir);
                return false;
            }
        }

        //
        // Knows
        //        Expects the target directory.
        //
        // Does
        //        Saves all configs of the tabpage.
        //
        public void SaveUiSettings(string appDir)
        {
            try
            {
                // The tree's scale is set to 1 before the layout is written.
                treeView.ScaleTree(1);
                string firstFile = Path.Combine(appDir, "FunctionGridConfig.xml");

                string secondFile = Path.Combine(appDir, "FlameChartConfig.xml");

                // Encoding.Default is the system's default code page on .NET Framework.
                XmlTextWriter firstWriter = new XmlTextWriter(firstFile, System.Text.Encoding.Default);
                treeView.WriteXml(firstWriter, "FunctionConfiguration");
                firstWriter.Close();

                // The flame chart file is created and closed with no content written to it here.
                firstWriter = new XmlTextWriter(secondFile, System.Text.Encoding.Default);
                firstWriter.Close();
            }
            catch (Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        /// <summary>
        /// Chooses which columns are shown for the current mode and rewrites the time-related
        /// column captions for the new unit.
        /// </summary>
        public void ProcessUnitChange(double multiplicator, string unitName)
        {
            try
            {

                // These columns start hidden; the compare and optimisation branches below turn
                // some of them back on.
                countColumn.Active = false;
                percentTotalColumn.Active = false;
                compareColumn.Active = false;
                totalTimeColumn.Active = false;
                minTimeColumn.Active = false;
                maxTimeColumn2.Active = false;

                // Comparison against a reference trace takes precedence over optimisation rules;
                // at most one of the two branches runs.
                if (MainClass.CompareToReference != null)
                {

                    callCountColumn.Active = false;

                    countColumn.Active = true;
                    compareColumn.Active = true;
                    exceptionColumn.Active = false;

                    cpuTimeColumn.Active = false;
                    depthColumn.Active = false;
                    threadIdColumn.Active = false;
                }
                else if (Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Forms.SimulateMethodOptimization.HasRules())
                {
                    minTimeColumn.Active = true;
                    maxTimeColumn2.Active = true;

                    callCountColumn.Active = false;
                    exceptionColumn.Active = false;
                    cpuTimeColumn.Active = false;
                    depthColumn.Active = false;

                    threadIdColumn.Active = false;
                }

                // A setting of 1 shows both call columns, 2 hides both, and any other value leaves
                // them as the branches above set them.
                switch (Migration.SpeedTraceConfiguration.ProfileShowGraphics)
                {
                    case 1:
                        callCountColumn.Active = true;
                        cpuCallsColumn.Active = true;
                        break;
                    case 2:
                        callCountColumn.Active = false;
                        cpuCallsColumn.Active = false;
                        break;
                }

                string extractionUnitName = null;
                // With a unit name, "ms" becomes the suffix " (ms)" and the multiplicator is
                // stored as the scale; without one the scale becomes zero and the suffix stays
                // null, which adds nothing to a caption.
                if (!string.IsNullOrEmpty(unitName))
                {
                    extractionUnitName = " (" + unitName + ")";
                    scale = multiplicator;
                }
                else
                {
                    scale = 0;
                }

                // Each caption is stripped of its old unit part before the new suffix is appended,
                // so repeated unit changes do not stack suffixes.
                exceptionColumn.Caption = StripUnitSuffix(exceptionColumn.Caption) + extractionUnitName;
                inclusiveColumn.Caption = StripUnitSuffix(inclusiveColumn.Caption) + extractionUnitName;
                stdDevColumn.Caption = StripUnitSuffix(stdDevColumn.Caption) + extractionUnitName;
                callTimeColumn.Caption = StripUnitSuffix(callTimeColumn.Caption) + extractionUnitName;
                averageColumn.Caption = StripUnitSuffix(averageColumn.Caption) + extractionUnitName;
                maxTimeColumn.Caption = StripUnitSuffix(maxTimeColumn.Caption) + extractionUnitName;
                cpuColumn.Caption = StripUnitSuffix(cpuColumn.Caption) + extractionUnitName;
                descendantsColumn.Caption = StripUnitSuffix(descendantsColumn.Caption) + extractionUnitName;
                startTimeColumn.Caption = StripUnitSuffix(startTimeColumn.Caption) + extractionUnitName;
                endTimeColumn.Caption = StripUnitSuffix(endTimeColumn.Caption) + extractionUnitName;
                threadIdColumn.Caption = StripUnitSuffix(threadIdColumn.Caption) + extractionUnitName;
                moduleColumn.Caption = StripUnitSuffix(moduleColumn.Caption) + extractionUnitName;
                cpuExtraColumn.Caption = StripUnitSuffix(cpuExtraColumn.Caption) + extractionUnitName;

                treeView.UpdateRowData();

                if (!(analyzedData?.Modules == null))
                {
                    // The Module column is made the table's primary key so module rows can be
                    // looked up by name.
                    analyzedData.Modules.PrimaryKey = new DataColumn[] { analyzedData.Modules.Columns["Module"] };
                }

                // The filter refreshes after the unit change.
                callstackFilter.Refresh();
            }
            catch (Exception exUnitChange)
            {
                FormMain.HandleException(exUnitChange);
            }
        }

        //
        // Knows
        //        Expects Column Caption.
        //
        // Does
        //        Removes the Unit from the caption of a column
        //
        private static string StripUnitSuffix(string Caption)
        {
            // For "Time (Unit: ms)" IndexOf gives 5, Substring keeps "Time " and TrimEnd gives
            // "Time"; a caption that starts with the marker (index 0) or lacks it is only trimmed.
            int unitIndex = Caption.IndexOf("(Unit: ", StringComparison.Ordinal);
            if (unitIndex > 0)
                Caption = Caption.Substring(0, unitIndex);
            return Caption.TrimEnd();
        }
        #endregion

        private void OnGetChildren(Object sender, GetChildrenEventArgs e)
        {
            try
            {
                // An empty list is set first, so the early returns and the catch leave the row
                // with no children.
                e.Children = new ArrayList();

                // The hidden root never lists children.
                if (e.Row.Item == groupingManager.AllHiddenRoot)
                {
                    return;
                }

                if (e.Row.Item == groupingManager.AllVisibleRoot)
                {
                    e.Row.Expanded = true;
                }

                // With the expand toggle on, a row directly under the visible root opens by itself
                // when it is that root's only child.
                if (expandButton.Checked)
                {
                    if (e.Row.ParentRow != null)
                    {
                        if (e.Row.ParentRow.Item == groupingManager.AllVisibleRoot)
                        {
                            if (groupingManager.AllVisibleRoot.ChildrenHash.Count == 1)
                            {
                                e.Row.Expanded = true;
                            }
                        }
                    }
                }

                CallTreeNode callTree = e.Row.Item as CallTreeNode;
                if (callTree == null)
                    return;

                List<CallTreeNode> remainItems = callTree.VisibleChildren;
                List<CallTreeNode> ctns = new List<CallTreeNode>();

                // The filter text is lowercased and wrapped in asterisks; an empty box trims back
                // to nothing, so every visible child is shown unfiltered.
                string filterString = "*" + filterTextBox.Text.ToLower() + "*";
                if (!string.IsNullOrEmpty(filterString.Trim('*')))
                {
                    FilterNodesByText(remainItems, filterString, ref ctns);
                }
                else
                {
                    ctns = remainItems;
                }

                // For the synthetic selectedNode the filtered list is discarded in favour of the
                // two group roots.
                if (e.Row.Item == selectedNode)
                {
                    ctns.Clear();
                    ctns.Add(groupingManager.AllVisibleRoot);

                    if (groupingManager.AllHiddenRoot.IsVisible)
                    {
                        ctns.Add(groupingManager.AllHiddenRoot);
                    }
                }

                // Sorting needs both a comparer and a sort column; otherwise children keep their
                // existing order.
                if (nodeComparer != null)
                {
                    if (treeView.SortColumn != null)
                    {
                        ctns.Sort(nodeComparer);
                    }
                }

                e.Children = ctns;
            }
            catch
            {
                // Any exception leaves the row with the empty list assigned at the start.
                return;
            }
        }

        /// <summary>
        /// Adds matching nodes to goodItems; a node that does not match is still kept when the
        /// collapse toggle is on, or otherwise when some descendant matches.
        /// </summary>
        private void FilterNodesByText(List<CallTreeNode> itemsToCheck, string filterBy, ref List<CallTreeNode> goodItems)
        {
            foreach (CallTreeNode ctn in itemsToCheck)
            {
                string txtToCheck = GetSearchText(ctn);
                if (!Pelreza.Common.Utility.IsMatch(filterBy, txtToCheck))
                {
                    if (collapseButton.Checked)
                    {
                        // With collapse on, non-matching nodes are kept and their children are not
                        // searched.
                        goodItems.Add(ctn);
                        continue;
                    }
                    if (ctn.ChildrenHash != null)
                    {
                        List<CallTreeNode> childrenFiltered = new List<CallTreeNode>();
                        // Recursion collects matches below this node only to test whether any
                        // exist; the node itself is added, not its matching children.
                        FilterNodesByText(new List<CallTreeNode>(ctn.Children), filterBy, ref childrenFiltered);
                        if (childrenFiltered.Count > 0)
                        {
                            goodItems.Add(ctn);
                        }
                    }
                }
                else
                    goodItems.Add(ctn);
            }
        }

        /// <summary>
        /// Builds the lowercased text matched against the filter, so the filter also hits the
        /// module path or the function info text while their columns are shown.
        /// </summary>
        private string GetSearchText(CallTreeNode node)
        {
            string toReturn = node.FunctionInfo.AsCSharpText;

            if (functionNameColumn.Active)
                toReturn += " - " + node.FunctionInfo.ModulePath;

            if (averageColumn2.Active)
                toReturn += " - " + node.FunctionInfo?.ToString();

            // Lowercased to match the lowercased pattern built in OnGetChildren.
            return toReturn.ToLower();
        }
    }
}
