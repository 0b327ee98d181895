/*
 * Shows a dialog that lists the child entries of the IIS W3SVC directory node on a target
 * computer, lets the user narrow the list with filter text, and returns the chosen entry's name.
 * The VirtualTree pulls its rows through vtvWebSites_GetChildren, which reloads the shared
 * dataList only when it is more than 2 seconds old, then filters it and sorts it with the shared
 * comparer. Filter, the refresh handlers and Activated all call UpdateRows to make the tree ask
 * for rows again. Selecting a row copies its name into the read-only text box. OK or a
 * double-click sets DialogResult to OK and hides the form, after which the caller reads
 * SelectedEntryName.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.DirectoryServices;
using System.Windows.Forms;
using System.Collections;
using System.Text;
using Infralution.Controls.VirtualTree;
using System.Runtime.InteropServices;
using System.Security.Principal;


namespace App.Options
{
    public class IisWebSiteSelectorForm : Form
    {

        #region Private Fields

        /// <summary>
        /// Time of the last directory fetch. Its default is DateTime.MinValue, so the first
        /// GetChildren call always fetches, and both refresh handlers reset it to MinValue to force
        /// a new fetch.
        /// </summary>
        private DateTime lastListUpdate;
        /// <summary>
        /// Unfiltered entries from the last fetch; GetChildren builds a fresh filtered and sorted
        /// copy from it on each call.
        /// </summary>
        private List<DirectoryEntry> dataList;
        private string computerName;
        /// <summary>
        /// Shared sorter; vtvWebSites_SortColumnChanged sets its direction, which is applied at the
        /// next sort in GetChildren.
        /// </summary>
        private DirectoryEntryComparer comparer = new DirectoryEntryComparer();
        #endregion

        #region Designer Fields

        /// <summary>
        /// Designer container that owns contextMenuStrip and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private VirtualTree vtvWebSites;
        private ToolStrip toolStrip;
        private ToolStripTextBox txtFilter;
        private Column colName;
        private Column colPath;
        private Button btnOK;
        private Button btnCancel;
        private Label lblWebSiteName;
        private TextBox txtWebSiteName;
        private Column colSchema;
        private CheckBox chkMatchCase;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem refreshToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel statusLabel;
        private ToolStripButton refreshListToolStripButton;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IisWebSiteSelectorForm"/> class.
        /// </summary>
        public IisWebSiteSelectorForm()
        {
            // Set before InitializeComponent so a computer name is in place before the tree first
            // asks for rows.
            TargetComputer = "localhost";
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // No indent is needed because GetChildren only supplies rows for the root, so the tree
            // shows a flat list.
            vtvWebSites.IndentWidth = 0;
            //add our data provider to the VirtualTree
            vtvWebSites.DataSource = new ArrayList();
            //set the delegate to retrieve the root folders
            vtvWebSites.GetChildren += new GetChildrenHandler(vtvWebSites_GetChildren);
            //set the delegate to retrieve the cell data
            vtvWebSites.GetCellData += new GetCellDataHandler(vtvWebSites_GetCellData);
            //update the name textbox with the selected site
            vtvWebSites.SelectionChanged += new EventHandler(vtvWebSites_SelectionChanged);

            // With the root row hidden, the root's children appear as top-level rows, and only
            // colName gets cell data.
            vtvWebSites.MainColumn = colName;
            vtvWebSites.ShowRootRow = false;
            // Enter filters at once, while typing goes through the 250 ms throttle in
            // txtFilter_Changed.
            txtFilter.KeyDown += new KeyEventHandler(txtFilter_KeyDown);
            txtFilter.TextChanged += new EventHandler(txtFilter_Changed);
        }


        #endregion

        #region Public Properties

        /// <summary>
        /// Null when nothing is selected or when the selected item is not a DirectoryEntry.
        /// </summary>
        private DirectoryEntry SelectedDirectoryEntry
        {
            get
            {
                return vtvWebSites.SelectedItem as DirectoryEntry;
            }
        }

        /// <summary>
        /// Null when there is no selection, otherwise the selected entry's Name; callers read it
        /// after the dialog has been hidden.
        /// </summary>
        public string SelectedEntryName
        {
            get
            {
                if (SelectedDirectoryEntry == null)
                    return null;
                try
                {
                    return SelectedDirectoryEntry.Name;
                }
                catch
                {
                    return SelectedDirectoryEntry.Name;
                }
            }
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Selected index changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void vtvWebSites_SelectionChanged(object sender, EventArgs e)
        {
            // Errors are swallowed, for example the NullReferenceException raised when the
            // selection is cleared, so the text box keeps its last value.
            try
            {
                this.txtWebSiteName.Text = SelectedDirectoryEntry.Name;
            }
            catch
            { }
        }


        /// <summary>
        /// Handles the GetChildren event of the VirtualTree control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Infralution.Controls.VirtualTree.GetChildrenEventArgs"/> instance containing the event data.</param>
        void vtvWebSites_GetChildren(object sender, GetChildrenEventArgs e)
        {
            // add the root folders
            if (e.Row.Level > 0)
                return;
            // Throttles directory access: if the last fetch was 1.5 seconds ago the cached list is
            // reused, but if it was 2.5 seconds ago the list is fetched again.
            if ((DateTime.Now - lastListUpdate).TotalSeconds > 2)
            {
                dataList = new List<DirectoryEntry>(GetChildEntries(TargetComputer));
                lastListUpdate = DateTime.Now;
            }
            List<DirectoryEntry> Filteredlist = new List<DirectoryEntry>();
            foreach (DirectoryEntry entry in dataList)
            {
                // Reloads each entry's property cache on every pass, even when dataList itself
                // came from the cache.
                entry.RefreshCache();
                string sName = entry.Name;
                // Without Match Case both the name and the filter text are lower-cased, so the
                // comparison ignores case; the filter text is read here under the current
                // checkbox state.
                if (!this.chkMatchCase.Checked)
                    sName = sName.ToLower();
                string sFilter = this.chkMatchCase.Checked ? txtFilter.Text.Trim() : txtFilter.Text.Trim().ToLower();

                // Entries are kept only when ControlHelper.SearchForKeyword returns true for the
                // prepared filter text and name.
                if (ControlHelper.SearchForKeyword(sFilter, sName))
                    Filteredlist.Add(entry);
                
            }
            Filteredlist.Sort(comparer);
            // Deeper levels have already returned above, so this always hands the sorted list to
            // the root row.
            if (e.Row.Level == 0)
                e.Children = Filteredlist;
        }

        public static List<DirectoryEntry> GetChildEntries(string computer)
        {
            List<DirectoryEntry> dataList = new List<DirectoryEntry>();
            try
            {
                foreach (DirectoryEntry entry in new DirectoryEntry("IIS://" + computer + "/W3SVC").Children)
                {
                    dataList.Add(entry);
                }
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                try
                {
                    // A non-administrator is told to run as administrator; an administrator sees
                    // the configuration warning only when OperatingSystem.MajorVersion is 7 or
                    // higher, and sees no message otherwise. Failures while showing these messages
                    // are ignored.
                    if (!IsAdministrator())
                        MessageBoxHelper.ShowWarning("Failed to Get IIS Data", "This program must be run as an administrator user to access IIS resources.");
                    else if (OperatingSystem.MajorVersion >= 7)
                    {
                        DialogResult result = MessageBoxHelper.ShowWarning("Failed to Get IIS Data", "Please make sure that you follow the guidelines in the user guide for configuring your machine properly to talk to IIS via SpeedTrace.");
                    }
                }
                catch { }
                return dataList;
            }
            catch (Exception)
            {
                return dataList;
            }
            return dataList;
        }

        /// <summary>
        /// True when the current Windows identity is in the built-in Administrators role.
        /// </summary>
        private static bool IsAdministrator()
        {
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(identity);
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }
        /// <summary>
        /// Whether the directory entry is an application pool
        /// </summary>
        /// <param name="entry">The entry to check</param>
        /// <returns>True if its an application pool, false otherwise</returns>
        private static bool IsApplicationPool(DirectoryEntry entry)
        {
            // Reading SchemaClassName can throw; in that case the entry is treated as not being a
            // pool.
            try
            {
                if (entry.SchemaClassName == "IIsApplicationPool" || entry.SchemaClassName == "IIsApplicationPools")
                {
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Handles the GetCellData event of the VirtualTree control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Infralution.Controls.VirtualTree.GetCellDataEventArgs"/> instance containing the event data.</param>
        void vtvWebSites_GetCellData(object sender, GetCellDataEventArgs e)
        {
            // Only the name column is filled in; every other column is left empty.
            DirectoryEntry entry = e.Row.Item as DirectoryEntry;
            // Name Column
            if (e.Column == colName)
            {
                e.CellData.Value = entry.Name;
            }
        }
        /// <summary>
        /// Walks up the parent chain, adding each parent's name in front, and stops before the node
        /// named "lm", at the top of the chain, or when a name cannot be read. For example, entry
        /// "1" under "W3SVC" under "lm" gives "W3SVC/1".
        /// </summary>
        private static string GetIISItemPrefix(DirectoryEntry entry)
        {
            try
            {//go to parent item until parent is 'lm'
                string prefix = entry.Name;
                while (entry.Parent != null)
                {
                    entry = entry.Parent;

                    if (entry.Name == "lm")
                        break;
                    try
                    {
                        prefix = entry.Name + "/" + prefix;
                    }
                    catch
                    {
                        break;
                    }
                }
                return prefix;
            }
            catch
            {
                return entry.Name;
            }
        }
        void vtvWebSites_SortColumnChanged(object sender, EventArgs e)
        {
            // Descending gives -1 and any other direction gives 1.
            comparer.SortDirection = vtvWebSites.SortColumn.SortDirection == ListSortDirection.Descending ? -1 : 1;
        }
        /// <summary>
        /// If more than 250 ms have passed since the last filter, the filter runs now. Otherwise a
        /// new 250 ms timer is started, and its TextCheck tick runs the filter later, so several
        /// quick keystrokes can each start their own timer.
        /// </summary>
        void txtFilter_Changed(object sender, EventArgs e)
        {
            FilterWord = "";
            if (!this.chkMatchCase.Checked)
                FilterWord += txtFilter.Text.Trim().ToLower();
            else
                FilterWord += txtFilter.Text.Trim();

            {
                if ((DateTime.Now - lastTextChange).TotalMilliseconds > 250)
                {
                    Filter(null, null);
                    lastTextChange = DateTime.Now;
                }
                else
                {
                    System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
                    t.Interval = 250;
                    t.Tick += new EventHandler(TextCheck);
                    t.Start();
                }
            }
        }
        void TextCheck(object sender, EventArgs e)
        {
            // Filter shows WaitCursor while it runs, so a tick that lands during a filter does
            // nothing and tries again on the next interval.
            if (this.Cursor == System.Windows.Forms.Cursors.Arrow)
            {
                Filter(null, null);
                lastTextChange = DateTime.Now;
                (sender as System.Windows.Forms.Timer)?.Stop();
            }
        }
        /// <summary>
        /// Starts at construction time, so text typed in the first 250 ms goes through a timer.
        /// </summary>
        DateTime lastTextChange = DateTime.Now;
        /// <summary>
        /// Filter text built by txtFilter_Changed, lower-cased unless Match Case is checked.
        /// </summary>
        string FilterWord = "";
        void txtFilter_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                Filter(null, null);
        }
        /// <summary>
        /// UpdateRows makes the tree call GetChildren again, which rebuilds the filtered list. Rows
        /// are expanded only when sender is null, so the toolbar refresh, which passes its own
        /// sender, skips that step. The cursor goes back to Arrow on both the success and failure
        /// paths.
        /// </summary>
        void Filter(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                vtvWebSites.UpdateRows();
                int nLen = this.txtFilter.Text.Trim().Length;
                if (sender == null)
                {
                    vtvWebSites.RootRow.ExpandChildren(true);
                }
                Cursor = Cursors.Arrow;
            }
            catch
            {
                Cursor = Cursors.Arrow;
            }
        }

        #endregion

        #region Base Method Overrides
        #region OnClosing
        /// <summary>
        /// Overridden from Form - the base closing handling runs only when the dialog was not accepted
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (DialogResult != DialogResult.OK)
                {
                    base.OnClosing(e);
                    return;
                }

            }catch { }
        }
        #endregion
        #endregion

        #region OK/okButtonClick
        /// <summary>
        /// The caller sees DialogResult OK and then reads SelectedEntryName.
        /// </summary>
        private void okButtonClick(Object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.OK;
                this.Hide();
            }
            catch
            { }
        }
        #endregion

        #region Cancel/cancelButtonClick
        private void cancelButtonClick(Object sender, EventArgs e)
        {

            try
            {
                DialogResult = DialogResult.Cancel;
                this.Hide();
            }
            catch
            { }
        }
        #endregion

        /// <summary>
        /// Clearing the timestamp makes the GetChildren call triggered by Filter's UpdateRows fetch
        /// from the directory again.
        /// </summary>
        private void refreshToolStripMenuItem_Click(object sender, EventArgs e)
        {
            lastListUpdate = DateTime.MinValue;
            Filter(null, null);
        }

        /// <summary>
        /// Also wired to CellDoubleClick in InitializeComponent, so double-clicking a row accepts
        /// the dialog.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            okButtonClick(null, null);
        }

        private void refreshListToolStripButton_Click(object sender, EventArgs e)
        {
            lastListUpdate = DateTime.MinValue;
            Filter(sender, e);
        }

        /// <summary>
        /// Re-queries the rows each time the form is activated; the cached list is reused if it was
        /// fetched less than 2 seconds ago.
        /// </summary>
        private void IisWebSiteSelectorForm_Activated(object sender, EventArgs e)
        {
            vtvWebSites.UpdateRows();
        }

        #region TargetComputer
        /// <summary>
        /// Gets or sets the name of the computer which is the target for the browsing.
        /// </summary>
        public string TargetComputer
        {
            // Read at each directory fetch, so a new value takes effect after the cache expires or
            // after a refresh.
            get
            {
                return computerName;
            }
            set
            {
                computerName = value;
            }
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Control names and captions come from StringTable by id, AcceptButton
        /// and CancelButton map Enter and Escape to btnOK and btnCancel, and btnCancel also carries
        /// DialogResult.Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IisWebSiteSelectorForm));
            this.vtvWebSites = new Infralution.Controls.VirtualTree.VirtualTree();
            this.colName = new Infralution.Controls.VirtualTree.Column();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.refreshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.txtFilter = new System.Windows.Forms.ToolStripTextBox();
            this.refreshListToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblWebSiteName = new System.Windows.Forms.Label();
            this.txtWebSiteName = new System.Windows.Forms.TextBox();
            this.chkMatchCase = new System.Windows.Forms.CheckBox();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            ((System.ComponentModel.ISupportInitialize)(this.vtvWebSites)).BeginInit();
            this.toolStrip.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // vtvWebSites
            // 
            this.vtvWebSites.AllowDrop = true;
            this.vtvWebSites.AllowMultiSelect = false;
            this.vtvWebSites.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vtvWebSites.Columns.Add(this.colName);
            this.vtvWebSites.ContextMenuStrip = this.contextMenuStrip;
            this.vtvWebSites.Location = new System.Drawing.Point(0, 54);
            this.vtvWebSites.Name = StringTable.GetString(13804);
            this.vtvWebSites.Size = new System.Drawing.Size(514, 196);
            this.vtvWebSites.TabIndex = 0;
            this.vtvWebSites.CellDoubleClick += new System.EventHandler(this.exitToolStripMenuItem_Click);
            this.vtvWebSites.SortColumnChanged += new System.EventHandler(this.vtvWebSites_SortColumnChanged);
            // 
            // colName
            // 
            this.colName.Caption = StringTable.GetString(36566);
            this.colName.Name = StringTable.GetString(36575);
            this.colName.Width = 250;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Name = StringTable.GetString(36664);
            this.contextMenuStrip.Size = new System.Drawing.Size(61, 4);
            // 
            // refreshToolStripMenuItem
            // 
            this.refreshToolStripMenuItem.Name = StringTable.GetString(36699);
            this.refreshToolStripMenuItem.Size = new System.Drawing.Size(32, 19);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = StringTable.GetString(36742);
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(32, 19);
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.txtFilter,
            this.refreshListToolStripButton});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = StringTable.GetString(12073);
            this.toolStrip.Size = new System.Drawing.Size(526, 25);
            this.toolStrip.TabIndex = 1;
            this.toolStrip.Text = StringTable.GetString(12073);
            // 
            // txtFilter
            // 
            this.txtFilter.Name = StringTable.GetString(13159);
            this.txtFilter.Size = new System.Drawing.Size(250, 25);
            // 
            // refreshListToolStripButton
            // 
            this.refreshListToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.refreshListToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.GetString(36787))));
            this.refreshListToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.refreshListToolStripButton.Name = StringTable.GetString(36852);
            this.refreshListToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.refreshListToolStripButton.Text = StringTable.GetString(13424);
            this.refreshListToolStripButton.Click += new System.EventHandler(this.refreshListToolStripButton_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(358, 294);
            this.btnOK.Name = StringTable.GetString(36905);
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = StringTable.GetString(36905);
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.okButtonClick);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(439, 294);
            this.btnCancel.Name = StringTable.GetString(36910);
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = StringTable.GetString(36910);
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.cancelButtonClick);
            // 
            // lblWebSiteName
            // 
            this.lblWebSiteName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblWebSiteName.AutoSize = true;
            this.lblWebSiteName.Location = new System.Drawing.Point(12, 262);
            this.lblWebSiteName.Name = StringTable.GetString(6383);
            this.lblWebSiteName.Size = new System.Drawing.Size(52, 13);
            this.lblWebSiteName.TabIndex = 4;
            this.lblWebSiteName.Text = StringTable.GetString(14467);
            // 
            // txtWebSiteName
            // 
            this.txtWebSiteName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtWebSiteName.Location = new System.Drawing.Point(81, 259);
            this.txtWebSiteName.Name = StringTable.GetString(37783);
            this.txtWebSiteName.ReadOnly = true;
            this.txtWebSiteName.Size = new System.Drawing.Size(433, 20);
            this.txtWebSiteName.TabIndex = 5;
            // 
            // chkMatchCase
            // 
            this.chkMatchCase.AutoSize = true;
            this.chkMatchCase.Location = new System.Drawing.Point(12, 31);
            this.chkMatchCase.Name = StringTable.GetString(15172);
            this.chkMatchCase.Size = new System.Drawing.Size(83, 17);
            this.chkMatchCase.TabIndex = 6;
            this.chkMatchCase.Text = StringTable.GetString(36968);
            this.chkMatchCase.UseVisualStyleBackColor = true;
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 320);
            this.statusStrip.Name = StringTable.GetString(36989);
            this.statusStrip.Size = new System.Drawing.Size(526, 22);
            this.statusStrip.TabIndex = 7;
            this.statusStrip.Text = StringTable.GetString(36989);
            // 
            // statusLabel
            // 
            this.statusLabel.Name = StringTable.GetString(37014);
            this.statusLabel.Size = new System.Drawing.Size(38, 17);
            this.statusLabel.Text = StringTable.GetString(36516);
            // 
            // IisWebSiteSelectorForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(526, 342);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.chkMatchCase);
            this.Controls.Add(this.txtWebSiteName);
            this.Controls.Add(this.lblWebSiteName);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.vtvWebSites);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = StringTable.GetString(37814);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = StringTable.GetString(37851);
            this.Activated += new System.EventHandler(this.IisWebSiteSelectorForm_Activated);
            ((System.ComponentModel.ISupportInitialize)(this.vtvWebSites)).EndInit();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }
}
