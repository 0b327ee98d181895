/*
 * Provides a WinForms control for composing a call stack pattern as an ordered list of frames,
 * each a function name or the "<any>" wildcard. Frames live in uxSortedList under keys 1..n. The
 * virtual tree pulls its rows from that list through GetChildren and GetCellData, and the toolbar
 * handlers add, delete and swap entries before refreshing the rows. After each change onSelect
 * rebuilds the read-only text as a brace-delimited string and sets which buttons are enabled, and
 * the Selection setter parses such a string back into frames. Names that are not wildcards are
 * looked up in the list given to FunctionList so they can be coloured.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Data;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;

using App.Resources;

using Pelreza.SpeedTrace.Engine;

using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;

namespace TAControlLibrary
{
  public class CallstackBuilderControl : UserControl
  {
    /// <summary>
    /// Lookup source for function names; GetCellData searches it and hands it to each name cell's
    /// type editor.
    /// </summary>
    private Pelreza.SpeedTrace.TraceProcessing.FunctionList m_functionList;
    private System.ComponentModel.IContainer components;
    private Infralution.Controls.VirtualTree.VirtualTree uxVirtualTreeView;
    private Column uxFunctionName;
    private Column uxPreOperator;
    private TextBox uxCallStackLabel;
    private Label uxCallStackCaption;
    private ContextMenuStrip uxContextMenu;
    private ToolStripMenuItem uxContextMenuItem;
    private CellEditor uxCellEditor;
    private Infralution.Controls.UniversalEditBox uxUniversalEditBox;
    private ToolStrip uxToolStrip;
    private ToolStripButton uxAddFrame;
    private ToolStripButton uxDeleteSelected;
    private ToolStripButton uxMoveDown;
    private ToolStripButton uxMoveUp;
    /// <summary>
    /// Frames in display order. Keys run 1..n and match each row's position, and the move handlers
    /// rely on that when they swap entries by key. Because SortedList rejects duplicate keys, every
    /// Add at key 0 must be followed by onChange so that key 0 is free again.
    /// </summary>
    private SortedList<int, StackItem> uxSortedList = new SortedList<int, StackItem>();

    /// <summary>
    /// Raised with this control as sender when a tree cell is double-clicked.
    /// </summary>
    public event EventHandler CellDoubleClick;

    public string Selection
    {
      get { return this.uxCallStackLabel.Text; }
      set
      {
        // Null or whitespace input leaves the frames unchanged. Otherwise the text is split on
        // braces, and each non-empty piece is inserted at key 0 and renumbered, so later pieces
        // come first. For example, "{A}{B}" gives B key 1 and A key 2, and onSelect, prepending in
        // key order, writes "{A}{B}" again. Exceptions are caught and discarded.
        try
        {
          if (value == null)
          {
            return;
          }

          string sValue = value.Trim();
          if (sValue.Length == 0)
          {
            return;
          }

          this.uxSortedList.Clear();
          string[] split = value.Split(new Char[] { '{', '}' });

          foreach (string sData in split)
          {
            StackItem item = new StackItem();
            item.Value = sData.Trim(new Char[]{'{', '}'});

            if (item.Value.Length > 0)
            {
              this.uxSortedList.Add(0, item);
              this.onChange();
            }
          }

          uxVirtualTreeView.UpdateRows();

          onSelect(null, null);
        }
        catch (Exception exception)
        {

        }
      }
    }

    public Pelreza.SpeedTrace.TraceProcessing.FunctionList FunctionList
    {
      set
      {
        m_functionList = value;
        // Binds the tree to the list object held at this moment and hides the root, so only frames
        // appear as rows.
        this.uxVirtualTreeView.DataSource = this.uxSortedList;
        this.uxVirtualTreeView.ShowRootRow = false;  // hide root row

        onSelect(null, null);
      }
    }

    public CallstackBuilderControl()
    {
      InitializeComponent();

      // Replaces the column's designer-assigned editor with a new CellEditor that wraps a new
      // UniversalEditBox.
      uxFunctionName.CellEditor = new CellEditor();
      uxFunctionName.CellEditor.Control = new Infralution.Controls.UniversalEditBox();

      uxVirtualTreeView.IndentOffset = -20;
    }

    private void uxVirtualTreeView_GetChildren(Object sender, GetChildrenEventArgs e)
    {
      // Only the hidden root has children, which keeps the tree a flat list in key order; frame
      // rows get an empty list.
      if (e.Row == uxVirtualTreeView.RootRow)
      {
        ArrayList children = new ArrayList();
        for (int i = 0; i < uxSortedList.Count; i++)
        {
          children.Add(uxSortedList.Values[i]);
        }
        e.Children = children;
      }
      else
      {
        e.Children = new ArrayList();
      }
    }

    private void uxVirtualTreeView_GetCellData(Object sender, GetCellDataEventArgs e)
    {
      if (e.Row == this.uxVirtualTreeView.RootRow)
      {
        return;
      }

      if (e.Column == this.uxPreOperator)
      {
        // Labels the first row "Root:" and the last "Leaf:". With a single frame the second check
        // runs after the first, so that row shows "Leaf:".
        if (e.Row.ChildIndex == 0)
        {
          e.CellData.Value = "Root:";
        }

        if (e.Row.ChildIndex == e.Row.ParentRow.ChildItems.Count - 1)
        {
          e.CellData.Value = "Leaf:";
        }
      }

      if (e.Column != this.uxFunctionName)
      {
        return;
      }

      StackItem item = e.Row.Item as StackItem;

      string funcName = null;

      if (item != null)
      {
        funcName = item.Value;
      }

      e.CellData.Value = funcName;

      // insert the type editor for calling the function selector
      e.CellData.TypeEditor = new Pelreza.SpeedTracePro.TraceAnalyzer.Common.FunctionTypeEditor(m_functionList);

      // Wildcard frames skip the lookup; other names are coloured only when the search returns
      // exactly one function.
      if (item.Value.Contains(@"<any>") == false)
      {
        Enumerator<CallTreeNode> functions = new Enumerator<CallTreeNode>();

        bool result = m_functionList.SearchFunction(item.Value, true, 1, ref functions);

        // we should only get 1 match, anything else means we have an invalid function name
        if (functions.Count == 1)
        {
          CallTreeNode node = functions[0];
          if (node != null)
          {
            updateColor(e, node.FunctionInfo);
          }
        }
      }
    }

    private static void updateColor(GetCellDataEventArgs e, MemberFunctionInfo function)
    {
      bool result = true;

      // check whether we are to use rich text format
      if (result == false)
      {
        return;
      }

      // Cells that already carry either of these two error texts keep their plain display.
      if (e.CellData.Error == StringTable.GetString(1046) || e.CellData.Error == StringTable.GetString(1059))
      {
        return;
      }

      // Special and group nodes are left unformatted.
      if (function.IsSpecial || function.IsGroupNode)
      {
        result = false;
      }

      // when there is no error and we are displaying the info
      // enable the flag for rich text
      if (result == true)
      {
        e.CellData.IsRichTextFormat = true;

        // Wraps the optional namespace, the table text and Class.Function in the gray marker, then
        // appends the parameters when signatures are shown; the tooltip gets the short display
        // text.
        string format = @"c:gray<";
        if (MemberFunctionInfo.DisplayAttributes.ShowNamespace)
        {
          format += function.Namespace + ".";
        }

        format += StringTable.GetString(1176) + function.ClassName + "." + function.FunctionName + @"c>";

        if (MemberFunctionInfo.DisplayAttributes.ShowSignature)
        {
          format += function.GetParameterAsText(MemberFunctionInfo.DisplayAttributes.ShowNamespace);
        }
        format += @"<";

        e.CellData.Format       = format;
        e.CellData.ToolTip      = function.AsShortDisplayText;
      }
    }

    private void uxVirtualTreeView_SetCellValue(Object sender, SetCellValueEventArgs e)
    {
      try
      {
        // Compares against the literal Name "uxFunctionName" set in InitializeComponent, so
        // renaming that column there would stop every edit from being stored.
        if (e.Column.Name != "uxFunctionName")
        {
          return;
        }

        string value = (string)e.NewValue;
        // Braces delimit frames in the Selection string, so a name containing one is rejected and
        // the edit is cancelled before it reaches the item.
        if ((value.Contains("{") == true) || (value.Contains("}") == true))
        {
          DialogResult result = MessageBox.Show((IWin32Window)this.ParentForm.Owner, "Special characters like '<' and '>' are not allowed.");
          e.Cancel = true;
          return;
        }

        StackItem stackItem = (StackItem)e.Row.Item;
        stackItem.Value  = value;

        onSelect(null, null);
      }
      catch (Exception exp)
      {

      }

    }

    ////////////////////////////////////////////////////////////////////////
    //
    // Functions

    private void onAddFrame(Object sender, EventArgs e)
    {
      // A new frame is the "<any>" wildcard. It is added at key 0 and renumbered by onChange into
      // key 1, the first row, which is then selected.
      StackItem stackItem = new StackItem();
      stackItem.Value = "<any>";
      this.uxSortedList.Add(0, stackItem);
      this.onChange();

      this.uxVirtualTreeView.UpdateRows();

      this.uxVirtualTreeView.SelectedItem = stackItem;
    }

    private void onDeleteSelected(Object sender, EventArgs e)
    {
      try
      {
        if (this.uxVirtualTreeView.SelectedItems.Count == 0)
        {
          return;
        }

        // remove all the items currently selected
        SortedList<int, StackItem> items = new SortedList<int, StackItem>();
        // The frames that remain keep their order and are renumbered 1..n, and the field then
        // points at this new list.
        for (int i = 0; i < this.uxSortedList.Count; i++)
        {
          StackItem item = this.uxSortedList.Values[i];
          if (this.uxVirtualTreeView.SelectedItems.Contains(item) == false)
          {
            items.Add(1 + items.Count, item);
          }
        }

        this.uxSortedList = items;
        this.uxVirtualTreeView.UpdateRows();


        onSelect(this, null);
      }
      catch (Exception exp)
      {

      }
    }

    /// <summary>
    /// Copies the values in current key order, clears the list and re-adds them under keys 1..n. An
    /// item just added at key 0 therefore becomes key 1, and every other item moves up one key.
    /// </summary>
    private void onChange()
    {
      // get the total update order again
      ArrayList collection = new ArrayList();
      for (int i = 0, count = this.uxSortedList.Count; i < count; i++)
      {
        collection.Add(this.uxSortedList.Values[i]);
      }

      this.uxSortedList.Clear();

      foreach (StackItem item in collection)
      {
        this.uxSortedList.Add(1 + this.uxSortedList.Count, item);
      }
    }

    private void onSelect(Object sender, EventArgs e)
    {
      try
      {
        string output = null;

        // Each frame is prepended, so the text starts with the highest key; "<any>" and "<root>"
        // are written bare and other names in braces. Rows A (key 1) and B (key 2) give "{B}{A}".
        // An empty list sets the text to null.
        for (int i = 0; i < this.uxSortedList.Count; i++)
        {
          StackItem item = this.uxSortedList.Values[i];
          string functionName = item.Value;
          if (functionName == "<any>" || functionName == "<root>")
          {
            output = functionName + output;
          }
          else
          {
            output = "{" + functionName + "}" + output;
          }
        }

        this.uxCallStackLabel.Text = output;

        // ok, when nothing selected, we have to disable the delete and down buttons
        if (this.uxVirtualTreeView.SelectedRow == null)
        {
          this.uxMoveDown.Enabled       = false;
          this.uxDeleteSelected.Enabled = false;
          return;
        }

        this.uxDeleteSelected.Enabled = true;

        // RowIndex is treated as the 1-based key, so a row can move down unless it is last (index
        // equals Count) and up unless it is first (index 1).
        int selectedIndex = this.uxVirtualTreeView.SelectedRow.RowIndex;

        // first check whether we have to disable the move up or down
        this.uxMoveDown.Enabled = (selectedIndex < this.uxSortedList.Count);
        this.uxMoveUp.Enabled = (selectedIndex > 1);

        if (this.uxMoveUp.Enabled == true)
        {
          this.uxMoveUp.Enabled = true;
        }
        else
        {
          this.uxMoveUp.Enabled = false;
        }

        if (this.uxMoveDown.Enabled == true)
        {
          this.uxMoveDown.Enabled = true;
        }
        else
        {
          this.uxMoveDown.Enabled = false;
        }
      }
      catch (Exception exp)
      {

      }
    }

    private void onMoveUp(Object sender, EventArgs e)
    {
      try
      {
        if (this.uxVirtualTreeView.SelectedRow == null)
        {
          return;
        }

        // get the items
        StackItem lowerItem = this.uxVirtualTreeView.RootRow.ChildItems[this.uxVirtualTreeView.SelectedRow.RowIndex - 1 - 1] as StackItem;
        StackItem selectedItem = this.uxVirtualTreeView.SelectedItem as StackItem;

        int previousSlot = this.uxVirtualTreeView.SelectedRow.RowIndex - 1;

        // With key 3 selected, the item above sits at child index 1. Keys 3 and 2 are removed, the
        // selected item is re-added at 2 and the other at 3, and child index 1 is then selected so
        // the moved row stays selected.
        this.uxSortedList.Remove(this.uxVirtualTreeView.SelectedRow.RowIndex);
        this.uxSortedList.Remove(this.uxVirtualTreeView.SelectedRow.RowIndex - 1);

        // re-add them
        this.uxSortedList.Add(this.uxVirtualTreeView.SelectedRow.RowIndex - 1, selectedItem);
        this.uxSortedList.Add(this.uxVirtualTreeView.SelectedRow.RowIndex, lowerItem);

        this.uxVirtualTreeView.UpdateRows();

        // done
        this.uxVirtualTreeView.SelectedRow = this.uxVirtualTreeView.RootRow.ChildRowByIndex(previousSlot - 1);

        onSelect(this, null);
      }
      catch (Exception exp)
      {

      }
    }

    private void onMoveDown(Object sender, EventArgs e)
    {
      try
      {
        if (this.uxVirtualTreeView.SelectedRow == null)
        {
          return;
        }

        // get the items
        Object upItem = this.uxVirtualTreeView.RootRow.ChildItems[this.uxVirtualTreeView.SelectedRow.RowIndex - 1 + 1];
        Object selectedItem = this.uxVirtualTreeView.SelectedItem;

        int previousSlot = this.uxVirtualTreeView.SelectedRow.RowIndex + 1;

        // With key 2 selected, the next item comes from child index 2. The two items swap keys 2
        // and 3, and child index 2 (the moved row) is selected.
        this.uxSortedList.Remove(this.uxVirtualTreeView.SelectedRow.RowIndex);
        this.uxSortedList.Remove(this.uxVirtualTreeView.SelectedRow.RowIndex + 1);

        // re-add them
        this.uxSortedList.Add(this.uxVirtualTreeView.SelectedRow.RowIndex + 1, selectedItem as StackItem);
        this.uxSortedList.Add(this.uxVirtualTreeView.SelectedRow.RowIndex, upItem as StackItem);

        this.uxVirtualTreeView.UpdateRows();

        // done
        this.uxVirtualTreeView.SelectedRow = this.uxVirtualTreeView.RootRow.ChildRowByIndex(previousSlot - 1);

        onSelect(this, null);
      }
      catch (Exception exp)
      {

      }

    }

    private void onClear(Object sender, EventArgs e)
    {
      // Removes every frame, then refreshes the rows and the call stack text.
      this.uxSortedList.Clear();

      this.uxVirtualTreeView.UpdateRows();

      onSelect(this, null);
    }

    private void onVTreeViewCellDoubleClick(Object sender, EventArgs e)
    {
      // Forwards the tree's double-click to subscribers, with this control as sender.
      if (CellDoubleClick != null)
      {
        CellDoubleClick(this, e);
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // The container owns the context menu created in InitializeComponent.
        if (this.components != null)
        {
          this.components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout. The tree's GetChildren, GetCellData and SetCellValue events supply its
    /// rows, SelectionChanged runs onSelect, and the four toolbar buttons are wired to the add,
    /// delete and move handlers.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CallstackBuilderControl));
      this.uxContextMenu = new ContextMenuStrip(this.components);
      this.uxContextMenuItem = new ToolStripMenuItem();
      this.uxCallStackLabel = new TextBox();
      this.uxCallStackCaption = new Label();
      this.uxVirtualTreeView = new Infralution.Controls.VirtualTree.VirtualTree();
      this.uxFunctionName = new Column();
      this.uxCellEditor = new CellEditor();
      this.uxUniversalEditBox = new Infralution.Controls.UniversalEditBox();
      this.uxPreOperator = new Column();
      this.uxToolStrip = new ToolStrip();
      this.uxAddFrame = new ToolStripButton();
      this.uxDeleteSelected = new ToolStripButton();
      this.uxMoveDown = new ToolStripButton();
      this.uxMoveUp = new ToolStripButton();
      this.uxContextMenu.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)this.uxVirtualTreeView).BeginInit();
      this.uxToolStrip.SuspendLayout();
      this.SuspendLayout();
      //
      // uxContextMenu
      //
      this.uxContextMenu.Items.AddRange(new ToolStripItem[] { this.uxContextMenuItem });
      this.uxContextMenu.Name = StringTable.GetString(1359);
      this.uxContextMenu.Size = new Size(125, 26);
      //
      // uxContextMenuItem
      //
      this.uxContextMenuItem.Name = StringTable.GetString(1400);
      this.uxContextMenuItem.Size = new Size(124, 22);
      this.uxContextMenuItem.Text = StringTable.GetString(1451);
      //
      // uxCallStackLabel
      //
      this.uxCallStackLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.uxCallStackLabel.Location = new Point(68, 311);
      this.uxCallStackLabel.Name = StringTable.GetString(1472);
      this.uxCallStackLabel.ReadOnly = true;
      this.uxCallStackLabel.Size = new Size(370, 20);
      this.uxCallStackLabel.TabIndex = 17;
      //
      // uxCallStackCaption
      //
      this.uxCallStackCaption.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.uxCallStackCaption.AutoSize = true;
      this.uxCallStackCaption.Location = new Point(10, 314);
      this.uxCallStackCaption.Name = StringTable.GetString(1511);
      this.uxCallStackCaption.Size = new Size(52, 13);
      this.uxCallStackCaption.TabIndex = 16;
      this.uxCallStackCaption.Text = StringTable.GetString(1524);
      //
      // uxVirtualTreeView
      //
      this.uxVirtualTreeView.AllowDrop = true;
      this.uxVirtualTreeView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.uxVirtualTreeView.Columns.Add(this.uxFunctionName);
      this.uxVirtualTreeView.Columns.Add(this.uxPreOperator);
      this.uxVirtualTreeView.ContextMenuStrip = this.uxContextMenu;
      this.uxVirtualTreeView.Editors.Add(this.uxCellEditor);
      this.uxVirtualTreeView.Location = new Point(3, 32);
      this.uxVirtualTreeView.Name = StringTable.GetString(1543);
      this.uxVirtualTreeView.ShowRowHeaders = true;
      this.uxVirtualTreeView.Size = new Size(435, 260);
      this.uxVirtualTreeView.TabIndex = 5;
      this.uxVirtualTreeView.GetCellData += new GetCellDataHandler(this.uxVirtualTreeView_GetCellData);
      this.uxVirtualTreeView.SetCellValue += new SetCellValueHandler(this.uxVirtualTreeView_SetCellValue);
      this.uxVirtualTreeView.GetChildren += new GetChildrenHandler(this.uxVirtualTreeView_GetChildren);
      this.uxVirtualTreeView.SelectionChanged += new EventHandler(this.onSelect);
      this.uxVirtualTreeView.CellDoubleClick += new EventHandler(this.onVTreeViewCellDoubleClick);
      //
      // uxFunctionName
      //
      this.uxFunctionName.Caption = StringTable.GetString(1584);
      this.uxFunctionName.CellEditor = this.uxCellEditor;
      this.uxFunctionName.Name = "uxFunctionName";
      this.uxFunctionName.Sortable = false;
      this.uxFunctionName.Width = 300;
      //
      // uxCellEditor
      //
      this.uxCellEditor.Control = this.uxUniversalEditBox;
      //
      // uxUniversalEditBox
      //
      this.uxUniversalEditBox.Location = new Point(0, 0);
      this.uxUniversalEditBox.Name = StringTable.GetString(1601);
      this.uxUniversalEditBox.Size = new Size(195, 20);
      this.uxUniversalEditBox.TabIndex = 0;
      //
      // uxPreOperator
      //
      this.uxPreOperator.Caption = StringTable.GetString(1636);
      this.uxPreOperator.Name = StringTable.GetString(1651);
      this.uxPreOperator.Sortable = false;
      this.uxPreOperator.Width = 120;
      //
      // uxToolStrip
      //
      this.uxToolStrip.Items.AddRange(new ToolStripItem[] { this.uxAddFrame, this.uxDeleteSelected, this.uxMoveDown, this.uxMoveUp });
      this.uxToolStrip.Location = new Point(0, 0);
      this.uxToolStrip.Name = StringTable.GetString(1678);
      this.uxToolStrip.RenderMode = ToolStripRenderMode.System;
      this.uxToolStrip.Size = new Size(442, 25);
      this.uxToolStrip.TabIndex = 18;
      this.uxToolStrip.Text = StringTable.GetString(1678);
      //
      // uxAddFrame
      //
      this.uxAddFrame.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.uxAddFrame.Image = (Image)resources.GetObject(StringTable.GetString(1699));
      this.uxAddFrame.ImageTransparentColor = Color.Magenta;
      this.uxAddFrame.Name = StringTable.GetString(1760);
      this.uxAddFrame.Size = new Size(23, 22);
      this.uxAddFrame.Text = StringTable.GetString(1809);
      this.uxAddFrame.Click += new EventHandler(this.onAddFrame);
      //
      // uxDeleteSelected
      //
      this.uxDeleteSelected.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.uxDeleteSelected.Image = (Image)resources.GetObject(StringTable.GetString(1832));
      this.uxDeleteSelected.ImageTransparentColor = Color.Magenta;
      this.uxDeleteSelected.Name = StringTable.GetString(1893);
      this.uxDeleteSelected.Size = new Size(23, 22);
      this.uxDeleteSelected.Text = StringTable.GetString(1942);
      this.uxDeleteSelected.Click += new EventHandler(this.onDeleteSelected);
      //
      // uxMoveDown
      //
      this.uxMoveDown.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.uxMoveDown.Image = (Image)resources.GetObject(StringTable.GetString(1963));
      this.uxMoveDown.ImageTransparentColor = Color.Magenta;
      this.uxMoveDown.Name = StringTable.GetString(2020);
      this.uxMoveDown.Size = new Size(23, 22);
      this.uxMoveDown.Text = StringTable.GetString(2065);
      this.uxMoveDown.Click += new EventHandler(this.onMoveDown);
      //
      // uxMoveUp
      //
      this.uxMoveUp.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.uxMoveUp.Image = (Image)resources.GetObject(StringTable.GetString(2082));
      this.uxMoveUp.ImageTransparentColor = Color.Magenta;
      this.uxMoveUp.Name = StringTable.GetString(2135);
      this.uxMoveUp.Size = new Size(23, 22);
      this.uxMoveUp.Text = StringTable.GetString(2176);
      this.uxMoveUp.Click += new EventHandler(this.onMoveUp);
      //
      // CallstackBuilderControl
      //
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.uxToolStrip);
      this.Controls.Add(this.uxCallStackLabel);
      this.Controls.Add(this.uxCallStackCaption);
      this.Controls.Add(this.uxVirtualTreeView);
      this.Name = StringTable.GetString(2189);
      this.Size = new Size(442, 334);
      this.uxContextMenu.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)this.uxVirtualTreeView).EndInit();
      this.uxToolStrip.ResumeLayout(false);
      this.uxToolStrip.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
