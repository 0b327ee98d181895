/*
 * Edits an ordered list of filter entries in a virtual tree grid; each entry keeps or ignores
 * function calls that match its pattern, module, thread, call number and time ranges. The list
 * `filter` is the single store. Toolbar handlers change it by setting Priority values and then
 * sorting with the priority comparer, and the tree reads it back through the GetChildren,
 * GetCellData and SetCellValue handlers. A synthetic default entry is appended after the real
 * entries, and updateFilterDefinability keeps it opposite to the last defined entry. Entries are
 * loaded from and saved to XML through the migration types, hosts hear of changes through the
 * public events, and the static Timing and Profile supply the time unit and lookup tables for the
 * cell editors.
 */
namespace FilterEditor
{
    using System;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.IO;
    using System.Xml.Serialization;

    using Infralution.Controls.VirtualTree;
    using Pelreza.SpeedTrace.TraceProcessing;
    using Pelreza.SpeedTrace.Migration;

    public partial class FilterEditorControl : UserControl
    {
        /// <summary>
        /// Raised after the commit button completes any pending edit, and after a file chosen in
        /// the load dialog has been read.
        /// </summary>
        public event EventHandler FilterChanged;
        /// <summary>
        /// Raised by the column-chooser toolbar button; the control itself does nothing else on
        /// that click, so the host decides what to refresh.
        /// </summary>
        public event EventHandler RefreshRequested;
        /// <summary>
        /// Raised after the panel is toggled; the sender is null when the panel was just shown and
        /// this control when it was just hidden, so handlers can tell the two apart.
        /// </summary>
        public event EventHandler ExpandedChanged;
        /// <summary>
        /// Raised after a function pattern cell is written, with the stored pattern string (already
        /// defaulted to "*") passed as the sender.
        /// </summary>
        public event EventHandler FunctionPatternChanged;


        /// <summary>
        /// Divisor that turns trace seconds into the unit shown in the time columns; the static
        /// constructor sets it to 1E-3, so a range maximum of 2.0 s is offered as 2000. It is
        /// shared by every instance of the control.
        /// </summary>
        private static double factorTimeValue;
        /// <summary>
        /// Mirrors factorTimeValue: the Timing setter copies its Weight into the factor, while the
        /// static constructor starts this object at Weight 0 and the factor at 1E-3.
        /// </summary>
        private static NamedWeight timing;
        /// <summary>
        /// Static and shared by all instances; supplies the function signature column, module table
        /// and thread table that the cell editors look values up in.
        /// </summary>
        private static KeyStore profile;

        /// <summary>
        /// Ordering applied every time the list or the tree's child list is sorted; the insert and
        /// move handlers only assign Priority values and rely on this sort to put entries in their
        /// new places.
        /// </summary>
        FilterEntryPriorityComparer profileFilterEntryComparer = new FilterEntryPriorityComparer();
        /// <summary>
        /// Holds only the real entries; the default entry is never stored here, so counts and
        /// indices into this list exclude it.
        /// </summary>
        private List<FilterEntry> filter = new List<FilterEntry>();
        /// <summary>
        /// Synthetic last row standing for calls that match no entry; its Included and Excluded
        /// flags are recomputed by updateFilterDefinability and selection of it is cancelled in
        /// contextTree_SelectionChanging.
        /// </summary>
        UnprioritizedFilterEntry defaultFilterEntry = new UnprioritizedFilterEntry();
        /// <summary>
        /// Number of trailing tree rows that are not in the list (the default entry); subtracted
        /// from the row count so renumbering loops stop before that row.
        /// </summary>
        int numberOfFakeRows = 1;

        /// <summary>
        /// Chains to the overload with true.
        /// </summary>
        public FilterEditorControl() : this(true)
        {
            
        }


        public FilterEditorControl(bool showModuleColumn)
        {
            // Builds the designer controls first and then wires the tree events, so every handler
            // finds its controls already created.
            InitializeComponent(true);
        }

        /// <summary>
        /// Setting a weight of 0 stores 0 as the factor; GetCellData then falls back to 1E-3 in its
        /// local copy, while SetCellValue parses with the stored value.
        /// </summary>
        public static NamedWeight Timing
        {
            get
            {
                return timing;
            }
            set
            {
                timing = value;
                factorTimeValue = timing.Weight;
            }
        }

        /// <summary>
        /// The module and thread cases of GetCellData dereference this value without a null check,
        /// so it has to be set before those columns are drawn.
        /// </summary>
        public static KeyStore Profile
        {
            get
            {
                return profile;
            }
            set
            {
                profile = value;
            }
        }

        /// <summary>
        /// The getter returns a new list with the default entry appended, e.g. [A, B, default]. The
        /// setter expects that same shape: it keeps the caller's list object and removes its last
        /// element, so [A, B, default] is stored as [A, B] and the caller's list loses that element
        /// too.
        /// </summary>
        public List<FilterEntry> Filters
        {
            get
            {
                return new List<FilterEntry>(this.filter) { defaultFilterEntry };
            }
            set
            {
                this.filter = value;
                if (this.filter.Count > 0)
                {
                    this.filter.RemoveAt(filter.Count - 1);
                }
                UpdateFilterTree();
            }
        }

        /// <summary>
        /// The new entry is inserted at the selected row's index, or at 0 with no selection, so it
        /// lands before the selection. Included and Excluded are set as opposites from the flag.
        /// </summary>
        public void AddFilter(String functionPattern, Boolean inclued)
        {
            FilterEntry newEntry = new FilterEntry();
            newEntry.FunctionPattern = functionPattern;
            newEntry.Included = inclued;
            newEntry.Excluded = !inclued;
            int selectedRow = 0;
            if (this.contextTree.SelectedRow != null)
            {
                selectedRow = this.contextTree.SelectedRow.ChildIndex;
            }
            // Priorities are then renumbered to match list positions, so the sort inside
            // selectFilterEntry keeps this insert position.
            this.filter.Insert(selectedRow, newEntry);
            updateFilterPriority();

            this.selectFilterEntry(newEntry);
            
        }

        /// <summary>
        /// Recomputes the default entry, then calls selectFilterEntryInvoke synchronously on the
        /// tree's thread with a single null argument, so the list is sorted and rows and buttons
        /// are refreshed without selecting anything.
        /// </summary>
        private void UpdateFilterTree()
        {
            updateFilterDefinability();
            this.contextTree.Invoke(new FilterEntryHandler(this.selectFilterEntryInvoke), new object[1]);
        }

        /// <summary>
        /// Makes each entry's Priority equal its list index, e.g. three entries get 0, 1 and 2.
        /// </summary>
        private void updateFilterPriority()
        {
            for (int i = 0; i < filter.Count; i++)
            {
                filter[i].Priority = i;
            }
        }

        /// <summary>
        /// A Tag of "collapse" means the panel is currently hidden; reusing the click handler flips
        /// it and raises ExpandedChanged as a user click would.
        /// </summary>
        public void ExpandPanel()
        {
            if (btnShowHideDetailPanel.Tag.ToString() == "collapse")
            {
                btnShowHideDetailPanel_Click(null, null);
            }
        }

        /// <summary>
        /// A Tag of "expand" means the panel is visible; the click handler hides it.
        /// </summary>
        public void CollapsePanel()
        {
            if (btnShowHideDetailPanel.Tag.ToString() == "expand")
            {
                btnShowHideDetailPanel_Click(null, null);
            }
        }

        /// <summary>
        /// Opens the tree's own column customization form, whose title is set during
        /// initialization.
        /// </summary>
        public void ShowColumnChooser()
        {
            this.contextTree.ShowColumnCustomizeForm();
        }


       
        /// <summary>
        /// Rebuilds the rows first, then gives the module, time, total time and CPU time columns
        /// each a fresh editor on its own new edit box, replacing the designer editors these
        /// columns shared, before repainting.
        /// </summary>
        public override void Refresh()
        {
            this.UpdateFilterTree();
            this.columnModule.CellEditor = new CellEditor();
            this.columnModule.CellEditor.Control = new Infralution.Controls.UniversalEditBox();
            this.columnTime.CellEditor = new CellEditor();
            this.columnTime.CellEditor.Control = new Infralution.Controls.UniversalEditBox();
            this.columnTotalTime.CellEditor = new CellEditor();
            this.columnTotalTime.CellEditor.Control = new Infralution.Controls.UniversalEditBox();
            this.columnCpuTime.CellEditor = new CellEditor();
            this.columnCpuTime.CellEditor.Control = new Infralution.Controls.UniversalEditBox();
            base.Refresh();
        }

        /// <summary>
        /// The Tag string is the panel state used by the toggle handler; "expand" matches the
        /// visible panel after designer setup. With showModuleColumn false the ancestor-expansion
        /// column is removed. Hiding the root row makes the entries show as a flat top-level list,
        /// and the three data events make the tree virtual, asking this control for rows and cell
        /// values on demand.
        /// </summary>
        void InitializeComponent(bool showModuleColumn)
        {
            InitializeComponent();
            this.btnShowHideDetailPanel.Tag = "expand";
            if (!showModuleColumn)
            {
                contextTree.Columns.Remove(columnFunctionExpand);
            }
            this.contextTree.DataSource = filter;
            this.contextTree.ShowRootRow = false;
            this.btnShowHideDetailPanel.Click += new EventHandler(btnShowHideDetailPanel_Click);
            
            ImageToolStripRenderer2 toolStripRenderer = new ImageToolStripRenderer2(
                new Bitmap(135, 25));
            toolStripRenderer.GripPaintMode = ReleaseChannel.Stable;
            this.toolStrip1.Renderer = toolStripRenderer;

            this.contextTree.GetChildren += new GetChildrenHandler(contextTree_GetChildren);
            this.contextTree.GetCellData += new GetCellDataHandler(contextTree_GetCellData);
            this.contextTree.SetCellValue += new SetCellValueHandler(contextTree_SetCellValue);

            
            this.contextTree.SelectionChanged += new EventHandler(contextTree_SelectionChanged);
            this.contextTree.SelectionChanging += new SelectionChangingHandler(contextTree_SelectionChanging);

            this.contextTree.ContextMenuStrip = contextMenu;

            this.contextTree.ColumnCustomizeFormTitle = "Customize column selection";
        }

        /// <summary>
        /// Supplies rows only for the hidden root: a sorted copy of the list followed by the
        /// default entry, so the default always appears last. Other rows get no children. Any
        /// exception is swallowed and leaves the children unset.
        /// </summary>
        void contextTree_GetChildren(object s, GetChildrenEventArgs e)
        {
            try
            {
                if (e.Row == this.contextTree.RootRow)
                {
                    List<FilterEntry> items = new List<FilterEntry>(this.filter);
                    items.Sort(this.profileFilterEntryComparer);
                    items.Add(defaultFilterEntry);
                    e.Children = items;
                }
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Fills one cell on demand. The time factor is copied into a local, so the fallback to
        /// 1E-3 below never changes the static value.
        /// </summary>
        void contextTree_GetCellData(object s, GetCellDataEventArgs e)
        {
            try
            {
                double factorTimeValue = FilterEditorControl.factorTimeValue;
                FilterEntry filterEntry = e.Row.Item as FilterEntry;
                // Rows whose item is not a FilterEntry get no data.
                if (filterEntry == null) return;

                // The default entry shows its include and exclude flags through the disabled
                // checkbox editor, shows "*" as its function, and has all editors cleared in every
                // other column, so only its derived flags can be seen and nothing can be edited.
                if (filterEntry is UnprioritizedFilterEntry)
                {
                    e.CellData.ToolTip = "Spezialeintrag, entspricht der aktuell gewaehlten Standard-Filterung bei nicht matchenden Funktionsaufrufen.";
                    if (e.Column == columnInclude || e.Column == columnExclude)
                    {
                        if (e.Column == columnInclude)
                        {
                            e.CellData.Value = filterEntry.Included;
                        }
                        else if (e.Column == columnExclude)
                        {
                            e.CellData.Value = filterEntry.Excluded;
                        }
                        e.CellData.Editor = this.cellEditorDisabledCheckbox;
                        return;
                    }
                    else if (e.Column == columnFunction)
                    {
                        e.CellData.Value = "*";
                        
                    }


                    e.CellData.Editor = null;
                    e.CellData.TypeEditor = null;
                    return;
                }

                // Dispatches on the column Name strings assigned in the designer file, so renaming
                // a column there requires matching changes here and in SetCellValue.
                switch (e.Column.Name)
                {
                    // Shows the row's position in the tree rather than a stored value.
                    case "header": e.CellData.Value = e.Row.RowIndex;
                        break;
                    case "include": e.CellData.Value = filterEntry.Included;
                        break;
                    // Reading an excluded entry also clears its ExpandAncestors flag, so the flag
                    // never stays set on an ignored entry once the row is drawn.
                    case "exclude": e.CellData.Value = filterEntry.Excluded;
                        if (filterEntry.Excluded)
                        {
                            filterEntry.ExpandAncestors = false;
                        }
                        break;
                    // Only included entries get a value and the checkbox editor; for other entries
                    // the cell is left empty and cannot be edited.
                    case "expandAncestors": if (filterEntry.Included)
                        {
                            e.CellData.Value = filterEntry.ExpandAncestors;
                            e.CellData.Editor = this.cellEditorCheckbox;
                        }
                        else
                        {
                            e.CellData.Editor = null;
                        }
                        break;
                    // The stored color is an HTML string turned into a Color for a 22x14 preview,
                    // e.g. "#FF0000" gives red; SetCellValue converts it back with ToHtml. Entries
                    // that are not included get no editor.
                    case "color": e.CellData.ShowPreview = true;
                        e.CellData.PreviewSize = new Size(22, 14);
                        if (filterEntry.Included)
                        {
                            e.CellData.Value = System.Drawing.ColorTranslator.FromHtml(filterEntry.ColorDisplay);
                            e.CellData.Editor = this.cellEditorColor;
                        }
                        else
                        {
                            e.CellData.Editor = null;
                        }
                        break;
                    case "backgroundColor": e.CellData.ShowPreview = true;
                        e.CellData.PreviewSize = new Size(22, 14);
                        if (filterEntry.Included)
                        {
                            e.CellData.Value = System.Drawing.ColorTranslator.FromHtml(filterEntry.BackgroundColorDisplay);
                            e.CellData.Editor = this.cellEditorColor;
                        }
                        else
                        {
                            e.CellData.Editor = null;
                        }
                        break;
                    case "functionPattern":
                        // Without a profile, both the pattern editor and the value are left unset
                        // and the cell stays empty.
                        if (profile != null)
                        {
                            e.CellData.TypeEditor = new PatternEditor(profile.FunctionSignatureColumn);
                            e.CellData.Value = filterEntry.FunctionPattern;
                        }
                        break;
                    case "functionPublicPrivate": e.CellData.Value = filterEntry.IsPublicFunction;
                        break;
                    case "module": 
                        // The feature flag decides which module column is offered for lookup and
                        // whether the full stored path or only its file name is shown, e.g. a path
                        // ending in core.dll shows as core.dll in the second branch.
                        if(Profile.ModuleTable != null)
                        {
                            if(FeatureFlags.ActiveFlags.ServerInterfaceMethods)
                            {
                                e.CellData.TypeEditor = new DataColumnLookupEditor(Profile.ModuleTable.Columns["Filename"], true);
                                e.CellData.Value = filterEntry.ModulePath;
                            }
                            else
                            {
                                e.CellData.TypeEditor = new DataColumnLookupEditor(Profile.ModuleTable.Columns["FileNameComplete"], true);
                                e.CellData.Value = Path.GetFileName(filterEntry.ModulePath);    
                            }
                        }
                        else
                        {
                            e.CellData.Value = filterEntry.ModulePath;
                        }
                        
                        break;
                    case "absoluteTime": 
                        // The editor is bounded by the begin and end of the loaded trace, and the
                        // cell shows the string form of the entry's range.
                        DateTime timeBegin = ProgramHost.TraceBounds.TimeBegin;
                        DateTime timeEnd = ProgramHost.TraceBounds.TimeEnd;
                        e.CellData.TypeEditor = new RangeAbsoluteTimeEditor(new RangeBounds(timeEnd, timeBegin));

                        e.CellData.Value = filterEntry.AbsoluteTime.ToString();
                        break;
                    case "totalTime": 
                        // The range maximum is (CycleRate - CycleRateIdle) / Frequency divided by
                        // the factor. With CycleRate 3,000,000, CycleRateIdle 1,000,000, Frequency
                        // 1,000,000 and factor 1E-3 this gives 2.0 / 0.001 = 2000.
                        long cycleRateTotal = ProgramHost.TraceBounds.CycleRate;
                        long cycleRateIdleTotal = ProgramHost.TraceBounds.CycleRateIdle;
                        
                        // A zero weight would divide by zero below, so the local factor falls back
                        // to 1E-3.
                        if (factorTimeValue == 0)
                        {
                            factorTimeValue = 1E-3;
                        }
                        
                        double valueTotal = ((double)cycleRateTotal - (double)cycleRateIdleTotal) / (double) ProgramHost.TraceBounds.Frequency;
                        FilterEntry.RangeTotalTime rangeValue = new FilterEntry.RangeTotalTime();
                        rangeValue.Minimum = 0;
                        rangeValue.Maximum = (valueTotal / factorTimeValue);
                        e.CellData.TypeEditor = new RangeTotalTimeEditor(rangeValue, factorTimeValue);

                        e.CellData.Value = filterEntry.TotalTime.ToString(factorTimeValue);
                        break;
                    case "cpuTime": 
                        // Uses the same trace-wide bound as the total time column but shows and
                        // edits the entry's CPU time range.
                        long cycleRate = ProgramHost.TraceBounds.CycleRate;
                        long cycleRateIdle = ProgramHost.TraceBounds.CycleRateIdle;
                        
                        if (factorTimeValue == 0)
                        {
                            factorTimeValue = 1E-3;
                        }
                        
                        double value = ((double)cycleRate - (double)cycleRateIdle) / (double) ProgramHost.TraceBounds.Frequency;
                        FilterEntry.RangeTotalTime range = new FilterEntry.RangeTotalTime();
                        range.Minimum = 0;
                        range.Maximum = (value / factorTimeValue);
                        e.CellData.TypeEditor = new RangeTotalTimeEditor(range, factorTimeValue);
                        e.CellData.Value = filterEntry.CPUTime.ToString(factorTimeValue);
                        break;

                    // Call numbers are bounded by 0 and the number of function call elements in
                    // the trace, and are offered only when a profile is set.
                    case "callNumber": if (profile != null)
                        {
                            FilterEntry.RangeCallNumber rangeCall = new FilterEntry.RangeCallNumber();
                            rangeCall.Minimum = 0;
                            rangeCall.Maximum = ProgramHost.TraceBounds.FunctionCall.NumElements;
                            e.CellData.TypeEditor = new RangeCallNumberEditor(
                                rangeCall);
                            e.CellData.Value = filterEntry.CallNumber.ToString();
                        }
                        break;

                    case "thread": 
                        // A thread of -1 means any thread and is shown as an empty cell;
                        // SetCellValue maps an empty or "*" value back to -1.
                        if (filterEntry.Thread == -1)
                        {
                            e.CellData.Value = "";
                        }
                        else
                        {
                            e.CellData.Value = filterEntry.Thread;
                        }
                        if (Profile.ThreadTable != null)
                        {
                            e.CellData.TypeEditor = new DataLookupEditor(Profile.ThreadTable.Columns["ULongName"], true);
                            // Null values are allowed in the edit box so that clearing the cell
                            // can pass through to SetCellValue and become "any thread".
                            Infralution.Controls.UniversalEditBox uEdit = e.CellData.Editor.Control as Infralution.Controls.UniversalEditBox;
                            if (uEdit != null)
                            {
                                uEdit.AllowNullValues = true;
                            }
                        } 
                        break;

                    case "functionArguments":
                        e.CellData.Value = filterEntry.FunctionArguments;
                        break;
                    case "functionResult":
                        e.CellData.Value = filterEntry.FunctionResult;
                        break;

                }
            }
            catch (Exception exc)
            {
                // Failures are passed on to GetChildren(Exception), and the cell keeps whatever
                // was set before the failure.
                this.GetChildren(exc);
            }
        }

        /// <summary>
        /// Writes an edited cell back into the entry. ArgumentException failures show their own
        /// message and cancel the edit; any other failure shows a generic message and cancels too.
        /// After a successful write, a pending edit is completed and the entry is reselected.
        /// </summary>
        void contextTree_SetCellValue(object s, SetCellValueEventArgs e)
        {
            try
            {
                FilterEntry filterEntry = e.Row.Item as FilterEntry;
                if (filterEntry == null) return;

                switch (e.Column.Name)
                {
                    // Checking Keep clears Ignore, but unchecking only clears Keep, so an entry
                    // can end up with neither flag; updateFilterDefinability skips such entries.
                    // The tree update afterwards recomputes the default entry.
                    case "include": if ((bool)e.NewValue == true)
                        {
                            filterEntry.Included = true;
                            filterEntry.Excluded = false;
                        }
                        else
                        {
                            filterEntry.Included = false;
                        }
                        this.UpdateFilterTree();
                        break;

                    // Mirrors the include case: checking Ignore clears Keep, unchecking leaves
                    // Keep unchanged.
                    case "exclude": if ((bool)e.NewValue == true)
                        {
                            filterEntry.Excluded = true;
                            filterEntry.Included = false;
                        }
                        else
                        {
                            filterEntry.Excluded = false;
                        }
                        this.UpdateFilterTree();
                        break;

                    // Colors are accepted only on included entries; other edits are cancelled,
                    // matching the missing editor in GetCellData.
                    case "color": if (filterEntry.Included)
                        {
                            System.Drawing.Color newColor = (System.Drawing.Color)e.NewValue;
                            filterEntry.ColorDisplay = System.Drawing.ColorTranslator.ToHtml(newColor);
                        }
                        else
                        {
                            e.Cancel = true;
                        }
                        break;

                    case "backgroundColor": if (filterEntry.Included)
                        {
                            System.Drawing.Color newColor = (System.Drawing.Color)e.NewValue;
                            filterEntry.BackgroundColorDisplay = System.Drawing.ColorTranslator.ToHtml(newColor);
                        }
                        else
                        {
                            e.Cancel = true;
                        }
                        break;

                    // Ancestor expansion is accepted only on included entries; other edits are
                    // cancelled.
                    case "expandAncestors": if (filterEntry.Included)
                        {
                            filterEntry.ExpandAncestors = (bool)e.NewValue;
                        }
                        else
                        {
                            e.Cancel = true;
                        }
                        break;

                    case "functionPublicPrivate":
                        // The editor value is cast directly to the FunctionType enum, so it must
                        // already be of that type.
                        filterEntry.IsPublicFunction = (ProfileFilterEntry.FunctionType)e.NewValue;
                        break;
                    case "functionPattern": 
                        string newValPat = (string)e.NewValue;
                        // An empty or null pattern is stored as "*", the same text the default
                        // entry shows.
                        if(newValPat == null || newValPat.Length == 0)
                        {
                            newValPat = "*";
                        }
                        filterEntry.FunctionPattern = newValPat;
                        if (this.FunctionPatternChanged != null)
                        {
                            this.FunctionPatternChanged(newValPat, e);
                        }
                        break;
                    case "module":
                        string newValModule = (string)e.NewValue;
                        filterEntry.ModulePath = newValModule;
                        break;
                    case "thread": 
                        // Null is treated as an empty string. Trimmed "*" or empty becomes -1 (any
                        // thread), other strings go through int.Parse, e.g. " 12 " gives 12, and
                        // non-string values from the lookup editor are unboxed as int. A
                        // non-numeric string throws FormatException, which lands in the generic
                        // handler.
                        object oldValue = e.NewValue;
                        if(e.NewValue == null)
                        {
                            oldValue = "";
                        }
                        if (oldValue is string)
                        {
                            string value = (string)oldValue;
                            if (value.Trim() == "*" || value.Trim() == "")
                            {
                                filterEntry.Thread = -1;
                            }
                            else
                            {
                                filterEntry.Thread = int.Parse(value);
                            }
                        }
                        else 
                        {
                            filterEntry.Thread = (int)oldValue;
                        }
                        break;


                    case "absoluteTime": 
                        // Takes a range object from the editor as is, or parses typed text against
                        // the trace bounds.
                        if ((e.NewValue) is FilterEntry.RangeAbsoluteTime)
                        {
                            filterEntry.AbsoluteTime = (FilterEntry.RangeAbsoluteTime)e.NewValue;
                        }
                        else
                        {
                            string newValS = (string)e.NewValue;
                            filterEntry.AbsoluteTime = FilterEntry.RangeAbsoluteTime.Parse(newValS, ProgramHost.TraceBounds.TimeEnd, ProgramHost.TraceBounds.TimeBegin);    
                        }
                        break;
                    case "totalTime":
                        string newValTotalTime= (string)e.NewValue;
                        // Parses with the static factor, the same divisor the cell text was
                        // formatted with when that factor is non-zero.
                        filterEntry.TotalTime = FilterEntry.RangeTotalTime.Parse(newValTotalTime, factorTimeValue);
                        break;
                    case "cpuTime":
                        string newValCPUTime = (string)e.NewValue;
                        filterEntry.CPUTime = FilterEntry.RangeTotalTime.Parse(newValCPUTime, factorTimeValue);
                        break;
                    case "callNumber":
                        string newVal = (string)e.NewValue;
                        // Parse failures reach the catch blocks below, which cancel the edit.
                        filterEntry.CallNumber = FilterEntry.RangeCallNumber.Parse(newVal);
                        break;
                    case "functionArguments":
                        string newValArgument = (string)e.NewValue;
                        filterEntry.FunctionArguments = newValArgument;
                        break;
                    case "functionResult":
                        string newValResult = (string)e.NewValue;
                        filterEntry.FunctionResult = newValResult;
                        break;
                }

                if (this.contextTree.EditRow != null)
                {
                    // Completes an edit still open on another cell, so its value is written before
                    // the rows are rebuilt by the reselect.
                    this.contextTree.CompleteEdit();
                }


                // The reselect is posted to the tree with BeginInvoke, so it runs on the UI
                // thread once the current handler returns. This lets the current edit finish
                // before the rows are rebuilt.
                this.contextTree.BeginInvoke(new FilterEntryHandler(this.selectFilterEntry), new object[] { filterEntry });
            }
            catch (ArgumentException exc)
            {
                // ArgumentException messages are shown directly to the user.
                MessageBox.Show(this, exc.Message, "Error...", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }
            catch (Exception exc)
            {
                // The dialog caption comes from the designer edit box's TextErrorCaption; the
                // exception is passed on and the edit is cancelled.
                DialogResult result = MessageBox.Show(this, "Error...", this.textBox1.TextErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                GetChildren(exc);
                e.Cancel = true;
            }
        }




        /// <summary>
        /// Completes any pending cell edit first, so the last typed value is stored before hosts
        /// read Filters; FilterChanged is raised whatever CompleteEdit returned.
        /// </summary>
        void btnCommit_Click(object sender, EventArgs e)
        {
            bool success = this.contextTree.CompleteEdit();
            if(this.FilterChanged != null)
            {
                this.FilterChanged(sender, e);
            }
        }

        /// <summary>
        /// Only forwards the click to RefreshRequested subscribers.
        /// </summary>
        void cmdContextTree_Click(object sender, EventArgs e)
        {
            if(this.RefreshRequested != null)
            {
                this.RefreshRequested(sender, e);
            }
        }

        /// <summary>
        /// The Tag string holds the state: "expand" means visible and "collapse" means hidden, and
        /// any other value leaves everything unchanged. The image, the content panel and the commit
        /// strip are switched together.
        /// </summary>
        void btnShowHideDetailPanel_Click(object sender, EventArgs e)
        {
            if (btnShowHideDetailPanel.Tag.ToString() == "collapse")
            {
                btnShowHideDetailPanel.Tag = "expand";
                btnShowHideDetailPanel.Image = ToolStripImages.arrowup;
                panelContent.Visible = true;
                toolStrip2.Visible = true;

                if (this.ExpandedChanged != null)
                {
                    this.ExpandedChanged(null, e);
                }

            }
            else if (btnShowHideDetailPanel.Tag.ToString() == "expand")
            {
                btnShowHideDetailPanel.Tag = "collapse";
                btnShowHideDetailPanel.Image = ToolStripImages.arrowdown;
                panelContent.Visible = false;
                toolStrip2.Visible = false;

                if (this.ExpandedChanged != null)
                {
                    this.ExpandedChanged(this, e);
                }
            }
        }

        /// <summary>
        /// Keeps the commit strip centered, e.g. width 800 and strip width 84 give Left = 400 - 42
        /// = 358.
        /// </summary>
        void FilterEditorControl_SizeChanged(object sender, EventArgs e)
        {
            this.toolStrip2.Left = this.Width/2 - this.toolStrip2.Width/2;
        }

        /// <summary>
        /// Adds an empty entry before the selected row, or at the end when nothing is selected,
        /// then focuses the new row and opens its first cell for editing. Failures are swallowed.
        /// </summary>
        private void tbtnAddBefore_Click(Object sender, EventArgs e)
        {
            try
            {
                FilterEntry filterEntry = new FilterEntry();
                if (this.contextTree.SelectedRow == null)
                {
                    // note, does not work the other way around
                    filterEntry.Priority = this.filter.Count + 1;

                    // Its priority exceeds the existing ones, so the sort keeps it last.
                    this.filter.Add(filterEntry);

                    // Selection is cleared and rows rebuilt so the tree has a row for the new
                    // entry before it is focused.
                    this.contextTree.SelectedItem = null;
                    this.contextTree.UpdateRows();
                    this.contextTree.FocusRow = contextTree.RootRow.ChildRow(filterEntry);
                    bool debuge3 = this.contextTree.EditFirstCellInFocusRow();
                                        

                    this.UpdateFilterTree();
                    return;
                }
                // The new entry takes the selected index + 1 and every row from the selection on
                // is pushed to index + 2, so after sorting the new entry sits just before the
                // selected one. With the selection at index 2: new entry 3, old row 2 becomes 4,
                // old row 3 becomes 5.
                filterEntry.Priority = this.contextTree.SelectedRow.ChildIndex + 1;
                this.filter.Add(filterEntry);
                int selectedIndex = contextTree.SelectedRow.ChildIndex;
                // Stops before the default row, so its priority is never changed.
                for (int i = selectedIndex;
                    i < this.contextTree.RootRow.NumChildren - this.numberOfFakeRows;
                    i++)
                {
                    Row nextRow = this.contextTree.RootRow.ChildRowByIndex(i);
                    if (nextRow != null)
                    {
                        if (nextRow.Item != null)
                        {
                            ((FilterEntry)nextRow.Item).Priority = i + 2;
                        }
                    }
                }


                // Sorting applies the new priorities before the rows are rebuilt and the new entry
                // is focused.
                filter.Sort(this.profileFilterEntryComparer);

                this.contextTree.SelectedItem = null;
                this.contextTree.UpdateRows();
                this.contextTree.FocusRow = contextTree.RootRow.ChildRow(filterEntry);
                bool debuge = this.contextTree.EditFirstCellInFocusRow();
                this.UpdateFilterTree();

                
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Removes each selected entry. The default entry is not in the list, so Remove returns
        /// false for it and it stays. Failures are swallowed.
        /// </summary>
        private void btnDelete_Click(Object sender, EventArgs e)
        {
            try
            {
                foreach(object obj in this.contextTree.SelectedItems)
                {
                    bool success = this.filter.Remove((obj as FilterEntry));
                }
            
                this.UpdateFilterTree();

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Each selected row gets ChildIndex + 2, and the row after the last selected one gets the
        /// smallest selected index + 1, so sorting moves that row above the block. With rows 1 and
        /// 2 selected: they become 3 and 4, row 3 becomes 2, and the order is 0, 3, 1, 2. The
        /// button is disabled when the block already ends at the last real entry.
        /// </summary>
        private void tbtnMoveDown_Click(Object sender, EventArgs e)
        {
            try
            {
                {   
                    int index = int.MaxValue;
                    int maxIndex = 0;
                    foreach (Row tmpRow in this.contextTree.SelectedRows)
                    {
                        if (tmpRow.ChildIndex < index)
                        {
                            index = tmpRow.ChildIndex;
                            
                        }
                        if (tmpRow.ChildIndex > maxIndex)
                        {
                            maxIndex = tmpRow.ChildIndex;
                        }
                        (tmpRow.Item as FilterEntry).Priority = tmpRow.ChildIndex + 2;
                    }
                    (this.contextTree.RootRow.ChildRowByIndex(maxIndex + 1).Item as FilterEntry).Priority = index + 1;
                    



                    // The sort does the actual reordering; the tree update then rebuilds the rows.
                    filter.Sort(this.profileFilterEntryComparer);
                }

                this.UpdateFilterTree();
            
            
            }

            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Each selected row keeps its ChildIndex as priority, and the row just above the block
        /// gets the largest selected index + 1, so sorting moves it below the block. With rows 2
        /// and 3 selected: row 1 becomes 4 and the order is 0, 2, 3, 1. The button is disabled when
        /// the first row is selected.
        /// </summary>
        private void tbtnMoveUp_Click(Object sender, EventArgs e)
        {
            try
            {
                {
                    int index = int.MaxValue; // the smallest index in the group
                    int maxIndex = 0; // the biggest index in the group
                    foreach (Row tmpRow in this.contextTree.SelectedRows)
                    {
                        if (tmpRow.ChildIndex < index)
                        {
                            index = tmpRow.ChildIndex;

                        }
                        if (tmpRow.ChildIndex > maxIndex)
                        {
                            maxIndex = tmpRow.ChildIndex;
                        }
                        (tmpRow.Item as FilterEntry).Priority = tmpRow.ChildIndex;
                    }
                    (this.contextTree.RootRow.ChildRowByIndex(index - 1).Item as FilterEntry).Priority = maxIndex + 1;

                    // The sort applies the swapped priorities before the tree update.
                    filter.Sort(this.profileFilterEntryComparer);
                    
                }

                this.UpdateFilterTree();
                
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// FilterChanged is raised only after a file was chosen and read; a failure shows a file
        /// access message instead.
        /// </summary>
        private void tbtnLoad_Click(object sender, EventArgs e)
        {
            try
            {

                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Filter = "XML Files (*.xml)|*.xml";
                dialog.FileName = "";
                dialog.CheckFileExists = true;
                dialog.CheckPathExists = true;

                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    this.LoadFilters(dialog.FileName);

                    if (this.FilterChanged != null)
                    {
                        this.FilterChanged(this, new EventArgs());
                    }
                }

            }
            catch (Exception exc)
            {
                this.GetChildren(exc);
                Dialogs.ShowInformation("We are sorry, given file does not exist or cannot be accessed....",
                    "File access...");
            }
        }

        /// <summary>
        /// A missing path returns with the list unchanged. Otherwise the list is cleared first and
        /// each stored entry is copied field by field, with priorities numbered 1, 2, 3... in file
        /// order. If reading fails part way, the entries read so far stay in the list and a message
        /// is shown.
        /// </summary>
        public void LoadFilters(string path)
        {
            if (!File.Exists(path))
            {
                return;
            }
            try
            {
                this.filter.Clear();
                Pelreza.SpeedTrace.Migration.TraceFilterV1_3.TraceFilter profile;
                profile = Pelreza.SpeedTrace.Migration.FilterConverter.LoadOutput(path);
                    
               
                foreach (Pelreza.SpeedTrace.Migration.TraceFilterV1_3.TraceFilterTraceFilterEntry tmpEntry in profile.TraceFilterEntry)
                {
                    FilterEntry profileEntry = new FilterEntry();
                    profileEntry.Included = tmpEntry.Included;
                    profileEntry.Excluded = tmpEntry.Excluded;
                    profileEntry.FunctionPattern = tmpEntry.FunctionPattern;
                    profileEntry.ModulePath = tmpEntry.ModulePath;
                    profileEntry.CallNumber.Minimum = tmpEntry.RangeCallNumber.Minimum;
                    profileEntry.CallNumber.Maximum = tmpEntry.RangeCallNumber.Maximum;
                    profileEntry.AbsoluteTime.Minimum = tmpEntry.RangeAbsoluteTime.Minimum;
                    profileEntry.AbsoluteTime.Maximum = tmpEntry.RangeAbsoluteTime.Maximum;
                    profileEntry.TotalTime.Minimum = tmpEntry.RangeTotalTime.Minimum;
                    profileEntry.TotalTime.Maximum = tmpEntry.RangeTotalTime.Maximum;
                    profileEntry.ColorDisplay = tmpEntry.ColorDisplay;
                    profileEntry.BackgroundColorDisplay = tmpEntry.BackgroundColorDisplay;
                    profileEntry.ExpandAncestors = tmpEntry.ExpandAncestores;
                    // The stored thread is a ulong; the unchecked cast turns 4294967295 back into
                    // -1 (any thread), reversing the cast used when saving.
                    profileEntry.Thread = (int)tmpEntry.Thread;
                    profileEntry.FunctionArguments = tmpEntry.FunctionArguments;
                    profileEntry.FunctionResult = tmpEntry.FunctionResult;

                    filter.Add(profileEntry);
                    profileEntry.Priority = filter.Count;

                    // The function type is stored as the enum member's name; an unknown name
                    // throws and is reported through the catch below.
                    profileEntry.IsPublicFunction = (ProfileFilterEntry.FunctionType)Enum.Parse(typeof(ProfileFilterEntry.FunctionType), tmpEntry.IsPublicFunction);

                }


                this.UpdateFilterTree();
            }
            catch (Exception exc)
            {
                this.GetChildren(exc);
                DialogResult result = Dialogs.ShowInformation("We are sorry, given filter is corrupted or cannot be loaded...",
                    "Filter laden...");
            }
        }



        /// <summary>
        /// Saving runs only when the dialog returns OK; failures show a save message.
        /// </summary>
        private void tbtnSave_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.Filter = "XML Files (*.xml)|*.xml";
                dialog.CheckPathExists = true;
                

                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    this.SaveFilters(dialog.FileName);
                }

            }
            catch (Exception exc)
            {
                this.GetChildren(exc);
                Dialogs.ShowInformation("We are sorry, given filter is corrupted or cannot be saved...",
                    "Filter save...");
            }
        }

        /// <summary>
        /// Writes only the real entries; the default entry is derived and is rebuilt after loading.
        /// Each entry's fields are copied into the serializable migration types.
        /// </summary>
        public void SaveFilters(string path)
        {
            try
            {
                Pelreza.SpeedTrace.Migration.TraceFilterV1_3.TraceFilter traceFilter = Pelreza.SpeedTrace.Migration.FilterConverter.CreateDefaultTraceFilter();
                traceFilter.TraceFilterEntry = new Pelreza.SpeedTrace.Migration.TraceFilterV1_3.TraceFilterTraceFilterEntry[filter.Count];

                int counter = 0;
                foreach (FilterEntry profileEntry in filter)
                {
                    Pelreza.SpeedTrace.Migration.TraceFilterV1_3.TraceFilterTraceFilterEntry tmpEntry = new Pelreza.SpeedTrace.Migration.TraceFilterV1_3.TraceFilterTraceFilterEntry();
                    traceFilter.TraceFilterEntry[counter] = tmpEntry;

                    tmpEntry.Included = profileEntry.Included;
                    tmpEntry.Excluded = profileEntry.Excluded;
                    // -1 (any thread) is cast through uint, so it is written as 4294967295;
                    // LoadFilters casts it back to -1.
                    tmpEntry.Thread = (ulong)(uint)profileEntry.Thread;
                    tmpEntry.FunctionPattern = profileEntry.FunctionPattern;
                    tmpEntry.ModulePath = profileEntry.ModulePath;
                    tmpEntry.RangeCallNumber = new Pelreza.SpeedTrace.Migration.TraceFilterV1_3.TraceFilterTraceFilterEntryRangeCallNumber();
                    tmpEntry.RangeCallNumber.Minimum = profileEntry.CallNumber.Minimum;
                    tmpEntry.RangeCallNumber.Maximum = profileEntry.CallNumber.Maximum;
                    tmpEntry.RangeAbsoluteTime = new Pelreza.SpeedTrace.Migration.TraceFilterV1_3.TraceFilterTraceFilterEntryRangeAbsoluteTime();
                    tmpEntry.RangeAbsoluteTime.Minimum = profileEntry.AbsoluteTime.Minimum;
                    tmpEntry.RangeAbsoluteTime.Maximum = profileEntry.AbsoluteTime.Maximum;
                    tmpEntry.RangeTotalTime = new Pelreza.SpeedTrace.Migration.TraceFilterV1_3.TraceFilterTraceFilterEntryRangeTotalTime();
                    tmpEntry.RangeTotalTime.Minimum = profileEntry.TotalTime.Minimum;
                    tmpEntry.RangeTotalTime.Maximum = profileEntry.TotalTime.Maximum;

                    tmpEntry.BackgroundColorDisplay = profileEntry.BackgroundColorDisplay;
                    tmpEntry.ColorDisplay = profileEntry.ColorDisplay;
                    tmpEntry.ExpandAncestores = profileEntry.ExpandAncestors;
                    tmpEntry.FunctionArguments = profileEntry.FunctionArguments;
                    tmpEntry.FunctionResult = profileEntry.FunctionResult;
                    tmpEntry.IsPublicFunction = profileEntry.IsPublicFunction.ToString();
                    counter++;
                }
                // write filter, if objects in it, otherwise remove the file
                if (0 < filter.Count)
                {
                    // The serializer writes to the writer's underlying stream, and closing the
                    // writer closes the file.
                    XmlSerializer xml = new XmlSerializer(traceFilter.GetType());
                    StreamWriter stream = new StreamWriter(path);
                    xml.Serialize(stream.BaseStream, traceFilter);
                    stream.Close();
                }
                else if(File.Exists(path))
                {
                    // With no entries, an existing file at the path is deleted instead of an empty
                    // filter being written.
                    File.Delete(path);
                }
                
            }
            catch (Exception exc)
            {
                this.GetChildren(exc);
                DialogResult result = Dialogs.ShowInformation("We are sorry, given filter is corrupted or cannot be saved...",
                    "Filter save...");
            }
        }


        /// <summary>
        /// Button states follow the selection, so move and delete are enabled only when they can
        /// apply.
        /// </summary>
        private void contextTree_SelectionChanged(object sender, EventArgs e)
        {
            this.enableMoveUpDown();
        }

        /// <summary>
        /// Cancels any selection that starts or ends on the default row, so that entry cannot be
        /// selected, moved or deleted through the toolbar.
        /// </summary>
        private void contextTree_SelectionChanging(object sender, SelectionChangingEventArgs e)
        {
            if (e.StartRow != null)
            {
                if (e.StartRow.Item is UnprioritizedFilterEntry)
                {
                    e.Cancel = true;
                }
            }

            if (e.EndRow != null)
            {
                if (e.EndRow.Item is UnprioritizedFilterEntry)
                {
                    e.Cancel = true;
                }
            }
       }

        private void contextTree_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Delete)
                {
                    foreach (FilterEntry filterEntry in this.contextTree.SelectedItems)
                    {
                        bool success = this.filter.Remove(filterEntry);
                    }
                    this.contextTree.UpdateRows();
                }

            }
            catch (Exception)
            {
                ;
            }
        }


        private void GetChildren(Exception exc)
        {
        }

        private void addFilterEntrySilently(String functionPattern, int priorityAndPos)
        {
            FilterEntry filterEntry = new FilterEntry();
            if (priorityAndPos != 0)
            {
                this.filter.Insert(priorityAndPos, filterEntry);
            }
            else
            {
                this.filter.Add(filterEntry);    
            }
            filterEntry.Priority = this.filter.Count;
            
            this.enableMoveUpDown();
        }

        private void removeSelectedFilterEntry()
        {
            if (this.contextTree.SelectedRow != null)
            {
                filter.RemoveAt(this.contextTree.SelectedRow.ChildIndex);
                this.contextTree.UpdateRows();
            }
        }

        /// <summary>
        /// Same as UpdateFilterTree but passes the entry to select; the Invoke runs synchronously
        /// on the tree's thread.
        /// </summary>
        private void selectFilterEntry(object withObj)
        {
            
            updateFilterDefinability();
            this.contextTree.Invoke(new FilterEntryHandler(this.selectFilterEntryInvoke), new object[] { withObj });
        }

        

        /// <summary>
        /// Scans from the end for the last entry with Keep or Ignore set and makes the default the
        /// opposite. For [keep A, ignore B, neither C], B is found and the default becomes Keep. An
        /// empty list, or one with no defined entry, makes the default Keep.
        /// </summary>
        private void updateFilterDefinability()
        {
            if (filter.Count > 0)
            {
                FilterEntry lastDefined = null;
                for (int i = this.filter.Count - 1; i >= 0; i--)
                {
                    FilterEntry curFilterEntry = this.filter[i];
                    if (curFilterEntry.Included || curFilterEntry.Excluded)
                    {
                        lastDefined = curFilterEntry;
                        break;
                    }
                }
                if (lastDefined != null)
                {
                    this.defaultFilterEntry.Included = !lastDefined.Included;
                    this.defaultFilterEntry.Excluded = !this.defaultFilterEntry.Included;
                }
                else
                {
                    this.defaultFilterEntry.Included = true;
                    this.defaultFilterEntry.Excluded = false;
                }
            }
            else
            {
                this.defaultFilterEntry.Included = true;
                this.defaultFilterEntry.Excluded = false;
            }
        }

        /// <summary>
        /// Sorts the list by priority, rebuilds the rows, refreshes button states and, when an
        /// entry is passed and has a row, focuses, scrolls to and selects it. Failures are
        /// swallowed.
        /// </summary>
        private void selectFilterEntryInvoke(object withObj)
        {
            try
            {
                this.filter.Sort(this.profileFilterEntryComparer);
                this.contextTree.UpdateRows();
                this.enableMoveUpDown();
                if (withObj != null)
                {
                    Row row = contextTree.RootRow.ChildRow(withObj);
                    if (row != null)
                    {
                        this.contextTree.FocusRow = row;
                        
                        row.EnsureVisible();
                        this.contextTree.SelectedRow = row;

                    }
                }
            }
            catch (Exception)
            {
                ;
            }
        }

        /// <summary>
        /// Delete is enabled whenever something is selected in a non-empty list. Down needs a real
        /// entry after the last selected row, and up needs the first selected row to be past index
        /// 0. With 3 entries and row 2 selected, down is off and up is on.
        /// </summary>
        private void enableMoveUpDown()
        {
            if (this.filter.Count == 0 ||
                this.contextTree.SelectedItems.Count == 0)
            {
                this.tbtnMoveUp.Enabled = false;
                this.tbtnMoveDown.Enabled = false;
                this.tbtnDelete.Enabled = false;
                return;

            }
            else
            {
                this.tbtnDelete.Enabled = true;
            }
            int minIndex = 0;
            int maxIndex = 0;
            this.minMaxSelectedIndices(ref minIndex, ref maxIndex);
            if (maxIndex + 1 < this.filter.Count)
            {
                this.tbtnMoveDown.Enabled = true;
            }
            else
            {
                this.tbtnMoveDown.Enabled = false;
            }

            if ((minIndex > 0) &&
                (minIndex + 1 <= this.filter.Count))
            {
                this.tbtnMoveUp.Enabled = true;
            }
            else
            {
                this.tbtnMoveUp.Enabled = false;
            }
            
            
        }

        /// <summary>
        /// Starts from the extreme int values so any selected index replaces them; with no
        /// selection they stay at MaxValue and MinValue, which is why enableMoveUpDown only calls
        /// this with a selection.
        /// </summary>
        private void minMaxSelectedIndices(ref int minIndex, ref int maxIndex)
        {
            minIndex = int.MaxValue;
            maxIndex = int.MinValue;
            foreach (Row tmpRow in this.contextTree.SelectedRows)
            {
                if (tmpRow.ChildIndex < minIndex)
                {
                    minIndex = tmpRow.ChildIndex;

                }
                if (tmpRow.ChildIndex > maxIndex)
                {
                    maxIndex = tmpRow.ChildIndex;
                }
            }
        }


        /// <summary>
        /// Removes every real entry; the tree update then resets the default entry to Keep, since
        /// the list is empty.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            this.filter.Clear();
            this.UpdateFilterTree();
        }

    }
}
