/*
 * Shows trace data as a call tree in a virtual tree control, supplies each row's filtered and
 * sorted children on demand, and saves and restores column layout and user marks. SetOutputData is
 * the entry point. A full load resets view state, loads the XSLT template, creates the detail
 * pane, rebuilds the tree and imports user marks; a filter-only load rebuilds the tree and
 * re-expands the view root. The CurrentFilterEntry it builds becomes the tree's data source in
 * LoadUiUpdate, and OnGetChildren then shows ViewRoot under it. Bookmarks in history and comments
 * in editedValues are shared by import, export and the tree controller.
 */
using System;
using System.IO;
using WeifenLuo.WinFormsUI.Docking;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using Pelreza.SpeedTrace.TraceProcessing;
using System.Collections;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.Migration.AnnotationV1_0;
using Pelreza.SpeedTrace.Analysis;
using System.Data;
using System.Linq;
using Pelreza.Common;
using System.Text;
using TraceViewer;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>
    ///  Derived from WeifenLuo.WinFormsUI DockContent: holds a call tree with column sorting
    /// </summary>
    public partial class FunctionView : DockContent, ITraceView, IContextMenuHandler
    {
        private void ShowRangeFilterDialog(object sender, EventArgs e)
        {
            // Works on a local copy because the threshold is passed by ref, so whatever
            // CalculateRangeTotalTime writes back never changes the percentThreshold field set by
            // ProcessUnitChange.
            double threshold = percentThreshold;
            FilterEntry.RangeTotalTime range = CallTreeView.CalculateRangeTotalTime(ref threshold);
            // The dialog is created once and then reused, so minVal and maxVal keep the range from
            // the first call, and later changes to the data or the threshold do not reach them.
            if (m_dlgGraphicDisplayProperties == null)
            {
                m_dlgGraphicDisplayProperties = new CallTreeModel(percentThreshold);
                m_dlgGraphicDisplayProperties.minVal = range.Minimum;
                m_dlgGraphicDisplayProperties.maxVal = range.Maximum;
                m_dlgGraphicDisplayProperties.maxValue1 = 300d;
                m_dlgGraphicDisplayProperties.maxValue2 = 6000d;
            }
            // Settings change only when the user confirms; the view is redrawn whatever the dialog
            // result.
            if (m_dlgGraphicDisplayProperties.ShowDialog() == DialogResult.OK)
            {
                object newMaxValue = m_dlgGraphicDisplayProperties.maxValue1;
                object newMinValue = m_dlgGraphicDisplayProperties.maxValue2;
                displaySettings.UpdateMinimumMaximumValues(Convert.ToDouble(newMaxValue), Convert.ToDouble(newMinValue));
                displaySettings.UpdateData();
            }
            Redraw();
        }

        /// <summary>
        ///  Update/change column policy 
        /// </summary>
        /// <param name="policy">new column policy (e.g. ColumnAutoSizePolicy.ColumnWidth)</param>
        public void ChangeColumnPolicy(ColumnAutoSizePolicy policy)
        {
            // Takes effect in the tree control directly; no row data is rebuilt here.
            m_TreeView.AutoSizePolicy = policy;
        }

        /// <summary>
        /// Converts the bookmarked functions and the commented functions into a list of <code>FunctionUsermark</code>s.
        /// Each <code>FunctionUsermark</code> also contains the bookmark, the <code>ProcessId</code>
        /// and the <code>ThreadId</code> of the associated entry.
        /// </summary>
        /// <param name="usermarks">receives the <code>FunctionUsermark</code>s</param>
        public void ExportUsermarks(Usermarks usermarks)
        {
            // Any failure is logged and swallowed, and usermarks.FunctionUsermarks is assigned
            // only at the end, so a failed export leaves its previous value unchanged.
            try
            {
                // collect bookmarked functions
                List<FunctionUsermark> functionUsermarks = new List<FunctionUsermark>();
                // Location is "bookmark,processId,threadId", for example bookmark 5 in process
                // 1234 on thread 7 gives "5,1234,7"; ImportUsermarks reads fields 1 and 2 of this
                // text back.
                foreach (CallNode2 fnEntry in history)
                {
                    FunctionUsermark functionUsermark = new FunctionUsermark
                    {
                        Location = string.Format("{0},{1},{2}", 
                        fnEntry.Bookmark, 
                        fnEntry.ParentTreeEntry.ProcessId, 
                        fnEntry.ParentTreeEntry.ThreadId),
                        Comment = fnEntry.Comment,
                        IsBookmark = true,
                        IsBookmarkSpecified = true
                    };

                    functionUsermarks.Add(functionUsermark);
                }

                // collect user mark comments from edited values
                foreach (var pair in editedValues.Keys)
                {
                    // skip entries that are bookmarked functions
                    if (pair.IsBookmark) { continue; }
                    // Comment-only marks get IsBookmark false and leave IsBookmarkSpecified unset,
                    // unlike the history entries above, which set both flags to true.
                    FunctionUsermark functionUsermark = new FunctionUsermark
                    {
                        Location = string.Format("{0},{1},{2}", pair.Bookmark, pair.ParentTreeEntry.ProcessId, pair.ParentTreeEntry.ThreadId),
                        Comment = pair.Comment,
                        IsBookmark = false
                    };

                    functionUsermarks.Add(functionUsermark);
                }

                usermarks.FunctionUsermarks = functionUsermarks.ToArray();   
            }
            catch (Exception e)
            {
                MainForm.LogException(e);
            }
        }

        public void OpenDataFile()
        {
            // Appends the file name to Program.InputFile without adding a separator, the same path
            // LoadProfileFile tries first, but with no fallback to the template directory.
            string pxTemplateFile = Program.InputFile + @"SpeedTraceTreeView.xslt";
            displaySettings.WriteSelectionToClipboard(pxTemplateFile);
        }

        /// <summary>
        /// Loads the current XSLT sheet into the display settings
        /// </summary>
        private void LoadProfileFile()
        {
            // With no input file, no template is loaded and the display settings keep whatever
            // they held before.
            if (string.IsNullOrEmpty(Program.InputFile))
            {
                return;

            }
            string xslt = Program.InputFile + @"SpeedTraceTreeView.xslt";
            // Falls back to AppDir\Docs\templates\SpeedTraceTreeView.xslt; that fallback path is
            // passed on without checking that it exists.
            if (!System.IO.File.Exists(xslt))
            {
                string xslt2 = Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.AppDir;
                xslt2 = System.IO.Path.Combine(xslt2, "Docs");
                xslt2 = System.IO.Path.Combine(xslt2, "templates");
                xslt2 = System.IO.Path.Combine(xslt2, @"SpeedTraceTreeView.xslt");
                xslt = xslt2;
            }
            displaySettings.LoadFilterTemplate(xslt);
        }

        /// <summary>
        /// Clean up view (e.g. before data is unloaded)
        /// </summary>
        public void CleanUp(bool all)
        {
            // Drops bookmarks, sort state and extra profile entries, then detaches the data source
            // and calls UpdateRows so that no rows of the unloaded data stay on screen.
            CodeSectionsFilterEntry = null;

            history.Clear();
            columnState = new NodeComparer();
            CallTreeEntry_Current = null;
            displaySettings.AdditionalProfileEntries = new List<ProfileFilterEntry>();

            tree.DataSource = null;
            this.tree.UpdateRows();
        }

        /// <summary>
        ///  Sets the LOD data in the FunctionView
        /// </summary>
        /// <param name="data">The contained data</param>
        /// <param name="doEverything">If true, does everything from scratch, else only filter updates are performed</param>
        public void SetOutputData(TraceData data, bool doEverything)
        {
            try
            {
                // The previous tree's AdditionalProfileEntries are read before outputData is
                // replaced, so a filter-only call can carry them over to the new current source.
                FunctionCollection oldCallTree = this.GetCurrentSource();
                List<ProfileFilterEntry> oldAdditionalProfileEntries = null;
                if (oldCallTree != null)
                {
                    oldAdditionalProfileEntries = ((CallNode2)oldCallTree).AdditionalProfileEntries;
                }

                outputData = data;
                CallTreeEntry_Current = this.GetCurrentSource();
                if (!doEverything)
                {
                    ((CallNode2)CallTreeEntry_Current).AdditionalProfileEntries = oldAdditionalProfileEntries;
                }

                // detailPane is created only by the full path below. After the first load, every
                // filter-only call takes this shorter rebuild and returns early.
                if (detailPane != null && !doEverything)
                {
                    // Rebuild the tree and expand the view root
                    m_treeController = new FileTreeController(tree, history);
                    // Uses the three merge and marking checkboxes, so changing any of them takes
                    // effect only on the next rebuild.
                    m_treeController.Rebuild((CallNode2)GetCurrentSource(), m_checkboxMarkedCalltreeEntries.Checked, m_checkboxDontMergeOnSameThread.Checked, m_checkboxDontMergeByPath.Checked);
                    tree.UpdateRows();

                    // Finds the view root's path from the tree's root item and expands the
                    // matching row, so after a filter change the view opens at the same root.
                    ArrayList currentIndex = ((CallNode2)m_treeController.ViewRoot).GetPath(tree.RootItem as CallNode2);
                    Row selectRow = tree.FindRow(currentIndex);
                    if (selectRow != null)
                    {
                        selectRow.Expand();
                    }
                    RefreshLayout();
                    RefreshStatus();
                    return;
                }

                // Reinitialize data for unit change (ms, ticks) or other filter reason. 
                if (doEverything)
                {
                    // A full load clears the view state and the search and function-list menus,
                    // and sorts by the base column again, keeping the comparer's attribute name in
                    // step with the tree's sort column.
                    m_viewState.Reset();
                    m_miSearchOnFunction.Enabled = false;
                    m_miSearchOnOwner.Enabled = false;
                    m_miFunctionLists.Enabled = false;
                    m_miFunctionLists.DropDownItems.Clear();
                    tree.SortColumn = m_colCallTreeBase;
                    columnState.SortedColumnXMLAttributeName = tree.SortColumn.Name;
                }

                // reset sorted column index
                columnState.SortedColumnIndex = -1;

                if (doEverything)
                {
                    displaySettings.AdditionalProfileEntries = new List<ProfileFilterEntry>();
                    //initialize function call tree
                    LoadProfileFile();
                    // Created only on a full load; the early return above tests this field to
                    // detect that a first load has already run.
                    detailPane = new AnalysisSession(this, outputData.OutputData_Summary, StringTable.ReadString(84852));
                }

                // The controller is replaced on each call, sharing the same history list, so
                // bookmarks survive a rebuild.
                m_treeController = new FileTreeController(tree, history);
                m_treeController.Rebuild((CallNode2)GetCurrentSource(), m_checkboxMarkedCalltreeEntries.Checked, m_checkboxDontMergeOnSameThread.Checked, m_checkboxDontMergeByPath.Checked);

                if (doEverything)
                {
                    // Import runs after Rebuild so that FindMatchingNode can search the freshly
                    // built nodes; filter-only calls keep the marks already in history.
                    ImportUsermarks(data.Usermarks);
                    this.m_btnToggleFilterCriteria.Enabled = false;
                    this.m_cbEnableCriteria.Enabled = false;
                    this.m_btnResetFilter.Enabled = false;
                    // Clear-all-bookmarks is enabled only when the import left at least one
                    // bookmark in history.
                    if (history.Count == 0)
                    { 
                        this.m_cbClearAllBookmarks.Enabled = false; 
                    }
                    else
                    { 
                        this.m_cbClearAllBookmarks.Enabled = true; 
                    }
                }
                // A new root entry is made with the view root's CallTreeOrigin; LoadUiUpdate
                // attaches it as the tree's data source, and OnGetChildren gives it ViewRoot as
                // its child.
                CurrentFilterEntry = new CallNode2 {CallTreeOrigin = ((CallNode2) m_treeController.ViewRoot).CallTreeOrigin,};
            }
            catch (Exception ex)
            {
                // Errors from any step are logged and not rethrown, so a failed load can leave the
                // view partly updated.
                MainForm.LogException(ex);
            }
        }

        private void ImportUsermarks(Usermarks userMarks)
        {
            // A missing set of marks leaves history untouched; only a present FunctionUsermarks
            // array clears and rebuilds it.
            if (null == userMarks) { return; }

            if (null == userMarks.FunctionUsermarks) { 
                return; 
            }

            history.Clear();

            foreach (FunctionUsermark functionUserMark in userMarks.FunctionUsermarks)
            {
                // location ->  merge unit, processID, threadID
                string[] fullLocationInformation = functionUserMark.Location.Split(new char[] { ',' });
                // create key information to search for a suitable entry
                NodeKey mtuInformation = new NodeKey(uint.Parse(fullLocationInformation[1]), uint.Parse(fullLocationInformation[2]));
                // Field 0 of the location is skipped: the node is found by process and thread ids
                // only, and uint.Parse throws on text that is not a number; SetOutputData catches
                // and logs that.
                CallNode2 functionCallTreeEntry = FindMatchingNode(mtuInformation.KeyId, mtuInformation.EntityId);
                // The node's Bookmark is saved before the flag and comment are set and restored
                // afterwards, so the imported mark never changes it.
                int backupFrequency = functionCallTreeEntry.Bookmark;
                functionCallTreeEntry.Comment = functionUserMark.Comment;
                functionCallTreeEntry.Bookmark = 0;
                functionCallTreeEntry.IsBookmark = functionUserMark.IsBookmark;
                functionCallTreeEntry.Comment = functionUserMark.Comment;
                functionCallTreeEntry.Bookmark = backupFrequency;
                if (functionCallTreeEntry.IsBookmark)
                {
                    // Only nodes flagged as bookmarks go into history, while any node with a
                    // comment is also stored in editedValues, the two sources that ExportUsermarks
                    // reads.
                    int index = history.Add(functionCallTreeEntry);
                }
                if (!string.IsNullOrEmpty(functionCallTreeEntry.Comment))
                {
                    editedValues[functionCallTreeEntry] = functionUserMark.Comment;
                }
            }
            if (history != null)
            {
                // UpdateRowData repaints the existing rows so that the imported bookmarks and
                // comments show without rebuilding the tree.
                tree.UpdateRowData();
            }
        }

        /// <summary>
        /// Hides the detail pane when the view is deactivated
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected override void OnDeactivate(EventArgs e)
        {
            // Hides the floating detail pane along with the view; it is not reopened here.
            if (this.detailPane != null && this.detailPane.Visible)
            {
                this.detailPane.Hide();
            }

            base.OnDeactivate(e);
        }

        /// <summary>
        /// Attaches the current entry to the tree
        /// </summary>
        /// <param name="sender">Contains sender object</param>
        /// <param name="e">Event arguments</param>
        public void LoadUiUpdate(object sender, EventArgs e)
        {
            try
            {
                // Return if the current data structure is invalid
                if (CurrentFilterEntry == null)
                {
                    return;
                }

                // The source is reassigned only when it has changed, so repeated UI updates do not
                // make the tree reload its rows.
                if (tree.DataSource != CurrentFilterEntry)
                {
                    tree.DataSource = CurrentFilterEntry;
                }
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }

        /// <summary>
        /// Restores the listview's  columns size, order and sort order
        /// </summary>
        /// <param name="configDir">Path of the ConfigDirectory</param>
        /// <returns></returns>
        public bool LoadUiSettings(string configDir)
        {
            try
            {
                string uiLayout = Path.Combine(configDir, "FunctionView.xml");

                if (System.IO.File.Exists(uiLayout))
                {
                    // Returns true only when FunctionView.xml exists in the given directory and
                    // loads without throwing.
                    MainForm.LoadTreeXml(tree, uiLayout);
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);

                // On error it tries the default config directory once; that retry cannot repeat
                // because the directory is then equal to the default. Its result is discarded and
                // false is still returned.
                if (configDir != MainForm.DefaultConfigDir)
                {
                    var loadUiSettingsSucess = LoadUiSettings(MainForm.DefaultConfigDir);
                }

                return false;
            }
        }

        /// <summary>
        /// Saves the GUI settings of the FunctionView.
        /// </summary>
        public void SaveUiSettings(string appDir)
        {
            try
            {
                // Reset zoom
                tree.SetZoom(1.0);

                // Save view settings for the VirtualTree and its columns
                string uiLayout = Path.Combine(appDir, "FunctionView.xml");
                string uiLayout2 = Path.Combine(appDir, "CallTreeView.xml");
                // Uses the system's default ANSI code page for the layout XML.
                XmlTextWriter writer = new XmlTextWriter(uiLayout, System.Text.Encoding.Default);
                tree.WriteXml(writer, StringTable.ReadString(84924));
                writer.Close();

                // The second file is created or truncated and closed without anything written to
                // it.
                writer = new XmlTextWriter(uiLayout2, System.Text.Encoding.Default);
                writer.Close();
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }

        /// <summary>
        /// TraceAnalyzer view update for ms/ticks conversion
        /// </summary>
        /// <param name="multiplicator"></param>
        /// <param name="unitName"></param>
        public void ProcessUnitChange(double multiplicator, string unitName)
        {
            try
            {
                // All six metric columns are turned off first; only the compare or
                // optimization-rule branch below turns some back on, so with neither, all six stay
                // hidden.
                callsColumn.Active = false;
                callsPercentColumn.Active = false;
                ownTimeColumn.Active = false;
                ownTimePercentColumn.Active = false;
                methodTimeColumn.Active = false;
                methodTimePercentColumn.Active = false;

                // Comparing against a second file shows the calls and own-time columns and hides
                // the min, max, deviation and average columns.
                if (null != Program.CompareFile)
                {
                    m_miTicks.Active = false;
                    callsColumn.Active = true;
                    ownTimeColumn.Active = true;
                    m_colCallTreeMin.Active = false;
                    m_mxMax.Active = false;
                    m_mdStDev.Active = false;
                    m_colCallTreeAverage.Active = false;
                }
                else if (OptimizationRuleForm.HasOptimizationRules())
                {
                    methodTimeColumn.Active = true;
                    methodTimePercentColumn.Active = true;
                    m_miTicks.Active = false;
                    m_colCallTreeMin.Active = false;
                    m_mxMax.Active = false;
                    m_mdStDev.Active = false;
                    m_colCallTreeAverage.Active = false;
                }

                // A value of 1 shows the ticks and graph columns and 2 hides them; any other value
                // keeps the state set above.
                switch (Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.ProfileShowGraphics)
                {
                    case 1:
                        m_miTicks.Active = true;
                        m_miGraph.Active = true;
                        break;
                    case 2:
                        m_miTicks.Active = false;
                        m_miGraph.Active = false;
                        break;
                }

                string unit = null;
                // The multiplier becomes the percent threshold only when a unit name is given;
                // otherwise it is 0, and unit stays null, so appending it leaves each caption
                // unchanged.
                if (!String.IsNullOrEmpty(unitName))
                {
                    unit = " [" + unitName + "]";
                    percentThreshold = multiplicator;
                }
                else
                {
                    percentThreshold = 0;
                }
                 // Each caption has its old unit removed and the new one added, for example
                 // "Duration [ms]" with unit " [ticks]" becomes "Duration [ticks]".
                 m_colCallTreeMin.Caption = StripCaptionSuffix(m_colCallTreeMin.Caption) + unit;
                m_colCallTreeCallingThread.Caption = StripCaptionSuffix(m_colCallTreeCallingThread.Caption) + unit;
                m_colCallTreeCallingProcess.Caption = StripCaptionSuffix(m_colCallTreeCallingProcess.Caption) + unit;
                m_colCallTreeBase.Caption = StripCaptionSuffix(m_colCallTreeBase.Caption) + unit;

                m_colCallTreeModule.Caption = StripCaptionSuffix(m_colCallTreeModule.Caption) + unit;
                m_colCallTreeNamespace.Caption = StripCaptionSuffix(m_colCallTreeNamespace.Caption) + unit;
                m_colCallTreeOwner.Caption = StripCaptionSuffix(m_colCallTreeOwner.Caption) + unit;
                m_colCallTreeSourceFilename.Caption = StripCaptionSuffix(m_colCallTreeSourceFilename.Caption) + unit;

                m_colCallTreeLinenumber.Caption = StripCaptionSuffix(m_colCallTreeLinenumber.Caption) + unit;
                m_colCallTreeMax.Caption = StripCaptionSuffix(m_colCallTreeMax.Caption) + unit;
                m_colCallTreeAverage.Caption = StripCaptionSuffix(m_colCallTreeAverage.Caption) + unit;
                m_colCallTreeStandardDeviation.Caption = StripCaptionSuffix(m_colCallTreeStandardDeviation.Caption) + unit;
                m_colCallTreeDuration.Caption = StripCaptionSuffix(m_colCallTreeDuration.Caption) + unit;

                tree.UpdateRowData();

                // Sets "Id" as the primary key of the summary table, so rows can be looked up by
                // id.
                if (outputData?.SUMMARY_COLUMNS != null)
                {
                    // Set primary key of the output columns
                    outputData.SUMMARY_COLUMNS.PrimaryKey = new DataColumn[] {
                        outputData.SUMMARY_COLUMNS.Columns["Id"] };
                }

                displaySettings.Refresh();
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }

        private static String StripCaptionSuffix(String originalCaption)
        {
            // A "[" at index 0 is not treated as a suffix, so a caption that starts with "[" is
            // only trimmed and never emptied.
            int indexofUnit = originalCaption.IndexOf("[", StringComparison.Ordinal);
            if (indexofUnit > 0)
            {
                originalCaption = originalCaption.Substring(0, indexofUnit);
            }
            return originalCaption.TrimEnd();
        }

        /// <summary>
        /// Supplies the children of a row, filtered by the search text and sorted by the current column.
        /// </summary>
        /// <param name="sender">Contains sender object</param>
        /// <param name="e">Contains GetChildrenEventArgs</param>
        private void OnGetChildren(object sender, GetChildrenEventArgs e)
        {
            // e.Children starts as an empty list, so the data root and any exception, which is
            // swallowed, yield a row with no children.
            try
            {
                e.Children = new ArrayList();

                // Request children of function view
                if (e.Row.Item == m_treeController.DataRoot)
                {
                    return;
                }

                if (e.Row.Item == m_treeController.ViewRoot)
                {
                    // The view root row is always expanded when its children are requested.
                    e.Row.Expanded = true;
                }

                // In marked-entries mode, a direct child of the view root is expanded too when the
                // view root has exactly one child entry.
                if (m_checkboxMarkedCalltreeEntries.Checked)
                {
                    if (e.Row.ParentRow != null && e.Row.ParentRow.Item == m_treeController.ViewRoot)
                    {
                        if (((CallNode2)m_treeController.ViewRoot).ChildEntries.Count == 1)
                        {
                            e.Row.Expanded = true;
                        }
                    }
                }

                CallNode2 fctEntry = e.Row.Item as CallNode2;
                if (fctEntry == null) return;

                List<CallNode2> fctChildren = fctEntry.Children;
                List<CallNode2> aList = new List<CallNode2>();
                // The filter is lowercased and wrapped in wildcards, for example "Foo" becomes
                // "*foo*". An empty box gives "**", which trims to empty, so no filtering is done.
                String textSearch = @"*" + m_textBoxFilter.Text.ToLower() + @"*";
                if (!String.IsNullOrEmpty(textSearch.Trim(new Char[] { '*' })))
                {
                    FilterNodes(fctChildren, textSearch, ref aList);
                }
                else
                {
                    // With no filter, aList is the node's own Children list and not a copy, so the
                    // Clear and Sort below act on that list directly.
                    aList = fctChildren;
                }

                // The synthetic root from SetOutputData shows only the view root, plus the data
                // root when it is marked for collection.
                if (e.Row.Item == CurrentFilterEntry)
                {
                    aList.Clear();
                    aList.Add((CallNode2)m_treeController.ViewRoot);
                    if (((CallNode2)m_treeController.DataRoot).MarkedForCollection)
                    {
                        aList.Add((CallNode2)m_treeController.DataRoot);
                    }
                }

                // sort children by the current column
                if (columnState != null)
                {
                    // Sorting uses the NodeComparer held in columnState and happens only when the
                    // tree has a sort column.
                    if (tree.SortColumn != null)
                    {
                        aList.Sort((IComparer<CallNode2>)columnState);
                    }
                }
                e.Children = aList;
            }
            catch
            {
            }
        }
    }
}
