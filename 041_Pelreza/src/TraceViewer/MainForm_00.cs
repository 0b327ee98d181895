/*
 * Handles shutdown of a docking-panel trace viewer's main window, its View menu, and the switch
 * between session start and end. On close, the form hides itself, then stops and disposes the
 * trace session and detaches its progress handlers. It also closes any load or save progress form
 * on that form's own thread and interrupts the matching worker thread. A separate closing handler
 * saves annotations, shows the core views, and writes the dock layout XML and each view's UI
 * settings into ConfigDir before closing every dock content. View-menu handlers flip a menu item's
 * check and show or hide its view through ToggleDockContent, while RefreshViewMenu resyncs checks
 * from actual visibility.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace TraceViewer
{
  public partial class MainForm : Form
  {
    /// <summary>
    /// Each shutdown step has its own empty catch, so a failure in one step does not skip the later
    /// cleanup or the base call at the end.
    /// </summary>
    protected override void OnClosing(CancelEventArgs e)
    {
      try
      {
        // Hiding first takes the window off screen before the Stop call runs.
        Hide();
        TraceSession.Stop();
      }
      catch
      {
      }
      // Dispose sits in a separate try, so it is still attempted when Stop throws.
      try
      {
        ((IDisposable)TraceSession).Dispose();
      }
      catch
      {
      }
      // Removing the handler keeps the static BusyChanged events from holding a reference to this
      // form after it closes.
      TraceNode.BusyChanged -= progressHandler;
      CallNode2.BusyChanged -= progressHandler;
      CallNode2.BusyChanged -= progressHandler;
      // loadProgressForm belongs to another thread, so Close is marshalled through Invoke, and the
      // worker thread is interrupted afterwards.
      if(loadProgressForm != null)
      {
        try
        {
          loadProgressForm.Invoke(new EventHandler(CloseWorkerForm));
          loadProgressForm = null;
          // Interrupt only takes effect when loadThread blocks, waits or sleeps, where it raises
          // ThreadInterruptedException.
          loadThread.Interrupt();
          loadThread = null;
        }
        catch
        {
        }
      }
      // Uses the same pattern for the save progress form and initThread.
      if(saveProgressForm != null)
      {
        try
        {
          saveProgressForm.Invoke(new EventHandler(CloseSecondaryForm));
          saveProgressForm = null;
          initThread.Interrupt();
          initThread = null;
        }
        catch
        {
        }
      }
      // base.OnClosing raises the Closing event, so handlers attached to it run after this
      // cleanup.
      base.OnClosing(e);
    }

    /// <summary>
    /// Runs on the progress form's thread via Invoke; the IsDisposed and Disposing checks skip a
    /// form already going away, and the catch swallows anything Close throws.
    /// </summary>
    private static void CloseWorkerForm(object sender, EventArgs e)
    {
      try
      {
        if(loadProgressForm.IsDisposed) return;
        if(loadProgressForm.Disposing) return;
        loadProgressForm.Close();
      }
      catch
      {
      }
    }

    /// <summary>
    /// Counterpart of CloseWorkerForm for saveProgressForm.
    /// </summary>
    private static void CloseSecondaryForm(object sender, EventArgs e)
    {
      try
      {
        if(saveProgressForm.IsDisposed) return;
        if(saveProgressForm.Disposing) return;
        saveProgressForm.Close();
      }
      catch
      {
      }
    }

    /// <summary>
    /// Order matters here: hidden views are shown before SaveAsXml so the saved layout includes
    /// them, and UI settings are written before the dock contents are closed.
    /// </summary>
    private void SaveWorkspaceOnClosing(object sender, CancelEventArgs e)
    {
      try
      {
        // Saving annotations and refreshing views have their own catch, so a failure there does
        // not stop the layout from being saved.
        try
        {
          SaveAnnotations();
          RefreshViews();
        }
        catch
        {
        }

        // The settings below are all written into ConfigDir, so it must exist first.
        if(!Directory.Exists(ConfigDir))
        {
          Directory.CreateDirectory(ConfigDir);
        }

        if(traceView.IsHidden)
        {
          traceView.Show(dockPanel);
        }
        if(threadStackViewer.IsHidden)
        {
          threadStackViewer.Show(dockPanel);
        }
        if(callerCalleeView.IsHidden)
        {
          callerCalleeView.Show(dockPanel);
        }

        // The layout file name is read from the string table and the file is placed in ConfigDir.
        string xml = Path.Combine(ConfigDir, StringTable.ReadString(102590));
        dockPanel.SaveAsXml(xml);

        // Each view stores its own settings under ConfigDir.
        traceView.SaveUiSettings(ConfigDir);
        callTreeView.SaveUiSettings(ConfigDir);
        callerCalleeView.SaveUiSettings(ConfigDir);
        functionView.SaveUiSettings(ConfigDir);
        summaryView.SaveUiSettings(ConfigDir);
        callHistoryView.SaveUiSettings(ConfigDir);
        findResultsTraceView.SaveUiSettings(ConfigDir);
        showMethodPairs.SaveUiSettings(ConfigDir);
        showBookmarksTrace.SaveUiSettings(ConfigDir);
        findResultsFunctionView.SaveUiSettings(ConfigDir);
        findResultsCallstackView.SaveUiSettings(ConfigDir);
        findResultsCallerCalleeView.SaveUiSettings(ConfigDir);
        callstackHistoryView.SaveUiSettings(ConfigDir);

        Program.Host = null;
        // CleanUpAll runs before any content is closed; the loop re-reads Contents.Count on every
        // pass.
        if(dockPanel != null && dockPanel.Contents != null)
        {
          CleanUpAll();
          for(int i = 0; i < dockPanel.Contents.Count; i++)
          {
            IDockContent content = dockPanel.Contents[i];
            content.DockHandler.Close();
          }
        }
      }
      catch
      { }
    }

    /// <summary>
    /// Empty handler: attaching it to an event has no effect.
    /// </summary>
    private void IgnoreEvent(object sender, EventArgs e)
    {
    }

    #region Window-resolution handlers
    #region Menu view

    /// <summary>
    /// The view that is toggled is the one passed in, here traceView under menuEntry48.
    /// </summary>
    private void ToggleFileExplorer(object sender, EventArgs e)
    {
      ToggleDockContent(menuEntry48, traceView);
    }

    private void ToggleOutputWindow(object sender, EventArgs e)
    {
      ToggleDockContent(menuEntry49, callTreeView);
    }

    private void ToggleErrorList(object sender, EventArgs e)
    {
      ToggleDockContent(menuEntry50, callerCalleeView);
    }

    private void ToggleTaskList(object sender, EventArgs e)
    {
      ToggleDockContent(menuEntry51, functionView);
    }

    private void ToggleProperties(object sender, EventArgs e)
    {
      ToggleDockContent(menuEntry52, summaryView);
    }

    private void ToggleToolbox(object sender, EventArgs e)
    {
      ToggleDockContent(menuEntry53, callHistoryView);
    }

    /// <summary>
    /// One menu item drives six views. ToggleDockContent flips Checked on every call, so the item
    /// is flipped back between calls. Traced from unchecked: the first call sets it true and shows
    /// ioEventsView, the next line resets it to false, and the second call sets it true again and
    /// shows networkEventsView, and so on. Every view sees the same state, and the item ends with
    /// one net flip.
    /// </summary>
    private void ToggleLayoutViews(object sender, EventArgs e)
    {
      ToggleDockContent(menuEntry21, ioEventsView);
      menuEntry21.Checked = !menuEntry21.Checked;
      ToggleDockContent(menuEntry21, networkEventsView);
      menuEntry21.Checked = !menuEntry21.Checked;
      ToggleDockContent(menuEntry21, registryEventsView);
      menuEntry21.Checked = !menuEntry21.Checked;
      ToggleDockContent(menuEntry21, debugOutputEventsView);
      menuEntry21.Checked = !menuEntry21.Checked;
      ToggleDockContent(menuEntry21, asyncTasksView);
      menuEntry21.Checked = !menuEntry21.Checked;
      ToggleDockContent(menuEntry21, systemEventsView);
    }

    /// <summary>
    /// Uses the same flip-back pattern so both user-mark views follow menuEntry22.
    /// </summary>
    private void ToggleSearchResults(object sender, EventArgs e)
    {
      ToggleDockContent(menuEntry22, userMarkEventsView);
      menuEntry22.Checked = !menuEntry22.Checked;
      ToggleDockContent(menuEntry22, userMarksView);
    }

    private void ToggleDocumentMap(object sender, EventArgs e)
    {
      ToggleDockContent(menuEntry54, callstackHistoryView);
    }

    private void ToggleSourceView(object sender, EventArgs e)
    {
      ToggleDockContent(menuEntry55, SourceView);
    }

    /// <summary>
    /// Uses the same flip-back pattern so both CPU views follow menuEntry19.
    /// </summary>
    private void ToggleBookmarks(object sender, EventArgs e)
    {
      ToggleDockContent(menuEntry19, cpuUsageView);
      menuEntry19.Checked = !menuEntry19.Checked;
      ToggleDockContent(menuEntry19, cpuUsageDetailsView);
    }

    private void ToggleHistory(object sender, EventArgs e)
    {
      ToggleDockContent(menuEntry20, cpuUsageDetailsView);
      menuEntry20.Checked = !menuEntry20.Checked;
      ToggleDockContent(menuEntry20, cpuUsageDetailsView);
    }

    /// <summary>
    /// Uses the same flip-back pattern so both layer breakdown views follow menuEntry56.
    /// </summary>
    private void ToggleSnippets(object sender, EventArgs e)
    {
      ToggleDockContent(menuEntry56, layerBreakDownView);
      menuEntry56.Checked = !menuEntry56.Checked;
      ToggleDockContent(menuEntry56, layerBreakDownDetailsView);
    }

    private void ToggleConsole(object sender, EventArgs e)
    {
      ToggleDockContent(menuEntry57, layerBreakDownDetailsView);
      menuEntry57.Checked = !menuEntry57.Checked;
      ToggleDockContent(menuEntry57, layerBreakDownDetailsView);
    }

    /// <summary>
    /// Flips menuItem.Checked and acts on the new value: checked shows the content, unchecked hides
    /// it. DisplayStyle switches to ImageAndText while checked so the item's image shows, and back
    /// to Text when unchecked.
    /// </summary>
    private void ToggleDockContent(ToolStripMenuItem menuItem, DockContent content)
    {
      menuItem.Checked = !menuItem.Checked;
      if(menuItem.Checked)
      {
        menuItem.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
        // A content already attached to a dock panel but with no pane has its DockState reset to
        // Unknown before Show. A content never attached is shown inside dockPanel.
        if(content.DockPanel != null)
        {
          if(content.Pane == null)
          {
            content.DockState = DockState.Unknown;
          }
          content.Show();
        }
        else
        {
          content.Show(dockPanel);
        }
      }
      else
      {
        menuItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
        content.Hide();
      }
    }

    /// <summary>
    /// Ensures that the toggle menu items for the window visibility are correct
    /// </summary>
    private void RefreshViewMenu(object sender, EventArgs e)
    {
      // An item is checked only when its view exists, is not hidden, and is attached to a dock
      // panel.
      menuEntry53.Checked = callHistoryView != null && !callHistoryView.IsHidden && callHistoryView.DockPanel != null;
      menuEntry54.Checked = callstackHistoryView != null && !callstackHistoryView.IsHidden && callstackHistoryView.DockPanel != null;
      menuEntry55.Checked = SourceView != null && !SourceView.IsHidden && SourceView.DockPanel != null;
      menuEntry19.Checked = cpuUsageView != null && !cpuUsageView.IsHidden && cpuUsageView.DockPanel != null;
      menuEntry20.Checked = cpuUsageDetailsView != null && !cpuUsageDetailsView.IsHidden && cpuUsageDetailsView.DockPanel != null;
      // When the feature check is false, these four items are hidden instead of updated, and
      // nothing in this method makes them visible again.
      if(TraceSession.IsFeatureEnabled(false))
      {
        menuEntry56.Checked = layerBreakDownView != null && !layerBreakDownView.IsHidden && layerBreakDownView.DockPanel != null;
        menuEntry57.Checked = layerBreakDownDetailsView != null && !layerBreakDownDetailsView.IsHidden && layerBreakDownDetailsView.DockPanel != null;
        menuEntry21.Checked = systemEventsView != null && !systemEventsView.IsHidden && systemEventsView.DockPanel != null;
        menuEntry22.Checked = userMarksView != null && !userMarksView.IsHidden && userMarksView.DockPanel != null;
      }
      else
      {
        menuEntry56.Visible = false;
        menuEntry57.Visible = false;
        menuEntry21.Visible = false;
        menuEntry22.Visible = false;
      }
      menuEntry48.Checked = traceView != null && !traceView.IsHidden && traceView.DockPanel != null;
      menuEntry49.Checked = callTreeView != null && !callTreeView.IsHidden && callTreeView.DockPanel != null;
      menuEntry50.Checked = callerCalleeView != null && !callerCalleeView.IsHidden && callerCalleeView.DockPanel != null;
      menuEntry51.Checked = functionView != null && !functionView.IsHidden && functionView.DockPanel != null;
      menuEntry52.Checked = summaryView != null && !summaryView.IsHidden && summaryView.DockPanel != null;
      menuEntry58.Checked = findResultsTraceView != null && !findResultsTraceView.IsHidden && findResultsTraceView.DockPanel != null;
      menuEntry59.Checked = findResultsFunctionView != null && !findResultsFunctionView.IsHidden && findResultsFunctionView.DockPanel != null;
      menuEntry60.Checked = findResultsCallstackView != null && !findResultsCallstackView.IsHidden && findResultsCallstackView.DockPanel != null;
      menuEntry61.Checked = findResultsCallerCalleeView != null && !findResultsCallerCalleeView.IsHidden && findResultsCallerCalleeView.DockPanel != null;
      menuEntry62.Checked = showBookmarksTrace != null && !showBookmarksTrace.IsHidden && showBookmarksTrace.DockPanel != null;
      menuEntry63.Checked = showMethodPairs != null && !showMethodPairs.IsHidden && showMethodPairs.DockPanel != null;
      // Realigns the display style of menuEntry34's whole submenu with the check states set above.
      ApplyMenuDisplayStyle(menuEntry34);
      // When ShowDialogs is false, the trace-dependent items are disabled, menuEntry48 is
      // unchecked, and call history follows CallHistoryAvailable.
      if(!Program.ShowDialogs)
      {
        menuEntry53.Enabled = CallHistoryAvailable;
        menuEntry54.Enabled = false;
        menuEntry48.Checked = false;
        menuEntry48.Enabled = false;
        menuEntry58.Enabled = false;
        menuEntry62.Enabled = false;
        menuEntry63.Enabled = false;
      }
      else
      {
        menuEntry53.Enabled = true;
        menuEntry54.Enabled = true;
        menuEntry48.Enabled = true;
        menuEntry58.Enabled = true;
        menuEntry62.Enabled = true;
        menuEntry63.Enabled = true;
      }
    }

    /// <summary>
    /// Walks DropDownItems depth-first. Checked items show their image, unchecked items whose image
    /// is tickBitmap become text-only, and entries that are not ToolStripMenuItem, such as
    /// separators, are skipped along with their children.
    /// </summary>
    public static void ApplyMenuDisplayStyle(ToolStripMenuItem item) // recursive from main menu
    {
      for(int i = 0; i < item.DropDownItems.Count; ++i)
      {
        ToolStripMenuItem menuItem = (item.DropDownItems[i] as ToolStripMenuItem);
        if(menuItem == null)
        {
          continue;
        }
        if(menuItem.Checked)
        {
          menuItem.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
        }
        else
        {
          // Unchecked items whose image is not tickBitmap keep their current style.
          if((menuItem.Image != null) && (menuItem.Image.Equals(tickBitmap)))
          {
            menuItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
          }
        }
        ApplyMenuDisplayStyle(menuItem);
      }
    }
    #endregion
    #region Session start / end

    /// <summary>
    /// Marks a session as active and, only when traceView is not visible, enables the trace-related
    /// views and shows traceView. It then opens the trace file and clears CompareFile afterwards.
    /// </summary>
    private void HandleSessionStart(object sender, EventArgs e)
    {
      Program.ShowDialogs = true;
      Program.ForceRun = false;
      if(!traceView.Visible)
      {
        traceView.Enabled = true;
        callHistoryView.Enabled = CallHistoryAvailable;
        showBookmarksTrace.Enabled = true;
        findResultsTraceView.Enabled = true;
        showMethodPairs.Enabled = true;
        showBookmarksTrace.Enabled = true;
        traceView.Show();
      }
      OpenTraceFile();
      Program.CompareFile = null;
    }

    /// <summary>
    /// Reverses HandleSessionStart by disabling and hiding the trace-related views before
    /// OpenTraceFile. Afterwards the call-history view is shown or hidden according to
    /// CallHistoryAvailable.
    /// </summary>
    private void HandleSessionEnd(object sender, EventArgs e)
    {
      Program.ShowDialogs = false;
      Program.ForceRun = false;
      traceView.Enabled = false;
      traceView.Hide();
      findResultsTraceView.Enabled = false;
      findResultsTraceView.Hide();
      showBookmarksTrace.Enabled = false;
      showBookmarksTrace.Hide();
      callstackHistoryView.Enabled = false;
      callstackHistoryView.Hide();
      findResultsTraceView.Enabled = false;
      findResultsTraceView.Hide();
      showMethodPairs.Enabled = false;
      showMethodPairs.Hide();
      showBookmarksTrace.Enabled = false;
      showBookmarksTrace.Hide();
      OpenTraceFile();
      if(!CallHistoryAvailable)
      {
        callHistoryView.Enabled = false;
        callHistoryView.Hide();
      }
      else
      {
        callHistoryView.Enabled = true;
        callHistoryView.Show();
      }
      Program.CompareFile = null;
    }

    #endregion
    #endregion
  }
}
