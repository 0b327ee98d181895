/*
 * A picker dialog lists the application pools of a target computer in a virtual tree and reports
 * the pool the user selects. The tree requests its rows on demand. MainTree_GetChildren loads
 * pools through TraceSession.GetAppPools and reuses the result for two seconds. It then keeps the
 * pools whose names match a wildcard pattern built from the search box and sorts them with the
 * shared comparer. Typing, Enter, refresh and form activation all make the tree request its rows
 * again, and both refresh paths first clear the cache timestamp so the pools are fetched again.
 */
using System; 
using System.Collections.Generic;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.DirectoryServices;
using System.ServiceProcess;
using IPTraceRemoteObject;
using Infralution.Controls.VirtualTree;

namespace App
{
	public class AppPoolPickerForm : Form
	{
		/// <summary>
		/// Time of the last pool load; a DateTime field defaults to DateTime.MinValue, so the first
		/// row request always loads.
		/// </summary>
		DateTime _last_retreival_date_time;
		/// <summary>
		/// Cached pool list reused while it is under two seconds old; filtering builds a new list
		/// and leaves this one unchanged.
		/// </summary>
		List<AppPoolEntity> _AllAppPools;

		string _TargetComputer;

        System.ComponentModel.IContainer components;
        private VirtualTree MainTree;
        private ToolStrip toolStrip;
        private ToolStripTextBox txtSearch;
        private Column MainColumn;
        private Column StartTypeColumn;
        private Button OKButton;
        private Button cancelButton;
        private Label generalLabel;
        private TextBox CurrentSelectionTextBox;
        private Column column1;
        private ContextMenuStrip profileContextMenu;
        private ToolStripMenuItem refreshToolStripMenuItem;
        private ToolStripMenuItem cmbRefresh;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel slbLog;
        private ToolStripButton btnRefresh;
        private Column StateColumn;
        private Column RuntimeVersionColumn;
        private Column IdentityTypeColumn;
        private Column UserNameColumn;
        /// <summary>
        /// One comparer serves every sort in MainTree_GetChildren; MainColumn_SortColumnChanged
        /// sets its SortOrder.
        /// </summary>
        AppPoolEntityComparer _AppPoolSorter = new AppPoolEntityComparer();
        /// <summary>
        /// Time of the last immediate search, used to limit typing to one direct refresh per 250
        /// ms.
        /// </summary>
        DateTime _lastFilterChanged = DateTime.Now;
        /// <summary>
        /// Pattern matched against pool names; the initial "*" lets every pool through until the
        /// user types.
        /// </summary>
        string _filter = "*";

        public AppPoolPickerForm()
        {
            TargetComputer = StringResources.DecodeString(41569);
            InitializeComponent();
            MainTree.IndentWidth = 0;
            // The data source only supplies the hidden root row; its level-0 children come from
            // MainTree_GetChildren.
            MainTree.DataSource = new ArrayList();
            MainTree.GetChildren += new GetChildrenHandler(MainTree_GetChildren);
            MainTree.GetCellData += new GetCellDataHandler(MainTree_GetCellData);
            MainTree.SelectionChanged += new EventHandler(MainTree_SelectionChanged);
            MainTree.MainColumn = MainColumn;
            MainTree.ShowRootRow = false;
            txtSearch.KeyDown += new KeyEventHandler(txtSearch_KeyDown);
            txtSearch.TextChanged += new EventHandler(txtSearch_TextChanged);
        }

        private AppPoolEntity SelectedAppPoolEntity
        {
            get
            {
                return MainTree.SelectedItem as AppPoolEntity;
            }
        }
        /// <summary>
        /// Null when no pool row is selected, otherwise that pool's Name.
        /// </summary>
        public string SelectedPoolName
        {
            get
            {
                AppPoolEntity selected = SelectedAppPoolEntity;
                if (selected == null)
                    return null;

                try
                {
                    return SelectedAppPoolEntity.Name;
                }
                catch
                {
                    return SelectedAppPoolEntity.Name;
                }
            }
        }

        #region GetChildren Menu Events

        /// <summary>
        /// With no selection, reading Name throws, the exception is swallowed and the box keeps its
        /// previous text.
        /// </summary>
        private void MainTree_SelectionChanged(object sender, EventArgs e)
        {
            try 
            {
                CurrentSelectionTextBox.Text = SelectedAppPoolEntity.Name; 
            }
            catch
            {
            }
        }

        private void MainTree_GetChildren(object sender, Infralution.Controls.VirtualTree.GetChildrenEventArgs e)
        {
            // Only the root row has children; pool rows are leaves, so deeper requests return
            // without loading anything.
            if (e.Row.Level > 0)
                return;

            // Example: requests 1.5 s apart reuse the first result, while a request 3 s later
            // loads again.
            if ((DateTime.Now - _last_retreival_date_time).TotalSeconds > 2)
            {
                _AllAppPools = AppPoolPickerForm.LoadAppPools(_TargetComputer);
                _last_retreival_date_time = DateTime.Now;

            }

            List<AppPoolEntity> res = new List<AppPoolEntity>();
            foreach (AppPoolEntity app in _AllAppPools)
            {
                string name = app.Name;
                // Example: typing "web" makes the pattern "*web*", so "webfarm" and "oldweb" both
                // pass.
                if (PathHelper.WildcardMatch(_filter, name))
                    res.Add(app);
            }
            // The sort uses the comparer's current SortOrder, so each reload follows the chosen
            // column direction.
            res.Sort(_AppPoolSorter);

            if (e.Row.Level == 0)
                e.Children = res;
        }

        /// <summary>
        /// On any failure it writes the exception to the trace, shows a diagnostic message and
        /// returns an empty list, so the tree shows no rows.
        /// </summary>
        public static List<AppPoolEntity> LoadAppPools(string computerName)
        {
            List<AppPoolEntity> res;

            try
            {
                res = Pelreza.SpeedTrace.Recording.TraceSession.GetAppPools(computerName);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e);
                System.Windows.Forms.DialogResult call_res = DiagnosticLog.Show(StringResources.DecodeString(40945), StringResources.DecodeString(41139));
                res = new List<AppPoolEntity>();
            }

            return res;
        }

        /// <summary>
        /// Each column maps to one pool property, and StateColumn shows AutoStart; a column matched
        /// by no branch leaves its cell unset.
        /// </summary>
        private void MainTree_GetCellData(object sender, Infralution.Controls.VirtualTree.GetCellDataEventArgs e)
        {
            AppPoolEntity app = e.Row.Item as AppPoolEntity;
            if (e.Column == MainColumn)
            {
                e.CellData.Value = app.Name;
            }
            else if (e.Column == StateColumn)
            {
                e.CellData.Value = app.AutoStart;
            }
            else if (e.Column == UserNameColumn)
            {
                e.CellData.Value = app.UserName;
            }
            else if (e.Column == RuntimeVersionColumn)
            {
                e.CellData.Value = app.Runtime;
            }
            else if (e.Column == IdentityTypeColumn)
            {
                e.CellData.Value = app.IdentityType;
            }
        }
        #endregion

        /// <summary>
        /// Prepends each parent's name with a dot until the chain ends or a parent named "LDAP:" is
        /// reached. Example: entry "A" under "B" under "LDAP:" gives "B.A". An error while reading
        /// a parent's name keeps what was built, and any other error returns the entry's own name.
        /// </summary>
        static string GetComputerFullName(DirectoryEntry ent)
        {
            try
            {
                string res = ent.Name;
                while (ent.Parent != null)
                {
                    ent = ent.Parent;
                    if (ent.Name == "LDAP:")
                        break;

                    try
                    {
                        res = ent.Name + "." + res;
                    }
                    catch
                    {
                        break;
                    }
                }
                return res;
            }
            catch
            {
                return ent.Name;
            }

        }

        private void MainColumn_SortColumnChanged(object sender, EventArgs e)
        {
            // Descending maps to -1 and any other direction maps to 1.
            this._AppPoolSorter.SortOrder = MainTree.SortColumn.SortDirection == ListSortDirection.Descending ? -1 : 1;
        }

        private void txtSearch_TextChanged(object sender, EventArgs e)
        {
            _filter = "*";
            // The trimmed text is wrapped in "*" on both sides, so empty text gives "**", which
            // matches every name, and " abc " gives "*abc*".
            _filter = _filter + txtSearch.Text.Trim() + "*";
            TimeSpan sinceLastChange = DateTime.Now - _lastFilterChanged;
            // A keystroke after more than 250 ms of quiet searches at once; quicker keystrokes
            // start a 250 ms timer, so the latest pattern is still applied later.
            if (sinceLastChange.TotalMilliseconds > 250)
            {
                DoSearch(null, null);
                _lastFilterChanged = DateTime.Now;
            }
            else
            {
                System.Windows.Forms.Timer delayTimer = new System.Windows.Forms.Timer();
                delayTimer.Interval = 250;
                delayTimer.Tick += new EventHandler(delayTimer_Tick);
                delayTimer.Start();
            }
        }

        void delayTimer_Tick(object sender, EventArgs e)
        {
            // The timer waits while a search shows the wait cursor; once idle it searches with the
            // current _filter and stops itself.
            if (this.Cursor == Cursors.Arrow)
            {
                DoSearch(null, null);
                _lastFilterChanged = DateTime.Now;

                System.Windows.Forms.Timer timer = sender as System.Windows.Forms.Timer;
                if (timer != null)
                    timer.Stop();
            }

        }

        private void txtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter searches at once and leaves the 250 ms timestamp unchanged.
            if (e.KeyCode == Keys.Return)
                DoSearch(null, null);
        }

        /// <summary>
        /// UpdateRows makes the tree request rows again through MainTree_GetChildren, which applies
        /// _filter and the cache. A null sender also expands the root's children, and the toolbar
        /// button passes its own sender, so it skips that step. The cursor is reset on both the
        /// success and the error path.
        /// </summary>
        void DoSearch(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                MainTree.UpdateRows();

                if (sender == null)
                    MainTree.RootRow.ExpandChildren(true);

                this.Cursor = Cursors.Arrow;
            }
            catch
            {
                this.Cursor = Cursors.Arrow;
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            try
            {
                // When DialogResult is OK, the base handling, which raises Closing, is skipped.
                if (this.DialogResult != DialogResult.OK)
                    base.OnClosing(e);
            }
            catch
            {
            }
        }


        #region Menu Events
        private void OKButton_Click(object sender, EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.OK;
                // The form is hidden, not disposed, so SelectedPoolName can still be read after
                // the dialog returns.
                this.Hide();
            }
            catch
            {
            }

        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.Cancel;
                this.Hide();
            }
            catch
            {
            }
        }

        private void refreshToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // MinValue makes the cache look stale, so the next row request loads the pools again.
            _last_retreival_date_time = DateTime.MinValue;
            DoSearch(null, null);
        }

        private void MainTree_CellDoubleClick(object sender, EventArgs e)
        {
            // A double-click accepts the clicked row just like OK.
            OKButton_Click(null, null);
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            _last_retreival_date_time = DateTime.MinValue;
            DoSearch(sender, e);
        }
        #endregion

        private void MainTree_CellEndEdit(object sender, EventArgs e)
        {
            // This handler is also wired to the form's Activated event, so rows refresh whenever
            // the dialog gains focus; the pools reload only when the cache is over two seconds
            // old.
            MainTree.UpdateRows();
        }


		public string TargetComputer
		{
			get { return _TargetComputer; }
			set { _TargetComputer = value; }
		}

        protected override void Dispose(bool disposing)
        {
            // The components container owns the context menu, so disposing it releases that menu
            // too.
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style layout; control and column names and captions come from string resources,
        /// and the form's Activated event is wired to the row refresh.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AppPoolPickerForm));
            this.MainTree = new VirtualTree();
            this.MainColumn = new Column();
            this.profileContextMenu = new ContextMenuStrip(this.components);
            this.refreshToolStripMenuItem = new ToolStripMenuItem();
            this.cmbRefresh = new ToolStripMenuItem();
            this.toolStrip = new ToolStrip();
            this.txtSearch = new ToolStripTextBox();
            this.btnRefresh = new ToolStripButton();
            this.OKButton = new Button();
            this.cancelButton = new Button();
            this.generalLabel = new Label();
            this.CurrentSelectionTextBox = new TextBox();
            this.statusStrip1 = new StatusStrip();
            this.slbLog = new ToolStripStatusLabel();
            this.StateColumn = new Column();
            this.RuntimeVersionColumn = new Column();
            this.IdentityTypeColumn = new Column();
            this.UserNameColumn = new Column();
            ((ISupportInitialize)this.MainTree).BeginInit();
            this.toolStrip.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // MainTree
            // 
            this.MainTree.AllowMultiSelect = false;
            this.MainTree.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.MainTree.Columns.Add(this.MainColumn);
            this.MainTree.Columns.Add(this.StateColumn);
            this.MainTree.Columns.Add(this.RuntimeVersionColumn);
            this.MainTree.Columns.Add(this.IdentityTypeColumn);
            this.MainTree.Columns.Add(this.UserNameColumn);
            this.MainTree.ContextMenuStrip = this.profileContextMenu;
            this.MainTree.Location = new Point(0, 54);
            this.MainTree.Name = StringResources.DecodeString(17122);
            this.MainTree.Size = new Size(514, 196);
            this.MainTree.TabIndex = 0;
            this.MainTree.SortColumnChanged += new EventHandler(this.MainColumn_SortColumnChanged);
            this.MainTree.CellDoubleClick += new EventHandler(this.MainTree_CellDoubleClick);
            // 
            // MainColumn
            // 
            this.MainColumn.Caption = StringResources.DecodeString(40370);
            this.MainColumn.Name = StringResources.DecodeString(40379);
            this.MainColumn.Width = 250;
            // 
            // profileContextMenu
            // 
            this.profileContextMenu.Name = StringResources.DecodeString(39898);
            this.profileContextMenu.Size = new Size(61, 4);
            // 
            // refreshToolStripMenuItem
            // 
            this.refreshToolStripMenuItem.Name = StringResources.DecodeString(40468);
            this.refreshToolStripMenuItem.Size = new Size(32, 19);
            // 
            // cmbRefresh
            // 
            this.cmbRefresh.Name = StringResources.DecodeString(40511);
            this.cmbRefresh.Size = new Size(32, 19);
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new ToolStripItem[] { this.txtSearch, this.btnRefresh });
            this.toolStrip.Location = new Point(0, 0);
            this.toolStrip.Name = StringResources.DecodeString(15202);
            this.toolStrip.Size = new Size(526, 25);
            this.toolStrip.TabIndex = 1;
            this.toolStrip.Text = StringResources.DecodeString(15202);
            // 
            // txtSearch
            // 
            this.txtSearch.Name = StringResources.DecodeString(16477);
            this.txtSearch.Size = new Size(250, 25);
            // 
            // btnRefresh
            // 
            this.btnRefresh.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnRefresh.Image = (Image)resources.GetObject(StringResources.DecodeString(40556));
            this.btnRefresh.ImageTransparentColor = Color.Magenta;
            this.btnRefresh.Name = StringResources.DecodeString(40621);
            this.btnRefresh.Size = new Size(23, 22);
            this.btnRefresh.Text = StringResources.DecodeString(16742);
            this.btnRefresh.Click += new EventHandler(this.btnRefresh_Click);
            // 
            // OKButton
            // 
            this.OKButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.OKButton.Location = new Point(358, 294);
            this.OKButton.Name = StringResources.DecodeString(40674);
            this.OKButton.Size = new Size(75, 23);
            this.OKButton.TabIndex = 2;
            this.OKButton.Text = StringResources.DecodeString(40674);
            this.OKButton.UseVisualStyleBackColor = true;
            this.OKButton.Click += new EventHandler(this.OKButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(439, 294);
            this.cancelButton.Name = StringResources.DecodeString(40679);
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = StringResources.DecodeString(40679);
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new EventHandler(this.CancelButton_Click);
            // 
            // generalLabel
            // 
            this.generalLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.generalLabel.AutoSize = true;
            this.generalLabel.Location = new Point(12, 262);
            this.generalLabel.Name = StringResources.DecodeString(6405);
            this.generalLabel.Size = new Size(52, 13);
            this.generalLabel.TabIndex = 4;
            this.generalLabel.Text = StringResources.DecodeString(17785);
            // 
            // CurrentSelectionTextBox
            // 
            this.CurrentSelectionTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.CurrentSelectionTextBox.Location = new Point(81, 259);
            this.CurrentSelectionTextBox.Name = StringResources.DecodeString(41224);
            this.CurrentSelectionTextBox.ReadOnly = true;
            this.CurrentSelectionTextBox.Size = new Size(433, 20);
            this.CurrentSelectionTextBox.TabIndex = 5;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new ToolStripItem[] { this.slbLog });
            this.statusStrip1.Location = new Point(0, 320);
            this.statusStrip1.Name = StringResources.DecodeString(40758);
            this.statusStrip1.Size = new Size(526, 22);
            this.statusStrip1.TabIndex = 7;
            this.statusStrip1.Text = StringResources.DecodeString(40758);
            // 
            // slbLog
            // 
            this.slbLog.Name = StringResources.DecodeString(40783);
            this.slbLog.Size = new Size(39, 17);
            this.slbLog.Text = StringResources.DecodeString(40320);
            // 
            // StateColumn
            // 
            this.StateColumn.Caption = StringResources.DecodeString(41255);
            this.StateColumn.Name = StringResources.DecodeString(41276);
            // 
            // RuntimeVersionColumn
            // 
            this.RuntimeVersionColumn.Caption = StringResources.DecodeString(41307);
            this.RuntimeVersionColumn.Name = StringResources.DecodeString(41322);
            // 
            // IdentityTypeColumn
            // 
            this.IdentityTypeColumn.Caption = StringResources.DecodeString(41349);
            this.IdentityTypeColumn.Name = StringResources.DecodeString(41376);
            // 
            // UserNameColumn
            // 
            this.UserNameColumn.Caption = StringResources.DecodeString(41413);
            this.UserNameColumn.Name = StringResources.DecodeString(41432);
            // 
            // AppPoolPickerForm
            // 
            this.AcceptButton = this.OKButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(526, 342);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.CurrentSelectionTextBox);
            this.Controls.Add(this.generalLabel);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.MainTree);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.Name = StringResources.DecodeString(41461);
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = StringResources.DecodeString(41498);
            this.Activated += new EventHandler(this.MainTree_CellEndEdit);
            ((ISupportInitialize)this.MainTree).EndInit();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
