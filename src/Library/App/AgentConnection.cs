using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Pelreza.SpeedTrace.Recording;

namespace App
{
    /// <summary>
    /// The studio's session with the trace agent of this machine (started through the
    /// recording API): whether it runs, its status for the title, and the request to shut the
    /// studio down that the licence guard raises.
    /// </summary>
    public class AgentConnection
    {
        private readonly TraceLicenseGuard guard;

        public AgentConnection(TraceLicenseGuard guard, string agentName)
        {
            this.guard = guard;
            AgentName = agentName;
        }

        /// <summary>The platform of the agent ("x86" or "x64").</summary>
        public string AgentName { get; private set; }

        /// <summary>Raised with the agent's status text; empty when connected.</summary>
        public event WaitCallback StatusChanged;

        public event AgentShutdownHandler ShutdownRequested;

        /// <summary>Set from the command line when the environment was installed for the agent.</summary>
        public bool EnvironmentInstalled { get; set; }

        /// <summary>True while the licence is an evaluation.</summary>
        public bool IsEvaluation
        {
            get { return guard.IsAdvancedInstallerTrial; }
        }

        /// <summary>True while the agent process runs.</summary>
        public bool IsConnected(bool check)
        {
            string agent = Path.GetFileNameWithoutExtension(Pelreza.SpeedTrace.Recording.SpeedTraceConfiguration.TraceAgentPath ?? "");
            return agent.Length > 0 && Process.GetProcessesByName(agent).Length > 0;
        }

        /// <summary>Starts the agent when it does not run; the status tells the result.</summary>
        public bool Connect(bool showErrors)
        {
            TraceSession.EnsureTraceAgentRunning();
            bool connected = IsConnected(true);
            WaitCallback handler = StatusChanged;
            if (handler != null)
                handler(connected ? "" : "trace agent not running");
            if (!connected && showErrors)
                DiagnosticLog.ShowError("The trace agent could not be started.", AgentName);
            return connected;
        }

        /// <summary>Ends the agent and starts it anew.</summary>
        public bool Reconnect(bool showErrors)
        {
            TraceSession.ShutdownAgent();
            return Connect(showErrors);
        }

        public bool IsEnvironmentInstalled(bool check)
        {
            return EnvironmentInstalled || Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.IsInstalledVersion;
        }

        /// <summary>True when an analysis may start: the agent runs and the licence is granted.</summary>
        public bool WaitForAnalysisToStart(bool showErrors)
        {
            return Connect(showErrors) && guard.CheckLicense();
        }

        internal void RequestShutdown(bool force)
        {
            AgentShutdownHandler handler = ShutdownRequested;
            if (handler != null)
                handler(this, force);
        }
    }
}
