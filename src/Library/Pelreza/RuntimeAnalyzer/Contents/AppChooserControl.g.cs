// The half of AppChooserControl that a XAML build writes from AppChooser.xaml (this build has no XAML compiler):
// it loads the XAML, embedded as contents/appchooser.xaml.
namespace Pelreza.RuntimeAnalyzer.Contents
{
    public partial class AppChooserControl
    {
        private void InitializeComponent()
        {
            System.Windows.Application.LoadComponent(this, new System.Uri("/SpeedTrace.Library;component/contents/appchooser.xaml", System.UriKind.Relative));
        }
    }
}
