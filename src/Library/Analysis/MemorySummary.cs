using Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.SystemEvents.Helper;
using System.Windows.Forms;


namespace Analysis
{
    /// <summary>
    /// Process memory summary built from hex fields; the first six are required and a seventh is
    /// optional.
    /// </summary>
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
        /// Fewer than six elements throws IndexOutOfRangeException.
        /// </summary>
        public MemorySummary(string[] e)
        {
            Metric0 = FromHex(e[0]);
            Metric1 = FromHex(e[1]);
            Metric2 = FromHex(e[2]);
            Metric3 = FromHex(e[3]);
            Metric4 = FromHex(e[4]);
            Metric5 = FromHex(e[5]);

            // Metric6 stays 0 when the seventh field is absent.
            if (e.Length > 6)
            {
                Metric6 = FromHex(e[6]);   // キャプチャOptionがCLRメモリのみの場合は、無視して0になる
            }
        }

        static long FromHex(string e)
        {
            return Utility.FromHexString(e);
        }
    }
}
