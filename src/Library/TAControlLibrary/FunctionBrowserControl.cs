using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.TraceProcessing;

namespace TAControlLibrary
{
    /// <summary>
    /// The functions of a function list, one row each under a search box that keeps the rows
    /// whose name contains its text; the selected row's function name is the Selection.
    /// </summary>
    public class FunctionBrowserControl : UserControl
    {
        private readonly TextBox searchBox = new TextBox { Dock = DockStyle.Top };
        private readonly VirtualTree tree = new VirtualTree { Dock = DockStyle.Fill, ShowRootRow = false };
        private readonly Column functionColumn = new Column { Name = "functionColumn", Caption = "Function", Width = 400 };
        private FunctionList functionList;

        public FunctionBrowserControl()
        {
            tree.Columns.Add(functionColumn);
            tree.GetChildren += OnGetChildren;
            tree.GetCellData += OnGetCellData;
            tree.CellDoubleClick += (sender, e) => CellDoubleClick?.Invoke(this, e);
            searchBox.TextChanged += (sender, e) => tree.UpdateRows();
            Controls.Add(tree);
            Controls.Add(searchBox);
        }

        public event EventHandler CellDoubleClick;

        public FunctionList FunctionList
        {
            get { return functionList; }
            set
            {
                functionList = value;
                tree.DataSource = value;
                tree.UpdateRows();
            }
        }

        /// <summary>The name of the selected function, or null.</summary>
        public string Selection
        {
            get
            {
                var node = tree.SelectedItem as CallTreeNode;
                return node == null ? null : node.Name;
            }
        }

        private void OnGetChildren(object sender, GetChildrenEventArgs e)
        {
            if (e.Row.Level != 0 || functionList == null)
                return;
            string text = searchBox.Text;
            var functions = new List<CallTreeNode>();
            foreach (CallTreeNode node in functionList.Children)
            {
                string name = node.Name;
                if (name != null && (text.Length == 0 || name.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0))
                    functions.Add(node);
            }
            functions.Sort((a, b) => string.Compare(a.Name, b.Name, StringComparison.OrdinalIgnoreCase));
            e.Children = functions;
        }

        private void OnGetCellData(object sender, GetCellDataEventArgs e)
        {
            var node = e.Row.Item as CallTreeNode;
            if (node != null && e.Column == functionColumn)
                e.CellData.Value = node.Name;
        }
    }
}
