using System.Collections.Generic;
using System.Linq;
using System.Net;
using TraceSession = ProcessMonitoring.CollectorSession;

namespace Pelreza.SpeedTrace.TraceAgent
{
    /// <summary>
    /// The agent's sessions, one per traced process, and the client that last made itself known.
    /// </summary>
    public static class ProcessRegistry
    {
        internal static readonly List<TraceSession> Sessions = new List<TraceSession>();

        /// <summary>
        /// Where states go whose session has no client of its own.
        /// </summary>
        public static EndPoint ClientEndPoint { get; private set; }

        public static void SetClientEndPoint(EndPoint endPoint)
        {
            ClientEndPoint = endPoint;
        }

        /// <summary>
        /// The session with that session id, else the one tracing the process with that id.
        /// </summary>
        public static TraceSession Find(long id)
        {
            lock (Sessions)
                return Sessions.FirstOrDefault(s => s.SessionId == id) ?? Sessions.FirstOrDefault(s => s.Collector != null && s.Collector.ProcessId == id);
        }

        internal static void Add(TraceSession session)
        {
            lock (Sessions)
                Sessions.Add(session);
        }

        internal static void Remove(TraceSession session)
        {
            lock (Sessions)
                Sessions.Remove(session);
        }

        internal static List<TraceSession> All()
        {
            lock (Sessions)
                return new List<TraceSession>(Sessions);
        }
    }
}
