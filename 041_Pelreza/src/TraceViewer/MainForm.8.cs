/*
 * Builds the window title for the loaded trace, drives zoom across the menu items, the slider and
 * all views, caches event data for a time range, and relays chart values, selections and range
 * changes to the four chart windows (cpuUsageView, layerBreakDownView, systemEventsView,
 * userMarksView). Zoom state lives in PercentageZoom. The zoom menu handlers and the slider
 * handler each update it and then call ApplyZoom, which pushes the factor to every view.
 * SyncSliderFromZoom moves the slider without re-entering the slider handler. GetCachedMetrics
 * keeps the last complete result in viewState and layoutState, and many relay methods swallow
 * exceptions thrown by the target view.
 */
namespace TraceViewer
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using WeifenLuo.WinFormsUI.Docking;

    using AnalysisTraceOutput = Pelreza.SpeedTrace.Migration.TraceOutputV1_3.TraceOutput;
    using Controls = System.Windows.Forms;

    public partial class MainForm : System.Windows.Forms.Form
    {
        #region Trace title
        /// <summary>
        /// This function will get the 'name of trace loaded' property
        /// </summary>
        /// <returns> name to trace loaded</returns>
        public static string GetWindowTitle(uint currentTraceIndex)
        {
            // Any exception while reading the trace metadata, including from the indexer or list
            // accesses below, makes the title an empty string instead of propagating.
            try
            {

                // Index 0 means no trace is selected, so the localized "not loaded" text is
                // returned.
                if (currentTraceIndex == 0)
                    return global::Res.GetString(Res.tracenotloaded);


                AnalysisTraceOutput currentTraceOutput = null;
                TraceProcessInfo tpi;
                if (Program.AnalyzedMainData == null)
                    return "";
                string currentTraceFileName = Program.InputFile;

                // The database may hold a file name per trace index; a null or empty result falls
                // back to Program.InputFile.
                string newTraceFileName = Program.AnalyzedMainData.dbHelper.GetTraceFileName(currentTraceIndex);
                if (!string.IsNullOrEmpty(newTraceFileName))
                {
                    currentTraceFileName = newTraceFileName;
                }
                // The output is looked up by file path; an unknown path gives an empty title.
                currentTraceOutput = Program.FindOutputByPath(currentTraceFileName);
                if (currentTraceOutput == null)
                    return "";

                // A missing process info entry also ends in an empty title, either through the
                // null check below or through the catch if the lookup throws.
                tpi = Program.TraceOutput2TPI[currentTraceOutput];
                if (tpi == null)
                    return System.String.Empty;

                String currentTraceFileShortName = Path.GetFileName(currentTraceFileName);


                System.DateTime currentTraceDateTime = tpi.CreatedDate;

                // Only the first target computer and its first process are used; an empty name is
                // replaced by the resource default, and empty lists throw into the catch.
                string traceProcess = currentTraceOutput.Project.TargetComputer[0].TargetProcess[0].Name;
                if (string.IsNullOrEmpty(traceProcess))
                    traceProcess = global::Res.GetString(Res.ResTraceName);

                // The PID is appended in parentheses, e.g. "app.exe" with PID "1234" becomes
                // "app.exe (1234)".
                if (!string.IsNullOrEmpty(currentTraceOutput.TraceItems.PID))
                {
                    string pid = currentTraceOutput.TraceItems.PID;

                    traceProcess += " (" + pid + ")";


                }

                // The format resource receives the process label, the creation time and the file
                // name without directory, in that argument order.
                string traceDisplayName = string.Format(global::Res.GetString(Res.ResTotalTracingTime), traceProcess, currentTraceDateTime, currentTraceFileShortName);

                return traceDisplayName;
            }
            catch
            {
                return "";
            }
        }

        #endregion

        #region Event Handler

        /// <summary>
        /// This function will called when the item is drawing, it helps to change the font of the item to the bold font.
        /// </summary>
        /// <param name="e">the data to the callout is drawing</param>
        public static void ApplySortColumnStyle(Infralution.Controls.VirtualTree.GetCellDataEventArgs e)
        {
            // The delta is layered on top of the existing even and odd styles, so every other
            // style setting of the cell is kept.
            Infralution.Controls.StyleDelta bold = new Infralution.Controls.StyleDelta();
            bold.Font = MainForm.BoldFont;
            // Every column becomes bold, but only non-sort columns get the light gray background,
            // so the sort column keeps its normal background and stands out.
            if (e.Column != e.Row.Tree.SortColumn) bold.BackColor = Color.LightGray;
            e.CellData.EvenStyle = new Infralution.Controls.Style(e.CellData.EvenStyle, bold);
            e.CellData.OddStyle = new Infralution.Controls.Style(e.CellData.OddStyle, bold);
        }
        /// <summary>
        /// Opens the optimization dialog and, if it is confirmed, loads the chosen rules into the analyzed data.
        /// </summary>
        /// <param name="sender">the data for who invoke this method</param>
        /// <param name="e">the data for the event</param>
        private void OnOpenDialog(object sender, System.EventArgs e)
        {
            // Without analyzed data there is no rule store to edit, so the dialog is not opened.
            if (Program.AnalyzedMainData == null)
                return;


            OptimizationDialog ito = new OptimizationDialog(Program.AnalyzedMainData.RuleStore);
            DialogResult dr = ito.ShowDialog();
            if (dr != DialogResult.OK)
                return;

            // The wait cursor covers only the rule loading; a cancelled dialog returns before it
            // is set.
            BusyIndicator.SetWaitCursor(this);

            OptimizationRuleForm.LoadRules(ito.Rules, Program.AnalyzedMainData);

            BusyIndicator.RestoreCursor(this);
        }

        /// <summary>
        /// Shows the thread stack viewer, passes it the scale and the process, and refreshes the chart windows.
        /// </summary>
        /// <param name="scale">the scale factor.</param>
        /// <param name="process">the process to show.</param>
        internal void ShowDockedView(double scale, TraceProcessInfo process)
        {
            // A viewer that already belongs to a dock panel is shown in place, and a missing pane
            // first resets DockState to Unknown. On first use it is docked into dockPanel.
            if (threadStackViewer.DockPanel != null)
            {
                if (threadStackViewer.Pane == null)
                    threadStackViewer.DockState = DockState.Unknown;
                threadStackViewer.Show();
            }
            else
                threadStackViewer.Show(dockPanel);
            threadStackViewer.Activate();
            // The scale and process are passed after activation; the chart windows are then
            // repainted with Refresh.
            threadStackViewer.ChangePercentage(scale, process);

            Controls.Form[] forms = new Controls.Form[] { layerBreakDownView, cpuUsageView, systemEventsView, userMarksView, callHistoryView, callstackHistoryView };
            foreach (Controls.Form form in forms)
            {
                form.Refresh();
            }
        }
        /// <summary>
        /// When the menu item "Zoom Out" is clicked, this function will called then the percentage component will zoom out
        /// </summary>
        /// <param name="sender">the data for who invoke this method</param>
        /// <param name="e">the data for the event</param>
        private void OnZoomOut(object sender, System.EventArgs e)
        {
            // Steps down by 0.1 and clamps at 0.5, e.g. 0.55 becomes 0.45 and then 0.5.
            this.PercentageZoom -= 0.1;
            this.PercentageZoom = Math.Max(0.5, this.PercentageZoom);
            ApplyZoom();
            SyncSliderFromZoom();
        }
        /// <summary>
        /// When the menu item "Zoom In" is clicked, this function will called then the percentage component will zoom in
        /// </summary>
        /// <param name="sender">the data for who invoke this method</param>
        /// <param name="e">the data for the event</param>
        private void OnZoomIn(object sender, System.EventArgs e)
        {
            // Steps up by 0.1 and clamps at 2.0, e.g. 1.95 becomes 2.05 and then 2.0.
            this.PercentageZoom += 0.1;
            this.PercentageZoom = Math.Min(2.0, this.PercentageZoom);
            ApplyZoom();
            SyncSliderFromZoom();
        }
        /// <summary>
        /// Maps zoom to slider position piecewise: 0.5 to 1.0 maps linearly onto 0 to 50, and 1.0
        /// to 2.0 onto 50 to 100. For example 0.7 gives 20 and 1.5 gives 50 + 50/100*50 = 75. The
        /// int cast truncates, so a value like 19.99 from repeated 0.1 steps becomes 19.
        /// </summary>
        private void SyncSliderFromZoom()
        {
            double sliderPos = 0;
            if (this.PercentageZoom < 1.0)
            {
                sliderPos = 100 * this.PercentageZoom - 50;
            }
            else
            {
                sliderPos = 50 + (100 * this.PercentageZoom - 100) / 100 * 50;

            }

            // The handler is detached while Value is set, so OnSliderValueChanged does not
            // recompute PercentageZoom from the truncated integer and apply zoom a second time.
            this.zoomTrackBar.ValueChanged -= new EventHandler(this.OnSliderValueChanged);
            this.zoomTrackBar.Value = (int)sliderPos;
            this.zoomTrackBar.ValueChanged += new EventHandler(this.OnSliderValueChanged);

        }
        /// <summary>
        /// Inverse of SyncSliderFromZoom: positions 0 to 50 map to 0.5 to 1.0 and 50 to 100 map to
        /// 1.0 to 2.0. For example 20 gives (50+20)/100 = 0.7, and 75 gives (100 + 25/50*100)/100 =
        /// 1.5.
        /// </summary>
        private void OnSliderValueChanged(object sender, EventArgs e)
        {
            double sliderPos = this.zoomTrackBar.Value;
            if (sliderPos < 50)
            {
                this.PercentageZoom = (50 + sliderPos) / 100;

            }
            else
            {
                this.PercentageZoom = (100 + (sliderPos - 50) / 50 * 100) / 100;

            }
            this.ApplyZoom();
        }
        /// <summary>
        /// The status label shows the percentage with at most one decimal (1.5 → "150%", 0.455 →
        /// "45.5%"). The same factor then goes to every view, through ScaleTree for tree-based
        /// views and ScaleView for the others.
        /// </summary>
        private void ApplyZoom()
        {
            this.statusLabel.Text = (PercentageZoom * 100).ToString("0.#") + "%";
            this.summaryView.ScaleView(this.PercentageZoom);
            this.functionView.ScaleView(this.PercentageZoom);
            this.callerCalleeView.ScaleView(this.PercentageZoom);
            this.callHistoryView.ScaleTree(this.PercentageZoom);
            this.callstackHistoryView.ScaleTree(this.PercentageZoom);
            this.callTreeView.ScaleView(this.PercentageZoom);
            this.cpuUsageView.ScaleView(this.PercentageZoom);
            this.findResultsCallerCalleeView.ScaleTree(this.PercentageZoom);
            this.findResultsCallstackView.ScaleTree(this.PercentageZoom);
            this.findResultsFunctionView.ScaleTree(this.PercentageZoom);
            this.findResultsTraceView.ScaleTree(this.PercentageZoom);
            this.histogramView.ScaleView(this.PercentageZoom);
            this.layerBreakDownView.ScaleView(this.PercentageZoom);
            this.traceView.ScaleView(this.PercentageZoom);
            this.threadStackViewer.ScaleView(this.PercentageZoom);
            this.ioEventsView.ScaleView(this.PercentageZoom);
            this.asyncTasksView.ScaleView(this.PercentageZoom);
            this.registryEventsView.ScaleView(this.PercentageZoom);
            this.networkEventsView.ScaleView(this.PercentageZoom);
            this.debugOutputEventsView.ScaleView(this.PercentageZoom);
            this.userMarkEventsView.ScaleView(this.PercentageZoom);
            this.systemEventsView.ScaleView(this.PercentageZoom);
            this.userMarksView.ScaleView(this.PercentageZoom);
            this.layerBreakDownDetailsView.ScaleView(this.PercentageZoom);
            this.cpuUsageDetailsView.ScaleView(this.PercentageZoom);
        }
        /// <summary>
        /// Only forwards to the base implementation, so resizing adds no extra behavior here.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
        }

        /// <summary>
        /// Marks the form as changed.
        /// </summary>
        /// <param name="sender">the data for who invoke this method</param>
        /// <param name="e">the data for the event</param>
        private void MarkLoaded(object sender, System.EventArgs e)
        {
            // Only sets isDirty; the sender and event data are not used.
            isDirty = true;
        }
        #endregion
        #region utility functions

        /// <summary>
        /// This function will get the event data in the trace for the specified time range, reusing the last result when the request is the same.
        /// </summary>
        /// <param name="label">the trace label</param>
        /// <param name="startTicks">the start timestamp</param>
        /// <param name="endTicks">the end timestamp</param>
        /// <returns>the event data for the range</returns>
        internal AnalysisData GetCachedMetrics(string label, long startTicks, long endTicks)
        {
            // When the label and tick range equal the stored viewState, the previous layoutState
            // is returned without querying the views.
            LookupKey key = new LookupKey { Label = label, StartTicks = startTicks, EndTicks = endTicks };
            if (key.Equals(viewState))
                return layoutState;

            // Each field is filled by a different event view using the same label and range.
            AnalysisData data = new AnalysisData
            {
                Modules = ioEventsView.GetEventsInRange(label, startTicks, endTicks),
                Callstacks = networkEventsView.GetEventsInRange(label, startTicks, endTicks),
                Functions = registryEventsView.GetEventsInRange(label, startTicks, endTicks),
                Threads = debugOutputEventsView.GetEventsInRange(label, startTicks, endTicks),
                Markers = userMarkEventsView.GetEventsInRange(label, startTicks, endTicks)
            };
            // Only complete results are cached, so an incomplete result is queried again on the
            // next call with the same key.
            if (!data.IsIncomplete())
            {
                viewState = key;
                layoutState = data;
            }
            return data;
        }

        /// <summary>
        /// Brings the matching chart window to the front, unless one of them is already active, and passes the values to all chart windows.
        /// </summary>
        internal void UpdateCharts(List<double> values, string source = null, bool redraw = true)
        {
            // A chart window is brought forward only when none of the four charts is the active
            // content of its pane and there are values. The values, even null or empty, still
            // reach all four charts.
            if (!IsActiveDocumentPane())
            {
                if (values != null && values.Count > 0)
                {
                    ActivateChartFor(source);
                }
            }
            cpuUsageView.ShowValues(values, redraw);
            layerBreakDownView.SetValues(values, redraw);
            systemEventsView.ShowValues(values, redraw);
            userMarksView.SetValues(values, redraw);
        }

        private void ActivateChartFor(string source)
        {
            // The source is compared with StringTable entries. One entry selects the user marks
            // chart, four others select the system events chart, and any other source, including
            // null, selects the CPU usage chart.
            if (source == StringTable.ReadString(24675))
            {
                userMarksView.Activate();
            }
            else if (source == StringTable.ReadString(25767) || source == StringTable.ReadString(29078) || source == StringTable.ReadString(27252) || source == StringTable.ReadString(30545))
            {
                systemEventsView.Activate();
            }
            else
            {
                cpuUsageView.Activate();
            }
        }

        private bool IsActiveDocumentPane()
        {
            return IsActiveContent(cpuUsageView)
                || IsActiveContent(layerBreakDownView)
                || IsActiveContent(systemEventsView)
                || IsActiveContent(userMarksView);
        }

        private static bool IsActiveContent(DockContent content)
        {
            // Content that is null or not placed in a pane counts as inactive.
            if (content?.PanelPane == null)
                return false;
            return content.PanelPane.ActiveContent == content;
        }

        /// <summary>
        /// Brings the matching chart window to the front, unless one of them is already active, and passes the selection to all chart windows.
        /// </summary>
        internal void UpdateSelection(List<ChartPoint> points, string source = null)
        {
            // Uses the same activation rule as UpdateCharts, then passes the points, even when
            // null or empty, to all four charts.
            if (!IsActiveDocumentPane())
            {
                if (points != null && points.Count > 0)
                {
                    ActivateChartFor(source);
                }
            }
            cpuUsageView.UpdateSelection(points);
            layerBreakDownView.UpdateSelection(points);
            systemEventsView.UpdateSelection(points);
            userMarksView.UpdateSelection(points);
        }

        internal void SetScaleFactor(double factor)
        {
            // The factor goes only to the five event views, not to the chart windows.
            ioEventsView.SetTimeScale(factor);
            registryEventsView.SetTimeScale(factor);
            networkEventsView.SetTimeScale(factor);
            debugOutputEventsView.SetTimeScale(factor);
            userMarkEventsView.SetTimeScale(factor);
        }

        /// <summary>
        /// Passes a range change to every chart window except the one it came from.
        /// </summary>
        internal void RelayToOtherViews(object sender, string name, double start, double end, bool flag)
        {
            // Reference comparison skips the window that raised the change, so the range is not
            // echoed back to it. Each call has its own try, so a failure in one chart does not
            // stop the others.
            if (sender != (object)cpuUsageView)
            {
                try
                {
                    cpuUsageView.SyncRange(name, start, end, flag);
                }
                catch
                {
                }
            }
            if (sender != (object)layerBreakDownView)
            {
                try
                {
                    layerBreakDownView.SyncRange(name, start, end, flag);
                }
                catch
                {
                }
            }
            if (sender != (object)systemEventsView)
            {
                try
                {
                    systemEventsView.SyncRange(name, start, end, flag);
                }
                catch
                {
                }
            }
            if (sender != (object)userMarksView)
            {
                try
                {
                    userMarksView.SyncRange(name, start, end, flag);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Exceptions from the system events view are swallowed, so a failed update leaves that
        /// list unchanged without notifying the caller.
        /// </summary>
        internal void SetFunctionList(List<TraceEvent> items)
        {
            try
            {
                systemEventsView.SetFunctionList(items);
            }
            catch
            {
            }
        }

        internal void SetThreadList(List<TraceRecord> items)
        {
            try
            {
                systemEventsView.SetThreadList(items);
            }
            catch
            {
            }
        }

        internal void SetProcessList(List<RegistryTraceEvent> items)
        {
            try
            {
                systemEventsView.SetProcessList(items);
            }
            catch
            {
            }
        }

        internal void SetEventList(List<TraceSample> items)
        {
            try
            {
                systemEventsView.SetEventList(items);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Unlike the other list setters, markers go to the user marks chart.
        /// </summary>
        internal void SetMarkerList(List<SampleRecord> items)
        {
            try
            {
                userMarksView.SetMarkerList(items);
            }
            catch
            {
            }
        }

        /// <summary>
        /// All five event views load the same output inside one try, so an exception in one view
        /// skips the views after it.
        /// </summary>
        internal void LoadTraceOutput(AnalysisTraceOutput traceOutput)
        {
            try
            {
                ioEventsView.LoadTrace(traceOutput);
                networkEventsView.LoadTrace(traceOutput);
                registryEventsView.LoadTrace(traceOutput);
                debugOutputEventsView.LoadTrace(traceOutput);
                userMarkEventsView.LoadTrace(traceOutput);
            }
            catch
            {
            }
        }

        /// <summary>
        /// The delegate runs directly on the calling thread; nothing here dispatches through
        /// Control.Invoke.
        /// </summary>
        internal void InvokeOnUi(MethodInvoker action)
        {
            action.Invoke();
        }

        #endregion
        #region Properties

        /// <summary>
        /// Read-only pass-through to the workspace state.
        /// </summary>
        public FeatureGate TraceSession
        {
            get { return workspaceState.TraceSession; }
        }

        /// <summary>
        /// These static properties read and write DisplayOptions.Current, so their values are
        /// shared through that options object. The setters are private to this form.
        /// </summary>
        public static bool SkipWarnings
        {
            get { return DisplayOptions.Current.SkipWarnings; }
            private set { DisplayOptions.Current.SkipWarnings = value; }
        }

        public static bool ShowHints
        {
            get { return DisplayOptions.Current.ShowHints; }
            private set { DisplayOptions.Current.ShowHints = value; }
        }

        private static bool AutoSaveEnabled
        {
            get { return DisplayOptions.Current.AutoSaveEnabled; }
            set { DisplayOptions.Current.AutoSaveEnabled = value; }
        }

        /// <summary>
        /// The directory properties are thin wrappers over static fields, so their values are
        /// shared by every MainForm instance.
        /// </summary>
        private static string ConfigDataRootDirectory
        {
            get { return textResourceOne; }
            set { textResourceOne = value; }
        }

        private static string ConfigDir
        {
            get { return textResourceTwo; }
            set { textResourceTwo = value; }
        }

        public static string DefaultConfigDir
        {
            get { return textResourceThree; }
            private set { textResourceThree = value; }
        }

        /// <summary>
        /// The setter is private, so the source view can only be replaced from inside MainForm.
        /// </summary>
        public Pelreza.SpeedTrace.TraceAnalyzer.SourceView SourceView
        {
            get { return sourceView; }
            private set { sourceView = value; }
        }

        #endregion
    }
}
