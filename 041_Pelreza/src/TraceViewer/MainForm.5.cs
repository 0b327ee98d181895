/*
 * Handles the main form's menu, toolbar and tray events, mostly by forwarding each choice to the
 * docked views so that they stay in step with the menu check marks. Unit, column-size and
 * display-flag handlers set a group of menu entries to match one choice and then push that choice
 * to every view concerned. Help handlers build a document path from ConfigFilePath and try up to
 * two ways of starting an external program, logging any failure that gets through. Include and
 * exclude commands go to whichever view type is the active document. The OpenInNewWindow overloads
 * create extra, closable call-tree or trace windows that copy the main view's sort column.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.TraceAnalyzer;

namespace TraceViewer
{
    public partial class MainForm : Form
    {
        #region Event handlers

        private void menuView_ColumnFileLineClick(object sender, EventArgs e)
        {
            // Flips the flag and mirrors the new value into the menu check mark and
            // FunctionDescriptor.Current, so all three agree before the views are redrawn by
            // ApplyUnitToViews.
            AutoSaveEnabled = !AutoSaveEnabled;
            menuEntry46.Checked = AutoSaveEnabled;
            FunctionDescriptor.Current.AutoSaveEnabled = AutoSaveEnabled;
            ApplyUnitToViews();
        }

        private void menuHelpExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void menuHelpAbout_Click(object sender, EventArgs e)
        {
            if (TraceSession != null)
            {
                // The dialog is modal and gets the current session, so it can only be built after
                // the null check above.
                HelpForm helpForm = new HelpForm(TraceSession);
                helpForm.ShowDialog();
            }
            else
            {
                // Without a loaded trace session there is nothing for the dialog to show; the
                // error is reported and the application keeps running.
                MessageBox.Show(this, StringTable.ReadString(102627),
                    StringTable.ReadString(102674), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void menuHelpSpeedTraceManual_Click(object sender, EventArgs e)
        {
            // Three levels of handling: a first start attempt, a retry from a directory named by
            // an environment variable, and a final single-string start; anything still thrown
            // reaches LogException, so a missing viewer never takes down the form.
            try
            {
                // Gets real path
                string documentPath = Path.GetFullPath(ConfigFilePath) + StringTable.ReadString(102735);

                try
                {
                    try
                    {
                        Process.Start(StringTable.ReadString(102780), documentPath);
                    }
                    catch
                    {
                        string viewerDir = Environment.GetEnvironmentVariable(StringTable.ReadString(102793));
                        // The variable may be unset or point to a missing directory, in which case
                        // the original exception is passed on to the fallback below.
                        if (viewerDir != null && Directory.Exists(viewerDir))
                        {
                            // The retry starts a program found under the directory from the
                            // environment variable and passes the same document path as its
                            // argument.
                            Process.Start(viewerDir + StringTable.ReadString(102806), documentPath);
                        }
                        else
                        {
                            // A bare throw rethrows the first attempt's exception unchanged, which
                            // sends control to the outer fallback instead of ending the handler.
                            throw;
                        }
                    }
                }
                catch (Exception)
                {
                    // Reached when the catch around the first attempt throws, either from its own
                    // start attempt or because the directory is unset or missing.
                    Process.Start(StringTable.ReadString(102821) + Path.GetFullPath(ConfigFilePath) + StringTable.ReadString(102850));
                }
            }
            catch (Exception ex)
            {
                // Failures of all three attempts, and of the path building itself, end here and
                // are only logged.
                LogException(ex);
            }
        }

        public void OpenUserGuide()
        {
            ShowUserGuide();
        }

        /// <summary>
        /// If the environment variable is unset, GetEnvironmentVariable returns null and C#
        /// concatenation treats it as empty, so the program path is just the suffix string; a
        /// failed start then falls to the single-string start below.
        /// </summary>
        private void ShowUserGuide()
        {
            try
            {
                // The document path is the full ConfigFilePath with a suffix from the string
                // table, so a relative ConfigFilePath is resolved against the current directory.
                string documentPath = Path.GetFullPath(ConfigFilePath) + StringTable.ReadString(102850);
                try
                {
                    Process.Start(Environment.GetEnvironmentVariable(StringTable.ReadString(47678)) + StringTable.ReadString(102806), documentPath);
                }
                catch (Exception)
                {
                    Process.Start(StringTable.ReadString(102821) + Path.GetFullPath(ConfigFilePath) + StringTable.ReadString(102850));
                }
            }
            catch (Exception ex)
            {
                LogException(ex);
            }
        }

        private void ShowReferenceGuide()
        {
            try
            {
                // Same two-step start as ShowUserGuide, differing only in the string-table suffix
                // used for the document.
                string documentPath = Path.GetFullPath(ConfigFilePath) + StringTable.ReadString(102917);
                try
                {
                    Process.Start(Environment.GetEnvironmentVariable(StringTable.ReadString(47678)) + StringTable.ReadString(102806), documentPath);
                }
                catch (Exception)
                {
                    Process.Start(StringTable.ReadString(102821) + Path.GetFullPath(ConfigFilePath) + StringTable.ReadString(102917));
                }
            }
            catch (Exception ex)
            {
                LogException(ex);
            }
        }

        private void menuView_FindResultsTraceClick(object sender, EventArgs e)
        {
            // Each of these handlers pairs one menu entry with the dock view it controls and
            // passes both to ToggleDockContent.
            ToggleDockContent(menuEntry58, findResultsTraceView);
        }

        private void menuView_FindResultsFunctionClick(object sender, EventArgs e)
        {
            ToggleDockContent(menuEntry59, findResultsFunctionView);
        }

        private void menuView_FindResultsCallstackClick(object sender, EventArgs e)
        {
            ToggleDockContent(menuEntry60, findResultsCallstackView);
        }

        private void menuView_FindResultsCallerCalleeClick(object sender, EventArgs e)
        {
            ToggleDockContent(menuEntry61, findResultsCallerCalleeView);
        }

        private void menuView_BookmarksClick(object sender, EventArgs e)
        {
            ToggleDockContent(menuEntry62, showBookmarksTrace);
        }

        private void menuView_MethodPairsClick(object sender, EventArgs e)
        {
            ToggleDockContent(menuEntry63, showMethodPairs);
        }

        /// <summary>
        /// Any index change first unchecks menuEntry43, whichever unit ends up chosen.
        /// </summary>
        private void searchComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            menuEntry43.Checked = false;
            // Index 6 is handled apart from the six unit entries: it goes to TogglePercentScale
            // and leaves their check marks and ApplyUnitToViews alone.
            if (searchComboBox.SelectedIndex == 6)
            {
                TogglePercentScale(this, null);
            }
            else
            {
                // All six unit entries are cleared first so that exactly one is checked
                // afterwards; for example index 2 leaves only menuEntry40 checked. An index
                // outside 0 to 6, such as -1 with no selection, leaves all six cleared and still
                // redraws the views.
                menuEntry37.Checked = false;
                menuEntry39.Checked = false;
                menuEntry40.Checked = false;
                menuEntry41.Checked = false;
                menuEntry42.Checked = false;
                cyclesMenuItem.Checked = false;
                switch (searchComboBox.SelectedIndex)
                {
                    case 0:
                        menuEntry37.Checked = true;
                        break;
                    case 1:
                        menuEntry39.Checked = true;
                        break;
                    case 2:
                        menuEntry40.Checked = true;
                        break;
                    case 3:
                        menuEntry41.Checked = true;
                        break;
                    case 4:
                        menuEntry42.Checked = true;
                        break;
                    case 5:
                        cyclesMenuItem.Checked = true;
                        break;
                }
                ApplyUnitToViews();
            }
        }

        private void overlayButton_Click(object sender, EventArgs e)
        {
            ToggleOverlayOption(this, null);
        }

        private void secondOptionButton_Click(object sender, EventArgs e)
        {
            ToggleSecondOption(this, null);
        }

        private void filterToolButton_Click(object sender, EventArgs e)
        {
            // The button is flipped here, and SetFilterEnabled then sets it again to the same
            // value, so calling SetFilterEnabled directly from elsewhere also keeps the button in
            // step.
            filterToolButton.Checked = !filterToolButton.Checked;
            SetFilterEnabled(filterToolButton.Checked);
        }

        public void SetFilterEnabled(bool enabled)
        {
            filterToolButton.Checked = enabled;
            // One flag drives two different view behaviours: the function view's filter and the
            // call tree's merge mode.
            functionView.SetFilterEnabled(enabled);
            callTreeView.SetMergeMode(enabled);
        }

        private void menuEntry06_Click(object sender, EventArgs e)
        {
            // menuEntry06 and menuEntry09 act as a pair: each click handler checks its own entry
            // and unchecks the other. The split button then shows the chosen entry's image.
            menuEntry06.Checked = true;
            menuEntry09.Checked = !menuEntry06.Checked;
            if (!menuEntry06.Checked && !menuEntry09.Checked)
            {
                menuEntry09_Click(null, null);
            }
            else
            {
                ApplyDisplayFlags(menuEntry06.Checked, menuEntry09.Checked);
                splitButton.Image = menuEntry06.Image;
            }
        }

        private void menuEntry09_Click(object sender, EventArgs e)
        {
            menuEntry09.Checked = true;
            menuEntry06.Checked = !menuEntry09.Checked;
            if (!menuEntry09.Checked && !menuEntry06.Checked)
            {
                menuEntry06_Click(null, null);
            }
            else
            {
                ApplyDisplayFlags(menuEntry06.Checked, menuEntry09.Checked);
                splitButton.Image = menuEntry09.Image;
            }
        }

        /// <summary>
        /// The same pair of flags goes to four views, each through its own method name; the trace
        /// and history views are not included.
        /// </summary>
        private void ApplyDisplayFlags(bool firstFlag, bool secondFlag)
        {
            functionView.ApplyColumnVisibility(firstFlag, secondFlag);
            callTreeView.SetColumnsActive(firstFlag, secondFlag);
            summaryView.SetDisplayFlags(firstFlag, secondFlag);
            callerCalleeView.SetColumnFlags(firstFlag, secondFlag);
        }

        private void menuColumnsManual_Click(object sender, EventArgs e)
        {
            // Each column-size handler applies the policy to all views and then checks only its
            // own menu entry among menuEntry16 (manual), menuEntry05 (auto size) and menuEntry04
            // (auto increase).
            SetColumnAutoSizePolicy(ColumnAutoSizePolicy.Manual);
            menuEntry16.Checked = true;
            menuEntry05.Checked = false;
            menuEntry04.Checked = false;
        }

        private void menuColumnsAutoSize_Click(object sender, EventArgs e)
        {
            SetColumnAutoSizePolicy(ColumnAutoSizePolicy.AutoSize);
            menuEntry16.Checked = false;
            menuEntry05.Checked = true;
            menuEntry04.Checked = false;
        }

        private void menuColumnsAutoIncrease_Click(object sender, EventArgs e)
        {
            SetColumnAutoSizePolicy(ColumnAutoSizePolicy.AutoIncrease);
            menuEntry16.Checked = false;
            menuEntry05.Checked = false;
            menuEntry04.Checked = true;
        }

        /// <summary>
        /// Twelve views receive the policy. showMethodPairs and cpuUsageDetailsView are not among
        /// them, so a new view has to be added here to follow the menu.
        /// </summary>
        private void SetColumnAutoSizePolicy(ColumnAutoSizePolicy policy)
        {
            traceView.ChangeColumnPolicy(policy);
            callTreeView.ChangeColumnPolicy(policy);
            callerCalleeView.ChangeColumnPolicy(policy);
            functionView.ChangeColumnPolicy(policy);
            summaryView.ChangeColumnPolicy(policy);
            callHistoryView.ChangeColumnPolicy(policy);
            callstackHistoryView.ChangeColumnPolicy(policy);
            findResultsTraceView.ChangeColumnPolicy(policy);
            showBookmarksTrace.ChangeColumnPolicy(policy);
            findResultsCallstackView.ChangeColumnPolicy(policy);
            findResultsFunctionView.ChangeColumnPolicy(policy);
            findResultsCallerCalleeView.ChangeColumnPolicy(policy);
            ApplyUnitToViews();
        }

        /// <summary>
        /// Nothing happens when no source view exists.
        /// </summary>
        private void menuReloadSource_Click(object sender, EventArgs e)
        {
            if (SourceView != null)
            {
                SourceView.ReloadSource();
            }
        }

        private void menuRestore_Click(object sender, EventArgs e)
        {
            // Restoring from the tray sets the size to MaximumSize, when one is configured, before
            // the window is activated.
            if (!MaximumSize.IsEmpty)
            {
                Size = MaximumSize;
            }
            NativeMethods.ActivateWindow(Handle);
            // Any exception from checking or raising the load progress form is swallowed, so
            // restoring the window still completes.
            try
            {
                if (loadProgressForm.Visible)
                {
                    loadProgressForm.BringToFront();
                }
            }
            catch
            {
            }
        }

        private void trayExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Tray double-click and tray About reuse the menu handlers, so the restore and About
        /// behaviour is defined in one place.
        /// </summary>
        private void trayIcon_DoubleClick(object sender, EventArgs e)
        {
            menuRestore_Click(sender, e);
        }

        private void trayAbout_Click(object sender, EventArgs e)
        {
            menuHelpAbout_Click(sender, e);
        }

        internal void OpenQuickReference()
        {
            try
            {
                string documentPath = Path.GetFullPath(ConfigFilePath) + StringTable.ReadString(102984);
                try
                {
                    // Same two-step start as ShowUserGuide. The fallback is a single command
                    // string rather than a program plus argument, built from the same string-table
                    // entries as ShowUserGuide's fallback.
                    Process.Start(Environment.GetEnvironmentVariable(StringTable.ReadString(47678)) + StringTable.ReadString(102806), documentPath);
                }
                catch (Exception)
                {
                    Process.Start(StringTable.ReadString(102821) + Path.GetFullPath(ConfigFilePath) + StringTable.ReadString(102850));
                }
            }
            catch (Exception ex)
            {
                LogException(ex);
            }
        }

        private void menuFile_OpenTrace_Click(object sender, EventArgs e)
        {
            // Program flags are set before the trace is opened, and the views tied to the previous
            // trace are disabled and hidden so they are not used while OpenTraceFile runs.
            Program.ShowDialogs = false;
            Program.ForceRun = true;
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
            // CallHistoryAvailable is read only after OpenTraceFile returns, and the call history
            // view is shown or hidden to match that value.
            if (!CallHistoryAvailable)
            {
                callHistoryView.Enabled = false;
                callHistoryView.Hide();
            }
            else
            {
                callHistoryView.Enabled = true;
                callHistoryView.Show();
            }
        }

        private void menuExcludeSelected_Click(object sender, EventArgs e)
        {
            // Only the first matching view type acts, and active documents of other types do
            // nothing. The call goes to the form's own field of that type, not to the active
            // document object, so a second CallTreeView opened by OpenInNewWindow still routes to
            // callTreeView.
            if (dockPanel.ActiveDocument is TraceView)
            {
                traceView.HandleUnmarkSelected(sender, e);
            }
            else if (dockPanel.ActiveDocument is CallTreeView)
            {
                callTreeView.OnDisableSelected(sender, e);
            }
            else if (dockPanel.ActiveDocument is CallerCalleeView)
            {
                callerCalleeView.ExcludeSelected(sender, e);
            }
            else if (dockPanel.ActiveDocument is FunctionView)
            {
                functionView.OnExcludeSelected(sender, e);
            }
            else if (dockPanel.ActiveDocument is SummaryView)
            {
                summaryView.OnExcludeSelected(sender, e);
            }
            else if (dockPanel.ActiveDocument is CpuUsageView)
            {
                // A CpuUsageView document is handled by the cpuUsageDetailsView field.
                cpuUsageDetailsView.OnExcludeSelected(sender, e);
            }
        }

        private void menuIncludeSelected_Click(object sender, EventArgs e)
        {
            // Mirrors menuExcludeSelected_Click with the include operation of each view.
            if (dockPanel.ActiveDocument is TraceView)
            {
                traceView.HandleMarkSelected(sender, e);
            }
            else if (dockPanel.ActiveDocument is CallTreeView)
            {
                callTreeView.OnEnableSelected(sender, e);
            }
            else if (dockPanel.ActiveDocument is CallerCalleeView)
            {
                callerCalleeView.IncludeSelected(sender, e);
            }
            else if (dockPanel.ActiveDocument is FunctionView)
            {
                functionView.OnIncludeSelected(sender, e);
            }
            else if (dockPanel.ActiveDocument is SummaryView)
            {
                summaryView.OnIncludeSelected(sender, e);
            }
            else if (dockPanel.ActiveDocument is CpuUsageView)
            {
                cpuUsageDetailsView.OnIncludeSelected(sender, e);
            }
        }

        internal void OpenInNewWindow(CallNode2 node)
        {
            // Settings are loaded before data is set, and the node is shown only after the view is
            // docked. The sort column is copied from the main call tree so that both views order
            // rows alike.
            CallTreeView view = new CallTreeView();
            view.LoadUiSettings(DefaultConfigDir);
            view.SetOutputData2(FilterState.Current, true, callTreeView.SortedColumn, true);
            view.Show(dockPanel);
            view.ShowNode(node);
            // HideOnClose is turned off so that closing this extra window does not merely hide it
            // the way the main views are hidden.
            view.HideOnClose = false;
        }

        internal void OpenInNewWindow(TraceNode node)
        {
            // Same order as the call-tree overload: settings, then FilterList2.Current data with
            // the main trace view's sort column, then docking, then setting the root item.
            TraceView view = new TraceView();
            view.LoadUiSettings(DefaultConfigDir);
            view.ShowTrace(FilterList2.Current, true, traceView.SortedColumn);
            view.Show(dockPanel);
            view.SetRootItem(node);
            view.HideOnClose = false;
        }

        #endregion
    }
}
