// Stand-in for the entry point of SpeedTrace's instrumentation tool (Pelreza.SpeedTrace.Instrument.exe, class
// Instrument): the tool rewrites a module's IL to add the profiler's probes, an engine this repository doesn't hold.
// The Runtime Analyzer runs it in-process to "pre-JIT/instrument" selected modules (TreeResultControl). The stand-in
// changes no module: it writes to the log file named by /logfile="..." (if any) that the module was left as it is,
// and returns 1.
using System;
using System.IO;
using System.Linq;

namespace Pelreza.SpeedTrace.Instrument
{
    public static class Instrument
    {
        /// <summary>Set by callers that run the tool inside their own process (no exit, no console).</summary>
        public static bool InProc { get; set; }

        public static int Main(string[] args)
        {
            args = args ?? new string[0];
            string module = args.FirstOrDefault(a => !a.TrimStart().StartsWith("/")) ?? string.Empty;
            string logArg = args.Select(a => a.Trim()).FirstOrDefault(a => a.StartsWith("/logfile=", StringComparison.OrdinalIgnoreCase));
            if (logArg != null)
            {
                string logFile = logArg.Substring("/logfile=".Length).Trim('"');
                try
                {
                    File.AppendAllText(logFile, DateTime.Now.ToString("s") + " " + module
                        + ": not instrumented (the instrumentation tool is not part of this build)" + Environment.NewLine);
                }
                catch (Exception)
                {
                }
            }
            return 1;
        }
    }
}
