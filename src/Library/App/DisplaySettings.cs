using System;
using System.ComponentModel;
using System.Windows.Forms;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;

namespace App
{
    /// <summary>
    /// The user-mark data providers of a project's timeline: one row a provider entry. The
    /// provider list, the data provider list and the user marks name the same list.
    /// </summary>
    public class DisplaySettings : UserControl, ISupportInitialize
    {
        private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false };
        private ProjectTargetComputerTargetProcessUserMarksDataProviderList list = new ProjectTargetComputerTargetProcessUserMarksDataProviderList { UserMarksDataProviderEntry = new UserMarksDataProviderEntry[0] };
        private bool initializing;

        public DisplaySettings()
        {
            grid.CellValueChanged += (s, e) => OnSettingsChanged();
            Controls.Add(grid);
        }

        public event EventHandler SettingsChanged;

        /// <summary>The folder the providers are looked up in.</summary>
        public AppDirectoryProvider DirectoryProvider { get; set; }

        public ProjectTargetComputerTargetProcessUserMarksDataProviderList ProviderList
        {
            get { grid.EndEdit(); return list; }
            set
            {
                list = value;
                if (!initializing)
                    Show();
            }
        }

        public ProjectTargetComputerTargetProcessUserMarksDataProviderList DataProviderList
        {
            get { return ProviderList; }
            set { ProviderList = value; }
        }

        public ProjectTargetComputerTargetProcessUserMarksDataProviderList UserMarks
        {
            get { return ProviderList; }
        }

        public void BeginInit()
        {
            initializing = true;
        }

        public void EndInit()
        {
            initializing = false;
            Show();
        }

        private new void Show()
        {
            grid.DataSource = list == null ? null : list.UserMarksDataProviderEntry;
        }

        private void OnSettingsChanged()
        {
            EventHandler handler = SettingsChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
