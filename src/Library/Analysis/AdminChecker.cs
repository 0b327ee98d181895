using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Principal;
using Microsoft.Win32;

namespace Analysis
{
    /// <summary>
    /// Rights of this process and of the profiled one, the performance counters the timelines read, and the
    /// analyzer's trace log.
    /// </summary>
    internal static class AdminChecker
    {
        public const string Product = ".NET Runtime Analyzer";
        public static string ProductNameExtended => Product + (Environment.Is64BitProcess ? " (64 bit)" : " (32 bit)");

        public static bool IsAdministrator()
        {
            using (var identity = WindowsIdentity.GetCurrent())
                return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
        }

        /// <summary>True when this process runs with an elevated token (same as administrator rights here).</summary>
        public static bool IsElevated() => IsAdministrator();

        /// <summary>The identity the process runs under (from its token); null where the token can't be read.</summary>
        public static WindowsIdentity GetWindowsIdentity(Process process)
        {
            IntPtr token = IntPtr.Zero;
            try
            {
                if (!OpenProcessToken(process.Handle, TokenQuery | TokenDuplicate, out token)) return null;
                return new WindowsIdentity(token);
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                if (token != IntPtr.Zero) CloseHandle(token);
            }
        }

        private const uint TokenDuplicate = 0x0002, TokenQuery = 0x0008;

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool OpenProcessToken(IntPtr processHandle, uint desiredAccess, out IntPtr tokenHandle);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handle);

        /// <summary>Starts a tool (e.g. ngen) hidden and waits for it; returns its exit code, -1 if it could not start.</summary>
        public static int LaunchProcess(string path, string arguments, string workingDirectory)
        {
            var info = new ProcessStartInfo(path, arguments) { UseShellExecute = false, CreateNoWindow = true, WorkingDirectory = workingDirectory ?? string.Empty };
            try
            {
                using (var process = Process.Start(info))
                {
                    process.WaitForExit();
                    return process.ExitCode;
                }
            }
            catch (Exception ex)
            {
                WriteMessage(null, ex.Message);
                return -1;
            }
        }

        /// <summary>Bytes in all managed heaps of the process (".NET CLR Memory" counter); 0 where the counter is missing.</summary>
        public static long GetMemoryUsage(Process process)
        {
            try
            {
                var instance = GetInstanceName(".NET CLR Memory", process.Id);
                using (var counter = new PerformanceCounter(".NET CLR Memory", Translate("# Bytes in all Heaps"), instance, true))
                    return counter.RawValue;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>The instance name under which a category lists the process with this id; the process name where none does.</summary>
        public static string GetInstanceName(string category, int processId)
        {
            try
            {
                var cat = new PerformanceCounterCategory(category);
                foreach (var instance in cat.GetInstanceNames())
                {
                    foreach (var idCounter in new[] { "ID Process", "Process ID" })
                    {
                        if (!cat.CounterExists(idCounter)) continue;
                        using (var counter = new PerformanceCounter(category, idCounter, instance, true))
                            if (counter.RawValue == processId) return instance;
                    }
                }
            }
            catch (Exception ex)
            {
                WriteMessage(null, ex.Message);
            }
            try { return Process.GetProcessById(processId).ProcessName; }
            catch (ArgumentException) { return string.Empty; }
        }

        /// <summary>The name of an English performance counter in the system's language (Perflib tables); the name itself where none is found.</summary>
        public static string Translate(string englishName)
        {
            try
            {
                using (var perflib = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Perflib"))
                {
                    var english = perflib?.OpenSubKey("009")?.GetValue("Counter") as string[];
                    var local = perflib?.OpenSubKey("CurrentLanguage")?.GetValue("Counter") as string[];
                    if (english == null || local == null) return englishName;
                    for (int i = 1; i < english.Length; i += 2)
                    {
                        if (!string.Equals(english[i], englishName, StringComparison.OrdinalIgnoreCase)) continue;
                        int index = Array.IndexOf(local, english[i - 1]);
                        if (index >= 0 && index % 2 == 0 && index + 1 < local.Length) return local[index + 1];
                    }
                }
            }
            catch (Exception)
            {
            }
            return englishName;
        }

        /// <summary>Writes to the trace log, tagged with the process it concerns.</summary>
        public static void WriteMessage(Process process, string message)
        {
            Trace.WriteLine(process == null ? message : string.Format("[{0}] {1}", process.Id, message));
        }

        public static void Log(Process process, string message) => WriteMessage(process, message);
    }
}
