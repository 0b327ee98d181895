/*
 * Tracks the tree selection, enables menu and toolbar items to match it, and runs the filter and
 * focus-search paths of the function view. OnRefreshTick calls RefreshSelectionState. That method
 * sets buttons from the current selection, queues a source-view update on the UI thread, and
 * records the selected node in a history buffer mirrored by the more-button dropdown and the
 * nodesByName lookup. Filter changes go through RefreshFilteredViews, which copies the filter's
 * item list into the function lists and the selected node. UpdateBranchInfos then recomputes
 * branch data and grouping and queues a pool item that marshals back to select the first row.
 * ApplySearchFilter either restores the unfocused call data or loads focused caller/callee data,
 * then regroups and refreshes dependent views.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.Data;
using System.Threading;

using Infralution.Controls.VirtualTree;
using WeifenLuo.WinFormsUI.Docking;

using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTrace.Engine;
using Pelreza.SpeedTracePro.TraceAnalyzer;
using Pelreza.SpeedTracePro.TraceAnalyzer.Common;

using Pelreza.Common;
using System.Linq;
using Localization;
using Pelreza.RuntimeAnalyzer.Search;


namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	public partial class FunctionView : DockContent, IAnalysisView, ISearchCaller
	{

		/// <summary>
		/// Linear search for the first bookmark with the same MethodId whose ThreadID matches,
		/// where a ThreadID of 0 on either side matches any thread. For example, a node with method
		/// 5 on thread 3 matches a bookmark with method 5 on thread 0. Returns -1 when nothing
		/// matches.
		/// </summary>
		private int FindNodeIndex(CallTreeNode node)
		{
			int i = 0;
			while (i < bookmarks.Count)
			{
				CallTreeNode bookmark = bookmarks[i] as CallTreeNode;
				if (bookmark.RawData.MethodId == node.RawData.MethodId)
				{
					if (bookmark.RawData.ThreadID == node.RawData.ThreadID)
					{
						return i;
					}
					if (bookmark.RawData.ThreadID == 0)
					{
						return i;
					}
					if (node.RawData.ThreadID == 0)
					{
						return i;
					}
				}
				i++;
			}
			return -1;
		}


		/// <summary>
		/// Every item starts disabled and is then re-enabled from the bookmark count, the selection
		/// and the trace mode, so no state carries over from the last opening except
		/// sortOrderMenuItem's.
		/// </summary>
		private void UpdateMenuState(object sender, CancelEventArgs e)
		{
			closeMenuItem.Enabled = false;
			fileMenuItem.Enabled = false;
			ungroupMenuItem.Enabled = false;
			editMenuItem.Enabled = false;
			groupMenuItem.Enabled = false;
			expandAllMenuItem.Enabled = false;
			columnsMenuItem.Enabled = false;
			selectAllMenuItem.Enabled = false;
			levelMenuItem.Enabled = false;
			sourceMenuItem.Enabled = false;
			trackMenuItem.Enabled = false;
			// Bookmarks enable these four items, but the no-selection branch below disables group,
			// edit and ungroup again, so only expand-all survives without a selection.
			if (bookmarks.Count > 0)
			{
				groupMenuItem.Enabled = true;
				editMenuItem.Enabled = true;
				expandAllMenuItem.Enabled = true;
				ungroupMenuItem.Enabled = true;
			}
			if (treeView.SelectedItem == null)
			{
				fileMenuItem.Enabled = false;
				groupMenuItem.Enabled = false;
				editMenuItem.Enabled = false;
				ungroupMenuItem.Enabled = false;
				selectAllMenuItem.Enabled = false;
			}
			else
			{
				CallTreeNode callTreeNode = treeView.SelectedItem as CallTreeNode;
				// A bookmarked node offers ungroup instead of the file item; any other selection
				// gets the reverse.
				if (callTreeNode != null && callTreeNode.IsBookMarked)
				{
					fileMenuItem.Enabled = false;
					ungroupMenuItem.Enabled = true;
				}
				else
				{
					fileMenuItem.Enabled = true;
					ungroupMenuItem.Enabled = false;
				}
				// These items act on exactly one node, so they stay disabled for a
				// multi-selection.
				if (treeView.SelectedItems.Count == 1)
				{
					closeMenuItem.Enabled = true;
					trackMenuItem.Enabled = true;
					selectAllMenuItem.Enabled = true;
					sourceMenuItem.Enabled = true;
				}
				if (MainClass.GetTrace)
				{
					levelMenuItem.Enabled = true;
				}
				else if (FormMain.Instance.IsCallHistoryAvailable)
				{
					levelMenuItem.Enabled = true;
					sortOrderMenuItem.Enabled = true;
				}
				else
				{
					levelMenuItem.Enabled = false;
					sortOrderMenuItem.Enabled = true;
				}
			}
			// Columns follow the other items: they are enabled only when the file item or
			// expand-all ended up enabled.
			if (!(fileMenuItem.Enabled || expandAllMenuItem.Enabled))
			{
				columnsMenuItem.Enabled = false;
			}
			else
			{
				columnsMenuItem.Enabled = true;
			}
		}

		private void OnRefreshTick(object sender, EventArgs e)
		{
			// Every exception is swallowed, so a failing refresh never escapes the handler.
			try
			{
				RefreshSelectionState();
			}
			catch
			{
			}
		}

		private void RefreshSelectionState()
		{
			if (treeView.SelectedItem == null)
			{
				closeButton.Enabled = false;
			}
			// With no selection or several, the single-node buttons are disabled and the method
			// stops. Zoom, export and the bookmark-navigation buttons keep whatever state they
			// had.
			if (treeView.SelectedItem == null || treeView.SelectedItems.Count != 1)
			{
				pinButton.Enabled = false;
				bookmarkButton.Enabled = false;
				forwardButton.Enabled = false;
				return;
			}
			forwardButton.Enabled = true;
			pinButton.Enabled = true;
			zoomInButton.Enabled = true;
			bookmarkButton.Enabled = true;
			closeButton.Enabled = FormMain.Instance.IsCallHistoryAvailable || MainClass.GetTrace;
			// Runs on every refresh with a single selection, so the source view follows the
			// selected method.
			ScheduleSourceViewUpdate(null);
			if (0 < bookmarks.Count)
			{
				previousBookmarkButton.Enabled = true;
				nextBookmarkButton.Enabled = true;
			}
			if (treeView.SelectedItem is CallTreeNode callTreeNode)
			{
				exportButton.Enabled = true;
				if (callTreeNode.IsBookMarked)
				{
					ungroupMenuItem.Enabled = true;
					fileMenuItem.Enabled = false;
				}
				else
				{
					ungroupMenuItem.Enabled = false;
					fileMenuItem.Enabled = true;
				}
			}
			else
			{
				exportButton.Enabled = false;
				fileMenuItem.Enabled = false;
				ungroupMenuItem.Enabled = false;
			}
			// When isLoaded is set, exactly one refresh skips the history step and clears the
			// flag.
			if (isLoaded)
			{
				isLoaded = false;
				return;
			}
			if (!(treeView.SelectedItem is CallTreeNode callTreeNode2))
			{
				return;
			}
			// Drops dropdown entries past the buffer's last-read position, so a new selection
			// after stepping back replaces the forward entries. For example, with 5 entries and
			// IndexLastRead 2, entries are removed until 3 remain.
			while (moreButton.DropDownItems.Count > selectedNodesBuffer.IndexLastRead + 1)
			{
				moreButton.DropDownItems.RemoveAt(moreButton.DropDownItems.Count - 1);
			}
			// Removes the oldest entries from the front until the count is below MaxBufferSize,
			// leaving room for the entry added below.
			while (moreButton.DropDownItems.Count >= BufferTraceViewSelectedNodes.MaxBufferSize)
			{
				moreButton.DropDownItems.RemoveAt(0);
			}
			selectedNodesBuffer.WriteToBuffer(callTreeNode2);
			// Reads IndexLastRead after the write, so the filter button is enabled only when it is
			// above 0.
			filterButton.Enabled = 0 < selectedNodesBuffer.IndexLastRead;
			moreButton.Enabled = true;
			helpButton.Enabled = false;
			// The trimmed name is both the dropdown text and the nodesByName key, so a later node
			// with the same name replaces the earlier one in the lookup.
			string key = callTreeNode2.Name.Trim();
			moreButton.DropDownItems.Add(key);
			nodesByName[key] = callTreeNode2;
		}

		private void ScheduleSourceViewUpdate(object state)
		{
			// The state argument is unused. BeginInvoke queues the update on the UI thread and
			// returns at once, so the source view changes after the current handler finishes.
			BeginInvoke(new EventHandler(UpdateSourceViewMethod));
		}

		private void UpdateSourceViewMethod(object sender, EventArgs e)
		{
			try
			{
				// An empty selection or one that is not a CallTreeNode fails here and is routed to
				// HandleException.
				CallTreeNode callTreeNode = (CallTreeNode)treeView.SelectedItem;
				FormMainInstance.FormMain.SourceView.Method = TraceProfilersInfo.InfoMain.MethodTable.GetInfo(callTreeNode.RawData.MethodId);
			}
			catch (Exception ex)
			{
				FormMain.HandleException(ex);
			}
		}

		private void ShowSourceView(object sender, EventArgs e)
		{
			try
			{
				FormMainInstance.FormMain.SourceView.Show();
			}
			catch (Exception ex)
			{
				FormMain.HandleException(ex);
			}
		}

		private void OnShowCallerCallee(object sender, EventArgs e)
		{
			try
			{
				List<CallTreeNode> list = new List<CallTreeNode>();
				// Two or more selected items go to the multi-method view as a list; a single
				// selection opens the view for its thread and method.
				if (treeView.SelectedItems != null && treeView.SelectedItems.Count > 1)
				{
					IEnumerator enumerator = treeView.SelectedItems.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							list.Add(enumerator.Current as CallTreeNode);
						}
					}
					finally
					{
						// Disposes the enumerator the same way a foreach loop would.
						if (enumerator is IDisposable)
						{
							(enumerator as IDisposable).Dispose();
						}
					}
					MainClass.FormMain.ShowCalleeCallerView(list);
					return;
				}
				CallTreeNode callTreeNode = (CallTreeNode)treeView.SelectedItem;
				if (callTreeNode != null)
				{
					MainClass.FormMain.ShowCallerCalleeView(callTreeNode.RawData.ThreadID, callTreeNode.RawData.MethodId);
				}
			}
			catch (Exception ex)
			{
				FormMain.HandleException(ex);
			}
		}

		private void ShowCallHistoryForSelection(object sender, EventArgs e)
		{
			try
			{
				List<MemberFunctionInfo> list = new List<MemberFunctionInfo>();
				IEnumerator enumerator = treeView.SelectedItems.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						// Only CallTreeNode items contribute their FunctionInfo; other selected
						// rows are skipped.
						if (enumerator.Current is CallTreeNode callTreeNode)
						{
							list.Add(callTreeNode.FunctionInfo);
						}
					}
				}
				finally
				{
					if (enumerator is IDisposable)
					{
						(enumerator as IDisposable).Dispose();
					}
				}
				MainClass.FormMain.ShowCallHistoryView(list);
			}
			catch (Exception ex)
			{
				FormMain.HandleException(ex);
			}
		}

		private void CopyNameToClipboard(object sender, EventArgs e)
		{
			try
			{
				CallTreeNode callTreeNode = (CallTreeNode)treeView.SelectedItem;
				if (callTreeNode != null)
				{
					Clipboard.SetText(callTreeNode.Name);
				}
			}
			catch (Exception ex)
			{
				FormMain.HandleException(ex);
			}
		}

		/// <summary>
		/// Creates the dialog on first use with origin Functions and caches it in
		/// applyFilterDialog, so its checkbox states persist between openings.
		/// </summary>
		private DlgApplyFilter MyDlgApplyFilter
		{
			get
			{
				DlgApplyFilter dlgApplyFilter = applyFilterDialog;
				if (dlgApplyFilter == null)
				{
					DlgApplyFilter dlgApplyFilter2 = new DlgApplyFilter() { Origin = DlgApplyFilter.OriginType.Functions };
					applyFilterDialog = dlgApplyFilter2;
					dlgApplyFilter = dlgApplyFilter2;
				}
				return dlgApplyFilter;
			}
		}

		private void ApplyFilterDialog(object sender, EventArgs e)
		{
			// A value of 2 is DialogResult.Cancel, which leaves the filter unchanged.
			if (2 == (int)MyDlgApplyFilter.ShowDialog())
			{
				return;
			}

			bool hasSender = sender != null;
			bool summary = MyDlgApplyFilter.checkBoxSummary.Checked;
			bool origin = MyDlgApplyFilter.checkBoxOrigin.Checked;
			bool callerCallee = MyDlgApplyFilter.checkBoxCallerCallee.Checked;
			bool callstacks = MyDlgApplyFilter.checkBoxCallstacks.Checked;
			bool trace = MyDlgApplyFilter.checkBoxTrace.Checked;
			bool cpuUsage = MyDlgApplyFilter.checkBoxCPUUsage.Checked;
			// hasSender is false only when the method is called directly with a null sender.
			MainClass.FormMain.UpdateFilter(hasSender, true, summary, origin, callerCallee, callstacks, trace, cpuUsage);
		}

		private void EditEliminateFilter(object sender, EventArgs e)
		{
			// The same eliminate-items flag sets the dialog's profile mode and, after the dialog
			// closes, picks between applying eliminations and setting the filter.
			if (callstackFilter.HaveElminateItemsChanged)
			{
				MyDlgApplyFilter.SetProfileMode(true);
			}
			else
			{
				MyDlgApplyFilter.SetProfileMode(false);
			}

			if (2 == (int)MyDlgApplyFilter.ShowDialog())
			{
				return;
			}

			if (callstackFilter.HaveElminateItemsChanged)
			{
				FormMain.ApplyEliminateItems(callstackFilter.ItemList, analyzedData);
				UpdateTabTitle();
			}
			else
			{
				bool summaryChecked = MyDlgApplyFilter.checkBoxSummary.Checked;
				bool originChecked = MyDlgApplyFilter.checkBoxOrigin.Checked;
				bool callerCalleeChecked = MyDlgApplyFilter.checkBoxCallerCallee.Checked;
				bool callstacksChecked = MyDlgApplyFilter.checkBoxCallstacks.Checked;
				bool traceChecked = MyDlgApplyFilter.checkBoxTrace.Checked;
				bool cpuUsageChecked = MyDlgApplyFilter.checkBoxCPUUsage.Checked;
				FormMain.Instance.SetFilter(callstackFilter.ItemList, summaryChecked, originChecked, callerCalleeChecked, callstacksChecked, traceChecked, cpuUsageChecked);
			}
		}

		private void RefreshFilteredViews()
		{
			try
			{
				// Clearing callTreeEnumerator makes the next enumeration start over on the
				// refiltered data.
				callTreeEnumerator = null;
				if (analyzedData != null)
				{
					analyzedData.FunctionsAllThreads.ItemList = callstackFilter.ItemList;
					analyzedData.Functions.ItemList = callstackFilter.ItemList;
				}

				if (selectedNode != null)
				{
					selectedNode.ItemList = callstackFilter.ItemList;
				}

				if (analyzedData != null)
				{
					// If CheckFilter rejects the functions filter, the method stops before branch
					// data, the title and the selection are refreshed.
					if (!FormMain.CheckFilter<ProfileFilterEntry>(analyzedData.Functions.Filter))
					{
						return;
					}
				}

				UpdateBranchInfos();
				UpdateTabTitle();
				RefreshSelectionDisplay();
				disabledMenuItem.Enabled = true;
				findNextMenuItem.Enabled = true;
			}
			catch (Exception ex)
			{
				FormMain.HandleException(ex);
				// Reports progress as complete on failure, so an open progress display is closed.
				progressHandler?.Invoke(this, ProgressInfo.Complete);
			}
		}

		private void RefreshSelectionDisplay()
		{
			CallTreeNode callTreeNode = null;
			if (treeView.SelectedItem != null)
			{
				callTreeNode = treeView.SelectedItem as CallTreeNode;
			}
			if (callTreeNode == null)
			{
				// With no node selected, the current function list is passed to ShowMethod
				// instead. ShowMethod's result is ignored.
				callTreeNode = GetCurrentFunctionList();
			}
			treeView.UpdateRows();
			if (callTreeNode != null)
			{
				bool _ = ShowMethod(callTreeNode.RawData.MethodId, callTreeNode.RawData.ThreadID);
			}
		}

		private void UpdateTabTitle()
		{
			CallTreeNode functionList = GetCurrentFunctionList();
			int key = 0;
			if (functionList?.Filter != null)
			{
				key = functionList.Filter.ActiveCount;
			}
			// A filter with no active entries gives the plain title; otherwise the title is
			// formatted with the current time.
			if (key == 0)
			{
				TabText = StringPool.GetString(37374);
			}
			else
			{
				TabText = string.Format(StringPool.GetString(107663), DateTime.Now);
			}
		}

		private void UpdateBranchInfos()
		{
			try
			{
				// Applying changed eliminate items replaces the rest of this update, including
				// regrouping and the default selection.
				if (callstackFilter.HaveElminateItemsChanged)
				{
					FormMain.ApplyEliminateItems(callstackFilter.ItemList, analyzedData);
					return;
				}

				if (analyzedData != null)
				{
					// The returned branch infos are unused; the calls are made for their
					// recomputation.
					CallTreeNode.BranchInfo branchInfo = analyzedData.FunctionsAllThreads.UpdateBranchInfo(true);
					CallTreeNode.BranchInfo branchInfo2 = analyzedData.Functions.UpdateBranchInfo(true);
				}
				groupingManager?.UpdateGrouping(GetCurrentFunctionList(), expandButton.Checked, autoFslButton.Checked, copyButton.Checked);
				CallTreeNode callTreeNode = selectedNode;
				if (callTreeNode != null)
				{
					CallTreeNode.BranchInfo branchInfo3 = callTreeNode.UpdateBranchInfo(true);
				}
				QueueDefaultSelection();
			}
			catch (Exception ex)
			{
				FormMain.HandleException(ex);
				progressHandler?.Invoke(this, ProgressInfo.Complete);
			}
		}

		private void QueueDefaultSelection()
		{
			RootSummaryNode allVisibleRoot = groupingManager?.AllVisibleRoot;
			// The pool item is queued only when the grouping manager has a visible root, and it
			// always receives a null state.
			if (allVisibleRoot != null)
			{
				Row row = null;
				bool _ = ThreadPool.QueueUserWorkItem(new WaitCallback(SelectFirstRowAsync), row);
			}
		}

		private void SelectFirstRowAsync(object state)
		{
			try
			{
				// Invoke runs SelectFirstChildRow synchronously on the tree's UI thread.
				// Exceptions, such as those from a disposed control, are swallowed.
				object result = treeView.Invoke(new EventHandler(SelectFirstChildRow), new object[2]);
			}
			catch (Exception)
			{
			}
		}

		private void SelectFirstChildRow(object sender, EventArgs e)
		{
			// Acts only when nothing is selected, so an existing user selection is never
			// overridden.
			if (treeView.SelectedRow == null && treeView.RootRow != null)
			{
				if (treeView.RootRow.ChildItems.Count > 0)
				{
					treeView.SelectedRow = treeView.RootRow.ChildRowByIndex(0);
				}
				bool _ = treeView.Focus();
			}
		}

		private void ApplySearchFilter(object sender, EventArgs e)
		{
			CallerCalleeLoadContext loadContext = new CallerCalleeLoadContext();
			loadContext.Owner = this;

			// Saves the simplify filter once, so clearing the search can restore it later.
			if (TraceProfilersInfo.InfoMain.SimplifyFilter == null)
			{
				TraceProfilersInfo.InfoMain.SimplifyFilter = MemberFunctionInfo.SimplifyFilter;
			}

			// The search text is lowercased before validation and suffix handling.
			loadContext.FunctionName = searchBox.Text?.ToLower();

			// An empty filter restores the unfocused call trees and caller/callee data and
			// rebuilds both function lists from them.
			if (Utility.IsEmptyFilter(loadContext.FunctionName))
			{
				analyzedData.CallTree = analyzedData.CallTreeWithoutFocus;
				analyzedData.CallerCallee = analyzedData.CallerCalleeWithoutFocus;
				analyzedData.CallTreeAllThreads = analyzedData.CallTreeAllThreadsWithoutFocus;
				analyzedData.CallerCalleeAllThreads = analyzedData.CallerCalleeAllThreadsWithoutFocus;
				FunctionList functionList = (analyzedData.Functions = analyzedData.CallerCallee.GetFunctionList());
				FunctionList functionList2 = (analyzedData.FunctionsAllThreads = analyzedData.CallerCalleeAllThreads.GetFunctionList());
				MemberFunctionInfo.SimplifyFilter = TraceProfilersInfo.InfoMain.SimplifyFilter;
			}
			else
			{
				// A non-empty validation message is shown as an error and stops the search before
				// any data is loaded.
				string message = ValidateFilterText(loadContext.FunctionName);
				if (!string.IsNullOrEmpty(message))
				{
					DialogResult dialogResult = SimpleApiOriginal.ErrorMessageBox(message, StringPool.GetString(53939));
					return;
				}

				// These two checks make sure the text ends with the suffix that the loader's focus
				// matching uses.
				if (loadContext.FunctionName.EndsWith(StringPool.GetString(6856)))
				{
					loadContext.FunctionName = loadContext.FunctionName + StringPool.GetString(19326);
				}

				if (!loadContext.FunctionName.EndsWith(StringPool.GetString(19326)))
				{
					loadContext.FunctionName = loadContext.FunctionName + StringPool.GetString(19326);
				}

				// The simplify filter is set before LoadCallerCallee runs under the progress
				// indicator, so the load uses the focus filter.
				MemberFunctionInfo.SimplifyFilter = MemberFunctionInfo.GetSimplifyFilterFromFocus(loadContext.FunctionName);
				object result = progressSupport.ExecuteWithProgressIndicator(new ProgressIndicatorSupport.voidDelegate(loadContext.LoadCallerCallee), this);
			}

			FunctionList currentFunctionList = GetCurrentFunctionList();
			// Without a current function list, there is nothing to regroup or refresh.
			if (currentFunctionList == null)
			{
				return;
			}

			groupingManager.UpdateGrouping(currentFunctionList, expandButton.Checked, autoFslButton.Checked, copyButton.Checked);
			treeView.UpdateRows();
			FormMain.Instance.UpdateProfileViews(analyzedData);
			FormMain.Instance.ApplyFocusFilter(null, loadContext.FunctionName);
			base.Activate();
		}

		private string ValidateFilterText(string filterText)
		{
			return MainClass.CheckFocusFilter(filterText);
		}
	}
}
