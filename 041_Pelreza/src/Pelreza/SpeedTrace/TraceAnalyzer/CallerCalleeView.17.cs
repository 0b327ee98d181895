/*
 * Walks call-tree rows to their deepest last child and builds sorted entry lists for search
 * criteria, used to decide whether a search can be copied. Two timer-driven state classes also
 * re-run a sort handler on the owning view once its controls exist.
 */
using TraceViewer;
using Infralution.Controls.VirtualTree;
using System;
using System.Collections;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

#nullable disable
namespace Pelreza.SpeedTrace.TraceAnalyzer
{
  public partial class CallerCalleeView : 
    DockContent,
    ITraceView,
    IContextMenuHandler
  {
    /// <summary>
    /// Follows the last child at each level until it reaches a row with no child items; a childless
    /// row returns itself.
    /// </summary>
    private Row GetLastVisibleDescendant(Row row)
    {
      if (row.ChildItems.Count <= 0)
        return row;
      Row row1 = row.ChildRowByIndex(row.ChildItems.Count - 1);
      Row row2 = this.GetLastVisibleDescendant(row1);
      return row2;
    }

    public bool CanCopy(SearchCriteria item)
    {
      return this.BuildEntries(item).Count > 0;
    }

    private ArrayList BuildEntries(SearchCriteria item)
    {
      string functionOrModule1 = item.FunctionOrModule;
      bool forGroup = item.IsForGroup;
      bool occurenceNameSet = item.OccurenceNameSet;
      // When no occurrence name is set, the search text is wrapped and written back into item, so
      // the caller's criteria object is changed.
      if (!occurenceNameSet)
      {
        functionOrModule1 = TraceView.WrapWithSeparator(functionOrModule1);
        item.FunctionOrModule = functionOrModule1;
      }
      int functionCountFromTrace = this.CountMatchingRows(item);
      // With no matching rows, sorting, merging and clearing the selection are all skipped.
      if (functionCountFromTrace == 0)
        return new ArrayList();
      ArrayList itemsForSelection = new ArrayList((ICollection) CallTreeView.SortNodes(this.nodeStore, this.callTreeOptions));
      Program.Host.MergeItems(itemsForSelection);
      this.nodeStore.ClearSelection();
      return itemsForSelection;
    }

    public void BuildMenu(ArrayList mdPlusAdapters)
    {
    }

    private sealed class CallerRefreshState
    {
      public Timer RefreshTimer;
      public CallerCalleeView Owner;

      internal void OnCallerRefreshTick(object sender, EventArgs e)
      {
        // Until both controls are created, the tick returns and the timer keeps running, so the
        // check retries on the next tick.
        if (!this.Owner.Created || !this.Owner.calleeDetailsView.Created)
          return;
        // Stopping first makes the sort handler run only once.
        this.RefreshTimer.Stop();
        this.Owner.OnCalleeSortChanged(null, null);
      }
    }

    private sealed class CalleeRefreshState
    {
      public Timer RefreshTimer;
      public CallerCalleeView Owner;

      internal void OnCalleeRefreshTick(object sender, EventArgs e)
      {
        if (!this.Owner.Created || !this.Owner.calleeDetailBrowser.Created)
          return;
        this.RefreshTimer.Stop();
        this.Owner.OnCallerSortChanged(null, null);
      }
    }
  }
}
