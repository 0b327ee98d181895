// Stand-in for the types around the Infralution.Common.WindowsHook fragment of 022 (commercial, not
// served): the hook kinds (the Win32 WH_* numbers) and the arguments of a hook call.
using System;

namespace Infralution.Common
{
    public enum WindowsHookType
    {
        Keyboard = 2,
        GetMessage = 3,
        CallWndProc = 4,
        Mouse = 7,
    }

    public class WindowsHookEventArgs : EventArgs
    {
        public WindowsHookEventArgs(int hookCode, IntPtr wParam, IntPtr lParam)
        {
            HookCode = hookCode;
            WParam = wParam;
            LParam = lParam;
        }

        public int HookCode { get; }
        public IntPtr WParam { get; }
        public IntPtr LParam { get; }
    }

    public delegate void WindowsHookEventHandler(object sender, WindowsHookEventArgs e);
}
