/*
 * Shows a dockable selector that lists the IIS sites and applications of a target computer, lets
 * the user narrow them with filter text and pick one, and also holds an app-pool comparer and an
 * ADSI folder walker. The tree pulls its rows through virtualTree1_GetChildren. That handler
 * refetches the site list into cachedList at most once every two seconds, keeps the entries whose
 * site name, path or app pool match filter, and sorts them with myComparer. Filter typing, Enter,
 * the toolbar button and activation all refresh the rows, so that handler rebuilds them. OK and
 * Cancel set DialogResult and hide the form, so the caller reads SelectedSite or
 * SelectedSiteAsText afterwards.
 */
namespace App
{
    /// <summary>
    /// Orders app pools by Name using culture-sensitive string.Compare, then multiplies by
    /// SortOrder. For example, "A" against "B" gives a negative result, which becomes positive when
    /// SortOrder is -1.
    /// </summary>
    public class AppPoolEntityComparer : System.Collections.Generic.IComparer<IPTraceRemoteObject.AppPoolEntity>
    {
        /// <summary>
        /// Set this to 1 for ascending or -1 for descending; 0 would make every pair compare equal.
        /// </summary>
        public int SortOrder = 1;
        public AppPoolEntityComparer()
        {
        }

        public int Compare(IPTraceRemoteObject.AppPoolEntity x, IPTraceRemoteObject.AppPoolEntity y)
        {
            return string.Compare(x.Name, y.Name) * SortOrder;
        }
    }
}
namespace Pelreza.SpeedTrace.UserInterface.IISWebSiteSelector
{
    /// <summary>
    /// Acts as a modal-style picker built on a docking window, and it is kept alive between uses
    /// because HideOnClose is set.
    /// </summary>
    public class IISWebSiteSelector : WeifenLuo.WinFormsUI.Docking.DockContent
    {
        #region IComparer<WebSiteEntity> Members

        /// <summary>
        /// This is shared with shownList.Sort in GetChildren, and its SortOrder is flipped by
        /// virtualTree1_SortColumnChanged. It always compares SiteName, whichever column is sorted.
        /// </summary>
        private App.WebSiteEntityComparer myComparer = new App.WebSiteEntityComparer();

        #endregion

        /// <summary>
        /// Starts at DateTime.MinValue, so the first GetChildren call always fetches. Resetting it
        /// to MinValue forces the next call to refetch.
        /// </summary>
        private System.DateTime lastUpdateDate;
        /// <summary>
        /// Holds the last fetched list. On a failed fetch it becomes an empty list, so the filter
        /// loop always has something to iterate.
        /// </summary>
        private System.Collections.Generic.List<IPTraceRemoteObject.WebSiteEntity> cachedList;

        private System.ComponentModel.IContainer components = null;
        private Infralution.Controls.VirtualTree.VirtualTree virtualTree1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripTextBox toolStripFilter;
        private Infralution.Controls.VirtualTree.Column columnPath;
        private Infralution.Controls.VirtualTree.Column columnAppPoolName;
        private System.Windows.Forms.Button OK;
        private System.Windows.Forms.Button Cancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxSelected;

        public IISWebSiteSelector()
        {
            // This default is set before the designer code runs; callers change TargetComputerName
            // afterwards to point at another machine.
            this.TargetComputerName = "localhost";
            InitializeComponent();
            // The tree gets its rows from the GetChildren handler rather than from this list,
            // which stays empty.
            this.virtualTree1.DataSource = new System.Collections.ArrayList();
            virtualTree1.IndentWidth = 0;
            virtualTree1.GetChildren += new Infralution.Controls.VirtualTree.GetChildrenHandler(virtualTree1_GetChildren);
            virtualTree1.GetCellData += new Infralution.Controls.VirtualTree.GetCellDataHandler(virtualTree1_GetCellData);
            virtualTree1.SelectionChanged += new System.EventHandler(virtualTree1_SelectionChanged);
            virtualTree1.MainColumn = this.columnPath;
            // Hiding the root row and using zero indent makes the level-1 site rows look like a
            // flat list.
            this.virtualTree1.ShowRootRow = false;

            toolStripFilter.KeyDown += new System.Windows.Forms.KeyEventHandler(toolStripFilter_KeyDown);
            toolStripFilter.TextChanged += new System.EventHandler(toolStripFilter_TextChanged);
            this.HideOnClose = true;
        }

        /// <summary>
        /// Returns null when nothing is selected or when the selected item is not a WebSiteEntity.
        /// </summary>
        public IPTraceRemoteObject.WebSiteEntity SelectedSite
        {
            get
            {
                return this.virtualTree1.SelectedItem as IPTraceRemoteObject.WebSiteEntity;
            }

        }

        public string SelectedSiteAsText
        {
            get
            {
                var selected = this.SelectedSite;
                if (selected == null) return null;
                var computerName = this.TargetComputerName;
                // Only the exact lowercase "localhost" is replaced, and it is replaced by the
                // local machine's DNS host name so the text works from other machines. A DNS
                // failure throws here.
                if (computerName == "localhost") computerName = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName()).HostName;
                return selected.Protocol + "://" + computerName + ":" + selected.Port + selected.Path;
            }

        }


        /// <summary>
        /// Exceptions are swallowed so that a failure while building the text, such as the DNS
        /// lookup, leaves the text box unchanged instead of breaking selection.
        /// </summary>
        private void virtualTree1_SelectionChanged(object sender, System.EventArgs e)
        {
            try
            {
                this.textBoxSelected.Text = this.SelectedSiteAsText;

            }
            catch
            {
            }
        }
        /// <summary>
        /// Supplies children only for the hidden root (level 0), so site rows have no children and
        /// never expand.
        /// </summary>
        private void virtualTree1_GetChildren(object sender, Infralution.Controls.VirtualTree.GetChildrenEventArgs e)
        {
            if (e.Row.Level > 0)
                return;
            // Throttles fetches because the tree asks for children on every UpdateRows call. For
            // example, a fetch at t=0 s is reused for a call at t=1.5 s, and the list is fetched
            // again at t=2.5 s.
            if ((System.DateTime.Now - lastUpdateDate).TotalSeconds > 2)
            {
                try
                {
                    cachedList = Pelreza.SpeedTrace.Recording.TraceSession.GetWebSites(TargetComputerName);
                }
                catch (System.Exception x)
                {
                    System.Diagnostics.Trace.WriteLine(x);
                    App.DiagnosticLog.ShowErrorMessage(
                        "Failed to retrieve WebSites list. Please make sure you are an Administrator and have sufficient permissions to access IIS on the target machine.",
                    "Warning"
                    );
                    // lastUpdateDate is still set after a failure, so the error dialog does not
                    // reappear for another two seconds.
                    cachedList = new System.Collections.Generic.List<IPTraceRemoteObject.WebSiteEntity>();
                }
                lastUpdateDate = System.DateTime.Now;
            }
            // The else-if chain adds each item at most once, even when several of its fields match
            // filter, which is the trimmed lowercase text from the toolbar box.
            var shownList = new System.Collections.Generic.List<IPTraceRemoteObject.WebSiteEntity>();
            foreach (var item in cachedList)
            {
                if (App.PathHelper.CompareStrings(filter, item.SiteName))
                    shownList.Add(item);
                else if (App.PathHelper.CompareStrings(filter, item.Path))
                    shownList.Add(item);
                else if (App.PathHelper.CompareStrings(filter, item.AppPool))
                    shownList.Add(item);
            }

            //Sort wizh myComparer column
            shownList.Sort(myComparer);

            if (e.Row.Level == 0)
            {
                e.Children = shownList;
                return;
            }
        }

        public System.Collections.Generic.List<System.DirectoryServices.DirectoryEntry> GetIISVirtualFolders(string strServer)
        {

            System.Collections.Generic.List<System.DirectoryServices.DirectoryEntry> result = new System.Collections.Generic.List<System.DirectoryServices.DirectoryEntry>();
            System.DirectoryServices.DirectoryEntry deW3SVC = null;
            try
            {
                string strPath = "IIS://" + strServer + "/W3SVC/1/ROOT";
                deW3SVC = null;
                if (!string.IsNullOrEmpty(this.TargetComputerUserName))
                    deW3SVC = new System.DirectoryServices.DirectoryEntry(strPath, this.TargetComputerUserName, this.TargetComputerPassword);
                else
                    deW3SVC = new System.DirectoryServices.DirectoryEntry(strPath);
                recGetFolders(deW3SVC, ref result);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {


                #region message

				try
				{
					// Hints are shown only when WindowHelper reports a major version of 7 or more;
					// otherwise the COM error passes silently.
					if (App.WindowHelper.OSMajorVersion >= 7)
					{
						// Non-administrators get a run-as-administrator hint; administrators get a
						// hint that IIS may be down and that a site can be chosen by typing its
						// name.
						if (!IsAnAdministrator())
						{
							System.Windows.Forms.DialogResult dr=App.DiagnosticLog.ShowErrorMessage(
								"Make sure that SpeedTrace Engine is running with administrative privileges.\r\n" +
								"Right-click SpeedTrace.exe and select \"Run as administrator\".\r\n" +
								"Would you like to open a Windows Explorer window for SpeedTrace Engine folder?"
								, "Message");
						}
						else
						{
							System.Windows.Forms.DialogResult dr=App.DiagnosticLog.ShowErrorMessage(
								"The IIS service may be unavailable on the target machine.\r\n" +
								"You may select the IIS application by name:\r\n" +
								"- Type a site name in the Filter textbox and press enter. \n\n"
								, "Warning"
								);
						}
					}
				}
				catch
				{
				}
                #endregion
                return result;
            }
            catch (System.Exception ex)
            {

                return result;
            }
            return result;
        }
        /// <summary>
        /// Checks whether the current Windows identity's token is in the built-in Administrators
        /// role; under UAC, a process that is not elevated reports false.
        /// </summary>
        private static bool IsAnAdministrator()
        {
            System.Security.Principal.WindowsIdentity identity = System.Security.Principal.WindowsIdentity.GetCurrent();
            System.Security.Principal.WindowsPrincipal principal = new System.Security.Principal.WindowsPrincipal(identity);
            return principal.IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator);
        }
        /// <summary>
        /// Walks the tree depth-first and adds an entry before descending into it, so each parent
        /// precedes its descendants in result. The enumerator is disposed even when reading a child
        /// throws.
        /// </summary>
        private static void recGetFolders(System.DirectoryServices.DirectoryEntry obDirEntry, ref System.Collections.Generic.List<System.DirectoryServices.DirectoryEntry> result)
        {
            System.DirectoryServices.DirectoryEntries subEntries = obDirEntry.Children;
            System.Collections.IEnumerator f = subEntries.GetEnumerator();

            try
            {
                while (f.MoveNext())
                {
                    System.DirectoryServices.DirectoryEntry New = (System.DirectoryServices.DirectoryEntry)f.Current;
                    if (isIISVFolder(New))
                    {
                        result.Add(New);
                    }
                    recGetFolders(New, ref result);
                }
            }
            finally
            {
                (f as System.IDisposable)?.Dispose();
            }
        }
        /// <summary>
        /// Reading SchemaClassName can throw, and that entry is then treated as not a folder, while
        /// recGetFolders still descends into its children.
        /// </summary>
        private static bool isIISVFolder(System.DirectoryServices.DirectoryEntry ob)
        {
            try
            {
                if (ob.SchemaClassName == "IIsWebVirtualDir" ||
                    ob.SchemaClassName == "IIsWebDirectory"
                    )
                    return true;
            }
            catch (System.Exception)
            {
            }
            return false;

        }

        /// <summary>
        /// Maps each column to one WebSiteEntity field. A column not listed here gets no value.
        /// </summary>
        private void virtualTree1_GetCellData(object sender, Infralution.Controls.VirtualTree.GetCellDataEventArgs e)
        {
            var item = (e.Row.Item as IPTraceRemoteObject.WebSiteEntity);
            if (e.Column == this.columnPath)
            {
                e.CellData.Value = item.Path;
            }
            else if (e.Column == this.columnAppPoolName)
            {
                e.CellData.Value = item.AppPool;
            }
            else if (e.Column == this.columnSiteId)
            {
                e.CellData.Value = item.SiteId;
            }
            else if (e.Column == this.columnSiteName)
            {
                e.CellData.Value = item.SiteName;
            }
            else if (e.Column == this.columnSiteState)
            {
                e.CellData.Value = item.SiteState;
            }
        }
        /// <summary>
        /// Builds a slash-separated path from the entry up to, but not including, W3SVC. For
        /// example, "app" under "ROOT" under "1" gives "1/ROOT/app". If reading a name fails, the
        /// walk stops and the partial path is returned.
        /// </summary>
        private static string getDirectoryEntryName(System.DirectoryServices.DirectoryEntry de)
        {
            try
            {
                string path = (de).Name;
                while ((de).Parent != null)
                {
                    de = de.Parent;
                    if(de.Name=="W3SVC")
                    {
                        break;
                    }
                    try
                    {
                        path = (de).Name + "/" + path;
                    }
                    catch
                    {
                        break;
                    }
                }
                return path;
            }
            catch
            {
                return de.Name;
            }
        }

        /// <summary>
        /// Only the direction is used, as 1 or -1. The new order appears on the next GetChildren
        /// sort.
        /// </summary>
        private void virtualTree1_SortColumnChanged(object sender, System.EventArgs e)
        {
            this.myComparer.SortOrder = this.virtualTree1.SortColumn.SortDirection == System.ComponentModel.ListSortDirection.Descending ? -1 : 1;
        }

        /// <summary>
        /// Holds the trimmed, lowercased filter text that GetChildren reads; it starts empty.
        /// </summary>
        private string filter = "";


        /// <summary>
        /// Time of the last applied filter, used to debounce typing. It starts at construction
        /// time.
        /// </summary>
        private System.DateTime myLastUpdate = System.DateTime.Now;

        /// <summary>
        /// Debounces typing. If more than 100 ms have passed since the last apply, the filter is
        /// applied now; otherwise a new 100 ms timer applies it later. The filter field is updated
        /// first, so any delayed apply uses the latest text.
        /// </summary>
        private void toolStripFilter_TextChanged(object sender, System.EventArgs e)
        {
            filter = "";
            filter = filter + this.toolStripFilter.Text.Trim().ToLower() + "";

            var span = System.DateTime.Now - myLastUpdate;
            if (span.TotalMilliseconds > 100)
            {
                this.filterApply_Click(null, null);
                myLastUpdate = System.DateTime.Now;

            }
            else
            {
                var filterTimer = new System.Windows.Forms.Timer();
                filterTimer.Interval = 100;
                filterTimer.Tick += new System.EventHandler(t1_Tick);
                filterTimer.Start();
            }
        }


        /// <summary>
        /// Applies the filter and stops the ticking timer only when the cursor is Arrow, the state
        /// filterApply_Click leaves after finishing. Otherwise the timer keeps ticking and retries
        /// 100 ms later.
        /// </summary>
        private void t1_Tick(object sender, System.EventArgs e)
        {
            if (this.Cursor == System.Windows.Forms.Cursors.Arrow)
            {
                this.filterApply_Click(null, null);
                myLastUpdate = System.DateTime.Now;
                var timer = sender as System.Windows.Forms.Timer;
                if (timer != null) timer.Stop();
            }
        }

        /// <summary>
        /// Enter applies the filter at once, without the typing debounce.
        /// </summary>
        private void toolStripFilter_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Return)
                this.filterApply_Click(null, null);
        }

        /// <summary>
        /// UpdateRows refreshes the tree, which lets GetChildren rebuild the rows with the current
        /// filter. The wait cursor marks this as busy for t1_Tick.
        /// </summary>
        private void filterApply_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                virtualTree1.UpdateRows();

                string text = this.toolStripFilter.Text.Trim();
                if (text.Length == 0)
                {
                    text = null;
                }

                // Internal callers pass a null sender and re-expand the root. The toolbar button
                // passes itself, so it refreshes without expanding.
                if (sender == null)
                    this.virtualTree1.RootRow.ExpandChildren(true);
                this.Cursor = System.Windows.Forms.Cursors.Arrow;
            }
            catch
            {
                // The cursor is restored on failure too; otherwise t1_Tick would never see Arrow
                // and its timer would never stop.
                this.Cursor = System.Windows.Forms.Cursors.Arrow;
            }
        }

        /// <summary>
        /// When DialogResult is OK, base closing handling is skipped; any other result, including
        /// none, goes through the base class.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            try
            {

                if (this.DialogResult != System.Windows.Forms.DialogResult.OK)
                {
                    base.OnClosing(e);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The form is hidden, not disposed, so the caller can read SelectedSite after the dialog
        /// returns.
        /// </summary>
        private void OK_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Hide();
            }
            catch
            {
            }
        }

        private void Cancel_Click(object sender, System.EventArgs e)
        {
            try
            {

                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.Hide();
            }
            catch
            {
            }
        }

        private void toolStripButtonApplyFilter_Click(object sender, System.EventArgs e)
        {
            this.lastUpdateDate = System.DateTime.MinValue;
            this.filterApply_Click(null, null);

        }

        /// <summary>
        /// A double-click accepts the selection just as the OK button does.
        /// </summary>
        private void virtualTree1_CellDoubleClick(object sender, System.EventArgs e)
        {
            this.OK_Click(null, null);
        }

        /// <summary>
        /// Wired to the toolbar button. Resetting lastUpdateDate forces a fresh fetch from the
        /// target instead of using the two-second cache.
        /// </summary>
        private void toolStripButtonApplyFilter_Click_1(object sender, System.EventArgs e)
        {
            this.lastUpdateDate = System.DateTime.MinValue;
            this.filterApply_Click(sender, e);
        }

        /// <summary>
        /// Refreshes rows on activation; a fetch only happens if the cache is older than two
        /// seconds.
        /// </summary>
        private void IISWebSiteSelector_Activated(object sender, System.EventArgs e)
        {
            virtualTree1.UpdateRows();
        }

        /// <summary>
        /// Used for the site fetch, the URL host in SelectedSiteAsText and the ADSI path.
        /// </summary>
        public string TargetComputerName { get; set; }
        /// <summary>
        /// Used only by GetIISVirtualFolders; when it is null or empty, the current user's
        /// credentials are used.
        /// </summary>
        public string TargetComputerUserName { get; set; }
        public string TargetComputerPassword { get; set; }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Designer Code

        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem stopToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem startToolStripMenuItem;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IISWebSiteSelector));
            this.virtualTree1 = new Infralution.Controls.VirtualTree.VirtualTree();
            this.columnPath = new Infralution.Controls.VirtualTree.Column();
            this.columnAppPoolName = new Infralution.Controls.VirtualTree.Column();
            this.columnSiteName = new Infralution.Controls.VirtualTree.Column();
            this.columnSiteState = new Infralution.Controls.VirtualTree.Column();
            this.columnSiteId = new Infralution.Controls.VirtualTree.Column();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.stopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.startToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripFilter = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripButtonApplyFilter = new System.Windows.Forms.ToolStripButton();
            this.OK = new System.Windows.Forms.Button();
            this.Cancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxSelected = new System.Windows.Forms.TextBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            ((System.ComponentModel.ISupportInitialize)(this.virtualTree1)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // virtualTree1
            // 
            this.virtualTree1.AllowMultiSelect = false;
            this.virtualTree1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right));
            virtualTree1.Columns.Add(this.columnPath);
            virtualTree1.Columns.Add(this.columnAppPoolName);
            virtualTree1.Columns.Add(this.columnSiteName);
            virtualTree1.Columns.Add(this.columnSiteState);
            virtualTree1.Columns.Add(this.columnSiteId);
            this.virtualTree1.ContextMenuStrip = this.contextMenuStrip1;
            this.virtualTree1.Location = new System.Drawing.Point(0, 54);
            this.virtualTree1.Name = "virtualTree1";
            this.virtualTree1.Size = new System.Drawing.Size(514, 196);
            this.virtualTree1.TabIndex = 0;
            this.virtualTree1.SortColumnChanged += new System.EventHandler(this.virtualTree1_SortColumnChanged);
            this.virtualTree1.CellDoubleClick += new System.EventHandler(this.virtualTree1_CellDoubleClick);
            // 
            // columnPath
            // 
            this.columnPath.Caption = "Path";
            this.columnPath.Name = "columnPath";
            this.columnPath.Width = 250;
            // 
            // columnAppPoolName
            // 
            this.columnAppPoolName.Caption = "AppPool Name";
            this.columnAppPoolName.Name = "columnAppPoolName";
            this.columnAppPoolName.Sortable = false;
            this.columnAppPoolName.Width = 140;
            // 
            // columnSiteName
            // 
            this.columnSiteName.Caption = "Site Name";
            this.columnSiteName.Name = "columnSiteName";
            // 
            // columnSiteState
            // 
            this.columnSiteState.Caption = "State";
            this.columnSiteState.Name = "columnSiteState";
            // 
            // columnSiteId
            // 
            this.columnSiteId.Caption = "Id";
            this.columnSiteId.Name = "columnSiteId";
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // stopToolStripMenuItem
            // 
            this.stopToolStripMenuItem.Name = "stopToolStripMenuItem";
            this.stopToolStripMenuItem.Size = new System.Drawing.Size(32, 19);
            // 
            // startToolStripMenuItem
            // 
            this.startToolStripMenuItem.Name = "startToolStripMenuItem";
            this.startToolStripMenuItem.Size = new System.Drawing.Size(32, 19);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripFilter,
            this.toolStripButtonApplyFilter});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(526, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripFilter
            // 
            this.toolStripFilter.Name = "toolStripFilter";
            this.toolStripFilter.Size = new System.Drawing.Size(250, 25);
            // 
            // toolStripButtonApplyFilter
            // 
            this.toolStripButtonApplyFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonApplyFilter.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonApplyFilter.Image")));
            this.toolStripButtonApplyFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonApplyFilter.Name = "toolStripButtonApplyFilter";
            this.toolStripButtonApplyFilter.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonApplyFilter.Text = "toolStripButton1";
            this.toolStripButtonApplyFilter.Click += new System.EventHandler(this.toolStripButtonApplyFilter_Click_1);
            // 
            // OK
            // 
            this.OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.OK.Location = new System.Drawing.Point(358, 294);
            this.OK.Name = "OK";
            this.OK.Size = new System.Drawing.Size(75, 23);
            this.OK.TabIndex = 2;
            this.OK.Text = "OK";
            this.OK.UseVisualStyleBackColor = true;
            this.OK.Click += new System.EventHandler(this.OK_Click);
            // 
            // Cancel
            // 
            this.Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel.Location = new System.Drawing.Point(439, 294);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(75, 23);
            this.Cancel.TabIndex = 3;
            this.Cancel.Text = "Cancel";
            this.Cancel.UseVisualStyleBackColor = true;
            this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 262);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(52, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Selected:";
            // 
            // textBoxSelected
            // 
            this.textBoxSelected.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxSelected.Location = new System.Drawing.Point(81, 259);
            this.textBoxSelected.Name = "textBoxSelected";
            this.textBoxSelected.ReadOnly = true;
            this.textBoxSelected.Size = new System.Drawing.Size(433, 20);
            this.textBoxSelected.TabIndex = 5;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 320);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(526, 22);
            this.statusStrip1.TabIndex = 7;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(39, 17);
            this.toolStripStatusLabel1.Text = "Ready";
            // 
            // IISWebSiteSelector
            // 
            this.AcceptButton = this.OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.Cancel;
            this.ClientSize = new System.Drawing.Size(526, 342);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.textBoxSelected);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Cancel);
            this.Controls.Add(this.OK);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.virtualTree1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "IISWebSiteSelector";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.TabText = "IIS SITE SELECTOR";
            this.Text = "IIS WebSite Selector";
            this.Activated += new System.EventHandler(this.IISWebSiteSelector_Activated);
            ((System.ComponentModel.ISupportInitialize)(this.virtualTree1)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripButton toolStripButtonApplyFilter;
        private Infralution.Controls.VirtualTree.Column columnSiteName;
        private Infralution.Controls.VirtualTree.Column columnSiteState;
        private Infralution.Controls.VirtualTree.Column columnSiteId;




    }
}
