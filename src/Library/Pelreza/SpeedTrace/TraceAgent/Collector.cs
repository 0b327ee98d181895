using System;
using System.Diagnostics;
using System.IO;
using ProcessMonitoring;
using SpeedTraceDataWrapper;

namespace Pelreza.SpeedTrace.TraceAgent
{
    /// <summary>
    /// The agent's view of the profiler collector in one traced process: the process, the names
    /// of the shared memory and pipe it is reached by, and its state, which the agent requests
    /// and the collector reports through the shared memory.
    /// </summary>
    public class Collector
    {
        /// <summary>
        /// The values are those of Msg.EnumState, the states the agent reports to its clients.
        /// </summary>
        public enum TraceState
        {
            NotStarted = 0,
            Attached = 1,
            Waiting = 2,
            Recording = 3,
            Stopped = 4,
            Detached = 5,
            Error = 6,
            SaveToDiskState = 7,
            TraceFileSaved = 8,
            Instrumentation = 11,
            FetchingHeap = 13
        }

        private TraceState reportedState;

        public Collector(ConnectorHub.CollectorSource source)
        {
            Process process = source.Process;
            ProcessId = process.Id;
            ProcessName = process.ProcessName;
            PlatformID = NativeMethods.Is64BitProcess(process.Handle) ? 64 : 32;
            CommandLineArguments = ReadCommandLine(process.Id);
            SharedMemoryName = "SpeedTrace_" + process.Id + "_" + DateTime.Now.Ticks;
            PipeName = SharedMemoryName + "_pipe";
        }

        public long ProcessId { get; private set; }

        public string ProcessName { get; private set; }

        public int PlatformID { get; private set; }

        public string CommandLineArguments { get; private set; }

        public string SharedMemoryName { get; private set; }

        public string PipeName { get; private set; }

        public PipeClient ClientConnection { get; set; }

        public SharedMemoryAccessEx ShMemAccess { get; set; }

        public TraceState State { get; set; }

        /// <summary>
        /// The file the collector saved its last recording to, if any.
        /// </summary>
        public string TraceFileName
        {
            get { return ShMemAccess?.SavedTraceFile; }
        }

        /// <summary>
        /// Loads the collector into the process; it then works on this collector's shared memory.
        /// </summary>
        public bool AttachProfiler()
        {
            return ShMemAccess.AttachProfiler((int)ProcessId);
        }

        public void SetCollectorState(TraceState state)
        {
            ShMemAccess?.RequestState((int)state);
        }

        /// <summary>
        /// True when the collector reports another state than it last did; State is then that
        /// state.
        /// </summary>
        public bool HasStateChanged(out TraceState state)
        {
            state = ShMemAccess == null ? reportedState : (TraceState)ShMemAccess.CollectorState;
            if (state == reportedState)
                return false;
            reportedState = State = state;
            return true;
        }

        public void GetDebugBlock(ref bool clearOutput, uint maxLines, ref string[] debugStrings)
        {
            debugStrings = ShMemAccess?.ReadDebugLines(clearOutput, maxLines) ?? new string[0];
        }

        public uint GetDebugTextLinesIPT()
        {
            return ShMemAccess?.DebugLineCount ?? 0;
        }

        public uint GetMethodCount()
        {
            return ShMemAccess?.MethodCount ?? 0;
        }

        public uint GetTraceCount()
        {
            return ShMemAccess?.TraceCount ?? 0;
        }

        private static string ReadCommandLine(int processId)
        {
            try
            {
                return File.ReadAllText("/proc/" + processId + "/cmdline").Replace('\0', ' ').Trim();
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
