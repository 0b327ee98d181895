using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Management;

namespace App
{
    /// <summary>One running process of this machine, as the process picker lists it.</summary>
    public class ProcessInfo
    {
        private static readonly Dictionary<int, string> commandLines = new Dictionary<int, string>();

        public int Id;
        public string ProcessName;
        public string InstanceName;
        public TimeSpan TotalProcessorTime;
        public DateTime StartTime;
        public string CommandLine;
        public long PrivateMemorySize;

        /// <summary>Forgets the command lines read so far.</summary>
        public static void ClearCache()
        {
            lock (commandLines)
                commandLines.Clear();
        }

        internal static bool TryGetCachedCommandLine(int id, out string commandLine)
        {
            lock (commandLines)
                return commandLines.TryGetValue(id, out commandLine);
        }

        /// <summary>The command line of the process (from /proc where there is one, else from WMI); cached.</summary>
        internal static string ReadCommandLine(int id)
        {
            string commandLine;
            if (TryGetCachedCommandLine(id, out commandLine))
                return commandLine;
            commandLine = "";
            try
            {
                string proc = "/proc/" + id + "/cmdline";
                if (File.Exists(proc))
                {
                    commandLine = File.ReadAllText(proc).Replace('\0', ' ').Trim();
                }
                else
                {
                    using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT CommandLine FROM Win32_Process WHERE ProcessId = " + id))
                    {
                        foreach (ManagementBaseObject item in searcher.Get())
                            commandLine = (item["CommandLine"] as string) ?? "";
                    }
                }
            }
            catch (Exception)
            {
            }
            lock (commandLines)
                commandLines[id] = commandLine;
            return commandLine;
        }

        internal static ProcessInfo From(Process process, string commandLine)
        {
            ProcessInfo info = new ProcessInfo { Id = process.Id, ProcessName = process.ProcessName, InstanceName = process.ProcessName, CommandLine = commandLine };
            try
            {
                info.StartTime = process.StartTime;
                info.TotalProcessorTime = process.TotalProcessorTime;
                info.PrivateMemorySize = process.PrivateMemorySize64;
            }
            catch (Exception)
            {
                // a process of another user, or one that just ended: its times stay unknown
            }
            return info;
        }
    }

    /// <summary>The processes of this machine for the process picker.</summary>
    public static class ProcessSource
    {
        /// <summary>
        /// The processes whose command line is known already; c tells whether others are left
        /// for the (slower) description list.
        /// </summary>
        public static List<ProcessInfo> GetProcessList(ref bool c)
        {
            List<ProcessInfo> result = new List<ProcessInfo>();
            foreach (Process process in Process.GetProcesses())
            {
                using (process)
                {
                    string commandLine;
                    if (ProcessInfo.TryGetCachedCommandLine(process.Id, out commandLine))
                        result.Add(ProcessInfo.From(process, commandLine));
                    else
                        c = true;
                }
            }
            return result;
        }

        /// <summary>Every process with its command line (read now where not known yet).</summary>
        public static List<ProcessInfo> GetProcessDescList()
        {
            List<ProcessInfo> result = new List<ProcessInfo>();
            foreach (Process process in Process.GetProcesses())
            {
                using (process)
                    result.Add(ProcessInfo.From(process, ProcessInfo.ReadCommandLine(process.Id)));
            }
            return result;
        }
    }
}
