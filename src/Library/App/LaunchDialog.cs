using System.Windows.Forms;

namespace App
{
    /// <summary>The options of opening a trace in the Trace Analyzer.</summary>
    public class LaunchDialog : DialogForm
    {
        public enum LaunchMode
        {
            Analyze,
            Compare
        }

        private readonly CheckBox interactiveBox;
        private readonly CheckBox newerVersionsBox;
        private readonly CheckBox settingsBox;

        public LaunchDialog(AgentConnection session) : base("Open Trace")
        {
            interactiveBox = AddField(null, new CheckBox { Text = "Open the analyzer window", Checked = true });
            newerVersionsBox = AddField(null, new CheckBox { Text = "Allow traces of newer versions" });
            settingsBox = AddField(null, new CheckBox { Text = "Use the trace's saved analysis settings", Enabled = false });
        }

        public LaunchMode Mode { get; set; }

        /// <summary>Set when the trace has saved analysis settings beside it.</summary>
        public bool SettingsFileExists
        {
            get { return settingsBox.Enabled; }
            set { settingsBox.Enabled = settingsBox.Checked = value; }
        }

        public bool AllowNewerVersions
        {
            get { return newerVersionsBox.Checked; }
        }

        public bool IsInteractive()
        {
            return interactiveBox.Checked;
        }
    }
}
