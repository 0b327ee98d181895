using System;
using System.Diagnostics;
using System.IO;

namespace SpeedTrace.Tests
{
    /// <summary>Starts a program of out/ under Mono, as the README does, and gathers what it prints.</summary>
    internal static class Programs
    {
        internal static readonly string OutDir = AppDomain.CurrentDomain.BaseDirectory;

        internal static (int ExitCode, string Output) Run(string exe, string arguments, Action<ProcessStartInfo> setUp = null, int timeoutMs = 60000)
        {
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(OutDir, exe) + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = OutDir,
            };
            setUp?.Invoke(info);
            using (var process = Process.Start(info))
            {
                var error = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                if (!process.WaitForExit(timeoutMs))
                {
                    process.Kill();
                    throw new TimeoutException(exe + " did not end");
                }
                return (process.ExitCode, output + error.Result);
            }
        }

        /// <summary>The titles of the windows on the display (the tests run under xvfb-run).</summary>
        internal static string WindowTitles()
        {
            var info = new ProcessStartInfo("xwininfo", "-root -tree") { UseShellExecute = false, RedirectStandardOutput = true };
            using (var process = Process.Start(info))
                return process.StandardOutput.ReadToEnd();
        }
    }
}
