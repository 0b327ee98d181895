using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Pelreza.Common
{
    public static partial class Utility
    {
        private static readonly Dictionary<Control, int> waits = new Dictionary<Control, int>();

        /// <summary>Runs the action with its argument on the control's thread; nothing once the control is gone.</summary>
        public static void SafeInvoke(Control control, Action<object> action, object argument)
        {
            if (control == null || control.IsDisposed || !control.IsHandleCreated)
                return;
            try
            {
                control.Invoke(action, argument);
            }
            catch (ObjectDisposedException)
            {
            }
        }

        /// <summary>Shows the wait cursor over the control until the matching EndWait; calls nest.</summary>
        public static void BeginWait(Control control)
        {
            int depth;
            waits.TryGetValue(control, out depth);
            waits[control] = depth + 1;
            control.Cursor = Cursors.WaitCursor;
        }

        public static void EndWait(Control control)
        {
            int depth;
            if (!waits.TryGetValue(control, out depth))
                return;
            if (depth > 1)
            {
                waits[control] = depth - 1;
                return;
            }
            waits.Remove(control);
            control.Cursor = Cursors.Default;
        }
    }
}
