/*
 * A WinForms user control that shows the methods of an assembly source as a searchable, sortable
 * tree. Setting Source or using the search controls calls RebuildTree. RebuildTree normalizes the
 * search text and has AddMatchingMethods build a fresh node hierarchy, one namespace node per
 * dotted segment, then a class node, then a method node, before handing the root to the virtual
 * tree. The tree then pulls rows lazily through OnGetChildren and OnGetCellData, using the shared
 * NodeComparer for ordering and the search box text for graying. Double-clicking a cell raises
 * ItemActivated, and selection shows the node's full name in a read-only box.
 */
namespace FilterEditor
{
    using Infralution.Controls.VirtualTree;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class MethodBrowserControl : UserControl
    {
        private AssemblySource source;
        private IContainer components;
        private CheckBox matchCaseCheckBox;
        private Column nameColumn;
        private Column sizeColumn;
        private ColumnCellTree tree;
        private ContextMenuStrip treeContextMenu;
        private ToolStripMenuItem expandNodesMenuItem;
        private ToolStripMenuItem collapseNodesMenuItem;
        private CheckBox substringCheckBox;
        private ToolStrip searchToolStrip;
        private ToolStripTextBox searchTextBox;
        private ToolStripButton searchButton;
        private ToolStripLabel searchLabel;
        private ToolStripButton sortButton;
        private Button goButton;
        private ToolStripSeparator searchSeparator;
        private ToolStrip propertyToolStrip;
        private ToolStripLabel propertyLabel;
        private ToolStripTextBox propertyTextBox;
        /// <summary>
        /// Shared by both branches of OnGetChildren. Its key and direction change only in
        /// OnSortColumnChanged, so a new sort takes effect the next time children are fetched.
        /// </summary>
        private NodeComparer comparer = new NodeComparer();
        /// <summary>
        /// Starts at construction time, so a text change within 250 ms of creating the control does
        /// not trigger a refresh.
        /// </summary>
        private DateTime lastSearchTime = DateTime.Now;

        public MethodBrowserControl()
        {
            this.InitializeComponent();
            this.tree.GetCellData += new GetCellDataHandler(this.OnGetCellData);
            this.tree.GetChildren += new GetChildrenHandler(this.OnGetChildren);
            // The root node is hidden, so its children appear as the top-level rows.
            this.tree.ShowRootRow = false;
            this.tree.SelectionChanged += new EventHandler(this.OnSelectionChanged);
            this.searchTextBox.Text = "";
            this.tree.SortColumnChanged += new EventHandler(this.OnSortColumnChanged);
            this.tree.CellDoubleClick += new EventHandler(this.OnCellDoubleClick);
            base.Load += new EventHandler(this.HandleLoad);
            // Turning this off lets a double-click raise ItemActivated instead of toggling the
            // row.
            this.tree.ExpandOnDoubleClick = false;
        }

        public event EventHandler ItemActivated;

        public string SelectedItemText
        {
            get
            {
                TreeNode selectedItem = this.tree.SelectedItem as TreeNode;
                if (selectedItem == null)
                {
                    // With nothing selected, the same pooled string used to wrap non-substring
                    // patterns is returned.
                    return StringPool.ReadString(1475);
                }
                return selectedItem.FullName;
            }
        }

        public AssemblySource Source
        {
            set
            {
                this.source = value;
                try
                {
                    // Rebuilds immediately and rewrites the search box with the normalized
                    // pattern. Any exception is discarded, leaving the previous tree in place.
                    this.RebuildTree(true);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Builds a new root and replaces the tree's DataSource only at the end. An early return or
        /// any exception leaves the previously shown tree unchanged.
        /// </summary>
        private void RebuildTree(bool updateSearchText)
        {
            try
            {
                TreeNode root = new TreeNode(StringPool.ReadString(2668), StringPool.ReadString(2668), TreeNode.IconKind.Root, true);
                TreeNode current = root;
                if (ProgramHost.TraceBounds.Current == null)
                {
                    return;
                }
                string pattern = null;
                // Only asterisks are stripped from both ends here. Whitespace is trimmed only in
                // the non-substring branch below.
                pattern = this.searchTextBox.Text.Trim(new char[] { '*' });
                if (!this.matchCaseCheckBox.Checked)
                {
                    pattern = pattern.ToLower();
                }
                // Example with Match case off and Substring off: "**Foo*" becomes "Foo", then
                // "foo", then is wrapped on both sides with pooled string 1475. An empty result
                // becomes that pooled string alone.
                if (!this.substringCheckBox.Checked)
                {
                    pattern = pattern.Trim();
                    if (pattern.Length == 0)
                    {
                        pattern = StringPool.ReadString(1475);
                    }
                    else
                    {
                        pattern = StringPool.ReadString(1475) + pattern + StringPool.ReadString(1475);
                    }
                }
                if (updateSearchText)
                {
                    // Assigning the text raises TextChanged, which can start a nested refresh if
                    // more than 250 ms have passed since the last one.
                    this.searchTextBox.Text = pattern;
                }
                this.AddMatchingMethods(root, current, pattern);
                this.tree.DataSource = root;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Each entry's name is tested against the pattern. A match is merged into the tree through
        /// FindChild, so entries sharing a namespace or class reuse the same nodes. Each node
        /// passed on the way down adds the entry's TraceSize, so a node's Size is the total over
        /// all matched methods beneath it. The root's Size is never incremented.
        /// </summary>
        private TreeNode AddMatchingMethods(TreeNode root, TreeNode current, string pattern)
        {
            foreach (NamespaceEntry entry in this.source.Children.Values)
            {
                string name = entry.QualifiedName;
                // Entries whose name both ends with pooled string 2677 and starts with pooled
                // string 2680 are skipped entirely.
                if (name.EndsWith(StringPool.ReadString(2677)))
                {
                    if (name.StartsWith(StringPool.ReadString(2680)))
                    {
                        continue;
                    }
                }
                // Lowercasing the name mirrors the lowercasing of the pattern in RebuildTree,
                // making the match case-insensitive.
                if (!this.matchCaseCheckBox.Checked)
                {
                    name = name.ToLower();
                }
                if (NameMatcher.IsMatch(pattern, name))
                {
                    FeatureFlags definition = entry.Definition;
                    TreeNode node = null;
                    ArrayList created = new ArrayList();
                    // When namespaces are hidden or absent, the class node hangs directly under
                    // the current node. A null namespace is replaced by an empty string on the
                    // shared definition itself.
                    if ((definition.Namespace == null) || !FeatureFlags.ActiveFlags.ShowNamespaces)
                    {
                        if (definition.Namespace == null)
                        {
                            definition.Namespace = "";
                        }
                    }
                    else
                    {
                        // Example: "A.B" yields nodes "A" then "B". Each is found or created under
                        // the previous node, and each gains this entry's TraceSize.
                        string[] parts = definition.Namespace.Split(new char[] { '.' });
                        for (int i = 0; i < parts.Length; i++)
                        {
                            string part = parts[i];
                            node = current.FindChild(part, definition.MetadataToken);
                            if (node == null)
                            {
                                node = new TreeNode(part, part, TreeNode.IconKind.Namespace, true);
                                created.Add(node);
                                current.Children.Add(node);
                                node.Parent = current;
                                node.Description = node.NamespaceName;
                            }
                            current = node;
                            current.Size += definition.TraceSize;
                        }
                    }
                    node = current.FindChild(definition.ClassName, definition.MetadataToken);
                    if (node == null)
                    {
                        node = new TreeNode(definition.ClassName, definition.ClassName, TreeNode.IconKind.Class, definition.IsClassPublic);
                        created.Add(node);
                        current.Children.Add(node);
                        node.Parent = current;
                        node.Description = node.NamespaceName + StringPool.ReadString(1605) + definition.ClassName;
                    }
                    current = node;
                    current.Size += definition.TraceSize;
                    string signature = definition.GetSignature(FeatureFlags.ActiveFlags.ShowNamespaces);
                    if (!FeatureFlags.ActiveFlags.ShowParameters)
                    {
                        // Concatenating a null signature leaves just the function name, so with
                        // parameters hidden, overloads share one method node key.
                        signature = null;
                    }
                    node = current.FindChild(definition.FunctionName + signature, definition.MetadataToken);
                    AddMethodNode(ref current, null, definition, ref node, created, signature);
                }
                // Resets the insertion point so the next entry starts again from the root.
                current = root;
            }
            return current;
        }

        /// <summary>
        /// Creates the method leaf if FindChild found none. Only the method node accumulates
        /// DataTraceLen into FileCount; Size is added here as at every level above.
        /// </summary>
        private static void AddMethodNode(ref TreeNode current, NamespaceEntry entry, FeatureFlags definition, ref TreeNode node, ArrayList created, string signature)
        {
            if (node == null)
            {
                node = new TypeNode(definition.FunctionName + signature, definition.FunctionName, TreeNode.IconKind.Method, definition);
                created.Add(node);
                current.Children.Add(node);
                node.Parent = current;
            }
            current = node;
            current.Size += definition.TraceSize;
            current.FileCount += definition.DataTraceLen;
        }

        private void OnSortColumnChanged(object sender, EventArgs e)
        {
            // Direction is 1 for ascending and -1 otherwise. No refresh is issued here.
            this.comparer.SortKey = this.tree.SortColumn.Name;
            this.comparer.Direction = (this.tree.SortColumn.SortDirection == ListSortDirection.Ascending) ? 1 : -1;
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            try
            {
                TreeNode selectedItem = this.tree.SelectedItem as TreeNode;
                if (selectedItem == null)
                {
                    return;
                }
                string fullName = selectedItem.FullName;
                // Without a selection the box keeps whatever text it last showed.
                this.propertyTextBox.Text = fullName;
            }
            catch (Exception)
            {
            }
        }

        private void HandleLoad(object sender, EventArgs e)
        {
            this.tree.UpdateRows();
            this.searchTextBox.Focus();
        }

        private void OnGetChildren(object sender, GetChildrenEventArgs e)
        {
            try
            {
                // An empty list is set first, so a null row or a later exception yields no
                // children.
                e.Children = new ArrayList();
                if (e.Row == null)
                {
                    return;
                }
                TreeNode item = e.Row.Item as TreeNode;
                // When sorting is on, the node's own Children list is sorted in place and handed
                // over as is. When it is off, only container children are passed, in a separately
                // sorted copy, and item.Children keeps its order.
                if (this.sortButton.Checked)
                {
                    item.Children.Sort(this.comparer);
                    e.Children = item.Children;
                }
                else
                {
                    List<TreeNode> list = new List<TreeNode>();
                    foreach (TreeNode child in item.Children)
                    {
                        if (child.IsContainer)
                        {
                            list.Add(child);
                        }
                    }
                    list.Sort(this.comparer);
                    e.Children = list;
                }
            }
            catch (Exception)
            {
            }
        }

        private void OnGetCellData(object sender, GetCellDataEventArgs e)
        {
            try
            {
                TreeNode item = e.Row.Item as TreeNode;
                if (item == null)
                {
                    return;
                }
                // The raw box text is used here, unlike the normalized pattern in RebuildTree, and
                // is matched against the node's whole path.
                string pattern = this.searchTextBox.Text;
                string path = item.Path;
                if (!this.matchCaseCheckBox.Checked)
                {
                    path = path.ToLower();
                }
                if (!NameMatcher.IsMatch(pattern, path))
                {
                    // The styles are copied before their color is changed, so setting gray affects
                    // only this cell.
                    e.CellData.EvenStyle = new Infralution.Controls.Style(e.CellData.EvenStyle);
                    e.CellData.OddStyle = new Infralution.Controls.Style(e.CellData.OddStyle);
                    e.CellData.EvenStyle.ForeColor = Color.Gray;
                    e.CellData.OddStyle.ForeColor = Color.Gray;
                }
                if (e.Column == this.nameColumn)
                {
                    e.CellData.ShowPreview = true;
                    e.CellData.PreviewSize = new Size(0x12, 0x12);
                    // The node itself is the value, shown with an 18 by 18 pixel preview.
                    e.CellData.Value = item;
                }
                else if (e.Column == this.sizeColumn)
                {
                    e.CellData.Value = item.Size;
                }
            }
            catch (Exception)
            {
            }
        }

        private void RefreshTree(object sender, EventArgs e)
        {
            // A null sender (Enter key or typing) leaves the search text as typed and expands
            // every row afterwards. A button sender rewrites the text with the normalized pattern
            // and leaves rows collapsed.
            this.RebuildTree(sender != null);
            this.tree.UpdateRows();
            if (sender == null)
            {
                this.tree.RootRow.ExpandChildren(true);
            }
        }

        private void HandleSearchKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Marking the key handled and suppressing it keeps Return from reaching the text
                // box.
                e.Handled = true;
                e.SuppressKeyPress = true;
                this.RefreshTree(null, null);
            }
        }

        private void OnCellDoubleClick(object sender, EventArgs e)
        {
            if (this.ItemActivated != null)
            {
                this.ItemActivated(this, e);
            }
        }

        private void OnExpandNodesClick(object sender, EventArgs e)
        {
            try
            {
                foreach (Row row in this.tree.SelectedRows)
                {
                    // Descendants are expanded recursively, then the row itself.
                    row.ExpandChildren(true);
                    row.Expanded = true;
                }
            }
            catch (Exception)
            {
            }
        }

        private void OnCollapseNodesClick(object sender, EventArgs e)
        {
            try
            {
                foreach (Row row in this.tree.SelectedRows)
                {
                    // Descendants are collapsed recursively, then the row itself.
                    row.CollapseChildren(true);
                    row.Expanded = false;
                }
            }
            catch (Exception)
            {
            }
        }

        private void OnGoButtonClick(object sender, EventArgs e)
        {
            this.RefreshTree(sender, e);
        }

        private void OnSearchButtonClick(object sender, EventArgs e)
        {
            this.RefreshTree(sender, e);
        }

        private void OnSortClick(object sender, EventArgs e)
        {
            // Toggles between sorting every child in place and showing only container children,
            // then rebuilds.
            this.sortButton.Checked = !this.sortButton.Checked;
            this.RefreshTree(sender, e);
        }

        private void OnSearchTextChanged(object sender, EventArgs e)
        {
            // Throttles typing: changes arriving within 250 ms of the last refresh are ignored, so
            // the final keystroke may need Enter or a button to take effect.
            if ((DateTime.Now - this.lastSearchTime).TotalMilliseconds > 250.0)
            {
                this.RefreshTree(null, e);
                this.lastSearchTime = DateTime.Now;
            }
        }

        private void OnSearchKeyDown(object sender, KeyEventArgs e)
        {
            this.HandleSearchKeyDown(sender, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the child controls and wires key, text and click events to the
        /// handlers above. The sort button starts checked, so children are initially sorted in
        /// place and all of them are shown.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MethodBrowserControl));
            this.matchCaseCheckBox = new System.Windows.Forms.CheckBox();
            this.treeContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.expandNodesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.collapseNodesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.substringCheckBox = new System.Windows.Forms.CheckBox();
            this.searchToolStrip = new System.Windows.Forms.ToolStrip();
            this.searchLabel = new System.Windows.Forms.ToolStripLabel();
            this.searchTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.searchButton = new System.Windows.Forms.ToolStripButton();
            this.searchSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.sortButton = new System.Windows.Forms.ToolStripButton();
            this.goButton = new System.Windows.Forms.Button();
            this.propertyToolStrip = new System.Windows.Forms.ToolStrip();
            this.propertyLabel = new System.Windows.Forms.ToolStripLabel();
            this.propertyTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.tree = new ColumnCellTree();
            this.nameColumn = new Infralution.Controls.VirtualTree.Column();
            this.sizeColumn = new Infralution.Controls.VirtualTree.Column();
            this.treeContextMenu.SuspendLayout();
            this.searchToolStrip.SuspendLayout();
            this.propertyToolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tree)).BeginInit();
            this.SuspendLayout();
            this.matchCaseCheckBox.AutoSize = true;
            this.matchCaseCheckBox.Location = new System.Drawing.Point(9, 36);
            this.matchCaseCheckBox.Name = StringPool.ReadString(2683);
            this.matchCaseCheckBox.Size = new System.Drawing.Size(94, 17);
            this.matchCaseCheckBox.TabIndex = 15;
            this.matchCaseCheckBox.Text = StringPool.ReadString(2724);
            this.matchCaseCheckBox.UseVisualStyleBackColor = true;
            this.treeContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.expandNodesMenuItem, this.collapseNodesMenuItem });
            this.treeContextMenu.Name = StringPool.ReadString(1791);
            this.treeContextMenu.Size = new System.Drawing.Size(185, 48);
            this.expandNodesMenuItem.Image = (System.Drawing.Image)ToolStripImages.ExpandAll;
            this.expandNodesMenuItem.Name = StringPool.ReadString(2753);
            this.expandNodesMenuItem.Size = new System.Drawing.Size(184, 22);
            this.expandNodesMenuItem.Text = StringPool.ReadString(2822);
            this.expandNodesMenuItem.Click += new System.EventHandler(this.OnExpandNodesClick);
            this.collapseNodesMenuItem.Image = (System.Drawing.Image)ToolStripImages.CollapseAll4;
            this.collapseNodesMenuItem.Name = StringPool.ReadString(2863);
            this.collapseNodesMenuItem.Size = new System.Drawing.Size(184, 22);
            this.collapseNodesMenuItem.Text = StringPool.ReadString(2936);
            this.collapseNodesMenuItem.Click += new System.EventHandler(this.OnCollapseNodesClick);
            this.substringCheckBox.AutoSize = true;
            this.substringCheckBox.Location = new System.Drawing.Point(135, 36);
            this.substringCheckBox.Name = StringPool.ReadString(2981);
            this.substringCheckBox.Size = new System.Drawing.Size(113, 17);
            this.substringCheckBox.TabIndex = 18;
            this.substringCheckBox.Text = StringPool.ReadString(3016);
            this.substringCheckBox.UseVisualStyleBackColor = true;
            this.searchToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.searchLabel, this.searchTextBox, this.searchButton, this.searchSeparator, this.sortButton });
            this.searchToolStrip.Location = new System.Drawing.Point(0, 0);
            this.searchToolStrip.Name = StringPool.ReadString(2110);
            this.searchToolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.searchToolStrip.Size = new System.Drawing.Size(463, 25);
            this.searchToolStrip.TabIndex = 20;
            this.searchToolStrip.Text = StringPool.ReadString(3049);
            this.searchLabel.Name = StringPool.ReadString(3122);
            this.searchLabel.Size = new System.Drawing.Size(36, 22);
            this.searchLabel.Text = StringPool.ReadString(3153);
            this.searchTextBox.Name = StringPool.ReadString(3168);
            this.searchTextBox.Size = new System.Drawing.Size(291, 25);
            this.searchTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnSearchKeyDown);
            this.searchTextBox.TextChanged += new System.EventHandler(this.OnSearchTextChanged);
            this.searchButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.searchButton.Image = (System.Drawing.Image)resources.GetObject(StringPool.ReadString(3195));
            this.searchButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.searchButton.Name = StringPool.ReadString(3240);
            this.searchButton.Size = new System.Drawing.Size(23, 22);
            this.searchButton.Text = StringPool.ReadString(3273);
            this.searchButton.Click += new System.EventHandler(this.OnSearchButtonClick);
            this.searchSeparator.Name = StringPool.ReadString(3298);
            this.searchSeparator.Size = new System.Drawing.Size(6, 25);
            this.sortButton.Checked = true;
            this.sortButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.sortButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.sortButton.Image = (System.Drawing.Image)resources.GetObject(StringPool.ReadString(3337));
            this.sortButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.sortButton.Name = StringPool.ReadString(3420);
            this.sortButton.Size = new System.Drawing.Size(23, 22);
            this.sortButton.Text = StringPool.ReadString(3491);
            this.sortButton.Click += new System.EventHandler(this.OnSortClick);
            this.goButton.Location = new System.Drawing.Point(416, 2);
            this.goButton.Name = StringPool.ReadString(3566);
            this.goButton.Size = new System.Drawing.Size(28, 23);
            this.goButton.TabIndex = 19;
            this.goButton.Text = StringPool.ReadString(3273);
            this.goButton.UseVisualStyleBackColor = true;
            this.goButton.Click += new System.EventHandler(this.OnGoButtonClick);
            this.propertyToolStrip.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.propertyToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.propertyLabel, this.propertyTextBox });
            this.propertyToolStrip.Location = new System.Drawing.Point(0, 308);
            this.propertyToolStrip.Name = StringPool.ReadString(3581);
            this.propertyToolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.propertyToolStrip.Size = new System.Drawing.Size(463, 25);
            this.propertyToolStrip.TabIndex = 21;
            this.propertyToolStrip.Text = StringPool.ReadString(3049);
            this.propertyLabel.Name = StringPool.ReadString(3602);
            this.propertyLabel.Size = new System.Drawing.Size(54, 22);
            this.propertyLabel.Text = StringPool.ReadString(1956);
            this.propertyTextBox.Name = StringPool.ReadString(3633);
            this.propertyTextBox.ReadOnly = true;
            this.propertyTextBox.Size = new System.Drawing.Size(360, 25);
            this.tree.AllowAutoScrollMainColumn = false;
            this.tree.AllowDrop = true;
            this.tree.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this.tree.ColumnCustomizeFormTitle = StringPool.ReadString(3698);
            this.tree.Columns.Add(this.nameColumn);
            this.tree.Columns.Add(this.sizeColumn);
            this.tree.ContextMenuStrip = this.treeContextMenu;
            this.tree.ThemedEnabled = true;
            this.tree.Location = new System.Drawing.Point(9, 70);
            this.tree.MainColumn = this.nameColumn;
            this.tree.IndentLevel = 0;
            this.tree.Name = StringPool.ReadString(3733);
            this.tree.RowEvenStyle.BackColor = System.Drawing.Color.White;
            this.tree.RowEvenStyleBackup = null;
            this.tree.RowOddStyle.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.tree.RowOddStyleBackup = null;
            this.tree.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
            this.tree.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.tree.RowStyle.BackColor = System.Drawing.Color.White;
            this.tree.Size = new System.Drawing.Size(434, 206);
            this.tree.TabIndex = 17;
            this.nameColumn.Caption = StringPool.ReadString(2016);
            this.nameColumn.Name = StringPool.ReadString(1658);
            this.nameColumn.Width = 450;
            this.sizeColumn.Caption = StringPool.ReadString(3746);
            this.sizeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.sizeColumn.Name = StringPool.ReadString(3775);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.propertyToolStrip);
            this.Controls.Add(this.searchToolStrip);
            this.Controls.Add(this.goButton);
            this.Controls.Add(this.substringCheckBox);
            this.Controls.Add(this.tree);
            this.Controls.Add(this.matchCaseCheckBox);
            this.Name = StringPool.ReadString(3812);
            this.Size = new System.Drawing.Size(463, 333);
            this.treeContextMenu.ResumeLayout(false);
            this.searchToolStrip.ResumeLayout(false);
            this.searchToolStrip.PerformLayout();
            this.propertyToolStrip.ResumeLayout(false);
            this.propertyToolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tree)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
