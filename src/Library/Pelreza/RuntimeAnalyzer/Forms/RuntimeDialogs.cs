using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Pelreza.RuntimeAnalyzer.Forms
{
    /// <summary>A dialog with OK and Cancel at the bottom and the given controls above, one labelled row each.</summary>
    public abstract class SimpleInputDialog : Form
    {
        private readonly TableLayoutPanel rows = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true };

        protected SimpleInputDialog(string title, Size size)
        {
            Text = title;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
            Size = size;
            rows.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 90));
            rows.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(rows);
            Controls.Add(buttons);
            CancelButton = cancel;
        }

        protected T AddRow<T>(string caption, T control, float height = 28) where T : Control
        {
            control.Dock = DockStyle.Fill;
            rows.RowStyles.Add(new RowStyle(SizeType.Absolute, height));
            rows.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left | AnchorStyles.Top });
            rows.Controls.Add(control);
            return control;
        }
    }

    /// <summary>Help > Add Timeline Mark: a comment at a time of day (now by default), marked on every session's timeline.</summary>
    public class AddTimeLineMarkDialog : SimpleInputDialog
    {
        private readonly TextBox comment;
        private readonly DateTimePicker time;

        public AddTimeLineMarkDialog()
            : base("Add Timeline Mark", new Size(380, 170))
        {
            comment = AddRow("Comment:", new TextBox());
            time = AddRow("Time:", new DateTimePicker { Format = DateTimePickerFormat.Time, ShowUpDown = true, Value = DateTime.Now });
        }

        public string Comment
        {
            get { return comment.Text; }
            set { comment.Text = value ?? string.Empty; }
        }

        public DateTime Time
        {
            get { return time.Value; }
            set { time.Value = value; }
        }
    }

    /// <summary>Help > Contact Support: the topic and the question or suggestion.</summary>
    public class ContactSupportForm : SimpleInputDialog
    {
        private readonly TextBox topic;
        private readonly TextBox details;

        public ContactSupportForm()
            : base("Contact Support", new Size(520, 360))
        {
            topic = AddRow("Topic:", new TextBox());
            details = AddRow("Details:", new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, AcceptsReturn = true }, 220);
        }

        public string Topic => topic.Text;

        public string Details => details.Text;
    }

    /// <summary>Help > Report a Bug: a summary, its priority and a description.</summary>
    public class BugReportForm : SimpleInputDialog
    {
        private readonly TextBox topic;
        private readonly ComboBox priority;
        private readonly TextBox details;

        public BugReportForm()
            : base("Report a Bug", new Size(520, 400))
        {
            topic = AddRow("Summary:", new TextBox());
            priority = AddRow("Priority:", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
            priority.Items.AddRange(new object[] { "Low", "Normal", "High", "Critical" });
            priority.SelectedIndex = 1;
            details = AddRow("Description:", new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, AcceptsReturn = true }, 220);
        }

        public string Topic => topic.Text;

        public string Priority => priority.SelectedItem as string ?? string.Empty;

        public string Details => details.Text;
    }

    /// <summary>Help > Native Symbols Info: the symbol loader's log of the session (read only).</summary>
    public class SymbolInfoForm : Form
    {
        private readonly TextBox content;

        public SymbolInfoForm()
        {
            Text = "Native Symbols Info";
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            Size = new Size(760, 520);
            content = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Font = new Font(FontFamily.GenericMonospace, 9f) };
            var close = new Button { Text = "Close", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(content);
            Controls.Add(close);
            AcceptButton = close;
        }

        public string SymbolInfoFileContent
        {
            get { return content.Text; }
            set { content.Text = value ?? string.Empty; }
        }
    }
}

namespace Pelreza.Common
{
    /// <summary>
    /// Hands a support mail to the user's mail program (a mailto: link with subject and body; the product and version
    /// end the body). No address is known to the code, so the user fills in the recipient. Returns what happened.
    /// </summary>
    public static class ContactEmail
    {
        public static string SendEmail(string subject, string body, string product)
        {
            string text = (body ?? string.Empty) + Environment.NewLine + (product ?? string.Empty);
            string link = "mailto:?subject=" + Uri.EscapeDataString(subject ?? string.Empty) + "&body=" + Uri.EscapeDataString(text);
            try
            {
                Process.Start(new ProcessStartInfo(link) { UseShellExecute = true });
                return "Mail handed to the mail program.";
            }
            catch (Exception ex)
            {
                Trace.WriteLine("No mail program: " + ex.Message);
                return "No mail program: " + ex.Message;
            }
        }
    }
}
