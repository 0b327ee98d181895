using System;
using System.Runtime.InteropServices;

namespace Pelreza.Common
{
    /// <summary>Brings a window of the analyzer to the front.</summary>
    public static class ProcessHelper
    {
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        public static void BringToFront(IntPtr handle)
        {
            try
            {
                SetForegroundWindow(handle);
            }
            catch (DllNotFoundException)
            {
            }
            catch (EntryPointNotFoundException)
            {
            }
        }
    }
}
