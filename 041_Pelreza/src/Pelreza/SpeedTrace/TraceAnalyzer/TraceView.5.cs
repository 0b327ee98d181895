using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.Migration.AnnotationV1_0;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.TraceAnalyzer.ControlLibrary;
using Pelreza.SpeedTrace.TraceProcessing;
using TraceViewer;
using WeifenLuo.WinFormsUI.Docking;


namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class TraceView : DockContent, ITraceView, IContextMenuHandler
    {
        #region Public Methods 

        /// <summary>
        /// Shows the given trace in this view.
        /// </summary>
        /// <param name="source">The trace to show.</param>
        /// <param name="hasFeaturesAspect">True if only the features aspect was recorded.</param>
        /// <param name="sortColumn">The column to sort by if only the features aspect was recorded.</param>
        public void ShowTrace(TraceData source, bool hasFeaturesAspect, Column sortColumn) {
            TabText = ResourceStrings.TraceView;

            // The view's state is reset on every call, so the bookmarks, the navigation history
            // and the column layout of a previous trace are not kept.
            {
                // initialize list of bookmarks from previous measurement to nothing
                allItems.Clear();

                navigationStack.Clear();
                columnLayout.Clear();

                backButton.Enabled = false;
                openButton.Enabled = false;
                columnMenuButton.Enabled = false;
                columnMenuButton.DropDownItems.Clear();
            }
            viewMode = ViewMode.Default2;
            lastFoundItem = null;
            sortState = new TraceNodeComparer();

            currentItem = source.RootNode;
            // The root becomes the bottom of the navigation stack, so the user can always step
            // back to it.
            navigationStack.Push(currentItem);

            dataTable = source.DataTable;

            currentSource = source;

            // With AutoIncrease the callee column only ever grows, so it is set back to its
            // minimum width here and laid out again to fit the new trace.
            if (calleeColumn.AutoSizePolicy == ColumnAutoSizePolicy.AutoIncrease) {
                calleeColumn.Width = calleeColumn.MinWidth;
                traceTree.PerformLayout();
            }
            filterEntries.Entries = new List<FilterEntry>();

            // default sorting order is the timestamp order
            // we need to specify a sort order for the virtual data, otherwise the virtual tree is not able to sort
            if(!hasFeaturesAspect)
            {
                traceTree.SortColumn = defaultSortColumn;
                // The comparer takes the same column as the tree, so the tree's sort indicator and
                // the order of the children stay in agreement.
                sortState.ColumnName = traceTree.SortColumn.Name;
                sortState.Direction = 1;
                // Sorts the children once, in ascending order, so that the rows appear in that
                // order before the user clicks a column header.
                currentSource.RootNode.SortChildren(sortState, false);
            }
            else
            {
                traceTree.SortColumn = traceTree.Columns[sortColumn.Name];
                traceTree.SortColumn.SortDirection = traceTree.Columns[sortColumn.Name].SortDirection;
                sortState.ColumnName = traceTree.SortColumn.Name;
                // Maps the tree's sort direction onto the comparer's sign: -1 for descending, 1
                // for ascending.
                sortState.Direction = traceTree.SortColumn.SortDirection == ListSortDirection.Descending
                    ? -1
                    : 1;
            }

            try
            {
                // Usermarks are applied only when more than the features aspect was recorded. An
                // error while applying them is logged and the rest of the trace is still shown.
                if (!hasFeaturesAspect)
                {
                    ApplyUsermarks(source.Usermarks);
                }
            }
            catch (Exception e)
            {
                MainForm.LogException(e);
            }

            try
            {
                // If the default trace cannot be loaded, the view still shows the new trace.
                LoadTraceFromDefault();
            }
            catch
            {
            }

            // Only the first target computer and its first target process decide whether argument
            // and return-value access was captured.
            ProjectTargetComputerTargetProcessCallbackAPI callback = Program.MainOutput.Project.TargetComputer[0].TargetProcess[0].CallbackAPI;
            if (callback != null) {
                ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParameters callbackParameters = Program.MainOutput.Project.TargetComputer[0].TargetProcess[0].CallbackAPI.CallbackAPIParameters;

                if (callbackParameters != null && ((callbackParameters.AccessArguments != null && callbackParameters.AccessArguments.Enabled) || (callbackParameters.AccessReturnValue != null && callbackParameters.AccessReturnValue.Enabled))) {
                    // activate the filter by parameters/return value
                    accessDataButton.Enabled = true;
                    accessDataButton.Checked = true;
                }
                else {
                    // disable the filter button
                    accessDataButton.Enabled = false;
                    accessDataButton.Checked = false;
                }
            }
            else {
                accessDataButton.Enabled = false;
                accessDataButton.Checked = false;
            }

            //disable buttons
            filterButton.Enabled = false;
            nextBookmarkButton.Enabled = false;
            exportButton.Enabled = false;

            //enable buttons that have already been loaded
            if (allItems.Count > 0) {
                clearButton.Enabled = true;
                exportButton.Enabled = true;
                nextBookmarkButton.Enabled = true;
            }
            else {
                clearButton.Enabled = false;
                exportButton.Enabled = false;
                nextBookmarkButton.Enabled = false;
            }

            commentDialog = new AnalysisSession(this, currentSource.UnusedWrapper, StringTable.ReadString(88600)) { IsAttached = true };

            collapseButton.Enabled = false;
            copyMenuItem2.Enabled = false;
            copyButton.Enabled = false;
            collapseMenuItem2.Enabled = false;
            expandAllButton.Enabled = false;
            findMenuItem.Enabled = false;
            collapseAllButton.Enabled = false;
            editCommentMenuItem.Enabled = false;

            // create the columns for parameter and return values behind the callee column
            int columnIndex = 1 + traceTree.Columns.IndexOf(calleeColumn);
            foreach (DataRow row in source.ColumnHeaderTable.Rows) {
                string fieldName = Convert.ToString(row[StringTable.ReadString(57766)]);
                // Each new column starts inactive, so it is not shown until the user switches it
                // on.
                Column column = new Column {
                    Active = false,
                    Name = StringTable.ReadString(88617) + fieldName,
                    Caption = StringTable.ReadString(88650) + fieldName + StringTable.ReadString(23992),
                    DataField = fieldName,
                    Width = 300
                };
                traceTree.Columns.Insert(columnIndex, column);
                columnIndex++;
            }
        }

        /// <summary>
        /// Updates the icons and tool tips of the argument and return value columns and shows the current trace.
        /// </summary>
        /// <param name="sender">the sender of the event</param>
        /// <param name="e">EventArgs</param>
        public void LoadUiUpdate(object sender, EventArgs e)
        {
            try
            {
                ProjectTargetComputerTargetProcessCallbackAPI callback = Program.MainOutput.Project.TargetComputer[0].TargetProcess[0].CallbackAPI;
                if (callback != null) {
                    ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParameters callbackParameters = callback.CallbackAPIParameters;
                    if (callbackParameters != null) {
                        if (callbackParameters.AccessArguments != null && callbackParameters.AccessArguments.Enabled) {
                            argumentsColumn.Icon = null;
                            argumentsColumn.ToolTip = ResourceStrings.VMArgsToolTipEnabled;
                        }
                        else {
                            // get the handle to the icon in the assembly
                            Stream iconStream =
                                GetType().Assembly.GetManifestResourceStream("Csv.InArg.ico");
                            argumentsColumn.Icon = new Icon(iconStream);
                            argumentsColumn.ToolTip = ResourceStrings.VMArgsToolTipDisabled;
                            argumentsColumn.HeaderStyle.ForeColor = Color.Gray;
                        }
                        if (callbackParameters.AccessReturnValue != null && callbackParameters.AccessReturnValue.Enabled) {
                            averageColumn.Icon = null;
                            averageColumn.ToolTip = ResourceStrings.VMReturnValueToolTipEnabled;
                        }
                        else {
                            // get the handle to the icon in the assembly
                            Stream iconStream =
                                GetType().Assembly.GetManifestResourceStream("Csv.InArg.ico");
                            averageColumn.Icon = new Icon(iconStream);
                            averageColumn.ToolTip = ResourceStrings.VMReturnValueToolTipDisabled;
                            averageColumn.HeaderStyle.ForeColor = Color.Gray;
                        }
                    }
                }
                else {
                    // get the handle to the icon in the assembly
                    Stream iconStream =
                        GetType().Assembly.GetManifestResourceStream("Csv.InArg.ico");
                    this.argumentsColumn.Icon = new Icon(iconStream);
                    argumentsColumn.ToolTip = ResourceStrings.VMArgsToolTipDisabled;
                    argumentsColumn.HeaderStyle.ForeColor = Color.Gray;

                    // Both columns share one icon instance here, so the resource stream is read
                    // only once.
                    this.averageColumn.Icon =
                        argumentsColumn.Icon;
                    averageColumn.ToolTip = ResourceStrings.VMReturnValueToolTipDisabled;
                    averageColumn.HeaderStyle.ForeColor = Color.Gray;
                }

                if (null != currentItem) {
                    traceTree.DataSource = currentItem;
                    if (null != traceTree.RootRow) {
                        traceTree.UpdateRows();
                    }

                    Boolean hasSearched = true;
                    // Zero and long.MaxValue mean no position is set. The plain position is tried
                    // only when no nearest position was found.
                    if (Program.ThreadLimit > 0L && Program.ThreadLimit != long.MaxValue) {
                        hasSearched = !TryGoToNearestPosition(Program.ThreadLimit, false);
                    }

                    if (hasSearched) {
                        if (Program.SampleRate > 0L) {
                            TryGoToPosition(Program.SampleRate, false);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                MainForm.LogException(ex);
            }
        }

        /// <summary>
        /// Sets the auto size policy of the callee column.
        /// </summary>
        /// <param name="policy">The new auto size policy.</param>
        public void ChangeColumnPolicy(ColumnAutoSizePolicy policy) {
            calleeColumn.AutoSizePolicy = policy;
        }

        #endregion Public Methods 

        #region application methods

        // The bookmarks and comments of a migrated project will be loaded.
        private void ApplyUsermarks(Pelreza.SpeedTrace.Migration.AnnotationV1_0.Usermarks usermarks)
        {
            if (usermarks == null) {
                return;
            }

            if (null == usermarks.TraceUsermarks) {
                return;
            }

            allItems.Clear();

            foreach (TraceUsermark traceUsermark in usermarks.TraceUsermarks) {
                // Int64.Parse throws on a location that is not a number. A location of 0 never
                // resolves to a node, so that usermark is skipped.
                long location = Int64.Parse(traceUsermark.Location);
                TraceNode node = null;
                if (0 != location)
                {
                    node = currentItem.GetTraceOutputRowFromTimestamp(location);
                }
                if (node != null) {
                    node.isBookmark = traceUsermark.IsBookmark;
                    node.comment = traceUsermark.Comment;

                    if (node.isBookmark) {
                        // Only bookmarked nodes go into the bookmark list. A node that has only a
                        // comment goes into the annotations alone.
                        allItems.Add(node);
                    }

                    if (!string.IsNullOrEmpty(node.comment)) {
                        // An indexer assignment, so a second usermark for the same node replaces
                        // the earlier comment instead of throwing.
                        annotations[node] = traceUsermark.Comment;
                    }
                }
            }

            // forces the refresh of the virtual rows, otherwise the bookmarks won't be highlighted
            if (allItems != null) {
                // Forces the refresh of the virtual rows, otherwise the bookmarks won't be
                // highlighted.
                traceTree.UpdateRowData();
            }
        }

        /// <summary>
        /// Updates the time unit shown in the column captions.
        /// </summary>
        /// <param name="multiplicator"></param>
        /// <param name="unitName"></param>
        public void ProcessUnitChange(
            double multiplicator,
            string unitName) {
            string columnCaption = null;
            if (!string.IsNullOrEmpty(unitName)) {
                // With an empty unit name the suffix stays null, and concatenating null adds
                // nothing, so the captions lose their unit.
                columnCaption = " [" + unitName + "]";
                this.minimumDuration = multiplicator;
            }
            else {
                this.minimumDuration = 0.0;
            }

            // Strips the old suffix before adding the new one, so repeated unit changes don't
            // stack suffixes. For example, "Duration [ms]" becomes "Duration [us]".
            this.firstUnitColumn.Caption = StripUnitSuffix(this.firstUnitColumn.Caption) + columnCaption;
            this.minColumn.Caption = StripUnitSuffix(this.minColumn.Caption) + columnCaption;
            this.rowHeightColumn.Caption = StripUnitSuffix(this.rowHeightColumn.Caption) + columnCaption;

            this.traceTree.UpdateRowData();
            if (this.calleeColumn.AutoSizePolicy == ColumnAutoSizePolicy.AutoIncrease) {
                this.calleeColumn.Width = this.calleeColumn.MinWidth;
                this.traceTree.PerformLayout();
            }

            //the DataTable of the current measurement gets its primary key again
            if (dataTable != null) {
                // The primary key is set again on the KeyInt column, so lookups by key keep
                // working after the unit change.
                dataTable.PrimaryKey = new DataColumn[] { dataTable.Columns["KeyInt"] };
            }

            this.filterEntries.Refresh();
        }

        private string StripUnitSuffix(string caption) {
            int pos = caption.IndexOf("[");
            // The cut is made only when the bracket is not the first character, so a caption
            // starting with "[" is kept whole.
            if (pos > 0) {
                caption = caption.Substring(0, pos);
            }

            // Trims the space that was left between the caption and the bracket.
            return caption.TrimEnd();
        }
        #endregion
        #region public overwritten methods

        protected override void OnDeactivate(EventArgs e) {
            if (commentDialog != null) {
                if (commentDialog.Visible) {
                    // The comment dialog is hidden when the view loses focus, so it does not float
                    // over another document.
                    commentDialog.Hide();
                }
            }

            base.OnDeactivate(e);
        }

        /// <summary>
        /// Dispose(bool disposing) executes in two distinct scenarios.
        /// If disposing equals true, the method has been called directly
        /// or indirectly by a user's code. Managed and unmanaged resources
        /// can be disposed.
        /// If disposing equals false, the method has been called by the
        /// runtime from inside the finalizer and you should not reference
        /// other objects. Only unmanaged resources can be disposed.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing) {
            // Any exception during disposal is swallowed, so closing the view never fails.
            try {
                if (disposing && components != null) {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }
            catch {
                //just swallow
            }
        }
        #endregion
    }
}
