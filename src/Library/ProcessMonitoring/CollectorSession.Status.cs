using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.TraceAgent.Configuration;
using Pelreza.SpeedTrace.TraceAgent.RemoteObject;
using SpeedTraceCollector = Pelreza.SpeedTrace.TraceAgent.Collector;

namespace ProcessMonitoring
{
    /// <summary>
    /// The rest of the agent's session of one traced process: its identity and output, the kind
    /// of its target, and the states it reports to the client that sent it.
    /// </summary>
    public partial class CollectorSession
    {
        private readonly object stateLock = new object();
        private Msg.EnumState lastReportedState = (Msg.EnumState)(-1);
        private string lastMessage;
        private bool traceFetched;

        public long SessionId { get; private set; }

        /// <summary>
        /// The session's key for the agent's clients: its id.
        /// </summary>
        public string Key
        {
            get { return SessionId.ToString(); }
        }

        /// <summary>
        /// The trace file the collector saves to, and the base of its other output files.
        /// </summary>
        public string OutputPath
        {
            get { return SaveToDiskFileNamePattern; }
        }

        public string ProcessRunInfoTotal
        {
            get { return OutputPath; }
        }

        /// <summary>
        /// 1 once the recording's trace was fetched, else 0.
        /// </summary>
        public double Progress
        {
            get { return traceFetched ? 1.0 : 0.0; }
        }

        public PerformanceSnapshot Metrics
        {
            get { return CurrentPerformance; }
        }

        public long GetLineCount()
        {
            return Collector == null ? 0 : Collector.GetTraceCount();
        }

        public string GetDetails(string runInfo)
        {
            return string.Format("{0}\t{1} samples\t{2}", Collector?.State, GetLineCount(), runInfo);
        }

        /// <summary>
        /// Ends the session's tracing of its process; the caller holds the session's monitor,
        /// which this leaves.
        /// </summary>
        public void Detach()
        {
            CleanupBeingAttached();
        }

        public ProgressItem BeginProgress(string text)
        {
            return new ProgressItem(text);
        }

        private static bool IsNativeTarget(ProjectTargetComputerTargetProcess target)
        {
            return target.Advanced.TraceUnmanagedCode != null && target.Advanced.TraceUnmanagedCode.Enabled;
        }

        private static bool IsManagedTarget(ProjectTargetComputerTargetProcess target)
        {
            return ConfigurationXPT.HasMemorySettings(target);
        }

        private static bool IsIsolatedOrTestLeakProject(ProjectTargetComputerTargetProcess target)
        {
            return target.Memory != null && target.Memory.EnableGCRootTracking;
        }

        /// <summary>
        /// A start that waits for a wakeup time.
        /// </summary>
        private static bool HasValidTriggerSchedule(ProjectTargetComputerTargetProcess target)
        {
            return target.Trigger.Start.WakeupTime != null && target.Trigger.Start.WakeupTime.Value > 0;
        }

        private TraceStatus CreateStatus()
        {
            return new TraceStatus(Collector == null ? SpeedTraceCollector.TraceState.NotStarted : Collector.State);
        }

        /// <summary>
        /// A launched target is started suspended by the SpeedTrace service; it goes on here.
        /// </summary>
        private void TraceWorker()
        {
            try
            {
                NtResumeProcess(Process.Handle);
            }
            catch (Exception e)
            {
                LogError(e.Message);
            }
        }

        private static Msg.EnumState ConvertToListener(SpeedTraceCollector.TraceState state)
        {
            return (Msg.EnumState)(int)state;
        }

        public void HandleCollectorStateChanged(SpeedTraceCollector.TraceState state)
        {
            HandleCollectorStateChanged(ConvertToListener(state));
        }

        /// <summary>
        /// Tells the session's client of a new state. TransitionFetching hands over the trace the
        /// collector saved, once per recording: the client hears that it is saved, and where.
        /// </summary>
        public void HandleCollectorStateChanged(Msg.EnumState state)
        {
            lock (stateLock)
            {
                if (state == Msg.EnumState.TransitionFetching)
                {
                    string traceFile = Collector?.TraceFileName;
                    if (traceFetched || traceFile == null || !File.Exists(traceFile))
                        return;
                    traceFetched = true;
                    SendState(Msg.EnumState.STATE_TRACE_SAVE_START, null);
                    SendState(Msg.EnumState.STATE_TRACE_SAVED, traceFile);
                    return;
                }
                if (state == lastReportedState)
                    return;
                if (state == Msg.EnumState.SERVER_STATE_RECORDING)
                    traceFetched = false;
                lastReportedState = state;
                SendState(state, null);
            }
        }

        private void SendState(Msg.EnumState state, string traceFile)
        {
            var rsState = new UDP_RSState(SessionId, Friends == null ? 1 : Friends.Count)
            {
                RemoteServerState = state,
                ConfigActivity = Msg.EnumConfigActivity.Active,
                Message = lastMessage,
                TraceFile = traceFile,
                ProjectGUID = Project.GUID,
                ProcessID = Collector == null ? 0 : (uint)Collector.ProcessId,
                ProcessName = Collector == null ? "" : Collector.ProcessName,
                CommandLineArgs = Collector?.CommandLineArguments
            };
            EndPoint client = outputSettings.Client ?? Pelreza.SpeedTrace.TraceAgent.ProcessRegistry.ClientEndPoint;
            if (client == null)
                return;
            try
            {
                object ack;
                outputSettings.Link.SendMessageWaitResponse(client, rsState, out ack, 1000);
                lastMessage = null;
            }
            catch (Exception e)
            {
                LogError(e.Message);
            }
        }

        /// <summary>
        /// Keeps the collector's message for the next state the client hears of.
        /// </summary>
        private void SignalState(CollectorSession connection, SpeedTraceCollector.TraceState state, string logString)
        {
            lastMessage = logString;
            Log(string.Format("PID {0}: {1} {2}", Collector?.ProcessId, state, logString));
        }

        /// <summary>
        /// A recording ended: its trace is fetched from the collector.
        /// </summary>
        private void SignalTraceEnd()
        {
            HandleCollectorStateChanged(Msg.EnumState.TransitionFetching);
        }

        private void SignalEndTraceMessageArrived(string message)
        {
            Log(message);
        }

        /// <summary>
        /// Asks the collector to stop; no command of the session is left waiting.
        /// </summary>
        private bool DispatchAbortNow()
        {
            Collector.SetCollectorState(SpeedTraceCollector.TraceState.Stopped);
            return false;
        }

        private void clearAttachedState()
        {
            isAttached = false;
            attacher = null;
        }

        /// <summary>
        /// Ends the performance counters that sampled into the user marks.
        /// </summary>
        private void StopTracingUMTracePoints()
        {
            lock (syncObject)
            {
                foreach (PerformanceCounter counter in counterCache.Values)
                    counter.Dispose();
                counterCache.Clear();
            }
        }

        /// <summary>
        /// The number of bytes the collector has written to the trace file so far.
        /// </summary>
        private int GetTotalReceivedData(string outputPath)
        {
            return (int)new FileInfo(outputPath).Length;
        }

        private void RemoveTempFile(string path)
        {
            try
            {
                if (File.Exists(path))
                    File.Delete(path);
            }
            catch (IOException e)
            {
                LogError(e.Message);
            }
        }

        private void DeleteTempFile(string path)
        {
            RemoveTempFile(path);
        }

        private void Log(string message)
        {
            Trace.WriteLine(message);
        }

        private void LogError(string message)
        {
            Trace.WriteLine("ERROR: " + message);
        }
    }
}
