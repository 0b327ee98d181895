using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using Xunit;

namespace SpeedTrace.Tests
{
    /// <summary>The VirtualTree (022's fragments and their stand-in) in a real window (xvfb), filled as the views fill it.</summary>
    public class VirtualTreeTests
    {
        private sealed class Node
        {
            public Node(string name, int size, params Node[] children)
            {
                Name = name;
                Size = size;
                Children = children.ToList();
                foreach (Node child in Children)
                    child.Parent = this;
            }

            public string Name { get; }
            public int Size { get; set; }
            public Node Parent { get; private set; }
            public List<Node> Children { get; }
        }

        /// <summary>A view as the program's views are: children and cell data come from the tree's events, sorted by its sort column.</summary>
        private sealed class View : Form
        {
            public readonly VirtualTree Tree = new VirtualTree { Dock = DockStyle.Fill };
            public readonly Column NameColumn = new Column { Name = "Name", Caption = "Name" };
            public readonly Column SizeColumn = new Column { Name = "Size", Caption = "Size" };
            public readonly List<string> AskedForChildren = new List<string>();
            public int SelectionChanges;

            public View(Node root)
            {
                Size = new Size(400, 300);
                Tree.Columns.Add(NameColumn);
                Tree.Columns.Add(SizeColumn);
                Tree.GetChildren += (sender, e) =>
                {
                    Node node = (Node)e.Row.Item;
                    AskedForChildren.Add(node.Name);
                    IEnumerable<Node> children = node.Children;
                    if (Tree.SortColumn != null)
                    {
                        children = Tree.SortColumn == NameColumn ? children.OrderBy(n => n.Name) : children.OrderBy(n => n.Size);
                        if (Tree.SortColumn.SortDirection == ListSortDirection.Descending)
                            children = children.Reverse();
                    }
                    e.Children = children.ToList();
                };
                Tree.GetCellData += (sender, e) =>
                {
                    Node node = (Node)e.Row.Item;
                    e.CellData.Value = e.Column == NameColumn ? (object)node.Name : node.Size;
                };
                Tree.GetParent += (sender, e) => e.Parent = ((Node)e.Item).Parent;
                Tree.SelectionChanged += (sender, e) => SelectionChanges++;
                Controls.Add(Tree);
                Tree.DataSource = root;
                Show();
                Application.DoEvents();
            }

            /// <summary>The names the tree shows, top down, each indented by its level.</summary>
            public string Shown()
            {
                Application.DoEvents();
                var names = new List<string>();
                foreach (PanelWidget panel in Tree.Widgets)
                {
                    foreach (RowWidget row in panel.ChildWidgets.OfType<RowWidget>())
                    {
                        if (row.Bounds.Top >= Tree.ClientSize.Height)
                            continue;
                        CellWidget cell = row.ChildWidgets.Cast<CellWidget>().FirstOrDefault(c => c.Column == NameColumn);
                        if (cell != null)
                            names.Add(new string('.', row.Row.Level - 1) + cell.CellData.GetText());
                    }
                }
                return string.Join(" ", names);
            }

            public Row RowOf(string name)
            {
                return Tree.FindRow(Find(name, (Node)Tree.DataSource));
            }

            private static Node Find(string name, Node node)
            {
                return node.Name == name ? node : node.Children.Select(c => Find(name, c)).FirstOrDefault(n => n != null);
            }
        }

        private static Node Sample()
        {
            return new Node("root", 0,
                new Node("b", 10, new Node("b2", 5), new Node("b1", 7, new Node("b1x", 1))),
                new Node("a", 30),
                new Node("c", 20));
        }

        [Fact]
        public void TreeFilledFromItsEventsShowsExpandsSortsAndSelects()
        {
            using (var view = new View(Sample()))
            {
                Assert.Equal("b a c", view.Shown());
                Assert.DoesNotContain("b1", view.AskedForChildren);

                view.RowOf("b").Expanded = true;
                Assert.Equal("b .b2 .b1 a c", view.Shown());
                Assert.Contains("b1", view.AskedForChildren);

                view.Tree.SortColumn = view.NameColumn;
                Assert.Equal("a b .b1 .b2 c", view.Shown());
                view.NameColumn.SortDirection = ListSortDirection.Descending;
                Assert.Equal("c b .b2 .b1 a", view.Shown());
                view.Tree.SortColumn = view.SizeColumn;
                Assert.Equal("b .b2 .b1 c a", view.Shown());

                int before = view.SelectionChanges;
                view.Tree.SelectedRow = view.RowOf("a");
                Assert.Equal(before + 1, view.SelectionChanges);
                Assert.Equal("a", ((Node)view.Tree.SelectedItem).Name);
                Assert.Same(view.Tree.SelectedRow, view.Tree.FocusRow);
            }
        }

        [Fact]
        public void UpdateRowsAsksAgainAndKeepsTheStateOfRowsWhoseItemsRemain()
        {
            Node root = Sample();
            using (var view = new View(root))
            {
                view.RowOf("b").Expanded = true;
                view.Tree.SelectedRow = view.RowOf("b1");
                root.Children.RemoveAt(2);
                root.Children[0].Children.Add(new Node("b3", 2));
                root.Children[1].Size = 99;

                view.Tree.UpdateRows();

                Assert.Equal("b .b2 .b1 .b3 a", view.Shown());
                Assert.Equal("b1", ((Node)view.Tree.SelectedItem).Name);
                Assert.Equal(99, (int)view.Tree.GetRowWidgets().First(r => r.Row.Item == root.Children[1]).ChildWidgets.Cast<CellWidget>().Last().CellData.Value);
            }
        }

        [Fact]
        public void AnItemNotYetShownIsFoundThroughItsParentsAndBroughtIntoView()
        {
            using (var view = new View(Sample()))
            {
                Assert.DoesNotContain("b1", view.AskedForChildren);
                view.Tree.SelectedItem = view.RowOf("b1x").Item;

                Row row = view.Tree.SelectedRow;
                Assert.Equal("b1x", ((Node)row.Item).Name);
                Assert.Equal(new[] { "b", "b1", "b1x" }, row.Path.Cast<Node>().Select(n => n.Name));
                Assert.Equal("b .b2 .b1 ..b1x a c", view.Shown());
            }
        }

        [Fact]
        public void EditingACellPassesTheNewValueToSetCellValue()
        {
            using (var view = new View(Sample()))
            {
                var box = new TextBox();
                view.SizeColumn.CellEditor = new CellEditor(box);
                SetCellValueEventArgs set = null;
                view.Tree.SetCellValue += (sender, e) => set = e;
                view.Tree.SelectedRow = view.RowOf("a");

                Assert.True(view.Tree.EditFirstCellInFocusRow());
                Assert.True(box.Visible);
                Assert.Equal("30", box.Text);
                box.Text = "31";
                view.Tree.CompleteEdit();

                Assert.False(box.Visible);
                Assert.Equal("a", ((Node)set.Row.Item).Name);
                Assert.Same(view.SizeColumn, set.Column);
                Assert.Equal("31", set.NewValue);
            }
        }

        [Fact]
        public void HorizontalOffsetOfContentNarrowerThanTheViewStaysAtZero()
        {
            using (var view = new View(Sample()))
            {
                view.Tree.HorzScrollBar.Maximum = 5;
                view.Tree.HorzScrollBar.LargeChange = 20;

                view.Tree.HorzScrollOffset = 0;

                Assert.Equal(0, view.Tree.HorzScrollOffset);
                Assert.Equal(0, view.Tree.HorzScrollBar.Value);
            }
        }

        [Fact]
        public void ColumnLayoutWrittenAsXmlIsReadBack()
        {
            string xml;
            using (var view = new View(Sample()))
            {
                view.SizeColumn.Width = 123;
                view.NameColumn.Active = false;
                view.Tree.Columns.Insert(0, view.SizeColumn);
                view.Tree.SortColumn = view.SizeColumn;
                view.SizeColumn.SortDirection = ListSortDirection.Descending;
                var text = new StringWriter();
                using (var writer = XmlWriter.Create(text))
                    view.Tree.WriteXml(writer, "Layout");
                xml = text.ToString();
            }
            using (var view = new View(Sample()))
            {
                view.Tree.ReadXml(XmlReader.Create(new StringReader(xml)));

                Assert.Equal(new[] { view.SizeColumn, view.NameColumn }, view.Tree.Columns.Cast<Column>());
                Assert.Equal(123, view.SizeColumn.Width);
                Assert.False(view.NameColumn.Active);
                Assert.Same(view.SizeColumn, view.Tree.SortColumn);
                Assert.Equal(ListSortDirection.Descending, view.SizeColumn.SortDirection);
                Assert.Equal(new[] { "a", "c", "b" }, view.Tree.GetRowWidgets().Select(r => ((Node)r.Row.Item).Name).Distinct());
            }
        }
    }

    internal static class TreeWidgets
    {
        internal static IEnumerable<RowWidget> GetRowWidgets(this VirtualTree tree)
        {
            return tree.Widgets.SelectMany(panel => panel.ChildWidgets.OfType<RowWidget>());
        }
    }
}
