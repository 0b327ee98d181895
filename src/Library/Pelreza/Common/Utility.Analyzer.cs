using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Pelreza.Common
{
    public static partial class Utility
    {
        public static void SafeInvoke(Control control, Action<object> action)
        {
            SafeInvoke(control, action, null);
        }

        /// <summary>
        /// Keeps the CLR profiler of this suite out of a process that the analyzer starts itself.
        /// </summary>
        public static void DisableProfiling(ProcessStartInfo startInfo)
        {
            startInfo.UseShellExecute = false;
            startInfo.EnvironmentVariables["COR_ENABLE_PROFILING"] = "0";
            startInfo.EnvironmentVariables["CORECLR_ENABLE_PROFILING"] = "0";
        }
    }
}
