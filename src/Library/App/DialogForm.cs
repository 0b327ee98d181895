using System.Drawing;
using System.Windows.Forms;

namespace App
{
    /// <summary>The plain layout of the studio's small dialogs: a column of controls above OK and Cancel.</summary>
    public class DialogForm : Form
    {
        private readonly FlowLayoutPanel body = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true, Padding = new Padding(8) };

        public DialogForm(string title)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(420, 220);
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(body);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>Adds a control (with a caption above it, when one is given).</summary>
        protected T AddField<T>(string caption, T control) where T : Control
        {
            if (caption != null)
                body.Controls.Add(new Label { Text = caption, AutoSize = true });
            control.Width = 390;
            body.Controls.Add(control);
            return control;
        }
    }
}
