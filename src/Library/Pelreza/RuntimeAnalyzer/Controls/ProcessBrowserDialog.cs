using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Pelreza.RuntimeAnalyzer.Controls
{
    /// <summary>
    /// Picks a running process to attach to: the processes of this session by name, id and window title;
    /// SelectedProcessName is the chosen one's name.
    /// </summary>
    public class ProcessBrowserDialog : Form
    {
        private readonly ListView processList;
        private readonly Button okButton;

        public ProcessBrowserDialog()
        {
            Text = "Select Process";
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            Size = new Size(560, 420);

            processList = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };
            processList.Columns.Add("Process", 180);
            processList.Columns.Add("Id", 70);
            processList.Columns.Add("Window", 280);
            processList.DoubleClick += (s, e) => Accept();
            processList.SelectedIndexChanged += (s, e) => okButton.Enabled = processList.SelectedItems.Count == 1;

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            okButton = new Button { Text = "OK", Enabled = false };
            okButton.Click += (s, e) => Accept();
            var refreshButton = new Button { Text = "Refresh" };
            refreshButton.Click += (s, e) => ShowOnTaskSwitch();
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);
            buttons.Controls.Add(refreshButton);

            Controls.Add(processList);
            Controls.Add(buttons);
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        /// <summary>The chosen process's name (without ".exe"); empty until one is chosen.</summary>
        public string SelectedProcessName { get; private set; } = string.Empty;

        /// <summary>The dialog shows the program's own icon.</summary>
        public void LogoInit()
        {
            try
            {
                Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>Lists the running processes again (the attach tab was chosen, or Refresh).</summary>
        public void ShowOnTaskSwitch()
        {
            int ownSession = Process.GetCurrentProcess().SessionId;
            processList.BeginUpdate();
            try
            {
                processList.Items.Clear();
                foreach (Process process in Process.GetProcesses().OrderBy(p => p.ProcessName, StringComparer.OrdinalIgnoreCase))
                {
                    using (process)
                    {
                        try
                        {
                            if (process.SessionId != ownSession || process.Id == 0)
                            {
                                continue;
                            }
                            var item = new ListViewItem(process.ProcessName) { Tag = process.ProcessName };
                            item.SubItems.Add(process.Id.ToString());
                            item.SubItems.Add(process.MainWindowTitle);
                            processList.Items.Add(item);
                        }
                        catch (Exception)
                        {
                            // gone or not accessible
                        }
                    }
                }
            }
            finally
            {
                processList.EndUpdate();
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            ShowOnTaskSwitch();
        }

        private void Accept()
        {
            if (processList.SelectedItems.Count != 1)
            {
                return;
            }
            SelectedProcessName = (string)processList.SelectedItems[0].Tag;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
