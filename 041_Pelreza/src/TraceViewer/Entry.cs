/*
 * Bundles a string key, a trace output and trace process information into one plain record.
 */
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;

namespace TraceViewer {
    public class Entry {
        public string Key;
        public TraceOutput Output;
        public TraceProcessInfo TraceProfileInfo { get; set; }
    }
}
