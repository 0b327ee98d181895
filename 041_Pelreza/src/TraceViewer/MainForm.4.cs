/*
 * Loads analysed trace data into the form's docked views and manages the trace session around it:
 * version and auto-save checks, an optional range dialog, layout restore, option toggles and
 * teardown. ProcessTraceOutputs, or SaveAllOutputs for three views, hands one TraceData to each
 * view through ITraceView.SetOutputData while reporting progress through progressHandler.
 * RefreshAllViews, or the per-view BeginInvoke calls, then queue LoadUiUpdate on the form's
 * thread. The methods share static state in Program (MainOutput, TraceOutput2TPI and related
 * maps), and several read only the first target computer and first process of a trace. CleanUpAll
 * empties the views and these maps, and ResetStaticState clears the static configuration and log.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Diagnostics;
using Microsoft.Win32;
using System.Windows.Forms;

using System.Drawing.Printing;

using Pelreza.Extern.Controls;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.Migration.Configuration;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.TraceAnalyzer.ControlLibrary.Common;
using Pelreza.SpeedTrace.MDUtilities.Database;
using Pelreza.Controls.TreeListEditor;
using Pelreza.SpeedTrace.MDUtilities;
using Pelreza.SpeedTrace.UserMarks;
using Pelreza.SystemBase;
using WeifenLuo.WinFormsUI.Docking;

namespace TraceViewer { 
public partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Returns 0 without touching the positions when the trace version is below 30301 or
        /// auto-save to disk is off. Otherwise it returns whatever TPIBuildSaveCache gives for the
        /// auto-save file, and that call may also move the read and last-data positions through the
        /// ref parameters.
        /// </summary>
        static int CheckAutoSave(VirtualTraceEntryList _currentActiveTraceVEL, int _speedTraceVersion, ref long _readPosition, ref long _lastDataPosition)
        {               
            if(_speedTraceVersion < 30301) 
                return  0; // Don't support refreshing for old traces
            if( Program.MainOutput.Project.TargetComputer[0].TargetProcess[0].TraceBuffer.AutoSaveToDisk == false) 
                return 0;

            // The auto-save file name is the input trace path with the configured suffix appended,
            // and its cache is capped at the project's AutoSaveCacheSize.
            string fileName = Program.InputFile + SystemConfiguration.AutoSaveFileMD;
            long maxSize = Program.MainOutput.Project.TargetComputer[0].TargetProcess[0].TraceBuffer.AutoSaveCacheSize;

            return TPILib.TPIBuildSaveCache(fileName, maxSize, ref _readPosition, ref _lastDataPosition);
        }


        /// <summary>
        /// Feeds the trace only to the call tree, caller/callee and summary views, passing true as
        /// the second SetOutputData argument. Each view's LoadUiUpdate is queued right after its
        /// data is set.
        /// </summary>
        public void SaveAllOutputs(TraceData _traceOutput)
        {
            List<ITraceView> progressBars = new List<ITraceView>();
            progressBars.Add((ITraceView)callTreeView);
            progressBars.Add((ITraceView)callerCalleeView);
            progressBars.Add((ITraceView)summaryView);

            ProgressEventArgs args = new ProgressEventArgs();    
            args.Title = SystemConfiguration.LoadTracePathTitle;
            args.HasCancel = false;
            
            try
            {
                // The first call announces the progress title before any view work starts.
                if (progressHandler != null)
                    progressHandler(this, args);
                
                double i = 0.0;
                foreach (ITraceView ipb in progressBars)
                {
                    // Progress is reported before each view as a fraction of the list: 0, 1/3 and
                    // 2/3 for the three views. It never reaches 1 here, because completion comes
                    // from the finally block.
                    args.Progress = i / progressBars.Count;

                    if (progressHandler != null)
                        progressHandler(this, args);

                    try
                    {
                        ipb.SetOutputData(_traceOutput, true);
                        // BeginInvoke posts LoadUiUpdate to the form's thread and returns at once,
                        // so the UI update runs after this call, possibly after the loop ends.
                        BeginInvoke(new System.EventHandler(ipb.LoadUiUpdate), new object[] { null, null });
                    }
                    catch (Exception ex)
                    {
                        // A failing view is only written to the trace listener, and the loop
                        // continues with the next view.
                        Trace.WriteLine(ex.ToString());
                    }

                    i++;
                }
            }
            finally
            {
                // Completed is sent even when an exception escapes, so the progress display is
                // closed in every case.
                if (progressHandler != null)
                    progressHandler(this, ProgressEventArgs.Completed);
            }
        }

        /// <summary>
        /// Optionally merges other files and compares with a reference file, then builds the list
        /// of views that receive the trace and sets each one's data. With _UpdateSpecificData false
        /// only the call tree, caller/callee and function views get data. With it true, and both
        /// ShowDialogs and TraceSession.CanSave(false) true, 1 + 3 + 5 + 11 = 20 views do. Unlike
        /// SaveAllOutputs, this method queues no LoadUiUpdate.
        /// </summary>
        private void ProcessTraceOutputs(TraceData _traceOutput, bool _UpdateSpecificData, bool _UpdateDataMerge, bool _UpdateCompare)
        {
            // Merge and compare run before the filters and views are given _traceOutput. Each is
            // skipped when Program has no file name for it.
            if (_UpdateDataMerge == true)
            {
                if(Program.MergeFileNames != null)
                    LoadFiles(Program.AnalyzedMainData, Program.MergeFileNames);
            }

            if (_UpdateCompare == true)
            {
                if (Program.CompareFile != null)
                    CompareWith(_traceOutput, Program.CompareFile);
            }

            // Both filter types keep the current trace in static fields, so they are set before
            // any view is loaded and are shared by every filter instance.
            FilterState.traceOutput = _traceOutput;
            FilterList2.traceOutput = _traceOutput;

            List<ITraceView> progressBars = new List<ITraceView>();
            // The raw trace view is added only in dialog mode, and it then goes first in the list.
            if (_UpdateSpecificData == true)
            {
                if (Program.ShowDialogs == true)
                {
                    progressBars.Add((ITraceView)traceView);
                }
            }
            progressBars.Add((ITraceView)callTreeView);
            progressBars.Add((ITraceView)callerCalleeView);
            progressBars.Add((ITraceView)functionView);

            if (_UpdateSpecificData == true)
            {
                progressBars.Add((ITraceView)summaryView);
                progressBars.Add((ITraceView)callstackHistoryView);
                progressBars.Add((ITraceView)callHistoryView);
                progressBars.Add((ITraceView)SourceView);
                progressBars.Add((ITraceView)cpuUsageView);
                // These eleven event and detail views are loaded only when the session reports
                // that it can be saved.
                if (TraceSession.CanSave(false))
                {
                    progressBars.Add((ITraceView)layerBreakDownView);
                    progressBars.Add((ITraceView)ioEventsView);
                    progressBars.Add((ITraceView)asyncTasksView);
                    progressBars.Add((ITraceView)registryEventsView);
                    progressBars.Add((ITraceView)networkEventsView);
                    progressBars.Add((ITraceView)debugOutputEventsView);
                    progressBars.Add((ITraceView)userMarkEventsView);
                    progressBars.Add((ITraceView)systemEventsView);
                    progressBars.Add((ITraceView)userMarksView);
                    progressBars.Add((ITraceView)layerBreakDownDetailsView);
                    progressBars.Add((ITraceView)cpuUsageDetailsView);
                }
            }


            ProgressEventArgs args = new ProgressEventArgs();
            args.Title = SystemConfiguration.LoadTracePathTitle;
            args.HasCancel = false;
            
            try
            {
                if (progressHandler != null)
                    progressHandler(this, args);

                // User marks are loaded onto the trace before the views loop, so every view sees
                // them in its SetOutputData call.
                if (_UpdateSpecificData == true)
                {
                    _traceOutput.UserMarks = LoadUsermarks();
                }

                if (progressHandler != null)
                    progressHandler(this, args);
                
                double i = 0.0;
                foreach (ITraceView ipb in progressBars)
                {
                    try
                    {
                        ipb.SetOutputData(_traceOutput, _UpdateSpecificData);
                        // Progress is reported after a view succeeds, as i/count, so with 3 views
                        // the values are 0, 1/3 and 2/3. A view that throws reports nothing, but i
                        // still advances, so later fractions stay in step.
                        args.Progress = i / progressBars.Count;

                        if (progressHandler != null)
                            progressHandler(this, args);
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.ToString());
                    }

                    i++;
                }
            }
            finally
            {
                if (progressHandler != null)
                    progressHandler(this, ProgressEventArgs.Completed);
            }
        }

        /// <summary>
        /// Queues LoadUiUpdate for six views on the form's thread. ApplyUnitToViews runs right
        /// away, so when this method is called on the form's thread it runs before those queued
        /// updates.
        /// </summary>
        private void RefreshAllViews()
        {
            BeginInvoke(new System.EventHandler(traceView.LoadUiUpdate), new Object[] { null, null });
            BeginInvoke(new System.EventHandler(callTreeView.LoadUiUpdate), new Object[] { null, null });
            BeginInvoke(new System.EventHandler(callerCalleeView.LoadUiUpdate), new Object[] { null, null });
            BeginInvoke(new System.EventHandler(functionView.LoadUiUpdate), new Object[] { null, null });
            BeginInvoke(new System.EventHandler(summaryView.LoadUiUpdate), new Object[] { null, null });
            BeginInvoke(new System.EventHandler(showMethodPairs.LoadUiUpdate), new Object[] { null, null });
            ApplyUnitToViews();
        }

        /// <summary>
        /// Parses the trace's product version, picks the entry-list format from it, and asks the
        /// application to exit when the trace is newer than this analyzer. For example, "3.4.6"
        /// parses to 30406, which is above 30405, so Format3 is chosen. A value of 30200 gives
        /// Format2, and 30108 or lower leaves FormatOfTrace unchanged.
        /// </summary>
        private static int CheckVersionCompatibility(TraceProcessInfo _processInfo, VirtualTraceEntryList _currentActiveTraceVEL)
        {
            int traceVersion = ParseVersion(Program.MainOutput.ProductVersion);
            if (traceVersion > 30405)
                _currentActiveTraceVEL.FormatOfTrace = VirtualTraceEntryList.TraceFormat.Format3;
            else if (traceVersion > 30108)
                _currentActiveTraceVEL.FormatOfTrace = VirtualTraceEntryList.TraceFormat.Format2;

            // The analyzer's version text is extended with a string-table entry before parsing, so
            // it can be compared on the same scale as the trace version.
            int analyzerVersion = ParseVersion(Pelreza.SpeedTrace.Migration.VersionInfo.VersionWithoutBuild + StringTable.ReadString(102267));
            if (analyzerVersion < traceVersion)
            {
                string message = StringTable.ReadString(102274) + Pelreza.SpeedTrace.Migration.VersionInfo.VersionWithoutBuild + StringTable.ReadString(102361);
                MessageService.ShowWarning(message, StringTable.ReadString(102521));
                // Application.Exit only requests that the application close and then returns, so
                // the version is still stored and returned below.
                Application.Exit();
            }
            _processInfo.TraceInfo.Version = traceVersion;
            return traceVersion;
        }

        /// <summary>
        /// Encodes a dotted version as major*10000 + minor*100 + patch, so "3.4.6" gives (3*100 +
        /// 4)*100 + 6 = 30406. Fewer than three parts throw IndexOutOfRangeException, non-numeric
        /// parts throw FormatException, and any part past the third is ignored. The results follow
        /// version order only while minor and patch stay below 100.
        /// </summary>
        private static int ParseVersion(string _version)
        {
            string[] parts = _version.Split('.');
            return (Convert.ToInt32(parts[0]) * 100 + Convert.ToInt32(parts[1])) * 100 + Convert.ToInt32(parts[2]);
        }

        /// <summary>
        /// Lets the user choose which part of the cached trace to load. The chosen top and
        /// last-data positions, and whether new data arrived, are written back through the ref
        /// parameters; every early return leaves all three unchanged.
        /// </summary>
        void ShowRangeDialog(long cachedTracePosition, 
                ref long _readPosition, ref long _lastDataPosition, ref bool IsTraceDataChanged)
        {
            // No dialog is shown when a report name or focus is set.
            if (string.IsNullOrEmpty(Program.ReportName) == false
                    || string.IsNullOrEmpty(Program.FocusWith) == false) return;

            // Without SkipChecks, the dialog appears only in dialog mode.
            if (Program.SkipChecks == false && Program.ShowDialogs == false) return;

            // The buffer counts as wrapping around when its kind is Ring, and UseInvolute is set
            // exactly when dialogs are not shown.
            ActiveAggregationDataView aadv
                = new ActiveAggregationDataView(cachedTracePosition)
                    {
                        UseInvolute = !Program.ShowDialogs,
                        TopFilePosition = _readPosition,
                        LastDataPosition = _lastDataPosition,
                        IsWrapAround = (Program.MainOutput.Project.TargetComputer[0].TargetProcess[0].TraceBuffer.Kind == ProjectTargetComputerTargetProcessTraceBufferKind.Ring)
                    };

            // A view that comes back already closed ends the method, unless SkipChecks is set.
            if (aadv.IsClosed && !Program.SkipChecks)
                return;

            aadv.StartPosition = FormStartPosition.CenterScreen;
            // The progress form is closed first, before the modal, topmost range dialog opens.
            ShowProgressForm(this, ProgressEventArgs.Completed);
            aadv.TopMost = true;
            DialogResult result = aadv.ShowDialog();
            if (result == DialogResult.Cancel)
            {
                // Cancelling surfaces as an exception carrying the configured cancel message, so
                // callers must catch it to abort the load.
                throw new Exception(SystemConfiguration.CancelMesage);
            }
            _readPosition = aadv.TopFilePosition;
            _lastDataPosition = aadv.LastDataPosition;
            IsTraceDataChanged = aadv.HasNewData;
        }

        /// <summary>
        /// Any exception from disposing components or the base form is swallowed, so disposal never
        /// throws to the caller.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if(disposing)
                {
                    if (components != null) 
                    {
                        components.Dispose();
                    }
                }
                base.Dispose(disposing);
            }
            catch{
            }
        }

        /// <summary>
        /// The log is created on first use, rooted in a TraceAnalyzer folder under the data root.
        /// It is created again after ResetStaticState has cleared it.
        /// </summary>
        public static void LogException(Exception error)
        {
            if (traceLog == null)
            {
                traceLog = new Tracer("SpeedTrace")
                {
                    Root = System.IO.Path.Combine(
                        Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.DataRoot
                        , "TraceAnalyzer"),
                };
            }
            traceLog.Add(error.ToString());
        }

        public static void LoadTreeXml(Infralution.Controls.VirtualTree.VirtualTree vt, string file)
        {
            XmlTextReader r = new XmlTextReader(file);
            // A null resolver keeps the reader from fetching external resources the document
            // refers to.
            r.XmlResolver = null;
            vt.ReadXml(r);
            r.Close();
        }

        /// <summary>
        /// Resets the layout to defaults. It deletes the user ini file, reloads each listed view's
        /// settings and the form's own from DefaultConfigDir, then re-derives two menu states from
        /// the loaded traces.
        /// </summary>
        private void RestoreLayout(object sender, EventArgs e)
        {
            try
            {
                // delete configuration file
                try
                {
                    // A failure to delete the ini file is ignored, so the defaults are still
                    // applied.
                    string configFileINI = Path.Combine(ConfigDir, SystemConfiguration.TraceAnalyzerIni);
                    File.Delete(configFileINI);
                }
                catch
                {  
                }
                // The active pane is remembered before reloading and reactivated at the end, so
                // the same view stays active.
                IDockContent activeContent = dockPanel.ActiveContent;
                summaryView.LoadUiSettings(DefaultConfigDir);
                traceView.LoadUiSettings(DefaultConfigDir);
                callTreeView.LoadUiSettings(DefaultConfigDir);
                callerCalleeView.LoadUiSettings(DefaultConfigDir);
                functionView.LoadUiSettings(DefaultConfigDir);
                callHistoryView.LoadUiSettings(DefaultConfigDir);
                callstackHistoryView.LoadUiSettings(DefaultConfigDir);
                findResultsTraceView.LoadUiSettings(DefaultConfigDir);
                showMethodPairs.LoadUiSettings(DefaultConfigDir);
                findResultsFunctionView.LoadUiSettings(DefaultConfigDir);
                findResultsCallstackView.LoadUiSettings(DefaultConfigDir);
                findResultsCallerCalleeView.LoadUiSettings(DefaultConfigDir);
                showBookmarksTrace.LoadUiSettings(DefaultConfigDir);
                LoadUiSettings(DefaultConfigDir);
                // In non-dialog mode the basic menu is rebuilt after the settings reload.
                if (Program.ShowDialogs == false)
                {
                    CreateBasicMenu();
                }

                // Each menu check is set from the loaded traces before its toggle handler runs.
                // menuEntry21 is checked only when no trace records advanced events, and
                // menuEntry22 only when no trace has user marks or counters.
                bool hasAdvancedEvents = (HasAdvancedEvents() == true);
                menuEntry21.Checked = hasAdvancedEvents == false;
                ToggleLayoutViews(null, null);
                bool hasUserMarks = (HasUserMarksOrCounters() == true);
                menuEntry22.Checked = hasUserMarks == false;
                ToggleSearchResults(null, null);

                activeContent.DockHandler.Activate();
            }
            catch (Exception ex)
            {
                // On failure the progress display is closed and the exception is logged rather
                // than rethrown.
                if (progressHandler != null)
                    progressHandler(this, ProgressEventArgs.Completed);
                LogException(ex);
            }
        }

        /// <summary>
        /// Checks if any trace records registry, network, file or debug output events
        /// </summary>
        private static bool HasAdvancedEvents()
        {
            // Returns false when no traces are loaded. Otherwise it stops at the first trace whose
            // first process records registry, network, file I/O or debug output events.
            bool result = false;
 
            System.Collections.Generic.Dictionary<TraceOutput, TraceProcessInfo>.KeyCollection tpis
                = Program.TraceOutput2TPI.Keys;

            foreach (TraceOutput TPIKey in tpis)
            {
                ProjectTargetComputerTargetProcess tpi = TPIKey.Project.TargetComputer[0].TargetProcess[0];
                if(   (tpi.Advanced.SystemEvents.RecordRegistry == true)
                   || (tpi.Advanced.SystemEvents.RecordNetwork == true)
                   || (tpi.Advanced.SystemEvents.RecordFileIO == true)
                   || (tpi.Advanced.SystemEvents.RecordDebugOutput == true)
                  )
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Checks if any trace has enabled user marks or performance counters
        /// </summary>
        private static bool HasUserMarksOrCounters()
        {
            bool result = false;

            System.Collections.Generic.Dictionary<TraceOutput, TraceProcessInfo>.KeyCollection tpis
                = Program.TraceOutput2TPI.Keys;

            foreach (TraceOutput TPIKey in tpis)
            {
                ProjectTargetComputerTargetProcess tpi = TPIKey.Project.TargetComputer[0].TargetProcess[0];
                // A trace qualifies through user marks when that list is enabled and holds at
                // least one entry, whatever the entries themselves say. If it does not,
                // performance counters qualify only with an enabled list holding at least one
                // entry whose IsEnabled is true.
                if (tpi.UserMarksDataProvider.List.Enabled == true 
                    && tpi.UserMarksDataProvider.List.UserMarksDataProviderEntry.Length>0)
                {
                    result = true;
                    break;
                }
                else if (tpi.PerformanceCounter.List.Enabled == true 
                    && tpi.PerformanceCounter.List.PerformanceCounterEntry.Length > 0)
                {
                    foreach (PerformanceCounterEntry pce in tpi.PerformanceCounter.List.PerformanceCounterEntry)
                    {
                        if (pce.IsEnabled == true)
                        {
                            result = true;
                            break;
                        }
                    }

                    // The inner break leaves only the counter loop, so this check ends the outer
                    // loop as well.
                    if (result == true)
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Empties the node caches, the view state and the views, then clears the trace maps in
        /// Program and drops MainOutput. Afterwards HasAdvancedEvents and HasUserMarksOrCounters
        /// return false until new traces are registered.
        /// </summary>
        private void CleanUpAll()
        {
            TraceNode.Reset();
            CallNode2.Reset();

            viewState = null;
            layoutState = null;

            traceView.CleanUp(true);
            callTreeView.CleanUp(true);
            callerCalleeView.CleanUp(true);
            functionView.CleanUp(true);
            summaryView.CleanUp(true);
            callHistoryView.CleanUp(true);
            callstackHistoryView.CleanUp(true);
            // The null-conditional calls cover views that may not have been created.
            layerBreakDownView?.CleanUp(true);
            cpuUsageView.CleanUp(true);
            systemEventsView?.CleanUp(true);
            userMarksView?.CleanUp(true);
            // A failure in this block skips the remaining views in it, but the later cleanups and
            // the Program state are still cleared.
            try
            {
                debugOutputEventsView.CleanUp(true);
                ioEventsView.CleanUp(true);
                asyncTasksView.CleanUp(true);
                registryEventsView.CleanUp(true);
                networkEventsView.CleanUp(true);
                userMarkEventsView.CleanUp(true);
                layerBreakDownDetailsView?.CleanUp(true);
                cpuUsageDetailsView.CleanUp(true);
            }
            catch
            {
            }
            callHistoryView.CleanUp(true);
            callstackHistoryView.CleanUp(true);
            showBookmarksTrace.CleanUp(true);
            // The maps are cleared last, after the views have released their data.
            Program.TraceOutput2TPI.Clear();
            Program.MainOutput = null;
            Program.TraceOutput2TracePath.Clear();
        }

        /// <summary>
        /// Disposes and drops the five main views before the base close handling. It then resets
        /// the static state, so a later form does not reuse the previous configuration folders,
        /// progress form or log.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            ((System.ComponentModel.Component)traceView).Dispose();
            ((System.ComponentModel.Component)callTreeView).Dispose();
            ((System.ComponentModel.Component)callerCalleeView).Dispose();
            ((System.ComponentModel.Component)functionView).Dispose();
            ((System.ComponentModel.Component)summaryView).Dispose();
            traceView = null;
            callTreeView = null;
            callerCalleeView = null;
            functionView = null;
            summaryView = null;
            base.OnClosed(e);
            ResetStaticState();
        }

        /// <summary>
        /// Clears the static configuration paths, the progress form and the log so no later
        /// instance reuses them, then clears Program's own state.
        /// </summary>
        public static void ResetStaticState()  
        {
            loadProgressForm = null;
            traceLog = null;
            ConfigDataRootDirectory = null;
            ConfigDir = null;
            DefaultConfigDir = null;
            Program.ClearState();
        }

        /// <summary>
        /// Flips ShowHints and uses it as the namespace display option. The menu entry and toolbar
        /// button checks are kept in step, and ApplyUnitToViews is then called.
        /// </summary>
        private void ToggleOverlayOption(object sender, EventArgs e)
        {
            ShowHints = !ShowHints;
            menuEntry44.Checked = ShowHints;
            namespaceButton.Checked = ShowHints;
            FunctionDescriptor.Options.ShowNamespaces = ShowHints;
            ApplyUnitToViews();
        }

        /// <summary>
        /// Follows the same pattern for SkipWarnings, which here drives whether function signatures
        /// are shown.
        /// </summary>
        private void ToggleSecondOption(object sender, EventArgs e)
        {
            SkipWarnings = !SkipWarnings;
            layoutMenuItem.Checked = SkipWarnings;
            signaturesButton.Checked = SkipWarnings;
            FunctionDescriptor.Options.ShowSignatures = SkipWarnings;
            ApplyUnitToViews();
        }
    }
}
