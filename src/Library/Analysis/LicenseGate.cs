using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Analysis
{
    /// <summary>
    /// One analyzer at a time: a second start that names no snapshot to open leaves it to the analyzer
    /// that runs already (Program brings that one to the front); one that names a snapshot opens it.
    /// </summary>
    internal static class LicenseGate
    {
        /// <summary>Another analyzer (this program, another process) runs.</summary>
        public static bool StartedInTimelineMode
        {
            get
            {
                Process current = Process.GetCurrentProcess();
                return Process.GetProcessesByName(current.ProcessName).Any(p => p.Id != current.Id);
            }
        }

        /// <summary>The command line names a snapshot file, which this start opens itself.</summary>
        public static bool SaveToSnapshotFile()
        {
            string[] args = Environment.GetCommandLineArgs();
            return args.Length > 1 && File.Exists(args[1].Split(';')[0].Split('|')[0].Trim('"'));
        }
    }
}
