/*
 * Routes lists of trace nodes and callstack entries into MainForm's dockable result views, builds
 * each view instance, forwards menu and toolbar clicks, and exports merged trace files that sit
 * next to the input file. Most Show methods follow one docking pattern. A view already attached to
 * a dock panel has its dock state reset when it has no pane and is then shown again. A detached
 * view is shown in the form's dockPanel, and its data is loaded before or after activation
 * depending on the method. The Create methods assign the view fields, so they must run before any
 * Show or Activate method reads those fields.
 */
using Pelreza.SpeedTrace.TraceAnalyzer;
using Pelreza.SpeedTracePro.TraceAnalyzer.Common;
using Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews;
using Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.CPUUsage;
using Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.LayerBreakDown;
using Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.SystemEvents;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using File = System.IO.File;

namespace TraceViewer
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Loads the nodes into the method-pairs view before it is shown, so the rows are already
        /// present when the view first appears and is activated.
        /// </summary>
        public void ShowNodesInMethodPairs(ArrayList nodes)
        {
            showMethodPairs.showListNodes(nodes);
            if (showMethodPairs.DockPanel != null)
            {
                // An attached content with no pane gets its dock state reset to Unknown before
                // Show(), so that Show() does not reuse a stale state.
                if (showMethodPairs.Pane == null)
                {
                    showMethodPairs.DockState = DockState.Unknown;
                }
                showMethodPairs.Show();
            }
            else
            {
                showMethodPairs.Show(dockPanel);
            }
            showMethodPairs.Activate();
        }

        /// <summary>
        /// Shows the bookmarks view but gives focus back to traceView, and only then loads the
        /// rows. The bookmarks list is filled while the trace view stays active.
        /// </summary>
        public void ShowBookmarksAndActivateTrace(ArrayList nodes)
        {
            if (showBookmarksTrace.DockPanel != null)
            {
                if (showBookmarksTrace.Pane == null)
                {
                    showBookmarksTrace.DockState = DockState.Unknown;
                }
                showBookmarksTrace.Show();
            }
            else
            {
                showBookmarksTrace.Show(dockPanel);
            }
            traceView.Activate();
            showBookmarksTrace.LoadRows(nodes);
        }

        public void ShowFindResultsCallstack(ArrayList nodes)
        {
            if (findResultsCallstackView.DockPanel != null)
            {
                if (findResultsCallstackView.Pane == null)
                {
                    findResultsCallstackView.DockState = DockState.Unknown;
                }
                findResultsCallstackView.Show();
            }
            else
            {
                findResultsCallstackView.Show(dockPanel);
            }
            // Activation comes before ShowListNodes here, which is the reverse of
            // ShowNodesInMethodPairs.
            findResultsCallstackView.Activate();
            findResultsCallstackView.ShowListNodes(nodes);
        }

        /// <summary>
        /// Does nothing at all unless callerCalleeView is currently activated, so caller/callee
        /// results only appear while that view has focus.
        /// </summary>
        public void ShowCallerCalleeResults(ArrayList nodes)
        {
            if (callerCalleeView.IsActivated)
            {
                // When the results view is already attached, the dock state is reset if needed but
                // the view is not shown here. Showing happens only in the ActiveMdiChild branch
                // below.
                if (findResultsCallerCalleeView.DockPanel != null)
                {
                    if (findResultsCallerCalleeView.Pane == null)
                    {
                        findResultsCallerCalleeView.DockState = DockState.Unknown;
                    }
                }
                else
                {
                    findResultsCallerCalleeView.Show(dockPanel);
                }
                // Un-hides and activates the results view only when the caller/callee view is the
                // active MDI child. Either way, the nodes are loaded and Activate is called at the
                // end.
                if (ActiveMdiChild == callerCalleeView)
                {
                    if (findResultsCallerCalleeView.IsHidden)
                    {
                        findResultsCallerCalleeView.Show();
                    }
                    if (!findResultsCallerCalleeView.IsActivated)
                    {
                        findResultsCallerCalleeView.Activate();
                    }
                }
                findResultsCallerCalleeView.ShowListNodes(nodes);
                findResultsCallerCalleeView.Activate();
            }
        }

        /// <summary>
        /// Opens the function view's filter dialog and then calls Show() on the function results
        /// view directly. Unlike ShowFunctionResultNodes, it does not fall back to Show(dockPanel)
        /// for a view that has no dock panel.
        /// </summary>
        public void ShowFunctionResults()
        {
            functionView.ShowFilterDialog();
            findResultsFunctionView.Show();
        }

        /// <summary>
        /// Activates userMarkEventsView only when it sits in a different pane from userMarksView.
        /// When both share a pane, including when both panes are null, nothing is activated.
        /// </summary>
        public void ActivateUserMarksIfDifferentPane()
        {
            if (userMarkEventsView.Pane != userMarksView.Pane)
            {
                userMarkEventsView.Activate();
            }
        }

        /// <summary>
        /// Uses the same pane test as ActivateUserMarksIfDifferentPane, applied to ioEventsView and
        /// systemEventsView.
        /// </summary>
        public void ActivateIoEventsIfDifferentPane()
        {
            if (ioEventsView.Pane != systemEventsView.Pane)
            {
                ioEventsView.Activate();
            }
        }

        /// <summary>
        /// Calls Clear on each of the four listed views except the one that is the same reference
        /// as sender, so passing one of them clears the other three. A sender that is none of them
        /// clears all four.
        /// </summary>
        public void HideViewsExcept(object sender)
        {
            foreach (IClearable item in new List<IClearable> { cpuUsageView, layerBreakDownView, systemEventsView, userMarksView })
            {
                if (item != sender)
                {
                    item.Clear();
                }
            }
        }

        public void ShowFunctionResultNodes(ArrayList nodes)
        {
            if (findResultsFunctionView.DockPanel != null)
            {
                if (findResultsFunctionView.Pane == null)
                {
                    findResultsFunctionView.DockState = DockState.Unknown;
                }
                findResultsFunctionView.Show();
            }
            else
            {
                findResultsFunctionView.Show(dockPanel);
            }
            findResultsFunctionView.Activate();
            findResultsFunctionView.ShowListNodes(nodes);
        }

        /// <summary>
        /// When Program.ShowDialogs is set, the entries are handed over whole and the method
        /// returns. Otherwise a parallel list of file names is built.
        /// </summary>
        public void ShowCallstackEntries(List<CallNode2> entries)
        {
            ActivateCallstackHistory();
            if (Program.ShowDialogs)
            {
                callstackHistoryView.SetCallstacks(entries);
                return;
            }

            // The names list has one FileName per entry, in the same order, so index i of names
            // matches index i of entries. An empty entries list yields an empty names list.
            List<string> list = new List<string>();
            foreach (CallNode2 item in entries)
            {
                list.Add(item.FileName);
            }

            callstackHistoryView.ShowFilteredFileHistory(list, entries);
        }

        /// <summary>
        /// Shared by both callstack-history methods, so the view is attached, shown and activated
        /// before any data is passed to it.
        /// </summary>
        private void ActivateCallstackHistory()
        {
            if (callstackHistoryView.DockPanel != null)
            {
                if (callstackHistoryView.Pane == null)
                {
                    callstackHistoryView.DockState = DockState.Unknown;
                }
                callstackHistoryView.Show();
            }
            else
            {
                callstackHistoryView.Show(dockPanel);
            }
            callstackHistoryView.Activate();
        }

        /// <summary>
        /// Skips the ShowDialogs check and the name extraction, and uses caller-supplied names that
        /// are expected to line up with entries.
        /// </summary>
        internal void ShowCallstackEntriesWithNames(List<string> names, List<CallNode2> entries)
        {
            ActivateCallstackHistory();
            callstackHistoryView.ShowFilteredFileHistory(names, entries);
        }

        /// <summary>
        /// Each of these properties calls StringTable.ReadString on every access. Nothing is
        /// cached.
        /// </summary>
        public static string StringResource01 => StringTable.ReadString(64148);
        public static string StringResource02 => StringTable.ReadString(64301);
        public static string StringResource03 => StringTable.ReadString(64454);
        public static string StringResource04 => StringTable.ReadString(64607);
        public static string StringResource05 => StringTable.ReadString(64748);
        public static string StringResource06 => StringTable.ReadString(64889);
        public static string StringResource07 => StringTable.ReadString(65623);
        public static string StringResource08 => StringTable.ReadString(65788);

        public static string StringResource09 =>
            StringTable.ReadString(65355);

        public static string StringResource10 => StringTable.ReadString(65154);
        public static string StringResource11 => StringTable.ReadString(44139);
        public static string StringResource12 => StringTable.ReadString(115057);
        public static string StringResource13 => StringTable.ReadString(44193);

        /// <summary>
        /// These two properties return null until CreateLayerBreakDownView or CreateCpuUsageView
        /// has run.
        /// </summary>
        public LayerBreakDownDetailsView LayerBreakDownDetails => layerBreakDownDetailsView;
        public CpuUsageDetailsView CpuUsageDetails => cpuUsageDetailsView;

        private void OnExitClick(object sender, EventArgs e)
        {
            Close();
        }

        private void OnViewMenuClick(object sender, EventArgs e)
        {
            HandleViewMenu(sender, e);
        }

        private void OnHelpMenuClick(object sender, EventArgs e)
        {
            HandleHelpMenu(sender, e);
        }

        private void OnToolbarClick(object sender, EventArgs e)
        {
            HandleToolbarClick(sender, e);
        }

        /// <summary>
        /// Despite the menu name, this forwards to HandleSessionStart.
        /// </summary>
        private void OnWindowMenuClick(object sender, EventArgs e)
        {
            HandleSessionStart(sender, e);
        }

        /// <summary>
        /// Forwards to HandleSessionEnd.
        /// </summary>
        private void OnSearchMenuClick(object sender, EventArgs e)
        {
            HandleSessionEnd(sender, e);
        }

        private void ExportTraceFiles(object sender, EventArgs e)
        {
            // The merged file is looked for in the directory of Program.InputFile. If it is
            // absent, the method returns without any dialog.
            string directory = Path.GetDirectoryName(Program.InputFile);
            string mergedFile = Path.Combine(directory, StringTable.ReadString(103962));
            if (File.Exists(mergedFile))
            {
                SaveFileDialog dialog = new SaveFileDialog { Filter = StringTable.ReadString(115086), CheckPathExists = true };
                // Cancelling the save dialog ends the export with nothing copied or deleted.
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                try
                {
                    string target = dialog.FileName;
                    string sourceDirectory = new FileInfo(mergedFile).DirectoryName;
                    // The search pattern is the merged file's base name plus a table suffix.
                    // Directory.GetFiles matches it only inside sourceDirectory, not in
                    // subdirectories.
                    string pattern = Path.GetFileNameWithoutExtension(mergedFile) + StringTable.ReadString(31588);
                    foreach (string file in Directory.GetFiles(sourceDirectory, pattern))
                    {
                        // The extension is taken from the first match of the marker string in the
                        // file name. Each copy keeps that suffix and replaces the extension of the
                        // chosen target.
                        string extension = file.Substring(file.IndexOf(StringTable.ReadString(115139), file.Length - Path.GetFileName(file).Length));
                        // The start index is the length of the full path minus the length of its
                        // file-name part, so the marker search begins at the file name and skips
                        // the directory. For example, a 20-character path with an 8-character file
                        // name is searched from index 12.
                        string destination = Path.ChangeExtension(target, extension);
                        // File.Copy without overwrite throws if the destination already exists.
                        // UnauthorizedAccessException and IOException are caught below and shown
                        // to the user.
                        File.Copy(file, destination);
                    }

                    // The merged files are deleted only after every copy has succeeded. If a copy
                    // throws, the loop stops and files copied before it stay in place.
                    DeleteMergedFiles(mergedFile);
                }
                catch (UnauthorizedAccessException ex)
                {
                    // Both handlers show the same message box with the exception text and the Hand
                    // icon.
                    MessageBox.Show(this, ex.Message, StringTable.ReadString(115148), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                catch (IOException ex)
                {
                    MessageBox.Show(this, ex.Message, StringTable.ReadString(115148), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Each Create method builds one view and stores it in its field. The form argument is not
        /// read inside these methods.
        /// </summary>
        private void CreateTraceView(MainForm form)
        {
            traceView = new TraceView();
        }

        private void CreateCallTreeView(MainForm form)
        {
            callTreeView = new CallTreeView();
        }

        private void CreateFunctionView(MainForm form)
        {
            functionView = new FunctionView();
        }

        private void CreateSummaryView(MainForm form)
        {
            summaryView = new SummaryView();
        }

        private void CreateThreadStackView(MainForm form)
        {
            threadStackViewer = new ThreadStackViewer();
        }

        private void CreateSourceView(MainForm form)
        {
            SourceView = new SourceView();
        }

        private void CreateHexView(MainForm form)
        {
            hexView = new HexView();
        }

        private void CreateHistogramView(MainForm form)
        {
            histogramView = new HistogramView();
        }

        private void CreateIoEventsView(MainForm form)
        {
            ioEventsView = new IOEventsView();
        }

        private void CreateAsyncTasksView(MainForm form)
        {
            asyncTasksView = new AsyncTasksView();
        }

        private void CreateRegistryEventsView(MainForm form)
        {
            registryEventsView = new RegistryEventsView();
        }

        private void CreateNetworkEventsView(MainForm form)
        {
            networkEventsView = new NetworkEventsView();
        }

        private void CreateDebugOutputEventsView(MainForm form)
        {
            debugOutputEventsView = new DebugOutputEventsView();
        }

        private void CreateUserMarkEventsView(MainForm form)
        {
            userMarkEventsView = new UserMarkEventsView();
        }

        private void CreateCallHistoryView(MainForm form)
        {
            callHistoryView = new CallHistoryView();
        }

        private void CreateCallstackHistoryView(MainForm form)
        {
            callstackHistoryView = new CallstackHistoryView();
        }

        private void CreateFindResultsTraceView(MainForm form)
        {
            findResultsTraceView = new FindResultsTraceView();
        }

        private void CreateCpuUsageView(MainForm form)
        {
            cpuUsageView = new CpuUsageView();
            // The details view takes the main CPU view, so cpuUsageView has to be assigned first.
            // The layer break-down pair below follows the same order.
            cpuUsageDetailsView = new CpuUsageDetailsView(cpuUsageView);
        }

        private void CreateLayerBreakDownView(MainForm form)
        {
            layerBreakDownView = new LayerBreakDownView();
            layerBreakDownDetailsView = new LayerBreakDownDetailsView(layerBreakDownView);
        }

        private void CreateSystemEventsView(MainForm form)
        {
            systemEventsView = new SystemEventsView();
        }

        private void CreateUserMarksView(MainForm form)
        {
            userMarksView = new UserMarksView();
        }

        private void CreateShowMethodPairs(MainForm form)
        {
            showMethodPairs = new ShowMethodPairs();
        }

        private void CreateFindResultsFunctionView(MainForm form)
        {
            findResultsFunctionView = new FindResultsFunctionView();
        }

        private void CreateFindResultsCallstackView(MainForm form)
        {
            findResultsCallstackView = new FindResultsFunctionView.FindResultsCallstackView();
        }

        private void CreateFindResultsCallerCalleeView(MainForm form)
        {
            findResultsCallerCalleeView = new FindResultsFunctionView.FindResultsCallerCalleeView();
        }

        private void CreateShowBookmarksTrace(MainForm form)
        {
            showBookmarksTrace = new ShowBookmarksTrace();
        }

        /// <summary>
        /// Saves workspaceState whenever this callback runs.
        /// </summary>
        private void OnHostRequest(object state) => workspaceState.Save();

        private class LookupKey
        {
            public string Label;

            public long StartTicks;

            public long EndTicks;

            /// <summary>
            /// Two keys are equal when Label, StartTicks and EndTicks all match. Label must be
            /// non-null on the instance whose Equals is called, since it is dereferenced directly.
            /// A non-LookupKey argument, including null, returns false.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (!(obj is MainForm.LookupKey))
                {
                    return false;
                }

                return Label.Equals(((MainForm.LookupKey)obj).Label)
                       && StartTicks.Equals(((MainForm.LookupKey)obj).StartTicks)
                       && EndTicks.Equals(((MainForm.LookupKey)obj).EndTicks);
            }
        }

        internal class AnalysisData
        {
            public List<TraceSample> Threads;

            public List<TraceEvent> Modules;

            public List<RegistryTraceEvent> Functions;

            public List<TraceRecord> Callstacks;

            public List<SampleRecord> Markers;

            /// <summary>
            /// Returns true when any of the five lists is null, and false only when all five are
            /// set. For example, all lists set except Markers gives true.
            /// </summary>
            public bool IsIncomplete()
            {
                if (Threads != null && Modules != null && Functions != null && Callstacks != null)
                {
                    return Markers == null;
                }

                return true;
            }
        }

        private sealed partial class ClosureA
        {
            public MainForm Owner;

            public bool IsConfirmed;

            public bool IsBusy;
        }
    }
}
