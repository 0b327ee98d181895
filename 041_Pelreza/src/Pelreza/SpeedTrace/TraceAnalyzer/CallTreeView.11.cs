/*
 * Expands and collapses the selected rows of the call tree, decides which menu items are enabled,
 * opens the details window for the selected node, and loads the nodes that match a search.
 * CanExport calls LoadNodes, which records the criteria as currentSource, fills filteredNodes
 * through FetchNodes and SortNodes, and then selects and reveals the first flagged node.
 * ShowDetails and the source message handlers read that currentSource. ExpandSelectedRows shares
 * hoveredNode.TotalMessageCount and expandCount with the tree's ExpandProgress handlers and
 * reports its end through loadCompleted. Deactivating the view hides the details window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using WeifenLuo.WinFormsUI.Docking;
using Infralution.Controls.VirtualTree;
using TraceViewer;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
  public partial class CallTreeView : WeifenLuo.WinFormsUI.Docking.DockContent, ITraceView, IContextMenuHandler
  {
    #region Tree Expand/Collapse operations

    /// <summary>
    /// Expands each selected CallNode2 row and its children. With more than one row selected, the
    /// IsRowVisibleAt progress handler is swapped for ShouldShowRow, and the node totals are summed
    /// to set the progress range. For example, totals of 300 and 200 give 500, and expandCount then
    /// reaches 300 and 500 as the rows expand. The finally block removes both handlers and adds
    /// IsRowVisibleAt back, so one copy of it remains on either path; removing a handler that is
    /// not attached does nothing.
    /// </summary>
    private void ExpandSelectedRows(object sender, System.EventArgs a)
    {
      try
      {
        SuspendLayout();
        if (((VirtualTree)callTree).SelectedRows.Count > 1)
        {
          ((VirtualTree)callTree).ExpandProgress -= new Infralution.Controls.VirtualTree.Row.ExpandProgressHandler(IsRowVisibleAt);
          ((VirtualTree)callTree).ExpandProgress += new Infralution.Controls.VirtualTree.Row.ExpandProgressHandler(ShouldShowRow);
          //Sum up the message counts of the selected elements in order to fix the necessary
          //range of the progress bar
          hoveredNode.TotalMessageCount = 0;
          expandCount = 0;
          // Items that are not CallNode2 add nothing to the sum.
          foreach (Row row in ((VirtualTree)callTree).SelectedRows)
          {
            CallNode2 item = row.Item as CallNode2;
            if (item == null)
              continue;
            hoveredNode.TotalMessageCount += item.TotalMessageCount;
          }
        }

        foreach (Row row in ((VirtualTree)callTree).SelectedRows)
        {
          CallNode2 item = row.Item as CallNode2;
          if (item == null)
          {
            //Continue
          }
          else
          {
            // The row's children are expanded before the row itself is marked expanded, and only
            // then is its message count added to the running expandCount.
            row.ExpandChildren(true);
            row.Expanded = true;
            expandCount += System.Convert.ToInt32(item.TotalMessageCount);
            // cancelCheck is asked after each row, so a long bulk expansion can stop early; rows
            // already expanded stay expanded.
            if (cancelCheck != null && cancelCheck(this))
              break;
          }
        }
        
        // loadCompleted is raised with Completed on both the normal path and the exception path,
        // so listeners get an end notice either way.
        if(loadCompleted != null)
          loadCompleted(this, ProgressEventArgs.Completed);
        ResumeLayout(true);
      }
      catch (System.Exception exc)
      {
        MainForm.LogException(exc);
        if(loadCompleted != null)
          loadCompleted(this, ProgressEventArgs.Completed);
      }
      finally
      {
        ((VirtualTree)callTree).ExpandProgress -= new Infralution.Controls.VirtualTree.Row.ExpandProgressHandler(ShouldShowRow);
        ((VirtualTree)callTree).ExpandProgress -= new Infralution.Controls.VirtualTree.Row.ExpandProgressHandler(IsRowVisibleAt);
        ((VirtualTree)callTree).ExpandProgress += new Infralution.Controls.VirtualTree.Row.ExpandProgressHandler(IsRowVisibleAt);
      }
    }

    /// <summary>
    /// Collapses each selected row along with its children. An exception is logged and not
    /// rethrown, so the rows after the failing one are left as they were.
    /// </summary>
    private void CollapseSelectedRows(object sender, System.EventArgs a)
    {
      try
      {
        foreach (Row row in ((VirtualTree)callTree).SelectedRows)
        {
          row.CollapseChildren(true);
          row.Expanded = false;
        }
      }
      catch(Exception exc)
      {
        MainForm.LogException(exc);
      }
    }

    /// <summary>
    /// Runs before a menu opens. Every item is first turned off, then switched back on by rules
    /// that depend on the navigation stack, the loaded nodes and the current selection.
    /// </summary>
    private void UpdateMenuState(object sender, System.ComponentModel.CancelEventArgs a)
    {
      applyMenuItem.Enabled = false;
      expandMenuItem2.Enabled = false;
      expandAllMenuItem.Enabled = false;
      okMenuItem.Enabled = false;
      exportMenuItem.Enabled = false;
      saveAsMenuItem.Enabled = false;
      contextExpandMenuItem.Enabled = false;
      contextShowMenuItem.Enabled = false;
      collapseMenuItem2.Enabled = false;
      expandChildrenMenuItem.Enabled = false;
      backMenuItem.Enabled = false;
      applyMenuItem.Enabled = false;
      ungroupMenuItem.Enabled = false;
      expandMenuItem.Enabled = false;
      editMenuItem.Enabled = false;
      locateMenuItem.Enabled = false;
      // Back needs a history entry beyond the current one.
      backMenuItem.Enabled = navigationStack.Count > 1;
      
      // Cut, delete, copy and ungroup need at least one loaded node; a missing selection below
      // turns most of these off again.
      if(allNodes.Count == 0)
      {
        cutMenuItem.Enabled = false;
        deleteMenuItem.Enabled = false;
        copyMenuItem2.Enabled = false;
        ungroupMenuItem.Enabled = false;
      }
      else
      {
        cutMenuItem.Enabled = true;
        deleteMenuItem.Enabled = true;
        copyMenuItem2.Enabled = true;
        ungroupMenuItem.Enabled = true;
      }

      if(((VirtualTree)callTree).SelectedItem == null)
      {
        expandMenuItem.Enabled = false;
        cutMenuItem.Enabled = false;
        deleteMenuItem.Enabled = false;
        ungroupMenuItem.Enabled = false;
        contextExpandMenuItem.Enabled = false;
        contextCopyMenuItem.Enabled = false;
        contextShowMenuItem.Enabled = false;
      }
      else
      {
        CallNode2 item = ((VirtualTree)callTree).SelectedItem as CallNode2;
        // A group node can be ungrouped but not expanded; any other selection is the reverse.
        if(item != null && item.IsGroup)
        {
          expandMenuItem.Enabled = false;
          ungroupMenuItem.Enabled = true;
        }
        else
        {
          expandMenuItem.Enabled = true;
          ungroupMenuItem.Enabled = false;
        }
        expandAllMenuItem.Enabled = true;
        expandMenuItem2.Enabled = true;
        collapseMenuItem2.Enabled = true;
        if(((VirtualTree)callTree).SelectedItems.Count > 0)
        {
          // Context copy needs more than one selected item, while the items that follow need
          // exactly one.
          contextCopyMenuItem.Enabled = ((VirtualTree)callTree).SelectedItems.Count > 1;
          
          if (((VirtualTree)callTree).SelectedItems.Count == 1)
          {
            okMenuItem.Enabled = true;
            if ( item != null ) 
            {
              // Locate is offered only when the node carries a source location.
              locateMenuItem.Enabled = (item.SourceLocation != null);
            }
            contextExpandMenuItem.Enabled = true;
            contextShowMenuItem.Enabled = true;
            applyMenuItem.Enabled = true;
            // This is the same selected item; expanding its children is offered only when it has
            // any.
            CallNode2 statItem = (CallNode2)((VirtualTree)callTree).SelectedItem;
            if( statItem != null )
              expandChildrenMenuItem.Enabled = statItem.Children.Count > 0;
            else
              expandChildrenMenuItem.Enabled = false;

            exportMenuItem.Enabled = true;
            saveAsMenuItem.Enabled = true;
          }

          // When dialogs are shown, cancel is always available. Otherwise it depends on call
          // history, and without history OK is turned off as well, even for a single selection.
          if (Program.ShowDialogs)
          {
              cancelMenuItem.Enabled = true;
          }
          else
          {
              if (MainForm.Instance.CallHistoryAvailable)
              {
                  cancelMenuItem.Enabled = true;
              }
              else
              {
                  cancelMenuItem.Enabled = false;
                  okMenuItem.Enabled = false;
              }

          }
        }
        else
        {
          contextExpandMenuItem.Enabled = false;
          contextShowMenuItem.Enabled = false;
          contextCopyMenuItem.Enabled = false;
        }
      }

      // Edit stays enabled if either expand or copy is enabled; for example, a group selection
      // with nodes loaded has expand off and copy on, so edit is on.
      if (!expandMenuItem.Enabled && !copyMenuItem2.Enabled)
      {
        editMenuItem.Enabled = false;
      }
      else
      {
        editMenuItem.Enabled = true;
      }
    }
  
    #endregion

    #region Details window
    private void HandleDetailsClick(object sender, EventArgs e)
    {
      try
      {
        ShowDetails();
      }
      catch (Exception exc)
      {
        MainForm.LogException(exc);
      }
    }

    /// <summary>
    /// Points the details window at the current source and, when the selection is a CallNode2, at
    /// that node's key. It then shows the window or activates it if it is already open.
    /// </summary>
    private void ShowDetails()
    {
      analysisSession.SourceName = currentSource.Name;

      CallNode2 item = ((VirtualTree)callTree).SelectedItem as CallNode2;
      if ( item != null )
      {
        analysisSession.SelectKey(item.Key);
      }

      // Show(this) makes this view the owner of the details window.
      if(!analysisSession.Visible)
        analysisSession.Show(this);
      else
        analysisSession.Activate();

      analysisSession.BringToFront();
    }


    /// <summary>
    /// Hides the details window when this view loses focus.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnDeactivate(EventArgs e)
    {
      // The null check covers a view that is deactivated before any details window was assigned.
      if (analysisSession != null && analysisSession.Visible)
      {
        analysisSession.Hide();
      }
      base.OnDeactivate(e);
    }
    #endregion

    /// <summary>
    /// When CanPrint rejects the current source, shows an information box built from the source
    /// name placed between two string-table texts. The box is owned by this view while the details
    /// window is visible, and by the parent otherwise.
    /// </summary>
    private void ShowSourceWarning(object sender, System.EventArgs e)
    {
      try
      {
        bool status = CanPrint(currentSource);
        if(!status)
        {
          if (analysisSession.Visible)
          {
            DialogResult res = System.Windows.Forms.MessageBox.Show(this, StringTable.ReadString(57673) + currentSource.Name + StringTable.ReadString(57760), StringTable.ReadString(48976), MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
          }
          else
          {
            DialogResult res = System.Windows.Forms.MessageBox.Show(this.Parent, StringTable.ReadString(57673) + currentSource.Name + StringTable.ReadString(57760), StringTable.ReadString(48976), MessageBoxButtons.OK, MessageBoxIcon.Information);
          }
        }
      }
      catch(Exception exc)
      {
        MainForm.LogException(exc);
      }
    }

    /// <summary>
    /// Does the same as the handler above but tests CanSelect, and its message box is always owned
    /// by this view.
    /// </summary>
    private void ShowSourceMissing(object sender, System.EventArgs e)
    {
      try
      {
        bool status = CanSelect(currentSource);
        if (!status)
        {
          System.Windows.Forms.MessageBox.Show(this, StringTable.ReadString(57673) + currentSource.Name + StringTable.ReadString(57760), StringTable.ReadString(48976), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
      }
      catch(Exception exc)
      {
        MainForm.LogException(exc);
      }
    }

    #region Node loading

    /// <summary>
    /// Loads the nodes for the criteria and returns true when at least one was fetched. Refresh and
    /// filter are enabled in both cases, and the tree is repainted and focused afterwards.
    /// </summary>
    public bool CanExport(SearchCriteria criteria)
    {
      callTree.AllowAutoScrollMainColumn = true;
      string filterText = criteria.Name;
      if(!criteria.IsRegex)
      {
        filterText = TraceView.WrapWithSeparator(filterText);
      }

      bool isExpand = LoadNodes(criteria, true) > 0;
      if (isExpand)
      {
        refreshMenuItem.Enabled = true;
        filterMenuItem.Enabled = true;
      }	
      else
      {
        refreshMenuItem.Enabled = true;
        filterMenuItem.Enabled = true;
      }
      callTree.Refresh();
      callTree.Focus();
      return isExpand;
    }

    /// <summary>
    /// Clears the previous filter state, stores the criteria as currentSource, fetches the matching
    /// nodes and sorts them with nodeFilter. If anything throws, the error is logged, loadCompleted
    /// is raised, and the unsorted fetched list is kept. The count returned is that of the fetched
    /// list.
    /// </summary>
    private int LoadNodes(SearchCriteria criteria, bool selectFirstRow = true)
    {
      filteredNodes = null;
      currentPath = null;
      NodeList<CallNode2> nodes = new NodeList<CallNode2>();
      string pattern = criteria.Name;
      bool matchCase = criteria.MatchCase;
      try
      {
        currentSource = criteria;
        nodes = FetchNodes(nodes, pattern, matchCase);
        filteredNodes = nodes;
        if (filteredNodes != null)
        {
          List<CallNode2> sortedNodes = SortNodes(filteredNodes, nodeFilter);
          filteredNodes = new NodeList<CallNode2>(sortedNodes);
        }
      }
      catch(Exception exc)
      {
        MainForm.LogException(exc);
        if(loadCompleted != null)
          loadCompleted(this, ProgressEventArgs.Completed);
        filteredNodes = nodes;
      }

      if (filteredNodes == null)
        return nodes.Count;
      if (filteredNodes.Count == 0)
        return 0;

      // The cursor starts at the first node; with selectFirstRow false the selection is left
      // unchanged.
      filteredNodes.MoveFirst();
      if (!selectFirstRow)
        return nodes.Count;

      while (true)
      {
        CallNode2 node = (CallNode2)filteredNodes.CurrentItem;
        // An unselected node is skipped; the loop ends when there is no next node. A selected node
        // is examined even if it is the last one.
        if (!node.IsSelected)
        {
          if (!filteredNodes.MoveNext())
            break;
          continue;
        }
        // A node whose key cannot be built is passed over. The first key that is found ends the
        // search, and if no row matches it the selection becomes null.
        ArrayList nodeKey = GetNodeKey(node);
        if (nodeKey != null)
        {
          Row row = ((VirtualTree)callTree).FindRow(nodeKey);
          if (row != null)
          {
            // Ancestors are expanded first so that EnsureVisible has a visible row to scroll to.
            row.ExpandAncestors();
            row.EnsureVisible();
          }
          ((VirtualTree)callTree).SelectedRow = row;
          break;
        }
        if (!filteredNodes.MoveNext())
          break;
      }
      return nodes.Count;
    }

    /// <summary>
    /// Asks currentNode to fill the list for the pattern and case setting, then repaints the
    /// window. An ArgumentException yields an empty list, while other exceptions reach the caller's
    /// catch.
    /// </summary>
    private NodeList<CallNode2> FetchNodes(NodeList<CallNode2> nodes, string pattern, bool matchCase)
    {
      try
      {
        currentNode.FetchNodes(pattern, matchCase, -1, ref nodes);
        NativeMethods.RefreshWindow(Handle);
      }
      catch (ArgumentException)
      {
        return new NodeList<CallNode2>();
      }
      return nodes;
    }

    /// <summary>
    /// Forwards to TraceSession2.Clock.ReadUintList, which fills values by reference and whose
    /// result is returned unchanged.
    /// </summary>
    private static bool ReadUintList(string text, ref List<uint> values)
    {
      return TraceSession2.Clock.ReadUintList(text, ref values);
    }
    #endregion
  }
}
