namespace Infralution.Controls.VirtualTree {
    using Charting;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// The ColumnHeaderAccessibleObject is an AccessibleObject for the ColumnHeaderWidget
    /// </summary>
    public class ColumnHeaderAccessibleObject : AccessibleObject {
        private ColumnHeaderWidget columnHeaderWidget;

        /// <summary>
        /// Creates a new instance of a <see cref="ColumnHeaderAccessibleObject" />
        /// </summary>
        /// <param name="widget">The associated column header widget</param>
        protected internal ColumnHeaderAccessibleObject(ColumnHeaderWidget widget) {
            columnHeaderWidget = widget;
        }

        /// <summary>
        /// The associated <see cref="ColumnHeaderWidget" />
        /// </summary>
        public ColumnHeaderWidget ColumnHeaderWidget {
            get { return columnHeaderWidget; }
        }


        /// <summary>
        /// Gets the name for this accessible object.
        /// </summary>
        public override string Name {
            get { return columnHeaderWidget.Column.AccessibleName; }
            // Assignments are ignored; the name always comes from the column.
            set {
            }
        }


        /// <summary>
        /// Gets a description of the visual appearance of the specified accessible object.
        /// </summary>
        public override string Description {
            get { return columnHeaderWidget.Column.AccessibleDescription; }
        }


        /// <summary>
        /// Gets the accessible object role
        /// </summary>
        public override AccessibleRole Role {
            get { return AccessibleRole.ColumnHeader; }
        }


        /// <summary>
        /// Gets the default action associated with this accessible object (sorting by the
        /// column).
        /// </summary>
        /// <returns>null if the column is not sortable, otherwise a string indicating the
        /// action</returns>
        public override string DefaultAction {
            get {
                String result = null;
                Column column = columnHeaderWidget.Column;
                if (column.Sortable) {
                    ListSortDirection direction = column.SortDirection;
                    // Reports the action DoDefaultAction would perform. On the current sort column
                    // the direction flips, so Ascending gives the descending text. Any other
                    // column would be sorted by its own SortDirection.
                    if (column == columnHeaderWidget.Tree.SortColumn) {
                        direction = (direction == ListSortDirection.Ascending) ?
                            ListSortDirection.Descending : ListSortDirection.Ascending;
                    }
                    result = direction == ListSortDirection.Ascending ? GridResources2.SortAscendingMenuText
                        : GridResources2.SortDescendingMenuText;
                }
                return result;
            }
        }


        /// <summary>
        /// Gets the state of this accessible object.
        /// </summary>
        public override AccessibleStates State {
            get {
                AccessibleStates result = AccessibleStates.None;
                Column column = columnHeaderWidget.Column;
                // Moveable and Sizeable are reported only while the header is shown. When column
                // headers are hidden, or the widget is no longer among its parent's children, the
                // header reports Invisible instead.
                if (columnHeaderWidget.Tree.ShowColumnHeaders &&
                    columnHeaderWidget.ParentWidget.ChildWidgets.Contains(columnHeaderWidget)) {

                    if (column.CanMove) {
                        result |= AccessibleStates.Moveable;
                    }
                    if (column.Resizable) {
                        result |= AccessibleStates.Sizeable;
                    }

                } else {
                    result |= AccessibleStates.Invisible;
                }

                return result;
            }
        }


        /// <summary>
        /// Gets the location and size of the accessible object.
        /// </summary>
        public override Rectangle Bounds {
            get {
                VirtualTree tree = columnHeaderWidget.Tree;
                Rectangle result = columnHeaderWidget.Bounds;
                // Widget bounds are in the tree's client coordinates. Only the location is mapped
                // to screen coordinates; the size stays the same.
                result.Location = tree.PointToScreen(result.Location);
                return result;
            }
        }


        /// <summary>
        /// Gets the parent of an accessible object.
        /// </summary>
        public override AccessibleObject Parent {
            get { return columnHeaderWidget.Tree.AccessibilityObject; }
        }


        /// <summary>
        /// Performs the default action associated with this accessible object.
        /// </summary>
        public override void DoDefaultAction() {
            Column column = columnHeaderWidget.Column;
            // Non-sortable columns ignore the action. A column that is not yet the sort column
            // keeps its own SortDirection when it becomes the sort column.
            if (column.Sortable) {
                if (column == columnHeaderWidget.Tree.SortColumn) {
                    column.SortDirection = (column.SortDirection == ListSortDirection.Ascending) ?
                        ListSortDirection.Descending : ListSortDirection.Ascending;
                } else {
                    columnHeaderWidget.Tree.SortColumn = column;
                }
            }
        }

        /// <summary>
        /// section is an offset in visible-column order: -1 for the previous header and +1 for the
        /// next. Returns null past either end or when this column is not visible.
        /// </summary>
        private AccessibleObject NavigateHelper(int section) {
            VirtualTree tree = columnHeaderWidget.Tree;
            SimpleColumnList columns = tree.Columns.GetVisibleColumns();
            ColumnHeaderWidget widget = null;
            int index = columns.IndexOf(columnHeaderWidget.Column);

            if (index >= 0) {
                index += section;
                if (index >= 0 && index < columns.Count) {
                    Column column = columns[index];
                    // The visible list spans pinned and scrollable columns, so the header is
                    // looked up in the panel that holds the target column.
                    HeaderWidget headerWidget = column.Pinned ?
                        tree.PinnedPanel.HeaderWidget : tree.ScrollablePanel.HeaderWidget;
                    widget = headerWidget.GetColumnHeaderWidget(column);
                }
            }

            if (widget == null) {
                return null;
            }

            return widget.AccessibilityObject;
        }


        /// <summary>
        /// Navigates to another accessible object.
        /// </summary>
        /// <param name="navdir">One of AccessibleNavigation values</param>
        /// <returns>the AccessibleObject at the specified direction</returns>
        public override AccessibleObject Navigate(AccessibleNavigation navdir) {
            AccessibleObject result = null;
            // Only Left, Right, Previous and Next are handled; any other direction returns null.
            switch (navdir) {
                case AccessibleNavigation.Left:
                case AccessibleNavigation.Previous:
                    result = NavigateHelper(-1);
                    break;

                case AccessibleNavigation.Right:
                case AccessibleNavigation.Next:
                    result = NavigateHelper(+1);
                    break;
            }
            return result;
        }


        /// <summary>
        /// Returns the number of children belonging to an accessible object.
        /// </summary>
        public override int GetChildCount() {
            // A column header exposes no child objects.
            return 0;
        }


        /// <summary>
        /// Gets the specified child of the column header
        /// </summary>
        /// <param name="index">The index of the child to return</param>
        public override AccessibleObject GetChild(int index) {
            return null;
        }
    }
}
