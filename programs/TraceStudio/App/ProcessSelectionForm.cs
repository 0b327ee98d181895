/*
 * Shows a dialog that lists processes in a virtual tree, refreshes the list on a timer or on
 * demand, and hands back the rows the user picks. Each refresh queues UpdateProcessesCriteria on a
 * thread-pool thread, which fetches through _func (GetProcesses, or processLoader when one is
 * assigned) and passes the list to UpdateProcessesSafe. That method moves the work to the tree's
 * thread, sets the list as DataSource, sorts it and restores the saved form state. The tree then
 * pulls rows through Tree_GetChildren, which filters and drops repeated Ids, and pulls cell text
 * through _tree_GetCellData.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;

namespace App
{
    internal class ProcessSelectionForm : Form
    {
        /// <summary>
        /// Wires the tree to the form's handlers and docks it into _treePanel. Hiding the root row
        /// makes the process list appear as the top-level rows, which are the Level 0 children
        /// served by Tree_GetChildren.
        /// </summary>
        public ProcessSelectionForm()
        {
            InitializeComponent();
            _treePanel.Controls.Add(_tree);
            this.VisibleChanged += SelectProcessForm_VisibleChanged;
            // Filter text is highlighted in the name and command columns, the same two fields
            // IsPassedFromFilter matches against.
            _tree.HighlightColumns.Add(_processNameColumn.Name);
            _tree.HighlightColumns.Add(_commandColumn.Name);
            _tree.Dock = DockStyle.Fill;
            _tree.MouseMove += _tree_MouseMove;
            _tree.KeyDown += _tree_KeyDown;
            _tree.MouseWheel += _tree_MouseWheel;
            _tree.GetChildren += Tree_GetChildren;
            _tree.GetCellData += _tree_GetCellData;
            _tree.SortColumnChanged += Tree_SortColumnChanged;
            _tree.ShowRootRow = false;
            _tree.CellDoubleClick += _tree_CellDoubleClick;
            // The interval text is set after InitializeComponent has wired
            // intervalComboBox_TextChanged, which turns "0.5 seconds" into a 500 ms timer.
            _intervalToolStripComboBox.Text = "0.5 seconds";

            // Every refresh calls through this delegate; GetProcesses then chooses between
            // processLoader and local enumeration.
            _func = GetProcesses;

            // The title carries a usage hint until Tree_GetChildren first fills the list and
            // resets it to the plain Title.
            this.Text = _defaultTitle; 
        }

        #region Window Title

        /// <summary>
        /// Builds the base title and adds " (Administrator)" when the current Windows identity is
        /// in the built-in Administrators role.
        /// </summary>
        private string Title
        {
            get
            {
                string title = "";
                title = "Select Process";

                if (ImAdmin())
                {
                    title += " (Administrator)";
                }

                return title;
            }
        }
        private string _defaultTitle => this.Title + (" - (Double-click to select, Esc to exit.)");

        /// <summary>
        /// Tests role membership of the current process token; a non-elevated token under UAC
        /// reports false even for an admin account.
        /// </summary>
        private static bool ImAdmin()
        {
            var identity = WindowsIdentity.GetCurrent();
            var principal = new WindowsPrincipal(identity);
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }

        #endregion Window Title


        #region Event Handlers

        private void _tree_MouseMove(object sender, MouseEventArgs e)
        {
        }

        private void _tree_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Records the time of the last wheel scroll so that _timer_Tick can hold back refreshes
        /// for one second and the rows don't reorder while the user scrolls.
        /// </summary>
        private void _tree_MouseWheel(object sender, MouseEventArgs e)
        {
            _lastInvocationTime = DateTime.Now;
        }

        /// <summary>
        /// Turns a user close into a hide, so the form and its state survive for the next show;
        /// closes for any other reason go ahead.
        /// </summary>
        private void SelectProcessForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason != CloseReason.UserClosing)
                return;

            e.Cancel = true;
            this.Hide();
        }

        /// <summary>
        /// While PathHelper.IsControlCreated reports true for the tree, the handler re-enters
        /// itself through _tree.Invoke and does nothing more; only the other branch acts. Showing
        /// the form triggers an immediate refresh and starts the timer; hiding it stops the timer.
        /// </summary>
        private void SelectProcessForm_VisibleChanged(object sender, EventArgs e)
        {
            if (IsHandleCreated(_tree))
            {
                _tree.Invoke(new EventHandler(SelectProcessForm_VisibleChanged), sender, e);
                return;
            }

            if (this.Visible)
            {
                _tool_RefreshList_Click(null, null);
                _timer.Start();
                return;
            }

            _timer.Stop();           
        }

        private void _tree_CellDoubleClick(object sender, EventArgs e)
        {
            _okButton_Click(null, null);
        }

        #region AsyncCallback

        /// <summary>
        /// Queues the fetch on the thread pool so that enumerating processes does not block the UI
        /// thread.
        /// </summary>
        private void _tool_RefreshList_Click(object sender, EventArgs e)
        {
            System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(UpdateProcessesCriteria));
        }

        /// <summary>
        /// Runs on a pool thread. It saves the form state before fetching so that
        /// UpdateProcessesSafe can restore it after the new list replaces the DataSource. Any
        /// exception is swallowed, so a failed fetch leaves the shown list unchanged.
        /// </summary>
        private void UpdateProcessesCriteria(object state)
        {
            try
            {
                _formState.SaveState(this);
                List<ProcessInfo> processes = _func();

                UpdateProcessesSafe(processes);
            }
            catch
            {
            }
        }

        #endregion AsyncCallback

        /// <summary>
        /// Only the hidden root (Level 0) gets children, so the list stays flat. Each entry that
        /// passes the filter is added once per Id, and the first occurrence wins: two entries with
        /// Id 42 yield one row.
        /// </summary>
        private void Tree_GetChildren(object sender, GetChildrenEventArgs e)
        {
            if (e.Row.Level == 0)
            {
                List<ProcessInfo> filteredProcesses = new List<ProcessInfo>();

                List<ProcessInfo> processes = _tree.DataSource as List<ProcessInfo>;
                foreach (ProcessInfo process in processes)
                {
                    if (IsPassedFromFilter(process))
                    {
                        // Once any process passes the filter, the process-name column is switched
                        // on.
                        if (!this._processNameColumn.Active)
                            _processNameColumn.Active = true;

                        bool duplicate = false;
                        foreach (var item in filteredProcesses)
                        {
                            if (item.Id == process.Id)
                            {
                                duplicate = true;
                                break;
                            }
                        }
                        if (duplicate == false)
                            filteredProcesses.Add(process);
                    }
                }

                // Drops the usage hint from the title once the list is populated.
                this.Text = this.Title;
                e.Children = filteredProcesses;
            }
        }

        /// <summary>
        /// Matches a pattern built from the lower-cased filter text, wrapped on both sides in the
        /// same decoded string, against the lower-cased process name and then the command line; a
        /// match in either passes the process.
        /// </summary>
        private bool IsPassedFromFilter(ProcessInfo process)
        {
            if (!PathHelper.IsMatch(StringResources.DecodeString(1446) + _filterTextBox.Text.ToLower() + StringResources.DecodeString(1446), process.ProcessName.ToLower()))
                if (!PathHelper.IsMatch(StringResources.DecodeString(1446) + _filterTextBox.Text.ToLower() + StringResources.DecodeString(1446), process.CommandLine.ToLower()))
                    return false;
            return true;
        }

        /// <summary>
        /// Fills each cell from the row's ProcessInfo, keyed by column name. Rows without a
        /// ProcessInfo, and any exception, leave the cell empty.
        /// </summary>
        private void _tree_GetCellData(object sender, GetCellDataEventArgs e)
        {
            try
            {
                ProcessInfo process = e.Row.Item as ProcessInfo;
                if (process == null)
                    return;

                switch (e.Column.Name)
                {
                    case "_cpuColumn":
                    {
                        // CPU is total processor time over wall time since start: 30 s of CPU in a
                        // 60 s lifetime gives 0.5, shown as "50.00".
                        TimeSpan uptime = DateTime.Now - process.StartTime;
                        double processPercentage = process.TotalProcessorTime.Ticks / (double)uptime.Ticks;
                        e.CellData.Value = (processPercentage * 100).ToString("0.00");
                    }
                    break;
                    case "_timeColumn":
                    {
                        e.CellData.Value = process.TotalProcessorTime;
                    }
                    break;
                    case "_memoryColumn":
                    {
                        // The value is divided by 1024 twice, so 52428800 becomes "50.00".
                        e.CellData.Value =
                            (process.PrivateMemorySize / 1024.0 / 1024.0).ToString("0.00");
                    }
                    break;
                    case "_pidColumn":
                    {
                        e.CellData.Value = process.Id;
                    }
                    break;
                    case "_processNameColumn":
                    {
                        e.CellData.Value = process.ProcessName;
                    }
                    break;
                    case "_commandColumn":
                    {
                        e.CellData.Value = process.CommandLine;
                    }
                    break;
                    case "_startTimeColumn":
                        e.CellData.Value = process.StartTime;
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sorts the DataSource list in place for the current sort column; if none is set, the time
        /// column becomes the sort column. perSortDirection is 1 for ascending and -1 for
        /// descending, and each comparison result is multiplied by it.
        /// </summary>
        private void Tree_SortColumnChanged(object sender, EventArgs e)
        {
            var perSortDirection = -1;
            var processes = _tree.DataSource as List<ProcessInfo>;
            if (_tree.SortColumn == null)
            {
                _tree.SortColumn = _timeColumn;
            }

            perSortDirection = _tree.SortColumn.SortDirection == ListSortDirection.Ascending ? 1 : -1;

            switch (_tree.SortColumn.Name)
            {
                case "_cpuColumn":
                {
                    // One shared "now" keeps every comparison in a sort on the same ratio that
                    // _tree_GetCellData shows.
                    DateTime now = DateTime.Now;
                    processes.Sort((p, q) => Math.Sign((p.TotalProcessorTime.Ticks / (double)(now - p.StartTime).Ticks) - (q.TotalProcessorTime.Ticks / (double)(now - q.StartTime).Ticks)) * perSortDirection);
                }
                break;
                case "_timeColumn":
                {
                    processes.Sort((p, q) => TimeSpan.Compare(p.TotalProcessorTime, q.TotalProcessorTime) * perSortDirection);
                }
                break;
                case "_memoryColumn":
                {
                    processes.Sort((p, q) => Math.Sign(p.PrivateMemorySize - q.PrivateMemorySize) * perSortDirection);
                }
                break;
                case "_processNameColumn":
                {
                    // Rows with the same name are ordered by processor time, largest first,
                    // whatever the chosen direction.
                    processes.Sort((p, q) => p.ProcessName == q.ProcessName ?
                                   TimeSpan.Compare(p.TotalProcessorTime, q.TotalProcessorTime) * -1 :
                                   string.Compare(p.ProcessName, q.ProcessName) * perSortDirection);
                }
                break;
                case "_commandColumn":
                {
                    processes.Sort((p, q) => string.Compare(p.CommandLine, q.CommandLine) * perSortDirection);
                }
                break;
                case "_startTimeColumn":
                {
                    processes.Sort((p, q) => DateTime.Compare(p.StartTime, q.StartTime) * perSortDirection);
                }
                break;
                case "_pidColumn":
                {
                    processes.Sort((p, q) => Math.Sign(p.Id - q.Id) * perSortDirection);
                }
                break;
            }

            // Reassigning the sorted list makes the tree show the new order.
            _tree.DataSource = processes;

        }
        #endregion Event Handlers

        /// <summary>
        /// Gathers every selected item that is a ProcessInfo into SelectedProcesses, sets an OK
        /// result and hides the form. It does nothing when no row is selected. Double-click and the
        /// accept button both come here.
        /// </summary>
        private void _okButton_Click(object sender, EventArgs e)
        {
            if (IsHandleCreated(_tree))
            {
                var foo = _tree.Invoke(new EventHandler(_okButton_Click), sender, e);
                return;
            }

            object selItem = _tree.SelectedItem;
            if (selItem == null)
                return;

            List<ProcessInfo> sel = new List<ProcessInfo>();
            foreach (object item in _tree.SelectedItems)
            {
                ProcessInfo p = item as ProcessInfo;
                if (p != null)
                    sel.Add(p);
            }

            SelectedProcesses = sel;
            this.DialogResult = DialogResult.OK;
            this.Hide();
        }

        /// <summary>
        /// Sets a Cancel result and hides the form, leaving SelectedProcesses as it was.
        /// </summary>
        private void _cancelButton_Click(object sender, EventArgs e)
        {
            if (IsHandleCreated(_tree))
            {
                var foo = _tree.Invoke(new EventHandler(_cancelButton_Click), sender, e);
                return;
            }

            this.DialogResult = DialogResult.Cancel;
            this.Hide();
        }

        /// <summary>
        /// Holds _disposing true for the whole fetch, so that UpdateProcessesSafe discards lists
        /// while a fetch is running. If processLoader is set, its result is returned as is.
        /// Otherwise, when PathHelper.IsComputerOn reports TargetComputer off, an empty list is
        /// returned.
        /// </summary>
        private List<ProcessInfo> GetProcesses()
        {
            _disposing = true;
            // On a disposed form the timer is torn down and null is returned, which ends further
            // ticks.
            if (IsDisposed)
            {
                _timer.Stop();
                _timer.Dispose();
                _timer = null;
                return null;
            }

            try
            {
                if (processLoader != null)
                {
                    return processLoader(this.TargetComputer);
                }
                if (!PathHelper.IsComputerOn(this.TargetComputer))
                {
                    if (processLoader == null)
                    {
                        Trace.WriteLine("Target is off.");
                        return new List<ProcessInfo>();
                    }

                    return processLoader(this.TargetComputer);
                }

                bool c = false;
                List<ProcessInfo> result = new List<ProcessInfo>();
                // GetProcessList sets c; when it stays false, only that list is returned and the
                // description list is not merged in.
                result.AddRange(GetProcessList(ref c));

                if (c == false)
                    return result;

                // The description list is fetched again only when more than SHOT_INTERVAL_CPUUSED
                // (2000 ms) have passed since the last fetch. Otherwise the cached shot is merged,
                // skipping Ids already in result: a shot taken 1500 ms ago is reused.
                TimeSpan diff = DateTime.Now - _lastDesclistShot;
                if (diff.TotalMilliseconds > SHOT_INTERVAL_CPUUSED)
                {
                    _descListShot = GetProcessDescList();
                    result.AddRange(_descListShot);
                    _lastDesclistShot = DateTime.Now;
                }
                else
                {
                    if (_descListShot != null)
                    {
                        foreach (ProcessInfo dp in _descListShot)
                        {
                            try
                            {
                                bool duplicate = false;
                                foreach (ProcessInfo p in result)
                                {
                                    if (p.Id == dp.Id)
                                    {
                                        duplicate = true;
                                        break;
                                    }
                                }
                                if (duplicate)
                                    continue;

                                result.Add(dp);
                            }
                            catch
                            {
                            }
                        }
                    }
                }

                return result;
            }
            finally
            {
                _disposing = false;
            }
        }

        private List<ProcessInfo> GetProcessDescList()
        {
            return ProcessSource.GetProcessDescList();
        }

        private List<ProcessInfo> GetProcessList(ref bool c)
        {
            return ProcessSource.GetProcessList(ref c);
        }

        #region Helpers and UpdateSafe
        /// <summary>
        /// Applies the filter text as the tree's highlight and updates the rows against it, then
        /// returns focus to the filter box so typing can continue, and keeps the selected row in
        /// view.
        /// </summary>
        private void _workingDirRemoteTextbox_TextChanged(object sender, EventArgs e)
        {
            _tree.HighlightText = _filterTextBox.Text;
            _tree.UpdateRows();
            _filterTextBox.Focus();
            if (_tree.SelectedRow != null)
                _tree.SelectedRow.EnsureVisible();
        }

        /// <summary>
        /// Stops automatic refreshes on whichever timer is current; ResumeRefresh restarts it.
        /// </summary>
        public void PauseRefresh()
        {
            _timer.Stop();
        }

        public void ResumeRefresh()
        {
            _timer.Start();
        }

        /// <summary>
        /// Replaces the timer on every interval change instead of adjusting it. "automatic" returns
        /// before Tick is wired, so the new timer never fires and refreshes happen only on demand.
        /// </summary>
        private void intervalComboBox_TextChanged(object sender, EventArgs e)
        {
            this._timer.Stop();
            this._timer.Dispose();
            this._timer = new System.Windows.Forms.Timer();
            try
            {
                if (!string.IsNullOrEmpty(_intervalToolStripComboBox.Text))
                {
                    switch (_intervalToolStripComboBox.Text.ToLower())
                    {
                        case "automatic":
                            return;
                        default:
                            this._timer.Tick += this._timer_Tick;
                            this._timer.Start();
                            // The leading number is read as milliseconds, or as seconds when a
                            // seconds unit follows it. Text that does not parse
                            // throws into the empty catch after Start, so the timer keeps the
                            // default interval it was created with.
                            this._timer.Interval = ParseIntervalMilliseconds(_intervalToolStripComboBox.Text);
                            break;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Examples: "0.5 seconds" gives 0.5 × 1000 = 500, "2 seconds" gives 2000 and "250" gives
        /// 250. The cast truncates, so "0.0001 seconds" gives 0, which Timer.Interval rejects and
        /// the caller's catch absorbs.
        /// </summary>
        private static int ParseIntervalMilliseconds(string text)
        {
            string[] parts = text.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            double value = double.Parse(parts[0], CultureInfo.InvariantCulture);
            if (parts.Length > 1 && parts[1].ToLower().StartsWith("second"))
                value *= 1000;
            return (int)value;
        }

        /// <summary>
        /// Skips the tick if the wheel moved less than a second ago; otherwise it queues a
        /// background refresh, the same as the refresh path.
        /// </summary>
        private void _timer_Tick(object sender, EventArgs e)
        {
            if ((DateTime.Now - this._lastInvocationTime).TotalSeconds < 1)
                return;
            System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(UpdateProcessesCriteria));
        }

        private bool IsHandleCreated(Control c)
        {
            return PathHelper.IsControlCreated(c);
        }

        /// <summary>
        /// Called first from the pool thread. When PathHelper.IsControlCreated reports true, it
        /// pumps messages if not already on the UI thread and re-enters itself through _tree.Invoke
        /// with the same list. The other branch binds the list, sorts it, restores the saved form
        /// state and puts focus back on the control that had it. While _disposing is set, which it
        /// is from construction until the first fetch completes, the list is dropped.
        /// </summary>
        private void UpdateProcessesSafe(object list)
        {
            bool invoked = InvokeRequired;
            try
            {
                if (_disposing)
                    return;

                List<ProcessInfo> processes = list as List<ProcessInfo>;

                if (!IsHandleCreated(_tree))
                {
                    Control activeControl = this.ActiveControl;
                    _tree.DataSource = processes;
                    Tree_SortColumnChanged(null, null);
                    _formState.RestoreState(this);
                    this.ActiveControl = activeControl;
                }
                else
                {
                    if (!invoked)
                    {
                        Application.DoEvents();
                    }

                    if (_tree.Created)
                    {
                        object foo = _tree.Invoke(new WaitCallback(UpdateProcessesSafe), list);

                    }
                }


            }
            catch
            {
            }
        }

        /// <summary>
        /// OK is enabled only while a row is selected; the designer starts it disabled.
        /// </summary>
        private void Tree_SelectionChanged(object sender, EventArgs e)
        {
            _okButton.Enabled = _tree.SelectedItem != null;
        }

        /// <summary>
        /// Resetting _lastDesclistShot to MinValue makes the next GetProcesses fetch the
        /// description list again instead of reusing the cached shot, and ProcessInfo.ClearCache is
        /// called before that refresh.
        /// </summary>
        private void _refreshButton_Click(object sender, EventArgs e)
        {
            _lastDesclistShot = DateTime.MinValue;
            ProcessInfo.ClearCache();
            System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(UpdateProcessesCriteria));
        }

        /// <summary>
        /// Refreshes stop while the interval list is open; closing, selecting or validating it
        /// rebuilds the timer through intervalComboBox_TextChanged.
        /// </summary>
        private void _intervalToolStripComboBox_DropDown(object sender, EventArgs e)
        {
            _timer.Stop();
        }

        private void _intervalToolStripComboBox_DropDownClosed(object sender, EventArgs e)
        {
            intervalComboBox_TextChanged(null, null);
        }

        private void SelectProcessForm_Load(object sender, EventArgs e)
        {
        }

        private void _selectAllMenuItem_Click(object sender, EventArgs e)
        {
            _tree.SelectAllRows();
        }

        private void _intervalToolStripComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            intervalComboBox_TextChanged(null, null);
        }

        private void _intervalToolStripComboBox_Validating(object sender, CancelEventArgs e)
        {
            intervalComboBox_TextChanged(null, null);
        }
        #endregion Helpers and UpdateSafe

        #region Properties

        public List<ProcessInfo> SelectedProcesses { get; set; }
        /// <summary>
        /// Each selected process becomes a space-prefixed quoted "InstanceName:Id" pair, e.g. `
        /// "a:12" "b:34"`. An empty list gives an empty string; SelectedProcesses must be set, as
        /// OK does.
        /// </summary>
        public string SelectedProcessSummary => ProcessNames(this.SelectedProcesses);

        /// <summary>
        /// Milliseconds that GetProcesses waits before fetching the description list again.
        /// </summary>
        const int SHOT_INTERVAL_CPUUSED = 2000;

        public string TargetComputer { get; internal set; } = "Q:\\";

        private string ProcessNames( List<ProcessInfo> procs)
        {
            string names = string.Empty;
            foreach (ProcessInfo p in procs)
            {
                names += $" \"{p.InstanceName}:{p.Id}\"";
            }
            return names;
        }

        #endregion Properties

        #region Fields

        /// <summary>
        /// When assigned, this replaces local enumeration in GetProcesses and receives
        /// TargetComputer.
        /// </summary>
        public ProcessListLoader processLoader;
        private ProcessListFetcher _func;
        /// <summary>
        /// Last description list fetched, merged into refreshes until it is older than
        /// SHOT_INTERVAL_CPUUSED.
        /// </summary>
        private List<ProcessInfo> _descListShot;
        private DateTime _lastCpuShot;
        private readonly FormStateTracker _formState = new FormStateTracker();
        private DateTime _lastInvocationTime = DateTime.MinValue;
        private DateTime _lastDesclistShot = DateTime.MinValue;
        /// <summary>
        /// Starts true so that no list is applied before the first fetch completes; GetProcesses
        /// sets it while fetching and clears it afterwards.
        /// </summary>
        private bool _disposing = true;
        private System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer();

        private IContainer components;
        private ToolStrip toolStrip;
        private ToolStripLabel _filterLabel;
        private ToolStripTextBox _filterTextBox;
        private ToolStripSeparator firstSeparator;
        private ToolStripLabel _intervalLabel;
        private ToolStripComboBox _intervalToolStripComboBox;
        private Panel _treePanel;
        private Button _okButton;
        private Button _cancelButton;
        private FilterableTree _tree;
        private Column _pidColumn;
        private Column _processNameColumn;
        private Column _timeColumn;
        private Column _startTimeColumn;
        private Column _cpuColumn;
        private Column _commandColumn;
        private ToolStripButton _refreshButton;
        private ContextMenuStrip profileContextMenu;
        private ToolStripMenuItem _selectAllMenuItem;
        private Column _memoryColumn;

        #endregion Fields

        #region Designer

        /// <summary>
        /// Releases the tree's resources inside a try so that a failure there still lets
        /// base.Dispose run.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }

            try
            {
                _tree.ReleaseResources();
            }
            catch
            {
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and columns; names and captions come from StringResources. The time
        /// column defaults to descending, so the default sort in Tree_SortColumnChanged puts the
        /// most processor time first. The CPU column starts inactive.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProcessSelectionForm));
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this._filterLabel = new System.Windows.Forms.ToolStripLabel();
            this._filterTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.firstSeparator = new System.Windows.Forms.ToolStripSeparator();
            this._intervalLabel = new System.Windows.Forms.ToolStripLabel();
            this._intervalToolStripComboBox = new System.Windows.Forms.ToolStripComboBox();
            this._refreshButton = new System.Windows.Forms.ToolStripButton();
            this._treePanel = new System.Windows.Forms.Panel();
            this.profileContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._selectAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._okButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this._tree = new FilterableTree();
            this._pidColumn = new Infralution.Controls.VirtualTree.Column();
            this._processNameColumn = new Infralution.Controls.VirtualTree.Column();
            this._timeColumn = new Infralution.Controls.VirtualTree.Column();
            this._memoryColumn = new Infralution.Controls.VirtualTree.Column();
            this._startTimeColumn = new Infralution.Controls.VirtualTree.Column();
            this._cpuColumn = new Infralution.Controls.VirtualTree.Column();
            this._commandColumn = new Infralution.Controls.VirtualTree.Column();
            this.toolStrip.SuspendLayout();
            this.profileContextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._tree)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._filterLabel,
            this._filterTextBox,
            this.firstSeparator,
            this._intervalLabel,
            this._intervalToolStripComboBox,
            this._refreshButton});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = StringResources.DecodeString(15202);
            this.toolStrip.Size = new System.Drawing.Size(386, 31);
            this.toolStrip.TabIndex = 0;
            this.toolStrip.Text = StringResources.DecodeString(15202);
            // 
            // _filterLabel
            // 
            this._filterLabel.Name = StringResources.DecodeString(16431);
            this._filterLabel.Size = new System.Drawing.Size(36, 28);
            this._filterLabel.Text = StringResources.DecodeString(16462);
            // 
            // _filterTextBox
            // 
            this._filterTextBox.Name = StringResources.DecodeString(76099);
            this._filterTextBox.Size = new System.Drawing.Size(101, 31);
            this._filterTextBox.TextChanged += new System.EventHandler(this._workingDirRemoteTextbox_TextChanged);
            // 
            // firstSeparator
            // 
            this.firstSeparator.Margin = new System.Windows.Forms.Padding(8, 0, 0, 0);
            this.firstSeparator.Name = StringResources.DecodeString(15223);
            this.firstSeparator.Size = new System.Drawing.Size(6, 31);
            // 
            // _intervalLabel
            // 
            this._intervalLabel.Margin = new System.Windows.Forms.Padding(8, 1, 0, 2);
            this._intervalLabel.Name = StringResources.DecodeString(76144);
            this._intervalLabel.Size = new System.Drawing.Size(77, 28);
            this._intervalLabel.Text = StringResources.DecodeString(91982);
            // 
            // _intervalToolStripComboBox
            // 
            this._intervalToolStripComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._intervalToolStripComboBox.Items.AddRange(new object[] {
            "0.5 seconds",
            StringResources.DecodeString(76196),
            StringResources.DecodeString(76205),
            StringResources.DecodeString(76214)});
            this._intervalToolStripComboBox.Name = StringResources.DecodeString(92022);
            this._intervalToolStripComboBox.Size = new System.Drawing.Size(75, 31);
            this._intervalToolStripComboBox.DropDown += new System.EventHandler(this._intervalToolStripComboBox_DropDown);
            this._intervalToolStripComboBox.DropDownClosed += new System.EventHandler(this._intervalToolStripComboBox_DropDownClosed);
            this._intervalToolStripComboBox.TextChanged += new System.EventHandler(this.intervalComboBox_TextChanged);
            // 
            // _refreshButton
            // 
            this._refreshButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._refreshButton.Image = ((System.Drawing.Image)(resources.GetObject(StringResources.DecodeString(92079))));
            this._refreshButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._refreshButton.Name = StringResources.DecodeString(92136);
            this._refreshButton.Size = new System.Drawing.Size(28, 28);
            this._refreshButton.Text = StringResources.DecodeString(92181);
            this._refreshButton.Click += new System.EventHandler(this._refreshButton_Click);
            // 
            // _treePanel
            // 
            this._treePanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._treePanel.ContextMenuStrip = this.profileContextMenu;
            this._treePanel.Location = new System.Drawing.Point(0, 32);
            this._treePanel.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this._treePanel.Name = StringResources.DecodeString(18660);
            this._treePanel.Size = new System.Drawing.Size(386, 166);
            this._treePanel.TabIndex = 1;
            // 
            // profileContextMenu
            // 
            this.profileContextMenu.ImageScalingSize = new System.Drawing.Size(16, 16);
            this.profileContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._selectAllMenuItem});
            this.profileContextMenu.Name = StringResources.DecodeString(39898);
            this.profileContextMenu.Size = new System.Drawing.Size(165, 26);
            // 
            // _selectAllMenuItem
            // 
            this._selectAllMenuItem.Name = StringResources.DecodeString(77161);
            this._selectAllMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
            this._selectAllMenuItem.Size = new System.Drawing.Size(164, 22);
            this._selectAllMenuItem.Text = StringResources.DecodeString(77214);
            this._selectAllMenuItem.Click += new System.EventHandler(this._selectAllMenuItem_Click);
            // 
            // _okButton
            // 
            this._okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._okButton.Enabled = false;
            this._okButton.Location = new System.Drawing.Point(207, 202);
            this._okButton.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this._okButton.Name = StringResources.DecodeString(17804);
            this._okButton.Size = new System.Drawing.Size(76, 26);
            this._okButton.TabIndex = 2;
            this._okButton.Text = StringResources.DecodeString(40674);
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler(this._okButton_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(299, 202);
            this._cancelButton.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this._cancelButton.Name = StringResources.DecodeString(17828);
            this._cancelButton.Size = new System.Drawing.Size(76, 26);
            this._cancelButton.TabIndex = 3;
            this._cancelButton.Text = StringResources.DecodeString(40679);
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
            // 
            // _tree
            // 
            this._tree.AllowAutoScrollMainColumn = false;
            this._tree.GetCellData += null;
            this._tree.ColumnCustomizeFormTitle = StringResources.DecodeString(17087);
            this._tree.Columns.Add(this._pidColumn);
            this._tree.Columns.Add(this._processNameColumn);
            this._tree.Columns.Add(this._timeColumn);
            this._tree.Columns.Add(this._memoryColumn);
            this._tree.Columns.Add(this._startTimeColumn);
            this._tree.Columns.Add(this._cpuColumn);
            this._tree.Columns.Add(this._commandColumn);
            this._tree.ContextMenuResetToDefaultsEnabled = true;
            this._tree.Cursor = System.Windows.Forms.Cursors.Default;
            this._tree.RowSelectedStyleBackup = null;
            this._tree.EnableIndentIndication = true;
            this._tree.ExpandOnDoubleClick = false;
            this._tree.HighlightText = null;
            this._tree.IsHighlightingActive = true;
            this._tree.KeepSelection = true;
            this._tree.Location = new System.Drawing.Point(0, 0);
            this._tree.MinSelection = 0;
            this._tree.Name = StringResources.DecodeString(90966);
            this._tree.RowEvenStyleBackup = null;
            this._tree.RowOddStyleBackup = null;
            this._tree.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
            this._tree.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this._tree.RowStyle.BackColor = System.Drawing.Color.White;
            this._tree.ShowFilterRow = false;
            this._tree.StyleTemplate = (Infralution.Controls.VirtualTree.StyleTemplate)3;
            this._tree.TabIndex = 0;
            this._tree.UseAlternatingRows = false;
            this._tree.UseHierachicSelection = false;
            this._tree.SelectionChanged += new System.EventHandler(this.Tree_SelectionChanged);
            // 
            // _pidColumn
            // 
            this._pidColumn.Caption = StringResources.DecodeString(92196);
            this._pidColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this._pidColumn.Name = "_pidColumn";
            this._pidColumn.Width = 60;
            // 
            // _processNameColumn
            // 
            this._processNameColumn.Caption = StringResources.DecodeString(40370);
            this._processNameColumn.Name = "_processNameColumn";
            this._processNameColumn.Width = 160;
            // 
            // _timeColumn
            // 
            this._timeColumn.Caption = StringResources.DecodeString(92203);
            this._timeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this._timeColumn.Image = ((System.Drawing.Image)(resources.GetObject(StringResources.DecodeString(92220))));
            this._timeColumn.Name = "_timeColumn";
            this._timeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // _memoryColumn
            // 
            this._memoryColumn.Caption = StringResources.DecodeString(92259);
            this._memoryColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this._memoryColumn.Name = "_memoryColumn";
            this._memoryColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this._memoryColumn.Width = 70;
            // 
            // _startTimeColumn
            // 
            this._startTimeColumn.Caption = StringResources.DecodeString(92312);
            this._startTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this._startTimeColumn.Name = "_startTimeColumn";
            this._startTimeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this._startTimeColumn.Width = 120;
            // 
            // _cpuColumn
            // 
            this._cpuColumn.Active = false;
            this._cpuColumn.Caption = StringResources.DecodeString(92333);
            this._cpuColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this._cpuColumn.Image = ((System.Drawing.Image)(resources.GetObject(StringResources.DecodeString(92372))));
            this._cpuColumn.Name = "_cpuColumn";
            this._cpuColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this._cpuColumn.Width = 40;
            // 
            // _commandColumn
            // 
            this._commandColumn.Caption = StringResources.DecodeString(92431);
            this._commandColumn.Name = "_commandColumn";
            this._commandColumn.Width = 300;
            // 
            // ProcessSelectionForm
            // 
            this.AcceptButton = this._okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._cancelButton;
            this.ClientSize = new System.Drawing.Size(386, 229);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._okButton);
            this.Controls.Add(this._treePanel);
            this.Controls.Add(this.toolStrip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringResources.DecodeString(18673))));
            this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.Name = StringResources.DecodeString(92456);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Process";
            this.Load += new System.EventHandler(this.SelectProcessForm_Load);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.profileContextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._tree)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Designer

        /// <summary>
        /// Parameterless fetch held in _func; the form assigns GetProcesses to it.
        /// </summary>
        private delegate List<ProcessInfo> ProcessListFetcher();

        /// <summary>
        /// External source of the process list for the given target computer, assigned through
        /// processLoader.
        /// </summary>
        public delegate List<ProcessInfo> ProcessListLoader(string targetComputer);
    }
}
