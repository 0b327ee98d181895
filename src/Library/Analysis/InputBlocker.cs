using System.Drawing;
using System.Windows.Forms;

namespace Analysis
{
    /// <summary>
    /// A borderless, nearly transparent window over the screen that swallows input while the main window
    /// fades in (FormMainContainer shows it first and releases it when it is ready).
    /// </summary>
    internal static class InputBlocker
    {
        public static Form Window { get; private set; }

        public static void Initialize()
        {
            if (Window != null)
            {
                return;
            }
            Window = new Form
            {
                FormBorderStyle = FormBorderStyle.None,
                ShowInTaskbar = false,
                StartPosition = FormStartPosition.Manual,
                Bounds = SystemInformation.VirtualScreen,
                BackColor = Color.Black,
                Opacity = 0.01,
                UseWaitCursor = true
            };
            Window.Show();
        }

        public static void Release()
        {
            Form window = Window;
            Window = null;
            if (window == null || window.IsDisposed)
            {
                return;
            }
            if (window.InvokeRequired)
            {
                window.BeginInvoke((MethodInvoker)window.Close);
            }
            else
            {
                window.Close();
            }
        }
    }
}
