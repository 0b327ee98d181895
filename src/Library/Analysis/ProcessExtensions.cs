using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace Analysis
{
    /// <summary>The parent of a process (the analyzer finds the processes a traced program started).</summary>
    internal static class ProcessExtensions
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct ProcessBasicInformation
        {
            public IntPtr ExitStatus;
            public IntPtr PebBaseAddress;
            public IntPtr AffinityMask;
            public IntPtr BasePriority;
            public IntPtr UniqueProcessId;
            public IntPtr InheritedFromUniqueProcessId;
        }

        [DllImport("ntdll.dll")]
        private static extern int NtQueryInformationProcess(IntPtr processHandle, int processInformationClass, ref ProcessBasicInformation processInformation, int processInformationLength, out int returnLength);

        /// <summary>The process that started <paramref name="process"/>; null when it is gone or can't be read.</summary>
        public static Process Parent(this Process process)
        {
            try
            {
                int parentId = Environment.OSVersion.Platform == PlatformID.Win32NT ? WindowsParentId(process) : ProcParentId(process.Id);
                return parentId > 0 ? Process.GetProcessById(parentId) : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static int WindowsParentId(Process process)
        {
            var info = new ProcessBasicInformation();
            int status = NtQueryInformationProcess(process.Handle, 0, ref info, Marshal.SizeOf(info), out int _);
            return status == 0 ? info.InheritedFromUniqueProcessId.ToInt32() : 0;
        }

        /// <summary>Elsewhere /proc/&lt;id&gt;/stat: "pid (name) state ppid …", the name may hold blanks.</summary>
        private static int ProcParentId(int id)
        {
            string stat = File.ReadAllText("/proc/" + id + "/stat");
            string[] rest = stat.Substring(stat.LastIndexOf(')') + 2).Split(' ');
            return int.Parse(rest[1]);
        }
    }
}
