/*
 * Builds the toolbar, context menus and tree columns with shared cell editors, and wires their
 * events.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

#region gen
namespace App.Tree
{
using Infralution.Controls.VirtualTree;
using Infralution.Controls;

public partial class LayerTreeControl : UserControl {

    /// <summary>
    /// Layout is suspended before setup and resumed at the end, so controls lay out once.
    /// </summary>
    private void InitializeComponent() {
        components = new Container();
        ComponentResourceManager resources = new ComponentResourceManager(typeof(LayerTreeControl));
        treeMenu = new ContextMenuStrip(components);
        expandMenuItem = new ToolStripMenuItem();
        sortMenuItem = new ToolStripMenuItem();
        secondSeparator = new ToolStripSeparator();
        pasteMenuItem = new ToolStripMenuItem();
        menuSeparator = new ToolStripSeparator();
        collapseMenuItem = new ToolStripMenuItem();
        copyMenuItem = new ToolStripMenuItem();
        toolTip = new ToolTip(components);
        toolStrip = new ToolStrip();
        optionsButton = new ToolStripDropDownButton();
        hideMenuItem = new ToolStripMenuItem();
        showMenuItem = new ToolStripMenuItem();
        addButton = new ToolStripButton();
        deleteButton = new ToolStripButton();
        moveUpButton = new ToolStripButton();
        firstSeparator = new ToolStripSeparator();
        downButton = new ToolStripButton();
        upButton = new ToolStripButton();
        thirdSeparator = new ToolStripSeparator();
        statusLabel = new ToolStripLabel();
        searchBox = new ToolStripTextBox();
        searchButton = new ToolStripButton();
        toolContainer = new ToolStripContainer();
        tree = new VirtualTreeControl();
        checkColumn = new Column();
        stateColumn = new Column();
        colorEditor = new CellEditor();
        nameEditBox = new UniversalEditBox();
        nameColumn = new Column();
        dataTypeEditor = new CellEditor();
        includeCheckBox = new CheckBox();
        typeColumn = new Column();
        valueColumn = new Column();
        extraColumn = new Column();
        functionColumn = new Column();
        functionEditor = new CellEditor();
        valueEditBox = new UniversalEditBox();
        keyColumn = new Column();
        scaleEditor = new CellEditor();
        indentUpDown = new NumericUpDown();
        descriptionColumn = new Column();
        iconColumn = new Column();
        nameEditor = new CellEditor();
        depthUpDown = new NumericUpDown();
        commentEditor = new CellEditor();
        enabledCheckBox = new CheckBox();
        booleanEditor = new CellEditor();
        choiceEditor = new CellEditor();
        columnMenu = new ContextMenuStrip(components);
        filterMenuItem = new ToolStripMenuItem();
        treeMenu.SuspendLayout();
        toolStrip.SuspendLayout();
        toolContainer.ContentPanel.SuspendLayout();
        toolContainer.TopToolStripPanel.SuspendLayout();
        toolContainer.SuspendLayout();
        ((ISupportInitialize)tree).BeginInit();
        ((ISupportInitialize)indentUpDown).BeginInit();
        ((ISupportInitialize)depthUpDown).BeginInit();
        columnMenu.SuspendLayout();
        this.SuspendLayout();

        treeMenu.Items.AddRange(new ToolStripItem[] { expandMenuItem, sortMenuItem, secondSeparator, pasteMenuItem, menuSeparator, collapseMenuItem, copyMenuItem });
        treeMenu.Name = ResourceStrings.GetString(1754);
        treeMenu.Size = new Size(169, 126);

        expandMenuItem.Image = (Image)resources.GetObject(ResourceStrings.GetString(1789));
        expandMenuItem.Name = ResourceStrings.GetString(1842);
        expandMenuItem.Size = new Size(168, 22);
        expandMenuItem.Text = ResourceStrings.GetString(1883);
        expandMenuItem.Click += new EventHandler(OnExpandMenuItemClick);

        sortMenuItem.Name = ResourceStrings.GetString(1906);
        sortMenuItem.Size = new Size(168, 22);
        sortMenuItem.Text = ResourceStrings.GetString(1975);
        sortMenuItem.Click += new EventHandler(OnSortMenuItemClick);

        secondSeparator.Name = ResourceStrings.GetString(2014);
        secondSeparator.Size = new Size(165, 6);

        pasteMenuItem.Name = ResourceStrings.GetString(2053);
        pasteMenuItem.Size = new Size(168, 22);
        pasteMenuItem.Text = ResourceStrings.GetString(2100);
        pasteMenuItem.Click += new EventHandler(OnPasteMenuItemClick);

        menuSeparator.Name = ResourceStrings.GetString(2117);
        menuSeparator.Size = new Size(165, 6);

        collapseMenuItem.Image = (Image)resources.GetObject(ResourceStrings.GetString(2154));
        collapseMenuItem.Name = ResourceStrings.GetString(2213);
        collapseMenuItem.Size = new Size(168, 22);
        collapseMenuItem.Text = ResourceStrings.GetString(2260);
        collapseMenuItem.Click += new EventHandler(OnCollapseMenuItemClick);

        copyMenuItem.Name = ResourceStrings.GetString(2287);
        copyMenuItem.Size = new Size(168, 22);
        copyMenuItem.Text = ResourceStrings.GetString(2338);
        copyMenuItem.Click += new EventHandler(OnCopyMenuItemClick);

        toolStrip.Dock = DockStyle.None;
        toolStrip.GripStyle = ToolStripGripStyle.Hidden;
        toolStrip.Items.AddRange(new ToolStripItem[] { optionsButton, addButton, deleteButton, moveUpButton, firstSeparator, downButton, upButton, thirdSeparator, statusLabel, searchBox, searchButton });
        toolStrip.Location = new Point(3, 0);
        toolStrip.Name = ResourceStrings.GetString(107);
        toolStrip.Size = new Size(461, 25);
        toolStrip.TabIndex = 1;
        toolStrip.Text = ResourceStrings.GetString(107);

        optionsButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
        optionsButton.DropDownItems.AddRange(new ToolStripItem[] { hideMenuItem, showMenuItem });
        optionsButton.Image = (Image)resources.GetObject(ResourceStrings.GetString(2357));
        optionsButton.ImageTransparentColor = Color.Magenta;
        optionsButton.Name = ResourceStrings.GetString(2418);
        optionsButton.Padding = new Padding(10, 0, 0, 0);
        optionsButton.Size = new Size(39, 22);
        optionsButton.Text = ResourceStrings.GetString(2467);

        hideMenuItem.Name = ResourceStrings.GetString(2474);
        hideMenuItem.Size = new Size(152, 22);
        hideMenuItem.Text = ResourceStrings.GetString(2527);
        hideMenuItem.Click += new EventHandler(OnHideMenuItemClick);

        showMenuItem.Name = ResourceStrings.GetString(2548);
        showMenuItem.Size = new Size(152, 22);
        showMenuItem.Text = ResourceStrings.GetString(2597);
        showMenuItem.Click += new EventHandler(OnShowMenuItemClick);

        addButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
        addButton.Image = ImageResources.DeleteIcon;
        addButton.ImageTransparentColor = Color.Magenta;
        addButton.Name = ResourceStrings.GetString(2614);
        addButton.Size = new Size(23, 22);
        addButton.Text = ResourceStrings.GetString(2260);
        addButton.ToolTipText = ResourceStrings.GetString(2657);
        addButton.Click += new EventHandler(OnAddButtonClick);

        deleteButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
        deleteButton.Enabled = false;
        deleteButton.Image = (Image)resources.GetObject(ResourceStrings.GetString(2684));
        deleteButton.ImageTransparentColor = Color.Magenta;
        deleteButton.Name = ResourceStrings.GetString(2743);
        deleteButton.Size = new Size(23, 22);
        deleteButton.Text = ResourceStrings.GetString(2790);
        deleteButton.ToolTipText = ResourceStrings.GetString(2799);
        deleteButton.Click += new EventHandler(OnDeleteButtonClick);

        moveUpButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
        moveUpButton.Enabled = false;
        moveUpButton.Image = (Image)resources.GetObject(ResourceStrings.GetString(2816));
        moveUpButton.ImageTransparentColor = Color.Magenta;
        moveUpButton.Name = ResourceStrings.GetString(2871);
        moveUpButton.Size = new Size(23, 22);
        moveUpButton.Text = ResourceStrings.GetString(2914);
        moveUpButton.ToolTipText = ResourceStrings.GetString(2919);
        moveUpButton.Click += new EventHandler(OnMoveUpButtonClick);

        firstSeparator.Name = ResourceStrings.GetString(2932);
        firstSeparator.Size = new Size(6, 25);

        downButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
        downButton.Image = (Image)resources.GetObject(ResourceStrings.GetString(2971));
        downButton.ImageTransparentColor = Color.Magenta;
        downButton.Name = ResourceStrings.GetString(3034);
        downButton.Size = new Size(23, 22);
        downButton.Text = ResourceStrings.GetString(3085);
        downButton.Click += new EventHandler(OnDownButtonClick);

        upButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
        upButton.Image = (Image)resources.GetObject(ResourceStrings.GetString(3108));
        upButton.ImageTransparentColor = Color.Magenta;
        upButton.Name = ResourceStrings.GetString(3171);
        upButton.Size = new Size(23, 22);
        upButton.Text = ResourceStrings.GetString(3222);
        upButton.Click += new EventHandler(OnUpButtonClick);

        thirdSeparator.Margin = new Padding(50, 0, 0, 0);
        thirdSeparator.Name = ResourceStrings.GetString(3245);
        thirdSeparator.Size = new Size(6, 25);

        statusLabel.Name = ResourceStrings.GetString(3284);
        statusLabel.Size = new Size(36, 22);
        statusLabel.Text = ResourceStrings.GetString(3315);

        searchBox.Name = ResourceStrings.GetString(3330);
        searchBox.Size = new Size(150, 25);
        searchBox.TextChanged += new EventHandler(OnSearchBoxTextChanged);

        searchButton.CheckOnClick = true;
        searchButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
        searchButton.Image = (Image)resources.GetObject(ResourceStrings.GetString(3369));
        searchButton.ImageTransparentColor = Color.Magenta;
        searchButton.Name = ResourceStrings.GetString(3438);
        searchButton.Size = new Size(23, 22);
        searchButton.Text = ResourceStrings.GetString(3495);
        searchButton.Click += new EventHandler(OnSearchButtonClick);

        toolContainer.BottomToolStripPanelVisible = false;
        toolContainer.ContentPanel.Controls.Add(tree);
        toolContainer.ContentPanel.Size = new Size(570, 335);
        toolContainer.Dock = DockStyle.Fill;
        toolContainer.LeftToolStripPanelVisible = false;
        toolContainer.Location = new Point(0, 0);
        toolContainer.Name = ResourceStrings.GetString(3524);
        toolContainer.RightToolStripPanelVisible = false;
        toolContainer.Size = new Size(570, 360);
        toolContainer.TabIndex = 2;
        toolContainer.Text = ResourceStrings.GetString(3524);
        toolContainer.TopToolStripPanel.Controls.Add(toolStrip);
        toolContainer.TopToolStripPanel.RenderMode = ToolStripRenderMode.System;

        tree.AllowAutoScrollMainColumn = false;
        tree.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        tree.BackColor = SystemColors.Control;
        tree.CustomGetCellData = null;
        tree.ColumnCustomizeFormTitle = ResourceStrings.GetString(3563);
        tree.Columns.Add(checkColumn);
        tree.Columns.Add(stateColumn);
        tree.Columns.Add(nameColumn);
        tree.Columns.Add(typeColumn);
        tree.Columns.Add(valueColumn);
        tree.Columns.Add(extraColumn);
        tree.Columns.Add(functionColumn);
        tree.Columns.Add(keyColumn);
        tree.Columns.Add(descriptionColumn);
        tree.Columns.Add(iconColumn);
        tree.ContextMenuResetToDefaultsEnabled = true;
        tree.ContextMenuStrip = treeMenu;
        tree.RowSelectedStyleBackup = null;
        tree.Editors.Add(colorEditor);
        tree.Editors.Add(nameEditor);
        tree.Editors.Add(scaleEditor);
        tree.Editors.Add(dataTypeEditor);
        tree.Editors.Add(commentEditor);
        tree.Editors.Add(booleanEditor);
        tree.Editors.Add(functionEditor);
        tree.Editors.Add(choiceEditor);
        tree.EnableIndentIndication = true;
        tree.ExpandOnDoubleClick = false;
        tree.ForeColor = SystemColors.ControlText;
        tree.HighlightText = null;
        tree.IsHighlightingActive = true;
        tree.KeepSelection = true;
        tree.Location = new Point(0, 3);
        tree.SelectionLevel = 0;
        tree.Name = ResourceStrings.GetString(3598);
        tree.RowEvenStyleBackup = null;
        tree.RowOddStyleBackup = null;
        tree.RowSelectedUnfocusedStyle.BackColor = Color.DimGray;
        tree.RowSelectedUnfocusedStyle.ForeColor = SystemColors.ControlLightLight;
        tree.RowStyle.BackColor = Color.White;
        tree.ShowFocusRectangle = false;
        tree.ShowRowHeaders = true;
        tree.Size = new Size(567, 326);
        tree.StyleTemplate = (StyleTemplate)3;
        tree.TabIndex = 0;
        tree.AutoResizeColumns = false;
        tree.UseHierachicSelection = false;
        tree.GetRowData += new GetRowDataHandler(ApplyRowStyle);
        tree.GetCellData += new GetCellDataHandler(ApplyCellData);
        tree.SetCellValue += new SetCellValueHandler(OnSetCellValue);
        tree.GetChildren += new GetChildrenHandler(OnGetChildren);
        tree.SortColumnChanged += new EventHandler(OnSortColumnChanged);
        tree.SizeChanged += new EventHandler(OnTreeSizeChanged);
        tree.KeyDown += new KeyEventHandler(OnTreeKeyDown);

        checkColumn.Caption = ResourceStrings.GetString(3623);
        checkColumn.CellStyle.HorzAlignment = StringAlignment.Center;
        checkColumn.Name = ResourceStrings.GetString(559);
        checkColumn.Pinned = true;
        checkColumn.Resizable = false;
        checkColumn.Sortable = false;
        checkColumn.Width = 60;

        stateColumn.Caption = ResourceStrings.GetString(3640);
        stateColumn.CellEditor = colorEditor;
        stateColumn.CellStyle.HorzAlignment = StringAlignment.Center;
        stateColumn.HeaderStyle.ForeColor = SystemColors.ActiveCaption;
        stateColumn.Name = ResourceStrings.GetString(1002);
        stateColumn.Width = 70;

        colorEditor.Control = nameEditBox;

        nameEditBox.Location = new Point(0, 0);
        nameEditBox.Name = ResourceStrings.GetString(3651);
        nameEditBox.Size = new Size(195, 21);
        nameEditBox.TabIndex = 0;

        nameColumn.Caption = ResourceStrings.GetString(3686);
        nameColumn.CellEditor = dataTypeEditor;
        nameColumn.HeaderStyle.ForeColor = SystemColors.ActiveCaption;
        nameColumn.Name = ResourceStrings.GetString(588);
        nameColumn.Sortable = false;
        nameColumn.Width = 70;

        dataTypeEditor.Control = includeCheckBox;
        dataTypeEditor.DisplayMode = CellEditorDisplayMode.Always;
        dataTypeEditor.UseCellHeight = false;
        dataTypeEditor.UseCellWidth = false;
        dataTypeEditor.UsesLeftRightKeys = false;
        dataTypeEditor.UsesUpDownKeys = false;

        includeCheckBox.FlatStyle = FlatStyle.System;
        includeCheckBox.Location = new Point(0, 0);
        includeCheckBox.Name = ResourceStrings.GetString(3701);
        includeCheckBox.Size = new Size(13, 13);
        includeCheckBox.TabIndex = 0;

        typeColumn.Caption = ResourceStrings.GetString(3720);
        typeColumn.CellEditor = dataTypeEditor;
        typeColumn.HeaderStyle.ForeColor = SystemColors.ActiveCaption;
        typeColumn.Name = ResourceStrings.GetString(615);
        typeColumn.Sortable = false;
        typeColumn.Width = 70;

        valueColumn.Caption = ResourceStrings.GetString(3735);
        valueColumn.CellStyle.HorzAlignment = StringAlignment.Near;
        valueColumn.HeaderStyle.ForeColor = SystemColors.ActiveCaption;
        valueColumn.Name = ResourceStrings.GetString(667);
        valueColumn.Pinned = true;
        valueColumn.Sortable = false;
        valueColumn.Width = 300;

        extraColumn.Caption = ResourceStrings.GetString(3746);
        extraColumn.HeaderStyle.ForeColor = SystemColors.ActiveCaption;
        extraColumn.Name = ResourceStrings.GetString(929);
        extraColumn.Sortable = false;

        functionColumn.Caption = ResourceStrings.GetString(3757);
        functionColumn.CellEditor = functionEditor;
        functionColumn.MinWidth = 100;
        functionColumn.Name = ResourceStrings.GetString(642);
        functionColumn.Sortable = false;
        functionColumn.Width = 300;

        functionEditor.Control = valueEditBox;

        valueEditBox.Location = new Point(0, 0);
        valueEditBox.Name = ResourceStrings.GetString(3774);
        valueEditBox.Size = new Size(195, 21);
        valueEditBox.TabIndex = 0;

        keyColumn.Caption = ResourceStrings.GetString(3809);
        keyColumn.CellEditor = scaleEditor;
        keyColumn.CellStyle.HorzAlignment = StringAlignment.Far;
        keyColumn.Name = ResourceStrings.GetString(977);
        keyColumn.Sortable = false;
        keyColumn.Width = 60;

        scaleEditor.Control = indentUpDown;

        indentUpDown.DecimalPlaces = 2;
        indentUpDown.Location = new Point(0, 0);
        indentUpDown.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
        indentUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
        indentUpDown.Name = ResourceStrings.GetString(3822);
        indentUpDown.Size = new Size(120, 20);
        indentUpDown.TabIndex = 0;
        indentUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });

        descriptionColumn.Caption = ResourceStrings.GetString(3861);
        descriptionColumn.CellEditor = functionEditor;
        descriptionColumn.CellStyle.HorzAlignment = StringAlignment.Far;
        descriptionColumn.Name = ResourceStrings.GetString(1035);
        descriptionColumn.Sortable = false;
        descriptionColumn.Width = 80;

        iconColumn.Caption = ResourceStrings.GetString(3870);
        iconColumn.CellEditor = colorEditor;
        iconColumn.MinWidth = 100;
        iconColumn.Name = ResourceStrings.GetString(952);
        iconColumn.Sortable = false;
        iconColumn.Width = 200;

        nameEditor.Control = depthUpDown;

        depthUpDown.Location = new Point(0, 0);
        depthUpDown.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
        depthUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
        depthUpDown.Name = ResourceStrings.GetString(3883);
        depthUpDown.Size = new Size(120, 20);
        depthUpDown.TabIndex = 0;
        depthUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });

        commentEditor.Control = enabledCheckBox;
        commentEditor.DisplayMode = CellEditorDisplayMode.Always;
        commentEditor.UseCellHeight = false;
        commentEditor.UseCellWidth = false;
        commentEditor.UsesLeftRightKeys = false;
        commentEditor.UsesUpDownKeys = false;

        enabledCheckBox.Enabled = false;
        enabledCheckBox.FlatStyle = FlatStyle.System;
        enabledCheckBox.Location = new Point(0, 0);
        enabledCheckBox.Name = ResourceStrings.GetString(3910);
        enabledCheckBox.Size = new Size(13, 13);
        enabledCheckBox.TabIndex = 0;

        booleanEditor.Control = null;

        choiceEditor.Control = valueEditBox;

        columnMenu.Items.AddRange(new ToolStripItem[] { filterMenuItem });
        columnMenu.Name = ResourceStrings.GetString(3929);
        columnMenu.Size = new Size(119, 26);

        filterMenuItem.Image = ImageResources.DeleteIcon;
        filterMenuItem.Name = ResourceStrings.GetString(3964);
        filterMenuItem.Size = new Size(118, 22);
        filterMenuItem.Text = ResourceStrings.GetString(2338);
        filterMenuItem.Click += new EventHandler(OnFilterMenuItemClick);

        this.AutoScaleMode = AutoScaleMode.Font;
        this.BackgroundImageLayout = ImageLayout.None;
        this.Controls.Add(toolContainer);
        this.Name = ResourceStrings.GetString(4015);
        this.Size = new Size(570, 360);
        this.Load += new EventHandler(OnControlLoad);

        treeMenu.ResumeLayout(false);
        toolStrip.ResumeLayout(false);
        toolStrip.PerformLayout();
        toolContainer.ContentPanel.ResumeLayout(false);
        toolContainer.TopToolStripPanel.ResumeLayout(false);
        toolContainer.TopToolStripPanel.PerformLayout();
        toolContainer.ResumeLayout(false);
        toolContainer.PerformLayout();
        ((ISupportInitialize)tree).EndInit();
        ((ISupportInitialize)indentUpDown).EndInit();
        ((ISupportInitialize)depthUpDown).EndInit();
        columnMenu.ResumeLayout(false);
        this.ResumeLayout(false);
    }
}}

#endregion gen
