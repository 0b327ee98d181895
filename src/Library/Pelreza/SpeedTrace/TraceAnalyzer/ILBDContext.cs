using Pelreza.SpeedTrace.TraceProcessing.Common;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>
    /// What the layer breakdown view offers its detail view: the trace, its clock, the time per
    /// chart interval, and the layer definitions that the detail view adds to.
    /// </summary>
    public interface ILBDContext
    {
        TraceProfileInfo TraceProfilerInfo { get; }
        long ClockSpeed { get; }
        double Civ { get; }
        LayerDefinitionEditor LayerDefintionControl { get; }
        void ShowLayerDefinition();
        void UpdateGrouping();
    }
}
