/*
 * Lists the IIS web and virtual directories of a target computer in a dockable window and lets the
 * user pick one as a URL. The tree gets its root children from virtualTree1_GetChildren. That
 * handler reads everything under W3SVC via GetIISVirtualFolders and caches it for two seconds. It
 * then filters the entries by the toolbar text, matching each entry's name or application pool,
 * and sorts them with myComparer. virtualTree1_GetCellData fills the columns from entry
 * properties, and selecting a row puts SelectedSiteAsText into the read-only box. Filter edits are
 * throttled to one refresh per 250 ms, and OK or Cancel only set DialogResult and hide the window.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.DirectoryServices;
using WeifenLuo.WinFormsUI.Docking;
using System.Collections.Generic;
using System.Security.Principal;
using App.Options;

namespace Pelreza.SpeedTrace.UserInterface.IISWebSiteSelector
{
    public partial class IISWebSiteSelector : DockContent
    {
        /// <summary>
        /// Shared with virtualTree1_SortColumnChanged, which sets its SortDirection; the new order
        /// shows the next time GetChildren sorts.
        /// </summary>
        DirectoryEntryComparer myComparer = new DirectoryEntryComparer();
        /// <summary>
        /// Time of the last typing-driven refresh; toolStripFilter_TextChanged and t1_Tick read it
        /// to keep refreshes at least 250 ms apart.
        /// </summary>
        DateTime myLastUpdate = DateTime.Now;

        String filter = "%";
        public IISWebSiteSelector()
        {
            // Defaults to the local machine; callers may set another server and credentials before
            // the list loads.
            TargetComputerName = "localhost";   //default

            InitializeComponent();
            
            // An empty list gives the tree only a root row, and the visible rows come from the
            // GetChildren handler wired below.
            virtualTree1.DataSource = new ArrayList();
            virtualTree1.IndentWidth = 0;
            virtualTree1.GetChildren += new Infralution.Controls.VirtualTree.GetChildrenHandler(virtualTree1_GetChildren);
            virtualTree1.GetCellData += new Infralution.Controls.VirtualTree.GetCellDataHandler(virtualTree1_GetCellData);
            virtualTree1.SelectionChanged += new EventHandler(virtualTree1_SelectionChanged);
            virtualTree1.MainColumn = columnName;
            // With the root hidden and IndentWidth 0, the folders appear as flush-left top-level
            // rows.
            virtualTree1.ShowRootRow = false;

            toolStripFilter.KeyDown += new KeyEventHandler(toolStripFilter_KeyDown);
            toolStripFilter.TextChanged += new EventHandler(toolStripFilter_TextChanged);
            // Closing hides the window instead of disposing it, so its selection is still readable
            // afterwards.
            this.HideOnClose = true;
        }

        #region filter methods (things that affects data displayed)

        #region data events

        private DirectoryEntry SelectedSite
        {
            get
            {
                // Null when nothing is selected or the selected item is not a DirectoryEntry.
                return this.virtualTree1.SelectedItem as DirectoryEntry;
            }
        }

        public string SelectedSiteAsText
        {
            get
            {
                DirectoryEntry d = this.SelectedSite;

                if (d == null) { return null; }

                //check if port other than 80 was installed for site
                try
                {
                    DirectoryEntry de = null;
                    // Bindings are kept on the site node (W3SVC/<id>), above ROOT.
                    string[] pathParts = d.Path.Substring(d.Path.IndexOf("/", 7)).Split('/');
                    string adsPath = "IIS://" + this.TargetComputerName + "/" + pathParts[1] + "/" + pathParts[2];
                    // Credentials are passed only when a user name is set.
                    if (!String.IsNullOrEmpty(TargetComputerUserName))
                        de = new DirectoryEntry(adsPath, TargetComputerUserName, TargetComputerPassword);
                    else
                        de = new DirectoryEntry(adsPath);
                    // Uses only the first binding: ":8080:" split on ':' gives "8080" at index 1.
                    string port = de.Properties["ServerBindings"][0].ToString().Split(new char[] { ':' })[1];
                    return String.Format("http://{0}:{1}/{2}", TargetComputerName, port, getDirectoryEntryUrlPath(d));
                }
                catch
                {
                    // Any failure in the lookup above falls back to port 80, for example a missing
                    // binding or a path with too few parts.
                    return String.Format("http://{0}:80/{1}", TargetComputerName, getDirectoryEntryUrlPath(d));
                }

            }
        }

        void virtualTree1_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                // Errors are swallowed, so a failure leaves the previous text in the box.
                this.textBoxSelected.Text = this.SelectedSiteAsText;
            }
            catch { }
        }

        /// <summary>
        /// Folder list last read from IIS, which GetChildren filters into a new list on each call.
        /// </summary>
        List<DirectoryEntry> cachedList;
        /// <summary>
        /// Starts at DateTime.MinValue, so the first GetChildren always loads; the Apply Filter
        /// button resets it to force a reload.
        /// </summary>
        DateTime lastUpdateDate;
        /// <summary>
        /// Limits the UAC warning in GetIISVirtualFolders to once per window instance.
        /// </summary>
        bool accessWarningShown;

        void virtualTree1_GetChildren(object sender, Infralution.Controls.VirtualTree.GetChildrenEventArgs e)
        {
            // Only the hidden root has children, so folders are never nested.
            if (e.Row.Level > 0) { return; }

            // Refreshes within two seconds of the last load reuse cachedList instead of walking
            // IIS again.
            if ((DateTime.Now - this.lastUpdateDate).TotalSeconds > 2)
            {
                cachedList = new List<DirectoryEntry>(this.GetIISVirtualFolders(this.TargetComputerName));                
                lastUpdateDate = DateTime.Now;
            }

            List<DirectoryEntry> res = new List<DirectoryEntry>();
            // Built from the current text so the current match case state applies.
            String pattern = "%" + (this.checkBoxMatchCase.Checked ? this.toolStripFilter.Text.Trim() : this.toolStripFilter.Text.Trim().ToLower()) + "%";
            foreach (DirectoryEntry d in cachedList)
            {                           
                // Reloads each entry's properties on every pass, so AppPoolId stays current even
                // though the list is cached.
                d.RefreshCache();
                String attr = d.Name;

                // Case-insensitive matching lowers both the pattern and the attribute; with Match
                // case checked, both keep their case.
                if (!this.checkBoxMatchCase.Checked) { attr = attr.ToLower(); }

                // An entry that matches by name skips the pool check, so no entry is added twice.
                if (pattern.isLike(attr))
                {
                    res.Add(d);                    
                }
                else
                {
                    //try also search on application pool
                    attr = (d.Properties["AppPoolId"].Value as String) ?? String.Empty;
                    // A missing AppPoolId is treated as an empty name.
                    if (!this.checkBoxMatchCase.Checked) { attr = attr.ToLower(); }

                    if (pattern.isLike(attr))
                    {
                        res.Add(d);
                    }
                }         
            }

            // Sorts by the leaf Name, not by the parent-prefixed text shown in the name column.
            res.Sort(myComparer);
            if (e.Row.Level == 0)
            {
                e.Children = res;
            }
        }


        /// <summary>
        /// Never throws. Entries found before a failure stay in result, because recGetFolders adds
        /// to it in place.
        /// </summary>
        public List<DirectoryEntry> GetIISVirtualFolders(String strServer)
        {
            List<DirectoryEntry> result = new List<DirectoryEntry>();
            try
            {

                string adsPath = "IIS://" + strServer + "/W3SVC";

                DirectoryEntry de = null;
                if (!String.IsNullOrEmpty(TargetComputerUserName))
                    de = new DirectoryEntry(adsPath, TargetComputerUserName, TargetComputerPassword);
                else
                    de = new DirectoryEntry(adsPath);


                recGetFolders(de, ref result);
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                try
                {
                    // The warning appears at most once per window, and only when WindowsVersion is
                    // 7 or higher. Non-administrators are told to run as Administrator and get the
                    // list collected so far.
                    if (!accessWarningShown && App.Options.OperatingSystem.WindowsVersion >= 7) //win7
                    {
                        accessWarningShown = true;
                        if (!IsAnAdministrator())
                        {
                            MessageBoxHelper.Show("The system detected that Windows UAC (User Access Control) is activated, please ensure you have launched SpeedTrace as Administrator!", "Ensure UAC is deactivated on Win 7 for full functionality");
                            return result;
                        }
                        else
                        {
                            MessageBoxHelper.Show("UAC is activated on your system: ensure you have correctly enabled the IIS 'IIS Management Compatibility' role to have full functionality", "Ensure IIS 'IIS Management Compatibility' is enabled");
                        }
                    }
                }
                catch { }
                return result;
            }
            catch (Exception)
            {
                return result;
            } 
            return result;
        }

        private static Boolean IsAnAdministrator()
        {
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(identity);
            // Checks whether the current process identity is in the built-in Administrators role.
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }

        /// <summary>
        /// Depth-first walk that recurses into every child whether or not it matches, so folders
        /// below non-matching nodes are still found. An exception anywhere ends the whole walk.
        /// </summary>
        static void recGetFolders(DirectoryEntry obDirEntry, ref List<DirectoryEntry> result)
        {
            foreach (DirectoryEntry o in obDirEntry.Children)
            {
                if (isIISVFolder(o))
                {
                    result.Add(o);
                }
                recGetFolders(o, ref result);
            }
        }


        static bool isIISVFolder(DirectoryEntry ob)
        {
            try
            {
                // Any other schema class is skipped, and an exception while reading the class
                // counts as no match.
                if (ob.SchemaClassName == "IIsWebVirtualDir" || ob.SchemaClassName == "IIsWebDirectory")
                {
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        void virtualTree1_GetCellData(object sender, Infralution.Controls.VirtualTree.GetCellDataEventArgs e)
        {
            // Each column shows one property of the row's entry; a value that is not a string
            // displays as empty.
            DirectoryEntry de = e.Row.Item as DirectoryEntry;

            if (e.Column == columnName)
            {
                e.CellData.Value = getDirectoryEntryName(de);
                return;
            }

            if (e.Column == this.columnFriendlyName)
            {
                String b = de.Properties["AppFriendlyName"].Value as String;

                e.CellData.Value = b;
                return;
            }

            if (e.Column == this.columnDefaultDocument)
            {
                String b = de.Properties["DefaultDoc"].Value as String;

                e.CellData.Value = b;
                return;
            }

            if (e.Column == this.columnAppPoolName)
            {
                String b = de.Properties["AppPoolId"].Value as String;
                e.CellData.Value = b;
                return;
            }
        }

        /// <summary>
        /// For "sub" under "app" under ROOT, the result is "app - sub". Each ancestor's name is
        /// prefixed with " - " until ROOT, which is left out; without a ROOT ancestor the walk goes
        /// to the top.
        /// </summary>
        private static string getDirectoryEntryName(DirectoryEntry de)
        {
            try
            {
                string ret = de.Name;
                while (de.Parent != null)
                {
                    de = de.Parent;

                    if (de.Name == "ROOT")
                    {
                        break;
                    }

                    try
                    {
                        ret = de.Name + " - " + ret;
                    }
                    catch
                    {
                        break;
                    }
                }
                return ret;
            }
            catch
            {
                return de.Name;
            }
        }

        private static string getDirectoryEntryUrlPath(DirectoryEntry de)
        {
            string[] parts = de.Path.Split('/');
            int i = Array.FindIndex(parts, p => String.Equals(p, "ROOT", StringComparison.OrdinalIgnoreCase));
            return i < 0 ? de.Name : String.Join("/", parts, i + 1, parts.Length - i - 1);
        }

        private void virtualTree1_SortColumnChanged(object sender, EventArgs e)
        {
            // Only the direction comes from the column; the comparer always compares names.
            this.myComparer.SortDirection = this.virtualTree1.SortColumn.SortDirection == System.ComponentModel.ListSortDirection.Ascending ? 1 : -1;
        }

        

        #endregion


        #region filter handling
        private void toolStripFilter_TextChanged(object sender, EventArgs e)
        {
            this.filter = "%";            
            
            if (!checkBoxMatchCase.Checked)
                this.filter += this.toolStripFilter.Text.Trim().ToLower() + "%";
            else
                this.filter += this.toolStripFilter.Text.Trim() + "%";
            
            // A change more than 250 ms after the last refresh applies at once. A quicker one
            // starts its own 250 ms timer, one timer per quick keystroke.
            if ((DateTime.Now - this.myLastUpdate).TotalMilliseconds > 250)
            {
                this.filterApply_Click(null, null);
                this.myLastUpdate = DateTime.Now;                
            }
            else
            {
                Timer t1 = new Timer
                {
                    Interval = 250
                };
                t1.Tick += new EventHandler(t1_Tick);
                t1.Start();
            }

        }

        void t1_Tick(object sender, EventArgs e)
        {
            // Skips the tick while the wait cursor shows. The timer keeps ticking until a tick
            // runs a refresh and stops it.
            if (this.Cursor == Cursors.Arrow)
            {
                this.filterApply_Click(null, null);
                this.myLastUpdate = DateTime.Now;            

                if (sender is Timer) { (sender as Timer).Stop(); }
            }
        }


        void toolStripFilter_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter applies the filter at once, bypassing the throttle.
            if (e.KeyCode == Keys.Return)
            {
                this.filterApply_Click(null, null);
            }
        }

        private void filterApply_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;

                // Filtering itself happens in virtualTree1_GetChildren; this method refreshes the
                // tree and manages the cursor.
                this.virtualTree1.UpdateRows();

                int n = this.toolStripFilter.Text.Trim().Length;

                // Typing, Enter and the timer pass a null sender and so also expand the root's
                // children; the toolbar button passes itself and skips this step.
                if (sender == null)
                {
                    this.virtualTree1.RootRow.ExpandChildren(true);
                }

                // Putting the Arrow cursor back, in the catch as well, lets a pending t1_Tick run.
                this.Cursor = Cursors.Arrow;
            }
            catch
            {
                this.Cursor = Cursors.Arrow;
            }
        }
        #endregion

        #region commands' events

        protected override void OnClosing(CancelEventArgs e)
        {
            try
            {
                // On an OK close, base.OnClosing is skipped.
                if (this.DialogResult != DialogResult.OK)
                {
                    base.OnClosing(e);
                }
            }
            catch { }
        }

        private void OK_Click(object sender, EventArgs e)
        {
            try
            {
                // Hides rather than closes, so the window and its selection survive for reuse.
                this.DialogResult = DialogResult.OK;
                this.Hide();
            }
            catch
            {
            }
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.Cancel;
                this.Hide();
            }
            catch { }
        }

        #endregion



        private void toolStripButtonApplyFilter_Click(object sender, EventArgs e)
        {
            this.lastUpdateDate = DateTime.MinValue;
            this.filterApply_Click(null, null);
        }

        private void virtualTree1_CellDoubleClick(object sender, EventArgs e)
        {
            // A double-click accepts the row just like the OK button.
            this.OK_Click(null, null);
        }
        #endregion

        private void toolStripButtonApplyFilter_Click_1(object sender, EventArgs e)
        {
            // Resetting lastUpdateDate makes the next GetChildren reread IIS instead of using the
            // cache. Passing sender through skips the root expansion in filterApply_Click.
            this.lastUpdateDate = DateTime.MinValue;
            this.filterApply_Click(sender, e);
        }

        private void IISWebSiteSelector_Activated(object sender, EventArgs e)
        {
            //force redraw
            this.virtualTree1.UpdateRows();
        }

        public String TargetComputerName { get; set; }
        /// <summary>
        /// When non-empty, this name and TargetComputerPassword are passed to each DirectoryEntry
        /// opened here; when empty, the password is not used.
        /// </summary>
        public String TargetComputerUserName { get; set; }
        public String TargetComputerPassword { get; set; }
    }
}
