using Pelreza.SpeedTrace.Engine;
using Pelreza.SpeedTrace.TraceProcessing.Common;

namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// The layers the layer breakdown groups methods into. A method's layer is the module it was
    /// loaded from.
    /// </summary>
    public class LayerDefintion
    {
        /// <summary>
        /// The profile info whose method table names the methods.
        /// </summary>
        public static TraceProfileInfo TraceProfilerInfo;

        public static string GetLayer(uint methodId)
        {
            MemberFunctionInfo info = TraceProfilerInfo?.MethodTable?.GetInfo(methodId);
            return info == null ? "" : info.Module;
        }
    }
}
