using System.Drawing;

namespace App.Configuration
{
    /// <summary>
    /// The filter editor's images: the same delete image that the control library holds as
    /// App.Resources.ImageResources.DeleteIcon.
    /// </summary>
    internal static class IconResources
    {
        internal static Bitmap DeleteIcon
        {
            get { return App.Resources.ImageResources.DeleteIcon; }
        }
    }
}
