/*
 * Exposes the Migration configuration's output directory through the Recording namespace, reading
 * it again on every access.
 */
using velnotec.SpeedTrace.Migration;
using velnotec.SpeedTrace.Analysis;
using velnotec.SpeedTrace.TraceAgent.RemoteObject;
using System.Xml.Serialization;

namespace velnotec.SpeedTrace.Recording
{
    public static class SpeedTraceConfiguration
    {
        public static string OutputDirectory
        {
            // Fully qualified because the bare name would resolve to this class, which has no
            // OutputDir member.
            get { return velnotec.SpeedTrace.Migration.SpeedTraceConfiguration.OutputDir; }
        }
    }
}
