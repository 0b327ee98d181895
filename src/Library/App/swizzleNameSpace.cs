using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace App
{
    /// <summary>
    /// The start-up splash of the studio. No splash window is shown (its image is not in the
    /// first commit): g_frmSwizzle stays null, and the start-up steps are traced.
    /// </summary>
    public static class swizzleNameSpace
    {
        public static object g_frmSwizzle;

        /// <summary>Applies the look settings of the windows (visual styles) before the first window is made.</summary>
        public static void swizzleGUISettings()
        {
            Application.EnableVisualStyles();
        }

        public static void LogStep(string step)
        {
            Trace.WriteLine("Startup: " + step);
        }

        public static void CloseSplash()
        {
            Form splash = g_frmSwizzle as Form;
            g_frmSwizzle = null;
            if (splash != null)
                PathHelper.InvokeOnControl(splash, new MethodInvoker(splash.Close), null);
        }
    }
}
