/*
 * Builds the summary view's content. SetOutputData ranks the top-level call tree nodes into
 * several descending top-N lists and records the leading value of each list. LoadUiUpdate binds
 * the call tree to the virtual tree, which then pulls its rows through OnGetChildren and its cell
 * contents through OnGetCellData. Below the hidden root there are header rows (one per trace
 * output, plus a summary header), category rows beneath them, and item rows that are either fixed
 * labels or cached CallTreeNode lists. SetOutputData must run before LoadUiUpdate, and CleanUp
 * discards the cached lists again.
 */
using System;
using System.Windows.Forms;
using System.IO;

using WeifenLuo.WinFormsUI.Docking;

using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Data;

using Infralution.Controls.VirtualTree;
using Localization;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.TraceProcessing.Profiling;
using Pelreza.RuntimeAnalyzer.Search;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
  /// <summary>
  /// This view lists the functions of the analyzed trace data. 
  /// </summary>
  public partial class SummaryView : DockContent, IAnalysisView, ISearchCaller
  {
    void RefreshOnEvent(object sender, EventArgs e)
    {
      // Forwards any subscribed event to UpdateView with the same sender and arguments.
      UpdateView(sender, e);
    }


    #region event functions

    /// <summary>
    /// The policy argument is ignored, so calling this changes nothing in the view.
    /// </summary>
    public void ChangeColumnPolicy(ColumnAutoSizePolicy policy)
    {
    }


    /// <summary>
    /// Frees all references to huge objects for garbage collecting 
    /// </summary>
    public void CleanUp(bool all)
    {
      // A fresh comparer discards the sort column and direction left over from the last
      // SetOutputData run.
      comparer = new CallTreeNodeComparer();

      CallTreeFunctions = null;
      callNodesSCT = null;
      callNodesSCC = null;
      callNodesSWT = null;
      callNodesSOWT = null;
      callNodesSOCT = null;

      // The filter list is replaced with an empty one rather than set to null, so later Refresh
      // calls still have a list to work on.
      profilerFilterEntries.ItemList = new List<ProfileFilterEntry>();

      // Detaching the data source before UpdateRows makes the tree redraw with no rows.
      // OnGetChildren also yields nothing while callNodesSCT is null.
      this.treeView.DataSource = null;
      this.treeView.UpdateRows();
    }


    /// <summary>
    /// Transfers the output into this tool.
    /// Thus this tool becomes visible.
    /// </summary>
    /// <param name="data"></param>
    /// <param name="doEverything"></param>
    public void SetOutputData(AnalyzedData data, bool doEverything)
    {
      try
      {
        // Prefers the all-threads function tree and falls back to Functions when that is null.
        // Ranking, the search window and LoadUiUpdate all work from this tree.
        this.CallTreeFunctions = data.FunctionsAllThreads ?? data.Functions;
        ActiveFilters = data.Functions;
        analyzedData = data;

        // Each ranking gets its own list because every list is sorted in place by a different
        // column. The first three lists take every child, and the other four take only children
        // with own CPU time.
        List<CallTreeNode> cctn = new List<CallTreeNode>();
        List<CallTreeNode> wctn = new List<CallTreeNode>();
        List<CallTreeNode> ccctn = new List<CallTreeNode>();
        List<CallTreeNode> woctn = new List<CallTreeNode>();
        List<CallTreeNode> cocctn = new List<CallTreeNode>();
        List<CallTreeNode> socwctn = new List<CallTreeNode>();
        List<CallTreeNode> socctn = new List<CallTreeNode>();

        int consideredCount = 0;

        foreach (CallTreeNode cn in CallTreeFunctions.Children)
        {
          CallTreeNode tempCN = cn;
          cctn.Add(tempCN);
          wctn.Add(tempCN);
          ccctn.Add(tempCN);
          if (tempCN.OwnCPUTime > 0)
          {
            cocctn.Add(tempCN);
            socwctn.Add(tempCN);
            socctn.Add(tempCN);
            woctn.Add(tempCN);
          }

          consideredCount++;
        }

        // Example: with 10 children, 4 of them with OwnCPUTime above 0, and SelectedCount 5, topN
        // is 5. The unconditional lists are then cut to 5 entries and the CPU-time lists to 4.
        int topN = Math.Min(SelectedCount, consideredCount);

        // GetTotal and GetOwn need a ref flag, and its resulting value is not used here.
        bool dummy = false;
        // The root node is hidden from listing. The first child is thus listed on the first position.
        CallTreeNode cnBase = null;

        comparer.SortColumn = StringPool.GetString(34681);
        // A direction of -1 sorts descending, so after sorting, index 0 holds the largest value of
        // the chosen column. That node supplies the base value read right after the sort.
        comparer.SortDirection = -1;
        cctn.Sort(comparer);
        callNodesSCT = TakeTopNodes(cctn, topN);
        // Reading cctn[0] requires at least one child; with none, the exception reaches the catch
        // block and the later totals are left unchanged.
        cnBase = cctn[0];
        TotalCalls = cnBase.RawData.Calls;

        comparer.SortColumn = StringPool.GetString(92680);
        comparer.SortDirection = -1;
        wctn.Sort(comparer);
        callNodesSWT = TakeTopNodes(wctn, topN);
        cnBase = wctn[0];
        TotalNettoTicks = cnBase.GetTotal(ref dummy);

        comparer.SortColumn = StringPool.GetString(40144);
        comparer.SortDirection = -1;
        ccctn.Sort(comparer);
        callNodesSCC = TakeTopNodes(ccctn, topN);
        cnBase = ccctn[0];
        TotalOwnTicks = cnBase.GetOwn(ref dummy);

        consideredCount = Math.Min(woctn.Count, topN);
        // These blocks run only when some child has own CPU time, so with no such child the CPU
        // and waiting lists and their base values keep their previous contents.
        if (consideredCount > 0)
        {
          comparer.SortColumn = StringPool.GetString(40249);
          comparer.SortDirection = -1;
          woctn.Sort(comparer);
          callNodesSOWT = TakeTopNodes(woctn, topN);
          cnBase = woctn[0];
          ownCpuBase = cnBase.OwnCPUTime;
        }
        consideredCount = Math.Min(socwctn.Count, topN);
        if (consideredCount > 0)
        {
          comparer.SortColumn = StringPool.GetString(40031);
          comparer.SortDirection = -1;
          socwctn.Sort(comparer);
          callNodesSOCT = TakeTopNodes(socwctn, topN);
          cnBase = socwctn[0];
          totalCpuBase = cnBase.TotalCPUTime;
        }
        // All four CPU-time lists hold the same nodes, so they have equal counts. This minimum
        // therefore equals the previous one.
        consideredCount = Math.Min(cocctn.Count, consideredCount);
        if (consideredCount > 0)
        {
          comparer.SortColumn = StringPool.GetString(41976);
          comparer.SortDirection = -1;
          cocctn.Sort(comparer);
          callNodesSTWT = TakeTopNodes(cocctn, consideredCount);
          cnBase = callNodesSTWT[0];
          ownWaitingBase = cnBase.OwnWaitingTime;
        }
        consideredCount = Math.Min(socctn.Count, consideredCount);
        if (consideredCount > 0)
        {
          comparer.SortColumn = StringPool.GetString(42131);
          comparer.SortDirection = -1;
          socctn.Sort(comparer);
          callNodesSTCW = TakeTopNodes(socctn, topN);
          cnBase = callNodesSTCW[0];
          totalCpuBaseWaiting = cnBase.TotalWaitingTime;
        }

        // The search window is created only once. On later calls the method returns here, so the
        // filter entries are reset and refreshed only on the first successful call.
        if (searchWindow != null)
          return;

        searchWindow = new SearchWindow(this, this.CallTreeFunctions,
            StringPool.GetString(109154));
        searchWindow.SetFilter(false);
        searchWindow.ActivateLinking(false);

        profilerFilterEntries.ItemList = new List<ProfileFilterEntry>();
        RefreshFilterEntries();
      }
      catch (Exception ex)
      {
        FormMain.HandleException(ex);
      }
    }

    static List<CallTreeNode> TakeTopNodes(List<CallTreeNode> list, int take)
    {
      // Clamps the count so that a list shorter than take is returned whole. GetRange yields a new
      // list of the first entries in their sorted order.
      int consideredCount = Math.Min(list.Count, take);
      return list.GetRange(0, consideredCount);
    }


    /// <summary>
    /// Transfers the output into this tool.
    /// </summary>
    public void LoadUiUpdate(object sender, EventArgs e)
    {
      try
      {
        // Until SetOutputData has set CallTreeFunctions there is nothing to bind, and the tree
        // keeps its current state.
        if (this.CallTreeFunctions == null)
        {
          return;
        }

        this.treeView.DataSource = this.CallTreeFunctions;
        this.treeView.UpdateRows();
        // RootRow may be null, which the null-conditional call tolerates. Otherwise all children
        // of the root are expanded so the header rows are open after loading.
        Row virtualTreeRow = this.treeView.RootRow;
        virtualTreeRow?.ExpandChildren(true);
      }
      catch (Exception ex)
      {
        FormMain.HandleException(ex);
      }
    }


    /// <summary>
    /// Loads previously stored UI settings.
    /// </summary>
    /// <param name="appDir">The directory where the desired settings file resides.
    /// If loading fails there the default configuration directory is tried.</param>
    /// <returns>True if settings have been loaded successfully, false otherwise.</returns>
    public bool LoadUiSettings(string appDir)
    {
      try
      {
        string settingsFileName = Path.Combine(appDir, StringPool.GetString(109175));

        // A missing file returns false right away, without trying the default directory. Only an
        // exception triggers the fallback below.
        if (!File.Exists(settingsFileName))
        {
          return false;
        }

        FormMain.LoadHeaderSettings(treeView, settingsFileName);

        return true;
      }
      catch (Exception e)
      {
        FormMain.HandleException(e);

        // The retry runs at most once, because in the default directory this comparison is false.
        // Its result is discarded, so the method still returns false even when the fallback loads
        // successfully.
        if (appDir != FormMain.DefaultConfigDir)
          _ = LoadUiSettings(FormMain.DefaultConfigDir);

        return false;
      }
    }


    /// <summary>
    /// Saves current UI settings to a file.
    /// </summary>
    /// <param name="appDir">The directory where the desired settings file should reside.</param>
    public void SaveUiSettings(string appDir)
    {
      try
      {
        // The tree scale is set to 1.0 before writing, so the saved layout is taken at that scale
        // rather than at whatever scale is current.
        this.treeView.ScaleTree(1.0F);

        // Uses the same file name that LoadUiSettings reads, so a saved layout is found again in
        // the same directory.
        XmlTextWriter xmlWriter = new XmlTextWriter(
            Path.Combine(appDir,
            StringPool.GetString(109175)),
            System.Text.Encoding.Default);

        this.treeView.WriteXml(xmlWriter, StringPool.GetString(109214));
        xmlWriter.Close();
      }
      catch (Exception e)
      {
        FormMain.HandleException(e);
      }
    }


    /// <summary>
    /// Handles a change of unit names or a modification of the multiplicator.
    /// </summary>
    /// <param name="multiplicator">New multiplicator. Only relevant for normal mode.</param>
    /// <param name="unitName">New unit name.</param>
    public void ProcessUnitChange(double multiplicator, string unitName)
    {
      // Example: a multiplicator of 1000 with a non-empty unit name gives TimeBase 1000, while a
      // null or empty unit name gives 0 whatever the multiplicator.
      this.TimeBase = !string.IsNullOrEmpty(unitName) ? multiplicator : 0;
      this.SelectedFunctionName = unitName;

      // Row data is re-read so that cells are formatted again with the new time base.
      this.treeView.UpdateRowData();

      // Skipped when no data has been analyzed yet or the data has no Modules table; otherwise the
      // Modules table is keyed by a single column.
      if (this.analyzedData?.Modules != null)
        this.analyzedData.Modules.PrimaryKey =
          new DataColumn[] { this.analyzedData.Modules.Columns[StringPool.GetString(16733)] };

      this.profilerFilterEntries.Refresh();
    }
    #endregion

    void OnGetChildren(object sender, GetChildrenEventArgs e)
    {
      try
      {
        IList<CallTreeNode> cctn = new List<CallTreeNode>();

        // Children start as an empty list, so an early return or an exception leaves the row
        // without children instead of with stale ones.
        e.Children = new ArrayList();

        // Without top-call nodes the whole tree stays empty, trace output headers included.
        if (callNodesSCT == null ||
          callNodesSCT.Count == 0)
          return;

        switch (e.Row.Path.Count)
        {
          // Root level: one row per trace output, followed by the summary header string.
          case (0):
            {
              ArrayList entries = new ArrayList();
              foreach (TraceOutput traceOutput in GetTraceOutputs())
              {
                int changeMe = entries.Add(traceOutput);
              }
              int changeMe2 = entries.Add(StringPool.GetString(109239));

              e.Children = entries;
              break;
            }
          case (1):
            {
              ArrayList entries = new ArrayList();
              if (e.Row.Path[0] is TraceOutput)
              {
                int changeMe = entries.Add(StringPool.GetString(109270));
                entries.Add(StringPool.GetString(1821));
                e.Children = entries;
              }
              else if (e.Row.Path[0].ToString() == StringPool.GetString(109239))
              {
                entries.Add(StringPool.GetString(97242));
                // The summary categories vary. The first is always present, the next two depend on
                // isImpulsCallType and showDifferencesToOthers, and the last depends on whether
                // the trace processor has CPU time.
                if (isImpulsCallType)
                {
                  int changeMe = entries.Add(StringPool.GetString(109283));
                }
                if (showDifferencesToOthers)
                {
                  entries.Add(StringPool.GetString(109310));
                }
                entries.Add(TraceProcessor.HasCpuTime ?
                    StringPool.GetString(109341) : StringPool.GetString(97153));

                e.Children = entries;
              }
              break;
            }
          case (2):
            {
              TraceOutput traceOutput = e.Row.Path[0] as TraceOutput;
              if (traceOutput != null)
              {
                string str = e.Row.Path[1].ToString();
                ArrayList entries = new ArrayList();
                if (str == StringPool.GetString(109270))
                {
                  int changeMe = entries.Add(StringPool.GetString(109386));
                  int changeMe2 = entries.Add(StringPool.GetString(109409));
                  int changeMe3 = entries.Add(StringPool.GetString(109414));
                  int changeMe4 = entries.Add(StringPool.GetString(109437));
                  int changeMe5 =
                      entries.Add(StringPool.GetString(109474));
                }
                else if (str == StringPool.GetString(1821))
                {
                  int changeMe6 = entries.Add(StringPool.GetString(109503));
                  int changeMe7 = entries.Add(StringPool.GetString(109530));
                  // These two items appear only when the trace carries a remote-session user name
                  // or client address.
                  if (!string.IsNullOrEmpty(traceOutput.TraceItems.RDP_UserName))
                  {
                    entries.Add(StringPool.GetString(109553));
                  }
                  if (!string.IsNullOrEmpty(traceOutput.TraceItems.RDP_ClientIPAddress))
                  {
                    entries.Add(StringPool.GetString(109578));
                  }
                  entries.Add(StringPool.GetString(109617));
                  entries.Add(StringPool.GetString(109646));
                  entries.Add(StringPool.GetString(109675));
                  int changeMe8 = entries.Add(StringPool.GetString(109694));
                  entries.Add(StringPool.GetString(109709));
                }
                e.Children = entries;
              }
              else if (e.Row.Path[0].ToString() == StringPool.GetString(109239))
              {
                // Maps the category label to a cached node list. A label matching no branch leaves
                // cctn empty, so the category has no children.
                string subname = e.Row.Path[1].ToString();
                if (subname == StringPool.GetString(97242))
                {
                  cctn = GetTopCallChildren(e);
                }
                else if (subname == StringPool.GetString(109283))
                {
                  cctn = GetOwnCpuChildren(e);
                }
                else if (subname == StringPool.GetString(109310))
                {
                  cctn = GetOwnChildren(e);
                }
                else if (subname == StringPool.GetString(97153))
                {
                  cctn = GetTotalChildren(e);
                }
                else if (subname == StringPool.GetString(109341))
                {
                  cctn = GetOwnWaitingChildren(e);
                }
                else if (subname == StringPool.GetString(109736))
                {
                  cctn = GetTotalCpuChildren(e);
                }
                else if (subname == StringPool.GetString(109767))
                {
                  cctn = GetWaitingChildren(e);
                }

                // The nodes are copied into a new ArrayList, so the tree does not hold the cached
                // list itself. Rows at depth three are not handled by the switch and therefore
                // have no children.
                ArrayList entries = new ArrayList();
                foreach (CallTreeNode calltreenode in cctn)
                {
                  entries.Add(calltreenode);
                }
                e.Children = entries;

              }
              break;
            }
        }
      }
      catch (Exception ex)
      {
        FormMain.HandleException(ex);
      }
    }


    static List<TraceOutput> GetTraceOutputs()
    {
      // Without merged outputs, the keys of the output-to-path map are used in that map's
      // enumeration order. Otherwise the merged outputs are used in array order.
      if (MainClass.TraceOutput.MergedOutputs == null ||
          MainClass.TraceOutput.MergedOutputs.Length == 0)
        return new List<TraceOutput>(MainClass.TraceOutput2TracePath.Keys);

      return new List<TraceOutput>(MainClass.TraceOutput.MergedOutputs);

    }

    IList<CallTreeNode> GetTopCallChildren(GetChildrenEventArgs e)
    {
      // The event arguments are ignored here and in the other list getters. Each returns the list
      // cached by SetOutputData as it is, including null if that list was never set.
      return callNodesSCT;
    }

    IList<CallTreeNode> GetTotalChildren(GetChildrenEventArgs e)
    {
      return callNodesSWT;
    }

    IList<CallTreeNode> GetOwnChildren(GetChildrenEventArgs e)
    {
      return callNodesSCC;
    }

    IList<CallTreeNode> GetOwnCpuChildren(GetChildrenEventArgs e)
    {
      return callNodesSOWT;
    }

    IList<CallTreeNode> GetTotalCpuChildren(GetChildrenEventArgs e)
    {
      return callNodesSOCT;
    }

    IList<CallTreeNode> GetOwnWaitingChildren(GetChildrenEventArgs e)
    {
      return callNodesSTWT;
    }

    IList<CallTreeNode> GetWaitingChildren(GetChildrenEventArgs e)
    {
      return callNodesSTWT;
    }

    void OnGetCellData(object sender, GetCellDataEventArgs e)
    {
      try
      {
        // The as-cast yields null for the summary header string, which separates summary rows from
        // trace output rows below.
        TraceOutput traceOutput = e.Row.Path[0] as TraceOutput;
        if (e.Row.Path.Count == 1)
        {
          // Header rows get styling and text only in the name column; other columns of a header
          // row are left unset.
          if (ReferenceEquals(e.Column, this.NameColumn))
          {
            // to indicate the current header area
            e.CellData.EvenStyle = this.headerRowBinding.CellBindings[e.Column].EvenStyle;
            e.CellData.OddStyle = this.headerRowBinding.CellBindings[e.Column].OddStyle;

            string Item = e.Row.Path[0].ToString();
            if (traceOutput != null)
            {
              // A reference output is labelled with its own Path, while any other output is
              // labelled with the file name of its mapped trace path.
              if (IsReferenceOutput(traceOutput))
              {
                e.CellData.Value = StringPool.GetString(109816) + traceOutput.Path + StringPool.GetString(29984);
              }
              else
              {
                string path = Path.GetFileName(MainClass.TraceOutput2TracePath[traceOutput]);
                e.CellData.Value = StringPool.GetString(109905) + path + StringPool.GetString(29984);
              }
            }
            else if (Item == StringPool.GetString(109239))
            {
              e.CellData.Value = StringPool.GetString(109948);
            }

          }
        }
        if (e.Row.Path.Count >= 2)
        {
          CellBinding EvenCellBinding = this.categoryRowBinding.CellBindings[e.Column];
          CellBinding OddCellBinding = this.itemRowBinding.CellBindings[e.Column];

          // Category rows (depth two) take the category binding's styles, and deeper item rows
          // take the item binding's styles. A null binding leaves the default style.
          if (e.Row.Path.Count == 2)
          {
            if (EvenCellBinding != null)
            {
              e.CellData.EvenStyle = EvenCellBinding.EvenStyle;
              e.CellData.OddStyle = EvenCellBinding.OddStyle;
            }
          }
          else
          {
            if (OddCellBinding != null)
            {
              e.CellData.EvenStyle = OddCellBinding.EvenStyle;
              e.CellData.OddStyle = OddCellBinding.OddStyle;
            }
          }

          string Item = e.Row.Path[0].ToString();
          ArrayList Path = (ArrayList)e.Row.Path;
          if (traceOutput != null)
          {
            // Drops the header element, so the cell setters receive the path starting at the
            // category. For example, a row at depth three passes two elements.
            SetTraceInfoCellData(traceOutput, Path.GetRange(1, Path.Count - 1), e);
          }
          else if (Item == StringPool.GetString(109239))
          {
            SetSummaryCellData(Path.GetRange(1, Path.Count - 1), e);
          }
        }
      }
      catch (Exception ex)
      {
        FormMain.HandleException(ex);
      }
    }

    bool IsReferenceOutput(TraceOutput traceOutput)
    {
      // With no reference configured, no output counts as the reference.
      if (string.IsNullOrEmpty(MainClass.CompareToReference))
        return false;

      string referenceFile = MainClass.CompareToReference;

      //  read the reference output
      if (!string.IsNullOrEmpty(traceOutput.Path))
      {
        // The reference output is loaded from disk again on every call whose trace output has a
        // non-empty path. A match is found when any of its merged outputs has the same path.
        TraceOutput referenceTraceOuput = OutputConverter.LoadOutput(MainClass.CompareToReference);
        if (referenceTraceOuput.MergedOutputs != null)
        {
          foreach (TraceOutput mergedOutput in referenceTraceOuput.MergedOutputs)
          {
            if (mergedOutput.Path == traceOutput.Path)
            {
              return true;
            }
          }
        }
      }
      //  compare the trace path with the reference file
      if (string.Equals(Path.GetFileName(MainClass.TraceOutput2TracePath[traceOutput]), referenceFile, StringComparison.CurrentCultureIgnoreCase))
      {
        // Writing the reference into traceOutput.Path means later calls for this output take the
        // path branch above.
        traceOutput.Path = referenceFile;
        return true;
      }
      return false;
    }
  }
}
