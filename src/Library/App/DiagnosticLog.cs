using System.Diagnostics;
using System.Windows.Forms;

namespace App
{
    /// <summary>The studio's message boxes for errors and notes; each message is also traced.</summary>
    public static class DiagnosticLog
    {
        public static DialogResult Show(string message, string caption)
        {
            Trace.WriteLine(caption + ": " + message);
            return MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static DialogResult ShowError(string message, string caption)
        {
            Trace.WriteLine(caption + ": " + message);
            return MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>A question about an error: the answer is Yes or No.</summary>
        public static DialogResult ShowErrorMessage(string message, string caption)
        {
            Trace.WriteLine(caption + ": " + message);
            return MessageBox.Show(message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
        }
    }

    /// <summary>Error messages that belong to a window.</summary>
    public static class ErrorDisplay
    {
        public static DialogResult Show(IWin32Window owner, string message)
        {
            return Show(owner, message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static DialogResult Show(IWin32Window owner, string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            Trace.WriteLine(caption + ": " + message);
            return MessageBox.Show(owner, message, caption, buttons, icon);
        }

        public static DialogResult ShowError(IWin32Window owner, string message)
        {
            return Show(owner, message);
        }
    }
}
