/*
 * Builds a docked document view that shows caller and callee trees, a third tree, two pie charts
 * and embedded browser panes, and routes the trees' data requests, selection, sorting and column
 * changes to handlers on this class. The constructor has to run first: it hooks the events,
 * captures the trees' background images, sets the browsers' starting text and loads the pie
 * palette. Focus events keep activeTree pointing at the tree entered last. Layout events size the
 * split container once per process and rebuild the browser headers. The first document load of
 * each browser pane starts a 100 ms refresh timer, and the filter strip's events drive splitter
 * toggling, profile saving, view refreshing and filter-state notices to the main form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using Nexus.Windows.Forms;
using TraceViewer;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class CallerCalleeView : DockContent, ITraceView, IContextMenuHandler
    {
        private readonly Dictionary<string, CallNode> historyEntries = new Dictionary<string, CallNode>();
        private CallNode2 auxiliaryTarget = new CallNode2();
        private SearchCriteria columnModel = new SearchCriteria();
        private double timeScale = 0.001;
        private readonly NavigationHistory2 cellFormatter = new NavigationHistory2();
        private readonly NodeComparer callTreeOptions = new NodeComparer();
        private readonly NodeComparer calleeSeries = new NodeComparer();
        private CallerModel callerModel = new CallerModel();
        private CalleeModel calleeModel = new CalleeModel();
        private NodeComparer callTreeModel = new NodeComparer();
        /// <summary>
        /// Colors are kept per long key in two separate maps, so the caller side and the callee
        /// side can give the same key different colors.
        /// </summary>
        private readonly Dictionary<long, Color> callerColors = new Dictionary<long, Color>();
        private readonly Dictionary<long, Color> calleeColors = new Dictionary<long, Color>();
        /// <summary>
        /// Set once the caller-side refresh timer exists; it is not cleared in this code, so later
        /// document loads start no further timer.
        /// </summary>
        private bool callerTimerStarted = false;
        private bool calleeTimerStarted = false;
        private readonly Dictionary<string, bool> expandedNodes = new Dictionary<string, bool>();
        private ArrayList pendingItems = new ArrayList();

        /// <summary>
        /// Handlers are attached here in a fixed order, and several of the trees get more than one
        /// Enter handler, so the order matters for the Enter events described below.
        /// </summary>
        public CallerCalleeView()
        {
            InitializeComponent();
            this.nameCellEditor.InitializeControl += new CellEditorInitializeHandler(this.OnCellEditorInitialized);
            this.valueCellEditor.InitializeControl += new CellEditorInitializeHandler(this.AttachEditorEnter);
            // Any exception from turning off the browsers' scroll bars is dropped, and
            // construction carries on with the default scroll bars.
            try
            {
                this.calleeDetailBrowser.ScrollBarsEnabled = false;
                this.calleeDetailsView.ScrollBarsEnabled = false;
            }
            catch
            {
            }
            this.nameColumn.PrefixColumn = true;
            this.durationColumn2.PrefixColumn = true;
            this.filterState.StripChannels = false;
            ((Control)this.calleeTree).Enter += new EventHandler(this.OnFirstTreeEntered);
            ((Control)this.bookmarkEnd).Enter += new EventHandler(this.OnSecondTreeEntered);
            ((Control)this.callerTree).Enter += new EventHandler(this.OnThirdTreeEntered);
            // Sets a default before any tree has focus. The per-tree Enter handlers that set
            // activeTree are added before the OnTreeFocused handlers. Delegates run in the order
            // they were added, so OnTreeFocused always sees the tree that was just entered.
            this.activeTree = this.callerTree;
            this.Layout += new LayoutEventHandler(this.OnLayoutChanged);
            this.splitContainer.Panel1MinSize = 20;
            ((VirtualTree)this.bookmarkEnd).SelectionMode = Infralution.Controls.VirtualTree.SelectionMode.Single;
            ((Control)this.bookmarkEnd).Click += new EventHandler(this.OnSummaryClicked);
            ((VirtualTree)this.calleeTree).SelectionMode = Infralution.Controls.VirtualTree.SelectionMode.Single;
            ((VirtualTree)this.callerTree).SelectionMode = Infralution.Controls.VirtualTree.SelectionMode.Single;
            // Keeps the trees' design-time background images so they can be referred to after the
            // trees' contents change.
            this.emptyImage = ((Control)this.calleeTree).BackgroundImage;
            this.emptyStateImage = ((Control)this.callerTree).BackgroundImage;
            // Setting DocumentText loads a new page in each browser, which later raises
            // DocumentCompleted on that browser.
            this.callerTreeBrowser.DocumentText = this.BuildHtmlDocument(StringTable.ReadString(75899));
            this.calleeTreeBrowser.DocumentText = this.BuildHtmlDocument(StringTable.ReadString(75914));
            ((VirtualTree)this.calleeTree).SelectionChanged += new EventHandler(this.OnCallerSelectionChanged2);
            ((VirtualTree)this.callerTree).SelectionChanged += new EventHandler(this.OnCalleeSelectionChanged2);
            // If reading the palette fails, the charts get the colors collected up to that point,
            // which can be none.
            this.pieColors = LoadPaletteColors();
            // Both charts share one style: 0.75 alpha for normal and focused slices, a darker
            // focused slice, and a fixed radius of 40 because AutoSizePie is off. No text is drawn
            // on the slices.
            this.callerPieChart.ItemStyle.SurfaceAlphaTransparency = 0.75f;
            // The handlers are crossed: a double-click on callerPieChart goes to
            // OnCalleeChartItemActivated, and one on calleePieChart goes to
            // OnCallerChartItemActivated.
            this.callerPieChart.ItemDoubleClicked += new PieChartItemEventHandler(this.OnCalleeChartItemActivated);
            this.callerPieChart.ItemClicked += new PieChartItemEventHandler(this.OnCallerPieItemClicked);
            this.callerPieChart.FocusedItemStyle.SurfaceAlphaTransparency = 0.75f;
            this.callerPieChart.FocusedItemStyle.SurfaceBrightnessFactor = 0.3f;
            this.callerPieChart.Radius = 40f;
            this.callerPieChart.TextDisplayMode = Nexus.Windows.Forms.PieChart.TextDisplayTypes.Never;
            this.callerPieChart.AutoSizePie = false;
            this.callerPieChart.Inclination = 1.5706218f;
            this.calleePieChart.ItemStyle.SurfaceAlphaTransparency = 0.75f;
            this.calleePieChart.FocusedItemStyle.SurfaceAlphaTransparency = 0.75f;
            this.calleePieChart.FocusedItemStyle.SurfaceBrightnessFactor = 0.3f;
            this.calleePieChart.Radius = 40f;
            this.calleePieChart.TextDisplayMode = Nexus.Windows.Forms.PieChart.TextDisplayTypes.Never;
            this.calleePieChart.ItemDoubleClicked += new PieChartItemEventHandler(this.OnCallerChartItemActivated);
            this.calleePieChart.ItemClicked += new PieChartItemEventHandler(this.OnCalleePieItemClicked);
            this.calleePieChart.AutoSizePie = false;
            this.calleePieChart.Inclination = 1.5706218f;
            ((VirtualTree)this.calleeTree).ShowRootRow = false;
            ((VirtualTree)this.bookmarkEnd).ShowRootRow = false;
            ((VirtualTree)this.bookmarkEnd).ShowColumnHeaders = true;
            ((Control)this.bookmarkEnd).Enter += new EventHandler(this.OnTreeFocused);
            this.bookmarkEnd.ColumnCustomizeFormTitle = StringTable.ReadString(69352);
            ((VirtualTree)this.callerTree).ShowRootRow = false;
            ((VirtualTree)this.callerTree).GetCellData += new GetCellDataHandler(this.OnGetCellData);
            ((VirtualTree)this.callerTree).GetChildren += new GetChildrenHandler(this.OnGetChildren);
            ((VirtualTree)this.callerTree).SortColumnChanged += new EventHandler(this.OnCallerSortChanged);
            ((Control)this.callerTree).Enter += new EventHandler(this.OnTreeFocused);
            this.callerTree.ColumnCustomizeFormTitle = StringTable.ReadString(63187);
            ((VirtualTree)this.calleeTree).GetChildren += new GetChildrenHandler(this.OnGetChildren2);
            ((VirtualTree)this.calleeTree).GetCellData += new GetCellDataHandler(this.OnGetCellData2);
            ((VirtualTree)this.calleeTree).SortColumnChanged += new EventHandler(this.OnCalleeSortChanged);
            ((Control)this.calleeTree).Enter += new EventHandler(this.OnTreeFocused);
            this.calleeTree.ColumnCustomizeFormTitle = StringTable.ReadString(66694);
            ((VirtualTree)this.bookmarkEnd).GetChildren += new GetChildrenHandler(this.OnTreeGetChildren);
            ((VirtualTree)this.bookmarkEnd).GetCellData += new GetCellDataHandler(this.HandleGetCellData);
            ((VirtualTree)this.bookmarkEnd).SetCellValue += new SetCellValueHandler(this.OnSetCellValue);
            // The view can only be docked in the document area, and it opens there.
            this.DockAreas = DockAreas.Document;
            this.ShowHint = DockState.Document;
            // Controls are laid out again each time the lower split panel changes size.
            this.splitContainer.Panel2.SizeChanged += new EventHandler(this.LayoutControls);
            this.pasteMenuItem.Enabled = false;
            this.printMenuItem.Enabled = false;
            this.filterState.SplitterToggle += new EventHandler(this.OnSplitterToggled);
            this.filterState.RefreshRequested += new EventHandler(this.OnRefreshRequested);
            this.filterState.NavToForward += new EventHandler(this.OnPlaceholderEvent);
            this.filterState.ResetFilter += new EventHandler(this.OnSelectionSourceChanged);
            this.filterState.SetCaption(StringTable.ReadString(75931));
            // A column change in any of the three trees goes to the same SaveTreeLayout handler.
            this.bookmarkEnd.ColumnsChanged += new EventHandler(this.SaveTreeLayout);
            this.calleeTree.ColumnsChanged += new EventHandler(this.SaveTreeLayout);
            this.callerTree.ColumnsChanged += new EventHandler(this.SaveTreeLayout);
            ((Control)this.bookmarkEnd).Font = this.ScaledHeaderFont;
            // The calleeDetailsView browser is wired to the caller timer starter and
            // calleeDetailBrowser to the callee one, so each pane drives a separate timer.
            this.calleeDetailsView.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(this.OnCallerBrowserDocumentCompleted);
            this.calleeDetailBrowser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(this.OnCalleeBrowserDocumentCompleted);
        }

        /// <summary>
        /// The flag is static, so the first-layout setup runs only for the first view laid out in
        /// the process, not once per instance.
        /// </summary>
        private static bool firstLayout = true;

        /// <summary>
        /// Only the first completed load starts a timer. Its state object holds the owner and the
        /// timer, and the 100 ms Tick handler runs on that object rather than on the view.
        /// </summary>
        private void OnCallerBrowserDocumentCompleted(object sender, EventArgs e)
        {
            if (!this.callerTimerStarted)
            {
                CallerRefreshState state = new CallerRefreshState();
                state.Owner = this;
                this.callerTimerStarted = true;
                state.RefreshTimer = new System.Windows.Forms.Timer() { Interval = 100 };
                state.RefreshTimer.Tick += new EventHandler(state.OnCallerRefreshTick);
                state.RefreshTimer.Start();
            }
        }

        private void OnCalleeBrowserDocumentCompleted(object sender, EventArgs e)
        {
            if (!this.calleeTimerStarted)
            {
                CalleeRefreshState state = new CalleeRefreshState();
                state.Owner = this;
                this.calleeTimerStarted = true;
                state.RefreshTimer = new System.Windows.Forms.Timer() { Interval = 100 };
                state.RefreshTimer.Tick += new EventHandler(state.OnCalleeRefreshTick);
                state.RefreshTimer.Start();
            }
        }

        /// <summary>
        /// LoadProgress, WasCanceled and ContentChanged add nothing of their own: subscriptions are
        /// passed on to the class's own progress, cancel and selection-changed events.
        /// </summary>
        public event LoadProgressHandler LoadProgress
        {
            add { this.ProgressChanged += value; }
            remove { this.ProgressChanged -= value; }
        }

        public event WasCanceledHandler WasCanceled
        {
            add { this.CancelRequested += value; }
            remove { this.CancelRequested -= value; }
        }

        public event EventHandler ContentChanged
        {
            add { this.selectionChangedHandler += value; }
            remove { this.selectionChangedHandler -= value; }
        }

        /// <summary>
        /// Write-only from outside; the value is stored in isUpdating, which only code in this
        /// class can read.
        /// </summary>
        public bool BlockCallerCalleeCalculation
        {
            private get { return this.isUpdating; }
            set { this.isUpdating = value; }
        }
        /// <summary>
        /// When no caption is set (null or empty), a fixed string-table caption is returned in its
        /// place.
        /// </summary>
        public override string Text
        {
            get
            {
                if (string.IsNullOrEmpty(base.Text))
                {
                    return StringTable.ReadString(56684);
                }
                else return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }
        /// <summary>
        /// Created on first read with Choice5 selected, then reused.
        /// </summary>
        private SelectionDialog ChartStyles
        {
            get
            {
                if (this.searchState is null)
                {
                    this.searchState = new SelectionDialog() { Selection = SelectionDialog.Choice.Choice5 };
                }
                return this.searchState;
            }
        }
        private CallNode2 ActiveItem
        {
            get
            {
                CallNode2 retVal = null;
                return retVal;
            }
        }
        /// <summary>
        /// Ctrl+F starts tracking of the focused tree. The key is still passed to the base class
        /// afterwards, so normal shortcut handling goes on.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == (Keys.Control | Keys.F))
            {
                TrackFocusedTree(null, null);
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Takes the AccentColor of each configured theme color, in order, and returns them as an
        /// array.
        /// </summary>
        private static Color[] LoadPaletteColors()
        {
            List<Color> colors = new List<Color>();

            try
            {
                ThemeColor[] colorsTemp = SettingsForm.PieChartColors;
                foreach (var color in colorsTemp)
                    colors.Add(color.AccentColor);
            }
            catch
            {
            }

            return colors.ToArray();
        }

        /// <summary>
        /// A click on the third tree opens the same path as the view-source command.
        /// </summary>
        private void OnSummaryClicked(object sender, EventArgs e)
        {
            OnViewSourceClicked(sender, e);
        }

        /// <summary>
        /// The three Enter handlers record which tree got focus last; ProcessCmdKey and
        /// OnTreeFocused depend on this.
        /// </summary>
        private void OnFirstTreeEntered(object sender, EventArgs e)
        {
            activeTree = this.calleeTree;
        }

        private void OnSecondTreeEntered(object sender, EventArgs e)
        {
            activeTree = this.bookmarkEnd;
        }

        private void OnThirdTreeEntered(object sender, EventArgs e)
        {
            activeTree = this.callerTree;
        }

        private void OnLayoutChanged(object sender, LayoutEventArgs e)
        {
            try
            {
                // The setup below runs once and then clears the shared flag, so later layout
                // passes skip it.
                if (firstLayout)
                {
                    firstLayout = false;

                    // If the main form can close, the top panel's minimum height and the splitter
                    // position are both set to the summary stack height. If not, both panels'
                    // minimums and the splitter go to 0 and the splitter is locked, which
                    // collapses the top panel.
                    if (MainForm.Instance.CanClose())
                    {
                        filterState.SetDefaultChannelMenuState();

                        this.splitContainer.Panel1MinSize = SummaryView.StackPanelHeight;
                        this.splitContainer.SplitterDistance = this.splitContainer.Panel1MinSize;
                    }
                    else
                    {
                        this.splitContainer.Panel1MinSize = 0;
                        this.splitContainer.Panel2MinSize = 0;
                        this.splitContainer.SplitterDistance = 0;
                        splitContainer.IsSplitterFixed = true;
                    }
                }
                // Runs on every layout pass. While the callee tree has a sort column, both detail
                // browsers are reloaded with a header built from that column's caption. Each
                // reload raises DocumentCompleted again, but the timer flags stop more timers from
                // starting.
                if (((VirtualTree)calleeTree).SortColumn != null)
                {
                    string sortLabel = BuildSortLabel(((VirtualTree)calleeTree).SortColumn.Caption);
                    calleeDetailsView.DocumentText = this.BuildHtmlDocument(sortLabel);
                    calleeDetailBrowser.DocumentText = this.BuildHtmlDocument(sortLabel);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// A non-null sender saves the profile. A null sender means a programmatic reset, and the
        /// views are refreshed instead.
        /// </summary>
        private void OnSelectionSourceChanged(object sender, EventArgs e)
        {
            if (sender != null)
            {
                SaveProfile(sender, e);
            }
            else
            {
                RefreshViews();
            }
        }

        private void OnPlaceholderEvent(object sender, EventArgs e)
        {
        }

        private void OnRefreshRequested(object sender, EventArgs e)
        {
            MainForm.Instance.RaiseFilteringStateChangedEvent();
        }

        /// <summary>
        /// A null sender restores the splitter distance saved in selectedIndex and unlocks it.
        /// Otherwise the current distance is saved and the splitter is locked at a height based on
        /// the old saved value. Example: if the saved value was 0 and the distance is 150, then
        /// selectedIndex becomes 150 and the splitter moves to StackPanelHeight + 20. A later call
        /// with a null sender moves it back to 150.
        /// </summary>
        private void OnSplitterToggled(object sender, EventArgs e)
        {
            if (sender == null)
            {
                this.splitContainer.SplitterDistance = selectedIndex;
                this.splitContainer.IsSplitterFixed = false;
            }
            else
            {
                var isHidden = selectedIndex == 0;
                selectedIndex = this.splitContainer.SplitterDistance;
                if (isHidden)
                {
                    this.splitContainer.SplitterDistance = SummaryView.StackPanelHeight + 20;
                }
                else
                {
                    this.splitContainer.SplitterDistance = SummaryView.StackPanelHeight;
                }

                this.splitContainer.IsSplitterFixed = true;
            }
        }
        /// <summary>
        /// The caption passed to the filter strip is the input file name with a fixed string-table
        /// suffix added to it.
        /// </summary>
        public void ShowStatusMessage()
        {
            string activeText = Program.InputFile + StringTable.ReadString(56711);
            filterState.SetFilterChannelMenuStateAndMarks(activeText);
        }
    }
}
