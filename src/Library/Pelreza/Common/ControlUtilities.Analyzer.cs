using System.Reflection;
using System.Windows.Forms;

namespace Pelreza.Common
{
    public static partial class ControlUtilities
    {
        /// <summary>Holds the layout of the control while it is changed; Resume lays it out and draws it again.</summary>
        public static void Suspend(Control control)
        {
            control.SuspendLayout();
        }

        public static void Resume(Control control)
        {
            control.ResumeLayout();
            control.Invalidate(true);
        }

        /// <summary>Turns on double buffering of a control that does not expose it.</summary>
        public static void SetDoubleBuffered(Control control)
        {
            typeof(Control).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic)?.SetValue(control, true, null);
        }
    }
}
