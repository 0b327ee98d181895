/*
 * Plain mutable data holder for one sample; nothing here validates or derives any value.
 */
using System.Windows.Forms;

namespace Analysis
{
    internal sealed class ThreadOperationSample
    {
        public double RelativeTime { get; set; }
        /// <summary>
        /// Set independently of Operation, so nothing here keeps the two forms consistent.
        /// </summary>
        public string OperationAsString { get; set; }
        public int Operation { get; set; }
        public long Size { get; set; }
        internal Pelreza.RuntimeAnalyzer.Forms.ThreadInfo ThreadStackInfo { get; set; }
    }
}
