/*
 * Shows a check-box tree of what was collected from a workspace tree, grouped under a workspace
 * node, a projects node and an outputs node, and reports the user's choices back. LoadTree asks
 * the nested SelectionModel to build the groups by walking the source tree; the form then binds
 * the model to the virtual tree control. The tree pulls rows and cells through the GetChildren and
 * GetCellData handlers. Check-box edits are written into each item's CheckState, and the tree is
 * refreshed afterwards. After the dialog closes, callers read the Selected, Unselected and
 * IsWorkspaceSelected properties, which all read the same model instance.
 */
namespace App {
    using System;
    
    public partial class SelectionForm {
        
        /// <summary>
        /// Root of the displayed tree, created in the constructor and filled by LoadTree; every
        /// selection property reads its group nodes.
        /// </summary>
        private SelectionForm.SelectionModel selectionModel;

        /// <summary>
        /// Set by LoadTree to the model when anything was found, otherwise null.
        /// </summary>
        private WorkspaceItem selectedNode;

        /// <summary>
        /// Only read when the form loads, so it must be set before the dialog is shown.
        /// </summary>
        private bool enableCancel;

        private System.ComponentModel.IContainer components;

        private SelectionTree virtualTree1;

        private System.Windows.Forms.Button btnOK;

        private System.Windows.Forms.Button btnNo;

        private System.Windows.Forms.Button btnCancel;

        private Infralution.Controls.VirtualTree.Column m_mainColumn;

        private Infralution.Controls.VirtualTree.Column column2;

        private Infralution.Controls.VirtualTree.Column column3;

        private Infralution.Controls.VirtualTree.CellEditor textBoxEdit1;

        /// <summary>
        /// Used as the editing control of the "Type" column, whose cell editor is set to display
        /// always, so every row shows a check box.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBox1 = new System.Windows.Forms.CheckBox();
        
        public SelectionForm() {
            // Set on the field before InitializeComponent; the check box is attached to the cell
            // editor further down, once the editor exists.
            this.checkBox1.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.InitializeComponent();
            this.virtualTree1.GetChildren += new Infralution.Controls.VirtualTree.GetChildrenHandler(this.virtualTree1_GetChildren);
            this.virtualTree1.GetCellData += new Infralution.Controls.VirtualTree.GetCellDataHandler(this.virtualTree1_GetCellData);
            this.virtualTree1.SetCellValue += new Infralution.Controls.VirtualTree.SetCellValueHandler(this.virtualTree1_SetCellValue);
            // The designer leaves the editor's control null; only from here does the "Type" column
            // edit through the check box.
            this.textBoxEdit1.Control = this.checkBox1;
            this.selectionModel = new SelectionForm.SelectionModel();
            // The model itself is hidden; its child groups become the top-level rows.
            this.virtualTree1.ShowRootRow = false;
            // Binds an empty model so the tree has a data source before LoadTree fills and rebinds
            // it.
            this.virtualTree1.DataSource = this.selectionModel;
            this.virtualTree1.UpdateRows();
            this.Load += new System.EventHandler(this.SelectionForm_Load);
        }
        
        private void SelectionForm_Load(object sender, System.EventArgs e) {
            // Applied at load time, so changing EnableCancel after the form is shown has no effect
            // on the button.
            this.btnCancel.Enabled = this.EnableCancel;
        }
        
        /// <summary>
        /// Children come straight from each item's Children collection. For the model these are the
        /// group nodes, and for a group they are its copies.
        /// </summary>
        private void virtualTree1_GetChildren(object sender, Infralution.Controls.VirtualTree.GetChildrenEventArgs e) {
            WorkspaceItem item = e.Row.Item as WorkspaceItem;
            e.Children = item.Children;
        }
        
        private void virtualTree1_GetCellData(object sender, Infralution.Controls.VirtualTree.GetCellDataEventArgs e) {
            int level = e.Row.Level;
           virtualTree1_GetIndentedCellData(sender, e);
        }
        
        /// <summary>
        /// Picks the cell content by column name. "Name.." holds the text, "Column.." is the prefix
        /// icon column, and "Output.." is the check-box column captioned "Type".
        /// </summary>
        private void virtualTree1_GetIndentedCellData(object sender, Infralution.Controls.VirtualTree.GetCellDataEventArgs e) {
            WorkspaceItem item = e.Row.Item as WorkspaceItem;
            string columnName = e.Column.Name;
            if (columnName == "Name..") {
                e.CellData.Value = item.Name;
            }
            else if (columnName == "Column..") {
                // The projects group and its copies are PlaceholderNode, so both get the project
                // image. The outputs group and its copies are ArchiveNode, so both get the output
                // image.
                if (e.Row.Item is PlaceholderNode) {
                    e.CellData.Value = ImageResources.project;
                }
                else if (e.Row.Item is HiddenWorkspaceItem) {
                    e.CellData.Value = ImageResources.solution;
                }
                else if (e.Row.Item is ArchiveNode) {
                    e.CellData.Value = ImageResources.Output;
                }
                // Hiding the text and showing the preview makes the cell draw only the image
                // assigned above.
                e.CellData.ShowText = false;
                e.CellData.ShowPreview = true;
                e.CellData.DrawPreviewBorder = false;
            }
            else if (columnName == "Output..") {
                // CheckState 1 is checked, 0 is unchecked, and any other value shows as
                // indeterminate with a gray background.
                if ((item.CheckState == 1)) {
                    e.CellData.Value = System.Windows.Forms.CheckState.Checked;
                }
                else if ((item.CheckState == 0)) {
                    e.CellData.Value = System.Windows.Forms.CheckState.Unchecked;
                }
                else {
                    e.CellData.Value = System.Windows.Forms.CheckState.Indeterminate;
                    // New style objects are assigned to this cell instead of changing the
                    // BackColor of the style it was given.
                    e.CellData.EvenStyle = new Infralution.Controls.Style(e.CellData.EvenStyle);
                    e.CellData.EvenStyle.BackColor = System.Drawing.Color.LightGray;
                    e.CellData.OddStyle = new Infralution.Controls.Style(e.CellData.OddStyle);
                    e.CellData.OddStyle.BackColor = System.Drawing.Color.LightGray;
                }
            }
        }
        
        private void virtualTree1_SetCellValue(object sender, Infralution.Controls.VirtualTree.SetCellValueEventArgs e) {
            // If the the row being edited is different to the row reported in the
            // CellValueChanged event then the user has clicked on another node.  In this 
            // case we don't respond to the changed event as we will be doing a refresh
            // and the proper value in the grid will be shown
            if ((this.virtualTree1.EditRow == e.Row)) {
                // Only 1 is kept as checked. Any other value becomes 0, so a check box reporting
                // Indeterminate (enum value 2) clears the item.
                WorkspaceItem item = e.Row.Item as WorkspaceItem;
                if ((e.NewValue != null)) {
                    item.CheckState = ((System.Convert.ToInt32(e.NewValue) == 1) ? 1 : 0);
                }
                // The refresh is queued instead of run here, so the rows are rebuilt after this
                // handler has returned.
                bool bf = System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(this.RefreshTree));
            }
        }
        
        private void RefreshTree(object state) {
            // Invoke runs UpdateRows on the control's own thread, as Windows Forms requires for a
            // call that comes from a thread-pool thread.
            this.virtualTree1.Invoke(new System.EventHandler(this.UpdateTreeRows));
        }
        
        private void UpdateTreeRows(object sender, System.EventArgs e) {
            this.virtualTree1.UpdateRows();
        }
        
        private void btnOK_Click(object sender, System.EventArgs e) {
            // Return what the user has selected
            System.Collections.Generic.List<WorkspaceItem> projects = this.SelectedProjects;
            System.Collections.Generic.List<WorkspaceItem> outputs = this.SelectedOutputs;
            // OK closes with Yes, not OK, so callers must test for Yes; No and Cancel use their
            // own results.
            this.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.Close();
        }
        
        /// <summary>
        /// False when no workspace group was built, and also when its CheckState is anything other
        /// than 1.
        /// </summary>
        public bool IsWorkspaceSelected {
            get {
                if ((this.selectionModel.WorkspaceNode == null)) {
                    return false;
                }
                return (this.selectionModel.WorkspaceNode.CheckState == 1);
            }
        }
        
        /// <summary>
        /// Reads only the direct children of the outputs group whose CheckState is exactly 1. Gives
        /// an empty list when there is no outputs group.
        /// </summary>
        public System.Collections.Generic.List<WorkspaceItem> SelectedOutputs {
            get {
                System.Collections.Generic.List<WorkspaceItem> result = new System.Collections.Generic.List<WorkspaceItem>();
                if ((this.selectionModel.OutputsNode == null)) {
                    return result;
                }
                foreach (WorkspaceItem child in this.selectionModel.OutputsNode.Children) {
                    if ((child.CheckState == 1)) {
                        result.Add(child);
                    }
                }
                return result;
            }
        }
        
        /// <summary>
        /// Counterpart of SelectedOutputs that takes CheckState 0 only, so an indeterminate output
        /// appears in neither list.
        /// </summary>
        public System.Collections.Generic.List<WorkspaceItem> UnselectedOutputs {
            get {
                System.Collections.Generic.List<WorkspaceItem> result = new System.Collections.Generic.List<WorkspaceItem>();
                if ((this.selectionModel.OutputsNode == null)) {
                    return result;
                }
                foreach (WorkspaceItem child in this.selectionModel.OutputsNode.Children) {
                    if ((child.CheckState == 0)) {
                        result.Add(child);
                    }
                }
                return result;
            }
        }
        
        /// <summary>
        /// Same rule as SelectedOutputs, applied to the copies under the projects group.
        /// </summary>
        public System.Collections.Generic.List<WorkspaceItem> SelectedProjects {
            get {
                System.Collections.Generic.List<WorkspaceItem> result = new System.Collections.Generic.List<WorkspaceItem>();
                if ((this.selectionModel.ProjectsNode == null)) {
                    return result;
                }
                foreach (WorkspaceItem child in this.selectionModel.ProjectsNode.Children) {
                    if ((child.CheckState == 1)) {
                        result.Add(child);
                    }
                }
                return result;
            }
        }
        
        private void btnNo_Click(object sender, System.EventArgs e) {
            this.DialogResult = System.Windows.Forms.DialogResult.No;
            this.Close();
        }
        
        private void btnCancel_Click(object sender, System.EventArgs e) {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }
        
        public WorkspaceItem SelectedNode {
            get {
                return this.selectedNode;
            }
        }
        
        public bool EnableCancel {
            get {
                return this.enableCancel;
            }
            set {
                this.enableCancel = value;
            }
        }
        
        /// <summary>
        /// Returns nothing. On success the model becomes SelectedNode and is rebound and redrawn.
        /// When nothing was found, SelectedNode becomes null and the tree keeps its previous
        /// binding.
        /// </summary>
        internal void LoadTree(WorkspaceItem rootItem, string settingName) {
            if (this.selectionModel.BuildNodes(rootItem, settingName)) {
                this.selectedNode = this.selectionModel;
                this.virtualTree1.DataSource = this.selectedNode;
                this.virtualTree1.UpdateRows();
            }
            else {
                this.selectedNode = null;
            }
        }
    }
    
    public partial class SelectionForm {
        
        /// Definition of the tree structure
        public class SelectionModel : WorkspaceItem {
            
            private PlaceholderNode projectsNode;

            private ArchiveNode outputsNode;

            private HiddenWorkspaceItem workspaceNode;
            
            public SelectionModel() {
            }
            
            /// <summary>
            /// Builds at most three groups under the model, in the order workspace, projects,
            /// outputs. Returns true if any group was added. Example: an unmodified root with no
            /// outputs and two modified projects yields only a "2 Projects" group and returns true.
            /// </summary>
            public bool BuildNodes(WorkspaceItem rootItem, string settingName) {
                // Storing in List and Adding below to temp The Output nodes
                // so that projects can come between the workspace and output node.
                System.Collections.Generic.List<ArchiveNode> outputs = new System.Collections.Generic.List<ArchiveNode>();
                // Getting into the List output files checked
                this.CollectOutputs(rootItem, outputs);
                // List of Project nodes displayed below the workspace node
                System.Collections.Generic.List<ProjectNode> projects = new System.Collections.Generic.List<ProjectNode>();
                // Getting into the List project nodes checked
                this.CollectProjects(rootItem, projects);
                bool result = false;
                // A modified root alone is enough to add the workspace group, even with nothing
                // else to list.
                if (rootItem.IsModified || outputs.Count > 0) {
                    // Workspace node is added now.
                    this.AddWorkspaceNode(rootItem.Parent, settingName);
                    result = true;
                }
                if (projects.Count > 0) {
                    this.AddProjectsNode(projects);
                    result = true;
                }
                if (outputs.Count > 0) {
                    this.AddOutputsNode(outputs);
                    result = true;
                }
                return result;
            }
            
            /// <summary>
            /// Depth-first walk that collects projects whose ProjectModified is true. The children
            /// of unmodified projects are searched as well. A project already in the list is
            /// skipped together with its subtree.
            /// </summary>
            private void CollectProjects(WorkspaceItem node, System.Collections.Generic.List<ProjectNode> modifiedProjects) {
                if (node is ProjectNode) {
                    ProjectNode project = (node as ProjectNode);
                    if (modifiedProjects.Contains(project)) {
                        return;
                    }
                    if ((project.ProjectModified == true)) {
                        modifiedProjects.Add(project);
                    }
                }
                foreach (WorkspaceItem child in node.Children) {
                    this.CollectProjects(child, modifiedProjects);
                }
                return;
            }
            
            /// <summary>
            /// Same walk as CollectProjects, keeping outputs whose IsExcluded is false; the
            /// children of an excluded output are still searched.
            /// </summary>
            private void CollectOutputs(WorkspaceItem node, System.Collections.Generic.List<ArchiveNode> outputs) {
                if (node is ArchiveNode) {
                    ArchiveNode output = (node as ArchiveNode);
                    if (outputs.Contains(output)) {
                        return;
                    }
                    if ((output.IsExcluded == false)) {
                        outputs.Add(output);
                    }
                }
                foreach (WorkspaceItem child in node.Children) {
                    this.CollectOutputs(child, outputs);
                }
                return;
            }
            
            private void AddWorkspaceNode(WorkspaceItem rootItem, string settingName) {
                this.WorkspaceNode = new HiddenWorkspaceItem();
                // For settingName "Debug" the label becomes "Setting:DebugWorkspace".
                this.WorkspaceNode.Name = ((("Setting:" + settingName) 
                            + "Workspace"));
                this.Children.Add(this.WorkspaceNode);
                // The workspace group starts checked, so IsWorkspaceSelected is true unless the
                // user unticks it.
                this.WorkspaceNode.CheckState = 1;
            }
            
            private void AddProjectsNode(System.Collections.Generic.List<ProjectNode> projects) {
                this.ProjectsNode = new PlaceholderNode();
                // Singular label for one project, as in "1 Project"; three projects give "3
                // Projects".
                if ((projects.Count == 1)) {
                    this.ProjectsNode.Name = string.Format("{0} Project", projects.Count);
                }
                else {
                    this.ProjectsNode.Name = string.Format("{0} Projects", projects.Count);
                }
                this.Children.Add(this.ProjectsNode);
                foreach (ProjectNode item in projects) {
                    // New copies carry only the Guid, Name and FullPath of the source projects, so
                    // edits in the dialog never reach the source nodes. Each copy is attached
                    // through its Parent property.
                    PlaceholderNode p = new PlaceholderNode();
                    p.Guid = item.Guid;
                    p.Name = item.Name;
                    p.FullPath = item.FullPath;
                    p.Parent = this.ProjectsNode;
                }
                // The group starts checked. Its copies keep whatever CheckState a new node has by
                // default.
                this.ProjectsNode.CheckState = 1;
            }
            
            private void AddOutputsNode(System.Collections.Generic.List<ArchiveNode> outputs) {
                this.OutputsNode = new ArchiveNode();
                // One fixed label whatever the count, for example "3 Outputs".
                this.OutputsNode.Name = string.Format("{0} Outputs", outputs.Count);
                this.Children.Add(this.OutputsNode);
                foreach (ArchiveNode item in outputs) {
                    // Same copying as for projects: Name, Guid and FullPath only, linked to the
                    // outputs group through Parent.
                    ArchiveNode p = new ArchiveNode();
                    p.Name = item.Name;
                    p.Guid = item.Guid;
                    p.FullPath = item.FullPath;
                    p.Parent = this.OutputsNode;
                }
                this.OutputsNode.CheckState = 1;
            }
            
            public PlaceholderNode ProjectsNode {
                get {
                    return this.projectsNode;
                }
                set {
                    this.projectsNode = value;
                }
            }
            
            public ArchiveNode OutputsNode {
                get {
                    return this.outputsNode;
                }
                set {
                    this.outputsNode = value;
                }
            }
            
            public HiddenWorkspaceItem WorkspaceNode {
                get {
                    return this.workspaceNode;
                }
                set {
                    this.workspaceNode = value;
                }
            }
        }
    }
}
