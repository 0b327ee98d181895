using System;
using System.Runtime.InteropServices;

namespace App
{
    /// <summary>The operating system's version and bringing a window to the front.</summary>
    public static class WindowHelper
    {
        private const int SW_RESTORE = 9;

        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        public static int OsMajorVersion
        {
            get { return Environment.OSVersion.Version.Major; }
        }

        public static int OSMajorVersion
        {
            get { return OsMajorVersion; }
        }

        /// <summary>Restores the window and brings it to the front; false where the system has no such call.</summary>
        public static bool ShowWindowNative(IntPtr handle)
        {
            try
            {
                ShowWindow(handle, SW_RESTORE);
                return SetForegroundWindow(handle);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
