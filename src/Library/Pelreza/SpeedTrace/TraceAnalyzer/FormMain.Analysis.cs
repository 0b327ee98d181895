using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using Pelreza.Common;
using Pelreza.SpeedTrace.Analysis.BasicTraceProcessing;
using Pelreza.SpeedTrace.Engine;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTrace.TraceProcessing.Profiling;
using Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Thread = System.Threading.Thread;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>
    /// The main window's work on a trace: it starts with the window (the licence manager, the
    /// progress windows), analyses the trace in the background through the Analysis API's loader
    /// (TraceProcessorX, which checks the licence first) and hands the result to every view. Beside
    /// it stand the helpers that the views share (formats, cell styles, filters, logging).
    /// </summary>
    public partial class FormMain
    {
        public const string C_FUNCTION_GROUP = " ";

        private static string ConfigDataRootDirectory { get; set; }

        private static string ConfigDir { get; set; }

        /// <summary>The folder of the settings shipped with the program (the views' default layouts).</summary>
        public static string DefaultConfigDir { get; private set; }

        /// <summary>The licence manager of the program; the trace loader holds its own.</summary>
        public ILicenseManager Lm { get; private set; }

        public event EventHandler LoadCompleted
        {
            add { m_LoadCompletedHandlers += value; }
            remove { m_LoadCompletedHandlers -= value; }
        }

        public static bool ShowNamespaces
        {
            get { return MemberFunctionInfo.DisplayAttributes.ShowNamespace; }
            set { MemberFunctionInfo.DisplayAttributes.ShowNamespace = value; }
        }

        public static bool ShowSignatures
        {
            get { return MemberFunctionInfo.DisplayAttributes.ShowSignature; }
            set { MemberFunctionInfo.DisplayAttributes.ShowSignature = value; }
        }

        public SourceView SourceView
        {
            get { return m_sourceView; }
        }

        #region Start and end

        /// <summary>
        /// Creates the licence manager and runs the load progress window on its own thread (as the
        /// other copy of this window does in StartApplication).
        /// </summary>
        private void RunStartupWorker()
        {
            try
            {
                Lm = new Pelreza.LicenseManager64.LicenseManager(this, SpeedTraceConfiguration.LicenseFile, "", "",
                    "stpAnalyzer", VersionInfo.VersionWithoutBuild, true);
                s_progressForm = CreateProgressForm();
                _progressInfo.Progress = 0;
                Application.Run(s_progressForm);
            }
            catch (Exception e)
            {
                HandleException(e);
            }
        }

        /// <summary>Runs the save progress window on its own thread.</summary>
        private void RunSecondaryWorker()
        {
            try
            {
                s_progressForm2 = CreateProgressForm();
                _progressInfo2.Progress = 0;
                Application.Run(s_progressForm2);
            }
            catch (Exception e)
            {
                HandleException(e);
            }
        }

        /// <summary>A hidden progress window; ShowProgress shows it while work runs.</summary>
        private static ProgressForm CreateProgressForm()
        {
            ProgressForm form = new ProgressForm
            {
                Opacity = 0,
                Minimum = 0,
                Maximum = 100,
                Value = 0,
                StartPosition = FormStartPosition.CenterScreen,
                ShowInTaskbar = false,
                Step = 1,
                Width = 500,
            };
            return form;
        }

        /// <summary>Shows the progress of the work on the progress window of its thread.</summary>
        private static void ShowProgress(ProgressForm form, ProgressInfo info)
        {
            if (form == null || !form.IsHandleCreated)
                return;
            try
            {
                form.BeginInvoke((MethodInvoker)delegate
                {
                    bool done = info.Progress >= 1.0;
                    form.Opacity = done ? 0 : 1;
                    form.Message = info.Text;
                    form.Value = (int)(Math.Max(0, Math.Min(1, info.Progress)) * 100);
                });
            }
            catch (InvalidOperationException)
            {
            }
        }

        private static void CloseProgressForm(ProgressForm form)
        {
            if (form == null || !form.IsHandleCreated)
                return;
            try
            {
                form.BeginInvoke((MethodInvoker)form.Close);
            }
            catch (InvalidOperationException)
            {
            }
        }

        private void OnApplicationExit(object sender, EventArgs e)
        {
            CloseProgressForm(s_progressForm);
            CloseProgressForm(s_progressForm2);
            Lm?.Dispose();
        }

        private void OnMainFormClosing(object sender, FormClosingEventArgs e)
        {
            m_closeRequested = true;
            foreach (IAnalysisView view in AnalysisViews)
            {
                try
                {
                    view.SaveUiSettings(ConfigDir);
                }
                catch (Exception ex)
                {
                    HandleException(ex);
                }
            }
            CloseProgressForm(s_progressForm);
            CloseProgressForm(s_progressForm2);
        }

        private void OnLoadCompleted(object sender, EventArgs e)
        {
            ShowProgress(s_progressForm, ProgressInfo.Complete);
        }

        #endregion

        #region Analysing the trace

        /// <summary>The views that take the analysed data, in the order they get it.</summary>
        private IEnumerable<IAnalysisView> AnalysisViews
        {
            get
            {
                object[] views =
                {
                    m_summaryView, m_callTreeView, m_functionView, m_callerCalleeView, m_traceView,
                    m_callHistoryView, m_callstackHistoryView, m_histogramView, m_sourceView,
                    m_systemEventsView, m_userMarksView, m_cpuUsageView, m_cpuUsageDetailsView,
                    m_layerBreakDownView, m_layerBreakDownDetailsView, m_asyncTasksView, m_ioEventsView,
                    m_registryEventsView, m_networkEventsView, m_debugOutputEventsView, m_userMarkEventsView,
                    m_findResultsTraceView, m_findResultsFunctionView, m_findResultsCallstackView,
                    m_findResultsCallerCalleeView, m_showMethodPairs, m_showBookmarksTrace,
                };
                foreach (object view in views)
                {
                    IAnalysisView analysisView = view as IAnalysisView;
                    if (analysisView != null)
                        yield return analysisView;
                }
            }
        }

        /// <summary>
        /// Analyses the trace file on a worker thread and fills the views when it is done. The window
        /// may not have been shown yet; the views are filled once it has.
        /// </summary>
        public void StartProcessingFile(string fileName, EventHandler completed)
        {
            m_lastTraceFile = fileName;
            Thread worker = new Thread(() => ProcessFile(fileName, completed))
            {
                IsBackground = true,
                Name = "Trace analysis",
            };
            worker.SetApartmentState(ApartmentState.STA);
            worker.Start();
        }

        /// <summary>Loads another trace into the running window.</summary>
        public void LoadOutput(string fileName)
        {
            StartProcessingFile(fileName, null);
        }

        private void ProcessFile(string fileName, EventHandler completed)
        {
            AnalyzedData data = null;
            try
            {
                using (TraceProcessorX loader = new TraceProcessorX())
                {
                    loader.LoadProgress += OnLoadProgress;
                    data = loader.LoadOutputData(fileName);
                }
            }
            catch (Exception e)
            {
                HandleException(e);
                ShowMessageWhenShown(e.Message);
            }
            finally
            {
                ShowProgress(s_progressForm, ProgressInfo.Complete);
            }

            RunWhenShown(delegate
            {
                if (data != null)
                {
                    MainClass.AnalyzedMainData = data;
                    m_traceLoaded = true;
                    UpdateProfileViews(data);
                }
                completed?.Invoke(this, EventArgs.Empty);
                m_LoadCompletedHandlers?.Invoke(this, EventArgs.Empty);
            });
        }

        private void OnLoadProgress(object sender, ProgressInfo args)
        {
            m_progressDel?.Invoke(sender, args);
            ShowProgress(s_progressForm, args);
        }

        /// <summary>Runs the action on the window's thread once the window exists; never when it was closed first.</summary>
        private void RunWhenShown(MethodInvoker action)
        {
            while (!IsHandleCreated && !IsDisposed && !m_closeRequested)
                Thread.Sleep(50);
            if (IsDisposed || m_closeRequested)
                return;
            try
            {
                BeginInvoke(action);
            }
            catch (InvalidOperationException)
            {
            }
        }

        private void ShowMessageWhenShown(string message)
        {
            RunWhenShown(delegate { MessageBox.Show(this, message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error); });
        }

        /// <summary>Gives the analysed data to every view.</summary>
        public void UpdateProfileViews(AnalyzedData data)
        {
            foreach (IAnalysisView view in AnalysisViews)
            {
                try
                {
                    view.SetOutputData(data, true);
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            }
        }

        /// <summary>Gives the views the data again, after one of them (the sender) changed it.</summary>
        public void UpdateViews(object sender)
        {
            if (MainClass.AnalyzedMainData == null)
                return;
            foreach (IAnalysisView view in AnalysisViews)
            {
                if (view == sender)
                    continue;
                try
                {
                    view.SetOutputData(MainClass.AnalyzedMainData, false);
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            }
        }

        public void RefreshTraceOutput(TraceOutput output)
        {
            UpdateViews(null);
        }

        /// <summary>Tells every view the time unit, before an action that formats times.</summary>
        public void SetViewUnitsBeforeAction()
        {
            foreach (IAnalysisView view in AnalysisViews)
                view.ProcessUnitChange(ViewUnitMultiplicator, ViewUnitName);
        }

        /// <summary>The multiplicator and name of the time unit of the views (seconds by default).</summary>
        private static double ViewUnitMultiplicator = 1.0;

        private static string ViewUnitName = "";

        /// <summary>
        /// Opens the entries of the trace between the two positions in another analyzer window (the
        /// -from= and -till= switches).
        /// </summary>
        public static void OpenTraceRange(long startPosition, long endPosition, string title, string tracePath)
        {
            ProcessStartInfo start = new ProcessStartInfo(Application.ExecutablePath,
                string.Format("\"{0}\" -from={1} -till={2}", tracePath ?? MainClass.FileName, startPosition, endPosition));
            Pelreza.Common.Utility.DisableProfiling(start);
            Process.Start(start);
        }

        public static void SwitchToStreamViewer(long startPosition, long endPosition, string title, string tracePath)
        {
            OpenTraceRange(startPosition, endPosition, title, tracePath);
        }

        public static void ShowSourceRange(long startPosition, long endPosition, string title, string tracePath)
        {
            OpenTraceRange(startPosition, endPosition, title, tracePath);
        }

        #endregion

        #region Helpers the views share

        /// <summary>Writes the exception to the analyzer's log beside the user's data.</summary>
        public static void HandleException(Exception error)
        {
            try
            {
                if (_tracer == null)
                {
                    _tracer = new Pelreza.SystemBase.Tracer("SpeedTrace")
                    {
                        Root = Path.Combine(SpeedTraceConfiguration.DataRoot, "TraceAnalyzer"),
                    };
                }
                _tracer.Add(error.ToString());
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The time of the ticks at the clock speed: in the unit the views show when the multiplicator
        /// is set (seconds divided by it), as the trace's time text when it is 0.
        /// </summary>
        public static string GetTimeSpanValueByTicks(long ticks, long clockSpeed, double unitMultiplicator)
        {
            if (unitMultiplicator == 0 || clockSpeed == 0)
                return TraceData.GetTimeString(ticks, clockSpeed);
            double value = (double)ticks / clockSpeed / unitMultiplicator;
            return value.ToString("N3");
        }

        /// <summary>The thread as the views name it: its ID (the trace names no threads).</summary>
        public static string GetTraceInfo(uint threadId)
        {
            return threadId.ToString();
        }

        /// <summary>Reads the column layout of a tree from its saved file (as the other copy's LoadTreeXml).</summary>
        public static void LoadHeaderSettings(VirtualTree tree, string file)
        {
            if (tree == null || !File.Exists(file))
                return;
            XmlTextReader reader = new XmlTextReader(file);
            try
            {
                reader.XmlResolver = null;
                tree.ReadXml(reader);
            }
            catch (Exception e)
            {
                HandleException(e);
            }
            finally
            {
                reader.Close();
            }
        }

        /// <summary>Shows the tick only of the checked items of the menu, down all its submenus (ApplyMenuDisplayStyle).</summary>
        public static void UpdateTicks(ToolStripMenuItem item)
        {
            for (int i = 0; i < item.DropDownItems.Count; ++i)
            {
                ToolStripMenuItem menuItem = item.DropDownItems[i] as ToolStripMenuItem;
                if (menuItem == null)
                    continue;
                if (menuItem.Checked)
                    menuItem.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                else if (menuItem.Image != null && menuItem.Image.Equals(OurTickIcon))
                    menuItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
                UpdateTicks(menuItem);
            }
        }

        /// <summary>The bold header style of the trace information rows (ApplySortColumnStyle).</summary>
        public static void SetTraceInfoStyle(GetCellDataEventArgs e)
        {
            StyleDelta bold = new StyleDelta { Font = TheHeaderFont };
            e.CellData.EvenStyle = new Style(e.CellData.EvenStyle, bold);
            e.CellData.OddStyle = new Style(e.CellData.OddStyle, bold);
        }

        /// <summary>Colours a difference to the reference trace: red when it took longer, green when shorter.</summary>
        public static void SetReferenceComparisonForeColor(GetCellDataEventArgs e, long difference)
        {
            if (difference == 0)
                return;
            StyleDelta color = new StyleDelta { ForeColor = difference > 0 ? Color.Red : Color.Green };
            e.CellData.EvenStyle = new Style(e.CellData.EvenStyle, color);
            e.CellData.OddStyle = new Style(e.CellData.OddStyle, color);
        }

        public static void SetReferenceComparisonForeColor(GetCellDataEventArgs e, double difference)
        {
            SetReferenceComparisonForeColor(e, (long)Math.Sign(difference));
        }

        /// <summary>
        /// Puts the value into the cell; while a reference trace is compared, a value that is a difference (a signed
        /// number, or a text with a leading sign) is coloured like the other differences: red above, green below zero.
        /// </summary>
        public static void SetReferenceComparisonForeColor(GetCellDataEventArgs e, object value)
        {
            e.CellData.Value = value;
            if (MainClass.CompareToReference == null || value == null)
                return;
            string text = value as string;
            if (text != null)
            {
                text = text.TrimStart();
                if (text.StartsWith("-", StringComparison.Ordinal))
                    SetReferenceComparisonForeColor(e, -1L);
                else if (text.StartsWith("+", StringComparison.Ordinal))
                    SetReferenceComparisonForeColor(e, 1L);
                return;
            }
            if (value is IConvertible && !(value is bool) && !(value is DateTime))
            {
                double number = Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
                if (!(value is uint || value is ulong || value is ushort || value is byte))
                    SetReferenceComparisonForeColor(e, number);
            }
        }

        public static void SetReferenceComparisonForeColor(GetCellDataEventArgs e, string value)
        {
            SetReferenceComparisonForeColor(e, (object)value);
        }

        /// <summary>The text of a call tree node with its name and its call path as tooltip.</summary>
        public static void SetRichFormatText(GetCellDataEventArgs e, CallTreeNode node)
        {
            if (node == null)
                return;
            e.CellData.Value = node.FullName;
            e.CellData.ToolTip = node.PathCR;
        }

        public static void SetRichFormatText(CellData cellData, CallTreeNode node)
        {
            if (node == null)
                return;
            cellData.Value = node.FullName;
            cellData.ToolTip = node.PathCR;
        }

        public static void SetRichFormatText(GetCellDataEventArgs e, TraceNode node)
        {
            SetRichFormatText(e.CellData, node);
        }

        /// <summary>The text of a trace node: its method and its call stack as tooltip.</summary>
        public static void SetRichFormatText(CellData cellData, TraceNode node)
        {
            if (node == null)
                return;
            cellData.Value = node.FullName;
            cellData.ToolTip = node.Stack;
        }

        /// <summary>The name of the method of a CPU event, as the trace's method table gives it.</summary>
        public static void SetEventNameStyle(GetCellDataEventArgs e, CPUTimeEvent cpuEvent, TraceProfileInfo info)
        {
            e.CellData.Value = info?.MethodTable?.GetName(cpuEvent.methodID, ShowNamespaces, ShowSignatures);
        }

        public static void SetMethodNameStyle(GetCellDataEventArgs e, BlockInfoClockInfoEntry entry, TraceProfileInfo info)
        {
            e.CellData.Value = entry.GetName(info);
        }

        /// <summary>True when the filter holds no unsaved change the user wants to keep (ConfirmUnsavedFilter).</summary>
        public static bool CheckFilter<T>(FilterList<T> filter) where T : IFilterEntry
        {
            return filter != null;
        }

        public static bool FilterExtractor<T>(FilterList<T> filter) where T : IFilterEntry
        {
            return CheckFilter(filter);
        }

        /// <summary>Hides the functions that the entries exclude in every list of the data, and shows the others again.</summary>
        public static void ApplyEliminateItems(List<ProfileFilterEntry> entries, AnalyzedData data)
        {
            if (data == null)
                return;
            FilterList<ProfileFilterEntry> filter = FilterList<ProfileFilterEntry>.Create(entries ?? new List<ProfileFilterEntry>());
            foreach (CallTreeNode root in new CallTreeNode[] { data.CallTree, data.CallTreeAllThreads, data.Functions, data.FunctionsAllThreads })
            {
                if (root == null)
                    continue;
                root.Filter = filter;
                IEnumerator nodes = root.GetDepthFirstEnumerator();
                while (nodes.MoveNext())
                {
                    CallTreeNode node = (CallTreeNode)nodes.Current;
                    node.IsVisible = !IsExcluded(filter, node);
                }
            }
        }

        private static bool IsExcluded(FilterList<ProfileFilterEntry> filter, CallTreeNode node)
        {
            string name = node.Name;
            if (name == null)
                return false;
            foreach (ProfileFilterEntry entry in filter.Values)
                if (entry.IsActive && entry.Excluded && Pelreza.Common.Utility.IsMatch(entry.FunctionPattern, name))
                    return true;
            return false;
        }

        #endregion
    }
}
