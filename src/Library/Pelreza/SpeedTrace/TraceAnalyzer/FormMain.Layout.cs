using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTracePro.TraceAnalyzer;
using Pelreza.SpeedTracePro.TraceAnalyzer.Common;
using Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews;
using Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.CPUUsage;
using Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.LayerBreakDown;
using Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.SystemEvents;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>
    /// The controls of the main window: the dock panel with every view (created as 041 MainForm.13's
    /// Create*View do), the main menu with an entry per view, the tool strip and the status panel.
    /// The texts of the menus are the program's hidden texts.
    /// </summary>
    public partial class FormMain
    {
        private void ApplyInitialLayout()
        {
            SuspendLayout();
            components = new Container();
            dockPanel = new DockPanel { Dock = DockStyle.Fill, DocumentStyle = DocumentStyle.DockingWindow };

            CreateViews();

            menuStripMain = new MenuStrip { Name = "menuStripMain" };
            ToolStripMenuItem fileMenu = new ToolStripMenuItem { Name = "fileMenu" };
            ToolStripMenuItem openMenu = new ToolStripMenuItem { Name = "openMenu" };
            openMenu.Click += OnOpenTraceClick;
            ToolStripMenuItem exitMenu = new ToolStripMenuItem { Name = "exitMenu" };
            exitMenu.Click += (sender, e) => Close();
            fileMenu.DropDownItems.AddRange(new ToolStripItem[] { openMenu, new ToolStripSeparator(), exitMenu });

            ToolStripMenuItem viewMenu = new ToolStripMenuItem { Name = "viewMenu" };
            functionsToolStripMenuItem = ViewMenuItem("functionsToolStripMenuItem", m_functionView);
            callersCalleesToolStripMenuItem = ViewMenuItem("callersCalleesToolStripMenuItem", m_callerCalleeView);
            callTreeToolStripMenuItem = ViewMenuItem("callTreeToolStripMenuItem", m_callTreeView);
            callStackViewToolStripMenuItem = ViewMenuItem("callStackViewToolStripMenuItem", m_traceView);
            callHistoryToolStripMenuItem = ViewMenuItem("callHistoryToolStripMenuItem", m_callHistoryView);
            callstackHistoryToolStripMenuItem = ViewMenuItem("callstackHistoryToolStripMenuItem", m_callstackHistoryView);
            showMethodPairsToolStripMenuItem = ViewMenuItem("showMethodPairsToolStripMenuItem", m_showMethodPairs);
            showThreadInformationToolStripMenuItem = ViewMenuItem("showThreadInformationToolStripMenuItem", m_threadStackViewer);
            viewMenu.DropDownItems.AddRange(new ToolStripItem[]
            {
                functionsToolStripMenuItem, callersCalleesToolStripMenuItem, callTreeToolStripMenuItem,
                callStackViewToolStripMenuItem, callHistoryToolStripMenuItem, callstackHistoryToolStripMenuItem,
                showMethodPairsToolStripMenuItem, showThreadInformationToolStripMenuItem, new ToolStripSeparator(),
                ViewMenuItem("summaryView", m_summaryView), ViewMenuItem("sourceView", m_sourceView),
                ViewMenuItem("hexView", m_hexView), ViewMenuItem("histogramView", m_histogramView),
                ViewMenuItem("systemEventsView", m_systemEventsView), ViewMenuItem("userMarksView", m_userMarksView),
                ViewMenuItem("cpuUsageView", m_cpuUsageView), ViewMenuItem("cpuUsageDetailsView", m_cpuUsageDetailsView),
                ViewMenuItem("layerBreakDownView", m_layerBreakDownView),
                ViewMenuItem("layerBreakDownDetailsView", m_layerBreakDownDetailsView),
                ViewMenuItem("asyncTasksView", m_asyncTasksView), ViewMenuItem("ioEventsView", m_ioEventsView),
                ViewMenuItem("registryEventsView", m_registryEventsView), ViewMenuItem("networkEventsView", m_networkEventsView),
                ViewMenuItem("debugOutputEventsView", m_debugOutputEventsView),
                ViewMenuItem("userMarkEventsView", m_userMarkEventsView),
                ViewMenuItem("findResultsTraceView", m_findResultsTraceView),
                ViewMenuItem("showBookmarksTrace", m_showBookmarksTrace),
            });
            menuStripMain.Items.AddRange(new ToolStripItem[] { fileMenu, viewMenu });

            tsMain = new ToolStrip { Name = "tsMain" };
            tsPBarProgress = new ToolStripProgressBar { Name = "tsPBarProgress" };
            tsMain.Items.Add(tsPBarProgress);

            pnlBottomRight = new Panel { Dock = DockStyle.Bottom, Height = 24 };
            tbarSpeed = new TrackBar { Dock = DockStyle.Right, Minimum = 50, Maximum = 200, Value = 100, TickStyle = TickStyle.None };
            tbarSpeed.ValueChanged += (sender, e) => PercentageZoom = tbarSpeed.Value / 100.0;
            pnlBottomRight.Controls.Add(tbarSpeed);

            Controls.Add(dockPanel);
            Controls.Add(pnlBottomRight);
            Controls.Add(tsMain);
            Controls.Add(menuStripMain);
            MainMenuStrip = menuStripMain;
            // The theme goes to the dock panel and the main menu, so the menu must exist first.
            ApplyThemesWithTransparentMenuBar(dockPanel);
            ClientSize = new Size(1200, 800);
            Name = "FormMain";
            Load += OnFormMainLoad;
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>Creates every view of the window; they are shown once the window is.</summary>
        private void CreateViews()
        {
            m_traceView = new TraceView();
            m_callTreeView = new CallTreeView();
            m_callerCalleeView = new CallerCalleeView();
            m_functionView = new FunctionView();
            m_summaryView = new SummaryView();
            m_sourceView = new SourceView();
            m_hexView = new HexView();
            m_histogramView = new HistogramView();
            m_threadStackViewer = new ThreadStackViewer();
            m_ioEventsView = new IOEventsView();
            m_asyncTasksView = new AsyncTasksView();
            m_registryEventsView = new RegistryEventsView();
            m_networkEventsView = new NetworkEventsView();
            m_debugOutputEventsView = new DebugOutputEventsView();
            m_userMarkEventsView = new UserMarkEventsView();
            m_callHistoryView = new CallHistoryView();
            m_callstackHistoryView = new CallstackHistoryView();
            m_findResultsTraceView = new FindResultsTraceView();
            m_cpuUsageView = new CpuUsageView();
            m_cpuUsageDetailsView = new CpuUsageDetailsView(m_cpuUsageView);
            m_cpuUsageView.Details = m_cpuUsageDetailsView;
            m_layerBreakDownView = new LayerBreakDownView();
            m_layerBreakDownDetailsView = new LayerBreakDownDetailsView(m_layerBreakDownView);
            m_layerBreakDownView.Details = m_layerBreakDownDetailsView;
            m_systemEventsView = new SystemEventsView();
            m_userMarksView = new UserMarksView();
            m_showMethodPairs = new ShowMethodPairs();
            m_findResultsFunctionView = new FindResultsFunctionView();
            m_findResultsCallstackView = new FindResultsFunctionView.FindResultsCallstackView();
            m_findResultsCallerCalleeView = new FindResultsFunctionView.FindResultsCallerCalleeView();
            m_showBookmarksTrace = new ShowBookmarksTrace();
            foreach (DockContent content in new DockContent[]
            {
                m_traceView, m_callTreeView, m_callerCalleeView, m_functionView, m_summaryView, m_sourceView, m_hexView,
                m_histogramView, m_threadStackViewer, m_ioEventsView, m_asyncTasksView, m_registryEventsView,
                m_networkEventsView, m_debugOutputEventsView, m_userMarkEventsView, m_callHistoryView,
                m_callstackHistoryView, m_findResultsTraceView, m_cpuUsageView, m_cpuUsageDetailsView,
                m_layerBreakDownView, m_layerBreakDownDetailsView, m_systemEventsView, m_userMarksView,
                m_showMethodPairs, m_findResultsFunctionView, m_findResultsCallstackView,
                m_findResultsCallerCalleeView, m_showBookmarksTrace,
            })
            {
                content.HideOnClose = true;
                _dockContents.AddLast(content);
            }
        }

        private ToolStripMenuItem ViewMenuItem(string name, DockContent view)
        {
            ToolStripMenuItem item = new ToolStripMenuItem { Name = name, Text = view.TabText };
            item.Click += (sender, e) => ShowContent(view);
            return item;
        }

        /// <summary>Docks the main views: the summary, call tree, functions, callers/callees and trace as documents.</summary>
        private void OnFormMainLoad(object sender, EventArgs e)
        {
            m_firstShown = true;
            foreach (IAnalysisView view in AnalysisViews)
            {
                try
                {
                    view.LoadUiSettings(ConfigDir);
                }
                catch (Exception ex)
                {
                    HandleException(ex);
                }
            }
            m_summaryView.Show(dockPanel, DockState.Document);
            m_callTreeView.Show(dockPanel, DockState.Document);
            m_functionView.Show(dockPanel, DockState.Document);
            m_callerCalleeView.Show(dockPanel, DockState.Document);
            m_traceView.Show(dockPanel, DockState.Document);
            m_callHistoryView.Show(dockPanel, DockState.DockBottom);
            m_sourceView.Show(dockPanel, DockState.DockBottom);
            m_summaryView.Activate();
        }

        /// <summary>Asks for a trace file and analyses it (as the first argument of the start does).</summary>
        private void OnOpenTraceClick(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                MainClass.FileName = dialog.FileName;
                StartProcessingFile(dialog.FileName, null);
            }
        }
    }
}
