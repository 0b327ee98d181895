using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Common
{
    /// <summary>
    /// Dialog that lists this machine's performance counters, category by category, and returns
    /// the chosen one as a counter path: "\Category\Counter", or "\Category(Instance)\Counter" for
    /// a counter of a multi-instance category.
    /// </summary>
    public class PerformanceCounterBrowser : Form
    {
        private TreeView counterTree;
        private ComboBox instanceComboBox;
        private Label helpLabel;
        private Button buttonOK;
        private Button buttonCancel;
        private string selection;

        public PerformanceCounterBrowser()
        {
            InitializeComponent();
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            PerformanceCounterCategory[] categories;
            try
            {
                categories = PerformanceCounterCategory.GetCategories();
            }
            catch (Exception)
            {
                // Machines without counters give an empty list.
                categories = new PerformanceCounterCategory[0];
            }
            Array.Sort(categories, (a, b) => string.Compare(a.CategoryName, b.CategoryName, StringComparison.OrdinalIgnoreCase));
            foreach (PerformanceCounterCategory category in categories)
            {
                TreeNode node = counterTree.Nodes.Add(category.CategoryName);
                node.Tag = category;
                // The counters are read when the category opens.
                node.Nodes.Add(string.Empty);
            }
        }

        /// <summary>
        /// The chosen counter path; setting it selects that counter when its category is listed.
        /// </summary>
        public string Selection
        {
            get { return selection; }
            set
            {
                selection = value;
                string category, instance, counter;
                if (!ParsePath(value, out category, out instance, out counter))
                    return;
                foreach (TreeNode node in counterTree.Nodes)
                {
                    if (!string.Equals(node.Text, category, StringComparison.OrdinalIgnoreCase))
                        continue;
                    node.Expand();
                    foreach (TreeNode child in node.Nodes)
                        if (string.Equals(child.Text, counter, StringComparison.OrdinalIgnoreCase))
                            counterTree.SelectedNode = child;
                    if (instance != null)
                        instanceComboBox.Text = instance;
                }
            }
        }

        /// <summary>Splits "\Category(Instance)\Counter" or "\Category\Counter" into its parts.</summary>
        private static bool ParsePath(string path, out string category, out string instance, out string counter)
        {
            category = instance = counter = null;
            if (string.IsNullOrEmpty(path) || path[0] != '\\')
                return false;
            int split = path.LastIndexOf('\\');
            if (split <= 1 || split == path.Length - 1)
                return false;
            counter = path.Substring(split + 1);
            category = path.Substring(1, split - 1);
            int open = category.IndexOf('(');
            if (open > 0 && category.EndsWith(")"))
            {
                instance = category.Substring(open + 1, category.Length - open - 2);
                category = category.Substring(0, open);
            }
            return true;
        }

        private static string MakePath(string category, string instance, string counter)
        {
            return "\\" + category + (string.IsNullOrEmpty(instance) ? "" : "(" + instance + ")") + "\\" + counter;
        }

        private void OnBeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            var category = e.Node.Tag as PerformanceCounterCategory;
            if (category == null || e.Node.Nodes.Count != 1 || e.Node.Nodes[0].Text.Length != 0)
                return;
            e.Node.Nodes.Clear();
            try
            {
                PerformanceCounter[] counters = category.CategoryType == PerformanceCounterCategoryType.MultiInstance
                    ? (category.GetInstanceNames().Length > 0 ? category.GetCounters(category.GetInstanceNames()[0]) : new PerformanceCounter[0])
                    : category.GetCounters();
                foreach (PerformanceCounter counter in counters)
                    e.Node.Nodes.Add(counter.CounterName).Tag = counter;
            }
            catch (Exception)
            {
                // A category that cannot be read stays empty.
            }
        }

        private void OnAfterSelect(object sender, TreeViewEventArgs e)
        {
            var counter = e.Node.Tag as PerformanceCounter;
            var category = (e.Node.Parent ?? e.Node).Tag as PerformanceCounterCategory;
            instanceComboBox.Items.Clear();
            instanceComboBox.Enabled = false;
            helpLabel.Text = string.Empty;
            if (category == null)
                return;
            try
            {
                if (category.CategoryType == PerformanceCounterCategoryType.MultiInstance)
                {
                    string[] instances = category.GetInstanceNames();
                    Array.Sort(instances, StringComparer.OrdinalIgnoreCase);
                    instanceComboBox.Items.AddRange(instances);
                    instanceComboBox.Enabled = instances.Length > 0;
                    if (instances.Length > 0)
                        instanceComboBox.SelectedIndex = 0;
                }
                helpLabel.Text = counter != null ? counter.CounterHelp : category.CategoryHelp;
            }
            catch (Exception)
            {
            }
        }

        private void OnOK(object sender, EventArgs e)
        {
            TreeNode node = counterTree.SelectedNode;
            if (node == null || node.Parent == null)
                return;
            selection = MakePath(node.Parent.Text, instanceComboBox.Enabled ? instanceComboBox.Text : null, node.Text);
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            counterTree = new TreeView { Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(400, 300), HideSelection = false, TabIndex = 0 };
            counterTree.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            instanceComboBox = new ComboBox { Location = new System.Drawing.Point(12, 320), Size = new System.Drawing.Size(400, 21), TabIndex = 1, Enabled = false };
            instanceComboBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            helpLabel = new Label { Location = new System.Drawing.Point(12, 348), Size = new System.Drawing.Size(400, 40) };
            helpLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            buttonOK = new Button { Location = new System.Drawing.Point(256, 396), Size = new System.Drawing.Size(75, 23), Text = "OK", TabIndex = 2 };
            buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel = new Button { Location = new System.Drawing.Point(337, 396), Size = new System.Drawing.Size(75, 23), Text = "Cancel", TabIndex = 3, DialogResult = DialogResult.Cancel };
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            counterTree.BeforeExpand += OnBeforeExpand;
            counterTree.AfterSelect += OnAfterSelect;
            counterTree.NodeMouseDoubleClick += (sender, e) => OnOK(sender, e);
            buttonOK.Click += OnOK;
            ClientSize = new System.Drawing.Size(424, 431);
            Controls.AddRange(new Control[] { counterTree, instanceComboBox, helpLabel, buttonOK, buttonCancel });
            StartPosition = FormStartPosition.CenterParent;
            Text = "Performance Counters";
        }
    }
}
