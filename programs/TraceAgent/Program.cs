using System;
using System.Windows.Forms;
using App.Dialogs;

namespace TraceAgent
{
    /// <summary>
    /// The trace agent's start: 040's AgentForm serves the agent port of this machine's
    /// configuration until a client asks the agent to end.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            using (new AgentForm())
                Application.Run();
        }
    }
}
