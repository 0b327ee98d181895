using System.Drawing;
using System.Windows.Forms;
using System;
using App.Configuration;
using CustomToolStripRendererControls;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTracePro.TraceAnalyzer.Common;
using Pelreza.SpeedTracePro.TraceAnalyzer.Common.Browser;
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

        [Fact]
        public void ThemeComponentSwitchesTheRendererAndFallsBackWithoutAPicture()
        {
            ToolStripRenderer before = ToolStripManager.Renderer;
            try
            {
                var theme = new CustomRenderer { Menu_Transparency = 200 };
                theme.CustomRender = Renderer.ColorIce;
                Assert.IsType<ColorIce>(ToolStripManager.Renderer);
                Assert.Equal(200, ((BaseRenderer)ToolStripManager.Renderer).Menu_Transparency);

                // The picture theme needs an image: without one the component falls back to ColorDarkness.
                theme.CustomRender = Renderer.CustomPicture;
                Assert.Equal(Renderer.ColorDarkness, theme.CustomRender);
                Assert.Equal("DefaultRenderer", ToolStripManager.Renderer.GetType().Name);

                theme.CustomImage = new Bitmap(16, 16);
                theme.CustomRender = Renderer.CustomPicture;
                Assert.IsType<CustomPicture>(ToolStripManager.Renderer);

                // A strip with a themed combo box paints with it.
                using (var form = new Form())
                {
                    var strip = new ToolStrip();
                    strip.Items.Add(new ToolStripButton("Apply"));
                    strip.Items.Add(new ToolStripEnhancedComboBox());
                    form.Controls.Add(strip);
                    form.Show();
                    Application.DoEvents();
                    strip.Refresh();
                }
            }
            finally
            {
                ToolStripManager.Renderer = before;
            }
        }

        [Fact]
        public void DisposedRadioButtonNoLongerFollowsTheRenderer()
        {
            ToolStripRenderer before = ToolStripManager.Renderer;
            try
            {
                var button = new ThemedRadioButton { ForeColor = Color.Green };
                button.Dispose();
                ToolStripManager.Renderer = new ColorIce();
                Assert.Equal(Color.Green, button.ForeColor);
            }
            finally
            {
                ToolStripManager.Renderer = before;
            }
        }

        /// <summary>A theme built on one of the library's themes.</summary>
        private sealed class IceVariant : ColorIce { }

        [Fact]
        public void AProgressBarIsDrawnByAThemeBuiltOnALibraryTheme()
        {
            ToolStripRenderer before = ToolStripManager.Renderer;
            try
            {
                ToolStripManager.Renderer = new IceVariant();
                using (var bar = new ThemedProgressBar { Size = new Size(100, 20) })
                using (var image = new Bitmap(100, 20))
                {
                    using (Graphics g = Graphics.FromImage(image))
                        bar.OnDrawProgressBar(bar, g, new Rectangle(0, 0, 100, 20));
                    // The theme's white base under the fill.
                    Assert.Equal(Color.White.ToArgb(), image.GetPixel(1, 1).ToArgb());
                }
            }
            finally
            {
                ToolStripManager.Renderer = before;
            }
        }

        [Fact]
        public void RangeBrowsersTurnBoundsAtTheLimitsOffAndReadThemAsMinusOne()
        {
            // The percentage browser takes fractions and answers percentages.
            using (var percent = new MinMaxBrowserForPercentage())
            {
                percent.Minimum = 0.25;
                percent.Maximum = 0.8;
                Assert.Equal(25.0, Convert.ToDouble(percent.Minimum));
                Assert.Equal(80.0, Convert.ToDouble(percent.Maximum));
                percent.Minimum = 0.0;
                percent.Maximum = 1.5;
                Assert.Equal(-1.0, Convert.ToDouble(percent.Minimum));
                Assert.Equal(-1.0, Convert.ToDouble(percent.Maximum));
            }
            using (var calls = new MinMaxBrowserForInteger { AbsoluteMinimum = 0L, AbsoluteMaximum = 1000L })
            {
                calls.Minimum = 5L;
                calls.Maximum = 999L;
                Assert.Equal(5L, Convert.ToInt64(calls.Minimum));
                Assert.Equal(999L, Convert.ToInt64(calls.Maximum));
                calls.Maximum = 5000L;
                Assert.Equal(-1L, Convert.ToInt64(calls.Maximum));
            }
        }

        [Fact]
        public void MemoryRangeFilterGivesItsSubscribersTheNewBytePositions()
        {
            using (var range = new TAControlLibrary.MemoryFilter.MemoryRangeFilterControl(4000))
            {
                var seen = new System.Collections.Generic.List<string>();
                range.ValueChanged += (sender, e) => seen.Add(range.PositionStart + "-" + range.PositionEnd);
                range.PositionStartPercentage = 50;
                range.PositionEndPercentage = 75;
                Assert.Equal(new[] { "500-1000", "500-750" }, System.Linq.Enumerable.Distinct(seen));
            }
        }

        [Fact]
        public void PercentageEditorOnAnEmptyValueGivesTheRangeChosen()
        {
            var editor = new PercentageRangeTypeEditor(new FilterEntry.RangeOwnDivTotal { Minimum = 0, Maximum = 100 });
            using (var timer = new Timer { Interval = 50 })
            {
                // Chooses 25 % to 80 % in the editor's dialog and accepts.
                timer.Tick += (s, e) =>
                {
                    foreach (Form open in Application.OpenForms)
                    {
                        var browser = open as MinMaxBrowserForPercentage;
                        if (browser == null || !browser.Visible)
                            continue;
                        timer.Stop();
                        browser.Minimum = 0.25;
                        browser.Maximum = 0.8;
                        browser.DialogResult = DialogResult.OK;
                        return;
                    }
                };
                timer.Start();
                var range = Assert.IsType<FilterEntry.RangeOwnDivTotal>(editor.EditValue(null, null, null));
                Assert.Equal(25.0, range.Minimum);
                Assert.Equal(80.0, range.Maximum);
            }
        }

        [Fact]
        public void PatternPickerAsksItsOwnerAndKeepsTheValueUnlessAccepted()
        {
            var picker = new LayerPickerEditor();
            Assert.Null(picker.EditValue(null, null, "Old.*"));

            bool accept = false;
            ResolveMethodHandler owner = (string pattern, ref bool resolved) => { resolved = accept; return "New.*"; };
            picker.ValueRequested += owner;
            Assert.Equal("Old.*", picker.EditValue(null, null, "Old.*"));
            accept = true;
            Assert.Equal("New.*", picker.EditValue(null, null, "Old.*"));

            picker.ValueRequested -= owner;
            Assert.Null(picker.EditValue(null, null, "Old.*"));
        }

        [Fact]
        public void AfterARecountAFunctionRowCountsItsTraceDataOnceLikeItsParent()
        {
            // A tick in the memory function browser recounts the rows from the root.
            var info = new Pelreza.SpeedTrace.Engine.MemberFunctionInfo("Run", true, 3, 500, 10);
            var root = new App.Resources.CellItem("All", "All", App.Resources.CellItem.CellKind.Root, true);
            var leaf = new TAControlLibrary.FunctionLeafNode("Run", "Run", App.Resources.CellItem.CellKind.Function, info);
            root.Children.Add(leaf);
            leaf.Parent = root;

            root.InfoChanged();
            Assert.Equal(500L, root.DataTraceLen);
            Assert.Equal(500L, leaf.DataTraceLen);
        }
    }
}
