using System.Drawing;

namespace Pelreza.SpeedTracePro.TraceAnalyzer
{
    /// <summary>
    /// One colour of the callers/callees pie charts, as the options dialog lists and edits it.
    /// </summary>
    public class PieChartColor
    {
        public PieChartColor(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }
}
