/*
 * A modal dialog for choosing a project template and a target folder and name. After it closes,
 * the caller reads Fullpath, SelectedProjectType and SelectedIcon. The left tree shows the
 * ArchiveDescriptor hierarchy built by createTree. Selecting a node there rebuilds the right tree
 * as a flat list of every descendant that has a Template. Selecting an entry in that list fills
 * the name box with a timestamped name, records the type and icon, and enables OK. Fullpath always
 * follows the two text boxes through their TextChanged handlers and the details selection handler.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Linq;
using System.Text;
using Pelreza.SpeedTrace.Migration;

namespace App.Options
{
    public partial class ProjectSelectionForm : Form
    {
        /// <summary>
        /// Holds the folder and name joined together. The constructor sets it first, and it is
        /// recomputed whenever either text box or the details selection changes.
        /// </summary>
        string fullpath;

        #region selected project fullpath
        public string Fullpath
        {
            get { return fullpath; }
            private set { fullpath = value; }
        }
        #endregion selected project fullpath

        #region selected ProjectType
        ArchiveDescriptor selectedProjectType;
        public ArchiveDescriptor SelectedProjectType
        {
            get { return selectedProjectType; }
            private set { selectedProjectType = value; }
        }
        #endregion selected ProjectType

        #region selected icon
        Icon selectedIcon;
        public Icon SelectedIcon
        {
            get { return selectedIcon; }
            private set { selectedIcon = value; }
        }
        #endregion selected icon


        /// <summary>
        /// Maps the icon keys used in createTree ("console", "asp" and so on) to the images shown
        /// in the details tree and returned as SelectedIcon. Keys with no entry here show no image.
        /// </summary>
        readonly Dictionary<string, Icon> images = new Dictionary<string, Icon>();
        /// <summary>
        /// constructor
        /// </summary>
        public ProjectSelectionForm()
        {
            #region readsome icons
            // This is filled before InitializeComponent and before the trees get data sources, so
            // the first GetCellData call for the icon column already finds its images.
            images["silverlight"]=Resources2.newsilverlightproj_design2;
            images["asp"] = Resources2.newprojiis;
            images["remoting"] = Resources2.newprojservices;
            images["attach"] = Resources2.attachtoprocess;
            images["console"] = Resources2.newprojapp;
            #endregion readsome icons
            InitializeComponent();
            // The tree is built after InitializeComponent because the controls it is bound to must
            // exist first. The column is sized to the tree so the single name column fills the
            // pane.
            var pt=createTree();
            columnName.Width = treeTemplates.Width;
            treeTemplates.DataSource = pt;
            treeTemplates.ShowRootRow = false;
            treeTemplates.GetChildren += new Infralution.Controls.VirtualTree.GetChildrenHandler(treeTemplates_GetChildren);
            treeTemplates.GetCellData += new Infralution.Controls.VirtualTree.GetCellDataHandler(treeTemplates_GetCellData);
            
            // Starts with an empty list. The real rows come from treeTemplateDetails_GetChildren
            // each time UpdateRows runs after a category is selected.
            treeTemplateDetails.DataSource = new List<ArchiveDescriptor>();
            treeTemplateDetails.ShowRootRow = false;
            treeTemplateDetails.GetChildren += new Infralution.Controls.VirtualTree.GetChildrenHandler(treeTemplateDetails_GetChildren);
            treeTemplateDetails.GetCellData += new Infralution.Controls.VirtualTree.GetCellDataHandler(treeTemplateDetails_GetCellData);
            // Double-clicking the details tree closes the dialog with OK by the same path as the
            // OK button.
            treeTemplateDetails.DoubleClick += new EventHandler(OkBtn_Click);
            treeTemplateDetails.SelectionChanged += new System.EventHandler(treeTemplateDetails_SelectionChanged);
            // The details list has only one level, because only the root row gets children, so the
            // negative offset pulls its rows left and removes the unused indent.
            treeTemplateDetails.IndentOffset = -16;
            treeTemplates.SelectionChanged += new System.EventHandler(treeTemplates_SelectionChanged);
            treeTemplates.UpdateRows();
            treeTemplates.SizeChanged += new System.EventHandler(treeTemplates_SizeChanged);
            treeTemplateDetails.SizeChanged += new System.EventHandler(treeTemplateDetails_SizeChanged);
            Load += new EventHandler(NewProjectDlg_Load);
            // The folder text is set before its TextChanged handler is attached, so Fullpath has
            // to be computed here explicitly. This first value skips the quote trim the handlers
            // apply.
            textBox1.Text = SpeedTraceConfiguration.ProjectDir;
            textBox1.TextChanged += new EventHandler(textBox1_TextChanged);
            textBox2.TextChanged += new EventHandler(textBox2_TextChanged);
            Fullpath = Path.Combine(textBox1.Text, textBox2.Text);
            treeTemplates.ShowContextMenu = false;
            treeTemplateDetails.ShowContextMenu = false;
        }

        void OkBtn_Click(object sender, EventArgs e)
        {
            okButton_Click(sender, e);
        }

        void textBox2_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Path.Combine returns the name alone when the name is rooted, for example "C:\\p"
                // and "D:\\x" give "D:\\x". If Combine throws on text it rejects, the catch keeps
                // the previous Fullpath.
                Fullpath = Path.Combine(textBox1.Text, textBox2.Text).Trim(new char[] { '"' });

            }
            catch { }
        }

        void textBox1_TextChanged(object sender, EventArgs e)
        {
            try
            {
                Fullpath = Path.Combine(textBox1.Text, textBox2.Text).Trim(new char[] { '"' });

            }
            catch { }
        }
        
        void NewProjectDlg_Load(object sender, EventArgs e)
        {
            // Selecting the first visible category, the first child of the hidden root, raises
            // treeTemplates_SelectionChanged. That fills the details list, so the dialog opens
            // with an entry already selected.
            Infralution.Controls.VirtualTree.Row r = treeTemplates.RootRow.ChildRowByIndex(0);
            r.EnsureVisible();
            treeTemplates.SelectedRow = r;
            r.Expand();

        }

        void treeTemplates_SelectionChanged(object sender, EventArgs e)
        {
            // UpdateRows makes the details tree query treeTemplateDetails_GetChildren again, which
            // reads the new category selection. Selecting row 0 afterwards then raises
            // treeTemplateDetails_SelectionChanged.
            treeTemplateDetails.UpdateRows();
            Infralution.Controls.VirtualTree.Row r = treeTemplateDetails.RootRow.ChildRowByIndex(0);
            treeTemplateDetails.SelectedRow =r;

        }

        void treeTemplates_SizeChanged(object sender, EventArgs e)
        {
            columnName.Width = treeTemplates.Width;
        }

        /// <summary>
        /// True when the process command line contains "speedtrace.launcher.exe", compared in lower
        /// case. When true, createTree adds the "Test Examples" branch and a second top-level
        /// branch.
        /// </summary>
        bool debug { get { return Environment.CommandLine.ToLower().Contains("speedtrace.launcher.exe"); } }
        private ArchiveDescriptor createTree()
        {
            // The root node itself is never drawn, because ShowRootRow is false. Its children are
            // the top-level categories.
            var root = new ArchiveDescriptor
                                             {
                                                 Name = "Create Template..."
                                             };
            #region client
            // Category nodes carry only a name. Entries given an icon key and further values are
            // the ones meant to appear in the details list.
            ArchiveDescriptor client = root.add("Client Server", null, null,null);
            ArchiveDescriptor applications = client.add(StringTable.GetString(77078), null, null, null);
            ArchiveDescriptor testExamples = null;
            if (debug)
            {
                testExamples = client.add("Test Examples", null, null, null);
            }
            ArchiveDescriptor console = applications.add("Console Application", "console", "Monitor Simple Network Server Applications", StringTable.GetString(51621));
            #endregion client

            ArchiveDescriptor web = applications.add("Web", null, null,null);
            ArchiveDescriptor asp = web.add("Asp.Net WebApplication", "asp", "Monitor ASP.NET Web Applications", StringTable.GetString(77420));
            web.add(StringTable.GetString(77469), "asp", StringTable.GetString(77536), StringTable.GetString(77593));

            applications.add(StringTable.GetString(77640), "silverlight", StringTable.GetString(77730), StringTable.GetString(77761));
            applications.add(StringTable.GetString(77812), "remoting", StringTable.GetString(77892), StringTable.GetString(77943));
            applications.add(StringTable.GetString(77978), "attach", StringTable.GetString(78050), StringTable.GetString(78095));

            // testExamples is only non-null when debug was true above, and debug is read again
            // here, so both checks must keep the same condition.
            if (debug)
            {
                testExamples.add(StringTable.GetString(51446), "console", StringTable.GetString(51584), StringTable.GetString(51621));
                ArchiveDescriptor testWeb = testExamples.add(StringTable.GetString(78136), null, null, null);
                testWeb.add(StringTable.GetString(78229), "asp", StringTable.GetString(78322), StringTable.GetString(78367));
                testWeb.add(StringTable.GetString(78402), "asp", StringTable.GetString(78511), StringTable.GetString(77593));
                testWeb.add(StringTable.GetString(78568), "asp", StringTable.GetString(78683), StringTable.GetString(78736));
                testExamples.add(StringTable.GetString(78777), "silverlight", StringTable.GetString(78886), StringTable.GetString(77761));
                testExamples.add(StringTable.GetString(78917), "remoting", StringTable.GetString(79010), StringTable.GetString(77943));
                testExamples.add(StringTable.GetString(79061), "attach", StringTable.GetString(79162), StringTable.GetString(78095));

                ArchiveDescriptor other = root.add(StringTable.GetString(79207), null, null, null);
                other.add(StringTable.GetString(79260), StringTable.GetString(79299), StringTable.GetString(79396), StringTable.GetString(51621));
                ArchiveDescriptor otherWeb = other.add(StringTable.GetString(79433), null, null, null);
                otherWeb.add(StringTable.GetString(79522), "asp", StringTable.GetString(79611), StringTable.GetString(78367));
                otherWeb.add(StringTable.GetString(79656), "asp", StringTable.GetString(79761), StringTable.GetString(77593));
                otherWeb.add(StringTable.GetString(79818), "asp", StringTable.GetString(79929), StringTable.GetString(78736));
                other.add(StringTable.GetString(79982), "remoting", StringTable.GetString(80071), StringTable.GetString(77943));
                other.add(StringTable.GetString(80122), "attach", StringTable.GetString(80219), StringTable.GetString(78095));
            }
            return root;
        }       
       
        /// <summary>
        /// Each node's own Children list is the row's children, so the left tree mirrors the
        /// ArchiveDescriptor hierarchy one level at a time.
        /// </summary>
        void treeTemplates_GetChildren(object sender, Infralution.Controls.VirtualTree.GetChildrenEventArgs e)
        {
            ArchiveDescriptor projectType = e.Row.Item as ArchiveDescriptor;
            e.Children = projectType.Children;
        }

        void treeTemplates_GetCellData(object sender, Infralution.Controls.VirtualTree.GetCellDataEventArgs e)
        {
            ArchiveDescriptor projectType = e.Row.Item as ArchiveDescriptor;
            e.CellData.Value = projectType.Name;
        }

        void treeTemplateDetails_SelectionChanged(object sender, EventArgs e)
        {
            // The OK button is enabled only while an entry is selected. With no selection, the
            // name, path and type keep their previous values.
            ArchiveDescriptor data = treeTemplateDetails.SelectedItem as ArchiveDescriptor;
            okBtn.Enabled = data != null;
            if (data == null) return;
            // The suffix uses "hh", which is the 12-hour clock, so a morning and an afternoon time
            // with the same clock reading give the same suffix.
            textBox2.Text = data.ProjectName + "_" + DateTime.Now.ToString("yyyy-MM-dd_hh_mm_ss");
            // This is recomputed here because setting textBox2.Text above has already raised
            // TextChanged; this line gives the same result with the same quote trim.
            try
            {
                Fullpath = Path.Combine(textBox1.Text, textBox2.Text).Trim(new char[] { '"' });
            }
            catch { }
            SelectedProjectType = treeTemplateDetails.SelectedItem as ArchiveDescriptor;
            // If the icon key is not in images, SelectedIcon keeps whatever the previous selection
            // set.
            if (images.ContainsKey(SelectedProjectType.Icon))
                SelectedIcon = images[SelectedProjectType.Icon];
        }

        void treeTemplateDetails_SizeChanged(object sender, EventArgs e)
        {
            // The text column takes the width left after the fixed 35-pixel icon column from the
            // designer.
            columnText.Width = treeTemplateDetails.Width - columnIcon.Width;
        }

        void treeTemplateDetails_GetChildren(object sender, Infralution.Controls.VirtualTree.GetChildrenEventArgs e)
        {
            // When no category is selected, this falls back to the whole tree from the root.
            ArchiveDescriptor data = treeTemplates.SelectedItem as ArchiveDescriptor;
            if (data == null) data = treeTemplates.RootItem as ArchiveDescriptor;
            List<ArchiveDescriptor> lst = new List<ArchiveDescriptor>();
            // Only the hidden root row, at level 0, gets the collected entries. Every deeper row
            // gets an empty list, which keeps the details view flat. For example, selecting "Web"
            // lists its two "asp" entries.
            if (e.Row.Level == 0)
                collectLeafes(data, ref lst);
            e.Children = lst;

        }
        /// <summary>
        /// Walks the tree depth-first and adds each node before its children, so the list follows
        /// the left tree's order. A node that has a Template and also has children is listed, and
        /// its children are searched as well.
        /// </summary>
        private void collectLeafes(ArchiveDescriptor projectType, ref List<ArchiveDescriptor> lst)
        {
            if (projectType.Template != null)
                lst.Add(projectType);            
            foreach (ArchiveDescriptor t in projectType.Children)
            {
                collectLeafes(t, ref lst);
            }
        }

        void treeTemplateDetails_GetCellData(object sender, Infralution.Controls.VirtualTree.GetCellDataEventArgs e)
        {
            try
            {
                ArchiveDescriptor data = (ArchiveDescriptor)e.Row.Item;
                string col = e.Column.Name;
                // The cases must match the column Name strings set in the designer ("columnText",
                // "columnIcon"). Any other column gets no value.
                switch (col)
                {
                    case "columnText":
                        e.CellData.Value = data.Name;                        
                        break;
                    case "columnIcon":
                        if (images.ContainsKey(data.Icon))
                            e.CellData.Value = images[data.Icon];
                        // The icon is drawn as a 32x32 preview with no text. This fits within the
                        // 40-pixel RowHeight set in the designer.
                        e.CellData.PreviewSize = new Size(32, 32);
                        e.CellData.ShowPreview = true;
                        e.CellData.ShowText = false;
                        e.CellData.DrawPreviewBorder = false;
                        break;
                        }

                return;             
                        
            }
            catch { }
            return;
         
        }

        #region btn handling in file selector dialog
        private void browse(object sender, EventArgs e)
        {
            try
            {
                FolderBrowserDialog folderDlg = new FolderBrowserDialog();
                folderDlg.ShowNewFolderButton = true;
                folderDlg.RootFolder = Environment.SpecialFolder.MyComputer;
                // The folder browser opens at the typed folder, or at the configured project
                // folder when the box is empty.
                String selDir = !String.IsNullOrEmpty(textBox1.Text) ? textBox1.Text : SpeedTraceConfiguration.ProjectDir;
                folderDlg.SelectedPath = selDir;
                DialogResult result = folderDlg.ShowDialog();
                if (result != DialogResult.OK) return;
                // This is written back only when the dialog returns OK. Setting the text raises
                // textBox1_TextChanged, which recomputes Fullpath.
                textBox1.Text = folderDlg.SelectedPath;
            }
            catch (Exception)
            {

            }
            
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // The designer also makes this button the form's CancelButton, so Esc leads to the
            // same Cancel result.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            
            // No check happens here. Fullpath and SelectedProjectType are whatever the last
            // selection and text changes left in them.
            DialogResult = DialogResult.OK;
            Close();
        }        
   
        #endregion selector dialog button clicks
    }
}
