// Stand-in for the few WPF pieces (PresentationCore, PresentationFramework, WindowsFormsIntegration) that 021's
// application chooser uses. Mono has no WPF, so an ElementHost here shows its WPF child as Windows Forms controls:
// Application.LoadComponent reads the child's XAML (embedded beside it) and builds a StackPanel as a top-down panel
// and each Button as a button whose Click calls the handler the XAML names.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using WinForms = System.Windows.Forms;

namespace System.Windows
{
    public class RoutedEventArgs : EventArgs
    {
    }

    public class UIElement
    {
        /// <summary>The Windows Forms controls that show this element.</summary>
        internal WinForms.Control View { get; set; }
    }

    public static class Application
    {
        /// <summary>Builds the component's content from its XAML, found as "&lt;Class name&gt;.xaml" among the assembly's resources.</summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            var type = component.GetType();
            string name = Path.GetFileName(resourceLocator.OriginalString);
            XElement root;
            using (var stream = type.Assembly.GetManifestResourceStream(name))
            {
                root = XElement.Load(stream);
            }
            var element = (UIElement)component;
            // The root is the component itself; what it shows is its one content element.
            element.View = Build(root.Elements().First(), component);
        }

        private static WinForms.Control Build(XElement xaml, object component)
        {
            switch (xaml.Name.LocalName)
            {
                case "Button":
                    var button = new WinForms.Button { Text = (string)xaml.Attribute("Content"), AutoSize = true, Dock = WinForms.DockStyle.Top };
                    string handler = (string)xaml.Attribute("Click");
                    if (handler != null)
                    {
                        var method = component.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                        button.Click += (sender, e) => method.Invoke(component, new object[] { sender, new RoutedEventArgs() });
                    }
                    return button;
                default:
                    var panel = new WinForms.FlowLayoutPanel { FlowDirection = WinForms.FlowDirection.TopDown, Dock = WinForms.DockStyle.Fill, AutoSize = true };
                    foreach (var child in xaml.Elements())
                    {
                        panel.Controls.Add(Build(child, component));
                    }
                    return panel;
            }
        }
    }
}

namespace System.Windows.Controls
{
    public class UserControl : UIElement
    {
    }
}

namespace System.Windows.Forms.Integration
{
    public class ElementHost : Control
    {
        private System.Windows.UIElement child;

        public System.Windows.UIElement Child
        {
            get => child;
            set
            {
                Controls.Clear();
                child = value;
                if (child?.View != null)
                {
                    Controls.Add(child.View);
                }
            }
        }
    }
}
