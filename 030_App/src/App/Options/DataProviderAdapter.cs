/*
 * Wraps any object and exposes it through optional data-provider views by casting. Each property
 * yields null when the object lacks the matching interface. The control properties form a chain:
 * UserControlView reads UserConfigurationControl, which reads AsDataProviderUI. A null at any link
 * makes the whole result null.
 */
namespace App.Options
{
    using Pelreza.SpeedTrace.Agent.Tracing.DataProvider.UI;
    using Pelreza.SpeedTrace.Agent.Tracing.DataProvider;

    internal class DataProviderAdapter
    {
        readonly object source;
        public DataProviderAdapter(object source)
        {
            this.source = source;
        }
        public Pelreza.SpeedTrace.Agent.Tracing.DataProvider.IDataProvider AsDataProvider
        {
            get
            {
                // The as-cast returns null rather than throwing when source does not implement the
                // interface or is itself null.
                return source as IDataProvider;
            }
        }

        public IDataProviderUI AsDataProviderUI
        {
            get
            {
                return source as IDataProviderUI;
            }
        }

        public IDataProviderUIUserControl UserConfigurationControl
        {
            get
            {
                IDataProviderUI ui = AsDataProviderUI;
                return ui?.ConfigurationControl;
            }
        }

        public System.Windows.Forms.UserControl UserControlView
        {
            get
            {
                return UserConfigurationControl?.UserControl;
            }
        }
    }
}
