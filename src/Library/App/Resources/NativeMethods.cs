/*
 * Declares user32 entry points for reading the cursor position, reading and changing window style
 * words, setting layered-window transparency, sending messages, and getting or releasing a window
 * device context. It also holds static integer fields meant as arguments for those calls; nothing
 * here assigns them, so they read as zero unless set elsewhere.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace App.Resources
{
    internal sealed class NativeMethods
    {
        #region External Functions

        [DllImport("user32.dll")]
        internal static extern int GetCursorPos(ref Point2 point);

        [DllImport("user32.dll")]
        internal static extern int SetLayeredWindowAttributes(IntPtr hWnd, int colorKey, int alpha, int flags);

        [DllImport("user32.dll")]
        internal static extern int SetWindowLongA(IntPtr hWnd, int index, int newLong);

        [DllImport("user32.dll")]
        internal static extern int GetWindowLongA(IntPtr hWnd, int index);

        /// <summary>
        /// A device context obtained here must be handed back through ReleaseDC with the same
        /// window handle.
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern IntPtr GetWindowDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        internal static extern IntPtr ReleaseDC(IntPtr hWnd, IntPtr hDC);

        /// <summary>
        /// Sequential layout keeps X before Y as two 32-bit ints, which is the layout GetCursorPos
        /// writes into through the ref argument.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct Point2
        {
            internal int X;

            internal int Y;
        }

        [DllImport("user32.dll")]
        internal static extern int SendMessageA(IntPtr hWnd, int msg, int wParam, int lParam);

        #endregion External Functions

        #region Fields

        /// <summary>
        /// Plain mutable statics with no locking; every caller shares one copy of each value.
        /// </summary>
        internal static int ExtendedStyleIndex;

        internal static int StyleIndex;

        internal static int ColorKey;

        internal static int AlphaValue;

        internal static int LayeredFlags;

        internal static int MessageCode;

        internal static int MessageWParam;

        internal static int MessageLParam;

        internal static int DeviceContextFlags;

        #endregion Fields
    }
}
