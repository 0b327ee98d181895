/*
 * Shows a modal dialog where the user picks a project template and gets back a project name, a
 * full path under the configured project directory, the chosen template and its icon. The
 * constructor builds one template tree with CreateProjectTemplates and binds it to the category
 * tree. The template tree has no data of its own: each rebuild flattens whatever lies under the
 * selected category through CollectTemplates. Selection cascades in a fixed order: Load selects a
 * category, CategoryTree_SelectionChanged rebuilds and selects the first template, and
 * TemplateTree_SelectionChanged fills the name box, Fullpath, SelectedProjectType and
 * SelectedIcon. Callers read those three properties after the dialog closes, and only OK stores
 * the system-events choice.
 */
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.Migration;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace App {
    /// <summary>
    /// Summary description for NewProjectForm.
    /// </summary>
    public class NewProjectForm : System.Windows.Forms.Form {
        /// <summary>
        /// Written by the constructor, by typing in the name box and by each template selection.
        /// The last writer wins.
        /// </summary>
        private string fullpath;
        /// <summary>
        /// Null until the first template is selected. After that it keeps the most recent non-null
        /// selection, because a null selection returns before assigning it.
        /// </summary>
        private ProjectTemplate selectedProjectType;
        /// <summary>
        /// Null until a selected template's Icon key is found in icons.
        /// </summary>
        private Icon selectedIcon;
        /// <summary>
        /// Holds the tool tip created in InitializeComponent, so Dispose releases it together with
        /// the container.
        /// </summary>
        private global::System.ComponentModel.IContainer components;
        private SplitContainer treeSplitContainer;
        private SplitContainer mainSplitContainer;
        private Button cancelButton;
        private Button okButton;
        private TextBox nameTextBox;
        private Label generalLabel;
        /// <summary>
        /// Shows the full hierarchy from CreateProjectTemplates, grouping entries and leaf entries
        /// alike, because CategoryTree_GetChildren returns every node's Children.
        /// </summary>
        private FilterableTree categoryTree;
        /// <summary>
        /// Shows one flat level of templates, rebuilt from the current category selection on each
        /// UpdateRows.
        /// </summary>
        private FilterableTree templateTree;
        private Column categoryColumn;
        private Column nameColumn;
        /// <summary>
        /// Also set as PrefixColumn of templateTree in InitializeComponent, and its fixed width of
        /// 35 is subtracted in TemplateTree_SizeChanged.
        /// </summary>
        private Column iconColumn;
        /// <summary>
        /// This maps an icon key to an image. The keys are compared with ProjectTemplate.Icon, both
        /// in the template cells and when choosing SelectedIcon.
        /// </summary>
        private readonly Dictionary<string, Icon> icons = new Dictionary<string, Icon>();
        /// <summary>
        /// Its state is written to SpeedTraceConfiguration only in OkButton_Click.
        /// </summary>
        private CheckBox systemEventsCheckBox;
        private ToolTip toolTip;

        /// <summary>
        /// The order matters here: icons must be filled before any template cell is drawn, and
        /// InitializeComponent must create the trees and columns before the lines after it
        /// configure them.
        /// </summary>
        public NewProjectForm() {
            // These keys use the same resource numbers that CreateProjectTemplates passes as the
            // second AddChild argument. Changing one side without the other leaves templates
            // without an icon.
            icons[StringResources.DecodeString(88195)] = ImageResources.newsilverlightproj_design2;
            icons[StringResources.DecodeString(84686)] = ImageResources.newprojiis;
            icons[StringResources.DecodeString(85009)] = ImageResources.newprojservices;
            icons[StringResources.DecodeString(85183)] = ImageResources.attachtoprocess;
            // Every icon key passed to AddChild in CreateProjectTemplates is one of these keys, so
            // each template has an image in the icons lookup.
            icons[StringResources.DecodeString(55437)] = ImageResources.newprojapp;

            // Values set after this call override the designer values, such as the check box state
            // at the end of the constructor.
            InitializeComponent();

            // The tree is built once per dialog, so the RTAPath check inside it reflects the file
            // system when the dialog is created.
            ProjectTemplate rootTemplate = CreateProjectTemplates();
            // The single category column fills the whole tree width. CategoryTree_SizeChanged
            // keeps this true after a resize.
            categoryColumn.Width = categoryTree.Width;
            // With the root row hidden, the top-level rows are the root's own children: dotnetnode
            // first and phpnode after it when that node exists.
            categoryTree.DataSource = rootTemplate;
            categoryTree.ShowRootRow = false;
            // Leaf entries are returned here too. Selecting one in the category tree therefore
            // narrows the right side to what CollectTemplates finds from that entry down.
            categoryTree.GetChildren += CategoryTree_GetChildren;
            categoryTree.GetCellData += CategoryTree_GetCellData;

            // The data source is only an empty root. The real rows come from
            // TemplateTree_GetChildren, which reads the current category selection.
            templateTree.DataSource = new List<ProjectTemplate>();
            templateTree.ShowRootRow = false;
            templateTree.GetChildren += TemplateTree_GetChildren;
            templateTree.GetCellData += TemplateTree_GetCellData;
            templateTree.DoubleClick += TemplateTree_DoubleClick;
            templateTree.SelectionChanged += TemplateTree_SelectionChanged;
            // The negative offset moves rows left, because the flat template list never needs
            // indentation.
            templateTree.IndentOffset = -16;

            categoryTree.SelectionChanged += CategoryTree_SelectionChanged;
            // This is called after both trees have their handlers attached, so the first build of
            // the rows goes through them.
            categoryTree.UpdateRows();

            // These handlers are attached only after the first widths are set here and in
            // InitializeComponent.
            categoryTree.SizeChanged += CategoryTree_SizeChanged;
            templateTree.SizeChanged += TemplateTree_SizeChanged;

            // The initial selection waits for Load, when the rows exist and the form is about to
            // be shown.
            Load += NewProjectForm_Load;
            nameTextBox.TextChanged += NameTextBox_TextChanged;
            // This is the initial path before any template is chosen. It is replaced once a
            // template is selected.
            Fullpath = Path.Combine(SpeedTraceConfiguration.ProjectDir, nameTextBox.Text);

            categoryTree.ShowFilterBox = false;
            templateTree.ShowFilterBox = false;
            // The stored setting overrides the checked default set in InitializeComponent.
            systemEventsCheckBox.Checked = SpeedTraceConfiguration.NewProjectEnableSystemEvents;
        }

        private void TemplateTree_DoubleClick(object sender, EventArgs e) {
            // A double-click confirms the dialog through the same path as the OK button, including
            // saving the system-events setting.
            OkButton_Click(sender, e);
        }

        private void NameTextBox_TextChanged(object sender, EventArgs e) {
            // For example, with a project directory of C:\Projects and the typed name Demo,
            // Fullpath becomes C:\Projects\Demo.
            try {
                // Path.Combine throws ArgumentException when the typed name contains invalid path
                // characters. The empty catch then keeps the previous Fullpath. Trim strips quote
                // characters from both ends of the combined path.
                Fullpath = Path.Combine(SpeedTraceConfiguration.ProjectDir, nameTextBox.Text).Trim('"');
            } catch {
            }
        }

        private void NewProjectForm_Load(object sender, EventArgs e) {
            // A two-element int array starts as {0, 0}, so this finds the first child of the first
            // top-level category. The hidden root row is not counted. Selecting it fills the
            // template list before the dialog is first shown.
            int[] rowIndex = new int[2];
            // The first top-level row is dotnetnode, because it is added to the root before
            // phpnode. Its first child is javanode when the RTAPath file exists and
            // silverlightnode otherwise, so that group's templates are what the user sees first.
            Row row = (Row) categoryTree.FindRowByIndex(rowIndex);
            row.EnsureVisible();
            categoryTree.SelectedRow = row;
            // Expanding after selecting makes the chosen group's children visible in the category
            // tree.
            row.Expand();
        }

        private void CategoryTree_SelectionChanged(object sender, EventArgs e) {
            templateTree.UpdateRows();
            // This runs after the template rows are rebuilt, so index 0 is the first template of
            // the newly selected category. Selecting it raises TemplateTree_SelectionChanged,
            // which fills the name, path and icon.
            Row row = ((Row) templateTree.RootRow).ChildRowByIndex(0);
            templateTree.SelectedRow = row;
        }

        private void CategoryTree_SizeChanged(object sender, EventArgs e) {
            // Keeps the single column as wide as the tree, matching the assignment made in the
            // constructor.
            categoryColumn.Width = categoryTree.Width;
        }

        private bool HasCommandLineSwitch {
            // Only the command line is lowercased, so the user's casing is ignored, while the
            // decoded text is compared exactly as it is. Contains matches the text anywhere in the
            // command line, including inside a path or another argument.
            get { return Environment.CommandLine.ToLower().Contains(StringResources.DecodeString(84361)); }
        }

        /// <summary>
        /// AddChild returns the child it creates, and that child is then used as a parent for
        /// deeper entries. Entries added with three nulls are groupings that only hold other
        /// entries. Without the RTAPath file the tree holds 5 templates, all under silverlightnode.
        /// With it, javanode adds 7, webservicejavanode adds 6 and phpnode adds 7, for 25 in all.
        /// </summary>
        private static ProjectTemplate CreateProjectTemplates() {
            // This root never appears as a row, because ShowRootRow is false.
            // TemplateTree_GetChildren falls back to it when no category is selected.
            ProjectTemplate rootnode = new ProjectTemplate { Name = StringResources.DecodeString(19657) };

            // The Java and Java web service groups hang under this node, not under the root. PHP
            // is the only other group added directly to the root.
            ProjectTemplate dotnetnode = rootnode.AddChild(StringResources.DecodeString(84372), null, null, null);

            ProjectTemplate javanode = null;
            ProjectTemplate webservicejavanode = null;

            ProjectTemplate phpnode = null;
            // The Java, Java web service and PHP branches exist only when the RTAPath file is
            // present. The blocks below check for null because of this.
            if (File.Exists(SpeedTraceConfiguration.RTAPath)) {
                javanode = dotnetnode.AddChild(StringResources.DecodeString(84395), null, null, null);
                webservicejavanode = dotnetnode.AddChild(StringResources.DecodeString(84422), null, null, null);
                phpnode = rootnode.AddChild(StringResources.DecodeString(7399), null, null, null);
            }

            // Because siblings keep the order they are added in, this group comes after javanode
            // and webservicejavanode when those exist. Its templates are then listed after theirs
            // when dotnetnode is selected.
            ProjectTemplate silverlightnode = dotnetnode.AddChild(StringResources.DecodeString(84463), null, null, null);
            ProjectTemplate silverlightprojectnode =
                silverlightnode.AddChild(StringResources.DecodeString(84488), StringResources.DecodeString(55437),
                                         StringResources.DecodeString(84547), StringResources.DecodeString(55511));

            // A grouping placed under silverlightnode. Its two templates follow
            // silverlightprojectnode in the flattened list, because the walk is depth-first.
            ProjectTemplate webapplicationnode = silverlightnode.AddChild(StringResources.DecodeString(84584), null, null, null);
            ProjectTemplate webserviceisnode =
                webapplicationnode.AddChild(StringResources.DecodeString(84635), StringResources.DecodeString(84686),
                                            StringResources.DecodeString(84693), StringResources.DecodeString(84738));
            ProjectTemplate webserviceservicesnode =
                webapplicationnode.AddChild(StringResources.DecodeString(84787), StringResources.DecodeString(84686),
                                            StringResources.DecodeString(84854), StringResources.DecodeString(84911));

            ProjectTemplate officeaddinnode = silverlightnode.AddChild(StringResources.DecodeString(84958),
                                                                       StringResources.DecodeString(85009),
                                                                       StringResources.DecodeString(85038),
                                                                       StringResources.DecodeString(85089));

            ProjectTemplate appservicenode = silverlightnode.AddChild(StringResources.DecodeString(85124), StringResources.DecodeString(85183),
                                                                      StringResources.DecodeString(85196), StringResources.DecodeString(85241));

            if (javanode != null) {
                ProjectTemplate spmUrlLibrary =
                    javanode.AddChild(StringResources.DecodeString(55376), StringResources.DecodeString(55437),
                                      StringResources.DecodeString(55474), StringResources.DecodeString(55511));

                // This grouping and webaapjavawebservicewsnode below are created with the same
                // name resource, so both rows show the same text in the category tree.
                ProjectTemplate webAppJavaNode =
                    javanode.AddChild(StringResources.DecodeString(85282), null, null, null);
              
                webAppJavaNode.AddChild(StringResources.DecodeString(85313), StringResources.DecodeString(84686),
                                        StringResources.DecodeString(85366), StringResources.DecodeString(85411));

                webAppJavaNode.AddChild(StringResources.DecodeString(85446), StringResources.DecodeString(84686),
                                        StringResources.DecodeString(85515), StringResources.DecodeString(84911));

                ProjectTemplate jee6SpringWebApp =
                    webAppJavaNode.AddChild(StringResources.DecodeString(85572), StringResources.DecodeString(84686),
                                            StringResources.DecodeString(85647), StringResources.DecodeString(85700));

                ProjectTemplate webAppJavaWebServiceWS =
                    javanode.AddChild(StringResources.DecodeString(85741), StringResources.DecodeString(85009),
                                      StringResources.DecodeString(85794), StringResources.DecodeString(85089));

                ProjectTemplate webAppJavaWebService =
                    javanode.AddChild(StringResources.DecodeString(85845), StringResources.DecodeString(85183),
                                      StringResources.DecodeString(85914), StringResources.DecodeString(85959));

                javanode.AddChild(StringResources.DecodeString(86006), StringResources.DecodeString(85183),
                                  StringResources.DecodeString(86083), StringResources.DecodeString(86130));
            }

            if (webservicejavanode != null) {
                webservicejavanode.AddChild(StringResources.DecodeString(86185), StringResources.DecodeString(55437),
                                            StringResources.DecodeString(86260), StringResources.DecodeString(55511));

                ProjectTemplate webaapjavawebservicewsnode =
                    webservicejavanode.AddChild(StringResources.DecodeString(85282), null,null, null);
                webaapjavawebservicewsnode.AddChild(StringResources.DecodeString(86299), StringResources.DecodeString(84686),
                                                    StringResources.DecodeString(86366), StringResources.DecodeString(85411));

                webaapjavawebservicewsnode.AddChild(StringResources.DecodeString(86413), StringResources.DecodeString(84686),
                                                    StringResources.DecodeString(86496), StringResources.DecodeString(84911));

                webaapjavawebservicewsnode.AddChild(StringResources.DecodeString(86555), StringResources.DecodeString(84686),
                                                    StringResources.DecodeString(86644), StringResources.DecodeString(85700));

                ProjectTemplate webaapjavawebservicenode =
                    webservicejavanode.AddChild(StringResources.DecodeString(86699), StringResources.DecodeString(85009),
                                                StringResources.DecodeString(86766), StringResources.DecodeString(85089));

                ProjectTemplate webaapjavaggebservicenode =
                    webservicejavanode.AddChild(StringResources.DecodeString(86819), StringResources.DecodeString(85183),
                                                StringResources.DecodeString(86894), StringResources.DecodeString(85241));
            }

            if (phpnode != null) {
                ProjectTemplate webappphpnode =
                    phpnode.AddChild(StringResources.DecodeString(86941), StringResources.DecodeString(55437),
                                     StringResources.DecodeString(86998), StringResources.DecodeString(55511));

                ProjectTemplate webappphpwebapplicationnode =
                    phpnode.AddChild(StringResources.DecodeString(87035), null, null, null);

                webappphpwebapplicationnode.AddChild(StringResources.DecodeString(87084), StringResources.DecodeString(84686),
                                                     StringResources.DecodeString(87133), StringResources.DecodeString(85411));

                webappphpwebapplicationnode.AddChild(StringResources.DecodeString(87178), StringResources.DecodeString(84686),
                                                     StringResources.DecodeString(87243), StringResources.DecodeString(84911));

                ProjectTemplate drupalwebapp =
                    webappphpwebapplicationnode.AddChild(StringResources.DecodeString(87300), StringResources.DecodeString(84686),
                                                         StringResources.DecodeString(87371), StringResources.DecodeString(85700));

                phpnode.AddChild(StringResources.DecodeString(87424), StringResources.DecodeString(85009),
                                 StringResources.DecodeString(87473), StringResources.DecodeString(85089));

                ProjectTemplate webappphpwebservicenode =
                    phpnode.AddChild(StringResources.DecodeString(87524), StringResources.DecodeString(85183),
                                     StringResources.DecodeString(87581), StringResources.DecodeString(85241));

                phpnode.AddChild(StringResources.DecodeString(87626), StringResources.DecodeString(85183),
                                 StringResources.DecodeString(87699), StringResources.DecodeString(86130));
            }

            // The caller owns the returned root, and the category tree reads it through
            // CategoryTree_GetChildren on demand.
            return rootnode;
        }

        private void CategoryTree_GetChildren(object sender, GetChildrenEventArgs e) {
            // Every row item is a ProjectTemplate, because the data source and all Children lists
            // come from CreateProjectTemplates.
            ProjectTemplate template = (ProjectTemplate) e.Row.Item;
            e.Children = template.Children;
        }

        private void CategoryTree_GetCellData(object sender, GetCellDataEventArgs e) {
            ProjectTemplate template = (ProjectTemplate) e.Row.Item;
            // Only the name is shown, because categoryTree has a single column.
            e.CellData.Value = template.Name;
        }

        /// <summary>
        /// Read by the caller after the dialog closes. The private setter limits changes to this
        /// form's handlers.
        /// </summary>
        public string Fullpath {
            get { return fullpath; }
            private set { fullpath = value; }
        }

        /// <summary>
        /// Set only in TemplateTree_SelectionChanged, to the same item that handler checked for
        /// null.
        /// </summary>
        public ProjectTemplate SelectedProjectType {
            get { return selectedProjectType; }
            private set { selectedProjectType = value; }
        }


        private void TemplateTree_SelectionChanged(object sender, EventArgs e) {
            ProjectTemplate selected = (ProjectTemplate) templateTree.SelectedItem;
            // OK is enabled only while a template is selected.
            okButton.Enabled = selected != null;
            if (selected == null) {
                return;
            }
            // This replaces whatever the user typed each time the selection changes. The name is
            // the template's ProjectName, a separator and the current time in the given format.
            // Setting Text also raises NameTextBox_TextChanged, and the next line then sets
            // Fullpath again without the quote trimming.
            nameTextBox.Text = selected.ProjectName +StringResources.DecodeString(1443) +DateTime.Now.ToString(StringResources.DecodeString(87746));
            Fullpath = Path.Combine(SpeedTraceConfiguration.ProjectDir, nameTextBox.Text);
            SelectedProjectType = (ProjectTemplate) templateTree.SelectedItem;
            // When the template's Icon key is not in icons, SelectedIcon keeps the value from the
            // previously selected template.
            if ( icons.ContainsKey(SelectedProjectType.Icon)) {
                SelectedIcon = icons[SelectedProjectType.Icon];
            }
        }

        private void TemplateTree_SizeChanged(object sender, EventArgs e) {
            // The name column takes the space the icon column leaves, for example 290 - 35 = 255
            // at the designed size.
            nameColumn.Width = ( templateTree.Width - iconColumn.Width);
        }

        private void TemplateTree_GetChildren(object sender, GetChildrenEventArgs e) {
            // With no category selected, this falls back to the root item, so every template in
            // the tree is listed.
            ProjectTemplate category = categoryTree.SelectedItem as ProjectTemplate;
            if ( category== null) {
                category= (ProjectTemplate)categoryTree.RootItem;
            }
            // A new list is built on every call, so rows from a previous category never remain.
            var templates = new List<ProjectTemplate>();
            // Only the root row gets children, so the template list is always flat. Templates
            // nested at any depth under the category are brought up to this single level.
            if (  e.Row.Level == 0) {
                // Traced example: with the RTAPath file present, selecting dotnetnode lists the 7
                // templates under javanode, then the 6 under webservicejavanode, then the 5 under
                // silverlightnode, which is 18 rows.
                CollectTemplates(  category,  ref templates);
            }
            e.Children = templates;
        }

        /// <summary>
        /// This walks depth-first and adds a node before its descendants. Only nodes whose Template
        /// is not null are added, so grouping nodes appear only through their children.
        /// </summary>
        private void CollectTemplates(ProjectTemplate template, ref List<ProjectTemplate> templates) {
            if (template.Template != null) {
                templates.Add(template);
            }
            foreach (ProjectTemplate child in template.Children) {
                CollectTemplates(child, ref templates);
            }
        }

        private void TemplateTree_GetCellData(object sender, GetCellDataEventArgs e) {
            // The catch swallows any exception from the cast or the icon lookup, so that cell is
            // left without data and the tree keeps drawing.
            try {
                ProjectTemplate template = (ProjectTemplate) e.Row.Item;
                // The name is compared rather than the column object, so the match depends on the
                // names set in InitializeComponent.
                string columnName = e.Column.Name;

                // These names must match the Name values given to nameColumn and iconColumn in
                // InitializeComponent. Otherwise no cell data is set.
                if (columnName == StringResources.DecodeString(87777)) {
                    e.CellData.Value = template.Name;
                } else if (columnName == StringResources.DecodeString(87810)) {
                    // When the key is missing, the icon cell stays empty but the text is still
                    // hidden.
                    if ( icons.ContainsKey(template.Icon)) {
                        e.CellData.Value =  icons[ template.Icon];
                    }
                    // A 32 by 32 preview fits inside the 40 pixel RowHeight of templateTree.
                    e.CellData.PreviewSize = new Size(32, 32);
                    e.CellData.ShowPreview = true;
                    e.CellData.ShowText = false;
                    e.CellData.DrawPreviewBorder = false;
                }
            } catch (Exception) {
            }
        }

        private void CancelButton_Click(object sender, EventArgs e) {
            // The Escape key reaches this handler too, because cancelButton is the form's
            // CancelButton.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void OkButton_Click(object sender, EventArgs e) {
            // The Enter key reaches this handler through AcceptButton, and a template double-click
            // reaches it through TemplateTree_DoubleClick.
            DialogResult = DialogResult.OK;
            // The system-events choice is saved only on OK, so cancelling leaves the stored
            // setting unchanged.
            SpeedTraceConfiguration.NewProjectEnableSystemEvents = systemEventsCheckBox.Checked;
            Close();
        }


        /// <summary>
        /// Keeps the last image found for a selected template. When the selected template's key is
        /// not in icons, the image of an earlier template remains.
        /// </summary>
        public Icon SelectedIcon {
            get { return selectedIcon; }
            private set { selectedIcon = value; }
        }

        protected override void Dispose(bool disposing) {
            // Managed components are released only when disposing is true, because finalizer-time
            // cleanup must not touch other managed objects.
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewProjectForm));
            treeSplitContainer = new System.Windows.Forms.SplitContainer();
            categoryTree = new FilterableTree();
            categoryColumn = new Infralution.Controls.VirtualTree.Column();
            templateTree = new FilterableTree();
            iconColumn = new Infralution.Controls.VirtualTree.Column();
            nameColumn = new Infralution.Controls.VirtualTree.Column();
            mainSplitContainer = new System.Windows.Forms.SplitContainer();
            systemEventsCheckBox = new System.Windows.Forms.CheckBox();
            cancelButton = new System.Windows.Forms.Button();
            okButton = new System.Windows.Forms.Button();
            nameTextBox = new System.Windows.Forms.TextBox();
            generalLabel = new System.Windows.Forms.Label();
            toolTip = new System.Windows.Forms.ToolTip(components);
            treeSplitContainer.Panel1.SuspendLayout();
            treeSplitContainer.Panel2.SuspendLayout();
            treeSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(categoryTree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(templateTree)).BeginInit();
            mainSplitContainer.Panel1.SuspendLayout();
            mainSplitContainer.Panel2.SuspendLayout();
            mainSplitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeSplitContainer
            // 
            treeSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            treeSplitContainer.Location = new System.Drawing.Point(0, 0);
            treeSplitContainer.Name = StringResources.DecodeString(87847);
            // 
            // treeSplitContainer.Panel1
            // 
            treeSplitContainer.Panel1.Controls.Add(categoryTree);
            treeSplitContainer.Panel1.Padding = new System.Windows.Forms.Padding(6);
            // 
            // treeSplitContainer.Panel2
            // 
            treeSplitContainer.Panel2.Controls.Add(templateTree);
            treeSplitContainer.Panel2.Padding = new System.Windows.Forms.Padding(6);
            treeSplitContainer.Size = new System.Drawing.Size(498, 301);
            treeSplitContainer.SplitterDistance = 192;
            treeSplitContainer.TabIndex = 1;
            // 
            // categoryTree
            // 
            categoryTree.AllowAutoScrollMainColumn = false;
            categoryTree.AllowMultiSelect = false;
            categoryTree.CustomCellDataHandler = null;
            categoryTree.ColumnCustomizeFormTitle = StringResources.DecodeString(17087);
            categoryTree.Columns.Add(categoryColumn);
            categoryTree.ContextMenuResetToDefaultsEnabled = true;
            categoryTree.CustomRowStyle = null;
            categoryTree.Dock = System.Windows.Forms.DockStyle.Fill;
            categoryTree.EnableIndentIndication = true;
            categoryTree.ExpandOnDoubleClick = false;
            categoryTree.HighlightText = null;
            categoryTree.IsHighlightingActive = true;
            categoryTree.KeepSelection = true;
            categoryTree.Location = new System.Drawing.Point(6, 6);
            categoryTree.MinimumFilterLevel = 0;
            categoryTree.Name = StringResources.DecodeString(17122);
            categoryTree.RowEvenStyleBackup = null;
            categoryTree.RowOddStyleBackup = null;
            categoryTree.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
            categoryTree.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            categoryTree.RowStyle.BackColor = System.Drawing.Color.White;
            categoryTree.ShowColumnHeaders = false;
            categoryTree.ShowFilterBox = false;
            categoryTree.Size = new System.Drawing.Size(180, 289);
            categoryTree.StyleTemplate = (((Infralution.Controls.VirtualTree.StyleTemplate)(((Infralution.Controls.VirtualTree.StyleTemplate.FontColor | Infralution.Controls.VirtualTree.StyleTemplate.BackColor)
            | Infralution.Controls.VirtualTree.StyleTemplate.Font))));
            categoryTree.TabIndex = 0;
            categoryTree.UseFiltering = false;
            categoryTree.UseHierachicSelection = false;
            // 
            // categoryColumn
            // 
            categoryColumn.Caption = null;
            categoryColumn.Name = StringResources.DecodeString(42791);
            // 
            // templateTree
            // 
            templateTree.AllowAutoScrollMainColumn = false;
            templateTree.AllowMultiSelect = false;
            templateTree.CustomCellDataHandler = null;
            templateTree.ColumnCustomizeFormTitle = StringResources.DecodeString(17087);
            templateTree.Columns.Add(iconColumn);
            templateTree.Columns.Add(nameColumn);
            templateTree.ContextMenuResetToDefaultsEnabled = true;
            templateTree.CustomRowStyle = null;
            templateTree.Dock = System.Windows.Forms.DockStyle.Fill;
            templateTree.EnableIndentIndication = true;
            templateTree.ExpandOnDoubleClick = false;
            templateTree.HighlightText = null;
            templateTree.IsHighlightingActive = true;
            templateTree.KeepSelection = true;
            templateTree.Location = new System.Drawing.Point(6, 6);
            templateTree.MinimumFilterLevel = 0;
            templateTree.Name = StringResources.DecodeString(87894);
            templateTree.PrefixColumn = iconColumn;
            templateTree.RowEvenStyleBackup = null;
            templateTree.RowHeight = 40;
            templateTree.RowOddStyleBackup = null;
            templateTree.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
            templateTree.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            templateTree.RowStyle.BackColor = System.Drawing.Color.White;
            templateTree.ShowColumnHeaders = false;
            templateTree.ShowFilterBox = false;
            templateTree.Size = new System.Drawing.Size(290, 289);
            templateTree.StyleTemplate = (((Infralution.Controls.VirtualTree.StyleTemplate)(((Infralution.Controls.VirtualTree.StyleTemplate.FontColor | Infralution.Controls.VirtualTree.StyleTemplate.BackColor)
            | Infralution.Controls.VirtualTree.StyleTemplate.Font))));
            templateTree.TabIndex = 0;
            templateTree.UseFiltering = false;
            templateTree.UseHierachicSelection = false;
            // 
            // iconColumn
            // 
            iconColumn.Caption = null;
            iconColumn.Name = StringResources.DecodeString(87810);
            iconColumn.Width = 35;
            // 
            // nameColumn
            // 
            nameColumn.Caption = null;
            nameColumn.Name = StringResources.DecodeString(87777);
            nameColumn.Width = 280;
            // 
            // mainSplitContainer
            // 
            mainSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            mainSplitContainer.Location = new System.Drawing.Point(0, 0);
            mainSplitContainer.Name = StringResources.DecodeString(87919);
            mainSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // mainSplitContainer.Panel1
            // 
            mainSplitContainer.Panel1.Controls.Add(treeSplitContainer);
            // 
            // mainSplitContainer.Panel2
            // 
            mainSplitContainer.Panel2.Controls.Add(systemEventsCheckBox);
            mainSplitContainer.Panel2.Controls.Add(cancelButton);
            mainSplitContainer.Panel2.Controls.Add(okButton);
            mainSplitContainer.Panel2.Controls.Add(nameTextBox);
            mainSplitContainer.Panel2.Controls.Add(generalLabel);
            mainSplitContainer.Size = new System.Drawing.Size(498, 427);
            mainSplitContainer.SplitterDistance = 301;
            mainSplitContainer.TabIndex = 2;
            // 
            // systemEventsCheckBox
            // 
            systemEventsCheckBox.AutoSize = true;
            systemEventsCheckBox.Checked = true;
            systemEventsCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            systemEventsCheckBox.Location = new System.Drawing.Point(15, 56);
            systemEventsCheckBox.Name = StringResources.DecodeString(87960);
            systemEventsCheckBox.Size = new System.Drawing.Size(166, 17);
            systemEventsCheckBox.TabIndex = 7;
            systemEventsCheckBox.Text = StringResources.DecodeString(88013);
            toolTip.SetToolTip(systemEventsCheckBox, resources.GetString(StringResources.DecodeString(88068)));
            systemEventsCheckBox.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cancelButton.Location = new System.Drawing.Point(409, 95);
            cancelButton.Name = StringResources.DecodeString(17828);
            cancelButton.Size = new System.Drawing.Size(75, 23);
            cancelButton.TabIndex = 6;
            cancelButton.Text = StringResources.DecodeString(40679);
            cancelButton.UseVisualStyleBackColor = true;
            cancelButton.Click += CancelButton_Click;
            // 
            // okButton
            // 
            okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            okButton.Location = new System.Drawing.Point(318, 96);
            okButton.Name = StringResources.DecodeString(17804);
            okButton.Size = new System.Drawing.Size(75, 23);
            okButton.TabIndex = 5;
            okButton.Text = StringResources.DecodeString(40674);
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += OkButton_Click;
            // 
            // nameTextBox
            // 
            nameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            nameTextBox.Location = new System.Drawing.Point(100, 31);
            nameTextBox.Name = StringResources.DecodeString(88137);
            nameTextBox.Size = new System.Drawing.Size(384, 20);
            nameTextBox.TabIndex = 2;
            // 
            // generalLabel
            // 
            generalLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            generalLabel.AutoSize = true;
            generalLabel.Location = new System.Drawing.Point(12, 35);
            generalLabel.Name = StringResources.DecodeString(6405);
            generalLabel.Size = new System.Drawing.Size(38, 13);
            generalLabel.TabIndex = 0;
            generalLabel.Text = StringResources.DecodeString(19795);
            // 
            // NewProjectForm
            // 
            this.AcceptButton = okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = cancelButton;
            this.ClientSize = new System.Drawing.Size(498, 427);
            this.Controls.Add(mainSplitContainer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = StringResources.DecodeString(88174);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = StringResources.DecodeString(46100);
            treeSplitContainer.Panel1.ResumeLayout(false);
            treeSplitContainer.Panel2.ResumeLayout(false);
            treeSplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(categoryTree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(templateTree)).EndInit();
            mainSplitContainer.Panel1.ResumeLayout(false);
            mainSplitContainer.Panel2.ResumeLayout(false);
            mainSplitContainer.Panel2.PerformLayout();
            mainSplitContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
