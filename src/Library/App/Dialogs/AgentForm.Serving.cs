using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.Recording;
using Pelreza.SpeedTrace.TraceAgent;
using Pelreza.SpeedTrace.TraceAgent.Configuration;
using Pelreza.SpeedTrace.TraceAgent.RemoteObject;
using ProcessMonitoring;
using TraceSession = ProcessMonitoring.CollectorSession;

namespace App.Dialogs
{
    /// <summary>
    /// The trace agent: it serves the agent port of this machine's configuration, takes the
    /// clients' sessions, attaches them to their processes and drives their collectors.
    /// </summary>
    public partial class AgentForm
    {
        /// <summary>
        /// The port a configuration without one gives the agent.
        /// </summary>
        public const int DefaultPort = 33334;

        // the last "alive" of a client, the last configuration name a client gave, and the block
        // size of data transfers
        private DateTime lastAliveTime;
        private string configName;
        private uint blockSize = 10;

        private readonly ClientLink link;
        private readonly TraceConnector connector = new TraceConnector();
        private readonly System.Threading.Timer watch;

        public AgentForm() : this(ReadPort())
        {
        }

        public AgentForm(int port)
        {
            ShowInTaskbar = false;
            Text = "TraceAgent";
            link = new ClientLink(port);
            link.AddMessageListener(typeof(string), OnRequest);
            link.AddMessageListener(typeof(StringClass), OnRequest);
            watch = new System.Threading.Timer(Watch, null, 100, 100);
        }

        /// <summary>
        /// The port of SpeedTraceConfiguration.xml, beside the agent or in its working folder.
        /// </summary>
        public static int ReadPort()
        {
            string path = Pelreza.SpeedTrace.Recording.SpeedTraceConfiguration.GetBestPath("SpeedTraceConfiguration.xml");
            return path == null ? DefaultPort : TraceAgentConfigurationConverter.LoadTraceAgentConfiguration(path).Port;
        }

        private void OnRequest(AgentCommunicator com, AgentCommunicator.ReceivedInfo info)
        {
            var channel = new ClientLink.Channel(info);
            var config = info._objectReceived as StringClass;
            string cmd = info._objectReceived.ToString().Split('$')[0];
            if (config != null)
                ReceiveConfig(channel, config);
            else if (cmd == "GetClr4Processes")
                channel.SendDatagram(ListClr4Processes());
            else if (cmd == "ListWebSites")
                channel.SendDatagram(ConfigLoader.ListWebSites());
            else if (cmd == "ListAppPools")
                channel.SendDatagram(ConfigLoader.ListAppPools());
            else
                SockMachine(link, channel);
        }

        /// <summary>
        /// A client's project becomes a session, answered with "configOK$id"; it waits for its
        /// process. A project that can't be read is answered with "configNotOK$0$reason".
        /// </summary>
        private void ReceiveConfig(ClientLink.Channel channel, StringClass config)
        {
            try
            {
                var project = (Project)new XmlSerializer(typeof(Project)).Deserialize(new StringReader(config.content));
                var target = new TraceConnector.TargetInfo { ProcessName = project.TargetComputer[0].TargetProcess[0].Name };
                var output = new TraceConnector.OutputSettings { Link = link, Client = channel.client.RemoteEndPoint };
                var session = new TraceSession(target, output) { Connector = connector, ArrivalTime = DateTime.Now };
                session.Configuration = new ConfigurationXPT(project);
                session.Friends = new List<TraceSession> { session };
                ProcessRegistry.Add(session);
                WriteTrace("session " + session.Key + " for " + target.ProcessName);
                channel.SendDatagram(Msg.s_ConfigOK + "$" + session.Key);
            }
            catch (Exception e)
            {
                channel.SendDatagram(Msg.s_ConfigNotOK + "$0$" + e.Message);
            }
        }

        /// <summary>
        /// The processes of this machine that run the CLR, under a header.
        /// </summary>
        private static string ListClr4Processes()
        {
            var table = new StringBuilder(ClrProcessInfo.GetHeaderInfo()).Append('\n');
            foreach (Process process in Process.GetProcesses())
            {
                try
                {
                    ProcessModule clr = process.Modules.Cast<ProcessModule>().FirstOrDefault(m =>
                        string.Equals(m.ModuleName, "clr.dll", StringComparison.OrdinalIgnoreCase) || string.Equals(m.ModuleName, "mscorlib.dll", StringComparison.OrdinalIgnoreCase));
                    if (clr == null)
                        continue;
                    table.Append(new ClrProcessInfo
                    {
                        Machine = Environment.MachineName,
                        ProcessId = process.Id,
                        Platform = NativeMethods.Is64BitProcess(process.Handle) ? "x64" : "x86",
                        Runtime = clr.FileVersionInfo.FileVersion,
                        Name = process.ProcessName,
                        StartTime = process.StartTime.ToString("s"),
                        Exe = process.MainModule.ModuleName
                    }).Append('\n');
                }
                catch (Exception)
                {
                    // a process that ended, or one this user may not read
                }
            }
            return table.ToString();
        }

        /// <summary>
        /// Attaches waiting sessions to their processes and passes on what their collectors report.
        /// </summary>
        private void Watch(object state)
        {
            foreach (TraceSession session in ProcessRegistry.All())
            {
                if (!Monitor.TryEnter(session))
                    continue;
                try
                {
                    Pelreza.SpeedTrace.TraceAgent.Collector.TraceState collectorState;
                    if (session.Collector == null)
                        TryAttach(session);
                    else if (session.Collector.HasStateChanged(out collectorState))
                        session.OnCollectorTraceStateHandler(null, collectorState);
                }
                catch (Exception e)
                {
                    LogSessionMessage(session, e.Message);
                    ProcessRegistry.Remove(session);
                }
                finally
                {
                    Monitor.Exit(session);
                }
            }
        }

        private void TryAttach(TraceSession session)
        {
            Process process = FindTarget(session.Project.TargetComputer[0].TargetProcess[0].Name);
            if (process == null)
                return;
            var collector = new Pelreza.SpeedTrace.TraceAgent.Collector(new ConnectorHub.CollectorSource { Process = process });
            if (!session.Attach(collector))
                throw new InvalidOperationException("Can't attach to process " + process.Id);
            var snapshot = new Snapshot();
            session.StartSession(!session.Project.AttachToProcess, ref snapshot);
            if (!collector.AttachProfiler())
                throw new InvalidOperationException("Process " + process.Id + " has ended");
            if (session.Project.TargetComputer[0].TargetProcess[0].Trigger.Start.Arming.Immediate)
                collector.SetCollectorState(Pelreza.SpeedTrace.TraceAgent.Collector.TraceState.Recording);
        }

        /// <summary>
        /// A process by id, by "name_id" as the clients' process list names it, or by name.
        /// </summary>
        private static Process FindTarget(string name)
        {
            int id;
            string idText = name.Substring(name.LastIndexOf('_') + 1);
            try
            {
                if (int.TryParse(idText, out id))
                    return Process.GetProcessById(id);
            }
            catch (ArgumentException)
            {
                return null;
            }
            return Process.GetProcessesByName(Path.GetFileNameWithoutExtension(name)).FirstOrDefault();
        }

        /// <summary>
        /// The session's processes the command is for: all of them for pid 0.
        /// </summary>
        private static List<TraceSession> Targets(TraceSession processInfoTotal, int pid)
        {
            if (processInfoTotal == null || processInfoTotal.Friends == null)
                return new List<TraceSession>();
            lock (processInfoTotal.Friends)
                return processInfoTotal.Friends.Where(s => pid == 0 || (s.Collector != null && s.Collector.ProcessId == pid)).ToList();
        }

        private void StartProcessInfo(TraceSession processInfoTotal, ClientLink.Channel session, int rId)
        {
            foreach (TraceSession target in Targets(processInfoTotal, rId))
            {
                target.StartRecordTime = DateTime.Now;
                target.Collector?.SetCollectorState(Pelreza.SpeedTrace.TraceAgent.Collector.TraceState.Recording);
            }
            session.SendDatagram(new UDP_Ack());
        }

        private void StopProcessInfo(TraceSession processInfoTotal, ClientLink.Channel session, int rId)
        {
            List<TraceSession> targets = Targets(processInfoTotal, rId);
            foreach (TraceSession target in targets)
                target.RecordStartStop(session);
            if (targets.Count == 0)
                session.SendDatagram(new UDP_Ack());
        }

        private void ClearProcessInfo(TraceSession processInfoTotal, ClientLink.Channel session, int rId)
        {
            foreach (TraceSession target in Targets(processInfoTotal, rId))
            {
                Monitor.Enter(target);
                target.Detach();
            }
            session.SendDatagram(new UDP_Ack());
        }

        /// <summary>
        /// Detaches every session and ends the agent once the client has its answer.
        /// </summary>
        private void SelfTermination(TraceSession processInfoTotal, ClientLink.Channel session)
        {
            ConnectorHub.Canceled = true;
            watch.Dispose();
            foreach (TraceSession target in ProcessRegistry.All())
            {
                Monitor.Enter(target);
                target.Detach();
            }
            session.SendDatagram(new UDP_Ack());
            WriteTrace("agent ends");
            Environment.Exit(0);
        }

        private void RequestState(TraceSession processInfoTotal, ClientLink.Channel session)
        {
            var state = new UDP_RSState(processInfoTotal?.SessionId ?? 0, processInfoTotal?.Friends?.Count ?? 0);
            if (processInfoTotal?.Collector != null)
            {
                state.RemoteServerState = (Msg.EnumState)(int)processInfoTotal.Collector.State;
                state.ProcessID = (uint)processInfoTotal.Collector.ProcessId;
                state.ProcessName = processInfoTotal.Collector.ProcessName;
                state.TraceFile = processInfoTotal.Collector.TraceFileName;
            }
            session.SendDatagram(state);
        }

        private void RequestConfigName(TraceSession processInfoTotal, ClientLink.Channel session)
        {
            session.SendDatagram(configName ?? "");
        }

        /// <summary>
        /// The agent's clock and memory, for clients that relate trace times to their own.
        /// </summary>
        private void MemoryInfo(ClientLink.Channel session)
        {
            session.SendDatagram(new UDP_MemoryInfo
            {
                LpFrequency = Stopwatch.Frequency,
                LpPerformanceCount = SpeedTraceDataWrapper.Utilities.RDTSC(),
                SynchroTime = DateTime.Now,
                MemoryUsed = (int)(GC.GetTotalMemory(false) / (1024 * 1024)),
                ProcessID = (uint)Process.GetCurrentProcess().Id
            });
        }

        private void LogSessionMessage(TraceSession processInfoTotal, string message)
        {
            WriteTrace(message);
        }

        private void WriteTrace(string message)
        {
            Trace.WriteLine(message);
        }
    }
}
