/*
 * Shows a CPU-usage list of FunctionEntry records in a virtual tree, either flat or grouped
 * through a RuleTreeBinder when one of the two aggregation buttons is checked. SetEntries or the
 * Entries setter supply the data, and UpdateTreeView filters it by the filter text box and by
 * MProfile.IsItemVisible before the binder loads it. The tree then pulls rows through GetChildren
 * and cell values through GetCellData, and both check CanBeAggregated to choose the flat or
 * grouped path. The comparer is shared by sorting and GetChildren, and its property name and
 * direction come from the sort column. Selection changes, context-menu items and double-clicks
 * hand the selected entry on to the source view, the filter options or MainForm.AddData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Infralution.Controls.VirtualTree;

using Pelreza.SpeedTracePro.TraceAnalyzer.Resources;
using TraceViewer;

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.CPUUsage
{
	public partial class CpuUsageDetailsView : WeifenLuo.WinFormsUI.Docking.DockContent, ITraceView
    {
        /// <summary>
        /// Debounce timer for the filter text box; each keystroke replaces it, so only a pause of
        /// 100 ms without typing refreshes the tree.
        /// </summary>
        private Timer filterTimer;

        RuleTreeBinder mAggregatedModel;
        /// <summary>
        /// Divisor passed to MainForm.FormatTimeRatio for the Sampled column; 0 when no unit name
        /// is set.
        /// </summary>
        double mCycleTimeDivisor = 0.0;
        /// <summary>
        /// Cached bold font for group rows, rebuilt by mHighlightStyle when the zoom changes.
        /// </summary>
        Font mHighlightFont;

        private readonly IAnalysisView MProfile;
        /// <summary>
        /// Unfiltered entries last passed to SetEntries; the flat and aggregated views both read
        /// from it, and null means nothing is shown.
        /// </summary>
        private List<FunctionEntry> mProfileRoot;

        TraceData mThreadData;
        /// <summary>
        /// Lazily created by FilterModel; holds the grouped tree used while aggregation is on.
        /// </summary>
        private RuleTreeBinder mFilterModel;

	    public event LoadProgressHandler LoadProgress;
        public event WasCanceledHandler WasCanceled;

	    /// <summary>
	    /// Zoom level the cached highlight font was built for; SetZoomFactor also writes it.
	    /// </summary>
	    double mListZoomLevel = 1;
	    
        /// <summary>
        /// Shared by every sort in GetChildren; Direction -1 means descending and DataPropertyName
        /// is the sort column name without its leading underscore.
        /// </summary>
        private readonly ArrayComparer mCpuUsageFilteredComparer = new ArrayComparer();

        /// <summary>
        /// Wires the tree events to this class and then repeats the tree settings from
        /// InitializeComponent, so changes to those defaults must be made here as well.
        /// </summary>
        public CpuUsageDetailsView(IAnalysisView profile)
        {
            MProfile = profile;

            InitializeComponent();

            mFilteredContextMenu.Opening +=
                ContextMenuStrip_Opening;
            // The Ticks column (mTraceTimeSpan) holds the function name, so search-text
            // highlighting is drawn there.
            FilteredEditor.HighlightColumns.Add(mTraceTimeSpan.Name);
            mFilteredTreeListEditor.GetBinding +=
                mFilteredTreeListEditor_GetBinding;
            mFilteredTreeListEditor.SelectionChanged +=
                mFilteredTreeListEditor_SelectionChanged;

            mFilteredTreeListEditor.ExpandOnDoubleClick = false;
            mFilteredTreeListEditor.CellDoubleClick +=
                mFilteredTreeListEditor_DoubleClick;
            mFilteredTreeListEditor.SortColumnChanged +=
                m_TreeListEditorCpu_SortColumnChanged;

            mFilteredTreeListEditor.GetChildren +=
                mFilteredTreeListEditor_GetChildren;
            mFilteredTreeListEditor.GetCellData +=
                mFilteredTreeListEditor_GetCellData;

            mFilteredTreeListEditor.ContextMenuResetToDefaultsEnabled = false;
            mFilteredTreeListEditor.SelectionMode = Infralution.Controls.VirtualTree.SelectionMode.MultiExtended;
            mFilteredTreeListEditor.ShowRootRow = false;
            mFilteredTreeListEditor.EnableIndentIndication = false;
            mFilteredTreeListEditor.MainColumn = mTraceTimeSpan;
            mFilteredTreeListEditor.ContextMenuStrip =
                mFilteredContextMenu;
            mFilteredTreeListEditor.AllowAutoScrollMainColumn = false;
            mFilteredTreeListEditor.GetCellDataAddon = null;
            mFilteredTreeListEditor.ColumnCustomizeFormTitle =
                TextResources.TraceAnalyzer_DetailView_SelectColumns_Title;

            // The order of these Add calls is the column order the tree starts with, before any
            // saved layout is read by LoadUiSettings.
            mFilteredTreeListEditor.Columns.Add(mTraceGui);
            mFilteredTreeListEditor.Columns.Add(mTraceSamples);
            mFilteredTreeListEditor.Columns.Add(mTraceTimeSpan);
            mFilteredTreeListEditor.Columns.Add(mTraceName);
            mFilteredTreeListEditor.Columns.Add(mTraceCpuTicks);
            mFilteredTreeListEditor.Columns.Add(mTraceImportantSamples);
            mFilteredTreeListEditor.Columns.Add(mTraceImportantTicks);
            mFilteredTreeListEditor.Columns.Add(mTraceTicks);
            mFilteredTreeListEditor.Columns.Add(mTraceType);

            mFilteredTreeListEditor.ContextMenuResetToDefaultsEnabled = true;
            mFilteredTreeListEditor.DefaultStyle = null;
            mFilteredTreeListEditor.EnableIndentIndication = true;
            mFilteredTreeListEditor.ExpandOnDoubleClick = false;
            mFilteredTreeListEditor.HighlightText = null;
            mFilteredTreeListEditor.IsHighlightingActive = true;
            mFilteredTreeListEditor.KeepSelection = true;
            mFilteredTreeListEditor.Location = new System.Drawing.Point(0, 25);
            mFilteredTreeListEditor.IndentOffset = 0;
            mFilteredTreeListEditor.Name = "mFilteredTreeListEditor";
            mFilteredTreeListEditor.RowBindings.Add(rowFocused);
            mFilteredTreeListEditor.RowBindings.Add(rowSelectedFocused);
            mFilteredTreeListEditor.RowBindings.Add(rowSelectedUnfocused);
            mFilteredTreeListEditor.RowBindings.Add(rowNormal);
            mFilteredTreeListEditor.RowEvenStyleBackup = null;
            mFilteredTreeListEditor.RowOddStyleBackup = null;
            mFilteredTreeListEditor.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
            mFilteredTreeListEditor.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            mFilteredTreeListEditor.RowStyle.BackColor = Color.White;
            mFilteredTreeListEditor.ShowCellEditors = false;
            mFilteredTreeListEditor.ShowRootRow = false;
            mFilteredTreeListEditor.Size = new System.Drawing.Size(1027, 167);
            mFilteredTreeListEditor.StyleTemplate =
                Infralution.Controls.VirtualTree.StyleTemplate.Default;
            mFilteredTreeListEditor.TabIndex = 1;
            mFilteredTreeListEditor.UseHierachicSelection = false;

            // Starts descending to match the descending SortDirection the designer gives
            // mTraceTicks, the initial sort column set a few lines below.
            mCpuUsageFilteredComparer.Direction = -1;
            mTraceName.PrefixColumn = true;
            mFilteredTreeListEditor.Dock = System.Windows.Forms.DockStyle.Fill;

            toolStripContainer1.ContentPanel.Controls.Add(mFilteredTreeListEditor);

            mFilteredTreeListEditor.SortColumn = mTraceTicks;


            // An empty list gives the tree a data source before any entries arrive; CleanUp and
            // the Entries getter both look at DataSource.
            mFilteredTreeListEditor.DataSource =
                new System.Collections.ArrayList();

            HideOnClose = true;

            mTextBoxFiltering.TextChanged += new EventHandler(mTextBoxFiltering_TextChanged);
        }

        /// <summary>
        /// The extended export item is shown only when the selected row is a FunctionEntry, which
        /// is what mFilteredTreeListEditor_DoubleClick needs to act.
        /// </summary>
        void ContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            FunctionEntry item = mFilteredTreeListEditor.SelectedItem as FunctionEntry;
            m_ExportTraceExtented.Visible = item != null;
        }

        private ErrorCellFactory FilteredEditor
        {
            get
            {
                return mFilteredTreeListEditor;
            }
            set
            {
                mFilteredTreeListEditor = value;
            }
        }

        /// <summary>
        /// The first read builds a binder from MProfile.SelectedItems with contextual aggregation
        /// on and exclusive off; later reads return the same instance until the setter replaces it.
        /// </summary>
        public RuleTreeBinder FilterModel
        {
            get
            {
                if (mFilterModel != null)
                    return mFilterModel;

                RuleTreeBinder model = new RuleTreeBinder(FilteredEditor);
                model.LoadRules(MProfile.SelectedItems, true, false);
                mFilterModel = model;
                return model;
            }
            set
            {
                mFilterModel = value;
            }
        }

        internal void OnUnmarkSelectedClick(object sender, EventArgs e)
        {
            MarkSelected(false);
        }

        internal void OnMarkSelectedClick(object sender, EventArgs e)
        {
            MarkSelected(true);
        }

        /// <summary>
        /// Sets or clears the mark on every selected row's function name and then applies the
        /// active filters once through MainForm.
        /// </summary>
        private void MarkSelected(bool mark)
        {
            // BeginUpdate and EndUpdate bracket the loop so all SetMarked calls land as one batch;
            // the finally block ends the batch even when a call throws.
            MProfile.FilterOptions.BeginUpdate();
            try
            {
                foreach (object item in FilteredEditor.SelectedItems)
                {
                    FunctionEntry entry = item as FunctionEntry;
                    EntryGroup group = item as EntryGroup;

                    // A group row without a FunctionEntry of its own is marked through the entry
                    // it wraps.
                    if (entry == null && group != null)
                    {
                        entry = group.Entry;
                    }

                    if (entry != null)
                    {
                        MProfile.FilterOptions.SetMarked(entry.Name, mark);
                    }
                }
            }
            finally
            {
                MProfile.FilterOptions.EndUpdate();
            }

            MainForm.Instance.SetFilter(MProfile.FilterOptions.ActiveFilters, false, false, false, false, false, true);
        }

        /// <summary>
        /// Drops the thread data; the trace-path table is cleared only when all is true and a data
        /// source is set, and the rows are then redrawn.
        /// </summary>
        public void CleanUp(bool all)
        {
            mThreadData = null;

            if (mFilteredTreeListEditor.DataSource != null)
            {
                if (all)
                    Program.TraceOutput2TracePath.Clear();

                mFilteredTreeListEditor.UpdateRows();
            }
        }

        public void SetOutputData(TraceData data, bool doEverything)
        {
            mThreadData = data;
        }

        public void LoadUiUpdate(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A non-empty unit name sets the divisor and adds a suffix such as " [ms]" to the Sampled
        /// caption; an empty name resets the divisor to 0 and leaves the caption without a suffix.
        /// </summary>
        public void ProcessUnitChange(double multiplicator, string unitName)
        {
            string postfix = null;

            if (!string.IsNullOrEmpty(unitName))
            {
                postfix = " [" + unitName + "]";
                mCycleTimeDivisor = multiplicator;
            }
            else
            {
                mCycleTimeDivisor = 0;
            }

            // Row data is refreshed so the Sampled cells are formatted again with the new divisor.
            mFilteredTreeListEditor.UpdateRowData();

            // remove old postfix
            mTraceTicks.Caption = CleanCaptionString(mTraceTicks.Caption) + postfix;
        }

        /// <summary>
        /// Removes a bracketed unit suffix, so "Sampled [ms]" becomes "Sampled"; a " [" at index 0
        /// is not cut because the check needs an index above 0.
        /// </summary>
        String CleanCaptionString(String inputString)
        {
            int infoIndex = inputString.IndexOf(" [");
            if (infoIndex > 0)
            {
                inputString = inputString.Substring(0, infoIndex);
            }

            return inputString.TrimEnd();
        }

        /// <summary>
        /// Returns false when the layout file is missing or reading it fails; on a failure it
        /// retries once from the default config directory, but the result of that retry is not
        /// returned.
        /// </summary>
        public bool LoadUiSettings(string appDir)
        {
            try
            {
                string fileName = Path.Combine(appDir,
                    TextResources.Settings_ThreadLifetimeView_File);

                if (!File.Exists(fileName))
                    return false;

                XmlTextReader reader = new XmlTextReader(fileName);
                // With DTD processing prohibited the reader throws on a DTD, which lands in the
                // catch block and its fallback.
                reader.DtdProcessing = DtdProcessing.Prohibit;
                mFilteredTreeListEditor.ReadXml(reader);
                reader.Close();

                return true;
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);

                if (appDir != MainForm.DefaultConfigDir)
                    LoadUiSettings(MainForm.DefaultConfigDir);

                return false;
            }
        }

        /// <summary>
        /// Resets the tree zoom to 1 before writing the column layout; write errors are only
        /// logged.
        /// </summary>
        public void SaveUiSettings(string appDir)
        {
            try
            {
                mFilteredTreeListEditor.SetZoomFactor(1f);

                String fileName = Path.Combine(appDir,
                    TextResources.Settings_ThreadLifetimeView_File);

                XmlTextWriter textWriter = new XmlTextWriter(fileName, System.Text.Encoding.Default);
                mFilteredTreeListEditor.WriteXml(
                    textWriter,
                    TextResources.SaveSettings_ThreadLifetimeView_ElementName);

                textWriter.Close();
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }


        public void ChangeColumnPolicy(ColumnAutoSizePolicy policy)
        {
            mTraceTimeSpan.AutoSizePolicy = policy;
        }

        /// <summary>
        /// Also updates mListZoomLevel, which mHighlightStyle compares against when deciding
        /// whether to rebuild its font.
        /// </summary>
        internal void SetZoomFactor(double zoom)
        {
            mFilteredTreeListEditor.SetZoomFactor((float)zoom);
            mListZoomLevel = zoom;
        }

        /// <summary>
        /// Goes through the FilterModel getter, so the binder is created first if needed, and
        /// passes the current state of both aggregation buttons.
        /// </summary>
        public void SetFilteredEntries(List<FunctionEntry> entries)
        {
            FilterModel.LoadRules(entries, contextualAggregation.Checked, exclusiveAggregation.Checked);
        }
        
        /// <summary>
        /// Copy the selected rows to the clipboard.
        /// </summary>
        private void CopyMenuItem_Click(object sender, System.EventArgs e)
        {
            CopySelectedRows(sender, e);
        }

        /// <summary>
        /// Wired to the "Go to Hot Spot Analysis" menu item; it copies the selected group's name.
        /// </summary>
        private void CopyNameMenuItem_Click(object sender, System.EventArgs e)
        {
            CopyToClipboard(sender, e);
        }

        /// <summary>
        /// Chooses the row type by aggregation mode, because grouped rows are EntryGroup objects
        /// and flat rows are FunctionEntry objects; cells are read back through the same
        /// GetCellData handler the tree uses.
        /// </summary>
        private void CopySelectedRows(object sender, EventArgs e)
        {
            VirtualTree tree = mFilteredTreeListEditor;
            List<Column> columns = new List<Column>();

            if (CanBeAggregated())
            {
                Pelreza.SpeedTrace.TraceAnalyzer.TraceView.CopyRowsToClipboard<EntryGroup>(
                    tree, columns, LoadProgress, WasCanceled,
                    new GetCellDataHandler(mFilteredTreeListEditor_GetCellData));
            }
            else
            {
                Pelreza.SpeedTrace.TraceAnalyzer.TraceView.CopyRowsToClipboard<FunctionEntry>(
                    tree, columns, LoadProgress, WasCanceled,
                    new GetCellDataHandler(mFilteredTreeListEditor_GetCellData));
            }
        }

        /// <summary>
        /// Filter the list of functions by text of FilterTextBox
        /// </summary>
        private void mTextBoxFiltering_TextChanged(object sender, System.EventArgs e)
        {
            // Highlighting follows every keystroke right away, while the structural refresh waits
            // for the debounce timer.
            FilteredEditor.HighlightText =
                mTextBoxFiltering.Text;

            if (filterTimer != null)
            {
                filterTimer.Stop();
                filterTimer.Dispose();
            }
            // Disposing the previous timer keeps only one pending refresh; typing "abc" quickly
            // gives a single refresh 100 ms after the "c".
            filterTimer = new Timer() { Interval = 100 };
            filterTimer.Tick += new EventHandler(filterTimer_Tick);
            filterTimer.Start();
        }

        void filterTimer_Tick(object sender, EventArgs e)
        {
            // Stops the timer first so the refresh runs once per pause rather than every 100 ms.
            filterTimer.Stop();
            mUpdateFilteredViewModel(null, null);
        }

        /// <summary>
        /// A null sender marks a call from the timer, and then a checked match button means
        /// highlight only: the rows are repainted and the tree is not rebuilt.
        /// </summary>
        private void mUpdateFilteredViewModel(object sender, System.EventArgs e)
        {
		    try
		    {
		        TextMatcher.WaitForCursor(this);

		        bool highlightOnly;
		        if (sender == null)
		            highlightOnly = m_FilterMatchExactCaseToggleButton.Checked;
		        else
		            highlightOnly = false;

                if (highlightOnly)
                {
                    FilteredEditor.UpdateRowData();
                }
                else
                {
                    UpdateTreeView();
                }
		    }
		    finally
		    {
		        TextMatcher.WaitForDefault(this);
		    }
		}

        /// <summary>
        /// Called by the tree for each expanded row; it sets the comparer's property from the sort
        /// column, so "_Ticks" sorts by "Ticks".
        /// </summary>
        private void mFilteredTreeListEditor_GetChildren(
            object sender,
            Infralution.Controls.VirtualTree.GetChildrenEventArgs e)
        {
            mCpuUsageFilteredComparer.DataPropertyName =
                mFilteredTreeListEditor.SortColumn.Name.TrimStart('_');

            // Flat mode: only the hidden root row has children, and they form one sorted list
            // built from mProfileRoot on every call.
            if (!CanBeAggregated())
            {
                if (e.Row.Level == 0)
                {
                    if(mProfileRoot != null)
                    {
                        System.Collections.ArrayList tempList =
                            new System.Collections.ArrayList();

                        // The text is wrapped in wildcards, so "draw" becomes "*draw*"; filtering
                        // applies only when the text is not empty and the match button is
                        // unchecked.
                        string filterName =
                            "*" + mTextBoxFiltering.Text.ToLower() + "*";
                        bool useFilter =
                            !string.IsNullOrEmpty(filterName.Trim('*')) &&
                            !m_FilterMatchExactCaseToggleButton.Checked;

                        foreach(FunctionEntry entry in mProfileRoot)
                        {
                            // Entries for which MProfile.IsItemVisible returns true for their
                            // thread are left out, the same rule UpdateTreeView uses.
                            if (MProfile.IsItemVisible(entry.ThreadId)) continue;

                            if (useFilter &&
                                !TextMatcher.IsMatch(filterName, entry.Name.ToLower())) continue;

                            // In flat mode only entries with a Rule above 0 are listed, as
                            // IsThreadExtended checks.
                            if(IsThreadExtended(entry))
                                tempList.Add(entry);
                        }

                        tempList.Sort(mCpuUsageFilteredComparer);
                        e.Children = tempList;
                    }
                }
            }
            else
            {
                // Aggregated mode: the top level is the StartMarker group's own Children list,
                // sorted in place, so its order persists between calls.
                if (e.Row.Level == 0)
                {
                    if (mProfileRoot == null)
                        return;

                    List<EntryGroup> list = ((EntryGroup)FilterModel.StartMarker).Children;

                    list.Sort(mCpuUsageFilteredComparer);
                    e.Children = list;
                }
                else
                {
                    // Deeper levels copy the group's children into a new list, leaving out those
                    // whose thread IsItemVisible reports true, and sort that copy.
                    EntryGroup f1 = e.Row.Item as EntryGroup;
                    System.Collections.ArrayList tempList =
                        new System.Collections.ArrayList();
                    foreach (EntryGroup entry in f1.Children)
                    {
                        if (MProfile.IsItemVisible(entry.Entry.ThreadId))
                        {
                            continue;
                        }
                        tempList.Add(entry);
                    }
                    tempList.Sort(mCpuUsageFilteredComparer);
                    e.Children = tempList;
                }
            }
        }

        private bool IsThreadExtended(FunctionEntry threadWrap)
        {
            return threadWrap.Rule > 0;
        }

        /// <summary>
        /// Picks the cell handler by aggregation mode, matching the item types GetChildren
        /// produced.
        /// </summary>
        private void mFilteredTreeListEditor_GetCellData(object sender,
														 GetCellDataEventArgs e)
		{
		    if (!CanBeAggregated())
		    {
		        HandleCellData(
		            sender,
		            e);
		    }
		    else
		    {
		        HandleCellDataFiltered(
		            sender,
		            e);
		    }
		}

        /// <summary>
        /// Fills one flat-mode cell from a FunctionEntry by column; rows of other types are left
        /// empty, and errors are logged so painting goes on.
        /// </summary>
        private void HandleCellData(object sender, GetCellDataEventArgs e)
        {
            try
			{
			    FunctionEntry profileData =
                    e.Row.Item as FunctionEntry;

				if (profileData == null)
					return;

                if (e.Column == mTraceGui)
                {
                    long timestamp = profileData.Timestamp;

                    e.CellData.Value =
                        TimeFormatter.Format(
                            timestamp,
                            MProfile.ViewSize);
                }
                else if (e.Column == mTraceCpuTicks)
                {
                    long y = profileData.StartTick;
                    e.CellData.Value = y.ToString(TextResources.Numbers_Format_Number);
                }
                else if (e.Column == mTraceImportantSamples)
                {
                    long smplg = profileData.EndTick;
                    e.CellData.Value = smplg;
                    e.CellData.Value = smplg.ToString(TextResources.Numbers_Format_Number);
                }
                else if (e.Column == mTraceSamples)
                {
                    // Thread id 0 is shown as the UI text resource instead of the number.
                    e.CellData.Value = profileData.ThreadId;

                    if (profileData.ThreadId == 0)
                    {
                        e.CellData.Value = TextResources.TraceAnalyzer_CodeExecution_UI;
                    }
                }
                else if (e.Column == mTraceTimeSpan)
                {
                    e.CellData.Value = profileData.Name;

                    MainForm.FormatCellData(
                        e,
                        profileData,
                        MProfile.ViewOptions);
                }
                else if (e.Column == mTraceType)
                {
                    String value =
                        MainForm.GetWindowTitle(profileData.ThreadId);

                    e.CellData.Value = value;
                    MainForm.ApplySortColumnStyle(e);
                }
                else if (e.Column == mTraceTicks)
                {
                    // Duration is cast to long and formatted against the view size with the
                    // current unit divisor.
                    double cyclus = profileData.Duration;
                    string value = MainForm.FormatTimeRatio((long)cyclus, MProfile.ViewSize, mCycleTimeDivisor);
                    e.CellData.Value = value;
                }
                else if (e.Column == mTraceImportantTicks)
                {
                    e.CellData.Value = profileData.SampleCount
                        .ToString(TextResources.Numbers_Format_Number);
                }

                // Rule colors are applied after the value for every column, so the whole row takes
                // the rule's colors.
                ApplyRuleColors(e, profileData);
            }
		    catch (Exception exc)
		    {
		        MainForm.LogException(exc);
		    }
        }


        /// <summary>
        /// Fills one aggregated cell from an EntryGroup and the FunctionEntry it wraps; rows with
        /// no entry are left blank.
        /// </summary>
        private void HandleCellDataFiltered(object sender, GetCellDataEventArgs e)
		{
            try
            {
                EntryGroup group =
                    e.Row.Item as EntryGroup;

                if (group == null)
                {
                    return;
                }

                bool aggregated = CanBeAggregated();
                GroupNode2 groupNode = group as GroupNode2;
                FunctionEntry threadData = group.Entry;

                if (threadData == null)
                    return;

			    // The thread id is shown only on rows that are not GroupNode2.
			    if (e.Column == mTraceSamples &&
			        groupNode == null)
			    {
			        e.CellData.Value = threadData.ThreadId;

			        if (threadData.ThreadId == 0)
			        {
			            e.CellData.Value = TextResources.TraceAnalyzer_CodeExecution_UI;
			        }
			    }
			    else if (e.Column == mTraceType)
			    {
			        String value =
			            MainForm.GetWindowTitle(threadData.ThreadId);

			        e.CellData.Value = value;
			        MainForm.ApplySortColumnStyle(e);
			    }
			    else if (e.Column == mTraceGui &&
			             aggregated == false)
			    {
			        long timestamp = threadData.Timestamp;

			        e.CellData.Value = TimeFormatter.Format(
			                timestamp, MProfile.ViewSize);
			    }
                else if (e.Column == mTraceTimeSpan)
                {
                    // Rows with no children show the entry name with its formatting, and rows with
                    // children show the profile name; that is null when no ProfileLookup is set.
                    if (group.Children == null || group.Children.Count == 0)
                    {
                        e.CellData.Value = threadData.Name;

                        MainForm.FormatCellData(
                            e,
                            threadData,
                            MProfile.ViewOptions);
                    }
                    else
                    {
                        e.CellData.Value = TraceSession2.Clock.ProfileLookup?.GetName(threadData.ProfileId);
                    }
			    }
                else if (e.Column == mTraceTicks)
                {
                    double cyclus = threadData.Duration;
                    string numbers = MainForm.FormatTimeRatio(
                        (long)cyclus, MProfile.ViewSize, mCycleTimeDivisor);

                    e.CellData.Value = numbers;
                }
			    else if (e.Column == mTraceCpuTicks)
			    {
			        long x = threadData.StartTick;
			        e.CellData.Value = x.ToString(TextResources.Numbers_Format_Number);
			    }
			    else if (e.Column == mTraceImportantSamples)
			    {
			        long smplg = threadData.EndTick;
			        e.CellData.Value = smplg;
			        e.CellData.Value = smplg.ToString(TextResources.Numbers_Format_Number);
			    }
			    else if (e.Column == mTraceImportantTicks)
			    {
			        e.CellData.Value = threadData.SampleCount.ToString(TextResources.Numbers_Format_Number);
			    }
			    else if (e.Column == mTraceName)
			    {
			        // Exact runtime types are compared, so subclasses of these types fall through
			        // to the Method check.
			        System.Type itemType = group.GetType();

			        if (itemType == typeof(TreeRowRef))
			        {
			            e.CellData.Value = null;
			            e.CellData.ShowPreview = false;
			        }
			        else if (itemType == typeof(LeafNode))
			        {
			            // The trigger thread gets its own icon, and only when thread data has been
			            // set through SetOutputData.
			            if (mThreadData != null &&
			                threadData.ThreadId == mThreadData.TriggerThreadId)
			            {
			                e.CellData.Value = Icons.TriggerThread;
			            }
			            else
			            {
			                e.CellData.Value = Icons.Thread;
			            }
			        }
			        else if (itemType == typeof(GroupRow))
			        {
			            e.CellData.Value = Icons.Namespace2;
			        }
			        else if (group.Method != null)
			        {
			            if (group.Method.IsPublic)
			            {
			                e.CellData.Value = Icons.Method;
			            }
			            else
			            {
			                e.CellData.Value = Icons.ProtectedMethod;
			            }
			        }

			        // This column shows only the icon, drawn as a preview without a border.
			        e.CellData.ShowText = false;
			        e.CellData.ShowPreview = true;
			        e.CellData.DrawPreviewBorder = false;
			    }

                // Group styling is applied first and rule colors last, so a rule's fore color wins
                // over the group's gray text.
                PaintCompleteCellFiltered(e);

			    ApplyRuleColors(e, threadData);
			}
		    catch (Exception exc)
		    {
		        MainForm.LogException(exc);
		    }
		}

        /// <summary>
        /// Aggregation is on when either toolbar button is checked; the cell and child handlers
        /// both use this switch.
        /// </summary>
        private bool CanBeAggregated()
        {
            return contextualAggregation.Checked || exclusiveAggregation.Checked;
        }

        /// <summary>
        /// For GroupNode2 rows, sets a bold font and, outside the sort column, a light gray
        /// background, with dark gray text when the group has no children.
        /// </summary>
        private void PaintCompleteCellFiltered(
            GetCellDataEventArgs e)
	    {
	        if (e.Row.Item is GroupNode2)
            {
                GroupNode2 pn =
                    e.Row.Item as GroupNode2;

		        Infralution.Controls.StyleDelta styleDelta = new Infralution.Controls.StyleDelta();
                styleDelta.Font = this.mHighlightStyle;

                if (e.Column !=
                    e.Row.Tree.SortColumn)
		        {
		            if (((EntryGroup)pn).Children.Count == 0)
		            {
		                styleDelta.ForeColor = System.Drawing.Color.DarkGray;
		            }
		            styleDelta.BackColor = System.Drawing.Color.LightGray;
		        }
		        // New Style objects are built from the current ones plus the delta, so the shared
		        // row styles are not changed.
		        e.CellData.EvenStyle = new Infralution.Controls.Style(
		                                   e.CellData.EvenStyle, styleDelta);
		        e.CellData.OddStyle = new Infralution.Controls.Style(
		                                  e.CellData.OddStyle, styleDelta);
		    }
	    }

        /// <summary>
        /// Rebuilds the 9 pt bold Tahoma font scaled by the main form zoom when none is cached or
        /// the zoom has changed; at zoom 1.25 it is 11.25 pt.
        /// </summary>
        private Font mHighlightStyle
        {
            get
            {
                float zoom = (float)MainForm.Instance.PercentageZoom;

                if (mHighlightFont != null &&
                    mListZoomLevel == zoom)
                {
                    return mHighlightFont;
                }
                else
                {
                    mHighlightFont = new Font(
                        "Tahoma",
                        9.0f * zoom,
                        FontStyle.Bold);

                    mListZoomLevel = zoom;
                    return mHighlightFont;
                }
            }
        }

        /// <summary>
        /// The getter gives null unless DataSource is a List&lt;FunctionEntry&gt;; the setter needs
        /// a non-null list, flags whether content exists, resets the aggregated model and rebuilds
        /// the view.
        /// </summary>
        public List<FunctionEntry> Entries
        {
            get
            {
                return mFilteredTreeListEditor.DataSource as List<FunctionEntry>;
            }
            set
            {
                mFilteredTreeListEditor.DataSource = value;

                if (value.Count > 0)
                    mFilteredTreeListEditor.ContentAvailable = true;
                else
                    mFilteredTreeListEditor.ContentAvailable = false;

                mAggregatedModel =  
                    new RuleTreeBinder(mFilteredTreeListEditor);
                mFilteredTreeListEditor.UpdateRows();
                UpdateTreeView();
            }
        }

        /// <summary>
        /// Rules 0 and 1 carry no color; rule 3 gives index 1 among the active profile filters.
        /// </summary>
        private void ApplyRuleColors(GetCellDataEventArgs e, FunctionEntry entry)
        {
            int ruleIndex = -2 + entry.Rule;
            if (ruleIndex < 0)
                return;

            Pelreza.SpeedTrace.TraceProcessing.ProfileFilterEntry filter =
                MProfile.ProfileFilters.GetActiveItem(ruleIndex);

            if (filter != null)
            {
                Color foreColor = ColorTranslator.FromHtml(filter.ColorDisplay);
                Color backColor = ColorTranslator.FromHtml(filter.BackgroundColorDisplay);

                e.CellData.OddStyle = new Infralution.Controls.Style(e.CellData.OddStyle);
                e.CellData.EvenStyle = new Infralution.Controls.Style(e.CellData.EvenStyle);
                e.CellData.OddStyle.ForeColor = foreColor;
                e.CellData.EvenStyle.ForeColor = foreColor;

                // The filter's background is used only when fully opaque; otherwise the row keeps
                // its background and only the text color changes.
                if (backColor.A == 255)
                {
                    e.CellData.OddStyle.BackColor = backColor;
                    e.CellData.EvenStyle.BackColor = backColor;
                }
            }
        }

        /// <summary>
        /// GroupNode2 rows use the rowFocused binding; other rows keep the binding the tree
        /// chooses.
        /// </summary>
        void mFilteredTreeListEditor_GetBinding(
            object sender,
            Infralution.Controls.VirtualTree.GetBindingEventArgs e)
        {
            if (e.Row != null)
            {
                if (e.Row.Item is GroupNode2)
                {
                    e.RowBinding = rowFocused;
                }
            }
        }

        /// <summary>
        /// Any error while moving to the source view is swallowed, so selecting rows never throws
        /// from here.
        /// </summary>
        void mFilteredTreeListEditor_SelectionChanged(object sender, System.EventArgs e)
        {
            try
            {
                this.GotoTraceView();
            }
            catch
            {
            }
        }

		private void GotoTraceView()
		{
		    // Only a single selection moves the source view; multi-selection is left alone.
		    if (mFilteredTreeListEditor.SelectedItem != null &&
                mFilteredTreeListEditor.SelectedItems.Count == 1)
		    {
		        NavigateToSource(null);
		    }
		}

		private void NavigateToSource(object state)
		{
		    // BeginInvoke runs TimerTick2 later on the UI thread, after the selection event has
		    // returned.
		    BeginInvoke(new EventHandler(TimerTick2));
		}

		/// <summary>
		/// Show the function of the selected entry in the source view.
		/// </summary>
		private void TimerTick2(
		    object sender,
            EventArgs e)
		{
			try
			{
			    // A group row resolves to its wrapped entry, otherwise the selected item itself is
			    // tried as a FunctionEntry.
			    FunctionEntry entry;
			    EntryGroup group =
                    mFilteredTreeListEditor.SelectedItem as EntryGroup;

			    if (group != null)
			    {
			        entry = group.Entry;
			    }
			    else
			    {
                    entry =
                        mFilteredTreeListEditor.SelectedItem as FunctionEntry;
			    }

				if (entry != null)
				    Settings.FormMain.SourceView.CurrentFunction =
				        MProfile.ViewOptions.ProfileLookup.FindFunction(entry.ProfileId);
			}
			catch (Exception ex)
			{
				MainForm.LogException(ex);
			}
		}

        /// <summary>
        /// Keeps the comparer's direction and property in step with the clicked column and asks the
        /// profile to reset its filters.
        /// </summary>
        private void m_TreeListEditorCpu_SortColumnChanged(object sender, System.EventArgs e)
        {
            try
            {
                Column sortColumn = mFilteredTreeListEditor.SortColumn;
                ArrayComparer comparer =
                    mCpuUsageFilteredComparer;

                comparer.Direction =
                    mFilteredTreeListEditor
                        .SortColumn.SortDirection == System.ComponentModel.ListSortDirection.Descending ?
                        -1 : 1;

                mCpuUsageFilteredComparer.DataPropertyName =
                    sortColumn.Name.TrimStart('_');

                MProfile.ResetFilters();
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }

        /// <summary>
        /// Stores the entries and rebuilds the tree, going through Invoke when called off the UI
        /// thread; all errors are swallowed.
        /// </summary>
        public void SetEntries(List<FunctionEntry> entries)
        {
            try
            {
                mProfileRoot = entries;

                if (!EnsureCreated())
                    return;

                if (InvokeRequired)
                {
                    Invoke(new EventHandler(UpdateTreeViewHandler));
                }
                else
                {
                    UpdateTreeView();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns true at once when the form is not visible; otherwise it pumps messages up to 10
        /// times with 50 ms sleeps, about half a second, waiting for the handle.
        /// </summary>
        private bool EnsureCreated()
        {
            if (!Visible)
                return true;

            for (int attempt = 0; attempt < 10; attempt++)
            {
                if (Created)
                    return true;

                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }

            return Created;
        }

        private void m_ExportTraceExtented_Click(object sender, EventArgs e)
        {
            mFilteredTreeListEditor_DoubleClick(sender, e);
        }

        /// <summary>
        /// Adds the selected entry's tick range from the input file to the main form; rows that are
        /// not FunctionEntry do nothing.
        /// </summary>
        private void mFilteredTreeListEditor_DoubleClick(object sender, System.EventArgs e)
        {
            try
            {
                FunctionEntry item = mFilteredTreeListEditor.SelectedItem as FunctionEntry;

                if (item == null)
                    return;

                MainForm.AddData(item.StartTick, item.EndTick, null, Program.InputFile);
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }

        /// <summary>
        /// Copies the name only when the selection is an EntryGroup, which is the row type in
        /// aggregated mode.
        /// </summary>
        private void CopyToClipboard(object a, EventArgs b)
        {
            EntryGroup item = mFilteredTreeListEditor.SelectedItem as EntryGroup;

            if (item != null)
            {
                Clipboard.SetText(item.Name);
            }
        }

        /// <summary>
        /// Both aggregation buttons end in the same work: rebuild the model and redraw the rows.
        /// </summary>
        private void toolStripButton1_CheckStateChanged(
            object sender,
            System.EventArgs e)
        {
            toolStripButton4_CheckStateChanged(sender, e);
        }

        private void toolStripButton2_CheckStateChanged(
            object sender,
            System.EventArgs e)
        {
            toolStripButton3_CheckStateChanged(sender, e);
        }

        private void toolStripButton4_CheckStateChanged(
            object sender,
            System.EventArgs e)
        {
            UpdateTreeView();
            mFilteredTreeListEditor.UpdateRows();
        }

        private void toolStripButton3_CheckStateChanged(
            object sender,
            System.EventArgs e)
        {
            UpdateTreeView();
            mFilteredTreeListEditor.UpdateRows();
        }

        private void UpdateTreeViewHandler(object sender, EventArgs e)
        {
            UpdateTreeView();
        }

        /// <summary>
        /// Rebuilds what the tree shows: it sets the columns for the mode, filters mProfileRoot and
        /// loads the result into FilterModel.
        /// </summary>
        private void UpdateTreeView()
        {
            bool aggregated = contextualAggregation.Checked || exclusiveAggregation.Checked;

            // The Estimated column is hidden while aggregating, since grouped rows do not fill it.
            if (aggregated)
            {
                mTraceGui.Active = false;
            }
            else
            {
                mTraceGui.Active = true;
            }

            // If the sort column has just been hidden, sorting falls back to Sampled so the
            // comparer always has an active column.
            if (mFilteredTreeListEditor.SortColumn.Active == false)
            {
                mFilteredTreeListEditor.SortColumn = mTraceTicks;
            }

            if (mProfileRoot == null)
            {
                mFilteredTreeListEditor.UpdateRows();
                return;
            }

            string filterName = 
                "*" + mTextBoxFiltering.Text.ToLower() + "*";

		    bool useFilter = 
                !string.IsNullOrEmpty(filterName.Trim('*')) &&
		        !m_FilterMatchExactCaseToggleButton.Checked;

		    // When no filter applies the pattern is cleared, so only the visibility check remains.
		    if(useFilter == false)
		    {
                filterName = string.Empty;
            }

            List<FunctionEntry> list
                = new List<FunctionEntry>();
            foreach (var entry in mProfileRoot)
            {
                if (MProfile.IsItemVisible(entry.ThreadId)) continue;

                if (useFilter &&
                    !TextMatcher.IsMatch(filterName, entry.Name.ToLower())) continue;

                list.Add(entry);
            }

            // The binder gets the filtered list with both button states, and GetChildren later
            // reads the groups through FilterModel.StartMarker.
            FilterModel.LoadRules(list, contextualAggregation.Checked, exclusiveAggregation.Checked);
            mFilteredTreeListEditor.UpdateRows();
        }

	    /// <summary>
	    /// Wired to the "Go to" menu item; it asks the profile to apply its filters.
	    /// </summary>
	    private void toolStripButton2_Click(object sender, EventArgs e)
	    {
            MProfile.ApplyFilters();
	    }

	    /// <summary>
	    /// The "Export trace information" item marks the selected functions through MarkSelected.
	    /// </summary>
	    private void exportTraceInformationToolStripMenuItem2_Click(object sender, EventArgs e)
	    {
	        OnMarkSelectedClick(sender, e);
	    }

	    /// <summary>
	    /// The "Export trace" item clears the mark on the selected functions.
	    /// </summary>
	    private void exportTraceToolStripMenuItem1_Click(object sender, EventArgs e)
	    {
	        OnUnmarkSelectedClick(sender, e);
	    }
	}
}
