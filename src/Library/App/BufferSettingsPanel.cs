using System.Windows.Forms;

namespace App
{
    /// <summary>
    /// The trace-buffer settings view of a memory document. The document declares it but neither
    /// creates nor reads it; it stands empty.
    /// </summary>
    public class BufferSettingsPanel : UserControl
    {
    }
}
