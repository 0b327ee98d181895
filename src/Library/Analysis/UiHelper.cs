using System;
using System.Windows.Forms;

namespace Analysis
{
    /// <summary>Runs work on a control's UI thread, and the pause of the views' waiting loops.</summary>
    internal static class UiHelper
    {
        /// <summary>Milliseconds a background loop sleeps between checks of its state.</summary>
        public const int UISleepCheckRate = 50;

        /// <summary>Runs the action on the control's thread and waits for it; a disposed control runs nothing.</summary>
        public static void InvokeSynchronously(Control control, Action action)
        {
            if (control == null || control.IsDisposed || action == null)
                return;
            if (control.InvokeRequired)
            {
                if (control.IsHandleCreated)
                    control.Invoke(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>Posts the action to the control's thread without waiting; a control without a window runs nothing.</summary>
        public static void InvokeAsync(Control control, Action action)
        {
            if (control != null && !control.IsDisposed && control.IsHandleCreated && action != null)
                control.BeginInvoke(action);
        }

        /// <summary>The folder that holds a file (empty for a bare name or none).</summary>
        public static string GetParentDirectory(string path)
        {
            return string.IsNullOrEmpty(path) ? string.Empty : System.IO.Path.GetDirectoryName(path) ?? string.Empty;
        }
    }
}
