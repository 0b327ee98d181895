using System;
using System.Runtime.InteropServices;

namespace Analysis
{
    /// <summary>Brings a window of this or another process to the front (an analyzer already running, the instrumentation manager).</summary>
    internal static class ProcessHelper
    {
        private const int SwRestore = 9;

        /// <summary>Restores the window if it is minimized and makes it the foreground window; false for no window.</summary>
        public static bool BringToFront(IntPtr windowHandle)
        {
            if (windowHandle == IntPtr.Zero)
                return false;
            if (IsIconic(windowHandle))
                ShowWindow(windowHandle, SwRestore);
            return SetForegroundWindow(windowHandle);
        }

        /// <summary>Gives the window the keyboard focus.</summary>
        public static void ActivateWindow(IntPtr windowHandle)
        {
            if (windowHandle != IntPtr.Zero)
                SetActiveWindow(windowHandle);
        }

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr windowHandle);

        [DllImport("user32.dll")]
        private static extern IntPtr SetActiveWindow(IntPtr windowHandle);

        [DllImport("user32.dll")]
        private static extern bool IsIconic(IntPtr windowHandle);

        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr windowHandle, int command);
    }
}
