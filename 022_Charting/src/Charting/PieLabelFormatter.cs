/*
 * Routes label formatting for a pie chart back to that chart, passing a fixed index set at
 * construction.
 */
#pragma warning disable

namespace Charting {
    internal class PieLabelFormatter : TextFormatter {
        private ChartDirector.PieChart chart;
        private int index;
        internal PieLabelFormatter(ChartDirector.PieChart chart, int index) {
            this.chart = chart; this.index = index;
        }
        internal override string Format(string text, int value) {
            // The chart receives the stored index together with each text and value.
            return chart.c4e5250df778f2dfbe3087eac75f56a35(index, text, value);
        }
    }
}
