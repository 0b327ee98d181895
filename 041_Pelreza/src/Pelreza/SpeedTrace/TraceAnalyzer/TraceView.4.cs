/*
 * Handles the user actions of a trace tree view: marking selected rows, jumping to a trace ID,
 * saving and loading the grid layout, exporting annotations, and resetting or replacing the
 * displayed root node. Most handlers cast traceTree to the VirtualTree grid and either act on its
 * selection or forward it to MainForm.Instance. currentItem is the root for ID lookups and the
 * grid's data source; SetRootItem sets it and CleanUp clears it, so go-to navigation needs a root
 * set first. lastFoundItem records the latest navigation result before HandleSearchResultChanged
 * is raised.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Xml;

using Infralution.Controls.VirtualTree;

using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.Migration.AnnotationV1_0;
using Pelreza.SpeedTrace.TraceProcessing;

using TraceViewer;

using WeifenLuo.WinFormsUI.Docking;

using Column = Infralution.Controls.VirtualTree.Column;
using DataGrid = Infralution.Controls.VirtualTree.VirtualTree;
using GridRow = Infralution.Controls.VirtualTree.Row;
using MessageBox = System.Windows.Forms.MessageBox;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
  /// <summary>
  /// Control that allows analyzing captured trace data.
  /// </summary>
  public partial class TraceView : DockContent, ITraceView, IContextMenuHandler
  {
    #region Methods

    private void ApplyDefaultFilters(object sender, EventArgs e)
    {
      SearchCriteria filterDefinition = new SearchCriteria();
      filterDefinition.OnlyCallEvents = true;
      filterDefinition.OnlyReturnEvents = true;
      filterDefinition.OnlyCallsWithAverageTime = true;
      filterDefinition.Value = StringTable.ReadString(81584);
      bool rv = CanCopy(filterDefinition);
    }

    public void HandleUnmarkSelected(object sender, EventArgs e)
    {
      SetSelectedItemsMarked(false);
    }

    public void HandleMarkSelected(object sender, EventArgs e)
    {
      SetSelectedItemsMarked(true);
    }

    /// <summary>
    /// Marking goes through filterEntries by FunctionName, not by node. Two selected rows with the
    /// same name therefore produce two identical calls. Selected items that are not TraceNode
    /// instances are skipped.
    /// </summary>
    private void SetSelectedItemsMarked(bool marked)
    {
      System.Collections.IEnumerator currRowEnum = ((DataGrid)traceTree).SelectedItems.GetEnumerator();
      while (currRowEnum.MoveNext())
      {
        object item = currRowEnum.Current;
        TraceNode currRow = item as TraceNode;
        if (currRow == null)
          continue;
        filterEntries.BookmarkTrace(currRow.FunctionName, marked);
      }
    }

    internal void ApplyTraceConfiguration()
    {
      ApplyLinesMode(SpeedTraceConfiguration.TraceShowFunctionArgumentsReturnValues);
      ApplyIndentMode(SpeedTraceConfiguration.TraceGroupTraceItems);
      SetSortEnabled(SpeedTraceConfiguration.TraceAllowDataSorting);
      // With sorting off, the default column is forced back to ascending so rows keep a fixed
      // order. All three columns also stop offering sort.
      if (!SpeedTraceConfiguration.TraceAllowDataSorting)
      {
        defaultSortColumn.SortDirection = ListSortDirection.Ascending;
        defaultSortColumn.Sortable = false;
        secondColumn.Sortable = false;
        countColumn.Sortable = false;
      }
      else
      {
        defaultSortColumn.Sortable = true;
        secondColumn.Sortable = true;
        countColumn.Sortable = true;
      }
    }

    private void HandleItemSelected(object sender, EventArgs e)
    {
      // Only a TraceNode selection is forwarded to the main tab; any other selection, or none,
      // does nothing.
      TraceNode currRow = ((DataGrid)traceTree).SelectedItem as TraceNode;
      if (currRow != null)
      {
        MainForm.Instance.ShowTraceGroupInMainTab(currRow);
      }
    }

    /// <summary>
    /// Only doApplyFilter matters here; showing or hiding alone does not refilter.
    /// </summary>
    internal void OnVisibilityChanged(bool show, bool doApplyFilter)
    {
      if (doApplyFilter)
        ApplyFilter();
    }

    private void HandleGoToPosition(object sender, EventArgs e)
    {
      // The dialog is prefilled with the selected row's TraceID, or 0 when nothing suitable is
      // selected.
      long traceID = 0;
      TraceNode tvr = ((DataGrid)traceTree).SelectedItem as TraceNode;
      if (tvr != null)
      {
        traceID = tvr.TraceID;
      }
      GoToItemDialog dlg = new GoToItemDialog();
      dlg.TraceID = traceID;
      if (dlg.ShowDialog() != DialogResult.OK)
        return;

      // First an exact match is tried quietly, then the nearest ID quietly. If both find nothing,
      // the exact lookup is repeated with the error dialog so the user is told once.
      if (TryGoToPosition(dlg.TraceID, false))
      {
        return;
      }
      if (!TryGoToNearestPosition(dlg.TraceID, false))
      {
        TryGoToPosition(dlg.TraceID, true);
      }
    }

    private bool TryGoToPosition(long traceID, bool bShowErrorDialog)
    {
      TraceNode tvr = this.currentItem.GetChildTraceRowByTraceID(traceID);
      // A missing node returns false here without touching lastFoundItem. With bShowErrorDialog
      // set, the null node is passed on so SelectItemInTree shows the message. The method returns
      // true once a selection is attempted, whatever SelectItemInTree reports.
      if (tvr == null && !bShowErrorDialog)
        return false;

      lastFoundItem = tvr;
      bool bRet = SelectItemInTree(tvr, !bShowErrorDialog);
      HandleSearchResultChanged(this, null);
      return true;
    }

    private bool TryGoToNearestPosition(long traceID, bool bShowErrorDialog)
    {
      TraceNode tvr = this.currentItem.GetNearestChildByTraceID(traceID);
      // Unlike TryGoToPosition, lastFoundItem is overwritten even when no nearest node exists.
      lastFoundItem = tvr;

      if (tvr == null && !bShowErrorDialog)
        return false;

      bool bRet = SelectItemInTree(tvr, !bShowErrorDialog);
      HandleSearchResultChanged(this, null);
      return true;
    }

    /// <summary>
    /// The method loops until a node maps to a grid row. If a node's path has no row but it has
    /// children, it descends to the first child and retries. An unreachable node or a null path
    /// ends with the not-found message unless quiet. A childless node without a row still falls
    /// through and clears the grid selection.
    /// </summary>
    private bool SelectItemInTree(TraceNode node, bool quiet)
    {
      while (true)
      {
        if (node == null)
        {
          if (!quiet)
            MessageBox.Show(this, StringTable.ReadString(81621), StringTable.ReadString(72856), MessageBoxButtons.OK, MessageBoxIcon.Hand);
          return false;
        }

        ArrayList path = GetNodePath(node);
        if (!node.IsReachable || path == null)
          break;

        GridRow row = ((DataGrid)traceTree).FindRow(path);
        if (row != null)
        {
          row.ExpandAncestors();
          row.EnsureVisible();
        }
        else if (node.Children != null && node.Children.Count > 0)
        {
          node = node.Children[0] as TraceNode;
          continue;
        }

        ((DataGrid)traceTree).SelectedRow = row;
        // Unless scroll locking is on, the view starts two levels above the selected row. For
        // example, a row at level 5 gives FirstVisibleLevel 3, and a row at level 1 is clamped to
        // 0.
        if (!traceTree.LockScrollButton.Checked && row != null)
          traceTree.FirstVisibleLevel = Math.Max(0, row.Level - 2);
        return true;
      }

      if (!quiet)
        MessageBox.Show(this, StringTable.ReadString(56937));
      return false;
    }

    private void HandleFindNext(object sender, EventArgs e)
    {
      CopySelectedName(null, null);
    }

    private void HandleFindPrevious(object sender, EventArgs e)
    {
      FindPreviousMatch(null, null);
    }

    private void HandleFilterByName(object sender, EventArgs e)
    {
      FilterBySelectedName(null, null);
    }

    private void HandleFilterByTime(object sender, EventArgs e)
    {
      CopySelectedValue(null, null);
    }

    private void HandleShowTraceInfo(object sender, EventArgs e)
    {
      MainForm.Instance.ShowTraceInfo(SelectedSnapshot);
    }

    private void HandleExportTrace(object sender, EventArgs e)
    {
      MainForm.Instance.ExportTrace(SelectedSnapshot);
    }

    private void HandleZoomToFit(object sender, EventArgs e)
    {
      // The range 0 to double.MaxValue covers every time value, so the whole snapshot is shown.
      MainForm.Instance.ZoomToRange(SelectedSnapshot, 0d, double.MaxValue);
    }

    private void HandleColumnChanged(object sender, EventArgs e)
    {
      EditFilterClicked(sender, e);
    }

    private void HandleEditSelectedRow(object sender, EventArgs e)
    {
      // The indent column is activated even when no row is selected and nothing is edited.
      indentColumn.Active = true;
      GridRow row = ((DataGrid)traceTree).SelectedRow;
      if (row == null)
        return;
      bool edited = ((DataGrid)traceTree).EditFirstCellInFocusRow();
    }

    internal void SetZoomFactor(double factor)
    {
      // The zoom is narrowed from double to float and applied to both the tree and the filter list
      // so they stay in step.
      traceTree.SetZoomFactor((float)factor);
      filterEntries.SetZoomFactor((float)factor);
    }
    #endregion

    #region RecentSearchStrings
    /// <summary>
    /// The getter and setter share the legacyRows reference, so callers see the same list that is
    /// stored.
    /// </summary>
    public ArrayList RecentSearchStrings
    {
      get { return legacyRows; }
      set { legacyRows = value; }
    }
    #endregion // RecentSearchStrings

    #region GridFilterDialog

    private void HandleNoOpClick(object sender, EventArgs e)
    {
      try
      {
      }
      catch (Exception ex)
      {
        MainForm.LogException(ex);
      }
    }

    /// <summary>
    /// Loads from the default config directory. Any failure, including a missing file, is only
    /// logged.
    /// </summary>
    private void HandleLoadLayout(object sender, EventArgs e)
    {
      try
      {
        MainForm.LoadTreeXml(traceTree, Path.Combine(MainForm.DefaultConfigDir, "TraceView.xml"));
      }
      catch (Exception ex)
      {
        MainForm.LogException(ex);
      }
    }

    /// <summary>
    /// Load the Grid control layout (column positions and widths).
    /// </summary>
    /// <param name="configDir">Dir that contains the Layout files.</param>
    public bool LoadUiSettings(string configDir)
    {
      try
      {
        string strSettingsFile = Path.Combine(configDir, "TraceView.xml");
        // A missing layout file is not an error; it returns false and leaves the current layout in
        // place.
        if (!File.Exists(strSettingsFile))
          return false;
        MainForm.LoadTreeXml(traceTree, Path.Combine(configDir, "TraceView.xml"));

        // Whatever the saved layout holds, sorting is reset to ascending on all three columns and
        // sorting is then disabled.
        defaultSortColumn.SortDirection = ListSortDirection.Ascending;
        secondColumn.SortDirection = ListSortDirection.Ascending;
        countColumn.SortDirection = ListSortDirection.Ascending;

        SetColumnsSortable(false);

        return true;
      }
      catch (Exception ex)
      {
        MainForm.LogException(ex);
        // After a failure, the default directory is tried once. The recursion stops because that
        // directory is not retried. This call still returns false even if the fallback succeeds.
        if (configDir != MainForm.DefaultConfigDir)
          LoadUiSettings(MainForm.DefaultConfigDir);
        return false;
      }
    }

    /// <summary>
    /// Saves the Grid control layout
    /// </summary>
    /// <param name="appDir">Dir that contains the Layout files.</param>
    public void SaveUiSettings(string appDir)
    {
      try
      {
        // Zoom is reset to 1.0 before writing so the stored layout does not carry the current
        // zoom; it is not restored afterwards.
        traceTree.SetZoomFactor(1.0f);
        string configDir0 = Path.Combine(appDir, "TraceViewData.xml");
        string configDir = Path.Combine(appDir, "TraceView.xml");
        // Opening and closing a writer on TraceViewData.xml creates or truncates that file without
        // writing content.
        XmlTextWriter xml0 = new XmlTextWriter(configDir0, System.Text.Encoding.Default);
        xml0.Close();

        XmlTextWriter xmlApp = new XmlTextWriter(configDir, System.Text.Encoding.Default);
        ((DataGrid)traceTree).WriteXml(xmlApp, "TraceView (Grid)");
        xmlApp.Close();

      }
      catch (Exception ex)
      {
        MainForm.LogException(ex);
      }
    }

    public void SaveTraceToDefault()
    {
      // Save and load build the same path from Program.InputFile plus the same string-table
      // suffix, so LoadTraceFromDefault reads what this writes.
      string strFile = Program.InputFile + StringTable.ReadString(88558);
      filterEntries.SaveToFile(strFile);
    }

    private void LoadTraceFromDefault()
    {
      string strFile = Program.InputFile + StringTable.ReadString(88558);
      filterEntries.LoadFromFile(strFile);
    }

    #endregion

    #region Saving and Restoring user specific annotations
    /// <summary>
    /// Retrieve the list of all TraceAnnotations and convert them
    /// in a suitable format for saving them to an xml file
    /// </summary>
    /// <param name="usermarks"> Object holding the annotations prepared for saving </param>
    public void ExportUsermarks(Usermarks usermarks)
    {
      try
      {
        List<TraceUsermark> traceUsermarks = new List<TraceUsermark>();

        // Every node in allItems is exported as a bookmark with IsBookmarkSpecified set. The
        // comment comes from the node itself.
        foreach (TraceNode trace in allItems)
        {
          TraceUsermark usermark = new TraceUsermark()
          {
            Location = trace.TraceID.ToString(),
            Comment = trace.UserMarkComment,
            IsBookmark = true,
            IsBookmarkSpecified = true
          };
          traceUsermarks.Add(usermark);
        }

        foreach (TraceNode location in annotations.Keys)
        {
          // Annotated nodes already flagged as bookmarked are skipped, so a bookmarked node is not
          // written twice.
          if (location.Bookmarked)
            continue;

          TraceUsermark usermark = new TraceUsermark()
          {
            Location = location.TraceID.ToString(),
            Comment = location.UserMarkComment,
            IsBookmark = false
          };
          traceUsermarks.Add(usermark);
        }

        // The array is assigned only after both loops succeed. On an exception, usermarks keeps
        // its previous TraceUsermarks and the error is only logged.
        usermarks.TraceUsermarks = traceUsermarks.ToArray();
      }
      catch (Exception ex)
      {
        MainForm.LogException(ex);
      }
    }
    #endregion

    public void CleanUp(bool all)
    {
      // Clears navigation history, search state, filters, sort state and caches. The grid is then
      // detached and refreshed so it holds no rows from the discarded data.
      dataTable = null;
      navigationStack.Clear();
      currentItem = null;
      lastFoundItem = null;
      viewMode = ViewMode.Default2;
      allItems.Clear();
      ((SortedList<int, FilterEntry>)activeFilters).Clear();
      filterEntries.Entries = new List<FilterEntry>();
      sortState = new TraceNodeComparer();
      itemCache = null;
      tabTitle = null;
      ((DataGrid)traceTree).DataSource = null;
      ((DataGrid)traceTree).UpdateRows();
    }

    public Column SortedColumn
    {
      get { return ((DataGrid)traceTree).SortColumn; }
    }

    public void SetRootItem(object obj)
    {
      try
      {
        // A non-TraceNode argument makes currentItem null, which clears the grid without changing
        // the tab text or the navigation stack. A valid node is pushed onto navigationStack, so
        // each call adds a history entry.
        currentItem = obj as TraceNode;
        if (currentItem != null)
        {
          TabText = "Trace: " + currentItem.FunctionName;
          navigationStack.Push(currentItem);
          ((DataGrid)traceTree).DataSource = currentItem;
          ((DataGrid)traceTree).UpdateRows();
        }
        ((DataGrid)traceTree).DataSource = currentItem;
        ((DataGrid)traceTree).UpdateRows();
      }
      catch (Exception ex)
      {
        MainForm.LogException(ex);
      }
    }

    public void SetOutputData(TraceData data, bool doEverything)
    {
      ShowTrace(data, false, null);
    }
  }

}
