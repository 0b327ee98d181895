using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace SpeedTrace.Tests
{
    /// <summary>Starts a program of out/ under Mono, as the README does, and gathers what it prints.</summary>
    internal static class Programs
    {
        internal static readonly string OutDir = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// How long a test waits for what a program it started does (its answer, window, output or end):
        /// enough for a first start of Mono and WinForms on a new, loaded machine.
        /// </summary>
        internal static readonly TimeSpan Bound = TimeSpan.FromMinutes(3);

        internal static (int ExitCode, string Output) Run(string exe, string arguments, Action<ProcessStartInfo> setUp = null)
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
                var output = process.StandardOutput.ReadToEndAsync();
                if (!process.WaitForExit((int)Bound.TotalMilliseconds))
                {
                    process.Kill();
                    throw new TimeoutException(exe + " " + arguments + " did not end within " + Bound.TotalSeconds + " s");
                }
                return (process.ExitCode, output.Result + error.Result);
            }
        }

        /// <summary>Waits until the condition holds; past the bound it fails, naming the step that did not happen.</summary>
        internal static void WaitUntil(Func<bool> condition, string step)
        {
            var clock = Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.Elapsed > Bound)
                    throw new TimeoutException(step + ": not within " + Bound.TotalSeconds + " s");
                Thread.Sleep(100);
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
