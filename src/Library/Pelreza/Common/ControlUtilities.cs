using System.Reflection;
using System.Windows.Forms;

namespace Pelreza.Common
{
    /// <summary>Helpers the views apply to their controls.</summary>
    public static partial class ControlUtilities
    {
        /// <summary>Keeps the control from taking the focus when clicked or tabbed to.</summary>
        public static void SetNoFocus(Control control)
        {
            MethodInfo setStyle = typeof(Control).GetMethod("SetStyle", BindingFlags.Instance | BindingFlags.NonPublic);
            setStyle.Invoke(control, new object[] { ControlStyles.Selectable, false });
            control.TabStop = false;
        }
    }
}
