/*
 * Sets up the allocation stacks view's controls and keeps their sizes in step with the control.
 * BuildLayout first runs the designer setup, then gives each of the five trees (process, thread,
 * module, summary and stacks) its main column, child and cell-data handlers, selection and sort
 * callbacks, docking and the shared context menu, and places the trees in their containers.
 * Row-binding handlers are attached only when a host is present. OnSizeChanged passes each resize
 * on to LayoutPanels, which sizes the nested panels from the main split container's second panel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CustomToolStripRendererControls;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.TraceAnalyzer;

namespace Analysis
{
    internal sealed partial class AllocationStacksView : TreeResultControl, ITimelineView,
        IDisposable
    {
        private SplitContainer mainSplitContainer;
        private SplitContainer detailSplitContainer;
        private ThemedTabControl leftTabControl;
        private ToolStripButton captureInstancesButton;
        private ToolStripContainer treeToolStripContainer;
        private ToolStripTextBox highlightTextBox;
        private ToolStripTextBox searchTextBox;
        private ToolStripButton includeFilterButton;
        private Column TimelineMainColumn;
        private Column SummaryPrefixColumn;
        private Column PrimaryColumn;
        private Column ModuleSortColumn;
        private Column ModuleMainColumn;
        private Column ThreadMainColumn;
        private Column ProcessSortColumn;
        private Column ProcessMainColumn;
        private MakarovDev.ExpandCollapsePanel.ExpandCollapsePanel collapsiblePanel;
        private Panel overlayPanel;
        private ThemedTabControl detailTabControl;
        private ToolStripTextBox filterTextBox;

        private void BuildLayout()
        {
            // Runs first so the controls configured below exist before any of their properties or
            // events are touched.
            InitializeComponent();
            BackColor = SystemColors.Control;
            stacksTree.Dock = DockStyle.Fill;

            ProcessTree.MainColumn = ProcessMainColumn;
            ThreadTree.MainColumn = ThreadMainColumn;
            ModuleTree.MainColumn = ModuleMainColumn;
            SummaryTree.MainColumn = PrimaryColumn;
            stacksTree.MainColumn = TimelineMainColumn;

            // With no host, the trees get no row-binding handler, and the rest of the layout is
            // still built.
            if (host != null)
            {
                ProcessTree.GetBinding += host.CommonTools.GetRowBinding;
                ModuleTree.GetBinding += host.CommonTools.GetRowBinding;
                SummaryTree.GetBinding += host.CommonTools.GetRowBinding;
            }

            captureInstancesButton.Click += OnCaptureInstancesCheckedChanged;

            // Clearing before adding leaves SummaryTree as the only control in the tree
            // container's content panel.
            treeToolStripContainer.ContentPanel.Controls.Clear();
            treeToolStripContainer.ContentPanel.Controls.Add(SummaryTree);

            // This content panel is emptied, and nothing is added to it in this method.
            secondaryToolStripContainer.ContentPanel.Controls.Clear();
            includeFilterButton.Click += OnRefreshFilter;


            // These three trees show no indent markers, while the stacks and summary trees below
            // show them.
            ThreadTree.ShowIndentIndication = false;
            ModuleTree.ShowIndentIndication = false;
            ProcessTree.ShowIndentIndication = false;


            stacksTree.EnableIndentIndication = true;
            stacksTree.ShowIndentIndication = true;

            SummaryTree.EnableIndentIndication = true;
            SummaryTree.ShowIndentIndication = true;

            filterTextBox.TextChanged += OnSearchTextChanged;
            searchTextBox.TextChanged += HandleSearchTextChanged;
            highlightTextBox.TextChanged += ApplyHighlight;

            if (host != null)
            {
                // Like the bindings above, these are added only when a host exists, so without one
                // the stacks tree uses its default rows.
                stacksTree.RowBindings.Add(host.CommonTools.LightGrayBinding);
                stacksTree.GetBinding += host.CommonTools.GetRowBinding;
            }

            ProcessTree.ShowRootRow = false;
            ProcessTree.GetChildren += OnProcessTreeGetChildren;
            ProcessTree.CellDataHandler = OnGetCellData;
            ProcessTree.SelectionChanged += RestartSearchTimer;
            ProcessTree.Dock = DockStyle.Fill;
            ProcessTree.SortColumn = ProcessSortColumn;
            ProcessTree.Visible = true;
            ProcessTree.SortColumnChanged += ApplyColumnSorting;
            ProcessTree.ContextMenuStrip = ResultActivityControlContextMenuStrip;

            mainSplitContainer.Panel1.Controls.Add(ProcessTree);

            // Keeps the second panel visible, because LayoutPanels takes the collapsible panel's
            // size from it.
            mainSplitContainer.Panel2Collapsed = false;

            ThreadTree.ShowRootRow = false;
            // The module tree below gets the same -20 offset.
            ThreadTree.IndentOffset = -20;
            ThreadTree.GetChildren += OnThreadTreeGetChildren;
            ThreadTree.CellDataHandler = OnThreadTreeCellData;
            ThreadTree.SelectionChanged += RestartRefreshTimer;
            ThreadTree.Dock = DockStyle.Fill;
            // The thread tree sorts by its main column, while the process and module trees use
            // separate sort columns.
            ThreadTree.SortColumn = ThreadMainColumn;
            ThreadTree.Visible = true;
            ThreadTree.SortColumnChanged += OnObjectListChanged;
            ThreadTree.ContextMenuStrip = ResultActivityControlContextMenuStrip;

            ModuleTree.ShowRootRow = false;
            ModuleTree.GetChildren += OnModuleTreeGetChildren;
            ModuleTree.CellDataHandler = GetRootCellData;
            ModuleTree.SelectionChanged += RestartModuleRefreshTimer;
            ModuleTree.Dock = DockStyle.Fill;
            ModuleTree.SortColumn = ModuleSortColumn;
            ModuleTree.Visible = true;
            ModuleTree.SortColumnChanged += OnModuleSortColumnChanged;
            ModuleTree.ContextMenuStrip = ResultActivityControlContextMenuStrip;
            ModuleTree.ShowIndentIndication = false;
            ModuleTree.IndentOffset = -20;


            SummaryTree.ShowRootRow = false;
            SummaryTree.EnableIndentIndication = true;
            SummaryTree.ShowIndentIndication = true;
            SummaryTree.GetChildren += OnGetChildren;
            SummaryTree.CellDataHandler = OnRootPathCellData;
            SummaryTree.Dock = DockStyle.Fill;
            // With a null sort column, the summary tree starts with no sort column set.
            SummaryTree.SortColumn = null;
            SummaryTree.Visible = true;
            SummaryTree.SortColumnChanged += OnRefreshRequested;
            SummaryTree.ContextMenuStrip = ResultActivityControlContextMenuStrip;
            if (host != null)
            {
                SummaryTree.GetBinding += host.CommonTools.GetRowBinding;
            }

            SummaryTree.PrefixColumn = SummaryPrefixColumn;

            stacksTree.ShowRootRow = false;
            stacksTree.GetChildren += HandleGetChildren;
            stacksTree.CellDataHandler = OnMergedStackCellData;
            stacksTree.Dock = DockStyle.Fill;
            stacksTree.SortColumn = null;
            stacksTree.Visible = true;
            stacksTree.SortColumnChanged += OnPlaceholderActivated;
            stacksTree.ContextMenuStrip = ResultActivityControlContextMenuStrip;

            // Clearing first leaves the highlight list holding only the process main column's
            // name, however many names the designer setup put there.
            ProcessTree.HighlightColumns.Clear();
            ProcessTree.HighlightColumns.Add(ProcessMainColumn.Name);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // The base call runs first, so SizeChanged subscribers are notified before the panels
            // are resized.
            base.OnSizeChanged(e);
            LayoutPanels(this, e);
        }

        // Adjusts each panel Size after the Form Size was adjusted
        private void LayoutPanels(object sender, EventArgs e)
        {
            // Sizes flow outward from Panel2. For example, an 800x400 Panel2 with a top padding of
            // 24 gives the detail split container 800x376, and the left and detail tab controls
            // then take the sizes of its two halves.
            collapsiblePanel.Size = mainSplitContainer.Panel2.Size;
            detailSplitContainer.Size = collapsiblePanel.Size - new Size(0, collapsiblePanel.Padding.Top);
            leftTabControl.Size = detailSplitContainer.Panel1.Size;
            detailsTabs.Size = detailSplitContainer.Panel2.Size;

            // The tab control is resized only when it exists and is visible. It fills the overlay
            // panel's client area less 50 pixels of height, so a 600x300 client area gives
            // 600x250.
            if (detailTabControl != null)
            {
                if (detailTabControl.Visible)
                {
                    detailTabControl.Size = overlayPanel.ClientSize;
                    detailTabControl.Height = detailTabControl.Height - 50;
                }
            }
        }
    }
}
