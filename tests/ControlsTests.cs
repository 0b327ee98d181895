using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace SpeedTrace.Tests
{
    /// <summary>The control library and the outside controls it stands on, in real windows (xvfb).</summary>
    public class ControlsTests
    {
        [Fact]
        public void DockPanelWithTheThemeShowsItsContents()
        {
            using (var form = new Form { Size = new Size(640, 480) })
            {
                var panel = new DockPanel { Dock = DockStyle.Fill, DocumentStyle = DocumentStyle.DockingWindow, Theme = new VS2015LightTheme() };
                form.Controls.Add(panel);
                form.Show();
                var document = new DockContent { Text = "Trace" };
                var tool = new DockContent { Text = "Messages" };
                document.Show(panel, DockState.Document);
                tool.Show(panel, DockState.DockBottom);
                Application.DoEvents();

                Assert.True(document.Visible);
                Assert.True(tool.Visible);
                Assert.Same(panel, tool.DockPanel);
                Assert.Equal(DockState.DockBottom, tool.DockState);
                Assert.True(tool.Pane.Height > 0 && document.Pane.Width > 0);
                Assert.Equal(2, panel.Contents.Count);

                // Nothing of the panel's own covers the tool window: the topmost control at its
                // middle is the content's.
                Point middle = tool.PointToScreen(new Point(tool.Width / 2, tool.Height / 2));
                Control hit = panel, next;
                while ((next = hit.GetChildAtPoint(hit.PointToClient(middle))) != null)
                    hit = next;
                Assert.True(hit == tool || tool.Contains(hit), hit.GetType().Name + " covers the tool window");
            }
        }
    }
}
