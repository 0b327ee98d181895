using System.Diagnostics;
using System.IO;
using System.Net;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.Recording;
using Pelreza.SpeedTrace.TraceAgent;

namespace ProcessMonitoring
{
    /// <summary>
    /// What all sessions of the agent share: whether the agent is being ended (Canceled) or
    /// takes no traces (IsDisabled), and where a run's trace files go.
    /// </summary>
    public class ConnectorHub
    {
        public static bool Canceled { get; set; }

        public static bool IsDisabled { get; set; }

        /// <summary>
        /// The folder of a run's trace files: the output directory, in a sub-folder named for the
        /// test-automation session when the project has one. The folder is created.
        /// </summary>
        public static string GetTestSessionName(Project project)
        {
            string folder = Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.OutputDir;
            string sessionName = project.TargetComputer[0].TargetProcess[0].Advanced.TestAutomation?.SessionName;
            if (!string.IsNullOrEmpty(sessionName))
                folder = Path.Combine(folder, sessionName);
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// The process a collector runs in.
        /// </summary>
        public class CollectorSource
        {
            public Process Process;
        }
    }

    /// <summary>
    /// Ties the agent's sessions to the agent: what a session traces, where its states go, and
    /// its removal when its connection ends.
    /// </summary>
    public class TraceConnector : ConnectorHub
    {
        public class TargetInfo
        {
            /// <summary>
            /// The project's target: a process name, a process id, or "name_pid".
            /// </summary>
            public string ProcessName;
        }

        public class OutputSettings
        {
            /// <summary>
            /// The agent's end of the protocol, and the client that sent the session.
            /// </summary>
            public AgentCommunicator Link;
            public EndPoint Client;
        }

        public void DestroyConnectionTriggered(CollectorSession session)
        {
            ProcessRegistry.Remove(session);
        }
    }
}
