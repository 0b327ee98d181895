using System;
using System.Collections.Generic;
using Infralution.Controls.VirtualTree;
using Localization;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTrace.TraceProcessing.Profiling;
using Pelreza.SpeedTracePro.TraceAnalyzer;
using TAControlLibrary.FilterControls;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>
    /// The state and the menu and button handlers of the summary view that its code reads and wires
    /// and neither copy of the view declares: the analysed data, the top nodes of each section with
    /// their bases, the search, and the row and cell bindings of its tree.
    /// </summary>
    public partial class SummaryView
    {
        public event ProgressDelegate LoadProgress;
        public event WasCanceledDelegate WasCanceled;

        private AnalyzedData analyzedData;
        private FunctionList CallTreeFunctions;
        private FunctionList ActiveFilters;
        private CallstackFilter profilerFilterEntries = new CallstackFilter();
        private CallTreeNodeComparer comparer;
        private CallTreeNodeComparer nodeComparer = new CallTreeNodeComparer();
        private SearchWindow searchWindow;
        private SearchEventArgs currentSearch;
        private string lastSearchKey;
        private Enumerator<CallTreeNode> searchResults;
        private ProgressDelegate progressHandler;

        /// <summary>How many of the top methods each section lists.</summary>
        private int SelectedCount = 10;

        /// <summary>The name of the time unit that the view shows (ProcessUnitChange).</summary>
        private string SelectedFunctionName;

        /// <summary>The multiplicator of the time unit; 0 shows the trace's own time text.</summary>
        private double TimeBase;

        private bool isImpulsCallType;
        private bool showDifferencesToOthers;

        private List<CallTreeNode> callNodesSCT;
        private List<CallTreeNode> callNodesSWT;
        private List<CallTreeNode> callNodesSOWT;
        private List<CallTreeNode> callNodesSOCT;
        private List<CallTreeNode> callNodesSCC;
        private List<CallTreeNode> callNodesSTWT;
        private List<CallTreeNode> callNodesSTCW;

        private long TotalCalls;
        private long TotalNettoTicks;
        private long TotalOwnTicks;
        private long ownCpuBase;
        private long ownWaitingBase;
        private long totalCpuBase;
        private long totalCpuBaseWaiting;

        private ObjectRowBinding headerRowBinding = new ObjectRowBinding();
        private ObjectRowBinding categoryRowBinding = new ObjectRowBinding();
        private ObjectRowBinding itemRowBinding = new ObjectRowBinding();
        private ObjectCellBinding defaultNameCellBinding = new ObjectCellBinding();
        private ObjectCellBinding defaultValueCellBinding = new ObjectCellBinding();
        private ObjectCellBinding defaultPercentCellBinding = new ObjectCellBinding();
        private ObjectCellBinding titleNameCellBinding = new ObjectCellBinding();
        private ObjectCellBinding titleValueCellBinding = new ObjectCellBinding();
        private ObjectCellBinding titlePercentCellBinding = new ObjectCellBinding();
        private ObjectCellBinding sectionNameCellBinding = new ObjectCellBinding();
        private ObjectCellBinding sectionValueCellBinding = new ObjectCellBinding();

        /// <summary>The clock speed of the main trace, in ticks per second.</summary>
        private static long ClockSpeed
        {
            get { return TraceProfilersInfo.InfoMain == null ? 0 : TraceProfilersInfo.InfoMain.ourClockSpeedLong; }
        }

        private void SummaryView_Load(object sender, EventArgs e)
        {
            LoadUiSettings(FormMain.DefaultConfigDir);
        }

        /// <summary>Shows the sections again with the data the view holds.</summary>
        private void UpdateView(object sender, EventArgs e)
        {
            if (analyzedData != null)
                SetOutputData(analyzedData, false);
        }

        private void RefreshFilterEntries()
        {
            profilerFilterEntries.Refresh();
        }

        /// <summary>Expands or collapses all sections.</summary>
        private void OnToggleClick(object sender, EventArgs e)
        {
            if (treeView.RootRow == null)
                return;
            if (toggleButton.Checked)
                treeView.RootRow.ExpandChildren(true);
            else
                treeView.RootRow.CollapseChildren(true);
        }

        private void OnCpuChartClick(object sender, EventArgs e)
        {
            MainClass.FormMain.ShowCpuUsageView();
        }

        private void OnLayerBreakdownClick(object sender, EventArgs e)
        {
            MainClass.FormMain.ShowLayerBreakDownView();
        }

        private void OnCallStackViewClick(object sender, EventArgs e)
        {
            CallTreeNode node = treeView.SelectedItem as CallTreeNode;
            if (node != null)
                MainClass.FormMain.ShowAllCallstackView(node, true);
        }

        private void OnSearchClick(object sender, EventArgs e)
        {
            if (searchWindow == null)
                return;
            CallTreeNode node = treeView.SelectedItem as CallTreeNode;
            if (node != null)
                searchWindow.SetTextToSearch(node.Name);
            if (!searchWindow.Visible)
                searchWindow.Show(this);
            searchWindow.Activate();
        }

        private void OnFindNextClick(object sender, EventArgs e)
        {
            if (currentSearch != null)
                MarkNext(currentSearch);
        }

        private void OnFindPreviousClick(object sender, EventArgs e)
        {
            if (currentSearch != null)
                MarkPrevious(currentSearch);
        }

        /// <summary>Shows the source of the selected method.</summary>
        private void OnEditCommandClick(object sender, EventArgs e)
        {
            OnSourceViewClick(sender, e);
        }

        /// <summary>Shows the selected method in the function view.</summary>
        private void OnEditDetailsClick(object sender, EventArgs e)
        {
            OnFunctionViewClick(sender, e);
        }

        /// <summary>Adds the selected methods to the filter as included (or excluded) entries and applies it.</summary>
        private void addSelectionToIncludeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddSelectionToFilter(false);
        }

        private void addSelectionToExcludeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddSelectionToFilter(true);
        }

        private void AddSelectionToFilter(bool exclude)
        {
            profilerFilterEntries.BeginAdd();
            foreach (object item in treeView.SelectedItems)
            {
                CallTreeNode node = item as CallTreeNode;
                if (node?.Name != null)
                    profilerFilterEntries.AddNewFilter(node.Name, !exclude);
            }
            profilerFilterEntries.EndAdd();
            FormMain.ApplyEliminateItems(profilerFilterEntries.ItemList, analyzedData);
            MainClass.FormMain.UpdateViews(this);
        }
    }
}
