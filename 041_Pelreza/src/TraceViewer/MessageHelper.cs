/*
 * Shows a message whose caption is prefixed with a string-table entry, routing error-icon messages
 * to a separate service.
 */
namespace TraceViewer
{
    public class MessageHelper
    {
        public static System.Windows.Forms.DialogResult ShowMessage(System.Windows.Forms.IWin32Window owner, string text, string caption, System.Windows.Forms.MessageBoxButtons buttons, System.Windows.Forms.MessageBoxIcon icon)
        {
            caption = StringTable.ReadString(117770) + caption;
            // Hand shares its value with Error and Stop, so those icons also land here, where
            // owner and buttons go unused.
            if (icon == System.Windows.Forms.MessageBoxIcon.Hand)
            {
                return MessageService.ShowError(text, caption);
            }
            else
            {
                return System.Windows.Forms.MessageBox.Show(owner, text, caption, buttons, icon);
            }
        }
        public MessageHelper()
        {
        }
    }
}
