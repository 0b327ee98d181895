using System.Windows.Forms;

namespace App.Configuration
{
    /// <summary>The filter editor's error messages.</summary>
    internal static class Messages
    {
        internal static void Show2(string text, string caption)
        {
            MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
