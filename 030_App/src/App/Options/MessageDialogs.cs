/*
 * Wraps MessageBox so each dialog is captioned with the Agent resource string; the five-argument
 * overload prefixes it to the caller's title and sends Hand-icon messages to MessageBoxHelper
 * instead.
 */
using System.Windows.Forms;
using Pelreza.SpeedTrace.TraceAnalyzer.Properties;

namespace App.Options
{
    public class MessageDialogs
    {
        public static void Show(string message)
        {
            DialogResult result = MessageBox.Show(message, Resources.Agent);
        }

        public static void Show(IWin32Window owner, string message)
        {
            MessageBox.Show(owner, message, Resources.Agent);
        }

        public static DialogResult Show(IWin32Window owner, string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            title = Resources.Agent + ": " + title;
            // Hand shares its value with Error and Stop, so all three take this branch, and the
            // buttons, icon and owner are not passed to MessageBoxHelper.ShowMessageBox.
            if (icon == MessageBoxIcon.Hand)
                return MessageBoxHelper.ShowMessageBox(message, title);
            else
                return MessageBox.Show(owner, message, title, buttons, icon);
        }
    }
}
