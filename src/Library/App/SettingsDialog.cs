using System.Windows.Forms;
using Pelreza.SpeedTrace.Migration;

namespace App
{
    /// <summary>About the studio: product, version, licence and agent.</summary>
    public class SettingsDialog : DialogForm
    {
        public SettingsDialog(AgentConnection agent) : base("About Trace Studio")
        {
            TraceLicenseGuard guard = MainForm.Instance == null ? null : MainForm.Instance.LicenseGuard;
            AddField(null, new Label { AutoSize = true, Text = VersionInfo.ProductNameAndVersion });
            AddField(null, new Label { AutoSize = true, Text = guard != null && guard.IsRegistered ? "Licensed: " + guard.EditionTitle : "Not licensed" });
            AddField(null, new Label { AutoSize = true, Text = agent != null && agent.IsConnected(false) ? "Trace agent: running" : "Trace agent: not running" });
        }
    }
}
