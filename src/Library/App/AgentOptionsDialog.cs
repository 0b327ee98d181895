using System.Windows.Forms;
using Pelreza.SpeedTrace.Recording;

namespace App
{
    /// <summary>The trace agent's options: the port the studio reaches it on; OK with another port restarts it.</summary>
    public class AgentOptionsDialog : DialogForm
    {
        public enum OptionsPage
        {
            General
        }

        private readonly AgentConnection agent;
        private readonly NumericUpDown portBox;

        public AgentOptionsDialog(AgentConnection agent, OptionsPage page) : base("Agent Options")
        {
            this.agent = agent;
            portBox = AddField("Agent port:", new NumericUpDown { Minimum = 1, Maximum = 65535, Value = TraceSession.ServerPort });
            AddField(null, new Label { AutoSize = true, Text = agent != null && agent.IsConnected(false) ? "The agent runs." : "The agent does not run." });
            FormClosed += OnFormClosed;
        }

        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            if (DialogResult != DialogResult.OK || (int)portBox.Value == TraceSession.ServerPort)
                return;
            TraceSession.ServerPort = (int)portBox.Value;
            if (agent != null)
                agent.Reconnect(true);
        }
    }
}
