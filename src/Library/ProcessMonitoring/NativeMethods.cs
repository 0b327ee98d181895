using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace ProcessMonitoring
{
    internal static class NativeMethods
    {
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool IsWow64Process(IntPtr process, out bool wow64Process);

        /// <summary>
        /// A process runs 64-bit on a 64-bit system unless Windows runs it under WOW64; where
        /// that call is missing, the system's bitness is the process's.
        /// </summary>
        internal static bool Is64BitProcess(IntPtr process)
        {
            if (!Environment.Is64BitOperatingSystem)
                return false;
            try
            {
                bool wow64;
                return !(IsWow64Process(process, out wow64) && wow64);
            }
            catch (Exception)
            {
                return true;
            }
        }
    }

    internal static class TokenHelper
    {
        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool OpenProcessToken(IntPtr process, uint desiredAccess, out IntPtr token);

        private const uint TOKEN_DUPLICATE = 0x0002, TOKEN_IMPERSONATE = 0x0004, TOKEN_QUERY = 0x0008;

        /// <summary>
        /// The token of the process, or IntPtr.Zero where it can't be opened.
        /// </summary>
        internal static IntPtr OpenProcessToken2(Process process)
        {
            try
            {
                IntPtr token;
                return OpenProcessToken(process.Handle, TOKEN_DUPLICATE | TOKEN_IMPERSONATE | TOKEN_QUERY, out token) ? token : IntPtr.Zero;
            }
            catch (Exception)
            {
                return IntPtr.Zero;
            }
        }
    }

    internal static class SessionHelper
    {
        /// <summary>
        /// The environment the agent runs with, which is the one of its own session.
        /// </summary>
        internal static Dictionary<string, string> GetSessionEnvironment(int sessionId)
        {
            var environment = new Dictionary<string, string>();
            foreach (DictionaryEntry variable in Environment.GetEnvironmentVariables())
                environment[(string)variable.Key] = (string)variable.Value;
            return environment;
        }

        internal static string GetDirectoryName(string file)
        {
            return Path.GetDirectoryName(file);
        }
    }
}
