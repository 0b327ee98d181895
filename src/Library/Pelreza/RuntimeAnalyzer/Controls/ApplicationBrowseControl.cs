using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Analysis;

namespace Pelreza.RuntimeAnalyzer.Controls
{
    /// <summary>
    /// The trace job's "start application" fields: the program (typed, picked from the recently started ones or
    /// browsed for), its arguments and working directory. The recent programs live in the history file
    /// (HistoryPath, HistoryStore); picking one brings back its arguments and directory.
    /// ApplicationChanged is called with true when a new program was chosen (the caller then derives the working
    /// directory and process name), with false when a history entry filled the fields.
    /// </summary>
    public class ApplicationBrowseControl : UserControl
    {
        private readonly ComboBox applicationBox;
        private readonly Button browseApplicationButton;
        private readonly TextBox argumentsBox;
        private readonly TextBox workingDirectoryBox;
        private readonly Button browseDirectoryButton;
        private string historyPath;
        private bool filling;

        /// <summary>Called when the program changes (true: a new program, false: taken from the history).</summary>
        public Action<bool> ApplicationChanged;

        public ApplicationBrowseControl()
        {
            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, RowCount = 3 };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 32));

            applicationBox = new ComboBox { Dock = DockStyle.Fill, Name = "comboBoxApplication" };
            browseApplicationButton = new Button { Text = "...", Width = 28, Name = "buttonBrowseApplication" };
            argumentsBox = new TextBox { Dock = DockStyle.Fill, Name = "textBoxArguments" };
            workingDirectoryBox = new TextBox { Dock = DockStyle.Fill, Name = "textBoxWorkingDirectory" };
            browseDirectoryButton = new Button { Text = "...", Width = 28, Name = "buttonBrowseWorkingDirectory" };

            layout.Controls.Add(new Label { Text = "Application:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            layout.Controls.Add(applicationBox, 1, 0);
            layout.Controls.Add(browseApplicationButton, 2, 0);
            layout.Controls.Add(new Label { Text = "Arguments:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
            layout.Controls.Add(argumentsBox, 1, 1);
            layout.Controls.Add(new Label { Text = "Working directory:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 2);
            layout.Controls.Add(workingDirectoryBox, 1, 2);
            layout.Controls.Add(browseDirectoryButton, 2, 2);
            Controls.Add(layout);
            Size = new Size(770, 93);

            applicationBox.TextChanged += (s, e) => OnApplicationTextChanged();
            applicationBox.SelectionChangeCommitted += (s, e) => OnHistoryEntryPicked();
            browseApplicationButton.Click += (s, e) => BrowseApplication();
            browseDirectoryButton.Click += (s, e) => BrowseWorkingDirectory();
        }

        public string ApplicationToExecute
        {
            get { return applicationBox.Text; }
            set { applicationBox.Text = value ?? string.Empty; }
        }

        public string StartArguments
        {
            get { return argumentsBox.Text; }
            set { argumentsBox.Text = value ?? string.Empty; }
        }

        public string WorkingDirectory
        {
            get { return workingDirectoryBox.Text; }
            set { workingDirectoryBox.Text = value ?? string.Empty; }
        }

        /// <summary>The recent programs (read when the path is set; empty without a path).</summary>
        internal HistoryStore HistoryWriter { get; private set; } = new HistoryStore();

        /// <summary>The history file; setting it reads the recent programs into the list.</summary>
        public string HistoryPath
        {
            get { return historyPath; }
            set
            {
                historyPath = value;
                HistoryWriter = string.IsNullOrEmpty(value) ? new HistoryStore() : HistoryStore.Load(value);
                applicationBox.Items.Clear();
                applicationBox.Items.AddRange(HistoryWriter.RecentFilePaths.Cast<object>().ToArray());
            }
        }

        /// <summary>Writes the recent programs back to the history file (nothing without a path).</summary>
        public void SaveHistory()
        {
            if (!string.IsNullOrEmpty(historyPath))
            {
                HistoryWriter.Save();
            }
        }

        private void OnApplicationTextChanged()
        {
            if (!filling)
            {
                ApplicationChanged?.Invoke(true);
            }
        }

        private void OnHistoryEntryPicked()
        {
            string path = applicationBox.SelectedItem as string;
            HistoryItem item = path == null ? null : HistoryWriter.FindByPath(path);
            if (item == null)
            {
                return;
            }

            filling = true;
            try
            {
                ApplicationToExecute = item.FilePath;
                StartArguments = item.Args;
                WorkingDirectory = item.WorkingDirectory;
            }
            finally
            {
                filling = false;
            }
            ApplicationChanged?.Invoke(false);
        }

        private void BrowseApplication()
        {
            using (var dialog = new OpenFileDialog { Filter = "Programs (*.exe)|*.exe|All files (*.*)|*.*", CheckFileExists = true })
            {
                if (File.Exists(ApplicationToExecute))
                {
                    dialog.InitialDirectory = Path.GetDirectoryName(ApplicationToExecute);
                }
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    ApplicationToExecute = dialog.FileName;
                }
            }
        }

        private void BrowseWorkingDirectory()
        {
            using (var dialog = new FolderBrowserDialog { SelectedPath = WorkingDirectory })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    WorkingDirectory = dialog.SelectedPath;
                }
            }
        }
    }
}
