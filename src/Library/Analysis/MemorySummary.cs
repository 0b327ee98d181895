/*
 * Turns a record that is already split into text fields into seven long counters, each parsed as
 * hex through the shared Utility helper. The first six fields are required; the seventh is
 * optional, and Metric6 stays 0 when it is absent.
 */
using Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.SystemEvents.Helper;
using System.Windows.Forms;


namespace Analysis
{
    internal sealed class MemorySummary
    {
        public long Metric0;
        public long Metric1;
        public long Metric2;
        public long Metric3;
        public long Metric4;
        public long Metric5;

        public long Metric6;        // キャプチャOptionがCLRメモリのみの場合は、無視して0になる

        /// <summary>
        /// Fewer than six fields throws IndexOutOfRangeException before any later field is read.
        /// </summary>
        public MemorySummary(string[] fields)
        {
            Metric0 = FromHex(fields[0]);
            Metric1 = FromHex(fields[1]);
            Metric2 = FromHex(fields[2]);
            Metric3 = FromHex(fields[3]);
            Metric4 = FromHex(fields[4]);
            Metric5 = FromHex(fields[5]);

            if (fields.Length > 6)
            {
                Metric6 = FromHex(fields[6]);   // キャプチャOptionがCLRメモリのみの場合は、無視して0になる
            }
        }

        static long FromHex(string text)
        {
            return Utility.FromHexString(text);
        }
    }
}
