/*
 * Implements the command and event handlers of the caller/callee view: searching, marking next and
 * previous matches, opening call stack views, adding include and exclude filter entries, toggling
 * grouping and flat hierarchy, listing all children, simulating an optimization, scaling rows and
 * clearing state. The handlers share fields that the focus handlers and the rest of the class keep
 * current. activeTree tracks the focused tree, selectedEntry holds the method being examined, and
 * cachedNodes, when not null, replaces that method's node as the call stack source. Most commands
 * return early or do nothing when selectedEntry or the tree selection is null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTracePro.TraceAnalyzer;
using Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Forms;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using System.Linq;
using Pelreza.SpeedTrace.TraceProcessing.Profiling;
using TAControlLibrary.FilterControls;
using Pelreza.RuntimeAnalyzer.Search;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	public partial class CallerCalleeView : WeifenLuo.WinFormsUI.Docking.DockContent, IAnalysisView, ISearchCaller
	{
		#region Search
		/// <summary>
		/// Shows the search window with the current search text and selection.
		/// </summary>
		private void ShowSearchForm()
		{
			// The filter uses the current selection only while the callee tree has focus.
			activeFilter.UseCurrentSelection(calleeTree.Focused);

			// The filter window's search box is refilled from searchArgs each time it opens, so it
			// shows the last search text.
			activeFilter.TextToSearchFor = searchArgs._searchstring;

			// Only a CallTreeNode selection replaces SearchFilterString; otherwise the previous
			// filter string stays in the window.
			Pelreza.SpeedTrace.TraceProcessing.CallTreeNode ctn = activeTree.SelectedItem as CallTreeNode;
			if (ctn != null)
			{
				string searchFilter = ctn.Name;
				activeFilter.SearchFilterString = searchFilter;
			}

			// Show(this) makes this view the owner the first time; an already visible window is
			// only activated.
			if (!activeFilter.Visible)
			{
				activeFilter.Show(this);
			}
			else
			{
				activeFilter.Activate();
			}
			activeFilter.BringToFront();
		}

		// Mark next element
		private void FindNextClicked(object sender, System.EventArgs e)
		{
			try
			{
				// MarkNext returns true when a match was marked; the message box is owned by this
				// view while the filter window is open, otherwise by Parent.
				if (MarkNext(searchArgs)) return;
				if (activeFilter.Visible)
				{
					MessageBox.Show(this, "Could not find next item: '" + searchArgs._searchstring + "'",
						"SpeedTrace", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				else
				{
					MessageBox.Show(Parent, "Could not find next item: '" + searchArgs._searchstring + "'", "SpeedTrace",
						MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
			catch (Exception ex)
			{
				// Any search failure is passed to FormMain.HandleException rather than left to
				// escape the event handler.
				FormMain.HandleException(ex);
			}
		}

		// Mark previous element
		private void FindPreviousClicked(object sender, System.EventArgs e)
		{
			try
			{
				if (MarkPrevious(searchArgs)) return;
				if (activeFilter.Visible)
				{
					MessageBox.Show(this, "Could not find next item: '" + searchArgs._searchstring + "'",
						"SpeedTrace", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				else
				{
					MessageBox.Show(Parent, "Could not find next item: '" + searchArgs._searchstring + "'", "SpeedTrace",
						MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
			catch (Exception ex)
			{
				FormMain.HandleException(ex);
			}
		}
		#endregion

		#region Window event handlers
		/// <summary>
		/// parentTree is checked first, and activeTree stays unchanged when neither tree has focus.
		/// </summary>
		private void SetActiveTreeOnEnter(object sender, System.EventArgs e)
		{
			if (parentTree.Focused)
			{
				activeTree = parentTree;
				return;
			}
			if (calleeTree.Focused)
			{
				activeTree = calleeTree;
			}
		}

		/// <summary>
		/// Uses the same focus test as the enter handler, so activeTree keeps following whichever
		/// tree holds focus.
		/// </summary>
		private void SetActiveTreeOnLeave(object sender, System.EventArgs e)
		{
			if (parentTree.Focused)
			{
				activeTree = parentTree;
				return;
			}
			if (calleeTree.Focused)
			{
				activeTree = calleeTree;
			}
		}
		#endregion
		#region General Operations

		/// <summary>
		/// Shows the call stacks for the current selection.
		/// </summary>
		private void ShowCallstackForSelection(object sender, System.EventArgs e)
		{
			try
			{
				// For the caller tree the selected row is not used: cachedNodes takes priority,
				// else the whole selected method node is shown.
				if (activeTree == callerTree)
				{
					if (cachedNodes == null)
					{
						FormMain.Instance.ShowAllCallstackView(selectedEntry.Node, true);
					}
					else
					{
						FormMain.Instance.ShowAllCallstackView(cachedNodes);
					}
				}
				else
				{
					// With no selection in the active tree, the call stacks of the whole selected
					// method are shown.
					if (activeTree.SelectedItem == null)
					{
						FormMain.Instance.ShowAllCallstackView(selectedEntry.Node, true);
						return;
					}

					if (activeTree == parentTree)
					{
						MethodProfile callerProfile = GetSelectedMethodProfile();

						if (parentTree.SelectedRow.Level > 0)
						{
							if (callerProfile.Parents != null && (callerProfile.Parents.Count > 0))
							{
								StringBuilder sb = BuildRowPath(parentTree.SelectedRow);
								sb.Append(selectedEntry.Node.FullName);
								string results = sb.ToString();
								FormMain.Instance.ShowAllCallstackView(results);
								return;
							}
						}

						// Root-level caller rows, or profiles without parents, show the stacks of
						// that caller combined with the method node or cachedNodes.
						if (cachedNodes == null)
						{
							if (callerProfile != null)
							{
								FormMain.Instance.ShowAllCallstackView(callerProfile, selectedEntry.Node);
							}
						}
						else
						{
							FormMain.Instance.ShowAllCallstackView(callerProfile, cachedNodes);
						}
					}
					else
					{
						// In the callee tree the selected callee narrows the stacks of the method
						// node or of cachedNodes; a non-CallTreeNode selection shows nothing.
						CallTreeNode selection = calleeTree.SelectedItem as CallTreeNode;

						if (selection != null)
						{
							if (cachedNodes == null)
							{
								FormMain.Instance.ShowAllCallstackView(selectedEntry.Node, selection);
							}
							else
							{
								FormMain.Instance.ShowAllCallstackView(cachedNodes, selection);
							}
						}
					}
				}
			}
			catch
			{
				// Any failure while opening a call stack view is ignored, so no view appears.
				;
			}
		}

		private StringBuilder BuildRowPath(Row callerStackRow)
		{
			StringBuilder sb = new StringBuilder("*/");
			if (callerStackRow != null)
			{
				for (; callerStackRow != null; callerStackRow = callerStackRow.ParentRow)
				{
					CallTreeNode item = callerStackRow.Item as CallTreeNode;
					if (item == null)
					{
						break;
					}
					sb.Append("/" + item.Name + "/");
				}
			}
			return sb;
		}

		#region Exclude/Include
		/// <summary>
		/// Add the selected items to the call stack filter as excluded
		/// </summary>
		public void addSelectionToExcludeToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			AddSelectedToFilter(false);
		}

		/// <summary>
		/// Add the selected items to the call stack filter as included
		/// </summary>
		public void addSelectionToIncludeToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			AddSelectedToFilter(true);
		}

		/// <summary>
		/// Adds the selected items to the call stack filter
		/// </summary>
		private void AddSelectedToFilter(bool include)
		{
			// EndAdd sits in finally so the filter leaves its batch-add state even if a name
			// lookup throws.
			callstackFilter.BeginAdd();

			try
			{
				foreach (object item in activeTree.SelectedItems)
				{
					// Items of the caller tree are skipped, so this command adds nothing while
					// that tree is active.
					if (activeTree != callerTree)
					{
						MethodProfile methodProfile = GetMethodProfileFromItem(item);
						if (methodProfile != null)
						{
							// The filter entry stores the method name looked up from the method
							// table by MethodId.
							string methodName = TraceProfilersInfo.InfoMain.MethodTable.GetName(methodProfile.MethodId);
							callstackFilter.AddNewFilter(methodName, include);
						}
					}
				}
			}
			finally
			{
				callstackFilter.EndAdd();
			}
		}

		internal void ApplyFilterEntries(List<ProfileFilterEntry> filter)
		{
			// The given entries come first, followed by the entries already in callstackFilter,
			// and the combined list is passed to SetFilter.
			List<ProfileFilterEntry> newFilter = new List<ProfileFilterEntry>();
			newFilter.AddRange(filter);
			newFilter.AddRange(callstackFilter.ItemList);
			SetFilter(newFilter, false);			
		}

		#endregion Exclude/Include

		#region Change Grouping/FlatHierarchy
		private void ToggleFlatHierarchy(object sender, System.EventArgs e)
		{

			try
			{

				// UseFlatHierarchy is the inverse of the new button state; a checked button gives
				// a non-flat list, and the current method is reloaded by thread and method id.
				flatHierarchyButton.Checked = !flatHierarchyButton.Checked;
				CallerCalleeList.UseFlatHierarchy = !flatHierarchyButton.Checked;

				if (selectedEntry != null)
				{
					ShowMethod(selectedEntry.Node.RawData.ThreadID,
									   selectedEntry.Node.RawData.MethodId);
				}
			}
			catch
			{
				;
			}
		}
		#endregion

		private void ShowAllChildrenClick(object sender, System.EventArgs e)
		{
			// With callee tree focus its selected node is used; otherwise the selected method's
			// _allLevels node, which is null when nothing is selected.
			if (calleeTree.Focused)
			{
				CallTreeNode ctn = calleeTree.SelectedItem as CallTreeNode;

				ShowAllChildren(ctn);
			}
			else
			{
				CallTreeNode ctn = selectedEntry?._allLevels;
				ShowAllChildren(ctn);
			}
		}
		#endregion

		#region Show all children
		public void ShowAllChildren(CallTreeNode ctn)
		{
			// While this view is not activated the source view is activated instead and nothing is
			// collected.
			if (!IsActivated)
			{
				FormMain.Instance.SourceView.Activate();
				return;
			}

			if (ctn == null)
			{
				return;
			}

			// Children are collected recursively, sorted with callTreeComparer, and passed on as
			// an ArrayList.
			List<CallTreeNode> ctNodeList = new List<CallTreeNode>();
			CollectVisibleChildren(ctn, ref ctNodeList);

			ctNodeList = CallTreeView.OptimizedArrayListSort(ctNodeList, callTreeComparer);

			FormMain.Instance.ShowFindResultsCallerCallee(new ArrayList(ctNodeList));
		}

		/// <summary>
		/// Depth-first walk over VisibleChildren; recursive-call nodes are left out of the result
		/// but their own children are still visited.
		/// </summary>
		private static void CollectVisibleChildren(CallTreeNode ctn, ref List<CallTreeNode> result)
		{
			if (ctn == null)
			{
				return;
			}

			foreach (CallTreeNode c in ctn.VisibleChildren)
			{
				if (!c.IsRecursiveCall)
				{
					result.Add(c);
				}
				CollectVisibleChildren(c, ref result);
			}
		}

		#endregion

		private void OnShowGroupedClick(object sender, System.EventArgs e)
		{
			// The menu handlers below forward to the matching toolbar handlers with null sender
			// and arguments.
			OnShowFunctionViewClicked(null, null);
		}

		private void OnShowFilteredClick(object sender, System.EventArgs e)
		{
			OnReloadRequested(null, null);
		}

		private void OnShowTreeClick(object sender, System.EventArgs e)
		{
			OnShowCallHistory(null, null);
		}

		private void OnShowAllChildrenMenuClick(object sender, System.EventArgs e)
		{
			ShowAllChildrenClick(null, null);
		}

		private void OnGroupByMethodClick(object sender, System.EventArgs e)
		{
			if (selectedEntry == null)
			{
				return;
			}

			// Both grouping flags are always passed together, so the caller and callee trees are
			// regrouped consistently, and the module column becomes the sort column while either
			// flag is set.
			callTreeButton.Checked = !callTreeButton.Checked;

			if (callTreeButton.Checked || calleeSearchButton.Checked)
			{
				this.parentTree.SortColumn = moduleColumn;
			}

			callerGroupingManager.UpdateGrouping(parentRootNode, false, callTreeButton.Checked, calleeSearchButton.Checked);
			calleeGroupingManager.UpdateGrouping(selectedEntry._allLevels, false, callTreeButton.Checked, calleeSearchButton.Checked);

			parentTree.UpdateRows();
			calleeTree.UpdateRows();
		}

		private void OnGroupByParentClick(object sender, System.EventArgs e)
		{
			if (selectedEntry == null)
			{
				return;
			}

			// Mirrors the method grouping toggle, flipping the other flag and regrouping both
			// trees.
			calleeSearchButton.Checked = !calleeSearchButton.Checked;

			if (callTreeButton.Checked || calleeSearchButton.Checked)
			{
				this.parentTree.SortColumn = moduleColumn;
			}

			callerGroupingManager.UpdateGrouping(parentRootNode, false, callTreeButton.Checked, calleeSearchButton.Checked);
			calleeGroupingManager.UpdateGrouping(selectedEntry._allLevels, false, callTreeButton.Checked, calleeSearchButton.Checked);

			parentTree.UpdateRows();
			calleeTree.UpdateRows();
		}

		private void OnOpenSourceClick(object sender, System.EventArgs e)
		{
			FormMain.Instance.ShowChartOfAllCallers(SelectedMethod);
		}

		private void OnShowDetailClick(object sender, System.EventArgs e)
		{
			FormMain.Instance.ShowChartOfAllCallees(SelectedMethod);
		}

		private void OnShowTimelineClick(object sender, System.EventArgs e)
		{
			// The range 0 to double.MaxValue requests the instance overview for the whole trace.
			FormMain.Instance.ShowInstanceOverview(SelectedMethod, 0, double.MaxValue);
		}

		private void OnRedirectClick(object sender, System.EventArgs e)
		{
			OnApplyClick(sender, e);
		}

		private void OnSimulateOptimizationClick(object sender, System.EventArgs e)
		{
			CallTreeNode origNode = selectedEntry?.Node;
			if (origNode == null) return;

			// The dialog works on a clone of the node with ID 0, so the selected node itself is
			// not passed to it.
			CallTreeNode newNode = origNode.Clone(false);
			newNode.ID = 0;

			SimulateMethodOptimization optimizeDialog = new SimulateMethodOptimization(newNode, analyzedData);

			if (lastFocusedTree == parentTree && parentTree.SelectedRow != null)
			{
				if (parentTree.SelectedRow.Level == 0)
				{
					MethodProfile callerProfile = GetSelectedMethodProfile();
					if (callerProfile != null)
					{
						string callerName = Pelreza.SpeedTrace.TraceProcessing.Common.TraceProfilersInfo.InfoMain.MethodTable.GetName(callerProfile.MethodId, FormMain.ShowNamespaces, FormMain.ShowSignatures);
						optimizeDialog.PreSelectedCallStack = "*/" + callerName + "/" + origNode.FullName;
					}
				}
				else
				{
					StringBuilder sb = BuildRowPath(parentTree.SelectedRow);
					StringBuilder results = sb.Append(selectedEntry.Node.FullName);
					optimizeDialog.PreSelectedCallStack = sb.ToString();
				}
			}
			else if (lastFocusedTree == calleeTree)
			{
				CallTreeNode leafnode = calleeTree.SelectedItem as CallTreeNode;
				if (leafnode != null)
				{
					optimizeDialog.PreSelectedCallStack = "*/" + origNode.FullName + leafnode.FullName;
				}
			}

			// Confirming the dialog switches to the column set for simulated timings; the
			// simulation view below opens whichever button closed the dialog.
			if (optimizeDialog.ShowDialog() == DialogResult.OK)
			{
				calleeIdColumn.Active = true;
				instanceColumn.Active = true;
				callerColumn.Active = true;
				cpuColumn.Active = true;
				callCountColumn.Active = true;
				durationColumn.Active = true;
				cpuTimeColumn.Active = false;
				cpuTimeColumn2.Active = false;
				cpuCallerColumn.Active = false;
				contextColumn.Active = false;
				cpuCalleeColumn.Active = false;
				cpuSelfColumn.Active = false;
				countColumn2.Active = false;
				hitCountColumn.Active = false;
			}
			FormMain.ShowSimulateMethodOptimization(analyzedData);
		}

		private void OnShowStackClick(object sender, System.EventArgs e)
		{
			// The stack viewer opens only for a CallTreeNode selected in the callee tree.
			CallTreeNode selected_node = this.calleeTree.SelectedItem as CallTreeNode;

			if (selected_node == null)
			{
				return;
			}

			Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Forms.StackViewer dlg = new Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Forms.StackViewer();
			dlg.ShowStack(selected_node);

			dlg.ShowDialog();
		}

		#region Scale Threads Tree funktions
		/// <summary>
		/// Scale tree rows height
		/// </summary>
		/// <param name="scaleFactor">The new scaling factor</param>
		internal void ScaleTrees(double scaleFactor)
		{
			// The same factor, narrowed to float, is applied to both trees and to the filter list
			// so their row heights stay matched.
			parentTree.ScaleTree((float)scaleFactor);
			calleeTree.ScaleTree((float)scaleFactor);
			callstackFilter.ScaleTree((float)scaleFactor);
		}

		/// <summary>
		/// Sets the auto size policy of the columns
		/// </summary>
		/// <param name="policy">The autosize policy</param>
		public void ChangeColumnPolicy(ColumnAutoSizePolicy policy)
		{
			// Both columns receive the same auto size policy.
			this.methodNameColumn.AutoSizePolicy = this.callsColumn2.AutoSizePolicy = policy;
		}
		#endregion

		public void CleanUp(bool all)
		{
			if (analyzedData != null)
			{
				// Drops thread data, the selection and the comparers, gives every tree an empty
				// data source and refreshes the rows so no stale entries stay visible.
				analyzedData.Threads = null;
			}
			dataTable = null;
			selectedEntry = null;
			entryComparer = new CallerCalleeEntryComparer();
			profileComparer = new MethodProfileComparer();
			nodeComparer = new CallTreeNodeComparer();

			callerTree.DataSource = new ArrayList();
			parentTree.DataSource = new ArrayList();
			calleeTree.DataSource = new ArrayList();
			callstackFilter.ItemList = new List<ProfileFilterEntry>();

			callerTree.UpdateRows();
			parentTree.UpdateRows();
			calleeTree.UpdateRows();
			lastFocusedTree = null;
		}
	}
}
