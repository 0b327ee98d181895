/*
 * Provides a toolbar-driven editor for a flat list of text lines, held as TrimmedText entries in
 * the items list and shown through a virtual tree whose data source is that list. The tree asks
 * OnTreeGetChildren for its rows, which filters items against the search box unless Show All is
 * checked, and reads and writes cell text through the GetCellData and SetCellValue handlers. Add,
 * import, remove, clear, open and the Text setter all change items first and then call
 * tree.UpdateRows, which is what makes the tree rebuild its rows. Typing in the search box is
 * debounced by a timer before the rows are filtered again. Open and Save move the whole list as
 * text through the Text property.
 */
namespace App {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Linq;
    using System.Windows.Forms;
    using Infralution.Controls.VirtualTree;

    public class ListEditor : UserControl {
        private object context;
        private Timer filterTimer;
        private System.ComponentModel.IContainer components;
        private ToolStripContainer toolStripContainer;
        private ToolStrip toolStrip;
        private ToolStripLabel spacerLabel;
        private ToolStripLabel searchLabel;
        private ToolStripTextBox searchTextBox;
        private ToolStripButton showAllButton;
        private ToolStripButton removeButton;
        private ToolStripSeparator firstSeparator;
        private ToolStripButton openButton;
        private ToolStripButton saveButton;
        private ToolStripSeparator secondSeparator;
        private FilterableTree tree;
        private Column textColumn;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem clearMenuItem;
        private ToolStripDropDownButton addDropDownButton;
        private ToolStripMenuItem addEntryMenuItem;
        private ToolStripMenuItem importMenuItem;

        private readonly List<TrimmedText> items = new List<TrimmedText>();

        /// <summary>
        /// Runs after InitializeComponent, so these settings override the designer values, for
        /// example CompactMode becomes true here. The final UpdateRows fills the tree from items
        /// once every handler is attached.
        /// </summary>
        public ListEditor() {
            InitializeComponent();
            toolStripContainer.ContentPanel.Controls.Add(tree);
            const int indentOffset = -20;
            tree.CompactMode = true;
            tree.IndentOffset = indentOffset;
            tree.HighlightColumns.Add(textColumn.Name);
            tree.ContextMenuStrip = contextMenu;
            tree.SelectionChanged += OnTreeSelectionChanged;
            tree.AllowRowResize = false;
            tree.ShowRowHeaders = true;
            tree.RowHeaderWidth = 20;
            tree.Dock = DockStyle.Fill;
            tree.AutoFitColumns = true;
            tree.DataSource = items;
            tree.ShowRootRow = false;
            textColumn.CellEditor = new CellEditor {
                Control = new Infralution.Controls.UniversalEditBox(),
                DisplayMode = CellEditorDisplayMode.Always
            };

            tree.SetCellValue += OnTreeSetCellValue;
            tree.GetChildren += OnTreeGetChildren;
            tree.GetCellData += OnTreeGetCellData;
            tree.ShowColumnHeaders = false;
            tree.UpdateRows();
        }

        /// <summary>
        /// The designer gives the Show All button no image, so the host supplies it through this
        /// property.
        /// </summary>
        public Image ShowAllImage {
            get {
                return showAllButton.Image;
            }
            set {
                showAllButton.Image = value;
            }
        }

        public Image ClearMenuImage {
            get {
                return clearMenuItem.Image;
            }
            set {
                clearMenuItem.Image = value;
            }
        }

        /// <summary>
        /// The Remove button starts disabled and stays enabled only while some row is selected.
        /// </summary>
        private void OnTreeSelectionChanged(object sender, EventArgs e) {
            removeButton.Enabled = tree.SelectedItem != null;
        }

        internal object Context {
            get {
                return context;
            }
            set {
                context = value;
            }
        }

        /// <summary>
        /// Only the root row (level 0) gets children, so the list is flat and deeper rows get none.
        /// The filter is rebuilt from the search box on each call, so every UpdateRows applies the
        /// current text.
        /// </summary>
        private void OnTreeGetChildren(object sender, GetChildrenEventArgs e) {
            var pattern = BuildPattern(searchTextBox.Text);
            if (e.Row.Level == 0) {
                var children = new List<TrimmedText>();
                foreach (var item in items) {
                    if (MatchesFilter(item, pattern)) {
                        children.Add(item);
                    }
                }
                e.Children = children;
            }
        }

        /// <summary>
        /// Returns null or empty input unchanged; otherwise the lowercased text is wrapped on both
        /// sides with the same decoded string that MatchesFilter uses.
        /// </summary>
        private static string BuildPattern(string text) {
            if (string.IsNullOrEmpty(text)) {
                return text;
            }
            var wildcard = StringResources.DecodeString(1446);
            return wildcard + text.ToLower() + wildcard;
        }

        /// <summary>
        /// Show All overrides any filter, and a blank pattern matches every item. Otherwise the
        /// lowercased item text is tested with PathHelper.MatchesWildcard, and an item that is null
        /// or has null text never matches.
        /// </summary>
        private bool MatchesFilter(TrimmedText item, string filter) {
            if (showAllButton.Checked) {
                return true;
            }
            if (IsBlankPattern(filter)) {
                return true;
            }
            var wildcard = StringResources.DecodeString(1446);
            var pattern = wildcard + filter.ToLower() + wildcard;
            var matches = false;

            if (item != null) {
                if (item.Text != null) {
                    if (PathHelper.MatchesWildcard(pattern, item.Text.ToLower())) {
                        matches = true;
                    }
                }
            }
            return matches;
        }

        private void OnTreeGetCellData(object sender, GetCellDataEventArgs e) {
            var item = e.Row.Item as TrimmedText;
            var columnName = e.Column.Name;
            // This compares against the same decoded name given to textColumn, so the single text
            // column shows each entry's Text.
            if (columnName == StringResources.DecodeString(40379)) {
                e.CellData.Value = item.Text;
            } 
        }

        private void OnTreeSetCellValue(object sender, SetCellValueEventArgs e) {
            var item = e.Row.Item as TrimmedText;
            // A new value that is not a string sets Text to null.
            item.Text = e.NewValue as string;
        }

        protected override void OnEnabledChanged(EventArgs e) {
            base.OnEnabledChanged(e);

            // Cell editing follows the control's Enabled state.
            tree.EditingEnabled = Enabled;
        }
       
        /// <summary>
        /// The getter writes each entry followed by a line break, the last one included. For
        /// example, entries "a" and "b" become "a", break, "b", break.
        /// </summary>
        public override string Text {
            get {
                var builder = new System.Text.StringBuilder();

                foreach (var item in items) {
                    builder.AppendLine(item.Text);
                }

                return builder.ToString();
            }
            set {
                // The setter always replaces the list, and null leaves it empty. For example, " x
                // " CR LF CR LF "y" splits on CR and LF into " x ", "", "", "y"; trimming CR, LF
                // and spaces and dropping empties leaves "x" and "y". Because empty pieces are
                // dropped, getter output read back gives the same entries.
                items.Clear();
                if (value != null) {
                    const string lineSeparator = "\r";
                    var lines = value.Split(new[] { lineSeparator, "\n" }, StringSplitOptions.None);
                    var newItems = new List<TrimmedText>();

                    foreach (var line in lines) {
                        TrimmedText entry;
                        var trimmed = new TrimmedText { Text = line.Trim(lineSeparator.ToCharArray().Union("\n ".ToCharArray()).ToArray()) };
                        entry = trimmed;

                        if (!String.IsNullOrEmpty(entry.Text)) {
                            newItems.Add(entry);
                        }
                    }

                    items.AddRange(newItems);
                }
                tree.UpdateRows();
            }
        }

        /// <summary>
        /// The empty entry is inserted at the selected row's ChildIndex, ahead of that row, or
        /// appended when nothing is selected. Rows are rebuilt before the entry is selected so that
        /// a row exists for it.
        /// </summary>
        private void OnAddEntryClick(object sender, EventArgs e) {
            var selectedRow = tree.SelectedRow;
            var newItem = new TrimmedText { Text = string.Empty };
            if (selectedRow == null) {
                items.Add(newItem);
            } else {
                var index = selectedRow.ChildIndex;
                items.Insert(index, newItem);

            }
            tree.UpdateRows();
            tree.SelectedItem = newItem;
        }

        /// <summary>
        /// Cancelling the dialog changes nothing. Imported lines are split and trimmed exactly as
        /// in the Text setter.
        /// </summary>
        private void OnImportClick(object sender, EventArgs e) {
            var dialog = new ImportDialog();
            var result = dialog.ShowDialog();
            if (result != DialogResult.OK) {
                return;
            }

            const string lineSeparator = "\r";
            var lines = dialog.ImportedText.Split(new[] { lineSeparator, "\n" }, StringSplitOptions.None);
            var newItems = new List<TrimmedText>();

            foreach (var line in lines) {
                TrimmedText entry;
                var trimmed = new TrimmedText { Text = line.Trim(lineSeparator.ToCharArray().Union("\n ".ToCharArray()).ToArray()) };
                entry = trimmed;

                if (!String.IsNullOrEmpty(entry.Text)) {
                    newItems.Add(entry);
                }
            }

            // Lines go in at the selected row's ChildIndex, or at the end with no selection. The
            // first imported entry is selected only if at least one line survived trimming.
            var selectedRow = tree.SelectedRow;
            if (selectedRow == null) {
                items.AddRange(newItems);
            } else {
                var index = selectedRow.ChildIndex;
                items.InsertRange(index, newItems);

            }
            tree.UpdateRows();
            if (newItems.Count > 0) {
                tree.SelectedItem = newItems[0];
            }
        }

        private void OnClearClick(object sender, EventArgs e) {
            items.Clear();
            tree.UpdateRows();

        }

        /// <summary>
        /// Takes a copy of items before clearing it, then adds back every entry not in the
        /// selection. Selected objects that are not TrimmedText are ignored.
        /// </summary>
        private void OnRemoveClick(object sender, EventArgs e) {
            var selectedItems = new List<TrimmedText>();

            foreach (var selected in tree.SelectedItems) {
                var item = selected as TrimmedText;
                if (item != null) {
                    selectedItems.Add(item);
                }
            }
            var previousItems = new List<TrimmedText>(items);

            items.Clear();

            foreach (var item in previousItems) {
                if (!selectedItems.Contains(item)) {
                    items.Add(item);
                }
            }
            tree.UpdateRows();

        }

        /// <summary>
        /// Highlighting follows every keystroke right away. Refiltering waits until the typing
        /// pauses: each change stops and disposes the pending timer and starts a new one, 100 ms
        /// with Show All checked and 250 ms otherwise.
        /// </summary>
        private void OnSearchTextChanged(object sender, EventArgs e) {
            tree.HighlightText = searchTextBox.Text;
            if (filterTimer != null) {
                filterTimer.Stop();
                filterTimer.Dispose();
            }
            filterTimer = new System.Windows.Forms.Timer {
                Interval = showAllButton.Checked ? 100 : 250
            };

            filterTimer.Tick += OnFilterTimerTick;
            filterTimer.Start();
        }

        /// <summary>
        /// The timer is stopped first so that it fires once per pause, and then calls
        /// OnShowAllClick with a null sender.
        /// </summary>
        private void OnFilterTimerTick(object sender, EventArgs e) {
            filterTimer.Stop();
            OnShowAllClick(null, null);
        }

        /// <summary>
        /// A null sender means the call came from the search timer. With Show All checked the
        /// visible rows cannot change, so only the row data, and with it the highlighting, is
        /// refreshed. A real click, or a search while unchecked, rebuilds the rows so the filter is
        /// applied again.
        /// </summary>
        private void OnShowAllClick(object sender, EventArgs e) {
            if (showAllButton.Checked) {
                if (sender == null) {
                    tree.UpdateRowData();
                    return;
                }
            }
            tree.UpdateRows();
        }

        /// <summary>
        /// Loading assigns the file content to Text, replacing all entries. Any failure is written
        /// to the trace and shown to the user with MessageCaption; the list stays as it was only if
        /// the failure comes before that assignment.
        /// </summary>
        private void OnOpenClick(object sender, EventArgs e) {
            try {
                var openDialog = new OpenFileDialog { Filter = StringResources.DecodeString(90001), CheckPathExists = true };
                if (openDialog.ShowDialog() != DialogResult.OK) {
                    return;
                }
                Text = System.IO.File.ReadAllText(openDialog.FileName);
            } catch (Exception ex) {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
                var result = DiagnosticLog.ShowError(StringResources.DecodeString(90070), MessageCaption);
            }
        }

        /// <summary>
        /// Writes the Text getter's output, one entry per line, and reports failures in the same
        /// way as OnOpenClick.
        /// </summary>
        private void OnSaveClick(object sender, EventArgs e) {
            try {

                var saveDialog = new SaveFileDialog { Filter = StringResources.DecodeString(90001), CheckPathExists = true };
                if (saveDialog.ShowDialog() != DialogResult.OK) {
                    return;
                }
                System.IO.File.WriteAllText(saveDialog.FileName, Text);
            } catch (Exception ex) {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
                DiagnosticLog.ShowError(StringResources.DecodeString(90157), MessageCaption);
            }

        }

        /// <summary>
        /// Treats null, empty, or only asterisks as blank. For example, "**" trims to empty and
        /// counts as blank, while "*a*" trims to "a" and does not.
        /// </summary>
        public static bool IsBlankPattern(string filter) {
            if (string.IsNullOrEmpty(filter)) {
                return true;
            }

            const string wildcard = "*";

            filter = filter.Trim(wildcard.ToCharArray());
            if (string.IsNullOrEmpty(filter)) {
                return true;
            }
            return false;
        }

        internal static string MessageCaption => StringResources.DecodeString(90250) + ApplicationName;

        internal static string ApplicationName => StringResources.DecodeString(90271);

        /// <summary>
        /// The context menu was created with the components container, so disposing that container
        /// disposes the menu as well.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }

            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the toolbar, tree, text column and context menu and wires their handlers. The
        /// tree itself is placed in the container's content panel by the constructor rather than
        /// here.
        /// </summary>
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ListEditor));
            toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            toolStrip = new System.Windows.Forms.ToolStrip();
            spacerLabel = new System.Windows.Forms.ToolStripLabel();
            addDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            addEntryMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            importMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            removeButton = new System.Windows.Forms.ToolStripButton();
            firstSeparator = new System.Windows.Forms.ToolStripSeparator();
            openButton = new System.Windows.Forms.ToolStripButton();
            saveButton = new System.Windows.Forms.ToolStripButton();
            secondSeparator = new System.Windows.Forms.ToolStripSeparator();
            searchLabel = new System.Windows.Forms.ToolStripLabel();
            searchTextBox = new System.Windows.Forms.ToolStripTextBox();
            showAllButton = new System.Windows.Forms.ToolStripButton();
            tree = new FilterableTree();
            textColumn = new Infralution.Controls.VirtualTree.Column();
            contextMenu = new System.Windows.Forms.ContextMenuStrip(components);
            clearMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            toolStripContainer.TopToolStripPanel.SuspendLayout();
            toolStripContainer.SuspendLayout();
            toolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(tree)).BeginInit();
            contextMenu.SuspendLayout();
            SuspendLayout();

            // 
            // toolStripContainer
            // 
            toolStripContainer.ContentPanel.Margin = new System.Windows.Forms.Padding(4);
            toolStripContainer.ContentPanel.Size = new System.Drawing.Size(564, 352);
            toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            toolStripContainer.Location = new System.Drawing.Point(0, 0);
            toolStripContainer.Margin = new System.Windows.Forms.Padding(4);
            toolStripContainer.Name = StringResources.DecodeString(90314);
            toolStripContainer.Size = new System.Drawing.Size(564, 377);
            toolStripContainer.TabIndex = 2;
            // 
            // toolStripContainer.TopToolStripPanel
            // 
            toolStripContainer.TopToolStripPanel.Controls.Add(toolStrip);
            // 
            // toolStrip
            // 
            toolStrip.Dock = System.Windows.Forms.DockStyle.None;
            toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            spacerLabel,
            addDropDownButton,
            removeButton,
            firstSeparator,
            openButton,
            saveButton,
            secondSeparator,
            searchLabel,
            searchTextBox,
            showAllButton});
            toolStrip.Location = new System.Drawing.Point(3, 0);
            toolStrip.Name = StringResources.DecodeString(90351);
            toolStrip.Size = new System.Drawing.Size(364, 25);
            toolStrip.TabIndex = 0;
            // 
            // spacerLabel
            // 
            spacerLabel.Name = StringResources.DecodeString(90370);
            spacerLabel.Size = new System.Drawing.Size(0, 22);
            // 
            // addDropDownButton
            // 
            addDropDownButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            addDropDownButton.DropDownItems.AddRange(new ToolStripItem[] { addEntryMenuItem, importMenuItem });
            addDropDownButton.Image = (Image)resources.GetObject(StringResources.DecodeString(67996));
            addDropDownButton.ImageTransparentColor = Color.Magenta;
            addDropDownButton.Name = StringResources.DecodeString(68057);
            addDropDownButton.Padding = new Padding(10, 0, 0, 0);
            addDropDownButton.Size = new System.Drawing.Size(39, 22);
            addDropDownButton.Text = StringResources.DecodeString(80477);
            // 
            // addEntryMenuItem
            // 
            addEntryMenuItem.Name = StringResources.DecodeString(90401);
            addEntryMenuItem.Size = new System.Drawing.Size(152, 22);
            addEntryMenuItem.Text = StringResources.DecodeString(90454);
            addEntryMenuItem.Click += OnAddEntryClick;
            // 
            // importMenuItem
            // 
            importMenuItem.Name = StringResources.DecodeString(90475);
            importMenuItem.Size = new System.Drawing.Size(152, 22);
            importMenuItem.Text = StringResources.DecodeString(90524);
            importMenuItem.Click += OnImportClick;
            // 
            // removeButton
            // 
            removeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            removeButton.Enabled = false;
            removeButton.Image = (System.Drawing.Image)(resources.GetObject(StringResources.DecodeString(90541)));
            removeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            removeButton.Name = StringResources.DecodeString(90596);
            removeButton.Size = new System.Drawing.Size(23, 22);
            removeButton.Text = StringResources.DecodeString(65197);
            removeButton.Click += OnRemoveClick;
            // 
            // firstSeparator
            // 
            firstSeparator.Name = StringResources.DecodeString(15223);
            firstSeparator.Size = new System.Drawing.Size(6, 25);
            // 
            // openButton
            // 
            openButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            openButton.Image = (System.Drawing.Image)(resources.GetObject(StringResources.DecodeString(90639)));
            openButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            openButton.Name = StringResources.DecodeString(90690);
            openButton.Size = new System.Drawing.Size(23, 22);
            openButton.Text = StringResources.DecodeString(71328);
            openButton.Click += OnOpenClick;
            // 
            // saveButton
            // 
            saveButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            saveButton.Image = (System.Drawing.Image)(resources.GetObject(StringResources.DecodeString(90729)));
            saveButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            saveButton.Name = StringResources.DecodeString(90780);
            saveButton.Size = new System.Drawing.Size(23, 22);
            saveButton.Text = StringResources.DecodeString(42904);
            saveButton.Click += OnSaveClick;
            // 
            // secondSeparator
            // 
            secondSeparator.Margin = new System.Windows.Forms.Padding(20, 0, 0, 0);
            secondSeparator.Name = StringResources.DecodeString(15439);
            secondSeparator.Size = new System.Drawing.Size(6, 25);
            // 
            // searchLabel
            // 
            searchLabel.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            searchLabel.Name = StringResources.DecodeString(90819);
            searchLabel.Size = new System.Drawing.Size(36, 22);
            searchLabel.Text = StringResources.DecodeString(16462);
            // 
            // searchTextBox
            // 
            searchTextBox.Name = StringResources.DecodeString(76099);
            searchTextBox.Size = new System.Drawing.Size(150, 25);
            searchTextBox.TextChanged += OnSearchTextChanged;
            // 
            // showAllButton
            // 
            showAllButton.AccessibleDescription = "";
            showAllButton.CheckOnClick = true;
            showAllButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            showAllButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            showAllButton.Name = StringResources.DecodeString(90850);
            showAllButton.Size = new System.Drawing.Size(23, 22);
            showAllButton.Text = StringResources.DecodeString(90907);
            showAllButton.Click += OnShowAllClick;
            // 
            // tree
            // 
            tree.AllowAutoScrollMainColumn = false;
            tree.CustomCellDataHandler = null;
            tree.ColumnCustomizeFormTitle = StringResources.DecodeString(17087);
            var columnIndex = tree.Columns.Add(textColumn);
            tree.ContextMenuResetToDefaultsEnabled = true;
            tree.RowHeaderStyleBackup = null;
            tree.EnableIndentIndication = false;
            tree.ExpandOnDoubleClick = false;
            tree.HighlightText = null;
            tree.IsHighlightingActive = true;
            tree.KeepSelection = true;
            tree.Location = new System.Drawing.Point(0, 0);
            tree.FixedColumnCount = 0;
            tree.Name = StringResources.DecodeString(90966);
            tree.RowEvenStyleBackup = null;
            tree.RowOddStyleBackup = null;
            tree.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(228)))), ((int)(((byte)(228)))), ((int)(((byte)(228)))));
            tree.ShowFilterRow = false;
            tree.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.List;
            tree.TabIndex = 0;
            tree.CompactMode = false;
            tree.UseHierachicSelection = false;
            // 
            // textColumn
            // 
            textColumn.Caption = StringResources.DecodeString(40370);
            textColumn.Name = StringResources.DecodeString(40379);
            // 
            // contextMenu
            // 
            contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            clearMenuItem});
            contextMenu.Name = StringResources.DecodeString(17272);
            contextMenu.Size = new System.Drawing.Size(119, 26);
            // 
            // clearMenuItem
            // 
            clearMenuItem.Name = StringResources.DecodeString(77091);
            clearMenuItem.Size = new System.Drawing.Size(118, 22);
            clearMenuItem.Text = StringResources.DecodeString(77142);
            clearMenuItem.Click += OnClearClick;
            // 
            // ListEditor
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(toolStripContainer);
            Name = StringResources.DecodeString(90995);
            Size = new System.Drawing.Size(564, 377);
            toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            toolStripContainer.TopToolStripPanel.PerformLayout();
            toolStripContainer.ResumeLayout(false);
            toolStripContainer.PerformLayout();
            toolStrip.ResumeLayout(false);
            toolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(tree)).EndInit();
            contextMenu.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
