using System;
using System.Diagnostics;
using velnotec.SpeedTrace.Analysis;

namespace velnotec.SpeedTrace.Recording
{
    /// <summary>
    /// Represents an attached process that has a trace session attached.
    /// </summary>
    public class SingleTraceSession
    {
        /// <summary>
        /// Identifier the agent reports for this process in its state messages; kept from
        /// construction and not read anywhere in this class.
        /// </summary>
        long objectCode;
        internal SingleTraceSession(long objectCode)
    	{
            this.objectCode = objectCode;
        }

        /// <summary>
        /// The process id of this process
        /// </summary>
        public long ProcessID;

        /// <summary>
        /// Cached after the first successful lookup, so a process that exits and whose id gets
        /// reused would still map to the cached object.
        /// </summary>
        Process process;
        /// <summary>
        /// The <cref>System.Diagnostics.Process</cref> that this session is attached to.
        /// </summary>
        internal Process Process
        {
            get
            {
                // The lookup is local to this machine, so a remote session's id can resolve to an
                // unrelated local process or to none.
                try
                {
                    if (process != null)
                        return process;
                    // The long id is narrowed to int because GetProcessById only takes an int.
                    process = Process.GetProcessById((int)ProcessID);
                    return process;
                }
                catch
                {
                    // The process could turn out to be zombie process
                    // in which case it throws exception when we try to
                    // retrieve the "zombie's" process object.
                    // we then ignore the exception and return null
                    return null;
                }
            }
        }

        /// <summary>
        /// State of tracing of the process
        /// </summary>
        public enum TraceStates { NotStarted, Attached, Waiting, Recording, Stopped, Detached, Error, SaveToDiskState, TraceFileSaved };
        /// <summary>
        /// Arguments that were passed on to this process during startup.
        /// </summary>
        public string ProcessArguments;

        /// <summary>
        /// Name of the trace output file, if the process is recording.
        /// </summary>
        public string TraceFileName;

        /// <summary>
        /// Name of the process.
        /// </summary>
        public string ProcessName;

        /// <summary>
        /// Current trace state of this process.
        /// </summary>
        public TraceStates TraceState;

        /// <summary>
        /// Represents the total CPU time consumed by this process.
        /// </summary>
        public double CpuTime
        {
            // Process can return null for an exited process, and then this getter
            // returns 0 instead of a value.
            get
            {
                Process p = Process;
                if (p == null)
                    return 0;
                try
                {
                    // Refresh is needed because Process caches its counters; without it repeated reads
                    // would return the first value.
                    p.Refresh();
                    return p.TotalProcessorTime.TotalMilliseconds;
                }
                catch (InvalidOperationException)
                {
                    return 0;
                }
            }
        }
    }
}
