// Stand-in for the Infralution VirtualTree event arguments, handlers and enums (commercial, not
// served): the tree asks its callers for children, parents, bindings, row and cell data through
// these events. Only what the callers use, written from their calls.
using System;
using System.Collections;
using System.Windows.Forms;

namespace Infralution.Controls.VirtualTree
{
    public enum SelectionMode { FullRow, FullRowHighlighted, MainCellText, Cell, CellBlock, Single, Extended, MultiExtended, ExtendedMultiSelect, ExtendClick, None }

    /// <summary>The kind of selection change that SelectionChanging announces.</summary>
    public enum SelectionChange { Select = 0, Extend = 1, Toggle = 2, Deselect = 3, SelectAll = 4 }

    public enum ColumnAutoSizePolicy { Manual, AutoIncrease, AutoSize, AutoFitToContent, ColumnWidth, FILL }

    public enum CellEditorDisplayMode { OnEdit, Always, AlwaysActive, EditControlWhenFocused, Never }

    public enum LineStyle { Default, None, Solid }

    public enum ImageDrawMode { Normal, Stretch, Tile }

    public enum MouseWheelPolicy { Control, Focused }

    [Flags]
    public enum RowDropLocation { None = 0, AboveRow = 1, OnRow = 2, BelowRow = 4 }

    public enum StyleTemplate
    {
        Default = 0, ClassicXP, Classic, XP, Simple, Flat, Light, Medium, Modern, White, System, WindowsForms, WinXP,
        Vista, VistaDark, Explorer, ExplorerView, GridView, GridLinesHorz, List, Grouped, Grouping, Highlight,
        HighlightRow, MultiColumnSorted, BlueLight, Default2007Blue, DefaultLite, Empty, ExchangeContacts,
        FixedLinesBoth2007, Office, Office2003, Office2007, Office2007Blue, Office2007White, Office2010,
        Outlook2007, Sheets, Style2, Custom,
        Font = 0x100, FontColor = 0x200, BackColor = 0x400,
    }

    public class RowEventArgs : EventArgs
    {
        public RowEventArgs(Row row) { Row = row; }
        public Row Row { get; }
    }

    public class GetChildrenEventArgs : RowEventArgs
    {
        public GetChildrenEventArgs(Row row) : base(row) { }
        public IList Children { get; set; }
    }

    public class GetCellDataEventArgs : RowEventArgs
    {
        public GetCellDataEventArgs(Row row, Column column, CellData cellData) : base(row)
        {
            Column = column;
            CellData = cellData;
        }
        public Column Column { get; }
        public CellData CellData { get; }
    }

    public class SetCellValueEventArgs : RowEventArgs
    {
        public SetCellValueEventArgs(Row row, Column column, object oldValue, object newValue) : base(row)
        {
            Column = column;
            OldValue = oldValue;
            NewValue = newValue;
        }
        public Column Column { get; }
        public object OldValue { get; }
        public object NewValue { get; set; }
        public bool Cancel { get; set; }
    }

    public class GetBindingEventArgs : RowEventArgs
    {
        public GetBindingEventArgs(Row row, RowBinding rowBinding) : base(row) { RowBinding = rowBinding; }
        public RowBinding RowBinding { get; set; }
    }

    public class GetParentEventArgs : EventArgs
    {
        public GetParentEventArgs(object item) { Item = item; }
        public object Item { get; }
        public object Parent { get; set; }
    }

    public class GetRowDataEventArgs : RowEventArgs
    {
        public GetRowDataEventArgs(Row row, RowData rowData) : base(row) { RowData = rowData; }
        public RowData RowData { get; }
    }

    public class GetColumnInContextEventArgs : EventArgs
    {
        public GetColumnInContextEventArgs(Column column, Row row) { Column = column; Row = row; InContext = true; }
        public Column Column { get; }
        public Row Row { get; }
        public bool InContext { get; set; }
    }

    public class SelectionChangingEventArgs : EventArgs
    {
        public SelectionChangingEventArgs(Row startRow, Row endRow, SelectionChange change)
        {
            StartRow = startRow;
            EndRow = endRow;
            Change = change;
        }
        public Row StartRow { get; }
        public Row EndRow { get; }
        public SelectionChange Change { get; }
        public bool Cancel { get; set; }
    }

    public class CellEditorInitializeEventArgs : EventArgs
    {
        public CellEditorInitializeEventArgs(CellEditor editor, CellWidget cellWidget)
        {
            Editor = editor;
            CellWidget = cellWidget;
        }
        public CellEditor Editor { get; }
        public CellWidget CellWidget { get; }
        public Control Control { get { return Editor.Control; } }
        public Row Row { get { return CellWidget.Row; } }
        public Column Column { get { return CellWidget.Column; } }
    }

    public class GetContextMenuStripEventArgs : RowEventArgs
    {
        public GetContextMenuStripEventArgs(Row row, ContextMenuStrip menu) : base(row) { ContextMenuStrip = menu; }
        public ContextMenuStrip ContextMenuStrip { get; set; }
    }

    public class GetAllowRowDragEventArgs : RowEventArgs
    {
        public GetAllowRowDragEventArgs(Row row) : base(row) { AllowDrag = true; }
        public bool AllowDrag { get; set; }
    }

    public class GetAllowedRowDropLocationsEventArgs : RowEventArgs
    {
        public GetAllowedRowDropLocationsEventArgs(Row row, IDataObject data) : base(row)
        {
            Data = data;
            AllowedDropLocations = RowDropLocation.OnRow;
        }
        public IDataObject Data { get; }
        public RowDropLocation AllowedDropLocations { get; set; }
    }

    public class GetRowDropEffectEventArgs : RowEventArgs
    {
        public GetRowDropEffectEventArgs(Row row, IDataObject data, RowDropLocation location) : base(row)
        {
            Data = data;
            DropLocation = location;
        }
        public IDataObject Data { get; }
        public RowDropLocation DropLocation { get; }
        public DragDropEffects DropEffect { get; set; }
    }

    public class RowDropEventArgs : GetRowDropEffectEventArgs
    {
        public RowDropEventArgs(Row row, IDataObject data, RowDropLocation location, DragDropEffects effect)
            : base(row, data, location)
        {
            DropEffect = effect;
        }
    }

    public delegate void RowEventHandler(object sender, RowEventArgs e);
    public delegate void GetChildrenHandler(object sender, GetChildrenEventArgs e);
    public delegate void GetCellDataHandler(object sender, GetCellDataEventArgs e);
    public delegate void SetCellValueHandler(object sender, SetCellValueEventArgs e);
    public delegate void GetBindingHandler(object sender, GetBindingEventArgs e);
    public delegate void GetParentHandler(object sender, GetParentEventArgs e);
    public delegate void GetRowDataHandler(object sender, GetRowDataEventArgs e);
    public delegate void GetColumnInContextHandler(object sender, GetColumnInContextEventArgs e);
    public delegate void SelectionChangingHandler(object sender, SelectionChangingEventArgs e);
    public delegate void CellEditorInitializeHandler(object sender, CellEditorInitializeEventArgs e);
    public delegate void GetContextMenuStripHandler(object sender, GetContextMenuStripEventArgs e);
    public delegate void GetAllowRowDragHandler(object sender, GetAllowRowDragEventArgs e);
    public delegate void GetAllowedRowDropLocationsHandler(object sender, GetAllowedRowDropLocationsEventArgs e);
    public delegate void GetRowDropEffectHandler(object sender, GetRowDropEffectEventArgs e);
    public delegate void RowDropHandler(object sender, RowDropEventArgs e);
}
