/*
 * Shows a checkable list of trace entries, one row per id, and keeps the user's checkbox choices
 * between openings of the dialog. One of the two Load overloads fills an ArrayList of TraceHeader
 * rows and makes it the VirtualTree DataSource. The tree then asks for cell text through
 * OnGetCellData and reports checkbox edits through OnSetCellValue. Edits go into the per-instance
 * checks map, which starts as a copy of the static savedChecks and is copied back only when OK is
 * pressed. Call Load before showing the dialog, because the tree handlers read from the DataSource
 * it sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TraceViewer {
    public class SelectionDialog2 : Form {
        private TraceProcessInfo processInfo;
        private Infralution.Controls.VirtualTree.VirtualTree virtualTree;
        private Infralution.Controls.UniversalEditBox universalEditBox;
        private CheckBox checkBox;
        private Infralution.Controls.VirtualTree.Column idColumn;
        private Infralution.Controls.VirtualTree.Column nameColumn;
        private Infralution.Controls.VirtualTree.Column handlingOverallColumn;
        private Infralution.Controls.VirtualTree.Column selectColumn;
        private Infralution.Controls.VirtualTree.CellEditor checkBoxEditor;
        private Button okButton;
        private Button cancelButton;
        private Infralution.Controls.VirtualTree.Column overallColumn;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem selectAllMenuItem;
        private ToolStripMenuItem checkAllMenuItem;
        private ToolStripMenuItem uncheckAllMenuItem;
        private ToolStripSeparator menuSeparator;
        private Button checkAllButton;
        private Button uncheckAllButton;
        private IContainer components = null;
        /// <summary>
        /// Static, so it is shared by every instance. It keeps the check state from the last OK and
        /// is the starting state for each later Load.
        /// </summary>
        private static Dictionary<long, bool> savedChecks = new Dictionary<long, bool>();
        public static Dictionary<long, bool> SavedChecks {
            get { return savedChecks; }
            private set { savedChecks = value; }
        }
        /// <summary>
        /// Working check state for this dialog, keyed by StartTicks. An id with no entry is shown
        /// as checked.
        /// </summary>
        private Dictionary<long, bool> checks = new Dictionary<long, bool>();
        private Dictionary<uint, double> values = new Dictionary<uint, double>();
        /// <summary>
        /// Passed to MainForm.FormatTimeRatio for both time columns.
        /// </summary>
        private double factor = 0.001;
        /// <summary>
        /// Scans the rows linearly and returns the first header whose StartTicks equals id. Returns
        /// null if no ArrayList has been loaded or nothing matches.
        /// </summary>
        internal TraceHeader FindItem( uint id ) {
            ArrayList items = virtualTree.DataSource as ArrayList;
            if ( items == null ) {
                return null;
            }

            foreach ( TraceHeader header in items ) {
                if ( header.StartTicks == id ) {
                    return header;
                }
            }

            return null;
        }
        public SelectionDialog2() {
            Initialize();
        }
        public SelectionDialog2(double factor)
        {
            this.factor = factor;
            this.factor = 0.001;
            Initialize();
        }
        /// <summary>
        /// Hooks the tree's data events after the designer setup has built the controls. The select
        /// column becomes the prefix column, so the checkbox is drawn before the id.
        /// </summary>
        private void Initialize() {
            InitializeComponent();
            virtualTree.GetChildren += new Infralution.Controls.VirtualTree.GetChildrenHandler( OnGetChildren );
            virtualTree.GetCellData += new Infralution.Controls.VirtualTree.GetCellDataHandler( OnGetCellData );
            virtualTree.ShowRootRow = false;
            virtualTree.SetCellValue += new Infralution.Controls.VirtualTree.SetCellValueHandler( OnSetCellValue );
            virtualTree.MainColumn = idColumn;
            virtualTree.PrefixColumn = selectColumn;
            virtualTree.ContextMenuStrip = contextMenu;
        }
        private void OnGetChildren( object sender, Infralution.Controls.VirtualTree.GetChildrenEventArgs e ) {
            //Resort only on first level because the second level is sorted automatically by VirtualTree
            if ( e.Row.Level == 0 ) {
                // Without a sort column, the comparer keeps its default key and direction.
                // Otherwise the direction is 1 for ascending and -1 for descending.
                ItemComparer comparer = new ItemComparer();
                if ( virtualTree.SortColumn != null ) {
                    comparer.SortDirection = virtualTree.SortColumn.SortDirection == ListSortDirection.Ascending ? 1 : -1;
                    comparer.SortKey = virtualTree.SortColumn.ToString();
                }
                ArrayList children = virtualTree.DataSource as ArrayList;
                // Sorts the DataSource list in place, so the order of the loaded items changes as
                // well.
                children.Sort( comparer );
                e.Children = children;
            }
        }

        private void OnSetCellValue( object sender, Infralution.Controls.VirtualTree.SetCellValueEventArgs e ) {
            List<TraceHeader> items = new List<TraceHeader>();

            TraceHeader item = e.Row.Item as TraceHeader;
            // The edited row comes first. If it is also selected, it appears again among
            // SelectedItems, which is harmless because each entry gets the same value.
            items.Add( item );
            //because of multiselection there are some additional rows in the SelectedItems that should need a change
            if ( e.Row.Selected ) {
                foreach ( TraceHeader selected in virtualTree.SelectedItems ) {
                    items.Add( selected );
                }
            }

            foreach ( TraceHeader changed in items ) {
                long id = changed.StartTicks;
                switch ( e.Column.Name ) {

                    // Only the checkbox column is editable. Edits to any other column are ignored,
                    // but the rows are still refreshed.
                    case "SelectAndOR":
                        bool isChecked = Convert.ToBoolean( e.NewValue );
                        checks[id] = isChecked;
                        break;
                }
            }
            // Repaints the rows so every multi-selected row shows its new check state.
            virtualTree.UpdateRows();
        }

        private void OnGetCellData( object sender, Infralution.Controls.VirtualTree.GetCellDataEventArgs e ) {
            TraceHeader item = e.Row.Item as TraceHeader;
            long id = item.StartTicks;
            switch ( e.Column.Name ) {

                case "SelectAndOR":
                    // With no stored choice, a row defaults to checked. So a new id that is not in
                    // savedChecks starts checked.
                    if ( checks.ContainsKey( id ) ) {
                        e.CellData.Value = checks[id];
                    } else {
                        e.CellData.Value = true;
                    }
                    break;

                case "IDCol":
                    e.CellData.Value = id;
                    break;

                case "NameCol":
                    e.CellData.Value = item.Title;
                    break;

                case "OverallCol":
                var overall = item.RecordCount;
                // The RecordCount summed in the first Load is turned into a time ratio using the
                // session clock frequency. The format string asks for one or two decimal places.
                var overallFrequency = TraceSession2.Clock.Frequency;

                    e.CellData.Value = (MainForm.FormatTimeRatio(overall, overallFrequency, factor));
                    e.CellData.Format = "##0.0#";

                    break;

                case "HandlingOverallCol":
                // This column shows EndTicks, which the second Load fills from the truncated
                // dictionary value.
                var handling = item.EndTicks;
                var handlingFrequency = TraceSession2.Clock.Frequency;

                    e.CellData.Value = (MainForm.FormatTimeRatio(handling, handlingFrequency, factor));
                    e.CellData.Format = "##0.0#";

                    break;
            }
        }
        internal void Load( TraceProcessInfo info, TraceData data) {
            processInfo = info;
            checks = CopyChecks( savedChecks );
            ArrayList items = new ArrayList();
            // The handling column only makes sense for the dictionary overload, so it is removed
            // here if it is present.
            if ( virtualTree.Columns.Contains( handlingOverallColumn ) ) {
                virtualTree.Columns.Remove( handlingOverallColumn );
            }
            Dictionary<uint, TraceHeader> headers = new Dictionary<uint, TraceHeader>();
            List<uint> ids = new List<uint>();
            // The first pass collects the distinct ids of the root's direct children, in the order
            // they are first seen.
            foreach ( CallNode2 node in data.Root.Children ) {
                if ( !ids.Contains( node.Entry.Id ) ) {
                    ids.Add( node.Entry.Id );
                }
            }
            foreach ( uint id in ids ) {
                // Id 0 gets no row, and the summing pass below skips it because it has no header.
                if ( id == 0 ) {
                    continue;
                }
                TraceHeader header = new TraceHeader();
                header.StartTicks = id;
                if ( info.Names.ContainsKey( id ) ) {
                    var name = info.Names[id];
                    header.Title = name;
                }

                headers[id] = header;
                int index = items.Add( header );
            }
            // The second pass adds every child's Count to its header. For example, children with
            // ids 5, 5 and 7 and counts 2, 3 and 4 give id 5 a RecordCount of 5 and id 7 a
            // RecordCount of 4.
            foreach ( CallNode2 node in data.Root.Children ) {
                if ( headers.ContainsKey( node.Entry.Id ) ) {
                    TraceHeader header = headers[node.Entry.Id];
                    header.RecordCount += node.Entry.Count;
                }
            }
            // Sets the overall column as the sort column before the data is assigned, so the first
            // level-0 fetch in OnGetChildren sorts by it.
            virtualTree.SortColumn = overallColumn;
            virtualTree.DataSource = items;

        }
        internal void Load( TraceProcessInfo info, Dictionary<uint, double> values ) {
            processInfo = info;
            this.values = values;
            checks = CopyChecks( savedChecks );
            ArrayList items = new ArrayList();
            // One row per dictionary entry. The casting to long truncates the value toward zero,
            // so 12.9 is stored as 12.
            foreach ( KeyValuePair<uint, double> pair in values ) {
                TraceHeader header = new TraceHeader {
                    StartTicks = pair.Key,
                    EndTicks = ( long )pair.Value
                };
                string title = processInfo.Names.ContainsKey( header.StartTicks ) ? processInfo.Names[header.StartTicks] : "";
                // A missing or empty name leaves Title at the default value of TraceHeader.
                if ( !String.IsNullOrEmpty( title ) ) {
                    header.Title = title;
                }
                items.Add( header );
            }
            // The overall column has no data in this mode, so it is removed. The sort column stays
            // as set by the designer setup.
            virtualTree.Columns.Remove( overallColumn );
            virtualTree.DataSource = items;
        }
        /// <summary>
        /// Makes a new dictionary so that edits to one map never touch the other. This is what
        /// makes Cancel discard the changes.
        /// </summary>
        private Dictionary<long, bool> CopyChecks( Dictionary<long, bool> source ) {
            Dictionary<long, bool> copy = new Dictionary<long, bool>();
            foreach ( KeyValuePair<long, bool> pair in source ) {
                copy[pair.Key] = pair.Value;
            }
            return copy;
        }
        private void OnOkClick( object sender, EventArgs e )
        {
            this.DialogResult = DialogResult.OK;
            // Only OK copies the working state back into the static map. Closing in any other way
            // leaves savedChecks as it was.
            savedChecks = CopyChecks( checks );
            this.Close();
        }
        private void OnCancelClick( object sender, EventArgs e ) {
            this.DialogResult = DialogResult.Cancel;
            // Does not copy checks, so the next Load starts again from the last state saved by OK.
            this.Close();
        }
        private void OnSelectAllClick( object sender, EventArgs e ) {
            virtualTree.SelectAllRows();
        }
        /// <summary>
        /// Selects all rows so that SelectedItems covers every row and each one is marked checked.
        /// The selection is then cleared, so any earlier user selection is lost.
        /// </summary>
        private void OnCheckAllClick( object sender, EventArgs e ) {
            virtualTree.SelectAllRows();
            foreach ( TraceHeader header in virtualTree.SelectedItems ) {
                checks[header.StartTicks] = true;
            }
            virtualTree.SelectedItem = null;
            virtualTree.UpdateRows();
        }
        private void OnUncheckAllClick( object sender, EventArgs e ) {
            // Works the same way as the check-all handler but stores false, so every row shows as
            // unchecked afterwards.
            virtualTree.SelectAllRows();
            foreach ( TraceHeader header in virtualTree.SelectedItems ) {
                checks[header.StartTicks] = false;
            }
            virtualTree.SelectedItem = null;
            virtualTree.UpdateRows();
        }
        private void OnCheckAllButtonClick( object sender, EventArgs e ) {
            // Passes null sender and args, which is fine because the menu handler uses neither.
            OnCheckAllClick( null, null );
        }
        private void OnUncheckAllButtonClick( object sender, EventArgs e ) {
            OnUncheckAllClick( null, null );
        }
        /// <summary>
        /// Builds the layout. The hidden checkbox is only the editing control for the select
        /// column. The column Names set here must match the case labels in OnGetCellData and
        /// OnSetCellValue, or those cells stay empty and edits are ignored.
        /// </summary>
        private void InitializeComponent() {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager( typeof( SelectionDialog2 ) );
            this.checkBox = new CheckBox();
            this.universalEditBox = new Infralution.Controls.UniversalEditBox();
            this.checkBoxEditor = new Infralution.Controls.VirtualTree.CellEditor();
            this.virtualTree = new Infralution.Controls.VirtualTree.VirtualTree();
            this.selectColumn = new Infralution.Controls.VirtualTree.Column();
            this.idColumn = new Infralution.Controls.VirtualTree.Column();
            this.overallColumn = new Infralution.Controls.VirtualTree.Column();
            this.handlingOverallColumn = new Infralution.Controls.VirtualTree.Column();
            this.nameColumn = new Infralution.Controls.VirtualTree.Column();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.contextMenu = new ContextMenuStrip( this.components );
            this.checkAllMenuItem = new ToolStripMenuItem();
            this.uncheckAllMenuItem = new ToolStripMenuItem();
            this.menuSeparator = new ToolStripSeparator();
            this.selectAllMenuItem = new ToolStripMenuItem();
            this.checkAllButton = new Button();
            this.uncheckAllButton = new Button();
            ( ( ISupportInitialize )this.virtualTree ).BeginInit();
            this.contextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBox
            // 
            this.checkBox.FlatStyle = FlatStyle.System;
            this.checkBox.Location = new Point( 0, 28 );
            this.checkBox.Name = StringTable.ReadString( 15585 );
            this.checkBox.Size = new Size( 13, 13 );
            this.checkBox.TabIndex = 24;
            this.checkBox.Visible = false;
            // 
            // universalEditBox
            // 
            this.universalEditBox.Location = new Point( 0, 0 );
            this.universalEditBox.Name = StringTable.ReadString( 47165 );
            this.universalEditBox.Size = new Size( 195, 21 );
            this.universalEditBox.TabIndex = 0;
            // 
            // checkBoxEditor
            // 
            this.checkBoxEditor.Control = this.checkBox;
            this.checkBoxEditor.DisplayMode = ( Infralution.Controls.VirtualTree.CellEditorDisplayMode )0;
            this.checkBoxEditor.UseCellHeight = false;
            this.checkBoxEditor.UseCellWidth = false;
            this.checkBoxEditor.UsesLeftRightKeys = false;
            this.checkBoxEditor.UsesUpDownKeys = false;
            // 
            // virtualTree
            // 
            this.virtualTree.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.virtualTree.Columns.Add( this.selectColumn );
            this.virtualTree.Columns.Add( this.idColumn );
            this.virtualTree.Columns.Add( this.overallColumn );
            this.virtualTree.Columns.Add( this.handlingOverallColumn );
            this.virtualTree.Columns.Add( this.nameColumn );
            this.virtualTree.Cursor = Cursors.Default;
            this.virtualTree.Editors.Add( this.checkBoxEditor );
            this.virtualTree.ExpandOnDoubleClick = false;
            this.virtualTree.Location = new Point( 3, 3 );
            this.virtualTree.Name = StringTable.ReadString( 35841 );
            this.virtualTree.RowSelectedUnfocusedStyle.BackColor = Color.DimGray;
            this.virtualTree.RowSelectedUnfocusedStyle.ForeColor = SystemColors.ControlLightLight;
            this.virtualTree.RowStyle.BackColor = Color.White;
            this.virtualTree.Size = new Size( 522, 255 );
            this.virtualTree.SortColumn = this.handlingOverallColumn;
            this.virtualTree.StyleTemplate = ( Infralution.Controls.VirtualTree.StyleTemplate )3;
            this.virtualTree.TabIndex = 0;
            // 
            // selectColumn
            // 
            this.selectColumn.Caption = StringTable.ReadString( 53449 );
            this.selectColumn.CellEditor = this.checkBoxEditor;
            this.selectColumn.Name = "SelectAndOR";
            this.selectColumn.Sortable = false;
            this.selectColumn.Width = 16;
            // 
            // idColumn
            // 
            this.idColumn.Caption = StringTable.ReadString( 53470 );
            this.idColumn.CellStyle.HorzAlignment = StringAlignment.Center;
            this.idColumn.Name = "IDCol";
            // 
            // overallColumn
            // 
            this.overallColumn.Caption = StringTable.ReadString( 53487 );
            this.overallColumn.CellStyle.HorzAlignment = StringAlignment.Far;
            this.overallColumn.Name = "OverallCol";
            this.overallColumn.SortDirection = ListSortDirection.Descending;
            // 
            // handlingOverallColumn
            // 
            this.handlingOverallColumn.Caption = StringTable.ReadString( 53508 );
            this.handlingOverallColumn.CellStyle.HorzAlignment = StringAlignment.Far;
            this.handlingOverallColumn.Image = ( Image )resources.GetObject( StringTable.ReadString( 53535 ) );
            this.handlingOverallColumn.Name = "HandlingOverallCol";
            this.handlingOverallColumn.SortDirection = ListSortDirection.Descending;
            // 
            // nameColumn
            // 
            this.nameColumn.Caption = StringTable.ReadString( 53584 );
            this.nameColumn.Name = "NameCol";
            this.nameColumn.Width = 300;
            // 
            // okButton
            // 
            this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.okButton.Location = new Point( 358, 272 );
            this.okButton.Name = StringTable.ReadString( 8520 );
            this.okButton.Size = new Size( 75, 23 );
            this.okButton.TabIndex = 1;
            this.okButton.Text = StringTable.ReadString( 19451 );
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler( this.OnOkClick );
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point( 439, 272 );
            this.cancelButton.Name = StringTable.ReadString( 7487 );
            this.cancelButton.Size = new Size( 75, 23 );
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = StringTable.ReadString( 7512 );
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new EventHandler( this.OnCancelClick );
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange( new ToolStripItem[] {
                this.checkAllMenuItem,
                this.uncheckAllMenuItem,
                this.menuSeparator,
                this.selectAllMenuItem } );
            this.contextMenu.Name = StringTable.ReadString( 1767 );
            this.contextMenu.Size = new Size( 165, 76 );
            // 
            // checkAllMenuItem
            // 
            this.checkAllMenuItem.Name = StringTable.ReadString( 53593 );
            this.checkAllMenuItem.Size = new Size( 164, 22 );
            this.checkAllMenuItem.Text = StringTable.ReadString( 21020 );
            this.checkAllMenuItem.Click += new EventHandler( this.OnCheckAllClick );
            // 
            // uncheckAllMenuItem
            // 
            this.uncheckAllMenuItem.Name = StringTable.ReadString( 53644 );
            this.uncheckAllMenuItem.Size = new Size( 164, 22 );
            this.uncheckAllMenuItem.Text = StringTable.ReadString( 53699 );
            this.uncheckAllMenuItem.Click += new EventHandler( this.OnUncheckAllClick );
            // 
            // menuSeparator
            // 
            this.menuSeparator.Name = StringTable.ReadString( 2632 );
            this.menuSeparator.Size = new Size( 161, 6 );
            // 
            // selectAllMenuItem
            // 
            this.selectAllMenuItem.Name = StringTable.ReadString( 20967 );
            this.selectAllMenuItem.ShortcutKeys = Keys.A | Keys.Control;
            this.selectAllMenuItem.Size = new Size( 164, 22 );
            this.selectAllMenuItem.Text = StringTable.ReadString( 21020 );
            this.selectAllMenuItem.Click += new EventHandler( this.OnSelectAllClick );
            // 
            // checkAllButton
            // 
            this.checkAllButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.checkAllButton.Location = new Point( 12, 272 );
            this.checkAllButton.Name = StringTable.ReadString( 53730 );
            this.checkAllButton.Size = new Size( 75, 23 );
            this.checkAllButton.TabIndex = 3;
            this.checkAllButton.Text = StringTable.ReadString( 21020 );
            this.checkAllButton.UseVisualStyleBackColor = true;
            this.checkAllButton.Click += new EventHandler( this.OnCheckAllButtonClick );
            // 
            // uncheckAllButton
            // 
            this.uncheckAllButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.uncheckAllButton.Location = new Point( 104, 272 );
            this.uncheckAllButton.Name = StringTable.ReadString( 53761 );
            this.uncheckAllButton.Size = new Size( 95, 23 );
            this.uncheckAllButton.TabIndex = 4;
            this.uncheckAllButton.Text = StringTable.ReadString( 53699 );
            this.uncheckAllButton.UseVisualStyleBackColor = true;
            this.uncheckAllButton.Click += new EventHandler( this.OnUncheckAllButtonClick );
            // 
            // SelectionDialog2
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size( 526, 301 );
            this.Controls.Add( this.uncheckAllButton );
            this.Controls.Add( this.checkAllButton );
            this.Controls.Add( this.cancelButton );
            this.Controls.Add( this.okButton );
            this.Controls.Add( this.virtualTree );
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.Name = StringTable.ReadString( 53790 );
            this.Text = StringTable.ReadString( 53823 );
            ( ( ISupportInitialize )this.virtualTree ).EndInit();
            this.contextMenu.ResumeLayout( false );
            this.ResumeLayout( false );
        }
    }
}
