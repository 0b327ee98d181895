/*
 * Builds and filters the caller/callee view for a set of call-tree nodes. PopulateCallerCallee
 * computes a caller/callee list through CalculateCallerCallee, merges the entries of visible
 * nodes, and has ApplyMethodProfile attach a profile with hidden time taken out. Filtering runs
 * through ApplyFilters, which installs the filter list and refreshes the branches, the view, the
 * tab text and the rows of all three trees. The rest handles editor focus, call-history requests,
 * back/forward navigation and layout. Several members share selectedEntry, so navigation and
 * history handlers must set it before calling ShowMethod.
 */
using Infralution.Controls.VirtualTree;
using Localization;
using Pelreza.Common;
using Pelreza.SpeedTrace.Engine;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using WeifenLuo.WinFormsUI.Docking;
using Pelreza.RuntimeAnalyzer.Search;
using Infralution.Controls;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
  public partial class CallerCalleeView : DockContent, IAnalysisView, ISearchCaller
  {
    internal void PopulateCallerCallee(List<CallTreeNode> nodes, uint threadId, uint methodId)
    {
      // Forces call-tree mode and disables the flat-hierarchy toggle. Sorting is reset so the
      // callee tree lists the largest own time first, and the parent tree sorts by module in that
      // same descending direction.
      callTreeButton.Checked = true;
      flatHierarchyButton.Enabled = false;
      flatHierarchyButton.Checked = false;
      CallerCalleeList.UseFlatHierarchy = true;
      calleeTree.SortColumn = ownTimeColumn;
      calleeTree.SortColumn.SortDirection = ListSortDirection.Descending;
      parentTree.SortColumn = moduleColumn;
      parentTree.SortColumn.SortDirection = calleeTree.SortColumn.SortDirection;
      // A thread id of 0 means all threads and needs the all-threads tree; any other id needs the
      // per-thread tree. Without that tree the method returns before touching cached state.
      if (threadId == 0u)
      {
        if (analyzedData.CallTreeAllThreads == null)
        {
          return;
        }
      }
      else if (analyzedData.CallTree == null)
      {
        return;
      }
      // currentThreadId must be stored before CalculateCallerCallee runs, because that method
      // reads the field rather than taking the thread id as a parameter.
      cachedNodes = nodes;
      currentThreadId = threadId;
      bool usedFlatHierarchyRetry = false;
      CallerCalleeList callerCalleeList = CalculateCallerCallee(nodes, ref usedFlatHierarchyRetry);
      // A null list means the calculation failed and the user has already seen an error box, so
      // nothing further is shown.
      if (callerCalleeList == null)
      {
        return;
      }
      CallTreeNode.ShowProgress = false;
      ProgressInfo progressInfo = new ProgressInfo
      {
        Text = string.Format(StringPool.GetString(81519), nodes.Count)
      };
      progressCallback?.Invoke(this, progressInfo);
      int nodeCount = nodes.Count;
      int mergedCount = 0;
      // Progress is reported about every hundredth merge. With 250 nodes the step is 2, so a
      // report goes out after every second merged entry; with fewer than 200 nodes the step is
      // clamped to 1.
      int progressStep = Math.Max(1, nodes.Count / 100);
      CallerCalleeList merged = new CallerCalleeList();
      foreach (CallTreeNode node in nodes)
      {
        // Entries are looked up by the node's thread and method pair. Nodes that are hidden, or
        // that have no entry, are skipped and do not count toward progress.
        ThreadMethod key = new ThreadMethod(node.RawData.ThreadID, node.RawData.MethodId);
        CallerCalleeEntry entry = callerCalleeList[key];
        if (entry != null && node.IsVisible)
        {
          merged.Merge(entry, threadId, methodId);
          mergedCount++;
          if (mergedCount % progressStep == 0)
          {
            double progress = (double)mergedCount / (double)nodeCount;
            if (progressCallback != null)
            {
              progressInfo.Progress = progress;
              progressCallback.Invoke(this, progressInfo);
            }
            // Cancellation is checked only on progress steps. Breaking out keeps the entries
            // merged so far, and the profile and result are still applied to that partial list.
            if (wasCanceled != null && wasCanceled(this))
            {
              break;
            }
          }
        }
      }
      ApplyMethodProfile(nodes, merged, threadId, methodId);
      ApplyCallerCalleeResult(threadId, methodId, usedFlatHierarchyRetry, merged);
      CallTreeNode.ShowProgress = true;
      progressCallback?.Invoke(this, ProgressInfo.Complete);
    }

    /// <summary>
    /// Builds the profile for the selected method across the whole all-threads tree, even when a
    /// single thread is shown. It takes the distinct method ids of the visible input nodes and
    /// finds the highest tree nodes carrying those ids. It then sums the time of hidden parts under
    /// them, adds the visible matches, and subtracts the hidden sums.
    /// </summary>
    private void ApplyMethodProfile(List<CallTreeNode> nodes, CallerCalleeList merged, uint threadId, uint methodId)
    {
      long hiddenOwnTime = 0L;
      long hiddenCpuTime = 0L;
      // Used as a set: only the keys matter, and duplicate method ids collapse into one key.
      Dictionary<uint, bool> visibleMethodIds = new Dictionary<uint, bool>();
      foreach (CallTreeNode node in nodes)
      {
        if (node.IsVisible)
        {
          visibleMethodIds[node.RawData.MethodId] = true;
        }
      }
      List<CallTreeNode> matchedNodes = new List<CallTreeNode>();
      CollectMatchingNodes(analyzedData.CallTreeAllThreads, visibleMethodIds, ref matchedNodes);
      SumNodeTimes(matchedNodes, ref hiddenOwnTime, ref hiddenCpuTime);
      MethodProfile profile = new MethodProfile
      {
        ThreadID = threadId,
        MethodId = methodId
      };
      foreach (CallTreeNode matchedNode in matchedNodes)
      {
        if (matchedNode.IsVisible)
        {
          // Only visible matches add their raw data. The subtractions below then remove the own
          // and CPU time that AccumulateNodeTimes counted for hidden or weakly visible nodes.
          profile.Add(matchedNode.RawData);
        }
      }
      profile.MethodTime_Value -= hiddenOwnTime;
      profile.TotalCPUTime -= hiddenCpuTime;
      merged.SetMethodProfile(profile);
    }

    /// <summary>
    /// The two ref parameters are filled crosswise: ownTime receives own time and cpuTime receives CPU time.
    /// With ApplyMethodProfile's call, hiddenOwnTime ends up as own time and hiddenCpuTime as CPU time, matching the two
    /// subtractions there.
    /// </summary>
    private void SumNodeTimes(List<CallTreeNode> nodes, ref long ownTime, ref long cpuTime)
    {
      foreach (CallTreeNode node in nodes)
      {
        long nodeCpuTime = 0L;
        long nodeOwnTime = 0L;
        AccumulateNodeTimes(node, ref nodeCpuTime, ref nodeOwnTime);
        cpuTime += nodeCpuTime;
        ownTime += nodeOwnTime;
      }
    }

    /// <summary>
    /// Counts the node's own times only when it is hidden or weakly visible, but recurses through
    /// visible children only. Example: a hidden node with own time 10 and a hidden visible-child
    /// with own time 4 add 14 to ownTime.
    /// </summary>
    private void AccumulateNodeTimes(CallTreeNode node, ref long cpuTime, ref long ownTime)
    {
      if (!node.IsVisible || node.IsWeakVisible)
      {
        cpuTime += node.OwnCPUTime;
        ownTime += node.RawData.OwnTime_Value;
      }
      foreach (CallTreeNode child in node.VisibleChildren)
      {
        AccumulateNodeTimes(child, ref cpuTime, ref ownTime);
      }
    }

    /// <summary>
    /// Depth-first search that stops at the first match on each path. Once a node matches, none of
    /// its descendants is examined, so nested calls of the same method are not added a second time.
    /// Children are visited only when ChildrenHash is non-null.
    /// </summary>
    private void CollectMatchingNodes(CallTreeNode node, Dictionary<uint, bool> methodIds, ref List<CallTreeNode> matches)
    {
      if (methodIds.ContainsKey(node.RawData.MethodId))
      {
        matches.Add(node);
        return;
      }
      if (node.ChildrenHash != null)
      {
        foreach (CallTreeNode child in node.Children)
        {
          CollectMatchingNodes(child, methodIds, ref matches);
        }
      }
    }

    /// <summary>
    /// Returns null when every attempt fails. An out-of-memory error gets one retry with flat
    /// hierarchy, and the last argument passed as false, but only if flat hierarchy was off.
    /// Otherwise the rethrow lands in the inner out-of-memory handler and shows the error box.
    /// PopulateCallerCallee turns flat hierarchy on before calling here.
    /// </summary>
    private CallerCalleeList CalculateCallerCallee(List<CallTreeNode> nodes, ref bool usedFlatHierarchyRetry)
    {
      usedFlatHierarchyRetry = false;
      uint threadId = currentThreadId;
      CallerCalleeList callerCalleeList = null;
      try
      {
        // Thread 0 uses the all-threads tree and passes true as the second argument; a specific
        // thread uses the per-thread tree with false.
        if (threadId == 0u)
        {
          int id = 0;
          callerCalleeList = analyzedData.CallTreeAllThreads.CalculateCallerCalleeList(ref id, true, true, nodes);
        }
        else
        {
          int id = 0;
          callerCalleeList = analyzedData.CallTree.CalculateCallerCalleeList(ref id, false, true, nodes);
        }
      }
      catch (OutOfMemoryException)
      {
        try
        {
          // The progress display is closed before any message box appears, and every failure path
          // below does the same.
          progressCallback?.Invoke(this, ProgressInfo.Complete);
          if (!CallerCalleeList.UseFlatHierarchy)
          {
            MessageBox.Show(this, StringPool.GetString(81085), StringPool.GetString(81241), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            CallerCalleeList.UseFlatHierarchy = true;
            if (threadId == 0u)
            {
              int id = 0;
              callerCalleeList = analyzedData.CallTreeAllThreads.CalculateCallerCalleeList(ref id, true, false, nodes);
            }
            else
            {
              int id = 0;
              callerCalleeList = analyzedData.CallTree.CalculateCallerCalleeList(ref id, false, false, nodes);
            }
            // Reported back to the caller, which passes it on to ApplyCallerCalleeResult.
            usedFlatHierarchyRetry = true;
          }
          else
          {
            throw;
          }
        }
        catch (OutOfMemoryException)
        {
          progressCallback?.Invoke(this, ProgressInfo.Complete);
          SimpleApiOriginal.ErrorMessageBox(StringPool.GetString(81310), StringPool.GetString(81373));
        }
        catch (Exception)
        {
          progressCallback?.Invoke(this, ProgressInfo.Complete);
          SimpleApiOriginal.ErrorMessageBox(StringPool.GetString(81438), StringPool.GetString(81373));
        }
      }
      catch (Exception)
      {
        progressCallback?.Invoke(this, ProgressInfo.Complete);
        SimpleApiOriginal.ErrorMessageBox(StringPool.GetString(81438), StringPool.GetString(81373));
      }
      return callerCalleeList;
    }

    /// <summary>
    /// Hooks the editor's Enter event. The value-changed handler is removed up to five times and
    /// then added once, so a reused edit box that already carries up to five subscriptions ends up
    /// with exactly one.
    /// </summary>
    private void OnCellEditorInitialized(object sender, CellEditorInitializeEventArgs e)
    {
      e.Control.Enter += new EventHandler(OnEditorEntered);
      UniversalEditBox universalEditBox = e.Control as UniversalEditBox;
      for (int i = 0; i < 5; i++)
      {
        if (universalEditBox != null)
        {
          universalEditBox.ValueChanged -= new EventHandler(OnEditBoxValueChanged);
        }
      }
      if (universalEditBox != null)
      {
        universalEditBox.ValueChanged += new EventHandler(OnEditBoxValueChanged);
      }
    }

    private void HookEditorEnter(object sender, CellEditorInitializeEventArgs e)
    {
      e.Control.Enter += new EventHandler(OnEditorEntered);
    }

    /// <summary>
    /// Entering an editor points the source view at the method of the currently selected entry, if
    /// there is one.
    /// </summary>
    private void OnEditorEntered(object sender, EventArgs e)
    {
      if (selectedEntry != null && selectedEntry.Node != null)
      {
        UpdateSourceMethod(selectedEntry.Node.RawData.MethodId);
      }
    }

    /// <summary>
    /// Picks the action from the tree that last had focus. The caller tree opens the call history
    /// of the selected method profile and does nothing when no profile is selected. The parent tree
    /// and the callee tree open callstack histories with one display name per selected row.
    /// </summary>
    private void OnShowCallHistory(object sender, EventArgs e)
    {
      if (lastFocusedTree == callerTree)
      {
        MethodProfile methodProfile = GetSelectedMethodProfile();
        if (methodProfile != null)
        {
          MemberFunctionInfo info = TraceProfilersInfo.InfoMain.MethodTable.GetInfo(methodProfile.MethodId);
          MainClass.FormMain.ShowCallHistoryView(info);
          return;
        }
      }
      else
      {
        if (lastFocusedTree == parentTree)
        {
          List<string> names = new List<string>();
          List<CallTreeNode> nodes = new List<CallTreeNode>();
          foreach (Row row in parentTree.SelectedRows)
          {
            string text = null;
            object item = row.Item;
            // Top-level rows are named by the method's display text placed between two pool
            // strings. Deeper rows use the path that BuildRowPath builds.
            if (row.Level == 0)
            {
              MethodProfile rowProfile = GetMethodProfileFromItem(item);
              MemberFunctionInfo rowInfo = TraceProfilersInfo.InfoMain.MethodTable.GetInfo(rowProfile.MethodId);
              text = StringPool.GetString(35158) + rowInfo.AsDisplayText + StringPool.GetString(35163);
            }
            else
            {
              text = BuildRowPath(row).ToString();
            }
            names.Add(text);
            nodes.Add(selectedEntry.Node);
          }
          MainClass.FormMain.ShowCallstackHistories(names, nodes);
          return;
        }
        List<string> calleeNames = new List<string>();
        List<CallTreeNode> calleeNodes = new List<CallTreeNode>();
        // Selected items that are not call-tree nodes are skipped. Each name is the selected
        // entry's node name, wrapped the same way, followed by the node's parent path.
        foreach (object selectedItem in calleeTree.SelectedItems)
        {
          CallTreeNode callTreeNode = selectedItem as CallTreeNode;
          if (callTreeNode != null)
          {
            string name = StringPool.GetString(35158) + selectedEntry.Node.Name + StringPool.GetString(35163) + callTreeNode.ParentPath;
            calleeNames.Add(name);
            calleeNodes.Add(callTreeNode);
          }
        }
        MainClass.FormMain.ShowCallstackHistories(calleeNames, calleeNodes);
      }
    }

    private void OnLoadLayout(object sender, EventArgs e)
    {
      // When the first FormMain check is false, the first split panel collapses to zero width and
      // the splitter is locked.
      if (!FormMain.Instance.c64b6b1f438c0bd9a8b3d2f1396d075b4())
      {
        mainSplitContainer.Panel1MinSize = 0;
        mainSplitContainer.Panel2MinSize = 0;
        mainSplitContainer.SplitterDistance = 0;
        mainSplitContainer.IsSplitterFixed = true;
      }
      // These navigation buttons start disabled, because no navigation history exists yet.
      backButton.Enabled = false;
      collapseAllButton.Enabled = false;
      historyButton.Enabled = false;
      if (!FormMain.Instance.c5916340645e19b5622e01f647e78821e())
      {
        previousButton.Visible = false;
      }
    }

    private void OnNavigateBackClick(object sender, EventArgs e)
    {
      bool isStartReached = false;
      // The buffer returns null when there is nothing earlier to go to; in that case only
      // backButton's state is updated.
      CallerCalleeEntry callerCalleeEntry = selectedNodesBuffer.NavigateBackward(ref isStartReached);
      if (callerCalleeEntry != null)
      {
        isRebuilding = true;
        selectedEntry = callerCalleeEntry;
        ShowMethod(selectedEntry.Node.RawData.ThreadID, selectedEntry.Node.RawData.MethodId);
        collapseAllButton.Enabled = true;
      }
      // The buffer reports through isStartReached whether back navigation remains. A successful back step
      // makes collapseAllButton, which acts as the forward control here, usable again.
      backButton.Enabled = !isStartReached;
    }

    private void OnNavigateForwardClick(object sender, EventArgs e)
    {
      bool isEndReached = false;
      CallerCalleeEntry callerCalleeEntry = selectedNodesBuffer.NavigateForward(ref isEndReached);
      if (callerCalleeEntry != null)
      {
        isRebuilding = true;
        selectedEntry = callerCalleeEntry;
        ShowMethod(selectedEntry.Node.RawData.ThreadID, selectedEntry.Node.RawData.MethodId);
        backButton.Enabled = true;
      }
      // Mirrors the back handler: isEndReached decides collapseAllButton, and a successful forward
      // step re-enables backButton.
      collapseAllButton.Enabled = !isEndReached;
    }

    private void OnHistoryItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
      // The clicked item's text up to the first semicolon is used as the lookup key; for example,
      // "Foo;12" looks up "Foo".
      string methodName = e.ClickedItem.Text.Split(new char[]
      {
                ';'
      })[0];
      CallerCalleeEntry callerCalleeEntry = entriesByName[methodName];
      if (callerCalleeEntry == null)
      {
        return;
      }
      isRebuilding = true;
      selectedEntry = callerCalleeEntry;
      ShowMethod(selectedEntry.Node.RawData.ThreadID, selectedEntry.Node.RawData.MethodId);
      bool isStartReached = false;
      bool isEndReached = false;
      // The clicked item's position in the dropdown becomes the buffer's read index, so the
      // dropdown items must be listed in the same order as the buffer.
      int indexLastRead = historyButton.DropDown.Items.IndexOf(e.ClickedItem);
      selectedNodesBuffer.SetIndexLastRead(indexLastRead, ref isStartReached, ref isEndReached);
      backButton.Enabled = !isStartReached;
      collapseAllButton.Enabled = !isEndReached;
    }

    private void OnFilterSettingsClick(object sender, EventArgs e)
    {
      if (DialogResult.Cancel == applyFilterDialog.ShowDialog())
      {
        return;
      }
      // A null sender tells UpdateFilter that the handler was called directly rather than from a
      // control event.
      bool hasSender = sender != null;
      bool doIncludeSummaries = applyFilterDialog.checkBoxSummary.Checked;
      bool doIncludeCallerCallee = applyFilterDialog.checkBoxCallerCallee.Checked;
      bool doIncludeOrigin = applyFilterDialog.checkBoxOrigin.Checked;
      bool doIncludeCallStack = applyFilterDialog.checkBoxCallstacks.Checked;
      bool doIncludeHotspots = applyFilterDialog.checkBoxTrace.Checked;
      bool doIncludeCPUUsage = applyFilterDialog.checkBoxCPUUsage.Checked;
      MainClass.FormMain.UpdateFilter(hasSender, true, doIncludeSummaries, doIncludeCallerCallee, doIncludeOrigin, doIncludeCallStack, doIncludeHotspots, doIncludeCPUUsage);
    }

    private void OnFilterEliminateClick(object sender, EventArgs e)
    {
      // The dialog is set up according to whether the eliminate items changed before it is shown.
      // If they did, confirming applies the eliminations and the checkbox settings are not used.
      applyFilterDialog.SetProfileMode(callstackFilter.HaveElminateItemsChanged);
      if (DialogResult.Cancel == applyFilterDialog.ShowDialog())
      {
        return;
      }
      if (callstackFilter.HaveElminateItemsChanged)
      {
        FormMain.ApplyEliminateItems(callstackFilter.ItemList, analyzedData);
        UpdateTabText();
        return;
      }
      bool doIncludeSummaries = applyFilterDialog.checkBoxSummary.Checked;
      bool doIncludeCallerCallee = applyFilterDialog.checkBoxCallerCallee.Checked;
      bool doIncludeOrigin = applyFilterDialog.checkBoxOrigin.Checked;
      bool doIncludeCallStack = applyFilterDialog.checkBoxCallstacks.Checked;
      bool doIncludeHotspots = applyFilterDialog.checkBoxTrace.Checked;
      bool doIncludeCPUUsage = applyFilterDialog.checkBoxCPUUsage.Checked;
      FormMain.Instance.SetFilter(callstackFilter.ItemList, doIncludeSummaries, doIncludeCallerCallee, doIncludeOrigin, doIncludeCallStack, doIncludeHotspots, doIncludeCPUUsage);
    }

    private void RefreshFilterBranches()
    {
      FilterList<ProfileFilterEntry> filter = CallerCalleeList.Filter;
      filter.Refresh();
      ApplyFilterToEntry(filter, selectedEntry);
    }

    private void ApplyFilterToEntry(FilterList<ProfileFilterEntry> filter, CallerCalleeEntry entry)
    {
      // The filter is attached to the selected entry's all-levels tree and to the parent root, but
      // only where those trees have children. UpdateBranchInfo then recomputes branch data with
      // the new filter, and its return value is not used.
      if (((entry != null) ? entry._allLevels?.ChildrenHash : null) != null)
      {
        entry._allLevels.Filter = filter;
        CallTreeNode.BranchInfo branchInfo = entry._allLevels.UpdateBranchInfo(false);
      }
      if (parentRootNode?.ChildrenHash != null)
      {
        parentRootNode.Filter = filter;
        CallTreeNode.BranchInfo branchInfo2 = parentRootNode.UpdateBranchInfo(false);
      }
    }

    private void ApplyFilters()
    {
      try
      {
        // The order matters: the list is installed and checked first, then branches are refreshed
        // before the view and rows are rebuilt. If the check fails, nothing is refreshed.
        CallerCalleeList.SetFilter(callstackFilter.ItemList);
        if (!FormMain.CheckFilter<ProfileFilterEntry>(CallerCalleeList.Filter))
        {
          return;
        }
        RefreshFilterBranches();
        RefreshCallerCallee(true);
        UpdateTabText();
        callerTree.UpdateRows();
        calleeTree.UpdateRows();
        parentTree.UpdateRows();
      }
      catch (Exception e)
      {
        FormMain.HandleException(e);
        // An exception can occur while a refresh is showing progress, so the progress display is
        // closed after the error is handled.
        progressCallback?.Invoke(this, ProgressInfo.Complete);
      }
    }

    private void UpdateTabText()
    {
      // While any filter is active, the tab text also shows the current time formatted with a pool
      // string, which marks when the filter was applied.
      if (CallerCalleeList.Filter.ActiveCount == 0)
      {
        TabText = ((selectedEntry != null) ? (StringPool.GetString(81642) + TraceProfilersInfo.InfoMain.MethodTable.GetName(selectedEntry.Node.RawData.MethodId, false, false)) : StringPool.GetString(17322));
      }
      else
      {
        TabText = ((selectedEntry != null) ? (StringPool.GetString(81642) + TraceProfilersInfo.InfoMain.MethodTable.GetName(selectedEntry.Node.RawData.MethodId, false, false)) : StringPool.GetString(17322));
        TabText += string.Format(StringPool.GetString(81677), DateTime.Now);
      }
    }

    /// <summary>
    /// With doApply false the list is only stored, and the view stays unchanged until ApplyFilters
    /// runs later.
    /// </summary>
    public void SetFilter(List<ProfileFilterEntry> filterList, bool doApply)
    {
      callstackFilter.ItemList = filterList;
      if (doApply)
      {
        ApplyFilters();
      }
    }

    /// <summary>
    /// Updates the hot list first, so that an immediate ApplyFilters sees the new state.
    /// </summary>
    public void UpdateFilter(bool showHotspots, bool doApplyFilter)
    {
      callstackFilter.UpdateHotlist(showHotspots);
      if (doApplyFilter)
      {
        ApplyFilters();
      }
    }

    /// <summary>
    /// Passes this view's file menu item to FormMain so the ticks display can be updated there.
    /// </summary>
    private void OnTicksUpdate(object sender, EventArgs e)
    {
      FormMain.UpdateTicks(fileMenuItem);
    }

    protected override void OnDeactivate(EventArgs e)
    {
      // An open filter popup is hidden when the view loses activation, so it does not stay on
      // screen over another view.
      if (activeFilter != null && activeFilter.Visible)
      {
        activeFilter.Hide();
      }
      base.OnDeactivate(e);
    }

    private void OnFocusChanged(object sender, EventArgs e)
    {
      // When neither the parent tree nor the callee tree has focus, activeTree keeps its previous
      // value. Errors from showing the search form are passed to the common handler instead of
      // leaving the focus event.
      if (parentTree.Focused)
      {
        activeTree = parentTree;
      }
      else if (calleeTree.Focused)
      {
        activeTree = calleeTree;
      }
      try
      {
        ShowSearchForm();
      }
      catch (Exception ex)
      {
        FormMain.HandleException(ex);
      }
    }
  }
}
