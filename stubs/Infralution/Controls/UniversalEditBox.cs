// Stand-in for Infralution.Controls' universal edit box and list type editors (commercial, not
// served): a text box that edits a value of any type through its type converter, with a drop-down
// button for the value's UITypeEditor (it hosts the editor's drop-down or dialog). Own code,
// written from the callers.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Infralution.Controls
{
    public class UniversalEditBox : UserControl, IWindowsFormsEditorService, IServiceProvider
    {
        private readonly TextBox textBox;
        private readonly Button dropButton;
        private object value;
        private UITypeEditor typeEditor;
        private ToolStripDropDown dropDown;

        public UniversalEditBox()
        {
            textBox = new TextBox { BorderStyle = BorderStyle.None, Dock = DockStyle.Fill };
            dropButton = new Button { Dock = DockStyle.Right, Width = 18, Text = "...", Visible = false, FlatStyle = FlatStyle.System };
            textBox.KeyDown += (sender, e) =>
            {
                if (e.KeyCode == Keys.Enter)
                    CommitText();
                else if (e.KeyCode == Keys.Down && e.Alt)
                    EditWithTypeEditor();
                OnKeyDown(e);
            };
            textBox.Leave += (sender, e) => CommitText();
            dropButton.Click += (sender, e) => EditWithTypeEditor();
            Controls.Add(textBox);
            Controls.Add(dropButton);
            BackColor = SystemColors.Window;
            Height = textBox.PreferredHeight;
        }

        /// <summary>Raised when the user changes the value.</summary>
        public event EventHandler ValueChanged;

        public bool AllowNullValues { get; set; }
        public bool ShowPreview { get; set; }
        public int PreviewWidth { get; set; }
        public string TextErrorCaption { get; set; }
        /// <summary>The object whose property the value is, for the type editor.</summary>
        public object ValueOwner { get; set; }

        public object Value
        {
            get { return value; }
            set
            {
                this.value = value;
                textBox.Text = ToText(value);
            }
        }

        public UITypeEditor TypeEditor
        {
            get { return typeEditor; }
            set
            {
                typeEditor = value;
                dropButton.Visible = value != null && value.GetEditStyle(null) != UITypeEditorEditStyle.None;
            }
        }

        public override string Text
        {
            // The base constructor reads Text (CreateParams) before the text box exists.
            get { return textBox == null ? base.Text : textBox.Text; }
            set { if (textBox == null) base.Text = value; else textBox.Text = value; }
        }

        private static string ToText(object value)
        {
            if (value == null || value is DBNull)
                return string.Empty;
            TypeConverter converter = TypeDescriptor.GetConverter(value);
            return converter.CanConvertTo(typeof(string)) ? converter.ConvertToString(value) : value.ToString();
        }

        private void SetValueByUser(object newValue)
        {
            if (Equals(newValue, value))
                return;
            Value = newValue;
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Converts the typed text to the value's type; a failure goes to OnValidateTextError.</summary>
        private void CommitText()
        {
            string text = textBox.Text;
            if (text == ToText(value))
                return;
            object newValue;
            try
            {
                Type type = value == null || value is DBNull ? typeof(string) : value.GetType();
                TypeConverter converter = TypeDescriptor.GetConverter(type);
                if (text.Length == 0 && AllowNullValues)
                    newValue = null;
                else
                    newValue = converter.CanConvertFrom(typeof(string)) ? converter.ConvertFromString(text) : text;
            }
            catch (Exception exception)
            {
                ValidateTextErrorEventArgs e = new ValidateTextErrorEventArgs(text, exception) { ResetText = true };
                OnValidateTextError(e);
                if (e.ResetText)
                    textBox.Text = ToText(value);
                return;
            }
            SetValueByUser(newValue);
        }

        protected virtual void OnValidateTextError(ValidateTextErrorEventArgs e)
        {
            if (!e.Handled)
                MessageBox.Show(this, e.Exception.Message, TextErrorCaption ?? string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private void EditWithTypeEditor()
        {
            if (typeEditor == null)
                return;
            CommitText();
            SetValueByUser(typeEditor.EditValue(null, this, value));
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            return serviceType == typeof(IWindowsFormsEditorService) ? this : GetService(serviceType);
        }

        void IWindowsFormsEditorService.DropDownControl(Control control)
        {
            dropDown = new ToolStripDropDown { AutoClose = true, Padding = Padding.Empty };
            ToolStripControlHost host = new ToolStripControlHost(control) { Margin = Padding.Empty, AutoSize = false, Size = control.Size };
            dropDown.Items.Add(host);
            dropDown.Show(this, new Point(0, Height));
            control.Focus();
            while (dropDown.Visible)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            dropDown.Items.Remove(host);
            dropDown.Dispose();
            dropDown = null;
        }

        void IWindowsFormsEditorService.CloseDropDown()
        {
            dropDown?.Close();
        }

        DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
        {
            return dialog.ShowDialog(this);
        }
    }

    /// <summary>A type editor that drops down a list of items and returns the value of the one chosen.</summary>
    public abstract class ListUITypeEditor : UITypeEditor
    {
        /// <summary>The value being edited.</summary>
        protected object Value { get; private set; }
        protected ITypeDescriptorContext Context { get; private set; }

        protected abstract IList GetItems(ITypeDescriptorContext context);

        protected virtual string GetDisplayString(object item)
        {
            return item == null ? string.Empty : item.ToString();
        }

        /// <summary>The value that choosing the item gives.</summary>
        protected virtual object GetValue(object item)
        {
            return item;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService service = provider?.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            Value = value;
            Context = context;
            IList items = service == null ? null : GetItems(context);
            if (items == null)
                return value;
            ListBox list = new ListBox { BorderStyle = BorderStyle.None, Width = 200 };
            foreach (object item in items)
            {
                int index = list.Items.Add(new ListEntry(item, GetDisplayString(item)));
                if (Equals(GetValue(item), value))
                    list.SelectedIndex = index;
            }
            list.Height = Math.Min(200, Math.Max(1, items.Count) * list.ItemHeight + 4);
            list.Click += (sender, e) => service.CloseDropDown();
            list.KeyDown += (sender, e) =>
            {
                if (e.KeyCode == Keys.Enter)
                    service.CloseDropDown();
            };
            service.DropDownControl(list);
            return list.SelectedItem is ListEntry chosen ? GetValue(chosen.Item) : value;
        }

        private sealed class ListEntry
        {
            public ListEntry(object item, string text)
            {
                Item = item;
                Text = text;
            }

            public object Item { get; }
            public string Text { get; }

            public override string ToString()
            {
                return Text;
            }
        }
    }

    /// <summary>A window that shows the progress of a long task, with a Cancel button.</summary>
    public class ProgressForm : Form
    {
        private readonly Label messageLabel;
        private readonly ProgressBar progressBar;

        public ProgressForm()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ControlBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(360, 100);
            messageLabel = new Label { Location = new Point(12, 12), Size = new Size(336, 20), AutoEllipsis = true };
            progressBar = new ProgressBar { Location = new Point(12, 36), Size = new Size(336, 20) };
            Button cancel = new Button { Text = "Cancel", Location = new Point(273, 66), Size = new Size(75, 23) };
            cancel.Click += (sender, e) => Cancelled = true;
            Controls.AddRange(new Control[] { messageLabel, progressBar, cancel });
        }

        /// <summary>True once the user pressed Cancel.</summary>
        public bool Cancelled { get; set; }

        public string Message
        {
            get { return messageLabel.Text; }
            set { messageLabel.Text = value; }
        }

        public int Minimum
        {
            get { return progressBar.Minimum; }
            set { progressBar.Minimum = value; }
        }

        public int Maximum
        {
            get { return progressBar.Maximum; }
            set { progressBar.Maximum = value; }
        }

        public int Value
        {
            get { return progressBar.Value; }
            set { progressBar.Value = Math.Max(progressBar.Minimum, Math.Min(progressBar.Maximum, value)); }
        }

        public int Step
        {
            get { return progressBar.Step; }
            set { progressBar.Step = value; }
        }
    }
}
