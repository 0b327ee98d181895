/*
 * Keeps a caller/callee view in step with the selected call node. RefreshView rebuilds the callee
 * tree from the node's function groups and the caller tree from its callers, then sends the method
 * to the source view. While hasSelection is false it also adds a breadcrumb to the history
 * dropdown; otherwise it only clears that flag. Clicking a row in either tree re-centres the view
 * on that function. A sort change on one tree is copied to the other, with the other tree's
 * handler unhooked while it changes.
 */
#region using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.TraceAnalyzer.ControlLibrary;
using WeifenLuo.WinFormsUI.Docking;
using Pelreza.SpeedTrace.Communicator;
using Pelreza.SpeedTrace.UserMarks;
using TraceViewer;

#endregion using directives

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    #region CallerCalleeView class

    public partial class CallerCalleeView : DockContent, ITraceView, IContextMenuHandler
    {
        #region Class instance methods

        /// <summary>
        /// Rebuilds both trees around selectedNode and, when hasSelection is false, adds the node
        /// to the navigation history and dropdown.
        /// </summary>
        private void RefreshView()
        {
            try
            {
                // The filter and bookmark rows are refreshed before the null check, so they update
                // even when no node is selected.
                RefreshFilter();

                bookmarkEnd.UpdateRows();

                CallNode functionNode = selectedNode;

                if (functionNode == null)
                {
                    return;
                }

                NodeMap<CallStatistics, int> FunctionGroups = functionNode.FunctionGroups;

                // A new root is made on every refresh, and each function group's statistics become
                // a callee child of it. Each child is not kept in a local, so its Parent
                // assignment is its only link to the root.
                auxiliaryTarget = new CallNode2();

                foreach (KeyValuePair<CallStatistics, int> keyValuePair in FunctionGroups)
                {
                    new CallNode2 { Statistics = keyValuePair.Key, Parent = auxiliaryTarget, IsCallee = true };
                }

                // The null-conditional call skips the rebuild when no builder is set. The two
                // button states are passed on unchanged.
                calleeTreeBuilder?.Rebuild(auxiliaryTarget, false, callersButton.Checked, calleesButton2.Checked);

                // When the node has no callers, the caller builder is not called at all.
                if (functionNode.Callers != null)
                {
                    calleeIcon?.Rebuild(functionNode.Callers, false, callersButton.Checked, calleesButton2.Checked);
                }

                calleeTree.UpdateRows();
                callerTree.UpdateRows();

                UpdateTabText();

                InvokeSourceUpdate(selectedNode.Entry.Statistics.MethodId);

                if (!hasSelection)
                {
                    CallNode breadCrumpReadNode = null;

                    if (selectedNode != null)
                    {
                        breadCrumpReadNode = new CallNode(selectedNode);
                    }

                    if (breadCrumpReadNode == null)
                    {
                        return;
                    }

                    string breadCrumpKey = breadCrumpReadNode.BreadCrumpKey.ToString();

                    // Drops the entries after the current history position, like a browser's
                    // forward list. Example: with 5 items and IndexLastRead 2, items are removed
                    // until 3 remain.
                    while (filterMenuButton.DropDownItems.Count > cellFormatter.IndexLastRead + 1)
                    {
                        filterMenuButton.DropDownItems.RemoveAt(filterMenuButton.DropDownItems.Count - 1);
                    }

                    // Trims the oldest entries until there is room for one more. Example: with
                    // MaxHistorySize 10 and 10 items, one is removed, and the later Add brings the
                    // count back to 10.
                    while (filterMenuButton.DropDownItems.Count >= NavigationHistory.MaxHistorySize)
                    {
                        filterMenuButton.DropDownItems.RemoveAt(0);
                    }

                    cellFormatter.Record(breadCrumpReadNode);

                    // Back is enabled only when the recorded position has an earlier entry.
                    backButton.Enabled = cellFormatter.IndexLastRead > 0;
                    filterMenuButton.Enabled = true;
                    excludeButton.Enabled = false;

                    string methodName = breadCrumpReadNode.FunctionName;

                    // Shortens the label to the text after the last dot before the first '(' and
                    // then reattaches the part after that '('. Example: "Ns.Type.Run(int a)" gives
                    // "Run" plus "(int a)", so "Run(int a)". Only the text between the first and
                    // second '(' is kept.
                    string[] splits = methodName.Split('(');
                    string[] splits2 = splits[0].Split('.');
                    int upperBound = splits2.GetUpperBound(0);
                    methodName = splits2[upperBound];
                    // When the full name equals this string-table entry, the full name replaces
                    // the shortened one before the parameter step runs.
                    if (StringTable.ReadString(74743) == breadCrumpReadNode.FunctionName)
                    {
                        methodName = breadCrumpReadNode.FunctionName;
                    }

                    if (splits.GetUpperBound(0) > 0)
                    {
                        methodName += @"(" + splits[1];
                    }

                    // Each item's text starts with the breadcrumb key. historyEntries maps that
                    // same key back to the node.
                    filterMenuButton.DropDownItems.Add(breadCrumpKey + @" " + methodName);

                    historyEntries[breadCrumpKey] = breadCrumpReadNode;
                }
                else
                {
                    // The flag is cleared, so the next refresh records history again.
                    hasSelection = false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so one failed refresh leaves the view
                // open.
                MainForm.LogException(ex);
            }
        }

        /// <summary>
        /// Reads the selected function before clearing the tree's selection, then re-centres the
        /// view on that function's call and method ids.
        /// </summary>
        private void OnCalleeSelectionChanged(object sender, EventArgs e)
        {
            if (calleeTree.SelectedItem != null)
            {
                CallStatistics function = GetSelectedFunction();
                calleeTree.SelectedItem = null;
                UpdateCallerCallee(function.CallId, function.MethodId);
            }
        }

        /// <summary>
        /// The selection is read and cleared at once. The update is posted with BeginInvoke, so it
        /// runs after the current selection event has finished.
        /// </summary>
        private void OnCallerSelectionChanged(object sender, EventArgs e)
        {
            CallNode2 node = callerTree.SelectedItem as CallNode2;
            callerTree.SelectedItem = null;

            if (node != null)
            {
                BeginInvoke(new EventHandler(OnCallerSelectionDeferred), new object[] { node, e });
            }
        }

        /// <summary>
        /// The posted call passes the node as sender. A non-CallNode2 sender, or a node without
        /// statistics, is ignored.
        /// </summary>
        private void OnCallerSelectionDeferred(object sender, EventArgs e)
        {
            CallNode2 node = sender as CallNode2;
            CallStatistics function = node != null ? node.Statistics : null;

            if (function != null)
            {
                callerTree.SelectedItem = null;
                UpdateCallerCallee(function.CallId, function.MethodId);
            }
        }

        /// <summary>
        /// When ProfileFixDataSortDirection is set, the name and group columns are forced to
        /// ascending and every other column to descending.
        /// </summary>
        private void OnCallerSortChanged(object sender, EventArgs e)
        {
            try
            {
                if (SpeedTraceConfiguration.ProfileFixDataSortDirection)
                {
                    if (callerTree.SortColumn == callerNameColumn || callerTree.SortColumn == groupColumn)
                    {
                        callerTree.SortColumn.SortDirection = ListSortDirection.Ascending;
                    }
                    else
                    {
                        callerTree.SortColumn.SortDirection = ListSortDirection.Descending;
                    }
                }

                // The call-tree model gets the "li_" prefixed normalized column name and a
                // direction of -1 for descending or 1 for ascending.
                callTreeModel.ColumnHeader1 = String.Concat("li_", NormalizeMethodName(callerTree.SortColumn.Name));
                callTreeModel.SortDirection = callerTree.SortColumn.SortDirection == ListSortDirection.Descending ? -1 : 1;

                string strColumnCaption = BuildSortLabel(callerTree.SortColumn.Caption);
                calleeDetailBrowser.DocumentText = BuildHtmlDocument(strColumnCaption);

                string functionName = NormalizeMethodName(callerTree.SortColumn.Name);

                callerTree.UpdateRows();

                // The sort is copied to the callee tree only when its state differs. This stops
                // the two handlers from calling each other forever.
                if (SortStateDiffers(calleeTree, callerTree))
                {
                    ApplyCallerSort((functionName), (callerTree.SortColumn.SortDirection));
                }
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }

        /// <summary>
        /// Wraps the caption in a minimal html/body document for the browser controls.
        /// </summary>
        private static string BuildHtmlDocument(string strColumnCaption)
        {
            return @"<html>" + @"<head>" + @"</head>" + @"<body>" + strColumnCaption + @"</body>" + @"</html>";
        }

        /// <summary>
        /// Same steps as the caller handler, but this one sets both models: calleeModel gets the
        /// plain normalized name and callTreeModel the "li_" one.
        /// </summary>
        private void OnCalleeSortChanged(object sender, EventArgs e)
        {
            try
            {
                if (SpeedTraceConfiguration.ProfileFixDataSortDirection)
                {
                    if (calleeTree.SortColumn == calleeNameColumn || calleeTree.SortColumn == groupColumn)
                    {
                        calleeTree.SortColumn.SortDirection = ListSortDirection.Ascending;
                    }
                    else
                    {
                        calleeTree.SortColumn.SortDirection = ListSortDirection.Descending;
                    }
                }

                calleeModel.ColumnHeader1 = NormalizeMethodName(calleeTree.SortColumn.Name);
                calleeModel.SortDirection = calleeTree.SortColumn.SortDirection == ListSortDirection.Descending ? -1 : 1;

                callTreeModel.ColumnHeader1 = String.Concat("li_", NormalizeMethodName(calleeTree.SortColumn.Name));
                callTreeModel.SortDirection = calleeTree.SortColumn.SortDirection == ListSortDirection.Descending ? -1 : 1;

                string strColumnCaption = BuildSortLabel(calleeTree.SortColumn.Caption);
                calleeDetailsView.DocumentText = BuildHtmlDocument(strColumnCaption);

                string functionName = NormalizeMethodName(calleeTree.SortColumn.Name);

                calleeTree.UpdateRows();

                if (SortStateDiffers(callerTree, calleeTree))
                {
                    ApplyCalleeSort((functionName), (calleeTree.SortColumn.SortDirection));
                }
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }

        /// <summary>
        /// Compares direction first and then normalized column names, so columns whose raw names
        /// normalize alike count as the same sort.
        /// </summary>
        private static bool SortStateDiffers(TraceTree vtableleft, TraceTree vtableright)
        {
            if (vtableleft.SortColumn?.SortDirection != vtableright.SortColumn?.SortDirection)
            {
                return true;
            }

            string firstName = NormalizeMethodName(vtableleft.SortColumn.Name);
            string secondName = NormalizeMethodName(vtableright.SortColumn.Name);

            return firstName != secondName;
        }

        /// <summary>
        /// Detaches the caller handler while the caller tree's column and direction change, so
        /// those changes don't re-enter it. Failures are silently swallowed.
        /// </summary>
        private void ApplyCalleeSort(string columnName, ListSortDirection sortdirection)
        {
            callerTree.SortColumnChanged -= OnCallerSortChanged;

            try
            {
                SetSortColumn(callerTree, columnName);

                callerTree.SortColumn.SortDirection = sortdirection;
            }
            catch { }

            callerTree.SortColumnChanged += OnCallerSortChanged;

            // The handler is called by hand once after reattaching. Both trees now match, so its
            // SortStateDiffers check is false and it does not copy back.
            OnCallerSortChanged(null, null);
            callerTree.UpdateRows();
        }

        /// <summary>
        /// Mirror of ApplyCalleeSort with the two trees swapped.
        /// </summary>
        private void ApplyCallerSort(string columnName, ListSortDirection sortdirection)
        {
            calleeTree.SortColumnChanged -= OnCalleeSortChanged;

            try
            {
                SetSortColumn(calleeTree, columnName);

                calleeTree.SortColumn.SortDirection = sortdirection;
            }
            catch { }

            calleeTree.SortColumnChanged += OnCalleeSortChanged;

            OnCalleeSortChanged(null, null);
            calleeTree.UpdateRows();
        }

        /// <summary>
        /// Scans every column, so the last one whose normalized name matches wins. With no match,
        /// the current sort column is kept.
        /// </summary>
        private static void SetSortColumn(VirtualTree vtable, string columnName)
        {
            Column newDefaultSortColumn = null;

            foreach (Column col in (vtable.Columns))
            {
                if (NormalizeMethodName(col.Name) == NormalizeMethodName(columnName))
                {
                    newDefaultSortColumn = col;
                }
            }

            if (newDefaultSortColumn != null)
            {
                vtable.SortColumn = newDefaultSortColumn;
            }
        }

        /// <summary>
        /// Works only once the window handle exists. Invoke runs UpdateSourceView on the UI thread
        /// and waits for it. The boxed id must be a uint to match that method's parameter.
        /// </summary>
        private void InvokeSourceUpdate(object methodId)
        {
            if (Created)
            {
                Invoke(new MethodChangedHandler(UpdateSourceView), new object[] { this, methodId });
            }
        }

        /// <summary>
        /// Converts the call id to a method id through the profile lookup and stores it on the main
        /// form's source view. Lookup errors are logged.
        /// </summary>
        private static void UpdateSourceView(object sender, uint methodId)
        {
            try
            {
                Settings.FormMain.SourceView.findMethodId = TraceSession2.Clock.ProfileLookup.GetMethodIdOfFunctionCall(methodId);
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }

        /// <summary>
        /// Reopens the selected call stack with null sender and event arguments.
        /// </summary>
        private void OnRefreshClicked(object sender, EventArgs e)
        {
            OpenSelectedCallStack(null, null);
        }

        private void OnNavigateToSourceClicked(object sender, EventArgs e)
        {
            CallStatistics selectedFunction = GetSelectedFunction();

            if (selectedFunction != null)
            {
                Program.Host.ShowSource(selectedFunction.MethodId);
            }
        }

        /// <summary>
        /// Copies the selected method's formatted display name. Clipboard or lookup failures are
        /// logged, not raised.
        /// </summary>
        private void OnCopyClicked(object sender, EventArgs e)
        {
            try
            {
                CallStatistics selectedFunction = GetSelectedFunction();

                if (selectedFunction != null)
                {
                    Clipboard.SetText(TraceSession2.Clock.ProfileLookup.FormatDisplayName(selectedFunction.MethodId));
                }
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }

        /// <summary>
        /// Sends the method to the embedded source view, while OnNavigateToSourceClicked goes
        /// through Program.Host instead.
        /// </summary>
        private void OnViewSourceClicked(object sender, EventArgs e)
        {
            CallStatistics selectedFunction = GetSelectedFunction();
            if (selectedFunction != null)
            {
                InvokeSourceUpdate(selectedFunction.MethodId);
            }
        }

        /// <summary>
        /// Remembers the last focused tree. The column handlers below act on this tree, not on
        /// their own sender.
        /// </summary>
        private void OnTreeFocused(object sender, EventArgs e)
        {
            activeSource = sender;
        }

        private void OnCallerColumnsChanged(object sender, EventArgs e)
        {
            ApplyCallerColumnVisibility(sender, e);
        }

        /// <summary>
        /// Does nothing unless the last focused control is a VirtualTree. The color and category
        /// columns are passed to CopySelectedRows.
        /// </summary>
        private void ApplyCallerColumnVisibility(object sender, EventArgs e)
        {
            VirtualTree tree = activeSource as VirtualTree;

            if (tree != null)
            {
                List<Column> columns = new List<Column> { colorColumn2, categoryColumn };
                CopySelectedRows(tree, columns);
            }
        }

        private void OnCalleeColumnsChanged(object sender, EventArgs e)
        {
            ApplyCalleeColumnVisibility(sender, e);
        }

        /// <summary>
        /// Same as the caller variant, but uses the styled copy.
        /// </summary>
        private void ApplyCalleeColumnVisibility(object sender, EventArgs e)
        {
            VirtualTree tree = activeSource as VirtualTree;

            if (tree != null)
            {
                List<Column> columns = new List<Column> { colorColumn2, categoryColumn };
                CopySelectedRowsStyled(tree, columns);
            }
        }

        #endregion Class instance methods
    }

    #endregion CallerCalleeView class
}
