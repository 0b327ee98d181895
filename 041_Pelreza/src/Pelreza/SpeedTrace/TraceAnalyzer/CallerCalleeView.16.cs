/*
 * Builds and refreshes a caller/callee profiling view over a trace session, and serves its context
 * menus and text searches. RebuildView filters the session's call statistics to the current thread
 * (or all threads when the id is 0), loads them into a DataTable and restores or picks a selection
 * before calling UpdateCallerCallee. The menu handlers find the VirtualTree that opened a context
 * menu and route to that tree. The search methods walk tree rows forward or backward in
 * depth-first order, using a shared activeTree and the criteria kept in columnModel.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

using TraceViewer;
using Infralution.Controls.VirtualTree;
using WeifenLuo.WinFormsUI.Docking;

#endregion Using Directives

namespace Pelreza.SpeedTrace.TraceAnalyzer {

  public partial class CallerCalleeView : DockContent, ITraceView, IContextMenuHandler {
    /// <param name="selectNode"><c>true</c> iff the selected node is to be shown in the caller/callee trees</param>
    private void RebuildView(Boolean selectNode) {
      if (traceSession == null)
        return;

      // A currentNodeId of 0 stands for all threads; any other value is a thread id, and the
      // per-thread call model is used.
      callTreeModel2 = currentNodeId == 0 ? traceSession.AllCalls : traceSession.ThreadCalls;

      FunctionCollection functions = new FunctionCollection();
      if (currentNodeId == 0) {
        functions = traceSession.Functions;
      } else {
        // For one thread, each root child whose key carries that thread id is cloned with
        // Clone(false) into a fresh collection, so the session's own nodes are not added to it.
        foreach (CallNode2 child in traceSession.RootNode.Children) {
          if (child.Key.ThreadId == currentNodeId)
            functions.Add(child.Clone(false));
        }
      }

      editorSource = functions;
      // The bookmark tree's rows are refreshed only after editorSource points at the new function
      // collection.
      bookmarkEnd.UpdateRows();

      ArrayList list = new ArrayList();
      foreach (KeyValuePair<NodeKey, CallNode> entry in callTreeModel2) {
        CallNode profile = entry.Value;
        // With currentNodeId 0 every entry passes; otherwise only profiles of that thread are
        // kept.
        if (profile.Node.Key.ThreadId == currentNodeId || currentNodeId == 0)
          list.Add(profile);
      }

      callerModel.SortColumn = StringTable.ReadString(74718);
      // The sort column is set on callerModel before Sort, because callerModel is also the
      // comparer.
      list.Sort(callerModel);

      // begin to add all rows
      callerTable = new DataTable();
      // create columns
      callerTable.Columns.Add(new DataColumn(StringTable.ReadString(15796), typeof(CallNode)));
      callerTable.Columns.Add(new DataColumn(StringTable.ReadString(75863), typeof(String)));
      // insert rows
      Boolean updateEssentialRow = false;
      callerTable.BeginInit();
      foreach (CallNode profile in list) {
        DataRow dataRow = callerTable.NewRow();
        dataRow[StringTable.ReadString(15796)] = profile;
        dataRow[StringTable.ReadString(75863)] = profile.Name;
        // The old selection is matched by FunctionId only, and selectedNode is re-pointed at the
        // freshly built profile object. If several rows share that FunctionId, the last one wins.
        if (selectedNode != null) {
          if (selectedNode.Node.Key.FunctionId == profile.Node.Key.FunctionId) {
            selectedNode = profile;
            updateEssentialRow = true;
          }
        }

        callerTable.Rows.Add(dataRow);
      }

      // The primary key is set after all rows are added, on the CallNode column.
      callerTable.EndInit();

      // bind data to view
      callerTable.PrimaryKey = new DataColumn[] { callerTable.Columns[StringTable.ReadString(15796)] };

      // When selectNode is false the table is rebuilt but the caller/callee trees are left as they
      // are.
      if (!selectNode) {
        return;
      }

      if (callerTable.Rows.Count <= 0) {
        return;
      }

      // If the previously selected function no longer appears, row 0 is chosen. With an empty
      // table the method has already returned, so row 0 exists here.
      if (!updateEssentialRow) {
        // not existent anymore... give it the first one
        selectedNode = callerTable.Rows[0][StringTable.ReadString(15796)] as CallNode;
      }

      if (selectedNode != null) {
        UpdateCallerCallee(selectedNode.Node.Key.ThreadId, selectedNode.Node.Key.FunctionId);
      }
    }

    /// <summary>
    /// Routes a menu click to the selection handler of whichever tree opened the context menu.
    /// Clicks from any other source do nothing.
    /// </summary>
    private void HandleMenuItemClick(Object sender, EventArgs e) {
      Object item = GetTreeFromMenuItem(sender);
      if (item == callerTree) {
        OnCallerSelectionChanged(sender, e);
      } else if (item == calleeTree) {
        OnCalleeSelectionChanged(sender, e);
      }
    }

    private static VirtualTree GetTreeFromMenuItem(Object sender) {
      // The cast throws InvalidCastException if sender is not a ToolStripMenuItem.
      ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
      Object owner = menuItem.Owner;
      return GetTreeFromMenuSource(owner);
    }

    /// <summary>
    /// Returns null when the source is not a ContextMenuStrip or when the control that opened it is
    /// not a VirtualTree.
    /// </summary>
    private static VirtualTree GetTreeFromMenuSource(Object source) {
      ContextMenuStrip menu = source as ContextMenuStrip;
      Object sourceControl = menu?.SourceControl;
      return sourceControl as VirtualTree;
    }

    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed. Suppression is OK here.")]
    private void UpdateMenuState(Object sender, CancelEventArgs e) {
      VirtualTree VirtualTree = GetTreeFromMenuSource(sender);

      // Item commands are enabled only for exactly one selected item in a tree that opened the
      // menu.
      if (VirtualTree != null && VirtualTree.SelectedItem != null && VirtualTree.SelectedItems.Count == 1) {
        unbookmarkMenuItem.Enabled = true;

        sortAscMenuItem.Enabled = true;
        sortDescMenuItem.Enabled = true;
        jumpMenuItem.Enabled = true;
        hideColumnMenuItem.Enabled = true;
        showColumnMenuItem.Enabled = true;
        // Bookmarking additionally needs either dialogs enabled or an available call history.
        bookmarkMenuItem.Enabled = Program.ShowDialogs || MainForm.Instance.CallHistoryAvailable;
      } else {
        unbookmarkMenuItem.Enabled = false;

        sortAscMenuItem.Enabled = false;
        sortDescMenuItem.Enabled = false;
        jumpMenuItem.Enabled = false;
        hideColumnMenuItem.Enabled = false;
        bookmarkMenuItem.Enabled = false;
      }

      // Copy-all is disabled while the callee tree has focus or while the call tree model is
      // locked, and enabled otherwise.
      copyAllMenuItem.Enabled = calleeTree.Focused ? false : CallTreeModel2.IsLocked ? false : true;
    }

    private void ShowCallerColumns(Object sender, EventArgs e) {
      calleeTree.ShowColumnCustomizeForm();
    }

    private void ShowDetailColumns(Object sender, EventArgs e) {
      bookmarkEnd.ShowColumnCustomizeForm();
    }

    private void ShowSummaryColumns(Object sender, EventArgs e) {
      callerTree.ShowColumnCustomizeForm();
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Reviewed. Suppression is OK here.")]
    private void ResetUiSettings(Object sender, EventArgs e) {
      // reset layout of the trees
      LoadUiSettings(MainForm.DefaultConfigDir);
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Reviewed. Suppression is OK here.")]
    private void SaveTreeLayout(Object sender, System.EventArgs e) {
      // Only VirtualTree senders are handled. Each of the three trees is paired with its own setup
      // file in the default config directory.
      VirtualTree thisItem = sender as VirtualTree;
      if (thisItem == null) {
        return;
      }

      try {
        String calleecallermainFile = System.IO.Path.Combine(MainForm.DefaultConfigDir, "CalleeCallerView.setup");
        String calleecallerFile = System.IO.Path.Combine(MainForm.DefaultConfigDir, "CalleeCallerViewLeafs.setup");
        String calleecallerCharacteristicsFile = System.IO.Path.Combine(MainForm.DefaultConfigDir, "CharacteristicsView.setup");

        if (thisItem == calleeTree) {
          MainForm.LoadTreeXml(thisItem, calleecallermainFile);
        } else if (thisItem == bookmarkEnd) {
          MainForm.LoadTreeXml(thisItem, calleecallerFile);
        } else if (thisItem == callerTree) {
          MainForm.LoadTreeXml(thisItem, calleecallerCharacteristicsFile);
        }
      } catch (Exception ex) {
        MainForm.LogException(ex);
      }
    }

    #region IContextMenuHandler implementation

    /// <summary>
    /// Counts the matching items and enables the find menu items.
    /// </summary>
    /// <param name="condition">The condition.</param>
    /// <returns>true, if found</returns>
    public Boolean CanExport(SearchCriteria condition) {
      Boolean found = CountMatchingRows(condition) > 0;
      // The paste and print items are enabled whether or not anything matched.
      pasteMenuItem.Enabled = true;
      printMenuItem.Enabled = true;
      return found;
    }

    /// <summary>
    /// Runs a search from the caller tree's selected node, caches the sorted matches in nodeStore
    /// and selects the first match. The cache is keyed by a string built from all four search
    /// settings.
    /// </summary>
    private Int32 CountMatchingRows(SearchCriteria condition) {
      NodeList<CallNode2> matches;
      while (true) {
        String stringToFind = condition.StringToFind;
        Boolean caseSensitive = condition.CaseSensitive;
        Boolean useRegEx = condition.UseRegularExpressions;
        Boolean entireMatch = condition.EntireMatch;
        String searchKey = String.Format(StringTable.ReadString(75872), stringToFind, caseSensitive, useRegEx, entireMatch);
        // Repeating the same criteria skips the search: the cursor advances and the cached count
        // is returned.
        if (nodeStore != null && searchKey == searchText) {
          nodeStore.MoveNext();
          return nodeStore.Count;
        }

        nodeStore = null;
        searchText = searchKey;
        matches = new NodeList<CallNode2>();
        try {
          columnModel = condition;
          CallNode2 selected = callerTree.SelectedItem as CallNode2;
          if (selected != null) {
            selected.FindMatches(stringToFind, caseSensitive, -1, ref matches);
          }

          nodeStore = matches;
          // Matches are ordered with the calleeSeries comparer before the first one is selected.
          nodeStore?.Sort(calleeSeries);
        } catch (Exception ex) {
          MainForm.LogException(ex);
          ProgressChanged?.Invoke(this, ProgressEventArgs.Completed);
          nodeStore = matches;
        }

        if (nodeStore != null) {
          if (nodeStore.Count == 0) {
            return 0;
          }

          nodeStore.MoveNext();
          CallNode2 current = nodeStore.Current;
          callerTree.SelectedRow = callerTree.FindRow(current);
          // If the first match has no row in the caller tree, the loop runs again. searchText now
          // equals the key, so the second pass takes the cached branch: it advances and returns
          // the count instead of searching again.
          if (callerTree.SelectedRow == null) {
            continue;
          }
        }

        break;
      }

      NativeMethods.ActivateWindow(Handle);
      return matches.Count;
    }

    /// <summary>
    /// Find the next item.
    /// </summary>
    /// <param name="condition">The condition.</param>
    /// <returns>true, if found</returns>
    public Boolean CanPrint(SearchCriteria condition) {
      // The searched tree follows keyboard focus. If neither tree is focused, activeTree keeps its
      // previous value.
      if (calleeTree.Focused) {
        activeTree = calleeTree;
      } else if (callerTree.Focused) {
        activeTree = callerTree;
      }

      columnModel = condition;
      Boolean caseSensitive = condition.CaseSensitive;
      Boolean useRegEx = condition.UseRegularExpressions;
      String stringToFind = condition.StringToFind;

      // Without regular expressions the pattern is wrapped with separators for TextMatcher.
      // Without case sensitivity both pattern and item text are lowercased.
      if (!useRegEx) {
        stringToFind = TraceView.WrapWithSeparator(stringToFind);
      }

      if (!caseSensitive) {
        stringToFind = stringToFind.ToLower();
      }

      Row startItem = activeTree.SelectedRow ?? activeTree.RootRow;
      // The walk starts at the row after the selection (or after the root), so the selected row
      // itself is never re-matched.
      for (Row row = GetNextRow(startItem); row != null; row = GetNextRow(row)) {
        String itemText = "";
        try {
          // Rows hold either a DictionaryEntry whose value is CallStatistics, shown by its
          // formatted display name, or a CallNode2, shown by its Name. Any exception while reading
          // the text makes it empty, so that row simply fails to match.
          if (row.Item is DictionaryEntry) {
            if (((DictionaryEntry)row.Item).Value is CallStatistics statistics) {
              itemText = TraceSession2.Clock.ProfileLookup.FormatDisplayName(statistics.FunctionId, MainForm.ShowHints, MainForm.SkipWarnings);
            }
          } else {
            CallNode2 profile = row.Item as CallNode2;
            itemText = profile.Name;
          }
        } catch {
          itemText = "";
        }
        if (!caseSensitive) {
          itemText = itemText.ToLower();
        }

        Boolean itemFound = TextMatcher.MatchMask(stringToFind, itemText);
        if (itemFound) {
          pasteMenuItem.Enabled = true;
          printMenuItem.Enabled = true;
          activeTree.SelectedRow = row;
          activeTree.Refresh();
          return true;
        }
      }

      pasteMenuItem.Enabled = true;
      activeTree.Refresh();
      return false;
    }

    /// <summary>
    /// Pre-order successor: the first child if the row has children, otherwise the next sibling of
    /// the row or of its nearest ancestor that has one.
    /// </summary>
    private Row GetNextRow(Row root) {
      if (root.ChildItems != null && root.ChildItems.Count > 0) {
        return root.ChildRowByIndex(0);
      }

      Row nextSibling = GetNextSiblingOrAncestor(root);
      return nextSibling;
    }

    /// <summary>
    /// Returns null once the climb reaches a row without a parent, which ends the forward search.
    /// Example: a row at index 2 under a parent with 3 children gives index 3, which is not below
    /// 3, so the search repeats from the parent.
    /// </summary>
    private Row GetNextSiblingOrAncestor(Row root) {
      Int32 childIndex = root.ChildIndex;
      Row parent = root.ParentRow;
      if (parent == null) {
        return null;
      }

      childIndex++;
      return parent.ChildItems.Count > childIndex ? parent.ChildRowByIndex(childIndex) : GetNextSiblingOrAncestor(parent);
    }

    /// <summary>
    /// Find the previous item.
    /// </summary>
    /// <param name="condition">The condition.</param>
    /// <returns>true, if found</returns>
    public Boolean CanSelect(SearchCriteria condition) {
      if (calleeTree.Focused) {
        activeTree = calleeTree;
      } else if (callerTree.Focused) {
        activeTree = callerTree;
      }

      columnModel = condition;
      Boolean caseSensitive = condition.CaseSensitive;
      Boolean useRegEx = condition.UseRegularExpressions;
      String stringToFind = condition.StringToFind;

      if (!useRegEx) {
        stringToFind = TraceView.WrapWithSeparator(stringToFind);
      }

      if (!caseSensitive) {
        stringToFind = stringToFind.ToLower();
      }

      // The backward search starts at the selection, or at the deepest last row when nothing is
      // selected.
      Row startItem = activeTree.SelectedRow ?? GetLastDescendant(activeTree.RootRow);
      for (Row row = GetPreviousRow(startItem); row != null; row = GetPreviousRow(row)) {
        // Reaching a row with no item stops the search with false.
        if (row.Item == null) {
          printMenuItem.Enabled = true;
          return false;
        }

        String itemText = "";
        try {
          if (row.Item is DictionaryEntry) {
            if (((DictionaryEntry)row.Item).Value is CallStatistics statistics) {
              itemText = TraceSession2.Clock.ProfileLookup.FormatDisplayName(statistics.FunctionId, MainForm.ShowHints, MainForm.SkipWarnings);
            }
          } else {
            CallNode2 profile = row.Item as CallNode2;
            itemText = profile.Name;
          }
        } catch {
          itemText = "";
        }
        if (!caseSensitive) {
          itemText = itemText.ToLower();
        }

        Boolean itemFound = TextMatcher.MatchMask(stringToFind, itemText);
        if (itemFound) {
          pasteMenuItem.Enabled = true;
          printMenuItem.Enabled = true;
          activeTree.SelectedRow = row;
          activeTree.Refresh();
          return true;
        }
      }

      printMenuItem.Enabled = true;
      activeTree.Refresh();
      return false;
    }

    /// <summary>
    /// Follows the last child down until a row with no children is reached, which is the last row
    /// in pre-order.
    /// </summary>
    private static Row GetLastDescendant(Row root) {
      while (true) {
        if (!(root.ChildItems.Count > 0)) return root;
        Row lastChild = root.ChildRowByIndex(root.ChildItems.Count - 1);
        root = lastChild;
      }
    }

    /// <summary>
    /// Pre-order predecessor. Example: at child index 0 the index drops to -1, so the parent is
    /// returned. Otherwise the result is the previous sibling, passed through
    /// GetLastVisibleDescendant. A row without a parent yields null.
    /// </summary>
    private Row GetPreviousRow(Row root) {
      Int32 childIndex = root.ChildIndex;
      Row parent = root.ParentRow;
      if (parent == null) {
        return null;
      }

      childIndex--;
      if (0 > childIndex) {
        return parent;
      }

      Row prevChild = parent.ChildRowByIndex(childIndex);
      return GetLastVisibleDescendant(prevChild);
    }

    #endregion IContextMenuHandler implementation
  }
}
