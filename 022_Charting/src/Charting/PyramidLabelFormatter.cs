/*
 * Text formatter that passes each label's text and index to the pyramid chart's FormatLayerLabel
 * for one fixed layer.
 */
namespace Charting
{
	internal class PyramidLabelFormatter : TextFormatter
	{
		internal PyramidLabelFormatter(ChartDirector.PyramidChart chart, int layer)
		{
			this.chart = chart;
			this.layer = layer;
		}
		internal override string Format(string text, int index)
		{
			return chart.FormatLayerLabel(layer, text, index);
		}
		private ChartDirector.PyramidChart chart;
		private int layer;
	}
}
