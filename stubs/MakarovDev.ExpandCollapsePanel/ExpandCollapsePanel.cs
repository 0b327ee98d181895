// Stand-in for MakarovDev.ExpandCollapsePanel (not served by any registry): a panel under a header
// button that shows its Text; clicking the header collapses the panel to the header or expands it
// back to its former height, and raises ExpandCollapse. Animation and button styles are kept, not drawn.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MakarovDev.ExpandCollapsePanel
{
    public class ExpandCollapseEventArgs : EventArgs
    {
        public ExpandCollapseEventArgs(bool isExpanded)
        {
            IsExpanded = isExpanded;
        }

        public bool IsExpanded { get; }
    }

    public class ExpandCollapseButton : Button
    {
        public enum ExpandButtonSize { Small, Normal, Default, Large }

        public enum ExpandButtonStyle { Circle, Triangle, Image, Expand, Stripper, Combination, TextAndPlus, MagicArrow }

        public ExpandCollapseButton()
        {
            Dock = DockStyle.Top;
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
            TextAlign = ContentAlignment.MiddleLeft;
            TabStop = false;
        }
    }

    public class ExpandCollapsePanel : Panel
    {
        private readonly ExpandCollapseButton header = new ExpandCollapseButton();
        private bool isExpanded = true;

        public ExpandCollapsePanel()
        {
            header.Height = Font.Height + 8;
            header.Click += (sender, e) => IsExpanded = !IsExpanded;
            Controls.Add(header);
            UpdateHeader();
        }

        public event EventHandler<ExpandCollapseEventArgs> ExpandCollapse;

        public ExpandCollapseButton.ExpandButtonSize ButtonSize { get; set; }

        public ExpandCollapseButton.ExpandButtonStyle ButtonStyle { get; set; }

        public bool UseAnimation { get; set; }

        /// <summary>The height the panel takes when expanded; 0 until the panel is first collapsed.</summary>
        public int ExpandedHeight { get; set; }

        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; UpdateHeader(); }
        }

        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                if (isExpanded == value)
                    return;
                isExpanded = value;
                if (value)
                {
                    if (ExpandedHeight > 0)
                        Height = ExpandedHeight;
                }
                else
                {
                    ExpandedHeight = Height;
                    Height = header.Height;
                }
                UpdateHeader();
                ExpandCollapse?.Invoke(this, new ExpandCollapseEventArgs(value));
            }
        }

        private void UpdateHeader()
        {
            header.Text = (isExpanded ? "\u25BC " : "\u25BA ") + Text;
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // The header stays on top of the children that the designer adds after it.
            if (e.Control != header)
                header.SendToBack();
        }
    }
}
