using System;
using System.Collections.Generic;
using System.Diagnostics;
using Pelreza.SpeedTrace.Agent.Tracing.DataProvider;

namespace ProcessMonitoring
{
    /// <summary>
    /// When a session's start began and in which state its collector was then.
    /// </summary>
    public class TraceStatus
    {
        public TraceStatus(Pelreza.SpeedTrace.TraceAgent.Collector.TraceState state)
        {
            State = state;
        }

        public DateTime Time { get; } = DateTime.Now;

        public Pelreza.SpeedTrace.TraceAgent.Collector.TraceState State { get; }
    }

    /// <summary>
    /// The messages a session posts about its trace, with their times.
    /// </summary>
    public class TraceStatistics
    {
        public List<string> Messages { get; } = new List<string>();

        public void PostSharedMemoryInfo(string message)
        {
            Messages.Add(DateTime.Now.ToString("HH:mm:ss.fff ") + message);
            Trace.WriteLine(message);
        }
    }

    /// <summary>
    /// The data providers the agent runs itself, by provider type; a type without one here is run
    /// by the data-provider host.
    /// </summary>
    public class TraceHooks
    {
        private readonly Dictionary<string, Hook> hooks;

        public TraceHooks(Dictionary<string, Hook> hooks)
        {
            this.hooks = hooks ?? new Dictionary<string, Hook>();
        }

        public Hook GetProvider(string providerType)
        {
            Hook hook;
            hooks.TryGetValue(providerType, out hook);
            return hook;
        }

        /// <summary>
        /// A data provider of one traced process.
        /// </summary>
        public class Hook
        {
            private readonly IDataProvider provider;
            private readonly int processId;

            public Hook(IDataProvider provider, int processId)
            {
                this.provider = provider;
                this.processId = processId;
            }

            public void Run(byte[] configuration)
            {
                provider.Initialize(processId, new System.IO.MemoryStream(configuration));
                provider.StartTracing();
            }
        }
    }

    /// <summary>
    /// The lock all sessions share.
    /// </summary>
    public class SyncRoot
    {
    }
}
