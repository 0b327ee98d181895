using Pelreza.SpeedTrace.TraceAnalyzer;

namespace App.Configuration
{
    /// <summary>
    /// The filter editor's tree: the control library's tree (highlighted search text, indentation,
    /// styles kept while disabled), with the editor's name for switching it on and off.
    /// </summary>
    public class FilterTreeControl : VirtualTreeEx
    {
        public bool TreeEnabled
        {
            get { return ((System.Windows.Forms.Control)this).Enabled; }
            set { Enabled = value; }
        }
    }
}
