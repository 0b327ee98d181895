using System.Windows.Forms;

namespace Analysis
{
    /// <summary>The result views' tab control: the CustomTabControl with its display style provider.</summary>
    public class StyledTabControl : CustomTabControl
    {
    }

    /// <summary>A page of a StyledTabControl.</summary>
    public class StyledTabPage : TabPage
    {
    }
}
