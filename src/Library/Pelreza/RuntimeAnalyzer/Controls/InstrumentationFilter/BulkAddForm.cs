using System.Drawing;
using System.Windows.Forms;

namespace Pelreza.RuntimeAnalyzer.Controls.InstrumentationFilter
{
    /// <summary>Adds several instrumentation filter entries at once: one pattern a line (JobToAdd).</summary>
    public class BulkAddForm : Form
    {
        private readonly TextBox entriesBox;

        public BulkAddForm()
        {
            Text = "Bulk Add";
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
            Size = new Size(480, 360);

            var hint = new Label { Dock = DockStyle.Top, Height = 22, Text = "One function pattern per line:" };
            entriesBox = new TextBox { Dock = DockStyle.Fill, Multiline = true, AcceptsReturn = true, ScrollBars = ScrollBars.Both, WordWrap = false };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);

            Controls.Add(entriesBox);
            Controls.Add(hint);
            Controls.Add(buttons);
            AcceptButton = null;
            CancelButton = cancelButton;
        }

        /// <summary>The lines typed (CR LF separated).</summary>
        public string JobToAdd
        {
            get { return entriesBox.Text; }
            set { entriesBox.Text = value ?? string.Empty; }
        }
    }
}
