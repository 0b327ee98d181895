using System.Drawing;
using System.Windows.Forms;

namespace App
{
    /// <summary>Keeps a dialog's size and place from one showing to the next.</summary>
    public class FormStateTracker
    {
        private Rectangle? bounds;

        public void SaveState(Form form)
        {
            if (form.WindowState == FormWindowState.Normal)
                bounds = form.Bounds;
        }

        public void RestoreState(Form form)
        {
            if (bounds.HasValue)
            {
                form.StartPosition = FormStartPosition.Manual;
                form.Bounds = bounds.Value;
            }
        }
    }
}
