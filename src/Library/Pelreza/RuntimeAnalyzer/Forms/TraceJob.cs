using System;

namespace Pelreza.RuntimeAnalyzer.Forms
{
    /// <summary>
    /// A wait for processes to profile: the name (and arguments) of the program whose next starts are
    /// taken, and how many of them; RtaConnector counts the processes taken.
    /// </summary>
    public class TraceJob
    {
        /// <summary>When the last job was created (MinValue: none running).</summary>
        public static DateTime LastJobTime { get; set; } = DateTime.MinValue;

        public string ProcessName { get; set; }

        public string Arguments { get; set; }

        public int NumberOfProcesses { get; set; } = 1;

        public int ProcessesTaken { get; set; }

        public DateTime Created { get; set; } = DateTime.Now;

        public bool IsComplete => ProcessesTaken >= Math.Max(1, NumberOfProcesses);
    }

    /// <summary>A process of a job that gets a session of its own (a further process of a job that waits for several).</summary>
    public class ExtendedTraceJob : TraceJob
    {
        public int Pid { get; set; }
    }
}
