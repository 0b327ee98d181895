/*
 * Pairs a BaseChart with a row and column index; the constructor sets all three public fields.
 */
namespace Charting
{
    internal class ChartBinding
    {
        public int Row;
        public int Column;
        public ChartDirector.BaseChart Chart;

        internal ChartBinding(int row, int column, ChartDirector.BaseChart chart)
        {
            Row = row;
            Column = column;
            Chart = chart;
        }
    }
}
