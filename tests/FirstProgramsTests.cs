using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

namespace SpeedTrace.Tests
{
    public class CallUrl2Tests
    {
        [Fact]
        public void WithoutAnAddressItPrintsItsUsage()
        {
            var (code, output) = Programs.Run("CallUrl2.exe", "");
            Assert.Equal(0, code);
            Assert.Contains("Usage: CallUrl.exe <URL>", output);
        }

        [Fact]
        public void AnAddressTheShellCannotOpenGoesToTheFallbackBrowser()
        {
            // No handler registered for http here, so the code falls back to "iexplore" with the
            // address as its argument: a recording iexplore on PATH takes that call.
            string bin = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "callurl2-" + Guid.NewGuid())).FullName;
            string received = Path.Combine(bin, "received");
            File.WriteAllText(Path.Combine(bin, "iexplore"), "#!/bin/sh\necho \"$@\" > '" + received + "'\n");
            Process.Start("chmod", "+x " + Path.Combine(bin, "iexplore")).WaitForExit();

            var (code, output) = Programs.Run("CallUrl2.exe", "http://localhost/start",
                info => info.EnvironmentVariables["PATH"] = bin + ":" + Environment.GetEnvironmentVariable("PATH"));

            Programs.WaitUntil(() => File.Exists(received) && File.ReadAllText(received).Length > 0, "the fallback browser receiving the address");
            Assert.Equal("http://localhost/start", File.ReadAllText(received).Trim());
            Assert.DoesNotContain("could not be called", output);
        }

        [Fact]
        public void WhenNoBrowserStartsItSaysSo()
        {
            var (code, output) = Programs.Run("CallUrl2.exe", "http://localhost/start",
                info => info.EnvironmentVariables["PATH"] = "/nonexistent");
            Assert.Contains("The Url of your application could not be called.", output);
        }
    }

    public class ClockSkewProbeTests
    {
        static readonly Regex Reading = new Regex(@"^(\d+) : ([0-9A-F]{16})( -- Elapsed: [0-9A-F]{16} -- Backwards!!!)?$", RegexOptions.Multiline);

        [Fact]
        public void FromItsStartItPrintsUnpinnedReadingsOfRealProcessors()
        {
            // The program reads for a minute per mode; its first batch shows the unpinned mode.
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(Programs.OutDir, "ClockSkewProbe.exe") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            var lines = new System.Text.StringBuilder();
            int count = 0;
            using (var process = Process.Start(info))
            {
                process.OutputDataReceived += (sender, e) => { lock (lines) { lines.AppendLine(e.Data); count++; } };
                process.BeginOutputReadLine();
                try
                {
                    // two header lines, then a first batch of ten readings per processor
                    Programs.WaitUntil(() => { lock (lines) return count >= 2 + 10 * Environment.ProcessorCount; },
                        "ClockSkewProbe printing its headers and first batch of readings");
                }
                finally
                {
                    process.Kill();
                }
            }
            string output;
            lock (lines) output = lines.ToString();
            Assert.StartsWith("setProcessAffinity: False", output);
            Assert.Contains("Iteration #0", output);
            var readings = Reading.Matches(output).Cast<Match>().ToList();
            Assert.True(readings.Count >= 10 * Environment.ProcessorCount);
            Assert.All(readings, m => Assert.InRange(int.Parse(m.Groups[1].Value), 0, Environment.ProcessorCount - 1));
            // The counter rises: consecutive readings of one batch never go back.
            var values = readings.Take(10 * Environment.ProcessorCount).Select(m => Convert.ToUInt64(m.Groups[2].Value, 16)).ToList();
            Assert.Equal(values.OrderBy(v => v), values);
        }

        [Fact]
        public void PinnedRunReadsOnEachProcessorInTurn()
        {
            var probe = Assembly.LoadFrom(Path.Combine(Programs.OutDir, "ClockSkewProbe.exe")).GetType("SpeedTrace.ClockSkewProbe");
            var run = probe.GetMethod("RunForNSeconds", BindingFlags.NonPublic | BindingFlags.Static);
            var process = Process.GetCurrentProcess();
            IntPtr affinity = process.ProcessorAffinity;
            var console = Console.Out;
            var captured = new StringWriter();
            try
            {
                Console.SetOut(captured);
                run.Invoke(null, new object[] { process, Environment.ProcessorCount, 200, true });
            }
            finally
            {
                Console.SetOut(console);
                process.ProcessorAffinity = affinity;
            }
            string output = captured.ToString();
            Assert.StartsWith("setProcessAffinity: True", output);
            var procs = Reading.Matches(output).Cast<Match>().Take(Environment.ProcessorCount).Select(m => int.Parse(m.Groups[1].Value));
            Assert.Equal(Enumerable.Range(0, Environment.ProcessorCount), procs);
        }
    }
}
