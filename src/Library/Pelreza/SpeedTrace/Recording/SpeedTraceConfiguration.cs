/*
 * Resolves the trace agent executable and forwards the app and output directories from the
 * Migration configuration. TraceAgentPath asks GetBestPath for the 64-bit and 32-bit agents, falls
 * back to AppDir when neither is found, and prefers the 64-bit file whenever it exists.
 */
using Pelreza.SpeedTrace.Migration;
using System;
using System.Reflection;

namespace Pelreza.SpeedTrace.Recording
{
    public static class SpeedTraceConfiguration
    {

        public static string AppDir
        {
            get
            {
                return Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.AppDir;
            }
        }

        public static string OutputDirectory {
            get
            {
                return Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.OutputDir;
            }
        }

        public static string TraceAgentPath
        {
            get
            {
                var x64Path = GetBestPath("TraceAgent64.exe");
                var x86Path = GetBestPath("TraceAgent.exe");
                // The fallback applies only when both lookups fail; if just one is found, the
                // other stays null.
                if (string.IsNullOrEmpty(x86Path) && string.IsNullOrEmpty(x64Path))
                {
                    x86Path = System.IO.Path.Combine(AppDir, "TraceAgent.exe");
                    x64Path = System.IO.Path.Combine(AppDir, "TraceAgent64.exe");
                }
                // Example: if only TraceAgent.exe sits beside the entry assembly, x64Path is null,
                // File.Exists is false, and the x86 path is returned.
                if (System.IO.File.Exists(x64Path))
                    return x64Path;
                return x86Path;
            }
        }

        /// <summary>
        /// Tries the entry assembly's directory, then the current directory, returning null if
        /// neither holds the file; errors in either step are swallowed so the next is tried.
        /// </summary>
        internal static string GetBestPath(string fileName)
        {
            try
            {
                var potential = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), fileName);
                if (System.IO.File.Exists(potential))
                {
                    return potential;
                }
            }
            catch (Exception exc)
            {

            }
            try
            {
                var potential = System.IO.Path.Combine(Environment.CurrentDirectory, fileName);
                if (System.IO.File.Exists(potential))
                {
                    return potential;
                }
            }
            catch (Exception exc)
            {

            }
            return null;
        }
    }
}
