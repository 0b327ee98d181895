using System.Drawing;
using System.Windows.Forms;

namespace Pelreza.RuntimeAnalyzer
{
    /// <summary>
    /// The dialog of the memory instrumentation's allocation settings: a focus (the functions whose
    /// allocations are recorded) and whether framework methods count. The Saved values are the ones the
    /// options keep; the dialog edits the others.
    /// </summary>
    public class MemoryAllocationOptions : Form
    {
        private readonly CheckBox enableFocusCheckBox = new CheckBox { Text = "Record allocations of the focus only", AutoSize = true, Location = new Point(12, 12) };
        private readonly TextBox focusTextBox = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Location = new Point(12, 38), Size = new Size(360, 120) };
        private readonly CheckBox frameworkCheckBox = new CheckBox { Text = "Include framework methods", AutoSize = true, Location = new Point(12, 166) };

        public MemoryAllocationOptions()
        {
            Text = "Allocation Settings";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(384, 230);
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(216, 196) };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(297, 196) };
            Controls.AddRange(new Control[] { enableFocusCheckBox, focusTextBox, frameworkCheckBox, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            enableFocusCheckBox.CheckedChanged += (s, e) => focusTextBox.Enabled = enableFocusCheckBox.Checked;
            focusTextBox.Enabled = false;
        }

        public bool EnableFocus
        {
            get { return enableFocusCheckBox.Checked; }
            set { enableFocusCheckBox.Checked = value; }
        }

        public string FocusText
        {
            get { return focusTextBox.Text; }
            set { focusTextBox.Text = value ?? string.Empty; }
        }

        public bool IncludeFrameworkMethods
        {
            get { return frameworkCheckBox.Checked; }
            set { frameworkCheckBox.Checked = value; }
        }

        public bool SavedEnableFocus { get; set; }

        public string SavedFocusText { get; set; }

        public bool SavedIncludeFrameworkMethods { get; set; }

        public MemoryAllocationOptions Clone()
        {
            return new MemoryAllocationOptions
            {
                EnableFocus = EnableFocus,
                FocusText = FocusText,
                IncludeFrameworkMethods = IncludeFrameworkMethods,
                SavedEnableFocus = SavedEnableFocus,
                SavedFocusText = SavedFocusText,
                SavedIncludeFrameworkMethods = SavedIncludeFrameworkMethods
            };
        }
    }
}
