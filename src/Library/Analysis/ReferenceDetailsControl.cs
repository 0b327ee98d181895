using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Pelreza.RuntimeAnalyzer.AttachHelper;

namespace Analysis
{
    /// <summary>
    /// The managed-objects view's dictionary details tab: the bucket spread of the selected Dictionary object
    /// (HeapSnapshot's bucket distributions: bucket size -> buckets of that size) as a cumulative chart, with a
    /// line saying whether the spread draws a performance warning (SharedUtils).
    /// </summary>
    internal sealed class ReferenceDetailsControl : UserControl
    {
        private readonly IAnalysisContext host;
        private readonly HeapSnapshot snapshot;
        private readonly PercentileControl chart;
        private readonly Label caption;

        public ReferenceDetailsControl(IAnalysisContext host, HeapSnapshot snapshot)
        {
            this.host = host;
            this.snapshot = snapshot;

            chart = new PercentileControl { Dock = DockStyle.Fill };
            caption = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 20 };
            Controls.Add(chart);
            Controls.Add(caption);
        }

        /// <summary>Shows the bucket spread of <paramref name="node"/> (nothing when the snapshot has none for it).</summary>
        public void ShowNode(ISimpleNode node)
        {
            Dictionary<int, int> distribution = null;
            if (node != null)
            {
                snapshot?.DictionaryObjectAddress2BucketDistribution?.TryGetValue((long)node.ObjectAddress, out distribution);
            }

            if (distribution == null || distribution.Count == 0)
            {
                caption.Text = node == null ? string.Empty : string.Format("No bucket distribution for the object at {0:X8}.", node.ObjectAddress);
                chart.LoadDistribution(new Dictionary<double, int>());
                return;
            }

            long buckets = distribution.Values.Sum(v => (long)v);
            long entries = distribution.Sum(p => (long)p.Key * p.Value);
            caption.Text = string.Format("{0} at {1:X8}: {2:N0} entries in {3:N0} buckets{4}", node.TypeName, node.ObjectAddress, entries, buckets,
                SharedUtils.CheckDictionaryDistribution(distribution) ? "." : " - poorly spread keys (performance warning).");
            chart.LoadDistribution(distribution.ToDictionary(p => (double)p.Key, p => p.Value));
        }
    }
}
