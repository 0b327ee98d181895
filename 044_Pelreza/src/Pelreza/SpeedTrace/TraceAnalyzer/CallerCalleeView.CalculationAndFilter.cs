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
    internal void PopulateCallerCallee(List<CallTreeNode> a, uint b, uint c)
    {
      callTreeButton.Checked = true;
      flatHierarchyButton.Enabled = false;
      flatHierarchyButton.Checked = false;
      CallerCalleeList.UseFlatHierarchy = true;
      calleeTree.SortColumn = ownTimeColumn;
      calleeTree.SortColumn.SortDirection = ListSortDirection.Descending;
      parentTree.SortColumn = moduleColumn;
      parentTree.SortColumn.SortDirection = calleeTree.SortColumn.SortDirection;
      // A thread id of 0 selects all threads. Returning here keeps the previous cachedNodes and
      // thread, but the toolbar and sort settings above are already applied.
      if (b == 0u)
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
      cachedNodes = a;
      // currentThreadId must be set before CalculateCallerCallee, which reads it to choose between
      // the all-threads tree and the per-thread tree.
      currentThreadId = b;
      bool e = false;
      CallerCalleeList m = CalculateCallerCallee(a, ref e);
      if (m == null)
      {
        return;
      }
      CallTreeNode.ShowProgress = false;
      ProgressInfo o = new ProgressInfo
      {
        Text = string.Format(StringPool.GetString(81519), a.Count)
      };
      progressCallback?.Invoke(this, o);
      int p = a.Count;
      int r = 0;
      // The progress step is about 1% of the nodes, at least 1. Example: 250 nodes report every 2
      // merges, and 40 nodes report every merge.
      int t = Math.Max(1, a.Count / 100);
      CallerCalleeList v = new CallerCalleeList();
      foreach (CallTreeNode x in a)
      {
        ThreadMethod aj = new ThreadMethod(x.RawData.ThreadID, x.RawData.MethodId);
        CallerCalleeEntry ak = m[aj];
        // Nodes without an entry or not visible are neither merged nor counted toward progress.
        if (ak != null && x.IsVisible)
        {
          v.Merge(ak, b, c);
          r++;
          // Cancellation is checked only at progress points. A cancel stops merging but the
          // partial result is still applied below.
          if (r % t == 0)
          {
            double al = (double)r / (double)p;
            if (progressCallback != null)
            {
              o.Progress = al;
              progressCallback.Invoke(this, o);
            }
            if (wasCanceled != null && wasCanceled(this))
            {
              break;
            }
          }
        }
      }
      ApplyMethodProfile(a, v, b, c);
      ApplyCallerCalleeResult(b, c, e, v);
      CallTreeNode.ShowProgress = true;
      progressCallback?.Invoke(this, ProgressInfo.Complete);
    }

    private void ApplyMethodProfile(List<CallTreeNode> a, CallerCalleeList b, uint c, uint e)
    {
      long m = 0L;
      long o = 0L;
      Dictionary<uint, bool> p = new Dictionary<uint, bool>();
      foreach (CallTreeNode x in a)
      {
        if (x.IsVisible)
        {
          p[x.RawData.MethodId] = true;
        }
      }
      List<CallTreeNode> r = new List<CallTreeNode>();
      CollectMatchingNodes(analyzedData.CallTreeAllThreads, p, ref r);
      SumNodeTimes(r, ref m, ref o);
      MethodProfile t = new MethodProfile
      {
        ThreadID = c,
        MethodId = e
      };
      foreach (CallTreeNode y in r)
      {
        if (y.IsVisible)
        {
          t.Add(y.RawData);
        }
      }
      // Hidden and weakly visible time found under the matched nodes is taken out of the merged
      // profile. Only visible matched nodes were added to it.
      t.MethodTime_Value -= m;
      t.TotalCPUTime -= o;
      b.SetMethodProfile(t);
    }

    /// <summary>
    /// The two ref parameters are filled crosswise: b receives own time and c receives CPU time.
    /// With ApplyMethodProfile's call, m ends up as own time and o as CPU time, matching the two
    /// subtractions there.
    /// </summary>
    private void SumNodeTimes(List<CallTreeNode> a, ref long b, ref long c)
    {
      foreach (CallTreeNode m in a)
      {
        long o = 0L;
        long p = 0L;
        AccumulateNodeTimes(m, ref o, ref p);
        c += o;
        b += p;
      }
    }

    /// <summary>
    /// Counts the node's own times only when it is hidden or weakly visible, but recurses through
    /// visible children only. Example: a hidden node with own time 10 and a hidden visible-child
    /// with own time 4 add 14 to c.
    /// </summary>
    private void AccumulateNodeTimes(CallTreeNode a, ref long b, ref long c)
    {
      if (!a.IsVisible || a.IsWeakVisible)
      {
        b += a.OwnCPUTime;
        c += a.RawData.OwnTime_Value;
      }
      foreach (CallTreeNode m in a.VisibleChildren)
      {
        AccumulateNodeTimes(m, ref b, ref c);
      }
    }

    private void CollectMatchingNodes(CallTreeNode a, Dictionary<uint, bool> b, ref List<CallTreeNode> c)
    {
      // The search stops at the first node whose method is in the set, so nested calls of the same
      // method below it are never collected twice.
      if (b.ContainsKey(a.RawData.MethodId))
      {
        c.Add(a);
        return;
      }
      // Children are walked only when ChildrenHash is set.
      if (a.ChildrenHash != null)
      {
        foreach (CallTreeNode m in a.Children)
        {
          CollectMatchingNodes(m, b, ref c);
        }
      }
    }

    private CallerCalleeList CalculateCallerCallee(List<CallTreeNode> a, ref bool b)
    {
      b = false;
      uint c = currentThreadId;
      CallerCalleeList e = null;
      try
      {
        if (c == 0u)
        {
          int m = 0;
          e = analyzedData.CallTreeAllThreads.CalculateCallerCalleeList(ref m, true, true, a);
        }
        else
        {
          int o = 0;
          e = analyzedData.CallTree.CalculateCallerCalleeList(ref o, false, true, a);
        }
      }
      catch (OutOfMemoryException)
      {
        // The first OutOfMemoryException leads to a single retry with flat hierarchy and the third
        // argument false, and only if flat hierarchy was still off. Otherwise the rethrow lands in
        // the inner OutOfMemoryException handler below.
        try
        {
          progressCallback?.Invoke(this, ProgressInfo.Complete);
          if (!CallerCalleeList.UseFlatHierarchy)
          {
            DialogResult p = MessageBox.Show(this, StringPool.GetString(81085), StringPool.GetString(81241), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            CallerCalleeList.UseFlatHierarchy = true;
            if (c == 0u)
            {
              int r = 0;
              e = analyzedData.CallTreeAllThreads.CalculateCallerCalleeList(ref r, true, false, a);
            }
            else
            {
              int t = 0;
              e = analyzedData.CallTree.CalculateCallerCalleeList(ref t, false, false, a);
            }
            // Tells the caller the result came from the flat-hierarchy retry.
            b = true;
          }
          else
          {
            throw;
          }
        }
        catch (OutOfMemoryException)
        {
          progressCallback?.Invoke(this, ProgressInfo.Complete);
          DialogResult v = SimpleApiOriginal.ErrorMessageBox(StringPool.GetString(81310), StringPool.GetString(81373));
        }
        catch (Exception)
        {
          progressCallback?.Invoke(this, ProgressInfo.Complete);
          DialogResult x = SimpleApiOriginal.ErrorMessageBox(StringPool.GetString(81438), StringPool.GetString(81373));
        }
      }
      catch (Exception)
      {
        progressCallback?.Invoke(this, ProgressInfo.Complete);
        DialogResult y = SimpleApiOriginal.ErrorMessageBox(StringPool.GetString(81438), StringPool.GetString(81373));
      }
      // Stays null when every attempt failed. An error box has then already been shown and
      // progress completed.
      return e;
    }

    private void OnCellEditorInitialized(object a, CellEditorInitializeEventArgs b)
    {
      b.Control.Enter += new EventHandler(OnEditorEntered);
      UniversalEditBox universalEditBox = b.Control as UniversalEditBox;
      // Removing a handler that is not attached does nothing. This loop drops up to five earlier
      // subscriptions so that the add below leaves only one.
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

    private void HookEditorEnter(object a, CellEditorInitializeEventArgs b)
    {
      b.Control.Enter += new EventHandler(OnEditorEntered);
    }

    private void OnEditorEntered(object a, EventArgs b)
    {
      if (selectedEntry != null && selectedEntry.Node != null)
      {
        UpdateSourceMethod(selectedEntry.Node.RawData.MethodId);
      }
    }

    private void OnShowCallHistory(object a, EventArgs b)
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
          List<string> list = new List<string>();
          List<CallTreeNode> list2 = new List<CallTreeNode>();
          foreach (Row row in parentTree.SelectedRows)
          {
            string text = null;
            object item = row.Item;
            // Top-level rows show the method's display text between two pool strings. Deeper rows
            // show their path.
            if (row.Level == 0)
            {
              MethodProfile methodProfile2 = GetMethodProfileFromItem(item);
              MemberFunctionInfo info2 = TraceProfilersInfo.InfoMain.MethodTable.GetInfo(methodProfile2.MethodId);
              text = StringPool.GetString(35158) + info2.AsDisplayText + StringPool.GetString(35163);
            }
            else
            {
              text = BuildRowPath(row).ToString();
            }
            list.Add(text);
            // Every selected row is paired with the same selected entry's node, whatever its
            // level.
            list2.Add(selectedEntry.Node);
          }
          MainClass.FormMain.ShowCallstackHistories(list, list2);
          return;
        }
        List<string> list3 = new List<string>();
        List<CallTreeNode> list4 = new List<CallTreeNode>();
        foreach (object obj in calleeTree.SelectedItems)
        {
          // Selected items that are not CallTreeNode instances are skipped.
          CallTreeNode callTreeNode = obj as CallTreeNode;
          if (callTreeNode != null)
          {
            string item2 = StringPool.GetString(35158) + selectedEntry.Node.Name + StringPool.GetString(35163) + callTreeNode.ParentPath;
            list3.Add(item2);
            list4.Add(callTreeNode);
          }
        }
        MainClass.FormMain.ShowCallstackHistories(list3, list4);
      }
    }

    private void OnLoadLayout(object a, EventArgs b)
    {
      if (!FormMain.Instance.c64b6b1f438c0bd9a8b3d2f1396d075b4())
      {
        // Both minimum sizes must drop to 0 first. WinForms rejects a SplitterDistance below
        // Panel1MinSize.
        mainSplitContainer.Panel1MinSize = 0;
        mainSplitContainer.Panel2MinSize = 0;
        mainSplitContainer.SplitterDistance = 0;
        mainSplitContainer.IsSplitterFixed = true;
      }
      backButton.Enabled = false;
      collapseAllButton.Enabled = false;
      historyButton.Enabled = false;
      if (!FormMain.Instance.c5916340645e19b5622e01f647e78821e())
      {
        previousButton.Visible = false;
      }
    }

    private void OnNavigateBackClick(object a, EventArgs b)
    {
      bool flag = false;
      CallerCalleeEntry callerCalleeEntry = selectedNodesBuffer.NavigateBackward(ref flag);
      if (callerCalleeEntry != null)
      {
        isRebuilding = true;
        selectedEntry = callerCalleeEntry;
        ShowMethod(selectedEntry.Node.RawData.ThreadID, selectedEntry.Node.RawData.MethodId);
        collapseAllButton.Enabled = true;
      }
      // The buffer reports through flag whether back navigation remains. A successful back step
      // makes collapseAllButton, which acts as the forward control here, usable again.
      backButton.Enabled = !flag;
    }

    private void OnNavigateForwardClick(object a, EventArgs b)
    {
      bool flag = false;
      CallerCalleeEntry callerCalleeEntry = selectedNodesBuffer.NavigateForward(ref flag);
      if (callerCalleeEntry != null)
      {
        isRebuilding = true;
        selectedEntry = callerCalleeEntry;
        ShowMethod(selectedEntry.Node.RawData.ThreadID, selectedEntry.Node.RawData.MethodId);
        backButton.Enabled = true;
      }
      // Mirrors the back handler: the flag decides collapseAllButton, and a successful forward
      // step re-enables backButton.
      collapseAllButton.Enabled = !flag;
    }

    private void OnHistoryItemClicked(object a, ToolStripItemClickedEventArgs b)
    {
      // The entry key is the item text up to the first ';'. An unknown key returns before any
      // state changes.
      string methodName = b.ClickedItem.Text.Split(new char[]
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
      bool flag = false;
      bool flag2 = false;
      // The clicked item's position in the dropdown becomes the buffer's read index, and the two
      // returned flags set the back and forward buttons.
      int indexLastRead = historyButton.DropDown.Items.IndexOf(b.ClickedItem);
      selectedNodesBuffer.SetIndexLastRead(indexLastRead, ref flag, ref flag2);
      backButton.Enabled = !flag;
      collapseAllButton.Enabled = !flag2;
    }

    private void OnFilterSettingsClick(object a, EventArgs b)
    {
      if (DialogResult.Cancel == applyFilterDialog.ShowDialog())
      {
        return;
      }
      // True when raised as an event with a sender, false when called directly with a null sender.
      bool flag = a != null;
      bool doIncludeSummaries = applyFilterDialog.checkBoxSummary.Checked;
      bool doIncludeCallerCallee = applyFilterDialog.checkBoxCallerCallee.Checked;
      bool doIncludeOrigin = applyFilterDialog.checkBoxOrigin.Checked;
      bool doIncludeCallStack = applyFilterDialog.checkBoxCallstacks.Checked;
      bool doIncludeHotspots = applyFilterDialog.checkBoxTrace.Checked;
      bool doIncludeCPUUsage = applyFilterDialog.checkBoxCPUUsage.Checked;
      MainClass.FormMain.UpdateFilter(flag, true, doIncludeSummaries, doIncludeCallerCallee, doIncludeOrigin, doIncludeCallStack, doIncludeHotspots, doIncludeCPUUsage);
    }

    private void OnFilterEliminateClick(object a, EventArgs b)
    {
      applyFilterDialog.SetProfileMode(callstackFilter.HaveElminateItemsChanged);
      if (DialogResult.Cancel == applyFilterDialog.ShowDialog())
      {
        return;
      }
      // Changed eliminate items take a separate path and skip the SetFilter call below.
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

    private void ApplyFilterToEntry(FilterList<ProfileFilterEntry> a, CallerCalleeEntry b)
    {
      // Either tree may be absent. Each one present gets the filter and recomputed branch info.
      // The returned branch info is not used.
      if (((b != null) ? b._allLevels?.ChildrenHash : null) != null)
      {
        b._allLevels.Filter = a;
        CallTreeNode.BranchInfo branchInfo = b._allLevels.UpdateBranchInfo(false);
      }
      if (parentRootNode?.ChildrenHash != null)
      {
        parentRootNode.Filter = a;
        CallTreeNode.BranchInfo branchInfo2 = parentRootNode.UpdateBranchInfo(false);
      }
    }

    private void ApplyFilters()
    {
      try
      {
        CallerCalleeList.SetFilter(callstackFilter.ItemList);
        // When this check fails, nothing below runs, so branches, results, tab text and rows stay
        // as they were.
        if (!FormMain.CheckFilter<ProfileFilterEntry>(CallerCalleeList.Filter))
        {
          return;
        }
        // Branch info is refreshed before RefreshCallerCallee and the row updates that show it.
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
        // Completes progress so an indicator left open by the failed refresh is closed.
        progressCallback?.Invoke(this, ProgressInfo.Complete);
      }
    }

    private void UpdateTabText()
    {
      if (CallerCalleeList.Filter.ActiveCount == 0)
      {
        TabText = ((selectedEntry != null) ? (StringPool.GetString(81642) + TraceProfilersInfo.InfoMain.MethodTable.GetName(selectedEntry.Node.RawData.MethodId, false, false)) : StringPool.GetString(17322));
      }
      else
      {
        TabText = ((selectedEntry != null) ? (StringPool.GetString(81642) + TraceProfilersInfo.InfoMain.MethodTable.GetName(selectedEntry.Node.RawData.MethodId, false, false)) : StringPool.GetString(17322));
        // With any filter active, the tab text also carries the current time, formatted through
        // the pool string.
        TabText += string.Format(StringPool.GetString(81677), DateTime.Now);
      }
    }

    public void SetFilter(List<ProfileFilterEntry> filterList, bool doApply)
    {
      callstackFilter.ItemList = filterList;
      if (doApply)
      {
        ApplyFilters();
      }
    }

    public void UpdateFilter(bool showHotspots, bool doApplyFilter)
    {
      callstackFilter.UpdateHotlist(showHotspots);
      if (doApplyFilter)
      {
        ApplyFilters();
      }
    }

    private void OnTicksUpdate(object a, EventArgs b)
    {
      FormMain.UpdateTicks(fileMenuItem);
    }

    protected override void OnDeactivate(EventArgs e)
    {
      // The filter popup is hidden before the base deactivation runs.
      if (activeFilter != null && activeFilter.Visible)
      {
        activeFilter.Hide();
      }
      base.OnDeactivate(e);
    }

    private void OnFocusChanged(object a, EventArgs b)
    {
      // When neither tree has focus, activeTree keeps its previous value.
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
      catch (Exception e)
      {
        FormMain.HandleException(e);
      }
    }
  }
}
