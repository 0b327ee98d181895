/*
 * Declares untyped, settable current and absolute minimum and maximum values for implementing
 * types.
 */
namespace Pelreza.SpeedTracePro.TraceAnalyzer.Common.Browser
{
    public interface IMaxMinForm
    {
        object Minimum { get; set; }
        object Maximum { get; set; }
        object AbsoluteMinimum { get; set; }
        object AbsoluteMaximum { get; set; }
    }
}
