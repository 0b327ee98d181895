// Stand-in for the Infralution VirtualTree cell editors (commercial, not served): the control that
// edits a column's cells, how it is placed over the cell, and when it shows. Written from the
// callers' uses.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infralution.Controls.VirtualTree
{
    public class CellEditor : Component
    {
        public CellEditor()
        {
            UseCellWidth = true;
            UseCellHeight = true;
            UsesLeftRightKeys = true;
            UsesUpDownKeys = false;
            CellAlignment = ContentAlignment.MiddleLeft;
        }

        public CellEditor(Control control) : this()
        {
            Control = control;
        }

        public Control Control { get; set; }
        public CellEditorDisplayMode DisplayMode { get; set; }
        public bool UseCellWidth { get; set; }
        public bool UseCellHeight { get; set; }
        public bool UseCellPadding { get; set; }
        public bool UsePreferredWidth { get; set; }
        public bool UsePreferredHeight { get; set; }
        public bool UsesLeftRightKeys { get; set; }
        public bool UsesUpDownKeys { get; set; }
        public bool EnsureVisibleOnFocus { get; set; }
        public ContentAlignment CellAlignment { get; set; }

        /// <summary>Raised before the control edits a cell, after it holds the cell's value.</summary>
        public event CellEditorInitializeHandler InitializeControl;

        protected internal virtual void OnInitializeControl(CellEditorInitializeEventArgs e)
        {
            InitializeControl?.Invoke(this, e);
        }

        /// <summary>The bounds the control takes in a cell of the given bounds.</summary>
        protected internal virtual Rectangle GetControlBounds(Rectangle cell)
        {
            Size preferred = Control.PreferredSize;
            int width = UsePreferredWidth ? preferred.Width : UseCellWidth ? cell.Width : Control.Width;
            int height = UsePreferredHeight ? preferred.Height : UseCellHeight ? cell.Height : Control.Height;
            width = System.Math.Min(width, cell.Width);
            height = System.Math.Min(height, cell.Height);
            int x = cell.X, y = cell.Y + (cell.Height - height) / 2;
            if (CellAlignment == ContentAlignment.MiddleCenter || CellAlignment == ContentAlignment.TopCenter || CellAlignment == ContentAlignment.BottomCenter)
                x += (cell.Width - width) / 2;
            else if (CellAlignment == ContentAlignment.MiddleRight || CellAlignment == ContentAlignment.TopRight || CellAlignment == ContentAlignment.BottomRight)
                x += cell.Width - width;
            return new Rectangle(x, y, width, height);
        }

        /// <summary>Reads the edited value from the control: Value, else Checked, else Text.</summary>
        protected internal virtual object GetControlValue()
        {
            PropertyDescriptor property = ValueProperty();
            return property?.GetValue(Control);
        }

        protected internal virtual void SetControlValue(object value)
        {
            PropertyDescriptor property = ValueProperty();
            if (property == null)
                return;
            if (value != null && property.PropertyType == typeof(string))
                value = TypeDescriptor.GetConverter(value).ConvertToString(value);
            else if (value != null && !property.PropertyType.IsInstanceOfType(value))
            {
                TypeConverter converter = property.Converter;
                value = converter != null && converter.CanConvertFrom(value.GetType()) ? converter.ConvertFrom(value) : null;
            }
            if (value != null || !property.PropertyType.IsValueType)
                property.SetValue(Control, value);
        }

        private PropertyDescriptor ValueProperty()
        {
            if (Control == null)
                return null;
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(Control);
            return properties["Value"] ?? properties["Checked"] ?? properties["Text"];
        }
    }

    public class CellEditorList : List<CellEditor>
    {
    }
}
