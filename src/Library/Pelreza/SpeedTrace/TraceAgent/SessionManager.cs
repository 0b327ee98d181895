using System.Collections.Generic;
using System.Linq;
using System.Text;
using TraceSession = ProcessMonitoring.CollectorSession;

namespace Pelreza.SpeedTrace.TraceAgent
{
    /// <summary>
    /// The agent's sessions by name and by state: active ones trace a process, pending ones
    /// still wait for theirs.
    /// </summary>
    public static class SessionManager
    {
        /// <summary>
        /// The session with that test-automation session name or session id.
        /// </summary>
        public static TraceSession Find(string name)
        {
            return ProcessRegistry.All().FirstOrDefault(s => s.TestSessionName == name || s.Key == name);
        }

        public static List<TraceSession> GetActiveSessions()
        {
            return ProcessRegistry.All().Where(s => s.Collector != null).ToList();
        }

        public static List<TraceSession> GetPendingSessions()
        {
            return ProcessRegistry.All().Where(s => s.Collector == null).ToList();
        }

        /// <summary>
        /// One tab-separated line per session: id, output, process and state, under a header.
        /// </summary>
        public static string GetSummary()
        {
            var summary = new StringBuilder("SessionId\tOutput\tProcess\tState\n");
            foreach (TraceSession session in ProcessRegistry.All())
            {
                summary.Append(session.Key).Append('\t').Append(session.ProcessRunInfoTotal).Append('\t')
                    .Append(session.Collector?.ProcessId).Append('\t').Append(session.Collector?.State).Append('\n');
            }
            return summary.ToString();
        }
    }
}
