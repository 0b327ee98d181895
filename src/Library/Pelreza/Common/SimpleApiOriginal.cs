using System.Windows.Forms;

namespace Pelreza.Common
{
    /// <summary>The analyzers' message boxes.</summary>
    public static class SimpleApiOriginal
    {
        /// <summary>Shows an error with an OK button.</summary>
        public static DialogResult ErrorMessageBox(string text, string caption)
        {
            return MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
