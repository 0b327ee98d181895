// Stand-in for the CustomTabControl library (System.Windows.Forms.CustomTabControl, not served by
// any registry): a tab control that keeps a display style and its style provider's settings, and can
// hide a tab page and show it again at its place. The tabs are drawn as a plain TabControl draws them.
// Its TabStyle enum is in the control library (042).
using System.Collections.Generic;
using System.Drawing;

namespace System.Windows.Forms
{
    public class TabStyleProvider
    {
        public Color BorderColor { get; set; } = SystemColors.ControlDark;

        public Color BorderColorHot { get; set; } = SystemColors.ControlDark;

        public Color BorderColorSelected { get; set; } = SystemColors.ControlDark;

        public Color CloserColor { get; set; } = Color.DarkGray;

        public Color CloserColorActive { get; set; } = Color.Black;

        public bool FocusTrack { get; set; }

        public bool HotTrack { get; set; } = true;

        public ContentAlignment ImageAlign { get; set; } = ContentAlignment.MiddleLeft;

        public float Opacity { get; set; } = 1f;

        public int Overlap { get; set; }

        public Point Padding { get; set; } = new Point(6, 3);

        public int Radius { get; set; } = 1;

        public bool ShowTabCloser { get; set; }

        public Color TextColor { get; set; } = SystemColors.ControlText;

        public Color TextColorDisabled { get; set; } = SystemColors.ControlDark;

        public Color TextColorSelected { get; set; } = SystemColors.ControlText;
    }

    public class CustomTabControl : TabControl
    {
        private readonly List<KeyValuePair<TabPage, int>> hiddenPages = new List<KeyValuePair<TabPage, int>>();

        public TabStyle DisplayStyle { get; set; } = TabStyle.Default;

        public TabStyleProvider DisplayStyleProvider { get; } = new TabStyleProvider();

        /// <summary>Takes the page out of the tabs, remembering where it stood.</summary>
        public void HideTab(TabPage page)
        {
            int index = TabPages.IndexOf(page);
            if (index < 0)
                return;
            hiddenPages.Add(new KeyValuePair<TabPage, int>(page, index));
            TabPages.Remove(page);
        }

        /// <summary>Puts a hidden page back where it stood, or at the end when it was never hidden.</summary>
        public void ShowTab(TabPage page)
        {
            if (TabPages.Contains(page))
                return;
            int index = TabPages.Count;
            int found = hiddenPages.FindIndex(entry => entry.Key == page);
            if (found >= 0)
            {
                index = Math.Min(hiddenPages[found].Value, TabPages.Count);
                hiddenPages.RemoveAt(found);
            }
            TabPages.Insert(index, page);
        }
    }
}
