using System.Windows.Forms;

namespace Pelreza.SpeedTrace.Agent.Tracing.DataProvider.UI
{
    /// <summary>A data provider that brings a view to configure it (the studio's ProviderAdapter asks for it).</summary>
    public interface IDataProviderUI
    {
        IDataProviderUIUserControl ConfigurationControl { get; }
    }

    /// <summary>The configuration view of a data provider.</summary>
    public interface IDataProviderUIUserControl
    {
        UserControl UserControl { get; }
    }
}
