/*
 * Holds totals for one stack site. Merge folds another sample into this one by adding its counts
 * and times, and leaves StackSite, Operation and ThreadId as they were.
 */
using Pelreza.RuntimeAnalyzer.Forms;

namespace Analysis
{
        internal sealed class StackSample {
            public StackSample() {
            }

            public SiteInfo StackSite { get; set; }
            public uint Operation { get; set; }
            public int mergeCount;
            public int SampleCount { get; set; }
            public long ClockTime { get; set; }
            public long ThreadId { get; set; }
            public long CPUTime { get; set; }

            /// <summary>
            /// The other sample is only read and never reset, so merging the same sample twice
            /// counts it twice.
            /// </summary>
            internal void Merge(StackSample other) {
                SampleCount += other.SampleCount;
                this.mergeCount += other.mergeCount;

                this.ClockTime += other.ClockTime;
                this.CPUTime += other.CPUTime;
            }
        }
}
