/*
 * Drives a docked chart that breaks a selected trace into time bins. The chosen trace output sits
 * in the Tag of layerSelectMenu, and Program's lookup tables map it to its TraceProcessInfo. From
 * that info the code derives the full span in milliseconds, the bin centers and the axis formats.
 * Choosing a menu item clears the caches and resets Position, reloads the layer definition,
 * registers the info and profile filter in ProfileFilterRegistry, and resets the view. UpdateChart
 * turns the viewer's normalized viewport into milliseconds, queries events in that range and
 * passes them to DetailsView. Several methods read and reset the shared fields layerTop,
 * layerBottom, chartScale, Position and layerValues.
 */
namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Windows.Forms;
    using Infralution.Controls.VirtualTree;   
    using ChartDirector;
    using System.Globalization;
    using Pelreza.SpeedTrace.Migration;
    using Microsoft.VisualBasic;
    using Pelreza.SpeedTrace.TraceAnalyzer.Properties;
    using Pelreza.SpeedTrace.Migration.ProfileFilterV1_3;
    using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
    using WeifenLuo.WinFormsUI.Docking;
    using System.IO;
    using CI = System.Globalization.CultureInfo;
    using TraceViewer;

    public partial class LayerBreakDownView : DockContent, IClearable, ITraceView, ISegmentInfo
    {
        /// <summary>
        /// Chooses the unit suffix from the full trace span in milliseconds. Below 60,000 it uses
        /// seconds, below 3,600,000 minutes, and otherwise hours. For example, a 90,000 ms span
        /// takes the minutes.seconds.milliseconds suffix.
        /// </summary>
        private string AppendTimeUnit(string argumentsCSV)
        {
            string strRangeFormat;
            if (PixelsPerUnit < (1000 * 60))
                strRangeFormat = argumentsCSV + Resources.strTraceLabelTimeUnitsSecondsDotMilliseconds;
            else if (PixelsPerUnit < (1000 * 60 * 60))
                strRangeFormat = argumentsCSV + Resources.strTraceLabelTimeUnitsMinutesDotSecondsDotMilliseconds;
            else
                strRangeFormat = argumentsCSV + Resources.strTraceLabelTimeUnitsHoursDotMinutesDotSecondsDotMilliseconds;
            return strRangeFormat;
        }

        /// <summary>
        /// Puts the primary x axis on a date scale from left to right and picks the label detail
        /// from chartScale. Spans under 60,000 show milliseconds, spans under 3,600,000 show
        /// seconds, and anything longer shows hours and minutes. For example, chartScale 120,000
        /// gives hh:nn:ss. The right bound is returned unchanged.
        /// </summary>
        private double ConfigureValueAxis(double left, double right, XYChart c)
        {
            Axis axis = c.xAxis();
            // the date label formats
            axis.setDateScale(left, right);
            axis.setFormatCondition("align");

            // The thresholds are checked from smallest to largest, so the first match wins. Each
            // branch sets the format and then applies the date scale again.
            if ((chartScale) < 50 * 10)
            {
                axis.setLabelFormat("{value|hh:nn:ss.mms}");
                axis.setDateScale(left, right);
            }
            else if ((chartScale) < 50 * 100)
            {
                axis.setLabelFormat("{value|hh:nn:ss.mms}");
                axis.setDateScale(left, right);
            }
            else if ((chartScale) < 50 * 600)
            {
                axis.setLabelFormat("{value|hh:nn:ss.mms}");
                axis.setDateScale(left, right);
            }
            else if ((chartScale) < 1000 * 60)
            {
                axis.setLabelFormat("{value|hh:nn:ss.mms}");
                axis.setDateScale(left, right);
            }
            else if ((chartScale) < 60 * 1000 * 60)
            {
                axis.setLabelFormat("{value|hh:nn:ss}");
                axis.setDateScale(left, right);
            }
            else
            {
                axis.setLabelFormat("{value|hh:nn}");
                axis.setDateScale(left, right);
            }
            return right;
        }

        /// <summary>
        ///     Reformats the second XAxis depending on the current zoom level
        /// </summary>
        /// <param name="left">left bound of the current viewed  time range</param>
        /// <param name="right">right bound of the current viewed time range</param>
        /// <param name="c">the chart whose axis is formatted</param>
        /// <returns>the <see cref="System.DateTime"/> representation of the right bound.</returns>
        private DateTime ConfigureTimeAxis(DateTime left, DateTime right, XYChart c)
        {
            Axis axis = c.xAxis2();

            axis.setIndent(false);
            // A span under one second is widened to one second so the scale has a usable width.
            // The widened right bound is the value returned.
            if ((right - left).TotalSeconds < 1)
                right = right.AddSeconds(1);
            axis.setDateScale(left, right);

            // The conditions are registered from the coarsest to the finest threshold. The bare
            // "if" at the end supplies the fallback millisecond template, and the loop below
            // rewrites those labels.
            axis.setFormatCondition("if", 12 * 30 * 24 * 3600); // >1 year
            axis.setLabelFormat("{value|dd-MM-yyyy hh:nn:ss.mms}");

            axis.setFormatCondition("if", 24 * 3600 * 30); // >1 month
            axis.setMultiFormat(Chart.StartOfYearFilter(), "<*bold*>{value|dd-MM-yyyy<*/*>}"
                , Chart.AllPassFilter(), "{value|dd}-{value|MM} {value|hh:nn}");

            axis.setFormatCondition("if", 24 * 3600); // >1 day
            axis.setMultiFormat(Chart.StartOfYearFilter(), "<*bold*>{value|dd-MM-yyyy<*/*>}"
                , Chart.StartOfMonthFilter(), "<*bold*>{value|dd-MM<*/*>}");

            axis.setMultiFormat2(Chart.AllPassFilter(), "{value|hh:nn}");

            axis.setFormatCondition("if");
            axis.setMultiFormat2(Chart.AllPassFilter(), "{value|hh:nn:ss.mms}");

            // Layout must run first, because the ticks and labels read below only exist after the
            // axis has been laid out.
            c.layout();
            double[] dates = axis.getTicks();
            double lastDay = 0;
            for (int i = 0; i < dates.Length; i++)
            {
                string label1 = axis.getLabel(dates[i]);
                
                // A label that still equals the raw template came from the fallback format, so it
                // is rebuilt by hand here.
                if (!string.IsNullOrEmpty(label1) && label1 == "{value|hh:nn:ss.mms}") // this is a minor tick marker
                {
                    // The integer part of the tick is the major unit, and the fraction rounded to
                    // three digits is the sub-unit remainder. For example, a tick at 12.3456 gives
                    // major 12, minor 12.346 and a displayed text of "::346.00".
                    double major = Math.Floor(dates[i]);
                    double minor = Math.Round(dates[i], 3);
                    double minorDelta = minor - major;
                    string msDisplayed = string.Format("::{0:000.00}", minorDelta * 1000);
                    // Rounding can carry into the next unit. A tick at 12.9996 rounds minor to
                    // 13.000, giving a delta of 1.0. The carry moves major to 13 and sets the
                    // delta to zero.
                    if (msDisplayed == "::1000.00")
                    {
                        major++;
                        minorDelta = 0;
                    }
                    // Subtracting the delta leaves the whole-unit value, which is formatted
                    // without milliseconds.
                    string noMs = c.formatValue(minor - minorDelta, "{value|hh:nn:ss}");
                    string newLabel;
                    // Only the first tick of each major unit gets the full left-aligned time.
                    // Later ticks in the same unit show only the millisecond suffix.
                    if (major != lastDay)
                    {
                        if (minorDelta > 0)
                            newLabel = string.Format(
                                "<*block,halign=left*>{0}{1}<*/*>", noMs, msDisplayed
                                );
                        else
                            newLabel = string.Format(
                                "<*block,halign=left*>{0}<*/*>", noMs
                                );
                        lastDay = major;
                    }
                    else
                    {
                        newLabel = msDisplayed;
                    }
                    // addLabel places the rebuilt text at this tick value, in place of the
                    // template label.
                    axis.addLabel(dates[i], newLabel);
                }
            }
            return right;
        }

        /// <summary>
        ///     Computes the centers of the time bins between layerTop and layerBottom
        ///     and sets the full x range of the chart viewer.
        /// </summary>
        /// <returns>the start of the time range, 0 if there is no bin</returns>
        private double GenerateGridLines(double interval)
        {
            double timeStart = layerTop;
            double timeStop = layerBottom;
            // The bin count is the span divided by the bin width, rounded up. For example, a 1000
            // ms span with Position 300 gives 4 bins.
            int range = (int)Math.Ceiling((timeStop - timeStart) / Position);
            // When there are no bins, layerValues and the viewer's full range keep their previous
            // values.
            if (range <= 0) return 0;
            layerValues = new double[range];
            for (int i = 0; i < layerValues.Length; i++)
            {
                // Each entry is the midpoint of its bin, shifted back by LayerStartOffset. With
                // timeStart 0, an offset of 0 and Position 300, the values are 150, 450, 750 and
                // 1050.
                layerValues[i] = timeStart - LayerStartOffset + (double)i * Position + Position / 2.0;
            }
            if (layerValues.Length > 0)
                chartViewer.setFullRange("x", layerValues[0], layerValues[layerValues.Length - 1]);
            return timeStart;
        }

        private static bool IsAllFilter(string name)
        {
            // The name match ignores case and uses the current culture's lowercasing.
            return string.IsNullOrEmpty(name) || name.ToLower() == "servertime";
        }

        /// <summary>
        /// Queues a background update that uses the text and the selected
        /// index of the unit combobox.
        /// </summary>
        private void QueueBackgroundUpdate(WinChartViewer viewer)
        {
            // The combo box text and index are copied into the task at queue time, on the calling
            // thread. BuildImageMap then runs on a thread-pool thread with those stored values.
            BackgroundLoadState task = new BackgroundLoadState();
            task.Owner = this;
            task.unit = unitComboBox.Text; 
            task.mode = unitComboBox.SelectedIndex;
            bool res = ThreadPool.QueueUserWorkItem(new WaitCallback(task.BuildImageMap));
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        public void CleanUp(bool all = true)
        {
            isRefreshing = false;
            layerProvider = null;
            cachedValues = null;
            layerCache = null;
            // The handler is detached while the viewport is set back to the full range, so any
            // ViewPortChanged raised by these assignments does not reach OnViewPortChanged. It is
            // attached again afterwards.
            chartViewer.ViewPortChanged -= new WinViewPortEventHandler(OnViewPortChanged);
            chartViewer.ViewPortLeft = 0;
            chartViewer.ViewPortWidth = 1;
            chartViewer.ViewPortChanged += new WinViewPortEventHandler(OnViewPortChanged);
            // Passing false keeps the trace menu items, so SelectedTraceOutput can still resolve.
            // The flag is also passed on to DetailsView.
            if (all)
            {
                layerSelectMenu.DropDownItems.Clear();
            }
            DetailsView.CleanUp(all);
        }

        private static DateTime GetStartTime(TraceOutput traceOutput)
        {
            // The TraceProcessInfo stores times relative to the trace, and GetAbsoluteTime
            // converts them to wall-clock DateTime values.
            TraceProcessInfo tpi = Program.TraceOutput2TPI[traceOutput];
            return tpi.GetAbsoluteTime(tpi.RelativeStarttimeMS);
        }

        private DateTime GetEndTime(TraceOutput traceOutput)
        {
            TraceProcessInfo tpi = Program.TraceOutput2TPI[traceOutput];
            return tpi.GetAbsoluteTime(tpi.RelativeStoptimeMS);
        }

        private TraceOutput SelectedTraceOutput
        {
            get
            {
                // The selection counts only while the menu has items. CleanUp(true) clears the
                // items, which makes this property return null even if a Tag is still set.
                if (layerSelectMenu.DropDownItems.Count > 0)
                {
                    TracePathItem tag = layerSelectMenu.Tag as TracePathItem;
                    if (tag != null)
                    {
                        return tag.TraceOutput;
                    }
                }
                return null;
            }
        }

        /// <summary>
        ///     Queries Program.TraceOutput2TracePath for this views trace output.
        /// </summary>
        private string LayerName
        {
            get
            {
                if (this.SelectedTraceOutput == null)
                    return null;

                string path = Program.TraceOutput2TracePath[this.SelectedTraceOutput];
                return path;
            }
        }

        /// <summary>
        ///     gets TraceProcessInfo from actual trace path
        /// </summary>
        private TraceProcessInfo CurrentProfilerInfo
        {
            get 
            {
                // Lazily adopts the selected trace's info and resets the range to the whole trace.
                // layerProvider must be assigned before PixelsPerUnit is read, because
                // PixelsPerUnit reads this getter again and would otherwise recurse.
                if (layerProvider == null && SelectedProfilerInfo != null)
                {
                    layerProvider = SelectedProfilerInfo;
                    layerTop = 0;
                    layerBottom = PixelsPerUnit;
                    chartScale = PixelsPerUnit;
                    maxDurationSeconds = PixelsPerUnit;
                    GenerateGridLines(SampleCount / 1000d);
                    ProfileFilterRegistry.TraceProfilerInfo = CurrentProfilerInfo;
                }
                return layerProvider;
            }
            set 
            {
                // Assigning null does not keep the provider null while a trace is selected. The
                // PixelsPerUnit reads below go through the getter, which adopts
                // SelectedProfilerInfo again.
                layerProvider = value;
                layerTop = 0;
                layerBottom = PixelsPerUnit;
                chartScale = PixelsPerUnit;
                maxDurationSeconds = PixelsPerUnit;
                double u = GenerateGridLines(SampleCount / 1000d);

                ProfileFilterRegistry.TraceProfilerInfo = CurrentProfilerInfo;
            }
        }

        private TraceProcessInfo SelectedProfilerInfo
        {
            get
            {
                if (SelectedTraceOutput == null)
                    return null;

                return Program.TraceOutput2TPI[SelectedTraceOutput];
            }
        }

        /// <summary>
        ///     The new style to set the data
        /// </summary>
        /// <param name="data">the data to set</param>
        /// <param name="doEverything">flags whether to dispatch the intvertal selection event after updating or not</param>
        public void SetOutputData(TraceData data, bool doEverything)
        {
            try
            {
                // Any exception from storing the data, rebuilding the menu or refreshing is caught
                // and dropped, so the caller gets no signal.
                profileFilter = data;// neuer datensatz in view
                RebuildTraceMenu();                
                RefreshChart(null,null);
            }
            catch { }
        }
        
        /// <summary>
        ///     Creates TraceProcessInfo for the selected trace output
        /// </summary>
        /// <param name="updateView">passed on to the reset of the chart view</param>
        private void RebuildProfilerInfo(bool updateView)
        {
            // Clearing the provider first makes the CurrentProfilerInfo read below adopt the newly
            // selected trace and reset the range. The layer file is loaded before chartModel is
            // asked for its profile filter.
            layerProvider = null;
            if (SelectedTraceOutput == null)
            {
                return;
            }
            LoadLayerDefinition();

            // convert duration
            double relative_valuems = PixelsPerUnit * GetTimeUnitScale();

            TraceProcessInfo tpi = this.CurrentProfilerInfo;

            ProfileFilterRegistry.TraceProfilerInfo = tpi;

            ProfileFilter pf = chartModel.GetProfileFilter();
            ProfileFilterRegistry.SetProfileFilter(pf);

            // always do view layout so the thinhg redraws
            ResetChartView(updateView);
        }

        /// <summary>
        ///     Loads the layer definition file
        /// </summary>
        private void LoadLayerDefinition()
        {
            // Reads the analysis settings of the first target computer's first process only.
            if (SelectedTraceOutput.Project.TargetComputer[0].TargetProcess[0].Advanced.TraceAnalysis == null)
                return;

            string layerFile = null;
            string tryLayerFile = SelectedTraceOutput.Project.TargetComputer[0].TargetProcess[0].Advanced.TraceAnalysis.LayerDefinition;
            if (!string.IsNullOrEmpty(tryLayerFile))
            {
                // A path that exists is used as it is. Otherwise the resource placeholder in the
                // path is replaced with the application directory.
                if (File.Exists(tryLayerFile))
                {
                    layerFile = tryLayerFile;
                }
                else
                {
                    layerFile = tryLayerFile.Replace(Resources.strPatternInLayerMappingName, SpeedTraceConfiguration.AppDir);
                }
            }

            // When no path was set, layerFile stays null and File.Exists returns false, so nothing
            // is loaded.
            if (File.Exists(layerFile))
            {
                chartModel.LoadLayerFile(layerFile, false);
            }
        }

        /// <summary>
        /// Gets the max time of trace process item.
        /// </summary>
        /// <value>The <see cref="System.Double"/> of the trace data; 0 if item is <code>null</code>.</value>
        private double PixelsPerUnit
        {
            // Returns the full trace span in milliseconds, or 0 when no info is available. For
            // example, a trace with a 2.5 s span yields 2500.
            get
            {
                if (CurrentProfilerInfo == null)
                    return 0;

                TraceProcessInfo tpi = CurrentProfilerInfo;
                double result = (tpi.StopTime - tpi.StartTime).TotalMilliseconds;
                return result;
            }
        }

        /// <summary>
        ///     Handles the actually layout
        /// </summary>
        private void RefreshChart()
        {
            try
            {
                // Returns early when the handle cannot be created in time.
                if (!WaitForHandleCreated()) return;

                // Check if running in a separate thread
                if (InvokeRequired)
                {
                    // We're not in the UI thread, so we need to call invoke
                    Invoke(new System.EventHandler(UpdateChart), new object[2]);
                }
                else
                {
                    if (ProfileFilterRegistry.TraceProfilerInfo == null)
                    {
                        RebuildProfilerInfo(true);
                    }
                    UpdateChart(null, null);
                }
            }
            catch { }
        }

        /// <summary>
        ///     Check whether this view has been completely created.
        /// </summary>
        /// <returns></returns>
        private bool WaitForHandleCreated()
        {
            // A visible view polls Created up to 10 times with 50 ms pauses, so it waits about
            // half a second at most. Application.DoEvents pumps messages between checks, which can
            // run other event handlers.
            if (!Visible) return true; // no worries anyway so simply return true here

            int retry_count = 10;
            for (int i = 0; i < retry_count; i++)
            {
                if (Created)
                {
                    return true;
                }
                Application.DoEvents();
                Thread.Sleep(50);
            }
            if (!Created) return false;
            return true;
        }

        /// <summary>
        ///     Computes the current time offset.
        /// </summary>
        private double LayerStartOffset
        {
            get
            {
                if (CurrentProfilerInfo == null)
                    return 0;

                // Divides the relative start in milliseconds by the initialized time in seconds.
                // For example, a start of 2000 and an initialized time of 4000 give 500. An
                // initialized time of 0 produces infinity, or NaN when the start is also 0, rather
                // than an exception.
                double timeOffset = CurrentProfilerInfo.RelativeStarttimeMS / (CurrentProfilerInfo.RelativeInitializedTimeMS / 1000d);
                return timeOffset;
            }
        }

        private void UpdateChart(object sender, EventArgs e)
        {
            // custom ui: indicate that we're working
            TextMatcher.SetBusyIndicator(this);
            
            try
            {
                // The viewport fields are fractions of chartScale. With chartScale 60,000, a left
                // of 0.25 and a width of 0.5 give a start of 15,000 and a period of 30,000. Note
                // that right holds the width, not the end.
                double viewPortPeriodMs = chartViewer.ViewPortWidth * chartScale;
                double viewPortStartMs = chartViewer.ViewPortLeft * chartScale;
                double left = viewPortStartMs; double right = viewPortPeriodMs;
                
                // A zero or NaN width means there is no range to query. The finally block clears
                // the busy indicator again.
                if (double.IsNaN(right) || right == 0)
                {
                    TextMatcher.ClearBusyIndicator(this);
                    return;
                }

                // Adds the width to get the end, here 45,000, and then moves both bounds by the
                // trace offset.
                double maxRight = right + left;
                left += LayerStartOffset;
                maxRight += LayerStartOffset;
                if (Position == 0 || double.IsNaN(Position)) // no initial set it, so we will display it the first time
                {
                    // The bin width is about one hundredth of the visible span, at least 10. It is
                    // then rounded down to a multiple of 500, 100 or 10. A width of 123,456 gives
                    // 1234.56, which becomes 1000. A width of 30,000 gives 300.
                    Position = Math.Max(10, right / 100.0);
                    if (Position > 500)
                    {
                        Position = (int)Position / 500 * 500;
                    }
                    else if (Position > 100)
                    {
                        Position = (int)Position / 100 * 100;
                    }
                    else if (Position > 10)
                    {
                        Position = (int)Position / 10 * 10;
                    }
                }
                List<GroupNode3> counter_sample = GetEventsInRange(left, maxRight, Position);
                // The samples are kept in selectedSamples and also passed to the details view.
                selectedSamples = counter_sample;
                DetailsView.RefreshChart(counter_sample);
            }
            finally
            {
                TextMatcher.ClearBusyIndicator(this);
            }      
        }

        internal void SetViewZoom(double ms)
        {
            // The zoom is narrowed from double to float before it reaches chartModel.
            chartModel.SetViewZoom((float)ms);
        }

        public void LoadUiUpdate(object sender, EventArgs e)
        {
        }

        public void ProcessUnitChange(double multiplicator, string unitName)
        {
            string prefix = null;
            // A non-empty unit sets the minimum step to its multiplier. A null or empty unit
            // resets it to 0.
            if (!string.IsNullOrEmpty(unitName))
            {
                prefix = Resources.strDefaultPrefix;
                prefix += unitName + Resources.strDefaultPostfix;

                minimumStep = multiplicator;
            }
            else
            {
                minimumStep = 0;
            }
        }

        public bool LoadUiSettings(string appDir)
        {
            try
            {
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        /// <summary>
        /// Save UI State.
        /// Note that the appDir is used for saving of a table in a default config file
        /// </summary>
        /// <param name="appDir">
        /// None empty string shall save with or overwrite project default file
        /// Empty string shall save user values</param>
        public void SaveUiSettings(string appDir)
        {
            try
            {
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }

        public void ChangeColumnPolicy(ColumnAutoSizePolicy policy)
        {
        }

        private void ReloadLayers(object sender, EventArgs e)
        {
            // Resets the view and drops both caches before the profile filter is registered again.
            // This makes the refresh read the current layers instead of cached values.
            OnResetViewClick(null, null);
            cachedValues = null;
            layerCache = null;
            ProfileFilterRegistry.SetProfileFilter(chartModel.GetProfileFilter());
            RefreshChart();
            ApplyScaleText(null, null);

            List<ColumnDefinitions.ColumnType> columns = DetailsView.GetSelectedColumns();
            // When columns are selected, the details view shows columnRecords filtered by them.
            // Otherwise the details view refreshes its layer view.
            if (columns != null && columns.Count > 0)
            {
                List<GroupNode3> filtered = FilterByColumns(columnRecords, columns);
                DetailsView.RefreshChart(filtered);
            }
            else
            {
                DetailsView.RefreshLayer();
            }
            RefreshVisibleData(chartViewer);
            DrawBreakdownChart(chartViewPort, chartViewer);
        }

        private void RecomputeLayerBreakDown()
        {
            double left = chartViewer.ViewPortLeft; double totalMs = chartViewer.ViewPortWidth;
            // The viewport, bounds and bin centers are saved first so they can be restored.
            // layerValues must not be null here, because copying a null array into a List throws.
            List<double> backUp = new List<double>(layerValues);
            double min = layerTop;
            double max = layerBottom;
            try
            {
                // The full trace range is applied temporarily: the viewport spans 0 to 1 and the
                // bounds run from 0 to the whole span. The bins are then regenerated, queried and
                // drawn.
                chartViewer.ViewPortLeft = 0; chartViewer.ViewPortWidth = 1;
                layerTop = 0;
                layerBottom = PixelsPerUnit;
                double j = GenerateGridLines(SampleCount / 1000d);
                List<GroupNode3> counter_sample = QueryLayerSamples(layerTop, layerBottom, Position);
                RefreshVisibleData(chartViewer);
                DrawBreakdownChart(chartViewPort, chartViewer);
            }
            finally
            {
                // restore
                layerValues = backUp.ToArray();
                // Runs even when drawing fails. The saved zoom, bounds and bin centers are put
                // back, then queried and drawn again.
                layerTop = min; layerBottom = max;
                QueryLayerSamples(layerTop, layerBottom, Position);
                chartViewer.ViewPortLeft = left; chartViewer.ViewPortWidth = totalMs;// restore
                RefreshVisibleData(chartViewer);
                DrawBreakdownChart(chartViewPort, chartViewer);
            }
        }

        private void OnMenuItemClicked(object sender, EventArgs e)
        {
            ToolStripMenuItem clickedItem = sender as ToolStripMenuItem;
            SelectTraceMenuItem(clickedItem);
            
            visibleDuration = 0;
            // The clicked item's Tag becomes the menu Tag, which SelectedTraceOutput reads.
            layerSelectMenu.Tag = sender is ToolStripItem ? ((ToolStripItem)sender).Tag : null;
            // unset, otherwise it's not update
            cachedValues = null;
            layerValues = null;
            valueCache.Clear();
            layerCache = null;
            // A zero Position makes UpdateChart pick a new bin width for the newly selected trace.
            Position = 0;
            RebuildProfilerInfo(false);
            OnResetViewClick(null, null);
            // Hides the other views once this view has been reset.
            MainForm.Instance.HideViewsExcept(this);
        }
    }
}
