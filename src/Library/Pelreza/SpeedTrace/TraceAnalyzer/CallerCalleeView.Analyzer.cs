using System.Drawing;
using Pelreza.SpeedTrace.TraceProcessing.Common;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>
    /// Members of the callers/callees view that its code uses and neither copy of the view declares.
    /// </summary>
    public partial class CallerCalleeView
    {
        /// <summary>The name of the function column, whose cells take a function or group name.</summary>
        private const string RAWDATA_FUNCTION = "FunctionName";

        private delegate void UpdateSourceDelegate(object sender, uint methodId);

        /// <summary>The font of the view's trees.</summary>
        private Font TreeFont
        {
            get { return Font; }
        }

        /// <summary>The name of the method whose callers and callees are shown.</summary>
        private string SelectedMethod
        {
            get { return selectedEntry?.Node?.Name; }
        }

        /// <summary>Collects every match and lists them in the find results (as FindAll does).</summary>
        public bool MarkAll(SearchEventArgs e)
        {
            return FindAll(e);
        }
    }
}
