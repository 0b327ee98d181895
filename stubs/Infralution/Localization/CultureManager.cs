// Stand-in for Infralution.Localization's culture manager (commercial, not served): it tells the
// forms it manages when the application's UI culture changes, so that they can reload their texts.
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace Infralution.Localization.Wisej
{
    public class CultureManager : Component
    {
        public delegate void CultureChangedHandler(CultureInfo newCulture);

        /// <summary>Raised when the UI culture of the application changes.</summary>
        public static event CultureChangedHandler ApplicationUICultureChanged;

        public CultureManager()
        {
        }

        public CultureManager(IContainer container) : this()
        {
            container?.Add(this);
        }

        /// <summary>The form or control whose texts follow the application's UI culture.</summary>
        public Control ManagedControl { get; set; }
    }
}
